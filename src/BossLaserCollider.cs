/*
 * Hurts the player through `PlayerHealthManager` once on entering this trigger, then again for
 * every half second the player stays inside. Leaving the trigger resets that half-second count.
 */
using Roots.Player;
using UnityEngine;

public class BossLaserCollider : MonoBehaviour
{
    private PlayerHealthManager _playerHealthManager;

    float damageTimer = 0f;

    private void Start()
    {
        _playerHealthManager = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerHealthManager>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player")) return;

        _playerHealthManager.DamagePlayer();
    }

    private void OnTriggerStay(Collider other)
    {
        if (!other.CompareTag("Player")) return;
        damageTimer += Time.deltaTime;

        // Entering already dealt a hit, so the first repeat comes after 0.5 s of contact. At 60
        // fps that is about 30 frames.
        if (damageTimer >= 0.5f)
        {
            damageTimer = 0f;
            _playerHealthManager.DamagePlayer();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (!other.CompareTag("Player")) return;

        damageTimer = 0f;
    }
}
