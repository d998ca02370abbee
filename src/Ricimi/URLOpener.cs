using UnityEngine;

namespace Ricimi
{
	public class URLOpener : MonoBehaviour
	{
		#region Script Variables
		/* URL To Open */
		public string URL;
		
		
		/* Open URL */
		public void OpenURL()
		{
			// Opens the URL field exactly as set in the inspector.
			Application.OpenURL(URL);
		}
		#endregion
	}
}
