/*
 * Runs the laser attack as a chain of coroutine rounds and DOTween sweeps, so `UpdateAction` has
 * nothing to do. Each round aims at the player's position plus `laserOffset`, waits 0.5 s and
 * plays the laser sound. The first round draws the line from the spawn point to the target, turns
 * on the hit collider and starts the next round. Each later round sweeps the beam end and collider
 * from the previous target to the new one over 1.5 s. After the fifth sweep, `OnExit` hides the
 * laser and ends the action.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class LaserEyeAction : TimedAction
{
    [SerializeField]
    private Transform laserHitCollider;
    [SerializeField]
    private Transform laserSpawnPoint;

    [SerializeField]
    private Vector3 laserOffset = new Vector3(0, -.5f, 0);

    private Vector3 _targetPosition;

    private Transform _player;
    private LineRenderer _lineRenderer;

    int _index;

    private void Awake()
    {
        _player = GameObject.FindWithTag("Player").transform;
        _lineRenderer = GetComponent<LineRenderer>();

        _lineRenderer.enabled = false;
        laserHitCollider.gameObject.SetActive(false);
    }

    protected override void OnEnter()
    {
        // Resetting the sweep count lets each new attack run its full five sweeps.
        _index = 0;
        StartCoroutine(FirinMahLasers());
    }

    public override void UpdateAction()
    {

    }

    private Vector3 GetPlayerPosition()
    {
        return _player.position + laserOffset;
    }

    IEnumerator FirinMahLasers()
    {
        Debug.Log("Started laser coro");
        // The previous round's target is kept, so each sweep starts where the beam last ended.
        Vector3 startPosition = _targetPosition;
        
        _targetPosition = GetPlayerPosition();

        yield return new WaitForSeconds(0.5f);
        soundPlayer.PlaySound(SoundPlayer.SoundType.BossLaser);

        // If laser not visible, target the player position and start the coroutine
        if (!_lineRenderer.enabled)
        {
            _lineRenderer.enabled = true;
            _lineRenderer.SetPosition(0, laserSpawnPoint.transform.position);
            _lineRenderer.SetPosition(1, _targetPosition);
            laserHitCollider.gameObject.SetActive(true);

            StartCoroutine(FirinMahLasers());
        }
        // Otherwise animate to the next position
        else
        {
            DOVirtual.Vector3(startPosition, _targetPosition, 1.5f, UpdateLaserPathing)
                .OnComplete(() =>
                {
                    _index++;
                    // `_index` counts finished sweeps. The whole attack lasts about 0.5 s plus
                    // five rounds of 0.5 s and 1.5 s, about 10.5 s in all, whatever `actionTime`
                    // holds.
                    if (_index >= 5) {
                        OnExit();
                        return;
                    }
                    StartCoroutine(FirinMahLasers());
                });
        }
    }

    private void UpdateLaserPathing(Vector3 position)
    {
        _lineRenderer.SetPosition(1, position);
        // The collider follows the beam end, so `BossLaserCollider` hits wherever the beam
        // currently points.
        laserHitCollider.position = position;
    }

    protected override void OnExit()
    {
        _lineRenderer.enabled = false;
        laserHitCollider.gameObject.SetActive(false);
        soundPlayer.StopSound(SoundPlayer.SoundType.BossLaser);

        base.OnExit();
    }
}
