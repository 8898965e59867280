/*
 * On Awake, takes the Camera on its own object, replacing any inspector value, and gives it to the
 * loading screen's canvas when one exists.
 */
using UnityEngine;

namespace MelsaVo
{
    public class MainCameraController : MonoBehaviour
    {
        [SerializeField]
        private Camera currentCamera = null;

        public Camera CurrentCamera { get => currentCamera; private set => currentCamera = value; }

        private void Awake()
        {
            CurrentCamera = gameObject.GetComponent<Camera>();
            LoadingScreen.Instance?.SetCamera(CurrentCamera);
        }

        private void OnApplicationFocus(bool focus)
        {
        }
    }
}
