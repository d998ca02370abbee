/*
 * Keeps one settings object alive across scene loads. `OnChangeQuality` sets the quality level,
 * applying its costly changes too, and then raises `QualityChanged` for any listeners.
 */
using System;
using UnityEngine;

public class SettingsManager : MonoBehaviour
{
    public Action QualityChanged;

    public static SettingsManager I { get; private set; }

    private void Awake()
    {
        if (I != null)
        {
            Debug.Log($"Found duplicate of singleton: {name}");
            // Only the duplicate component is removed, and `I` keeps the first instance.
            Destroy(this);
            return;
        }
        else
        {
            I = this;
            // Calling this on the component keeps its whole GameObject when scenes change.
            DontDestroyOnLoad(this);
        }
    }
    
    private void Start()
    {
    }

    private void OnChangeQuality(int level)
    {
        Debug.Log($"Change quality to {level}");
        QualitySettings.SetQualityLevel(level, true);

        QualityChanged?.Invoke();
    }
}
