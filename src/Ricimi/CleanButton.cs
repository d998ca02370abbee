using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Ricimi
{
    // Extension of the Unity button class that also provides support for opacity changes when the button is hovered/clicked.
    public class CleanButton : Button
    {
        /// <summary>
        /// Read from the same GameObject; every pointer handler reads its fields.
        /// </summary>
        private CleanButtonConfig config;
        private CanvasGroup canvasGroup;

        protected override void Awake()
        {
            config = GetComponent<CleanButtonConfig>();
            canvasGroup = GetComponent<CanvasGroup>();

            // If a canvas group component is not attached, we add one.
            if (canvasGroup == null)
            {
                canvasGroup = gameObject.AddComponent<CanvasGroup>();
            }
        }

        // Button hover behaviour changes.
        public override void OnPointerEnter(UnityEngine.EventSystems.PointerEventData eventData)
        {
            base.OnPointerEnter(eventData);
            // Stop all possibly running transitions on the canvas group.
            StopAllCoroutines();
            // And start a new one that fades the canvas group to the desired hover opacity.
            StartCoroutine(Utils.FadeOut(canvasGroup, config.onHoverAlpha, config.fadeTime));
        }

        // Button exit hover behaviour changes.
        public override void OnPointerExit(UnityEngine.EventSystems.PointerEventData eventData)
        {
            base.OnPointerExit(eventData);
            // Stop all possibly running transitions on the canvas group.
            StopAllCoroutines();
            // And start a new one that fades in the (presumably disappeared) canvas group.
            StartCoroutine(Utils.FadeIn(canvasGroup, 1.0f, config.fadeTime));
        }

        // Button click behaviour changes.
        public override void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            // Set the canvas group opacity accordingly.
            canvasGroup.alpha = config.onClickAlpha;
        }

        // Button click behaviour changes.
        public override void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
            // Restore full opacity.
            canvasGroup.alpha = 1.0f;
        }
    }
}
