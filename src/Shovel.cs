/*
 * Melee tool with the same swing pattern as the axe but its own damage and sound. Use clears
 * earlier tweens, arms the trigger collider, then rotates and moves the mesh to the attack pose in
 * parallel. Finishing the forward move disarms the collider and starts the return, and the
 * return's completion raises UseDone.
 */
using DG.Tweening;
using Roots.EvilRoot;
using SoundPlayer;
using UnityEngine;

public class Shovel : Tool
{
    [SerializeField] private int damage = 1;
    [SerializeField] private float attackTime = 0.5f;
    [SerializeField] private float backTime = 0.2f;
    [SerializeField] private Transform meshHolder;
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
        // Stops a return tween left from an earlier use so it cannot fight the new swing.
        meshHolder.DOKill();
        _collider.enabled = true;
        
        meshHolder.DOLocalRotate(targetRotation, attackTime).OnComplete(() => { meshHolder.DOLocalRotate(Vector3.zero, backTime); });
        
        #region Sounds
        
        soundPlayer.PlaySound(SoundType.Shovel);
        
        #endregion
        
        meshHolder.DOLocalMove(targetOffset, attackTime).OnComplete(() =>
        {
            _collider.enabled = false;
            meshHolder.DOLocalMove(Vector3.zero, backTime).OnComplete(() => { UseDone?.Invoke(); });
        });
    }
    
    public void DeactivateCollider()
    {
        _collider.enabled = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.TryGetComponent(out EvilRootController root))
        {
            // A collider holding a root controller takes damage here, and the boss check is
            // skipped.
            root.DealDamangeToRoot(damage);
        }
        else if (other.TryGetComponent(out BossRoot br))
        {
            br.Damage(damage);
        }
    }
}
