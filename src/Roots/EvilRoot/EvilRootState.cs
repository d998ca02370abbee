using System;

namespace Roots.EvilRoot {
/// <summary>
/// In the order EvilRootController passes through them.
/// </summary>
[Serializable]
public enum EvilRootState {
    none = 0,
    growing = 1,
    spawning = 2,
    battle = 3,
    dead = 4,
}
}
