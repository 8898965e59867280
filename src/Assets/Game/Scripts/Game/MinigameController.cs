/*
 * Runs a minigame in which paired left and right label images must be revealed by tapping hidden
 * trigger areas. Awake lays out the triggers, label images and margin sprites from per-background
 * data selected by Game.Instance.CurrentBackSelect - 1, and fills LabelIndices with every
 * unrevealed index. CheckLabel and ShowLabel remove an index, update the counter, award coins,
 * animate the reveal and then call CheckFinish. CheckFinish saves the coins and completion to the
 * profile once LabelIndices is empty. The hint button pulses until it is used, UseHint points an
 * effect at the lowest unrevealed label, and ReloadHint counts down before re-enabling it.
 * CopyTriggerAreasPositions and ResetPrameters capture or reset the layout data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

namespace MelsaVo
{
    public class MinigameController : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake, so the most recently awakened controller is the one every other
        /// script reaches through Instance.
        /// </summary>
        private static MinigameController instance;
        [Header("COINS")]
        [SerializeField]
        public GameObject coinsPrefab;
        [Space]
        private Currency currency; 
        [Space]
        [SerializeField]
        private CurrencyPanel currencyPanel;
        [Space]
        [SerializeField]
        private bool useCoins;
        [Space]
        [SerializeField]
        private int numberCoins;
        [Header("OTHER")]
        [Space]
        [SerializeField]
        private SequentialEvents sequentialEvents;
        [Space]
        [SerializeField]
        private TMP_Text counterNumberOfDiffFound;
        [Header("HINT")]
        [Space]
        [SerializeField]
        private float speedHintFocuEffect;
        [Space]
        [SerializeField]
        private TMP_Text timeRemainingText;
        [Space]
        [SerializeField]
        private float timeAwaitedInSec;
        private float timeRemaining;
        [Space]
        [SerializeField]
        private int numberTriggers;
        [Space]
        [SerializeField]
        private ButtonState hintButton;
        [Space]
        [SerializeField]
        private Image hintButtonImage;
        [Space]
        [SerializeField]
        private MovingObject movingHintEffect;
        [Space]
        [SerializeField]
        private Color hintColorButtonImageForFocus;
        [Header("BACKGROUNDS")]
        [Space]
        [SerializeField]
        private bool applyBackground;
        [Space]
        [SerializeField]
        private Image background;
        [Space]
        [SerializeField]
        private List<Sprite> backgroundsBlur;
        [Space]
        [SerializeField]
        private List<Sprite> leftMarginImages;
        [Space]
        [SerializeField]
        private List<Sprite> rightMarginImages;
        [Space]
        [SerializeField]
        private Image leftMarginImagesSource;
        [Space]
        [SerializeField]
        private Image rightMarginImagesSource;
        [Header("LABEL")]
        [Space]
        [SerializeField]
        private List<Image> leftLabelImages;
        [Space]
        [SerializeField]
        private List<Image> rightLabelImages;
        [Space]
        [SerializeField]
        private float labelAnimeSpeed;
        /// <summary>
        /// True while a reveal animation runs; CheckLabel ignores taps until it clears.
        /// </summary>
        private bool isLabelAnime; 
        /// <summary>
        /// Indices still to be found. It is built in ascending order and only has items removed, so
        /// element 0 is always the lowest unrevealed index.
        /// </summary>
        private List<int> labelIndices = new List<int>();
        [Header("TRIGGERS")]
        [Space]
        [SerializeField]
        private List<ItemVector2Part> triggerAreasPositions;
        [Space]
        [SerializeField]
        private List<PolygonCollider2DTrigger> pointsTriggerPolygon;
        [Space]
        [SerializeField]
        private List<RectTransform> leftLabelTriggers;
        [Space]
        [SerializeField]
        private List<RectTransform> rightLabelTriggers;
        [Header("PARTICLE")]
        [Space]
        [SerializeField]
        private GameObject fanfarObject;
        [Space]
        [SerializeField]
        private RectTransform starsExplosion;
        [Header("AUTOCOMPLETE")]
        [Space]
        [SerializeField]
        private int indexTriggerAreasPositions;
        [Space]
        [SerializeField]
        private List<RectTransform> labelRectTransform;
        [Space]
        [SerializeField]
        private List<RectTransform> labelTrigger;
        [Space]
        [SerializeField]
        private List<BoxCollider2D> labelTriggerCollider;
        public static MinigameController Instance { get => instance; set => instance = value; }
        public GameObject CoinsPrefab { get => coinsPrefab; set => coinsPrefab = value; }
        public Currency Currency { get => currency; set => currency = value; }
        public CurrencyPanel CurrencyPanel { get => currencyPanel; set => currencyPanel = value; }
        public bool UseCoins { get => useCoins; set => useCoins = value; }
        public int NumberCoins { get => numberCoins; set => numberCoins = value; }
        public SequentialEvents SequentialEvents { get => sequentialEvents; set => sequentialEvents = value; }
        public TMP_Text CounterNumberOfDiffFound { get => counterNumberOfDiffFound; set => counterNumberOfDiffFound = value; }
        public float SpeedHintFocuEffect { get => speedHintFocuEffect; set => speedHintFocuEffect = value; }
        public TMP_Text TimeRemainingText { get => timeRemainingText; set => timeRemainingText = value; }
        public float TimeAwaitedInSec { get => timeAwaitedInSec; set => timeAwaitedInSec = value; }
        public float TimeRemaining { get => timeRemaining; set => timeRemaining = value; }
        public int NumberTriggers { get => numberTriggers; set => numberTriggers = value; }
        public ButtonState HintButton { get => hintButton; set => hintButton = value; }
        public Image HintButtonImage { get => hintButtonImage; set => hintButtonImage = value; }
        public MovingObject MovingHintEffect { get => movingHintEffect; set => movingHintEffect = value; }
        public Color HintColorButtonImageForFocus { get => hintColorButtonImageForFocus; set => hintColorButtonImageForFocus = value; }
        public bool ApplyBackground { get => applyBackground; set => applyBackground = value; }
        public Image Background { get => background; set => background = value; }
        public List<Sprite> BackgroundsBlur { get => backgroundsBlur; set => backgroundsBlur = value; }  
        public List<Sprite> LeftMarginImages { get => leftMarginImages; set => leftMarginImages = value; }
        public List<Sprite> RightMarginImages { get => rightMarginImages; set => rightMarginImages = value; }
        public Image LeftMarginImagesSource { get => leftMarginImagesSource; set => leftMarginImagesSource = value; }
        public Image RightMarginImagesSource { get => rightMarginImagesSource; set => rightMarginImagesSource = value; }
        public List<Image> LeftLabelImages { get => leftLabelImages; set => leftLabelImages = value; }
        public List<Image> RightLabelImages { get => rightLabelImages; set => rightLabelImages = value; }
        public float LabelAnimeSpeed { get => labelAnimeSpeed; set => labelAnimeSpeed = value; }
        public bool IsLabelAnime { get => isLabelAnime; set => isLabelAnime = value; }
        public List<ItemVector2Part> TriggerAreasPositions { get => triggerAreasPositions; set => triggerAreasPositions = value; }
        public List<PolygonCollider2DTrigger> PointsTriggerPolygon { get => pointsTriggerPolygon; set => pointsTriggerPolygon = value; }
        public List<RectTransform> LeftLabelTriggers { get => leftLabelTriggers; set => leftLabelTriggers = value; }
        public List<RectTransform> RightLabelTriggers { get => rightLabelTriggers; set => rightLabelTriggers = value; }
        public GameObject FanfarObject { get => fanfarObject; set => fanfarObject = value; }
        public RectTransform StarsExplosion { get => starsExplosion; set => starsExplosion = value; }
        public int IndexTriggerAreasPositions { get => indexTriggerAreasPositions; set => indexTriggerAreasPositions = value; }
        public List<RectTransform> LabelRectTransform { get => labelRectTransform; set => labelRectTransform = value; }
        public List<RectTransform> LabelTrigger { get => labelTrigger; set => labelTrigger = value; }
        public List<int> LabelIndices { get => labelIndices; set => labelIndices = value; }
        public List<BoxCollider2D> LabelTriggerCollider { get => labelTriggerCollider; set => labelTriggerCollider = value; }

        private void Awake()
        {
            Instance = this;
            
            // A minigame already completed at this background hides the coin panel; ShowLabel
            // applies the same check to stop further coin awards.
            if (ProfilesController.Instance.CurrentProfile.GetComliteStatusMiniGameWithIndex(Game.Instance.CurrentBackSelect))
                CurrencyPanel.gameObject.SetActive(false);
            
            // Fills the indices 0 to NumberTriggers - 1; with 5 triggers the list becomes
            // 0,1,2,3,4.
            for (int i = 0; i < NumberTriggers; i++)
                LabelIndices.Add(i);

            // The loop bound is LeftLabelTriggers.Count, so RightLabelTriggers and the
            // background's PointsTrigger must have at least that many entries. Both sides receive
            // identical values, which makes the right trigger a copy of the left one inside its
            // own parent. For example, a stored [0] of (30, 45) yields Euler(30, 0, 45).
            for (int i = 0; i < LeftLabelTriggers.Count; i++)
            {
                LeftLabelTriggers[i].anchoredPosition = new Vector2(PointsTriggerPolygon[Game.Instance.CurrentBackSelect - 1].PointsTrigger[i].Vector2s[1].x,
                                                                    PointsTriggerPolygon[Game.Instance.CurrentBackSelect - 1].PointsTrigger[i].Vector2s[1].y);
                LeftLabelTriggers[i].localRotation = Quaternion.Euler(PointsTriggerPolygon[Game.Instance.CurrentBackSelect - 1].PointsTrigger[i].Vector2s[0].x,
                                                                    0f, PointsTriggerPolygon[Game.Instance.CurrentBackSelect - 1].PointsTrigger[i].Vector2s[0].y);
                LeftLabelTriggers[i].sizeDelta = new Vector2(PointsTriggerPolygon[Game.Instance.CurrentBackSelect - 1].PointsTrigger[i].Vector2s[2].x,
                                                                    PointsTriggerPolygon[Game.Instance.CurrentBackSelect - 1].PointsTrigger[i].Vector2s[2].y);
                // The collider takes the same size as the rect, so the tappable area matches the
                // trigger's visible bounds.
                LeftLabelTriggers[i].gameObject.GetComponent<BoxCollider2D>().size = new Vector2(PointsTriggerPolygon[Game.Instance.CurrentBackSelect - 1].PointsTrigger[i].Vector2s[2].x,
                                                                    PointsTriggerPolygon[Game.Instance.CurrentBackSelect - 1].PointsTrigger[i].Vector2s[2].y);
                RightLabelTriggers[i].anchoredPosition = new Vector2(PointsTriggerPolygon[Game.Instance.CurrentBackSelect - 1].PointsTrigger[i].Vector2s[1].x,
                                                                    PointsTriggerPolygon[Game.Instance.CurrentBackSelect - 1].PointsTrigger[i].Vector2s[1].y);
                RightLabelTriggers[i].localRotation = Quaternion.Euler(PointsTriggerPolygon[Game.Instance.CurrentBackSelect - 1].PointsTrigger[i].Vector2s[0].x,
                                                                    0f, PointsTriggerPolygon[Game.Instance.CurrentBackSelect - 1].PointsTrigger[i].Vector2s[0].y);
                RightLabelTriggers[i].sizeDelta = new Vector2(PointsTriggerPolygon[Game.Instance.CurrentBackSelect - 1].PointsTrigger[i].Vector2s[2].x,
                                                                    PointsTriggerPolygon[Game.Instance.CurrentBackSelect - 1].PointsTrigger[i].Vector2s[2].y);
                RightLabelTriggers[i].gameObject.GetComponent<BoxCollider2D>().size = new Vector2(PointsTriggerPolygon[Game.Instance.CurrentBackSelect-1].PointsTrigger[i].Vector2s[2].x,
                                                                    PointsTriggerPolygon[Game.Instance.CurrentBackSelect - 1].PointsTrigger[i].Vector2s[2].y);
            }

            // Both images of a pair share the same anchored position, each relative to its own
            // parent.
            for (int i = 0; i < NumberTriggers; i++)
            {
                LeftLabelImages[i].rectTransform.anchoredPosition = TriggerAreasPositions[Game.Instance.CurrentBackSelect-1].Vector2s[i];
                RightLabelImages[i].rectTransform.anchoredPosition = TriggerAreasPositions[Game.Instance.CurrentBackSelect - 1].Vector2s[i];
            }
                
            // The blurred background is optional, but the margin sprites below are always swapped,
            // so both margin lists need an entry for every background.
            if (applyBackground == true)
                Background.sprite = BackgroundsBlur[Game.Instance.CurrentBackSelect - 1];

            LeftMarginImagesSource.sprite = LeftMarginImages[Game.Instance.CurrentBackSelect- 1];
            RightMarginImagesSource.sprite = RightMarginImages[Game.Instance.CurrentBackSelect - 1];

            // The counter starts at, for example, "0/5" when there are 5 triggers.
            CounterNumberOfDiffFound.text = "0/"+ NumberTriggers.ToString();
            
            this.Currency = new Currency(CurrencyTypes.Coins, 0);

            // Started by its string name so that ReloadHint can stop it with
            // StopCoroutine("HintButtonFocus").
            StartCoroutine("HintButtonFocus");
        }
        public void ResetCurrencyQuantityText()
        {
            this.CurrencyPanel.SetQuantityText(this.Currency.Quantity.ToString(), true);
        }
        /// <summary>
        /// Adds the amount to the session's single coin Currency and refreshes the panel text.
        /// </summary>
        public void AddCurrency(CurrencyTypes type, int quantity)
        {
            this.Currency.Quantity += quantity;
            ResetCurrencyQuantityText();
        }
        /// <summary>
        /// Awards NumberCoins first and then spawns the coin prefab under the given parent, putting
        /// its canvas on the "Gameplay" sorting layer so it draws in that layer.
        /// </summary>
        public void CreateCoint(Transform parent, Vector3 spawnPosition)
        {
            AddCurrency(CurrencyTypes.Coins, NumberCoins);
            GameObject coins = Instantiate(CoinsPrefab, spawnPosition, Quaternion.identity, parent);
            coins.GetComponent<Canvas>().sortingLayerName = "Gameplay";
        }
        /// <summary>
        /// Reveals one pair. The index is removed from LabelIndices before any animation, so the
        /// counter and the finish check see it as found at once.
        /// </summary>
        public IEnumerator ShowLabel(int index)
        {
            IsLabelAnime = true;
            float progress = 0;
            LabelIndices.Remove(index);
            
            // Found count is the total minus those remaining; with 5 triggers and 3 left the text
            // reads "2/5".
            CounterNumberOfDiffFound.text = (NumberTriggers - LabelIndices.Count).ToString() + "/"+ NumberTriggers.ToString();
            
            Vector3 bgPoint;
            // Projects the mouse position onto the plane of the left image's parent. A world x
            // below 0 spawns the coin on the left image, and anything else spawns it on the right.
            RectTransformUtility.ScreenPointToWorldPointInRectangle(LeftLabelImages[index].transform.parent.GetComponent<RectTransform>(), new Vector2(Input.mousePosition.x, Input.mousePosition.y), Camera.main, out bgPoint);
            if (UseCoins == true && ProfilesController.Instance.CurrentProfile.GetComliteStatusMiniGameWithIndex(Game.Instance.CurrentBackSelect) == false)
            {
                if (bgPoint.x < 0)
                    CreateCoint(LeftLabelImages[index].transform.parent, LeftLabelImages[index].transform.position);
                else
                    CreateCoint(RightLabelImages[index].transform.parent, RightLabelImages[index].transform.position);
            }
            // Only the left image is tested, and the right one receives the same increments so it
            // finishes with it. Image.fillAmount clamps at 1.
            while (LeftLabelImages[index].fillAmount < 1)
            {
                // Progress grows by deltaTime * speed / 1000. With a speed of 1000 at 60 fps it
                // rises about 0.016 per frame, and the increments of sqrt(1 - (p - 1)^2) run about
                // 0.18, 0.25, 0.31 and 0.35, so the fill reaches 1 on the fourth frame.
                progress += Time.deltaTime * LabelAnimeSpeed / 1000;
                LeftLabelImages[index].fillAmount += Mathf.Sqrt(1f - Mathf.Pow(progress - 1, 2));
                RightLabelImages[index].fillAmount += Mathf.Sqrt(1f - Mathf.Pow(progress - 1, 2));
                yield return null;
            }
            // Cleared before CheckFinish so taps are accepted again unless the game has just
            // ended.
            IsLabelAnime = false;
            CheckFinish();
        }
        private void CheckFinish()
        {
            // Runs only after the last index has been removed.
            if(LabelIndices.Count == 0)
            {
                // Stops the hint pulse and any hint countdown on this component. SequentialEvents
                // runs its own coroutine on a separate component, so it is started afterwards
                // without being affected.
                StopAllCoroutines();
                
                AudioController.Instance.PlaySound(AudioKey.LevelWon);
                FanfarObject.SetActive(true);

                // Coins are saved before the minigame is marked complete; from then on the
                // completion check in ShowLabel stops further coins on replays.
                ProfilesController.Instance.CurrentProfile.AddCurrency(this.Currency);
                ProfilesController.Instance.CurrentProfile.SetCompliteStatusMiniGameWithIndex(Game.Instance.CurrentBackSelect);

                this.SequentialEvents.StartEvets();
            }
        }
        /// <summary>
        /// Entry point for a tap on trigger index. Taps are ignored during a reveal, and repeat
        /// taps on an already found index do nothing because the index is no longer in
        /// LabelIndices.
        /// </summary>
        public void CheckLabel(int index)
        {
            if (IsLabelAnime == true)
                return;

            if (LabelIndices.Count > 0)
            {
                if (LabelIndices.Contains(index))
                {
                    AudioController.Instance.PlaySound(AudioKey.SkillReset);
                    StartCoroutine(ShowLabel(index));
                }
            }
        }
        /// <summary>
        /// Ping-pongs the hint image between white and the focus color until the button reports
        /// disabled, then leaves the last color in place. With a speed of 2, t is 1.5 after 0.75 s,
        /// which gives PingPong 0.5, halfway back to white.
        /// </summary>
        private IEnumerator HintButtonFocus()
        {
            float t = 0;
            while (HintButton.OnDisabled == false)
            {
                t += Time.deltaTime * SpeedHintFocuEffect;
                HintButtonImage.color = Color.Lerp(Color.white, HintColorButtonImageForFocus, Mathf.PingPong(t, 1));
                yield return null;
            }
        }
        /// <summary>
        /// Requires at least one unrevealed label because it reads LabelIndices[0]. It disables the
        /// button and sends the moving effect from its default start to that label's position,
        /// placing the star burst there too. It does not reveal the label itself.
        /// </summary>
        public void UseHint()
        {
            AudioController.Instance.PlaySound(AudioKey.SkillUsed);

            HintButton.Disabled();
            MovingHintEffect.DefaultFinishPosition = TriggerAreasPositions[Game.Instance.CurrentBackSelect-1].Vector2s[LabelIndices[0]];
            StarsExplosion.anchoredPosition = TriggerAreasPositions[Game.Instance.CurrentBackSelect-1].Vector2s[LabelIndices[0]];
            MovingHintEffect.transform.localPosition = MovingHintEffect.DefaultStartPosition;
            MovingHintEffect.gameObject.SetActive(true);
            MovingHintEffect.MoveTo(true);
        }
        /// <summary>
        /// Stops the pulse first, so the countdown never runs together with the color animation.
        /// </summary>
        public void ReloadHint()
        {
            StopCoroutine("HintButtonFocus");
            StartCoroutine(StartReloadHint());
        }
        /// <summary>
        /// Shows the full time, holds it for 1 s and then counts down with rounding. With 10 s the
        /// text stays "10" for about 1.5 s, and the button re-enables about 11 s after the reload
        /// starts, showing the localized hint text and pulsing again.
        /// </summary>
        private IEnumerator StartReloadHint()
        {
            TimeRemaining = TimeAwaitedInSec;
            TimeRemainingText.text = TimeAwaitedInSec.ToString();
            yield return new WaitForSeconds(1);
            while (TimeRemaining > 0)
            {
                TimeRemaining -= Time.deltaTime;
                TimeRemainingText.text = Mathf.Round(TimeRemaining).ToString();
                yield return null;
            }
            HintButton.Enabled();
            TimeRemainingText.text = Localizator.GetText("hint_button");
            StartCoroutine("HintButtonFocus");
        }
        /// <summary>
        /// Stores the flag on Game first so the next scene can read it, then loads Title when
        /// Game.Instance.Title is set and Map otherwise.
        /// </summary>
        public void ToExtras(bool openMinigamesSelect)
        {
            Game.Instance.OpenMinigamesSelect = openMinigamesSelect;
            if(Game.Instance.Title == true)
            {
                ScenesController.LoadSceneAsync(Scenes.Title);
                return;
            }
            
            ScenesController.LoadSceneAsync(Scenes.Map);
        }
        /// <summary>
        /// Captures the current layout into the entry at IndexTriggerAreasPositions, replacing
        /// whatever was stored there. Each trigger gets its three vectors in the order Awake reads
        /// them: the rotation's x and z angles, the collider offset and the collider size.
        /// eulerAngles returns values from 0 to 360, so a tilt of -30 is stored as 330, which is
        /// the same rotation when applied again.
        /// </summary>
        public void CopyTriggerAreasPositions()
        {
            if (TriggerAreasPositions[IndexTriggerAreasPositions].Vector2s == null)
                TriggerAreasPositions[IndexTriggerAreasPositions].Vector2s = new List<Vector2>();

            if (TriggerAreasPositions[IndexTriggerAreasPositions].Vector2s.Count > 0)
                TriggerAreasPositions[IndexTriggerAreasPositions].Vector2s.Clear();

            if (PointsTriggerPolygon[IndexTriggerAreasPositions].PointsTrigger.Count > 0)
                PointsTriggerPolygon[IndexTriggerAreasPositions].PointsTrigger.Clear();

            for (int i = 0; i < LabelRectTransform.Count; i++)
            {
                TriggerAreasPositions[IndexTriggerAreasPositions].Vector2s.Add(LabelRectTransform[i].anchoredPosition);

                PointsTriggerPolygon[IndexTriggerAreasPositions].PointsTrigger.Add(new ItemVector2Part());
                PointsTriggerPolygon[IndexTriggerAreasPositions].PointsTrigger[i].Vector2s.Add(new Vector2(LabelTrigger[i].localRotation.eulerAngles.x, LabelTrigger[i].localRotation.eulerAngles.z));
                PointsTriggerPolygon[IndexTriggerAreasPositions].PointsTrigger[i].Vector2s.Add(LabelTriggerCollider[i].offset);
                PointsTriggerPolygon[IndexTriggerAreasPositions].PointsTrigger[i].Vector2s.Add(LabelTriggerCollider[i].size);
            }
        }
        /// <summary>
        /// Returns every trigger, its parent and each label image to the anchored origin with
        /// identity rotation, a zero collider offset and a 50x50 size; the Vector3 sizes lose their
        /// z when assigned to the Vector2 collider size.
        /// </summary>
        public void ResetPrameters()
        {
            for (int i = 0; i < LeftLabelTriggers.Count; i++)
            {
                BoxCollider2D leftCollider = LeftLabelTriggers[i].GetComponent<BoxCollider2D>();
                BoxCollider2D rightCollider = RightLabelTriggers[i].GetComponent <BoxCollider2D>();
                
                leftCollider.offset = new Vector2(0, 0);
                leftCollider.size = new Vector3(50,50,0);
                LeftLabelTriggers[i].parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                LeftLabelTriggers[i].anchoredPosition = new Vector2(0, 0);
                LeftLabelTriggers[i].sizeDelta = new Vector2(50, 50);
                LeftLabelTriggers[i].localRotation = Quaternion.identity;
                rightCollider.offset = new Vector2(0, 0);
                rightCollider.size = new Vector3(50, 50, 0);
                RightLabelTriggers[i].parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                RightLabelTriggers[i].anchoredPosition = new Vector2(0, 0);
                RightLabelTriggers[i].sizeDelta = new Vector2(50, 50);
                RightLabelTriggers[i].localRotation = Quaternion.identity;
            }

            for (int i = 0; i < NumberTriggers; i++)
            {
                LeftLabelImages[i].rectTransform.anchoredPosition = new Vector2(0, 0);
                RightLabelImages[i].rectTransform.anchoredPosition = new Vector2(0, 0);
            }
        }
    }
    /// <summary>
    /// Per-background container whose PointsTrigger list holds one vector triple per trigger, as
    /// written by CopyTriggerAreasPositions.
    /// </summary>
    [System.Serializable]
    public class PolygonCollider2DTrigger
    {
        [SerializeField]
        private List<ItemVector2Part> pointsTrigger;
        public List<ItemVector2Part> PointsTrigger { get => pointsTrigger; set => pointsTrigger = value; }
    }
}
