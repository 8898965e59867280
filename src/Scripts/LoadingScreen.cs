/*
 * Persistent loading overlay that loads a scene in the background while a show animation plays,
 * then lets the scene activate. Load starts the async load with activation held back. Update waits
 * out the animation time, then activates once the load reports 0.9 progress, the point where Unity
 * pauses a load whose activation is not allowed; until then it shows an animated dots label.
 * Callbacks collected through AddLoadingFinishedAction run once when InvokeLoadingFinishedEvent is
 * called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using System.Collections;
using TMPro;

namespace MelsaVo
{
    public class LoadingScreen : MonoBehaviour
    {
        /// <summary>
        /// Single shared instance, set in Awake; a later Awake replaces it.
        /// </summary>
        private static LoadingScreen instance = null;
        private AsyncOperation asyncLoading = null;

        [Space]
        [SerializeField]
        private Canvas canvas = null;
        [Space]
        [SerializeField]
        private float defaultAnimationTime = 1.5f;
        /// <summary>
        /// Counts down from DefaultAnimationTime after each Load. Activation is not considered
        /// until it reaches zero, so the show animation gets its full time even when the load is
        /// fast.
        /// </summary>
        [Space]
        [SerializeField]
        private float currentAnimationTime = 0f;
        [Space]
        [SerializeField]
        private bool loading = false;

        [Space]
        [SerializeField]
        private Animator animator = null;
        [Space]
        [SerializeField]
        private GameObject loadingObject = null;
        [Space]
        [SerializeField]
        private TMP_Text loadingText = null;
        [Space]
        [SerializeField]
        private CustomEvent loadingFinishedEvent;
        [Space]
        [SerializeField]
        private IEnumerator ie_loadingText = null;

        public static LoadingScreen Instance { get => instance; set => instance = value; }
        public AsyncOperation AsyncLoading { get => asyncLoading; set => asyncLoading = value; }
        public Canvas Canvas { get => canvas; set => canvas = value; }
        public float DefaultAnimationTime { get => defaultAnimationTime; set => defaultAnimationTime = value; }
        public float CurrentAnimationTime { get => currentAnimationTime; set => currentAnimationTime = value; }
        public bool Loading { get => loading; set => loading = value; }
        public Animator Animator { get => animator; set => animator = value; }
        public GameObject LoadingObject { get => loadingObject; set => loadingObject = value; }
        public TMP_Text LoadingText { get => loadingText; set => loadingText = value; }
        public CustomEvent LoadingFinishedEvent { get => loadingFinishedEvent; set => loadingFinishedEvent = value; }
        public IEnumerator IE_LoadingText { get => ie_loadingText; set => ie_loadingText = value; }

        /// <summary>
        /// Survives scene changes so the overlay stays up across the load it drives. It also
        /// registers itself with ScenesController and with the sceneLoaded callback.
        /// </summary>
        private void Awake()
        {
            Instance = this;
            SceneManager.sceneLoaded += OnSceneLoaded;
            ScenesController.LoadingScreen = this;
            DontDestroyOnLoad(gameObject);
        }

        private void Update()
        {
            if (Loading)
            {
                if (CurrentAnimationTime > 0f)
                {
                    CurrentAnimationTime -= Time.deltaTime;
                }
                else
                {
                    // Example: with 1.5 s of animation time and a load that reaches 0.9 after 0.4
                    // s, activation happens after 1.5 s. A load still below 0.9 starts the dots
                    // label, which is guarded so that only one copy runs.
                    if (AsyncLoading.progress >= 0.9f && Loading)
                    {
                        Activate();
                    }
                    else
                    {
                        if(IE_LoadingText == null)
                        {
                            IE_LoadingText = ShowLoadingText();
                            StartCoroutine(IE_LoadingText);
                        }
                    }
                }
            }
        }

        public bool IsActive()
        {
            return LoadingObject.activeInHierarchy;
        }

        public void SetCamera(Camera camera)
        {
            Canvas.worldCamera = camera;
        }

        public void AddLoadingFinishedAction(UnityAction value)
        {
            LoadingFinishedEvent.MainEvent.AddListener(value);
        }

        public void RemoveLoadingFinishedAction(UnityAction value)
        {
            LoadingFinishedEvent.MainEvent.RemoveListener(value);
        }

        /// <summary>
        /// Runs the callbacks, then removes the listeners added at runtime, so each added action
        /// fires once per call. Persistent listeners set in the inspector are not removed by
        /// RemoveAllListeners.
        /// </summary>
        public void InvokeLoadingFinishedEvent()
        {
            LoadingFinishedEvent.MainEvent.Invoke();
            LoadingFinishedEvent.MainEvent.RemoveAllListeners();
        }

        private IEnumerator ShowLoadingText()
        {
            // The original text is saved so that each cycle of three dots, about 1.5 s long,
            // restores it. The loop condition is checked only at the end of a cycle, so the text
            // is back to its original when the label is hidden.
            string tempText = LoadingText.text;
            LoadingText.gameObject.SetActive(true);

            while (!AsyncLoading.isDone)
            {
                yield return new WaitForSeconds(0.37f);
                LoadingText.text += ".";
                yield return new WaitForSeconds(0.37f);
                LoadingText.text += ".";
                yield return new WaitForSeconds(0.37f);
                LoadingText.text += ".";
                yield return new WaitForSeconds(0.37f);
                LoadingText.text = tempText;
            }

            IE_LoadingText = null;
            LoadingText.gameObject.SetActive(false);
        }

        /// <summary>
        /// Ignored while a load is already running, so repeated calls cannot start a second load.
        /// </summary>
        public void Load(string value = null)
        {
            if (!Loading)
            {
                CurrentAnimationTime = DefaultAnimationTime;
                Loading = true;
                LoadingObject.SetActive(true);
                Animator.SetBool("Is Show", true);
                Animator.SetBool("Is Hide", false);
                AsyncLoading = SceneManager.LoadSceneAsync(value, LoadSceneMode.Single);
                AsyncLoading.allowSceneActivation = false;
                // Records the scene being left before the new one activates.
                ScenesController.LastActiveScene = ScenesController.GetActiveSceneName();
            }
        }

        private void Activate()
        {
            Loading = false;
            Animator.SetBool("Is Show", false);
            Animator.SetBool("Is Hide", true);
            AsyncLoading.allowSceneActivation = true;
        }

        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            Resources.UnloadUnusedAssets();
        }
    }
}
