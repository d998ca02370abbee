/*
 * Singleton behind the interaction prompt text and the pull-progress slider. `Start` clears the
 * text and zeroes and hides the slider before any interactable uses them.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InteractionUI : MonoBehaviour
{
    public static InteractionUI I { get; private set; }

    [SerializeField]
    private Slider pullSlider;
    [SerializeField]
    private TextMeshProUGUI notationText;

    private void Awake()
    {
        if (I == null)
        {
            I = this;
        }
        else
        {
            Destroy(this);
        }
    }

    private void Start()
    {
        UpdateNotation();
        pullSlider.value = 0;
        pullSlider.gameObject.SetActive(false);
    }

    public void UpdateNotation(string notation = null)
    {
        if (notation == null || notation.Trim().Length == 0)
        {
            notationText.text = "";
        }
        // Null becomes an empty string. Any other value, even whitespace only, is shown as passed,
        // because this line runs after the check above.
        notationText.text = notation ?? "";
    }

    public void EnablePullSlider(bool enable)
    {
        pullSlider.gameObject.SetActive(enable);
    }

    public void UpdatePullSlider(float value)
    {
        // The slider shows itself on the first update, so callers such as `Root` need not enable
        // it first. They send values on a 0–100 scale.
        if (!pullSlider.gameObject.activeInHierarchy)
        {
            pullSlider.gameObject.SetActive(true);
        }
        pullSlider.value = value;
    }
}
