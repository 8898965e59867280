/*
 * Returns from the trophies screen to whichever scene ScenesController recorded as last active.
 */
using MelsaVo;
using UnityEngine;

namespace MelsaVo
{
    public class TrophiesController : MonoBehaviour
    {
        public void LoadLastScene()
        {
            ScenesController.LoadSceneAsync(ScenesController.LastActiveScene);
        }

        private void Update()
        {
        }
    }
}
