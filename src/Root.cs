/*
 * Makes a root the player pulls out by pressing interact repeatedly. Each press adds `pullForce`
 * to a 0–100 pull value that `Update` drains at `pullResistance` per second. While the value is
 * above zero the root rises up to 0.5 units, and the slider follows it while focused. Reaching 100
 * locks the root and, after `pullAfterTime`, fires `Pulled` with `value`; the object is destroyed
 * 0.5 s later. Presses do nothing until `EnablePullable` has turned on the collider and the flag.
 */
using SoundPlayer;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class Root : Interactable
{
    [SerializeField]
    private float pullForce = 10;

    [SerializeField]
    private float pullResistance = 30;

    [SerializeField]
    private int value = 1;

    [SerializeField]
    private float pullAfterTime = 1.5f;

    [SerializeField]
    private EntitySoundPlayer soundPlayer;
    private EntitySoundPlayer _soundPlayer;
    public UnityEvent<int> Pulled;

    private bool _grounded = true;
    private bool _canBePulled;

    private bool _focused;
    private float _pullValue;
    private bool _pulled;


    private float _initialY;
    /// <summary>
    /// The root rises at most half a unit above where it spawned.
    /// </summary>
    private float _maxY;

    protected override void Awake()
    {
        base.Awake();
        _soundPlayer = GetComponentInChildren<EntitySoundPlayer>();
        _initialY = transform.position.y;
        _maxY = _initialY + 0.5f;
    }

    protected override void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    void Update()
    {
        // Once pulled, the root stays still and stops draining, so the coroutine controls the
        // rest.
        if (_pulled)
        {
            return;
        }

        if (_pullValue > 0)
        {
            _grounded = false;
            // With `pullResistance` 30 at 60 fps, the value drops by 0.5 each frame, and it never
            // goes below 0.
            _pullValue = Mathf.Clamp(_pullValue - (pullResistance*Time.deltaTime), 0, 100);
            if (_focused)
            {
                _interactionUI.UpdatePullSlider(_pullValue);
            }
            UpdateYPosition();
        }
        else
        {
            // The grounded sound plays once, when a raised root drains back to zero.
            if (!_grounded)
            {
                _grounded = true;
                _soundPlayer.PlaySound(SoundType.RootGrounded);
            }
        }
    }

    public override void OnFocus()
    {
        _focused = true;
        _interactionUI.UpdateNotation("E - Pull root");
    }

    public override void OnInteract()
    {
        if (_pulled || !_canBePulled)
        {
            return;
        }
        // The value is not clamped here, so it can go past 100. With `pullForce` 10, ten presses
        // reach 100 only if they come faster than the drain takes value away.
        _pullValue += pullForce;
        _interactionUI.UpdatePullSlider(_pullValue);
        if (_pullValue >= 100)
        {
            _soundPlayer.PlaySound(SoundType.RootPulled);
            // The coroutine sets `_pulled` before its first wait, so later presses return early
            // straight away.
            StartCoroutine(PullAfter(pullAfterTime));
            
        }
    }

    public override void OnLoseFocus()
    {
        _focused = false;
        _interactionUI.EnablePullSlider(false);
        _interactionUI.UpdateNotation(null);

    }

    private void UpdateYPosition()
    {
        // For example, a pull value of 50 lifts the root by 0.25. At 100 it reaches `_maxY`, and
        // the clamp holds it there.
        transform.position = new Vector3(transform.position.x, Mathf.Clamp(_initialY + _pullValue*.005f, _initialY, _maxY), transform.position.z);
    }

    IEnumerator PullAfter(float time)
    {
        _pulled = true;
        UpdateYPosition();
        yield return new WaitForSeconds(time);
        Pulled.Invoke(value);
        _soundPlayer.PlaySound(SoundType.RootCollected);
        // The prompt and slider are cleared before the object goes away.
        OnLoseFocus();
        yield return new WaitForSeconds(0.5f);
        Destroy(gameObject);
    }

    public void EnablePullable()
    {
        // The collider is enabled here, so a root still growing cannot be targeted.
        GetComponent<Collider>().enabled = true;
        _canBePulled = true;
    }
}
