/*
 * Popup for a single trophy. Enable points its Trophy view at a type, shows it and plays the
 * "Enable" animation. A coroutine then plays "Disable" after five seconds, unless RequstDisable
 * does it sooner. Disable only deactivates the object.
 */
using System.Collections;
using System.Collections.Generic;
using MelsaVo;
using UnityEngine;

namespace MelsaVo
{
    public class TrophyWindow : MonoBehaviour
    {
        [SerializeField]
        private Trophy trophy;

        [Space]
        [SerializeField]
        private Animator animator;

        public Trophy Trophy { get => trophy; set => trophy = value; }
        public Animator Animator { get => animator; set => animator = value; }

        public void Enable(TrophiesTypes type)
        {
            Trophy.Type = type;
            Trophy.Initialize();
            gameObject.SetActive(true);
            Animator.Play("Enable");

            // The coroutine is started after activation because Unity cannot start a coroutine on
            // an inactive object.
            StartCoroutine(AutoDisable());
        }

        IEnumerator AutoDisable()
        {
            yield return new WaitForSeconds(5.0f);
            Animator.Play("Disable");
        }

        public void RequstDisable()
        {
            // Stopping the timer keeps it from playing "Disable" later on a window that may
            // already show the next trophy.
            StopAllCoroutines();
            Animator.Play("Disable");
        }

        public void Disable()
        {
            gameObject.SetActive(false);
        }
    }
}
