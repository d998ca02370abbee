using UnityEngine;

namespace Ricimi
{
    // This component stores all the data that a CleanButton component needs.
    public class CleanButtonConfig : MonoBehaviour
    {
        /// <summary>
        /// Opacities are CanvasGroup alphas from 0 to 1. fadeTime, in seconds, is used by both
        /// hover fades.
        /// </summary>
        public float onHoverAlpha;
        public float onClickAlpha;
        public float fadeTime = 0.2f;
    }
}
