/*
 * Toggles the sibling Image between two sprites on each SwapSprite call; m_swapped starts true, so
 * the first call shows disabledSprite.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ricimi
{
	public class SpriteSwapper : MonoBehaviour
	{
		public Sprite enabledSprite;
		public Sprite disabledSprite;

		private Image m_image;
		private bool m_swapped = true;

		public void Awake()
		{
			m_image = GetComponent<Image>();
		}

		public void SwapSprite()
		{
			if (m_swapped == true)
			{
				m_swapped = false;
				m_image.sprite = disabledSprite;
			}
			else
			{
				m_swapped = true;
				m_image.sprite = enabledSprite;
			}
		}
	}
}
