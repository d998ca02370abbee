/*
 * Tracks whether the player is inside this trigger. `BossRoot` reads the flag to choose stomp over
 * charge, and `StompAction` calls `DamagePlayer`, which hurts the player only when inside at the
 * landing.
 */
using Roots.Player;
using UnityEngine;

public class StompDetector : MonoBehaviour
{
    public bool PlayerDetected { get; private set; }

    private PlayerHealthManager _playerHealthManager;

    private void Start()
    {
        _playerHealthManager = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerHealthManager>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player")) PlayerDetected = true;
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player")) PlayerDetected = false;
    }

    public void DamagePlayer()
    {
        if(PlayerDetected) _playerHealthManager.DamagePlayer();
    }
}
