/*
 * Makes the boss jump and land. A linear tween lifts the boss's local Y to 7 over 0.5 s and brings
 * it back over another 0.5 s. On landing it plays the particles and the stomp sound, hurts the
 * player only if still in range, and ends the action. The tween, not `actionTime`, sets how long
 * this lasts.
 */
using DG.Tweening;
using UnityEngine;

public class StompAction : TimedAction
{
    [SerializeField]
    private ParticleSystem stompParticles;

    [SerializeField]
    private StompDetector stompDetector;

    [SerializeField]
    private Transform boss;

    protected override void OnEnter()
    {
        soundPlayer.PlaySound(SoundPlayer.SoundType.BossJump);
        boss.DOLocalMoveY(7f, 0.5f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear).OnComplete(() => 
        {
            stompParticles.Play();
            stompDetector.DamagePlayer();
            soundPlayer.PlaySound(SoundPlayer.SoundType.BossStomp);
            OnExit();
        });
    }

    public override void UpdateAction()
    {
    }
}
