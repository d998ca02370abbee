namespace SoundPlayer
{
    /// <summary>
    /// Explicit values keep the sound libraries' entries pointing at the same sounds if members move.
    /// </summary>
    public enum SoundType
    {
        LevelMusic = 0,
        BossMusic = 1,
        SpawnBoss = 2,
        GotFartCannon = 3,
        Axe = 4,
        Shovel = 5,
        FartCannon = 6,
        Gun02 = 7,
        DropPackage = 8,
        YeetEngine = 9,
        Yeet = 10,
        RootGrounded = 11,
        RootPulled = 12,
        RootCollected = 13,
        PlayerDmg = 14,
        eRootSpawn = 15,
        eRootStomp = 16,
        eRootDefeat = 17,
        BossCharging = 18,
        BossLaser = 19,
        BossJump = 20,
        BossStomp = 21,
        FootstepGrass = 22,
        FootstepWood = 23,
        FootstepMetal = 24,
    }
}
