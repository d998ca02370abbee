/*
 * Runs one enemy root through the states none, growing, spawning, battle and dead. StartTimer
 * begins growing, and FixedUpdate counts growingTimer down. Then EnterSpawnMode raises and stomps
 * the root, and after a delay it enters battle, where Update walks it toward the player. It dies
 * from DealDamangeToRoot reaching zero health or from touching the player in battle. KillRoot then
 * releases its RootSpot, notifies the GameManager and destroys the object a second later.
 */
using System.Threading.Tasks;
using DG.Tweening;
using Roots.Player;
using SoundPlayer;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;

namespace Roots.EvilRoot {
public class EvilRootController: MonoBehaviour {
    [Header("Growing")]
    [SerializeField] private float
        growingTimer = 10;

    [SerializeField] private EvilRootState
        currentState;

    [Header("Battle")]
    [SerializeField] private int
        health = 4;

    /// <summary>
    /// Once the root is within this distance of the player, it stops advancing.
    /// </summary>
    [SerializeField] private float
        minDistance = 0.5f;

    [Header("Player")]
    Transform _playerTransform;

    [Header("UI Manager")]
    [SerializeField] EvilRootUiManager
        uiManager;

    [Header("Effects")]
    [SerializeField] EntitySoundPlayer
        soundPlayer;

    [SerializeField] GameObject
        spawnParticle;

    [SerializeField] GameObject
        stompParticle;

    [SerializeField] GameObject
        defeatParticle;

    [SerializeField] private int
        currentHealth;

    /// <summary>
    /// In milliseconds, as passed to Task.Delay between the stomp and battle.
    /// </summary>
    [SerializeField] private int
        timeoutAfterSpawn;

    [Header("Movement")]
    [SerializeField] private float
        movementSpeed;

    RootSpot _rootSpot;

    #region Events

    [Header("Events")]
    public UnityEvent OnEnterSpawnMode;
    public UnityEvent OnEnterBattleMode;
    public UnityEvent OnDefeted;

    #endregion
    void Start()
    {
        // Uses the first object tagged Player; indexing throws if there is none.
        _playerTransform = GameObject.FindGameObjectsWithTag("Player")[0].transform;

        currentHealth = health;

        currentState = EvilRootState.none;
        uiManager.ToggleHealthElement(false);
    }

    void Update()
    {
        uiManager.UpdateCanvasRotation(_playerTransform);

        // The health bar and facing update during spawning as well as battle, so the bar is live
        // as soon as it is shown.
        if(currentState == EvilRootState.spawning || currentState == EvilRootState.battle) {
            uiManager.UpdateHealthbar(health, currentHealth);

            // Turns only around the vertical axis by keeping its own height in the target.
            transform.LookAt(new Vector3(_playerTransform.position.x, transform.position.y, _playerTransform.position.z));
        }

        if(currentState == EvilRootState.battle && Vector3.Distance(transform.position, _playerTransform.position) >= minDistance) {
            transform.position += transform.forward * movementSpeed * Time.deltaTime;
        }
    }

    void FixedUpdate()
    {
        if(currentState == EvilRootState.growing) {
            // The timer is checked before it is decremented. Entering spawn mode changes the
            // state, so this fires once.
            if(growingTimer <= 0) {
                EnterSpawnMode();
            }

            growingTimer -= Time.deltaTime;
        }
    }

    public void SetRootSpot(RootSpot spot)
    {
        _rootSpot = spot;
    }

    public void StartTimer()
    {
        currentState = EvilRootState.growing;
    }

    /// <summary>
    /// Needs SetRootSpot to have been called, since the spot is released at once. The root rises to
    /// world y = 2 over 1 s, then drops to y = 0 in 0.2 s with the stomp. The await covers only the
    /// rise; the drop, the delay and EnterBattleMode run in nested callbacks.
    /// </summary>
    async void EnterSpawnMode()
    {
        // change state to root is pulled
        _rootSpot.RootGotPulled(0);
        _rootSpot = null;
        // throw event for spawning enemies
        OnEnterSpawnMode.Invoke();

        currentState = EvilRootState.spawning;

        soundPlayer.PlaySound(SoundType.eRootSpawn);
        Instantiate(spawnParticle, transform.position + Vector3.up, Quaternion.Euler(-90, 0, 0));

        // enable hp bar
        uiManager.ToggleHealthElement(true);

        // func for actual spawn timer and time
        await transform.DOMoveY(2, 1f).OnComplete(() => {
            transform.DOMoveY(0, 0.2f).OnComplete(async () => {
                soundPlayer.PlaySound(SoundType.eRootStomp);
                Instantiate(stompParticle, transform.position, Quaternion.Euler(-90, 0, 0));
                await Task.Delay(timeoutAfterSpawn);
                EnterBattleMode();
            });
        }).AsyncWaitForCompletion();
    }

    void EnterBattleMode()
    {
        // A root killed while spawning stays dead.
        if(currentState == EvilRootState.dead) return;
        currentState = EvilRootState.battle;
        // OnEnterBattleMode fires only for a root that is still alive.
        OnEnterBattleMode.Invoke();
    }

    /// <summary>
    /// Health is clamped to [0, health]: with health 4, current 1 and amount 3, the result -2
    /// becomes 0 and the root dies. A negative amount heals, up to health.
    /// </summary>
    public void DealDamangeToRoot(int amount)
    {
        int newCurrentHealth = currentHealth - amount;

        currentHealth = Mathf.Clamp(newCurrentHealth, 0, health);

        // A dead root is not killed again while it lingers.
        if(currentHealth == 0 && currentState != EvilRootState.dead) {
            KillRoot();
        }
    }

    void KillRoot()
    {
        currentState = EvilRootState.dead;

        // The spot is already cleared after spawning, so it is released here only if the root dies
        // before spawning.
        if(_rootSpot != null) {
            _rootSpot.RootGotPulled(0);
            _rootSpot = null;
        }

        GameManager.instance.EvilRootDefeated();
        
        soundPlayer.PlaySound(SoundType.eRootDefeat);
        Instantiate(defeatParticle, transform.position, Quaternion.Euler(-90, 0, 0));
        
        OnDefeted.Invoke();

        // The object is removed one second later. The dead state keeps Update from moving it in
        // the meantime.
        Destroy(gameObject, 1);
    }

    /// <summary>
    /// Contact with an object whose tag contains "Player" during battle costs the player one health
    /// and kills the root. Setting the dead state first stops later trigger calls from dealing
    /// damage again.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag.Contains("Player") && currentState == EvilRootState.battle) {
            // deal dmg to player
            currentState = EvilRootState.dead;
            other.gameObject.GetComponent<PlayerHealthManager>().DamagePlayer();


            KillRoot();
        }
    }
}
}
