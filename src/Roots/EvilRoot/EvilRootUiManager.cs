/*
 * The root's world-space UI: it turns to face the player, shows or hides the timer and health
 * elements, formats the timer text and fills the health bar.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Roots.EvilRoot {
    public class EvilRootUiManager : MonoBehaviour
    {
        [Header("UI Elements")]
        [SerializeField] private GameObject timerElement;
        [SerializeField] private GameObject healthElement;

        [Header("Timer")]
        [SerializeField] private TMP_Text timerLabel;

        [Header("Healthbar")]
        [SerializeField] private Image healthbar;

        // update uiManager rotation towards player, looking at only the y axis 
        public void UpdateCanvasRotation(Transform playerTrans)
        {
            transform.LookAt(new Vector3(playerTrans.position.x, transform.position.y, playerTrans.position.z));
        }

        public void ToggleTimerElement(bool enabled)
        {
            timerElement.SetActive(enabled);
        }

        public void ToggleHealthElement(bool enabled)
        {
            healthElement.SetActive(enabled);
        }

        public void UpdateTimer(float timerValue)
        {
            int seconds = (int) timerValue;
            // Keeps hundredths, not milliseconds: 3.456 gives "3:45".
            int millisec = (int) ((timerValue - seconds) * 100f);

            timerLabel.text = seconds + ":" + millisec.ToString("00");
        }

        public void UpdateHealthbar(int health, int currentHealth)
        {
            // Fill is the fraction of health left: health 4 and current 3 give 0.75.
            healthbar.fillAmount = (1f / health) * currentHealth;
        }
    }
}
