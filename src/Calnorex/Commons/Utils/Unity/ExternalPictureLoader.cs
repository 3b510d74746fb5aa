using System.Collections;
using UnityEngine;

namespace Calnorex.Commons.Utils.Unity
{
    /// <summary>
    /// Shows a picture from an address (a player's social picture) on the texture of its object;
    /// the texture is hidden while there is no picture to show.
    /// </summary>
    public class ExternalPictureLoader : MonoBehaviour
    {
        private string url;

        /// <summary>
        /// Loads the picture at url; an empty url hides the texture.
        /// </summary>
        public void SetURL(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                Disable();
                return;
            }
            if (url == this.url)
            {
                return;
            }
            this.url = url;
            StopAllCoroutines();
            StartCoroutine(Load(url));
        }

        public void Disable()
        {
            StopAllCoroutines();
            url = null;
            UITexture texture = GetComponent<UITexture>();
            if (texture != null)
            {
                texture.enabled = false;
            }
        }

        private IEnumerator Load(string url)
        {
            WWW www = new WWW(url);
            yield return www;
            if (www.error != null)
            {
                Debug.LogWarning("Picture " + url + " not loaded: " + www.error);
                Disable();
                yield break;
            }
            UITexture texture = GetComponent<UITexture>();
            if (texture == null)
            {
                texture = gameObject.AddComponent<UITexture>();
            }
            texture.mainTexture = new Texture2D(1, 1) { name = url };
            texture.enabled = true;
        }
    }
}
