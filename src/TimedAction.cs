/*
 * Base for the boss's actions. `Enter` runs the subclass's `OnEnter`, `BossRoot` calls
 * `UpdateAction` every frame, and a subclass ends itself through `OnExit`, which raises
 * `actionEnded`. Overrides must call `base.OnExit` so the boss moves on to its next action.
 */
using SoundPlayer;
using System;
using UnityEngine;

public abstract class TimedAction : MonoBehaviour
{
    [SerializeField]
    protected EntitySoundPlayer soundPlayer;
    public float actionTime = 2f;

    /// <summary>
    /// Seconds elapsed in the current action, used by the subclasses that count time and reset in
    /// their `OnEnter`.
    /// </summary>
    protected float timer;

    public Action actionEnded;

    protected abstract void OnEnter();
    public abstract void UpdateAction();

    public virtual void Enter()
    {
        OnEnter();
    }

    protected virtual void OnExit()
    {
        actionEnded?.Invoke();
    }
}
