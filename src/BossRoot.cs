/*
 * Drives the boss by cycling through the `TimedAction` components on its own GameObject. Charge
 * leads to laser, and laser or stomp lead to rest. Rest leads to stomp when `stompDetector` sees
 * the player and to charge otherwise. Each action reports its end through `actionEnded`, which
 * calls `OnActionEnded` to pick and enter the next one. `Damage` lowers health and, at zero,
 * reports the defeat to `GameManager`.
 */
using Roots.Player;
using SoundPlayer;
using UnityEngine;

public class BossRoot : MonoBehaviour
{
    [SerializeField]
    private EntitySoundPlayer soundPlayer;

    [SerializeField]
    private int health = 20;

    [SerializeField]
    private StompDetector stompDetector;

    private ChargeAction _chargeAction;
    private LaserEyeAction _laserEyeAction;
    private RestAction _restAction;
    private StompAction _stompAction;

    private TimedAction _currentAction;

    private void Awake()
    {
        _chargeAction = GetComponent<ChargeAction>();
        _laserEyeAction = GetComponent<LaserEyeAction>();
        _restAction = GetComponent<RestAction>();
        _stompAction = GetComponent<StompAction>();

        // The cycle starts with rest, so the first real attack is chosen only when that rest ends.
        _currentAction = _restAction;
    }

    private void Start()
    {
        EnterAction();
    }

    private void Update()
    {
        if (_currentAction != null) _currentAction.UpdateAction();
    }

    private void OnActionEnded()
    {
        // Unhooking before the next action is entered keeps one handler per action. Otherwise,
        // when an action came round again, its end would run this method twice.
        _currentAction.actionEnded -= OnActionEnded;

        switch (_currentAction)
        {
            case ChargeAction _:
                _currentAction = _laserEyeAction;
                break;
            case LaserEyeAction _:
                _currentAction = _restAction;
                break;
            case StompAction _:
                _currentAction = _restAction;
                break;
            case RestAction _:
                // The choice depends only on where the player is at the moment the rest ends.
                if (stompDetector.PlayerDetected)
                {
                    _currentAction = _stompAction;
                }
                else if (!stompDetector.PlayerDetected)
                {
                    _currentAction = _chargeAction;
                }
                break;
        }

        EnterAction();
    }

    private void EnterAction()
    {
        _currentAction.Enter();
        _currentAction.actionEnded += OnActionEnded;
    }

    public void Damage(int amount)
    {
        // A defeated boss takes no more hits.
        if (health <= 0) return;
        soundPlayer.PlaySound(SoundType.PlayerDmg);
        // With the default 20 health and hits of 5, the fourth hit brings health to 0 and ends the
        // fight.
        health -= amount;

        if (health > 0)
            return;

        // The object lives one more second so the defeat sound can play.
        GameManager.instance.BossRootDefeated();
        soundPlayer.PlaySound(SoundType.eRootDefeat);
        Destroy(gameObject, 1);
    }
}
