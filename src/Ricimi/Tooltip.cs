/*
 * Fades the tooltip's CanvasGroup to alpha 1 when the pointer enters and back to 0 when it leaves,
 * over fadeTime seconds, using the Utils coroutines.
 */
using UnityEngine;
using UnityEngine.EventSystems;


namespace Ricimi
{
	//Tooltip component for UI
	public class Tooltip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
	{
		public float fadeTime = 0.1f;
		//Tooltip canvas to enable/disable
		public GameObject tooltip;

		public virtual void OnPointerEnter(PointerEventData eventData)
		{
			// Only pointer data that carries the left button starts a fade.
			if (eventData.button != PointerEventData.InputButton.Left)
			{
				return;
			}

			if (tooltip != null)
			{
				StartCoroutine(Utils.FadeIn(tooltip.GetComponent<CanvasGroup>(), 1, fadeTime));
			}
		}
		public virtual void OnPointerExit(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left)
			{
				return;
			}

			if (tooltip != null)
			{
				StartCoroutine(Utils.FadeOut(tooltip.GetComponent<CanvasGroup>(), 0, fadeTime));
			}
		}
	}
}
