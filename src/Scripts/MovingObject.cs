/*
 * Tweens its own transform toward a target position while interpolating scale, and optionally
 * sprite size, then runs a finish callback and deactivates itself. Initialize prepares the sprite,
 * sorting, starting scale and size, and activates the object. The MoveTo overloads then start one
 * of two coroutines, using either inspector defaults or explicit arguments. IsMove is true from
 * the start of a tween until just before the callback runs.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

namespace MelsaVo
{
    public class MovingObject : MonoBehaviour
    {
        [Space]
        [SerializeField]
        private SpriteRenderer mainSpriteRenderer = null;

        [Space]
        [SerializeField]
        private Animator animator = null;

        [Space]
        [HeaderAttribute("Default Value")]

        [Space]
        [SerializeField]
        private Vector3 defaultStartPosition = Vector3.zero;
        [Space]
        [SerializeField]
        private Vector3 defaultFinishPosition = Vector3.zero;
        [Space]
        [SerializeField]
        private float defaultTime = 1f;
        [Space]
        [SerializeField]
        private Vector3 defaultFinishScale = Vector3.one;
        [Space]
        [SerializeField]
        private Vector3 defaultFinishSize = Vector3.one;

        [Space]
        [SerializeField]
        private UnityEvent defaultFinishMoveEvent;

        [Space]
        [HeaderAttribute("Buffer")]

        [Space]
        [SerializeField]
        private Vector3 bufferFinishPosition = Vector3.zero;

        [Space]
        [SerializeField]
        private bool isMove = false;

        public SpriteRenderer MainSpriteRenderer { get => mainSpriteRenderer; set => mainSpriteRenderer = value; }
        public Animator Animator { get => animator; set => animator = value; }
        public Vector3 DefaultStartPosition { get => defaultStartPosition; set => defaultStartPosition = value; }
        public Vector3 DefaultFinishPosition { get => defaultFinishPosition; set => defaultFinishPosition = value; }
        public float DefaultTime { get => defaultTime; set => defaultTime = value; }
        public Vector3 DefaultFinishScale { get => defaultFinishScale; set => defaultFinishScale = value; }
        public Vector3 DefaultFinishSize { get => defaultFinishSize; set => defaultFinishSize = value; }
        public UnityEvent DefaultFinishMoveEvent { get => defaultFinishMoveEvent; set => defaultFinishMoveEvent = value; }
        public Vector3 BufferFinishPosition { get => bufferFinishPosition; set => bufferFinishPosition = value; }
        public bool IsMove { get => isMove; set => isMove = value; }

        /// <summary>
        /// Sets everything before activating the object, so it appears already configured.
        /// </summary>
        public void Initialize(Sprite sprite, string sortingLayerName, int sortingOrder, Vector3 startScale, Vector2 startSize)
        {
            MainSpriteRenderer.sprite = sprite;
            MainSpriteRenderer.sortingLayerName = sortingLayerName;
            MainSpriteRenderer.sortingOrder = sortingOrder;
            transform.localScale = startScale;
            MainSpriteRenderer.size = startSize;
            gameObject.SetActive(true);
        }

        public void PlayAnimation(string animationName)
        {
            Animator.enabled = true;
            Animator.Play(animationName);
        }

        /// <summary>
        /// Default move toward DefaultFinishPosition over DefaultTime, invoking
        /// DefaultFinishMoveEvent at the end. Running coroutines are not stopped here. Sprite size
        /// is left as it is, because this path uses the coroutine without a size argument.
        /// </summary>
        public void MoveTo()
        {
            StartCoroutine(MoveToTarge(DefaultFinishPosition, DefaultTime, DefaultFinishScale, () => { DefaultFinishMoveEvent.Invoke(); }));
        }

        /// <summary>
        /// Same as MoveTo(), but can first snap to DefaultStartPosition so that every run starts
        /// from the same point.
        /// </summary>
        public void MoveTo(bool resetToStartPosition)
        {
            if (resetToStartPosition)
            {
                transform.localPosition = DefaultStartPosition;
            }

            StartCoroutine(MoveToTarge(DefaultFinishPosition, DefaultTime, DefaultFinishScale, () => { DefaultFinishMoveEvent.Invoke(); }));
        }

        /// <summary>
        /// Scale is reset to one before the coroutine captures it, so this scale tween starts from
        /// one. Stopping all coroutines first keeps an older tween from fighting this one.
        /// </summary>
        public void MoveTo(Vector3 targetPosition, float time, Vector3 finishScale, Vector2 finishSize, UnityAction finishMoveAction)
        {
            transform.localScale = Vector3.one;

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

            // This pause gives 0.15 s in which IsMove is already true but nothing moves.
            yield return new WaitForSeconds(0.15f);

            // The loop ends on distance alone. Once within 0.1 of the target it stops, so scale
            // and size keep the fraction reached on that frame, and a start already within 0.1
            // skips all interpolation. Lerp clamps its factor at 1, so after time seconds the
            // position reaches the target and the loop ends; for example, a time of 0.5 at 60
            // frames per second takes about 30 frames.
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

            // Deactivating the object here means a new move needs Initialize or another
            // SetActive(true) first, since coroutines cannot start on an inactive object.
            gameObject.SetActive(false);
            yield break;
        }

        /// <summary>
        /// Same tween without sprite size, used by the default MoveTo overloads.
        /// </summary>
        private IEnumerator MoveToTarge(Vector3 targetPosition, float time, Vector3 finishScale, UnityAction finishMoveAction)
        {
            IsMove = true;

            Vector3 tempBasePosition = transform.localPosition;
            Vector3 tempBaseScale = transform.localScale;
            float currentMoveTime = 0f;

            yield return new WaitForSeconds(0.15f);

            while (Vector3.Distance(transform.localPosition, targetPosition) > 0.1f)
            {
                transform.localPosition = Vector3.Lerp(tempBasePosition, targetPosition, currentMoveTime / time);
                transform.localScale = Vector3.Lerp(tempBaseScale, finishScale, currentMoveTime / time);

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
