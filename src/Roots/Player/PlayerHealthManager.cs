/*
 * Tracks player health as an index into playerStates, from 0 (dead) to Count - 1 (full). Each
 * state's colour is sampled evenly from a gradient. Damage plays a scaling, fading red indicator
 * and a sound. Healing reports whether it had any effect. Reaching zero pauses time, shows the
 * lose screen and frees the cursor.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using BelviLin.FirstPersonController;

namespace Roots.Player {
[Serializable]
public class PlayerHealthState {
    public string name;
    public Sprite sprite;
    public Color color;
}

public class PlayerHealthManager: MonoBehaviour {
    #region === VAR ===
    [Header("State Settings")]
    [SerializeField] private Gradient
        colorFade;

    [SerializeField] private PlayerHealthState
        currentState;

    [SerializeField] private List<PlayerHealthState>
        playerStates;

    [Header("UI")]
    [SerializeField] private Image
        healthStateVisualization;

    [SerializeField] private TMP_Text
        healthStateText;

    [SerializeField] private RectTransform
        damageIndicator;

    [Header("Values")] 
    [SerializeField] private int
        maxPlayerHealth;

    [SerializeField] private int
        currentPlayerHealth;

    private AudioSource _audioSource;
    #endregion

    #region === UNITY ===
    private void Start() {
        AssingColors();

        // With 4 states, max health is 3: state 3 is full health and state 0 is dead.
        maxPlayerHealth = playerStates.Count - 1;
        currentPlayerHealth = maxPlayerHealth;

        _audioSource = GetComponent<AudioSource>();
        UpdateUI();
    }
    #endregion

    #region === Methods ===
    private void AssingColors() {
        for (int i = 0; i < playerStates.Count; i++) {
            // Samples the gradient at even steps: 4 states give 0, 1/3, 2/3 and 1.
            float value = 1f / (playerStates.Count - 1) * i;
            playerStates[i].color = colorFade.Evaluate(value);
        }
    }

    public void DamagePlayer() {
        // A dead player takes no further damage, which also keeps the state index from going
        // negative.
        if (currentPlayerHealth == 0) return;

        damageIndicator.gameObject.SetActive(true);
        damageIndicator.localScale = new Vector3(0, 0);
        damageIndicator.DOScale(new Vector3(1f, 1f), 0.5f);

        if (!_audioSource.isPlaying) _audioSource.Play();

        Image img = damageIndicator.GetComponent<Image>();

        // Alpha fades from 1 to 0 over 0.5 s, alongside the scale-up, and then the indicator
        // hides.
        DOTween.To(a => img.color = new Color32(255, 0, 0, (byte)(a * 255)), 1f, 0f, 0.5f)
            .OnComplete(() => damageIndicator.gameObject.SetActive(false));
        currentPlayerHealth -= 1;
        UpdateUI();

        if (currentPlayerHealth == 0) PlayerDie();
    }
    
    /// <summary>
    /// Returns false only when already at max; the clamp and UI update still run. Health 2 of max 3
    /// healed by 5 ends at 3 and returns true. ShopManager uses false to cancel a healthpack
    /// purchase.
    /// </summary>
    public bool HealPlayer(int amount) {
        bool success = true;
        if (currentPlayerHealth == maxPlayerHealth) success = false;
        currentPlayerHealth = Mathf.Clamp(currentPlayerHealth + amount, 0, maxPlayerHealth);
        UpdateUI();
        return success;
    }

    private void PlayerDie() {
        // Pausing time stops scaled-time movement and tweens.
        Time.timeScale = 0;
        ExitLevelScreen.I.ShowLoseScreen();
        GetComponent<FirstPersonController>().canMove = false;
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
    }

    private void UpdateUI() {
        // Current health picks the displayed state directly, so the list order sets which look
        // goes with which health.
        currentState = playerStates[currentPlayerHealth];
        healthStateVisualization.sprite = currentState.sprite;
        healthStateVisualization.color = currentState.color;
        healthStateText.text = currentState.name;
        healthStateText.color = currentState.color;
    }
    #endregion
}
}
