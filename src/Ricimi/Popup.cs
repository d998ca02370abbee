using DG.Tweening;
using UnityEngine;

namespace Ricimi
{
	// Popup window that PopupOpener places at zero scale; Open grows it to full size.
	public class Popup : MonoBehaviour
	{
		private const float OpenTime = 0.2f;

		public void Open()
		{
			transform.DOScale(Vector3.one, OpenTime);
		}
	}
}
