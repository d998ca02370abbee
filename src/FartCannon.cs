/*
 * Attack tool that plays particles and a sound, swings its mesh forward and back, and damages
 * roots through a trigger collider armed only during the forward move. Unlike the swing tools, it
 * reports completion through a coroutine rather than a tween callback. UseDone fires cooldownTime
 * seconds after Use (5 by default), so the holder blocks further attacks for that whole span. The
 * mesh is already back after attackTime plus backTime (0.7 s by default).
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using SoundPlayer;
using Roots.EvilRoot;

public class FartCannon : Tool
{
    [SerializeField] private int damage = 4;
    [SerializeField] private float attackTime = 0.5f;
    [SerializeField] private float backTime = 0.2f;
    [SerializeField] private float cooldownTime = 5f;
    [SerializeField] private Transform meshHolder;
    [SerializeField] private ParticleSystem fartParticles;
    [SerializeField] private Vector3 targetOffset;
    [SerializeField] private Vector3 targetRotation;

    private Collider _collider;
    
    private void Awake()
    {
        _collider = GetComponent<Collider>();
        _collider.enabled = false;
    }

    public override void Use()
    {
        meshHolder.DOKill();
        _collider.enabled = true;
        // Runs independently of the tweens, so DOKill does not cut the cooldown short.
        StartCoroutine(EventAfter(cooldownTime));
        
        fartParticles.Play();
        
        meshHolder.DOLocalRotate(targetRotation, attackTime).OnComplete(() => { meshHolder.DOLocalRotate(Vector3.zero, backTime); });
        
        #region Sounds
        
        soundPlayer.PlaySound(SoundType.FartCannon);
        
        #endregion
        
        meshHolder.DOLocalMove(targetOffset, attackTime).OnComplete(() =>
        {
            _collider.enabled = false;
            meshHolder.DOLocalMove(Vector3.zero, backTime);
        });
    }

    private IEnumerator EventAfter(float time)
    {
        yield return new WaitForSeconds(time);

        UseDone?.Invoke();
    }
    
    public void DeactivateCollider()
    {
        _collider.enabled = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.TryGetComponent(out EvilRootController root))
        {
            root.DealDamangeToRoot(damage);
        }
        else if (other.TryGetComponent(out BossRoot br))
        {
            br.Damage(damage);
        }
    }
}
