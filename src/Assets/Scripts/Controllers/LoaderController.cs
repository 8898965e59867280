/*
 * Forwards a scene name to ScenesController.LoadSceneAsync through one public method, starting an
 * asynchronous scene change.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using Spine.Unity;
 
namespace MelsaVo
{
    public class LoaderController : MonoBehaviour
    {
        public void LoadScene(string name)
        {
            ScenesController.LoadSceneAsync(name);
        }
    }
}
