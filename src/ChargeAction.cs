/*
 * Charges up by raising a light's intensity from 0 to `targetIntensity` over `actionTime` while
 * the charging sound plays. It then turns the light off, stops the sound and ends the action
 * through the base `OnExit`.
 */
using UnityEngine;

public class ChargeAction : TimedAction
{
    [SerializeField]
    private Light chargingLight;

    [SerializeField]
    private float targetIntensity;
    private void Awake()
    {
        chargingLight.enabled = false;
    }
    protected override void OnEnter()
    {
        timer = 0f;
        chargingLight.enabled = true;
        soundPlayer.PlaySound(SoundPlayer.SoundType.BossCharging);
        chargingLight.intensity = 0f;
    }

    public override void UpdateAction()
    { 
        // Intensity is set before `timer` advances. For example, with `actionTime` 2 and
        // `targetIntensity` 4, at `timer` 1 the light is at 2.
        chargingLight.intensity = timer / actionTime * targetIntensity;
        timer += Time.deltaTime;

        if (timer >= actionTime)
        {
            OnExit();
        }
    }

    protected override void OnExit()
    {
        chargingLight.enabled = false;
        soundPlayer.StopSound(SoundPlayer.SoundType.BossCharging);
        base.OnExit();
    }
}
