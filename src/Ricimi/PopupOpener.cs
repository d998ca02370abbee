using UnityEngine;

namespace Ricimi
{
	// This script opens a specified popup and initializes it with the proper parameters.
	public class PopupOpener : MonoBehaviour
	{
		public GameObject popupPrefab;

		protected Canvas m_canvas;

		protected void Start()
		{
			m_canvas = GameObject.Find("Canvas").GetComponent<Canvas>();

		}

		public virtual void OpenPopup()
		{
			GameObject popupInstance = Instantiate(popupPrefab);
			popupInstance.SetActive(true);
			// Starts at zero scale; passing false to SetParent keeps that local scale rather than
			// preserving world position and scale.
			popupInstance.transform.localScale = Vector3.zero;
			popupInstance.transform.SetParent(m_canvas.transform, false);
			popupInstance.GetComponent<Popup>().Open();
		}
	}
}
