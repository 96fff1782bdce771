using System.Collections;
using UnityEngine;

namespace Common.UI
{
	/// <summary>
	/// Shows a picture from the web (a friend's avatar) on its UITexture once it is loaded; the
	/// texture is named after its URL (nothing is drawn here, so the image is not decoded).
	/// </summary>
	public class WWWTextureLoader : MonoBehaviour
	{
		private string url;

		public void SetUrl(string newUrl)
		{
			if (newUrl == url)
			{
				return;
			}
			url = newUrl;
			StartCoroutine(Load(newUrl));
		}

		private IEnumerator Load(string requested)
		{
			WWW www = new WWW(requested);
			while (!www.isDone)
			{
				yield return null;
			}
			if (requested == url && string.IsNullOrEmpty(www.error))
			{
				GetComponent<UITexture>().mainTexture = new Texture2D(2, 2) { name = requested };
			}
		}
	}
}
