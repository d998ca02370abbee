/*
 * Coroutines that move a CanvasGroup's alpha from its current value to a target over a duration.
 */
using UnityEngine;
using System.Collections;

namespace Ricimi
{
	public static class Utils
	{
		public static IEnumerator FadeIn(CanvasGroup group, float alpha, float duration)
		{
			float time = 0f;
			float originalAlpha = group.alpha;

			// With duration 0.1 and 0.02-second frames, alpha moves a fifth of the way each frame;
			// a duration of zero skips the loop, and the final assignment sets the target at once.
			while (time < duration)
			{
				time += Time.deltaTime;
				group.alpha = Mathf.Lerp(originalAlpha, alpha, time / duration);
				yield return new WaitForEndOfFrame();
			}
			group.alpha = alpha;
		}

		public static IEnumerator FadeOut(CanvasGroup group, float alpha, float duration)
		{
			float time = 0f;
			float originalAlpha = group.alpha;

			while (time < duration)
			{
				time += Time.deltaTime;
				group.alpha = Mathf.Lerp(originalAlpha, alpha, time / duration);
				yield return new WaitForEndOfFrame();
			}
			group.alpha = alpha;
		}
	}
}
