/*
 * Keeps the win and lose panels as a singleton reached through `I`. Both panels are hidden at
 * start, each is shown on request, and `ToMenu` loads build index 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ExitLevelScreen : MonoBehaviour
{
    public static ExitLevelScreen I;

    [SerializeField]
    private GameObject winScreen;

    [SerializeField]
    private GameObject loseScreen;

    private void Awake()
    {
        if (I != null && I != this)
        {
            // This removes only the duplicate component, not its GameObject, and `I` keeps the
            // first instance.
            Destroy(this);
            return;
        }

        I = this;
    }

    private void Start()
    {
        winScreen.SetActive(false);
        loseScreen.SetActive(false);
    }

    public void ShowWinScreen()
    {
        winScreen.SetActive(true);
    }

    public void ShowLoseScreen()
    {
        loseScreen.SetActive(true);
    }

    public void ToMenu()
    {
        SceneManager.LoadScene(0);
    }
}
