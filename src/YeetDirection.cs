/*
 * A serializable set of four directions: front, back, right and left.
 */
using System;

[Serializable]
public enum YeetDirection {
    Front = 0,
    Back = 1,
    Right = 2,
    Left = 3,
}
