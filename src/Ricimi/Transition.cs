using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Ricimi
{
	// Covers the screen with a colour, loads a scene behind it and uncovers the new scene.
	public class Transition : MonoBehaviour
	{
		public static void LoadLevel(string level, float duration, Color color)
		{
			var fade = new GameObject("Transition", typeof(RectTransform));
			fade.AddComponent<Canvas>();
			fade.AddComponent<Image>().color = color;
			CanvasGroup group = fade.AddComponent<CanvasGroup>();
			group.alpha = 0;
			// Kept across the load so it can fade the new scene in.
			DontDestroyOnLoad(fade);
			fade.AddComponent<Transition>().StartCoroutine(Fade(fade, group, level, duration));
		}

		private static IEnumerator Fade(GameObject fade, CanvasGroup group, string level, float duration)
		{
			yield return Utils.FadeIn(group, 1, duration / 2);
			SceneManager.LoadScene(level);
			yield return Utils.FadeOut(group, 0, duration / 2);
			Destroy(fade);
		}
	}
}
