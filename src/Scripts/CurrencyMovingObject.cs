/*
 * Flying currency icon that extends the generic mover with a sound chosen by currency type and a
 * fixed start sprite and size. It then tweens position, scale and sprite size toward a target and
 * deactivates itself when done.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

namespace MelsaVo
{
	public class CurrencyMovingObject : MovingObject
	{
        [Space]
        [SerializeField]
        private Currency currentCurrency = null;
        [Space]
        [SerializeField]
        public Sprite sprite = null;

        public Currency CurrentCurrency { get => currentCurrency; set => currentCurrency = value; }

        /// <summary>
        /// Hides rather than overrides the base MoveTo, so only calls made through a
        /// CurrencyMovingObject reference get the sound and sprite setup. Gold plays one sound and
        /// every other type plays the second. The 52 by 52 size set here becomes the start of the
        /// size tween.
        /// </summary>
        public void MoveTo(Vector3 targetPosition, float time, Vector3 finishScale, Vector2 finishSize, UnityAction finishMoveAction)
        {
            transform.localScale = Vector3.one;

            if (CurrentCurrency.Type == CurrencyTypes.Gold)
            {
                AudioController.Instance.PlaySound(AudioKey.CurrencyMovingType1);
            }
            else
            {
                AudioController.Instance.PlaySound(AudioKey.CurrencyMovingType2);
            }

            MainSpriteRenderer.sprite = sprite;
            MainSpriteRenderer.size = new Vector2(52f, 52f);

            // Stopping earlier tweens keeps two coroutines from writing the transform at the same
            // time.
            StopAllCoroutines();
            StartCoroutine(MoveToTarge(targetPosition, time, finishScale, finishSize, finishMoveAction));
        }

        private IEnumerator MoveToTarge(Vector3 targetPosition, float time, Vector3 finishScale, Vector2 finishSize, UnityAction finishMoveAction)
        {
            IsMove = true;

            Vector3 tempBasePosition = transform.localPosition;
            Vector3 tempBaseScale = transform.localScale;
            Vector2 tempBaseSize = MainSpriteRenderer.size;
            float currentMoveTime = 0f;

            yield return new WaitForSeconds(0.15f);

            // Example: a finishSize of 26 by 26 over 0.5 s gives 39 by 39 after 0.25 s, while the
            // icon is still farther than 0.1 from the target.
            while (Vector3.Distance(transform.localPosition, targetPosition) > 0.1f)
            {
                transform.localPosition = Vector3.Lerp(tempBasePosition, targetPosition, currentMoveTime / time);
                transform.localScale = Vector3.Lerp(tempBaseScale, finishScale, currentMoveTime / time);

                MainSpriteRenderer.size = Vector2.Lerp(tempBaseSize, finishSize, currentMoveTime / time);
                
                currentMoveTime += Time.deltaTime;

                yield return null;
            }

            IsMove = false;

            if (finishMoveAction != null)
            {
                finishMoveAction.Invoke();
            }

            gameObject.SetActive(false);
            yield break;
        }
    }
}
