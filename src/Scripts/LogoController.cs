/*
 * Picks the game logo for the current language. Start first applies the inspector sprite whose key
 * matches Game.Instance.Language. A coroutine may then replace it with a gameLogo.png file from
 * that language's Localization folder under the data path. LogoObject is the serializable key and
 * sprite pair the list is built from.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MelsaVo
{
	public class LogoController : MonoBehaviour
	{
        [HideInInspector]
        private Sprite currentLogo = null;
        [SerializeField]
        private System.Collections.Generic.List<LogoObject> logos;
        [Space]
        [SerializeField]
        private Image currentImage = null;

        public Sprite CurrentLogo { get => currentLogo; set => currentLogo = value; }
        public System.Collections.Generic.List<LogoObject> Logos { get => logos; set => logos = value; }
        public Image CurrentImage { get => currentImage; set => currentImage = value; }

        private void Start()
        {
            // The loop does not stop at a match, so with duplicate keys the last matching entry
            // wins; with no match the image keeps its current sprite.
            for (int i = 0; i < Logos.Count; i++)
            {
                if(Logos[i].Key == Game.Instance.Language)
                {
                    CurrentImage.sprite = Logos[i].Image;
                }
            }

            StartCoroutine(LoadLogo());
        }

        private System.Collections.IEnumerator LoadLogo()
        {
            if (CurrentLogo != null)
            {
                CurrentImage.sprite = CurrentLogo;
                yield break;
            }

            // Without the folder or the file, the inspector choice stays. The loaded texture
            // becomes a sprite with a bottom-left pivot and 100 pixels per unit, and it is cached
            // in CurrentLogo for this instance.
            if (System.IO.Directory.Exists(Application.dataPath + "/Resources/Localization/" + Game.Instance.Language + "/"))
            {
                string path = Application.dataPath + "/Resources/Localization/" + Game.Instance.Language + "/gameLogo.png";
                if (System.IO.File.Exists(path))
                {
                    using (WWW request = new WWW("file:///" + path))
                    {
                        yield return request;
                        Texture2D texture = request.texture;
                        CurrentLogo = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0f, 0f), 100f);
                        CurrentImage.sprite = CurrentLogo;
                    }
                }
            }
        }
    }

    [System.Serializable]
    public class LogoObject
    {
        [SerializeField]
        private string key;
        [SerializeField]
        private Sprite image = null;

        public string Key { get => key; }
        public Sprite Image { get => image; set => image = value; }
    }
}
