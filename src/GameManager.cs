/*
 * Controls the level as a singleton. `Start` freezes time, frees the cursor and blocks player
 * movement until `StartGame` undoes all three. It tracks how many evil roots are alive and how
 * many have been defeated. The fifteenth defeat runs the boss spawn, which swaps the music and
 * moves the sphere and then the boss with tweens. `BossRootDefeated` freezes the game again and
 * shows the win screen.
 */
using DG.Tweening;
using BelviLin.FirstPersonController;
using Roots.Player;
using SoundPlayer;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    [Header("Evil Root's Settings")]
    public GameObject bossSphere;
    public GameObject boss;
    public BossRoot bossScript;

    public bool evilRootsCanSpaw;

    public int maxEvilRootCount;
    /// <summary>
    /// Evil roots alive right now, raised by `EvilRootSpawned` and lowered by `EvilRootDefeated`.
    /// </summary>
    private int _currentEvilRootCount;
    /// <summary>
    /// Running total of defeats, never lowered, compared against 15.
    /// </summary>
    private int _eveilDefeted;

    [Header("Booster")]
    public bool boosterActive;

    private FirstPersonController _player;


    public static GameManager instance { get; private set; }

    private void Awake()
    {
        if(instance != null && instance != this)
        {
            Destroy(this);
            return;
        }

        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        GlobalSoundPlayer.I.PlaySound(SoundType.LevelMusic, true);

        _player = FindObjectOfType<FirstPersonController>();
        _player.canMove = false;

        // A time scale of 0 stops everything driven by scaled frame time until `StartGame` sets it
        // back to 1.
        Time.timeScale = 0;
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.Confined;
    }

    public void StartGame()
    {
        _player.canMove = true;
        Time.timeScale = 1;
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;
    }

    public void ActivateEvilRootSpawn()
    {
        if (!evilRootsCanSpaw) evilRootsCanSpaw = true;
    }

    public bool CanEvilRootSpawn()
    {
        bool result = false;

        // Both conditions must hold. For example, with `maxEvilRootCount` 3 and three alive, the
        // result is false even while spawning is switched on.
        if (_currentEvilRootCount < maxEvilRootCount && evilRootsCanSpaw) result = true;

        return result;
    }

    public void EvilRootSpawned()
    {
        _currentEvilRootCount++;
    }

    public void EvilRootDefeated()
    {
        _currentEvilRootCount--;
        _eveilDefeted++;
        // Only the 15th defeat calls SpawnBoss, so the spawn sequence runs once.
        if (_eveilDefeted == 15)
            SpawnBoss();
    }

    internal void BossRootDefeated()
    {
        // The same freeze as at `Start`, so the win screen is shown over a stopped game.
        Time.timeScale = 0;
        _player.canMove = false;
        ExitLevelScreen.I.ShowWinScreen();
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.Confined;
    }

    void SpawnBoss()
    {
        GlobalSoundPlayer.I.PlaySound(SoundType.SpawnBoss, false);
        GlobalSoundPlayer.I.StopSound(SoundType.LevelMusic);
        GlobalSoundPlayer.I.PlaySound(SoundType.BossMusic, true);
        // The sphere's one-second move must finish before the boss's five-second move starts.
        // `bossScript` is enabled only after both, about 6 s after the fifteenth defeat.
        bossSphere.transform.DOLocalMoveY(-0.08f, 1).OnComplete(() =>
        {
            boss.transform.DOLocalMoveY(-0.25f, 5).OnComplete(()=>
            {
                bossScript.enabled = true;
            });
        });
    }
}
