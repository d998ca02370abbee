/*
 * Waits `actionTime` seconds of game time and then ends. `BossRoot` picks the next attack when it
 * does.
 */
using UnityEngine;

public class RestAction : TimedAction
{
    protected override void OnEnter()
    {
        timer = 0f;
    }

    public override void UpdateAction()
    {
        timer += Time.deltaTime;

        if (timer >= actionTime)
            OnExit();
    }
}
