/*
 * A serializable set of the three states a package can be in: free, collected or thrown.
 */
using System;

[Serializable]
public enum PackageState {
    free = 0,
    collected = 1,
    thrown = 2,
}
