/*
 * Runs the main menu. `Start` selects quality level 2 and sets the volume slider from the mixer's
 * "Master" value. It then resets the inventory asset loaded from Resources, setting the root count
 * to zero and marking every item unpurchased. `Play` loads build index 1 and `Quit` closes the
 * application.
 */
using Roots.Inventory;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{

    [SerializeField]
    private AudioMixer mixer;

    [SerializeField]
    private Slider volumeSlider;

    [Header("Quality Buttons")]
    [SerializeField]
    private Button qualityLowBtn;
    [SerializeField]
    private Button qualityMediumBtn;
    [SerializeField]
    private Button qualityHighBtn;

    private void Start()
    {
        SwitchQuality(2);
        // The slider starts at the mixer's current value, so opening the menu does not change the
        // volume.
        mixer.GetFloat("Master", out var c);
        volumeSlider.value = c;

        InventorySO inventory = Resources.Load<InventorySO>("inventory");
        // `Resources.Load` returns the shared asset rather than a fresh copy, so this reset
        // carries into the scenes that use it.
        inventory.rootCount = 0;

        foreach(var item in inventory.itemList)
        {
            item.purchased = false;
        }
    }

    public void Play()
    {
        SceneManager.LoadScene(1);
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void SwitchQuality(int qualityIndex)
    {
        ResetQualityButtons();
        // The button for the current level is made non-interactable to mark it. An index outside
        // 0–2 leaves all three buttons enabled but is still passed to `QualitySettings`.
        switch (qualityIndex)
        {
            case 0:
                qualityLowBtn.interactable = false;
                break;
            case 1:
                qualityMediumBtn.interactable = false;
                break;
            case 2:
                qualityHighBtn.interactable = false;
                break; 
        }
        QualitySettings.SetQualityLevel(qualityIndex);
    }

    private void ResetQualityButtons()
    {
        qualityLowBtn.interactable = true;
        qualityMediumBtn.interactable = true;
        qualityHighBtn.interactable = true;
    }

    public void ChangeAudioVolume(float value)
    {
        // The slider's value goes straight into the mixer's "Master" parameter, with no
        // conversion.
        mixer.SetFloat("Master", value);
    }
}
