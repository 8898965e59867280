/*
 * Runs one level of a card game in which cards from a field are moved onto a collection pile when
 * their value is one step above or below the pile's top card, with Ace and King counting as
 * neighbours. LoadLevel reads the level from XML and creates the deck, field and wild-deck cards.
 * It gives every non-fixed card a suit and value from shuffled 52-card decks, then starts the
 * InitializeLevel coroutine, which deals the cards and turns the first deck card onto the pile.
 * AddCardToCollection is the central move: it updates the card lists, the combo count, the coins
 * and the per-effect counters kept in Effects, and it calls CheckLevelToComplete, which leads
 * through ConvertCardsInDeckToCurrency to CompleteLevel. Undo relies on AddCardsStateToBuffer
 * pushing a snapshot of every list before a move and RemoveCardsStateFromBuffer rebuilding all
 * cards from the newest snapshot.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using UnityEngine.Events;
using TMPro;
using System.Xml.Serialization;
using System.Linq;

namespace MelsaVo
{
    /// <summary>
    /// MonoBehaviour that owns the card lists, the undo snapshot stacks, the effect registry, the
    /// currencies earned in the level and the finish and pause windows, and exposes itself through
    /// the static Instance assigned in Awake.
    /// </summary>
    public class GameplayController : MonoBehaviour
    {
        /// <summary>
        /// Backing field for Instance; Awake overwrites it, so the most recently woken controller
        /// is the one Instance returns.
        /// </summary>
        private static GameplayController instance;

        [Header("Buffer Values")]
        [Space][SerializeField] private GameplayLevel level;
                 /// <summary>
                 /// Every card created by CreateCard or rebuilt by undo, in creation order;
                 /// LoadLevel walks this list by index to hand out suits and values, so the order
                 /// in which cards are created matters.
                 /// </summary>
                 List<GameplayCard> cards = new List<GameplayCard>();
                 /// <summary>
                 /// Face-down draw pile; the last element is the card that
                 /// AddLastCardInDeckToCollection turns over next.
                 /// </summary>
                 List<GameplayCard> cardsInDeck = new List<GameplayCard>();
                 /// <summary>
                 /// Cards still lying on the field; the level is finished by
                 /// ConvertCardsInDeckToCurrency once this list is empty.
                 /// </summary>
                 List<GameplayCard> cardsOnThePlayingField = new List<GameplayCard>();
                 /// <summary>
                 /// Collection pile in the order cards arrived; its last element is the top card
                 /// whose suit and value are mirrored in currentCardSuit and currentCardValue.
                 /// </summary>
                 List<GameplayCard> cardsInCollection = new List<GameplayCard>();
                 /// <summary>
                 /// Wild cards held by the player; AddCardToCollection admits at most four, and
                 /// each sits 48 units to the right of the previous one.
                 /// </summary>
                 List<GameplayCard> cardsInWildDeck = new List<GameplayCard>();
        /// <summary>
        /// Registry of active card effects keyed by effect kind; CreateCard and undo register each
        /// card's effect here, and the collect and destroy paths drop a key once its list is empty.
        /// </summary>
        [Space] Dictionary<CardEffects, List<GameplayCardEffect>> effects = new Dictionary<CardEffects, List<GameplayCardEffect>>();
        /// <summary>
        /// Jack, Queen and King values collected from the field or destroyed; used to grey out
        /// KingStamp images and, once all three are present, to remove one KingStamp effect.
        /// </summary>
        [Space] List<CardValues> cardValuesCollected = new List<CardValues>();
        /// <summary>
        /// Undo stacks: this and the following stacks grow together in AddCardsStateToBuffer and
        /// shrink together in RemoveCardsStateFromBuffer, so entry n of each describes the same
        /// moment.
        /// </summary>
        [Space] List<List<CardValues>> buffersCardValuesCollected = new List<List<CardValues>>();
        /// <summary>
        /// Snapshots of the draw pile, one list per undo step.
        /// </summary>
        [Space] List<List<GameplayCardState>> buffersCardsInDeck = new List<List<GameplayCardState>>();
        /// <summary>
        /// Snapshots of the field cards, with the positions cards were heading to if they were
        /// mid-move.
        /// </summary>
        [Space] List<List<GameplayCardState>> buffersCardsOnThePlayingField = new List<List<GameplayCardState>>();
        /// <summary>
        /// Snapshots of the collection pile, with stacked pile positions instead of live
        /// transforms.
        /// </summary>
        [Space] List<List<GameplayCardState>> buffersCardsInCollection = new List<List<GameplayCardState>>();
        /// <summary>
        /// Snapshots of the wild deck, also used to rebuild the profile's collected wild card list
        /// on undo.
        /// </summary>
        [Space] List<List<GameplayCardState>> buffersCardsInWildDeck = new List<List<GameplayCardState>>();
        /// <summary>
        /// Profile count of wild cards collected in this level, one entry per undo step, restored
        /// to the profile on undo.
        /// </summary>
        [Space] List<int> buffersCollectedWildCardsInLevelsCount = new List<int>();
        /// <summary>
        /// Suit of the top collection card; RedBurning and BlackBurning effects check it to decide
        /// whether a burning card can be taken.
        /// </summary>
        [Space] [HideInInspector] CardSuits currentCardSuit;
        /// <summary>
        /// Value of the top collection card; cards one step away can be collected, and Joker lets
        /// any card be collected.
        /// </summary>
        [HideInInspector] CardValues currentCardValue;
        [Space] [HideInInspector] int bufferComboCollected = 0;
        /// <summary>
        /// Combo count saved with each undo snapshot and restored through the ComboCollected
        /// setter.
        /// </summary>
        List<int> buffersComboCollected = new List<int>();

        [Header("Dynamic Values")]
        [Space] [SerializeField] List<Currency> currencies;
        /// <summary>
        /// Used only on level 1, where no finish-combo button is shown, so that "Start Combo" fires
        /// once instead of on every card above the threshold.
        /// </summary>
        private bool combo = false;
        /// <summary>
        /// Number of field cards collected in a row; each field card raises it by one and each card
        /// drawn from the deck sets it back to 0.
        /// </summary>
        [Space] [SerializeField] int comboCollected;
        /// <summary>
        /// Highest combo reached in the level; CompleteLevel uses it for the coin multiplier and
        /// the finish window.
        /// </summary>
        [SerializeField] int maxComboCollected;
        /// <summary>
        /// Set by ConvertCardsInDeckToCurrency so that repeated CheckLevelToComplete calls from
        /// animation callbacks start the finishing sequence only once.
        /// </summary>
        [Space] [SerializeField] bool isLevelComplete;
        [Space] [SerializeField] bool isAttempt;
        /// <summary>
        /// Set when LoadLevel finishes building cards and read with endTime to show the elapsed
        /// time in the finish window.
        /// </summary>
        [Space] System.DateTime startTime;
        System.DateTime endTime;
        /// <summary>
        /// Level number captured when the level loads; it stays fixed after CompleteLevel advances
        /// the profile's level, which Restart and NextLevel depend on.
        /// </summary>
        [Space] int currentLevel;

        [Header("Static Values")]
        [Space][SerializeField] TMP_Text levelText;
        [Space] [SerializeField] GameObject cardPrefab;
        [SerializeField] GameObject cardsParentObject;
        [Space] [SerializeField] GameObject cardsCounterObject;
        [SerializeField] TMP_Text cardsCounterText;
        /// <summary>
        /// Total offset covered by the draw pile; divided by the level's deck count to get the gap
        /// between neighbouring deck cards.
        /// </summary>
        [Space] [SerializeField] Vector3 deckSize;
        [SerializeField] Vector3 deckCardPosition;
        [SerializeField] Vector3 collectedCardPosition;
        /// <summary>
        /// Kept with the other layout values; the wild deck layout in the shown methods uses a
        /// fixed 48-unit spacing instead.
        /// </summary>
        [SerializeField] Vector3 wildDeckSize;
        /// <summary>
        /// Position of the first wild deck slot; slot n is this plus 48 n on x and -0.2 n on z.
        /// </summary>
        [SerializeField] Vector3 collectedWildCardPosition;
        /// <summary>
        /// Combo length at which combo UI starts; also the zero point of the fill bar and the coin
        /// multiplier.
        /// </summary>
        [Space] [SerializeField] int minimalComboSize;
        /// <summary>
        /// Fill bar whose amount grows by 0.05 per card above the combo threshold.
        /// </summary>
        [SerializeField] Image comboFilledImage;
        [Space] [SerializeField] GameObject comboObject;
        [SerializeField] TMP_Text comboMultiplierText;
        /// <summary>
        /// Shown when a running combo drops below the threshold.
        /// </summary>
        [Space] [SerializeField] GameObject endComboMovingObject;
        /// <summary>
        /// Undo button; disabled in Awake and after each undo, and enabled by AddCardsStateToBuffer
        /// until an undo has been used.
        /// </summary>
        [Space] [SerializeField] ButtonState undoButtonState;
        [Space] [SerializeField] GameObject finishComboButtonObject;
        [SerializeField] GameObject completeLevelButtonObject;
        /// <summary>
        /// Blocks input while cards are dealt, shuffled or converted to coins.
        /// </summary>
        [Space] [SerializeField] GameObject uiBlockerObject;
        /// <summary>
        /// Blocker used while a destroy effect is pending; DestroyCard hides it when the card is
        /// removed.
        /// </summary>
        [SerializeField] GameObject uiEffectsBlockerObject;

        [Header("Skills")]
        [Space][SerializeField] List<GameplaySkill> skills;
        /// <summary>
        /// True while the player is choosing a card to destroy; in that mode a right click cancels
        /// the choice in Update.
        /// </summary>
        [Space] [SerializeField] bool destroyEffectAvailable;
        [Space] [SerializeField] Animator destroyEffectObject;

        [Header("Gameplay Events")]
        [Space][SerializeField] List<GameplayEvent> gameplayEvents;

        [Header("Curencies")]
        [Space][SerializeField] List<CurrencyPanel> currencyPanels;
        [Space] [SerializeField] List<CurrencyMovingObject> currencyMovingObjects;
        [Header("Other")]
        [Space][SerializeField] List<int> levelsRedirectToMap;
        /// <summary>
        /// Raised by RequestDestroyCard after cardToDestroy is stored; the parameterless
        /// DestroyCard later reads that stored card.
        /// </summary>
        [Space] [SerializeField] UnityEvent requestDestroyCardEvent;
        /// <summary>
        /// Card waiting for destruction between RequestDestroyCard and the parameterless
        /// DestroyCard.
        /// </summary>
        [Space] [SerializeField] GameplayCard cardToDestroy;

        [Header("Windows")]
        [Space][SerializeField] Window receiveJokerWindow;
        [SerializeField] Window receiveUndoWindow;
        [SerializeField] Window receiveAttemptWindow;
        [SerializeField] Window pauseWindow;
        [SerializeField] Window finishWindow;

        [Header("Pause Window")]
        [Space][SerializeField] List<GameObject> suitsBorderObjects;
        [SerializeField] List<GameObject> shirtsBorderObjects;
        [Space] [SerializeField] Slider musicSlider;
        [SerializeField] Slider soundSlider;
        [SerializeField] Toggle fullscreenToggle;
        [SerializeField] Toggle cursorToggle;

        [Header("Finish Window")]
        [Space][SerializeField] GameObject lifeObjectParent;
        [Space] [SerializeField] GameObject levelNotPassed;
        [SerializeField] GameObject earnedObject;
        [SerializeField] GameObject maxComboObject;
        [SerializeField] GameObject allMoneyObject;
        /// <summary>
        /// Local position given to allMoneyObject when the level is not passed and the earned and
        /// combo rows are hidden.
        /// </summary>
        [SerializeField] Vector2 posObject;
        [Space] [SerializeField] GameObject starsObjectsParent;
        /// <summary>
        /// Star objects turned on one by one by ShowStars; CompleteLevel can ask for up to three,
        /// so at least three entries are needed.
        /// </summary>
        [Space] [SerializeField] List<GameObject> starsObjects;
        [Space] [SerializeField] TMP_Text headWindowText;
        [SerializeField] TMP_Text maximumComboText;
        [SerializeField] TMP_Text earnedCurrencyText;
        [SerializeField] TMP_Text timeText;
        [SerializeField] TMP_Text allAmountCurrencyText;
        [Space] [SerializeField] UnityEvent levelCompleteEvent;

        public bool lastCoins;
        /// <summary>
        /// Set after the first undo and reset only in Awake, so once it is true
        /// AddCardsStateToBuffer no longer re-enables the undo button for the rest of the scene,
        /// although snapshots are still stored.
        /// </summary>
        public bool useUndo;

        /// <summary>
        /// Global access to the controller; it is null until Awake of a GameplayController has run.
        /// </summary>
        public static GameplayController Instance
        {
            get { return instance; }
            set { instance = value; }
        }

        public GameplayLevel Level
        {
            get { return level; }
            set { level = value; }
        }
        public List<GameplayCard> Cards
        {
            get { return cards; }
            set { cards = value; }
        }
        public List<GameplayCard> CardsInDeck
        {
            get { return cardsInDeck; }
            set { cardsInDeck = value; }
        }
        public List<GameplayCard> CardsOnThePlayingField
        {
            get { return cardsOnThePlayingField; }
            set { cardsOnThePlayingField = value; }
        }
        public List<GameplayCard> CardsInCollection
        {
            get { return cardsInCollection; }
            set { cardsInCollection = value; }
        }
        public List<GameplayCard> CardsInWildDeck
        {
            get { return cardsInWildDeck; }
            set { cardsInWildDeck = value; }
        }
        public Dictionary<CardEffects, List<GameplayCardEffect>> Effects
        {
            get { return effects; }
            set { effects = value; }
        }
        public CardSuits CurrentCardSuit
        {
            get { return currentCardSuit; }
            set { currentCardSuit = value; }
        }

        public CardValues CurrentCardValue
        {
            get { return currentCardValue; }
            set { currentCardValue = value; }
        }
        public List<CardValues> CardValuesCollected
        {
            get { return cardValuesCollected; }
            set { cardValuesCollected = value; }
        }
        public List<List<CardValues>> BuffersCardValuesCollected
        {
            get { return buffersCardValuesCollected; }
            set { buffersCardValuesCollected = value; }
        }
        public List<List<GameplayCardState>> BuffersCardsInDeck
        {
            get { return buffersCardsInDeck; }
            set { buffersCardsInDeck = value; }
        }
        public List<List<GameplayCardState>> BuffersCardsOnThePlayingField
        {
            get { return buffersCardsOnThePlayingField; }
            set { buffersCardsOnThePlayingField = value; }
        }
        public List<List<GameplayCardState>> BuffersCardsInCollection
        {
            get { return buffersCardsInCollection; }
            set { buffersCardsInCollection = value; }
        }
        public List<List<GameplayCardState>> BuffersCardsInWildDeck
        {
            get { return buffersCardsInWildDeck; }
            set { buffersCardsInWildDeck = value; }
        }
        public List<int> BuffersCollectedWildCardsInLevelsCount
        {
            get { return buffersCollectedWildCardsInLevelsCount; }
            set { buffersCollectedWildCardsInLevelsCount = value; }
        }

        public int BufferComboCollected
        {
            get { return bufferComboCollected; }
            set { bufferComboCollected = value; }
        }
        public List<int> BuffersComboCollected
        {
            get { return buffersComboCollected; }
            set { buffersComboCollected = value; }
        }
        public List<Currency> Currencies
        {
            get { return currencies; }
            set { currencies = value; }
        }
        /// <summary>
        /// Setting the combo count also drives the combo UI, trophies, the fill bar, the maximum
        /// combo and the KingChain counters, so every assignment, including resets to 0, has these
        /// side effects.
        /// </summary>
        public int ComboCollected
        {
            set
            {
                comboCollected = value;
                Debug.Log("Combo " + comboCollected);

                // At or above the threshold the combo counts as started; the two branches differ
                // only in whether the finish-combo button is used.
                if (comboCollected >= minimalComboSize)
                {
                    // Outside level 1 the finish-combo button being visible marks a running combo,
                    // so the trophies and "Start Combo" happen once per combo rather than once per
                    // card.
                    if (ProfilesController.Instance.CurrentProfile.GetCurrentLevel() != 1)
                    {
                        if (!FinishComboButtonObject.activeInHierarchy)
                        {
                            ComboObject.SetActive(true);
                            FinishComboButtonObject.SetActive(true);

                            ProfilesController.Instance.CurrentProfile.IncreaseTrophyQuanity(TrophiesTypes.TrophiesType3, 1);
                            ProfilesController.Instance.CurrentProfile.IncreaseTrophyQuanity(TrophiesTypes.TrophiesType6, 1);

                            InvokeGameplayEvent("Start Combo");
                        }
                    }
                    else
                    {
                        // On level 1 the combo flag replaces the button check; it is never reset
                        // in the shown code, so "Start Combo" fires at most once there.
                        if (!combo)
                        {
                            combo = true;
                            ComboObject.SetActive(true);
                            InvokeGameplayEvent("Start Combo");
                        }
                    }
                }
                else
                {
                    // Below the threshold the combo ends only if its button was showing, so resets
                    // to 0 outside a combo change nothing here.
                    if (FinishComboButtonObject.activeInHierarchy)
                    {
                        FinishComboButtonObject.SetActive(false);
                        EndComboMovingObject.SetActive(true);
                        InvokeGameplayEvent("End Combo");
                    }
                }

                // Reads back through the getter and matches only the exact value 15, so the trophy
                // counts once per combo that passes 15, not per card beyond it.
                if (ComboCollected == 15)
                {
                    ProfilesController.Instance.CurrentProfile.IncreaseTrophyQuanity(TrophiesTypes.TrophiesType9, 1);
                }

                if (ComboCollected > MaxComboCollected)
                {
                    MaxComboCollected = ComboCollected;
                }

                // Fill is 0.05 per card past the threshold; with a threshold of 5 and a combo of 9
                // it is 0.05 × 4 = 0.2, reaching 1 at 20 past the threshold, and Image clamps
                // values below zero to 0.
                ComboFilledImage.fillAmount = 0.05f * (comboCollected - MiniMalComboSize);

                // Each KingChain effect shows how many more combo cards it needs: a parameter of 8
                // with combo 3 gives 5; AddCardToCollection removes the effect once the combo
                // reaches the parameter.
                if (Effects.ContainsKey(CardEffects.KingChain) && Effects[CardEffects.KingChain].Count > 0)
                {
                    for (int i = 0; i < Effects[CardEffects.KingChain].Count; i++)
                    {
                        Effects[CardEffects.KingChain][i].CurrentEffectParameter = Effects[CardEffects.KingChain][i].EffectParameter - comboCollected;
                    }
                }
            }
            get
            {
                return comboCollected;
            }
        }
        public int MaxComboCollected
        {
            get { return maxComboCollected; }
            set { maxComboCollected = value; }
        }

        public bool IsLevelComplete
        {
            get { return isLevelComplete; }
            set { isLevelComplete = value; }
        }
        public bool IsAttempt
        {
            get { return isAttempt; }
            set { isAttempt = value; }
        }
        public DateTime StartTime
        {
            get { return startTime; }
            set { startTime = value; }
        }
        public DateTime EndTime
        {
            get { return endTime; }
            set { endTime = value; }
        }
        public int CurrentLevel
        {
            get { return currentLevel; }
            set { currentLevel = value; }
        }

        public TMP_Text LevelText
        {
            get { return levelText; }
            set { levelText = value; }
        }
        public GameObject CardPrefab
        {
            get { return cardPrefab; }
            set { cardPrefab = value; }
        }
        public GameObject CardsParentObject
        {
            get { return cardsParentObject; }
            set { cardsParentObject = value; }
        }

        public GameObject CardsCounterObject
        {
            get { return cardsCounterObject; }
            set { cardsCounterObject = value; }
        }
        public TMP_Text CardsCounterText
        {
            get { return cardsCounterText; }
            set { cardsCounterText = value; }
        }

        public Vector3 DeckSize
        {
            get { return deckSize; }
            set { deckSize = value; }
        }
        public Vector3 DeckCardPosition
        {
            get { return deckCardPosition; }
            set { deckCardPosition = value; }
        }
        public Vector3 CollectedCardPosition
        {
            get { return collectedCardPosition; }
            set { collectedCardPosition = value; }
        }
        public Vector3 WildDeckSize
        {
            get { return wildDeckSize; }
            set { wildDeckSize = value; }
        }
        public Vector3 CollectedWildCardPosition
        {
            get { return collectedWildCardPosition; }
            set { collectedWildCardPosition = value; }
        }

        public int MiniMalComboSize
        {
            get { return minimalComboSize; }
            set { minimalComboSize = value; }
        }
        public Image ComboFilledImage
        {
            get { return comboFilledImage; }
            set { comboFilledImage = value; }
        }
        public GameObject ComboObject
        {
            get { return comboObject; }
            set { comboObject = value; }
        }
        public TMP_Text ComboMultiplierText
        {
            get { return comboMultiplierText; }
            set { comboMultiplierText = value; }
        }
        public GameObject EndComboMovingObject
        {
            get { return endComboMovingObject; }
            set { endComboMovingObject = value; }
        }
        public ButtonState UndoButtonState
        {
            get { return undoButtonState; }
            set { undoButtonState = value; }
        }
        public GameObject FinishComboButtonObject
        {
            get { return finishComboButtonObject; }
            set { finishComboButtonObject = value; }
        }
        public GameObject CompleteLevelButtonObject
        {
            get { return completeLevelButtonObject; }
            set { completeLevelButtonObject = value; }
        }

        public GameObject UIBlockerObject
        {
            get { return uiBlockerObject; }
            set { uiBlockerObject = value; }
        }
        public GameObject UIEffectsBlockerObject
        {
            get { return uiEffectsBlockerObject; }
            set { uiEffectsBlockerObject = value; }
        }

        public List<GameplaySkill> Skills
        {
            get { return skills; }
            set { skills = value; }
        }
        /// <summary>
        /// Turning the mode on activates the effect object; turning it off plays its "Hide"
        /// animation rather than deactivating it directly.
        /// </summary>
        public bool DestroyEffectAvailable
        {
            get { return destroyEffectAvailable; }
            set 
            { 
                destroyEffectAvailable = value;
                if(destroyEffectAvailable)
                {
                    DestroyEffectObject.gameObject.SetActive(destroyEffectAvailable);
                }
                else
                {
                    DestroyEffectObject.Play("Hide");
                }
            }
        }
        public Animator DestroyEffectObject
        {
            get { return destroyEffectObject; }
            set { destroyEffectObject = value; }
        }

        public List<GameplayEvent> GameplayEvents
        {
            get { return gameplayEvents; }
            set { gameplayEvents = value; }
        }

        public List<CurrencyPanel> CurrencyPanels
        {
            get { return currencyPanels; }
            set { currencyPanels = value; }
        }
        public List<CurrencyMovingObject> CurrencyMovingObjects
        {
            get { return currencyMovingObjects; }
            set { currencyMovingObjects = value; }
        }
        public List<int> LevelsRedirectToMap
        {
            get { return levelsRedirectToMap; }
            set { levelsRedirectToMap = value; }
        }
        public UnityEvent RequestDestroyCardEvent
        {
            get { return requestDestroyCardEvent; }
            set { requestDestroyCardEvent = value; }
        }
        public GameplayCard CardToDestroy
        {
            get { return cardToDestroy; }
            set { cardToDestroy = value; }
        }

        public Window ReceiveJokerWindow
        {
            get { return receiveJokerWindow; }
            set { receiveJokerWindow = value; }
        }
        public Window ReceiveUndoWindow
        {
            get { return receiveUndoWindow; }
            set { receiveUndoWindow = value; }
        }
        public Window ReceiveAttemptWindow
        {
            get { return receiveAttemptWindow; }
            set { receiveAttemptWindow = value; }
        }
        public Window PauseWindow
        {
            get { return pauseWindow; }
            set { pauseWindow = value; }
        }
        public Window FinishWindow
        {
            get { return finishWindow; }
            set { finishWindow = value; }
        }

        public List<GameObject> SuitsBorderObjects
        {
            get { return suitsBorderObjects; }
            set { suitsBorderObjects = value; }
        }
        public List<GameObject> ShirtsBorderObjects
        {
            get { return shirtsBorderObjects; }
            set { shirtsBorderObjects = value; }
        }
        public Slider MusicSlider
        {
            get { return musicSlider; }
            set { musicSlider = value; }
        }
        public Slider SoundSlider
        {
            get { return soundSlider; }
            set { soundSlider = value; }
        }
        public Toggle FullscreenToggle
        {
            get { return fullscreenToggle; }
            set { fullscreenToggle = value; }
        }
        public Toggle CursorToggle
        {
            get { return cursorToggle; }
            set { cursorToggle = value; }
        }

        public GameObject LifeObjectParent
        {
            get { return lifeObjectParent; }
            set { lifeObjectParent = value; }
        }
        public GameObject LevelNotPassed
        {
            get { return levelNotPassed; }
            set { levelNotPassed = value; }
        }
        public GameObject StarsObjectsParent
        {
            get { return starsObjectsParent; }
            set { starsObjectsParent = value; }
        }
        public List<GameObject> StarsObjects
        {
            get { return starsObjects; }
            set { starsObjects = value; }
        }
        public TMP_Text HeadWindowText
        {
            get { return headWindowText; }
            set { headWindowText = value; }
        }
        public TMP_Text MaximumComboText
        {
            get { return maximumComboText; }
            set { maximumComboText = value; }
        }
        public TMP_Text EarnedCurrencyText
        {
            get { return earnedCurrencyText; }
            set { earnedCurrencyText = value; }
        }
        public TMP_Text TimeText
        {
            get { return timeText; }
            set { timeText = value; }
        }
        public TMP_Text AllAmountCurrencyText
        {
            get { return allAmountCurrencyText; }
            set { allAmountCurrencyText = value; }
        }
        public UnityEvent LevelCompleteEvent
        {
            get { return levelCompleteEvent; }
            set { levelCompleteEvent = value; }
        }

        #region System Methods

        /// <summary>
        /// Resets the public flags and disables the undo button before any snapshot exists, then
        /// publishes this instance.
        /// </summary>
        private void Awake()
        {
            lastCoins = false;
            useUndo = false;
            UndoButtonState.Disabled();

            Instance = this;
        }

        /// <summary>
        /// Prepares gameplay events and the level title, then the dialogs; dealing starts only when
        /// LoadLevel is called.
        /// </summary>
        private void Start()
        {
            Initialize();
            DialogsController.Instance.Initialize();
        }

        /// <summary>
        /// Runs every frame: refreshes the deck counter, mirrors the real fullscreen state into the
        /// toggle and handles the right-click cancel of destroy mode.
        /// </summary>
        private void Update()
        {
            CardsCounterText.text = CardsInDeck.Count.ToString();
            FullscreenToggle.isOn = Screen.fullScreen;

            // Right-click cancels a pending destroy and resets the skill's cooldown, except while
            // a tutorial page is active.
            if (DestroyEffectAvailable && Input.GetMouseButtonDown(1) && !TutorialController.Instance.TutorialIsActive())
            {
                DisableDestroyEffect(true);
            }
        }

        #endregion

        #region System Methods
        /// <summary>
        /// Events are initialized here before LoadLevel and the other methods invoke them by name.
        /// </summary>
        public void Initialize()
        {
            for (int i = 0; i < GameplayEvents.Count; i++)
            {
                GameplayEvents[i].Initialize();
            }

            // Replaces "%s" in the localized level title with the profile's current level number.
            LevelText.text = Localizator.GetRegexText("level_window_name", " %s", " " + ProfilesController.Instance.CurrentProfile.GetCurrentLevel());
        }

        /// <summary>
        /// Builds all cards for the profile's current level and starts the deal; it must run once
        /// per scene, as it only appends to the card lists and Currencies.
        /// </summary>
        public void LoadLevel()
        {
            CurrentLevel = ProfilesController.Instance.CurrentProfile.GetCurrentLevel();

            // A loose XML file under the data folder is used first; otherwise the level comes from
            // the Resources text asset "Levels/<number>".
            if (File.Exists(Application.dataPath + "/Resources/Levels/" + CurrentLevel + ".xml"))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(GameplayLevel));
                using (FileStream stream = new FileStream(Application.dataPath + "/Resources/Levels/" + CurrentLevel + ".xml", FileMode.Open, FileAccess.Read))
                {
                    Level = (GameplayLevel)serializer.Deserialize(stream);
                }
            }
            else
            {
                XmlSerializer serializer = new XmlSerializer(typeof(GameplayLevel));
                // Either the file or the asset must exist for the level number; Resources.Load
                // returns null otherwise and calling ToString on it throws before any card is
                // made.
                Level = (GameplayLevel)serializer.Deserialize(new StringReader(Resources.Load<TextAsset>("Levels/" + CurrentLevel).ToString()));
            }

            // Enough 52-card decks to cover every card: 20 deck cards plus 35 field cards is 55,
            // and 55 % 52 = 3, so 55 / 52 + 1 = 2 decks.
            int cardsCount = Level.CardsInDeckCount + Level.CardsStates.Count;
            int decksCount = (cardsCount % 52 == 0) ?
            cardsCount / 52 :
            cardsCount / 52 + 1;

            int wildCardsInLevelCount = 0;
            int remainingWildCardsCount = 0;

            System.Random random = new System.Random();

            Dictionary<CardSuits, List<CardValues>> containDictionary = new Dictionary<CardSuits, List<CardValues>>();

            for (int i = 0; i < Level.CardsStates.Count; i++)
            {
                if (Level.CardsStates[i].IsWildCard)
                {
                    wildCardsInLevelCount++;
                }
            }

            // Wild cards already collected in this level on earlier plays are subtracted so they
            // are not offered again; 2 wild cards with 1 already collected leaves 1.
            remainingWildCardsCount = wildCardsInLevelCount - ProfilesController.Instance.CurrentProfile.GetCollectedWildCardsInLevelsCount(ProfilesController.Instance.CurrentProfile.GetCurrentLevel());

            // Deck cards start as face-down Clubs Aces 1000 units below the deck; their real suit
            // and value are given in the fill loop below, and layers count down so the first card
            // created has the highest layer.
            for (int i = 0; i < Level.CardsInDeckCount; i++)
            {
                GameplayCard tempCard = CreateCard(DeckCardPosition + (Vector3.down * 1000), Quaternion.Euler(Vector3.up * 180), CardSuits.Clubs, CardValues.Ace, false, false, false, Level.CardsInDeckCount - i, false, true, true, CardEffects.Blank, 0);
                CardsInDeck.Add(tempCard);
            }

            for (int i = 0; i < Level.CardsStates.Count; i++)
            {
                // Only the first remaining-count wild states keep their wild flag; later ones
                // become ordinary cards, and a Joker value on an ordinary card is replaced by a
                // random rank in CreateCard. Wild cards start face up, all others face down.
                CardsOnThePlayingField.Add(CreateCard(Level.CardsStates[i], false, false, true, GetRandomCardPosition(), Level.CardsStates[i].IsWildCard ? Quaternion.Euler(new Vector3(0, 0, 0)) : Quaternion.Euler(Vector3.up * 180), remainingWildCardsCount > 0 ? Level.CardsStates[i].IsWildCard : false));

                if (Level.CardsStates[i].IsWildCard == true)
                {
                    remainingWildCardsCount--;
                }

                // Static cards keep the suit and value from the level, so each such pair is
                // recorded to keep it out of the generated decks.
                if (CardsOnThePlayingField[CardsOnThePlayingField.Count - 1].IsStatic)
                {
                    if (containDictionary.ContainsKey(CardsOnThePlayingField[CardsOnThePlayingField.Count - 1].Suit))
                    {
                        containDictionary[CardsOnThePlayingField[CardsOnThePlayingField.Count - 1].Suit].Add(CardsOnThePlayingField[CardsOnThePlayingField.Count - 1].Value);
                    }
                    else
                    {
                        containDictionary.Add(CardsOnThePlayingField[CardsOnThePlayingField.Count - 1].Suit, new List<CardValues> { CardsOnThePlayingField[CardsOnThePlayingField.Count - 1].Value });
                    }
                }
            }

            // Rebuilds the player's wild deck from the profile, spacing the cards 48 units apart
            // on x and 0.2 forward on z so later cards are drawn in front.
            for (int i = 0; i < ProfilesController.Instance.CurrentProfile.ProfileData.CollectedWildCards.Count; i++)
            {
                GameplayCard tempWildCard = CreateCard(ProfilesController.Instance.CurrentProfile.ProfileData.CollectedWildCards[i], true, false, true, CollectedWildCardPosition + new Vector3(48 * CardsInWildDeck.Count, 0, -0.2f * CardsInWildDeck.Count), Quaternion.Euler(new Vector3(0, 0, 0)), true);
                tempWildCard.Layer = CardsInWildDeck.Count;
                tempWildCard.SetPosition(CollectedWildCardPosition + new Vector3(48 * CardsInWildDeck.Count, 0, -0.2f * CardsInWildDeck.Count));
                CardsInWildDeck.Add(tempWildCard);
            }

            // Builds each 52-card deck in turn; index is shared across decks, so the second deck
            // continues filling cards where the first stopped.
            for (int i = 0, index = 0; i < decksCount; i++)
            {
                List<GameplayCardState> tempCardsState = new List<GameplayCardState>();

                // Suits are taken as 0–3 and ranks as 1–13; a suit/value pair used by a static
                // card is left out of every generated deck, not only the first.
                for (int j = 0; j < 4; j++)
                {
                    for (int k = 1; k <= 13; k++)
                    {
                        if(containDictionary.ContainsKey((CardSuits)j))
                        {
                            if (!containDictionary[(CardSuits)j].Contains((CardValues)k))
                            {
                                tempCardsState.Add(new GameplayCardState(Vector3.zero, Quaternion.Euler(Vector3.zero), Quaternion.Euler(Vector3.zero), (CardSuits)j, (CardValues)k,
                            false, false, false, 0,
                            CardEffects.Blank, 0, CardEffects.Blank, 0, 0, CardTempEffects.Blank));
                            }
                        }
                        else
                        {
                            tempCardsState.Add(new GameplayCardState(Vector3.zero, Quaternion.Euler(Vector3.zero), Quaternion.Euler(Vector3.zero), (CardSuits)j, (CardValues)k,
                            false, false, false, 0,
                            CardEffects.Blank, 0, CardEffects.Blank, 0, 0, CardTempEffects.Blank));
                        }
                    }
                }

                // Shuffles by taking the head element Count times and reinserting it at a random
                // index among the rest.
                for (int j = 0; j < tempCardsState.Count; j++)
                {
                    GameplayCardState tempState = tempCardsState[0];
                    tempCardsState.RemoveAt(0);
                    tempCardsState.Insert(random.Next(tempCardsState.Count), tempState);
                }

                // Walks Cards in creation order: deck cards first, then field cards, then wild
                // deck cards. Non-static cards take the next shuffled state, except wild Jokers,
                // which keep their value.
                for (int j = 0; j < tempCardsState.Count && index < Cards.Count;)
                {
                    if (!Cards[index].IsStatic)
                    {
                        if (!Cards[index].IsWildCard || (Cards[index].IsWildCard && Cards[index].Value != CardValues.Joker))
                        {
                            Cards[index].Suit = tempCardsState[j].Suit;
                            Cards[index].Value = tempCardsState[j].Value;
                            j++;
                            index++;
                            continue;
                        }
                    }

                    // Cards that keep their level or Joker value only refresh their look, and do
                    // not use up a shuffled state.
                    Cards[index].LoadAppearance();
                    index++;
                }
            }

            StartTime = System.DateTime.Now;

            // Coins start at 0 each level and are raised by collecting, destroying and converting
            // deck cards.
            Currencies.Add(new Currency(CurrencyTypes.Coins, 0));

            EnableTutorial();
            InvokeGameplayEvent("Level Loaded");

            // While a loading screen is up, dealing waits until it finishes so the deal animation
            // is seen.
            if (LoadingScreen.Instance.IsActive())
            {
                LoadingScreen.Instance.AddLoadingFinishedAction(new UnityAction(() => StartCoroutine(InitializeLevel())));
            }
            else
            {
                StartCoroutine(InitializeLevel());
            }

            // Timed temporary effects run only for levels that list effect IDs.
            if (Level.TempEffectsIDInLevel.Count > 0)
            {
                StartCoroutine(CreatingTempEffect());
            }
        }

        /// <summary>
        /// Deals the cards with animation, waits for them to land, makes the field playable and
        /// turns the first deck card onto the pile; input stays blocked throughout.
        /// </summary>
        public IEnumerator InitializeLevel()
        {
            UIBlockerObject.SetActive(true);
            // Gap between deck cards; 10 cards across a DeckSize of (200, 0, 0) gives (20, 0, 0)
            // per card.
            Vector3 deckStepSize = DeckSize / Level.CardsInDeckCount;

            // Both lists are sorted by the same layer key so index i reads a card and its level
            // state together, and lower layers are dealt first.
            Level.CardsStates.Sort((p1, p2) => p1.Layer.CompareTo(p2.Layer));
            CardsOnThePlayingField.Sort((p1, p2) => p1.Layer.CompareTo(p2.Layer));

            AudioController.Instance.PlayLoopSound(AudioKey.DealOfCards);

            // Deals one field card and one deck card per step; i and j always move together, so
            // the deck branch indexes with i.
            for (int i = 0, j = 0; i < CardsOnThePlayingField.Count || j < CardsInDeck.Count; i++, j++)
            {
                if (i < CardsOnThePlayingField.Count)
                {
                    // Active cards get the level's z angle and inactive ones its negation.
                    CardsOnThePlayingField[i].SetRotation(Quaternion.Euler(0, 0, CardsOnThePlayingField[i].IsActive ? Level.CardsStates[i].Rotation.eulerAngles.z : -Level.CardsStates[i].Rotation.eulerAngles.z));
                    CardsOnThePlayingField[i].MoveForTime(Level.CardsStates[i].Position, Constants.CardMoveTime, false);

                    // Only visible field cards add a 0.05 s pause, so 30 visible field cards take
                    // about 1.5 s to deal while deck cards move without their own pause.
                    if (CardsOnThePlayingField[i].gameObject.activeInHierarchy)
                    {
                        yield return new WaitForSeconds(0.05f);
                    }
                }

                if (j < CardsInDeck.Count)
                {
                    // Each deck card sits one step further along the deck and 0.2 per layer
                    // further along z.
                    CardsInDeck[i].MoveForTime(DeckCardPosition + (deckStepSize * i) + Vector3.forward * (0.2f * CardsInDeck[i].Layer), Constants.CardMoveTime, false);

                    // Only the first deck card keeps its shadow, so the pile shows a single
                    // shadow.
                    if (i != 0)
                    {
                        CardsInDeck[i].CardShadowObject.SetActive(false);
                    }
                }
            }

            yield return new WaitForSeconds(0.25f);

            AudioController.Instance.StopSound(AudioKey.DealOfCards);

            // Waiting on the last field card works because cards were dealt in layer order, so it
            // is the last to start moving.
            while (CardsOnThePlayingField[CardsOnThePlayingField.Count - 1].IsMove)
            {
                yield return null;
            }

            // With more than 32 deck cards only the card at index 32 is waited for; otherwise the
            // last deck card.
            if (CardsInDeck.Count > 32)
            {
                while (CardsInDeck[32].IsMove)
                {
                    yield return null;
                }
            }
            else
            {
                while (CardsInDeck[CardsInDeck.Count - 1].IsMove)
                {
                    yield return null;
                }
            }

            // Cards become clickable only after the deal; sleeping rigidbodies are woken, and
            // active or wild cards are turned face up through Enable.
            for (int i = 0; i < CardsOnThePlayingField.Count; i++)
            {
                CardsOnThePlayingField[i].IsPlayable = true;
                CardsOnThePlayingField[i].Rigibody.WakeUp();

                if (CardsOnThePlayingField[i].IsActive || CardsOnThePlayingField[i].IsWildCard)
                {
                    CardsOnThePlayingField[i].Enable();
                }
            }

            // The first draw sets the top suit and value that every later collection check
            // compares against.
            AddLastCardInDeckToCollection();
            InitializeSkills();

            InvokeGameplayEvent("Cards Handed Out");
            UIBlockerObject.SetActive(false);
            yield return null;
        }

        /// <summary>
        /// Scores the level, pays out coins, advances the profile, updates world trophies and opens
        /// the finish window; stopping coroutines first ends the timed-effect loop.
        /// </summary>
        public void CompleteLevel()
        {
            StopAllCoroutines();

            InvokeGameplayEvent("Level Complete");
            EndTime = System.DateTime.Now;

            int starsCount = 0;
            int buffer = 0;

            LevelData tempLevelData = ProfilesController.Instance.CurrentProfile.GetLevelData(CurrentLevel);

            // Counts cards still on the field, but a wild card counts only while inactive.
            for (int i = 0; i < CardsOnThePlayingField.Count; i++)
            {
                if (CardsOnThePlayingField[i].IsWildCard)
                {
                    if (!CardsOnThePlayingField[i].IsActive)
                    {
                        buffer++;
                    }
                }
                else
                {
                    buffer++;
                }
            }

            // 0 cards left gives 3 stars, 1 gives 2, 2 gives 1 and 3 or more gives 0, which counts
            // as a lost level.
            starsCount = (buffer > 0) ? (buffer > 1) ? (buffer > 2) ? 0 : 1 : 2 : 3;

            if (starsCount > 0)
            {
                AudioController.Instance.PlaySound(AudioKey.LevelWon);

                // Saved stars only ever go up; a worse replay leaves the stored result alone.
                if (tempLevelData.StarsCount < starsCount)
                {
                    ProfilesController.Instance.CurrentProfile.SetLevelData(CurrentLevel, starsCount, true, true, true);
                }

                for (int i = 0; i < Currencies.Count; i++)
                {
                    if (Currencies[i].Type == CurrencyTypes.Coins)
                    {
                        // Coins get a multiplier of 1 + (max combo − threshold) / 10 when the best
                        // combo passes the threshold: 200 coins, max 9, threshold 5 gives 200 ×
                        // 1.4 = 280, rounded to the nearest integer by Convert.ToInt32.
                        if (MaxComboCollected - MiniMalComboSize <= 0)
                        {
                            Currencies[i].Quantity = Convert.ToInt32(Currencies[i].Quantity);
                        }
                        else
                        {
                            Currencies[i].Quantity = Convert.ToInt32(Currencies[i].Quantity * (1 + ((float)(MaxComboCollected - MiniMalComboSize) / 10)));
                        }
                    }

                    // Every earned currency is added to the profile, but only on this winning
                    // branch.
                    ProfilesController.Instance.CurrentProfile.AddCurrency(Currencies[i]);
                }

                StartCoroutine(ShowStars(starsCount));
                LevelCompleteEvent?.Invoke();
            }
            else
            {
                // A lost level hides stars, earnings and combo rows and moves the total-money row
                // to posObject.
                StarsObjectsParent.SetActive(false);
                LevelNotPassed.SetActive(true);
                earnedObject.SetActive(false);
                maxComboObject.SetActive(false);

                allMoneyObject.transform.localPosition = posObject;
                AudioController.Instance.PlaySound(AudioKey.LevelLost);
                LevelCompleteEvent?.Invoke();
            }

            // The profile's level advances on both win and loss; Restart puts it back and
            // NextLevel compares against it.
            ProfilesController.Instance.CurrentProfile.IncreaseLevel();

            HeadWindowText.text = Localizator.GetRegexText("level_window_name", " %s", " " + CurrentLevel);
            // Formats the elapsed time as two-digit hours, minutes and seconds: 1 h 5 min 42 s
            // shows "01:05:42"; whole days are not shown.
            TimeText.text = (((EndTime - StartTime).Hours > 9) ? (EndTime - StartTime).Hours + ":" : "0" + (EndTime - StartTime).Hours + ":") +
                            (((EndTime - StartTime).Minutes > 9) ? (EndTime - StartTime).Minutes + ":" : "0" + (EndTime - StartTime).Minutes + ":") +
                            (((EndTime - StartTime).Seconds > 9) ? (EndTime - StartTime).Seconds + "" : "0" + (EndTime - StartTime).Seconds);

            MaximumComboText.text = MaxComboCollected.ToString();

            // Shows the first currency entry as the amount earned, and the profile's coin total
            // below it.
            EarnedCurrencyText.text = Currencies[0].Quantity.ToString();
            AllAmountCurrencyText.text = ProfilesController.Instance.CurrentProfile.GetCurrency(CurrencyTypes.Coins).Quantity.ToString();

            int count = 0;
            int allStatesLevelCount = 0;
            int maximumOpenLevel = ProfilesController.Instance.CurrentProfile.GetMaximumOpenLevel();

            // Checks each world of LevelInWorldCount levels; 60 levels with 20 per world gives
            // worlds 0–2, and a world is only examined once all its levels are open.
            for (int i = 0; i < Game.Instance.MaximumLevel / Game.Instance.LevelInWorldCount; i++)
            {
                buffer = 0;

                if(maximumOpenLevel >= Game.Instance.LevelInWorldCount * (i + 1))
                {
                    for (int j = 0; j < Game.Instance.LevelInWorldCount; j++)
                    {
                        // Profile level data is indexed from 0, so world 1 with 20 levels per
                        // world reads entries 20 to 39.
                        if (ProfilesController.Instance.CurrentProfile.LevelsData[(Game.Instance.LevelInWorldCount * i) + j].StarsCount == 3)
                        {
                            buffer++;
                            allStatesLevelCount++;
                        }
                    }
                }

                // A world counts only when every one of its levels has 3 stars; the third such
                // world found in this pass adds a further trophy.
                if (buffer == Game.Instance.LevelInWorldCount)
                {
                    ProfilesController.Instance.CurrentProfile.IncreaseTrophyQuanity(TrophiesTypes.TrophiesType4, 1);

                    count++;

                    if (count == 3)
                    {
                        ProfilesController.Instance.CurrentProfile.IncreaseTrophyQuanity(TrophiesTypes.TrophiesType8, 1);
                    }
                }
            }

            // Compared with the total level count, so this is reached only when all worlds are
            // fully open and every level has 3 stars.
            if(allStatesLevelCount == Game.Instance.MaximumLevel)
            {
                ProfilesController.Instance.CurrentProfile.IncreaseTrophyQuanity(TrophiesTypes.TrophiesType10, 1);
            }

            FinishWindow.SetActive(true);
        }

        public void EnableTutorial()
        {
            TutorialController.Instance.EnablePage(Level.TutorialPageInLevel);
        }

        /// <summary>
        /// Instantiates a card under the cards parent with z forced to 0, registers it in Cards and
        /// its effect in Effects, and returns it; the caller decides which list it belongs to.
        /// </summary>
        public GameplayCard CreateCard(Vector3 position, Quaternion rotation, CardSuits suit, CardValues value, bool isStatic, bool isWildCard, bool isActive, int layer, bool isPlayable = false, bool isInDeck = false, bool applyForMainElementsObject = true, CardEffects effect = CardEffects.Blank, int effectParameter = 0, CardEffects extraEffect = CardEffects.Blank, int extraEffectParameter = 0)
        {
            GameObject tempCardObject = Instantiate(CardPrefab);
            GameplayCard gameplayCard = tempCardObject.GetComponent<GameplayCard>();
            tempCardObject.transform.SetParent(CardsParentObject.transform);
            tempCardObject.transform.localScale = Vector3.one;
            tempCardObject.transform.localPosition = new Vector3(position.x, position.y, 0);

            // With applyForMainElementsObject the rotation goes to the inner elements (used to
            // show a face-down card); otherwise to the card's own transform.
            gameplayCard.MainElementsObject.transform.localRotation = applyForMainElementsObject ? rotation : gameplayCard.MainElementsObject.transform.localRotation;
            tempCardObject.transform.localRotation = !applyForMainElementsObject ? rotation : tempCardObject.transform.localRotation;

            // A Joker value survives only on wild cards; any other card asked to be a Joker gets a
            // random rank from 1 to 13, as Random.Range excludes its upper bound.
            gameplayCard.Initialize(suit, value == CardValues.Joker ? isWildCard ? value : (CardValues)UnityEngine.Random.Range(1, 14) : value, isStatic, isWildCard, isActive, layer, effect, effectParameter, extraEffect, extraEffectParameter, 0, CardTempEffects.Blank);
            gameplayCard.IsPlayable = isPlayable;
            gameplayCard.IsInDeck = isInDeck;

            Cards.Add(gameplayCard);

            // Effects are grouped by kind so the collect and destroy paths can update all cards
            // with one kind of effect together.
            if (gameplayCard.Effect != null)
            {
                if (Effects.ContainsKey(gameplayCard.Effect.Effect))
                {
                    Effects[gameplayCard.Effect.Effect].Add(gameplayCard.Effect);
                }
                else
                {
                    Effects.Add(gameplayCard.Effect.Effect, new List<GameplayCardEffect> { gameplayCard.Effect });
                }
            }

            return gameplayCard;
        }
        /// <summary>
        /// Builds a card from a saved state, but its wildness comes from overrideWildCardState and
        /// its position and rotation from the overrides rather than from the state.
        /// </summary>
        public GameplayCard CreateCard(GameplayCardState cardState, bool isPlayable, bool isInDeck, bool applyForMainElementsObject, Vector3 overridePosion, Quaternion overrideRotation, bool overrideWildCardState)
        {
            GameObject tempCardObject = Instantiate(CardPrefab);
            tempCardObject.transform.SetParent(CardsParentObject.transform);
            tempCardObject.transform.localScale = Vector3.one;

            GameplayCard gameplayCard = tempCardObject.GetComponent<GameplayCard>();
            gameplayCard.Initialize(cardState.Suit, cardState.Value == CardValues.Joker ? overrideWildCardState ? cardState.Value : (CardValues)UnityEngine.Random.Range(1, 14) : cardState.Value, cardState.IsStatic, overrideWildCardState, cardState.IsActive, cardState.Layer, cardState.Effect, cardState.EffectParameter, cardState.ExtraEffect, cardState.ExtraEffectParameter, 0, CardTempEffects.Blank);
            gameplayCard.IsPlayable = isPlayable;
            gameplayCard.IsInDeck = isInDeck;

            Cards.Add(gameplayCard);

            if (gameplayCard.Effect != null)
            {
                if (Effects.ContainsKey(gameplayCard.Effect.Effect))
                {
                    Effects[gameplayCard.Effect.Effect].Add(gameplayCard.Effect);
                }
                else
                {
                    Effects.Add(gameplayCard.Effect.Effect, new List<GameplayCardEffect> { gameplayCard.Effect });
                }
            }

            // Transform values are applied after registration; the position keeps its z, unlike
            // the first overload.
            tempCardObject.transform.localPosition = overridePosion;
            gameplayCard.MainElementsObject.transform.localRotation = applyForMainElementsObject ? overrideRotation : gameplayCard.MainElementsObject.transform.localRotation;
            tempCardObject.transform.localRotation = !applyForMainElementsObject ? overrideRotation : tempCardObject.transform.localRotation;

            return gameplayCard;
        }
        /// <summary>
        /// Random point to the left or right of the field: |x| from 750 to 999, y from −100 to 149,
        /// used as the start of each field card's deal.
        /// </summary>
        public Vector3 GetRandomCardPosition()
        {
            int tempPositionX = UnityEngine.Random.Range(750, 1000) * (UnityEngine.Random.Range(0, 2) > 0 ? 1 : - 1);
            int tempPositionY = UnityEngine.Random.Range(-100, 150);

            return new Vector3(tempPositionX, tempPositionY, 0);
        }

        /// <summary>
        /// Destroys the wild deck card objects and rebuilds the wild deck from the profile in slot
        /// order.
        /// </summary>
        public void ReloadWildCard()
        {
            for (int i = 0; i < CardsInWildDeck.Count; i++)
            {
                Destroy(CardsInWildDeck[i].gameObject);
            }

            CardsInWildDeck.Clear();

            for (int i = 0; i < ProfilesController.Instance.CurrentProfile.ProfileData.CollectedWildCards.Count; i++)
            {
                GameplayCard tempWildCard = CreateCard(ProfilesController.Instance.CurrentProfile.ProfileData.CollectedWildCards[i], true, false, true, CollectedWildCardPosition + new Vector3(48 * CardsInWildDeck.Count, 0, -0.2f * CardsInWildDeck.Count), Quaternion.Euler(new Vector3(0, 0, 0)), true);
                tempWildCard.Layer = CardsInWildDeck.Count;
                CardsInWildDeck.Add(tempWildCard);
            }
        }

        /// <summary>
        /// Moves a card from the deck or field to the wild deck or collection pile and applies
        /// every consequence of the move: combo, coins, effect counters, skill cooldowns and
        /// completion checks.
        /// </summary>
        public void AddCardToCollection(GameplayCard card)
        {
            // A wild card goes to the wild deck while there are fewer than four; a card already in
            // the wild deck falls through to the collection branch, which plays it.
            if (card.IsWildCard && CardsInWildDeck.Count < 4 && !CardsInWildDeck.Contains(card))
            {
                // The wild branch takes its own snapshot, so undo returns the card to where it was
                // picked up.
                AddCardsStateToBuffer();
                CardsInWildDeck.Add(card);

                if (CardsInDeck.Contains(card))
                {
                    CardsInDeck.Remove(card);
                }
                else if (CardsOnThePlayingField.Contains(card))
                {
                    CardsOnThePlayingField.Remove(card);
                }

                card.IsPlayable = true;
                card.IsActive = true;
                card.IsInDeck = false;

                card.transform.localEulerAngles = Vector3.zero;
                // The card lifts up and left, then flies to the next wild slot; the profile learns
                // about the card only when the second move ends.
                card.MoveForTime(card.transform.localPosition + Vector3.up * 75f + Vector3.left * 25f + Vector3.back, Constants.CardMoveTime / 2, true, () => { card.Layer = CardsInWildDeck.Count - 1; card.MoveForTime(CollectedWildCardPosition + new Vector3(48 * (CardsInWildDeck.Count - 1), 0, -0.2f * CardsInWildDeck.Count), Constants.CardMoveTime, true, () => { ProfilesController.Instance.CurrentProfile.AddWildCardToCollectedWildCards(new GameplayCardState(card)); ProfilesController.Instance.CurrentProfile.IncreaseColledctedWildCardsInLevelsCount(CurrentLevel); }); });
                card.PlayAnimation("Rotate");

                card.Enable();

                // A currency icon riding on the card flies to its target, and the currency is
                // credited only on arrival.
                if (card.CurrencyMovingObject != null)
                {
                    card.CurrencyMovingObject.MainSpriteRenderer.sortingOrder = 4;
                    card.CurrencyMovingObject.MoveTo(card.CurrencyMovingObject.BufferFinishPosition, 1f, Vector3.one, Vector2.one * 40f, () => { AddCurrency(card.CurrencyMovingObject.CurrentCurrency); InvokeGameplayEvent("Resource Collected"); CheckLevelToComplete(); });
                }

                CheckLevelToComplete();
                InvokeGameplayEvent("Wild Card Collected");
            }
            else
            {
                CardsInCollection.Add(card);
                // Each new pile card sits 0.2 further forward on z, so later cards are drawn above
                // earlier ones.
                Vector3 finishCardPosition = CollectedCardPosition + new Vector3(0, 0, -0.2f * CardsInCollection.Count);

                if (CardsInDeck.Contains(card))
                {
                    CardsInDeck.Remove(card);
                }
                else if (CardsOnThePlayingField.Contains(card))
                {
                    CardsOnThePlayingField.Remove(card);
                }

                // Field cards (not in deck) build the combo, earn 5 coins and advance effect
                // counters; a card drawn from the deck breaks the combo instead.
                if (!card.IsInDeck)
                {
                    ComboCollected++;

                    AddCurrency(CurrencyTypes.Coins, 5);

                    // Each collected face card is recorded, then the records are split by rank to
                    // update the KingStamp images.
                    if (card.Value == CardValues.Jack || card.Value == CardValues.Queen || card.Value == CardValues.King)
                    {
                        CardValuesCollected.Add(card.Value);

                        List<CardValues> tempJackCardValues = new List<CardValues>();
                        List<CardValues> tempQueenCardValues = new List<CardValues>();
                        List<CardValues> tempKingCardValues = new List<CardValues>();

                        for (int i = 0; i < CardValuesCollected.Count; i++)
                        {
                            switch (CardValuesCollected[i])
                            {
                                case CardValues.Jack:
                                    tempJackCardValues.Add(CardValuesCollected[i]);
                                    break;
                                case CardValues.Queen:
                                    tempQueenCardValues.Add(CardValuesCollected[i]);
                                    break;
                                case CardValues.King:
                                    tempKingCardValues.Add(CardValuesCollected[i]);
                                    break;
                                default:
                                    break;
                            }
                        }

                        // The k-th collected Jack greys out images 0 and 1 of the k-th KingStamp
                        // effect, Queens images 2 and 3 and Kings images 4 and 5; collected [Jack,
                        // King, Jack] greys 0 and 1 on effects 0 and 1 and 4 and 5 on effect 0.
                        if (Effects.ContainsKey(CardEffects.KingStamp))
                        {
                            for (int i = 0; i < tempJackCardValues.Count; i++)
                            {
                                if (i <= Effects[CardEffects.KingStamp].Count - 1)
                                {
                                    Effects[CardEffects.KingStamp][i].EnableExtraImage(0, false);
                                    Effects[CardEffects.KingStamp][i].EnableExtraImage(1, false);
                                }
                            }

                            for (int i = 0; i < tempQueenCardValues.Count; i++)
                            {
                                if (i <= Effects[CardEffects.KingStamp].Count - 1)
                                {
                                    Effects[CardEffects.KingStamp][i].EnableExtraImage(2, false);
                                    Effects[CardEffects.KingStamp][i].EnableExtraImage(3, false);
                                }
                            }

                            for (int i = 0; i < tempKingCardValues.Count; i++)
                            {
                                if (i <= Effects[CardEffects.KingStamp].Count - 1)
                                {
                                    Effects[CardEffects.KingStamp][i].EnableExtraImage(4, false);
                                    Effects[CardEffects.KingStamp][i].EnableExtraImage(5, false);
                                }
                            }
                        }
                    }

                    // With a Jack, Queen and King all collected, one KingStamp is lifted and one
                    // of each rank is used up; DestroyCard clears the whole list at this point.
                    if (CardValuesCollected.Contains(CardValues.Jack) && CardValuesCollected.Contains(CardValues.Queen) && CardValuesCollected.Contains(CardValues.King))
                    {
                        if (Effects.ContainsKey(CardEffects.KingStamp) && Effects[CardEffects.KingStamp].Count > 0)
                        {
                            Effects[CardEffects.KingStamp][0].CardOwner.RemoveEffect(null, true);

                            // The key is dropped only when its list is empty after the effect's
                            // removal, keeping ContainsKey checks meaningful.
                            if (Effects[CardEffects.KingStamp].Count == 0)
                            {
                                Effects.Remove(CardEffects.KingStamp);
                            }

                            CardValuesCollected.Remove(CardValues.Jack);
                            CardValuesCollected.Remove(CardValues.Queen);
                            CardValuesCollected.Remove(CardValues.King);
                        }
                    }

                    // Red cards count down every RedStamp; those reaching 0 are gathered first and
                    // removed afterwards, so the list is not changed while it is walked.
                    if (card.Suit == CardSuits.Hearts || card.Suit == CardSuits.Diamonds)
                    {
                        if (Effects.ContainsKey(CardEffects.RedStamp))
                        {
                            List<GameplayCardEffect> tempCardEffectsToDestroy = new List<GameplayCardEffect>();

                            for (int i = 0; i < Effects[CardEffects.RedStamp].Count; i++)
                            {
                                Effects[CardEffects.RedStamp][i].DecreaseParameter();

                                if(Effects[CardEffects.RedStamp][i].CurrentEffectParameter == 0)
                                {
                                    tempCardEffectsToDestroy.Add(Effects[CardEffects.RedStamp][i]);
                                }
                            }

                            for (int i = 0; i < tempCardEffectsToDestroy.Count; i++)
                            {
                                tempCardEffectsToDestroy[i].CardOwner.RemoveEffect(null, true);
                            }

                            if (Effects[CardEffects.RedStamp].Count == 0)
                            {
                                Effects.Remove(CardEffects.RedStamp);
                            }
                        }
                    }

                    // Black cards count down BlackStamp effects in the same way.
                    if (card.Suit == CardSuits.Spades || card.Suit == CardSuits.Clubs)
                    {
                        if (Effects.ContainsKey(CardEffects.BlackStamp))
                        {
                            List<GameplayCardEffect> tempCardEffectsToDestroy = new List<GameplayCardEffect>();

                            for (int i = 0; i < Effects[CardEffects.BlackStamp].Count; i++)
                            {
                                Effects[CardEffects.BlackStamp][i].DecreaseParameter();

                                if (Effects[CardEffects.BlackStamp][i].CurrentEffectParameter == 0)
                                {
                                    tempCardEffectsToDestroy.Add(Effects[CardEffects.BlackStamp][i]);
                                }
                            }

                            for (int i = 0; i < tempCardEffectsToDestroy.Count; i++)
                            {
                                tempCardEffectsToDestroy[i].CardOwner.RemoveEffect(null, true);
                            }

                            if (Effects[CardEffects.BlackStamp].Count == 0)
                            {
                                Effects.Remove(CardEffects.BlackStamp);
                            }
                        }
                    }

                    // A KingChain is lifted once the combo reaches its parameter: a parameter of 8
                    // falls on the eighth field card in a row.
                    if (Effects.ContainsKey(CardEffects.KingChain))
                    {
                        List<GameplayCardEffect> tempCardEffectsToDestroy = new List<GameplayCardEffect>();

                        for (int i = 0; i < Effects[CardEffects.KingChain].Count; i++)
                        {
                            if (ComboCollected >= Effects[CardEffects.KingChain][i].EffectParameter)
                            {
                                tempCardEffectsToDestroy.Add(Effects[CardEffects.KingChain][i]);
                            }
                        }

                        for (int i = 0; i < tempCardEffectsToDestroy.Count; i++)
                        {
                            tempCardEffectsToDestroy[i].CardOwner.RemoveEffect(null, true);
                        }

                        if (Effects[CardEffects.KingChain].Count == 0)
                        {
                            Effects.Remove(CardEffects.KingChain);
                        }
                    }

                    // AddingCard and RemovingCard effects count down on every field card
                    // collected; this method does not remove them when they reach 0.
                    if (Effects.ContainsKey(CardEffects.AddingCard))
                    {
                        for (int i = 0; i < Effects[CardEffects.AddingCard].Count; i++)
                        {
                            Effects[CardEffects.AddingCard][i].DecreaseParameter();
                        }

                        if (Effects[CardEffects.AddingCard].Count == 0)
                        {
                            Effects.Remove(CardEffects.AddingCard);
                        }
                    }

                    if (Effects.ContainsKey(CardEffects.RemovingCard))
                    {
                        for (int i = 0; i < Effects[CardEffects.RemovingCard].Count; i++)
                        {
                            Effects[CardEffects.RemovingCard][i].DecreaseParameter();
                        }

                        if (Effects[CardEffects.RemovingCard].Count == 0)
                        {
                            Effects.Remove(CardEffects.RemovingCard);
                        }
                    }

                    // Each field card collected lowers each skill's cooldown once, one skill per
                    // frame.
                    StopCoroutine("DecreaseSkillsCooldownTimes");
                    StartCoroutine(DecreaseSkillsCooldownTimes());
                }
                else
                {
                    // Drawing from the deck resets the combo through the setter, which can end the
                    // combo display.
                    ComboCollected = 0;
                }

                // The newly placed card becomes the top that later checks compare against.
                CurrentCardSuit = card.Suit;
                CurrentCardValue = card.Value;

                card.IsPlayable = false;
                card.transform.localEulerAngles = Vector3.zero;
                // Only the bottom card of the pile keeps its shadow.
                card.CardShadowObject.SetActive(CardsInCollection[0] == card);

                // A wild card played from the wild deck leaves the deck and the profile, and the
                // remaining wild cards close up.
                if (card.IsWildCard && CardsInWildDeck.Contains(card))
                {
                    CardsInWildDeck.Remove(card);
                    ProfilesController.Instance.CurrentProfile.RemoveWildCardFromCollectedWildCards(new GameplayCardState(card));
                    ReycastWildCardsPosition();
                    ProfilesController.Instance.CurrentProfile.IncreaseTrophyQuanity(TrophiesTypes.TrophiesType7, 1);
                }

                // While field cards remain, completion is checked at once; once the field is empty
                // the checks wait for the card, or its currency, to land and the method returns
                // early without "Card Collected".
                if (CardsOnThePlayingField.Count > 0)
                {
                    // Deck cards fly straight to the pile and turn face up; IsInDeck is cleared
                    // only here, after it was read for the combo.
                    if (card.IsInDeck)
                    {
                        card.MoveForTime(finishCardPosition, Constants.CardMoveTime, true, () => { CheckStepAvailable(); }); 
                        card.Enable();
                        card.IsInDeck = false;
                    }
                    else
                    {
                        // Field cards first lift up and left for half the move time, then fly to
                        // the pile, and the step check runs when the lift ends.
                        card.MoveForTime(card.transform.localPosition + Vector3.up * 75f + Vector3.left * 25f + Vector3.back, Constants.CardMoveTime / 2, true, () => { card.MoveForTime(finishCardPosition, Constants.CardMoveTime, true); CheckStepAvailable(); });
                        card.PlayAnimation("Rotate");
                    }

                    if (card.CurrencyMovingObject != null)
                    {
                        card.CurrencyMovingObject.MainSpriteRenderer.sortingOrder = 4;
                        card.CurrencyMovingObject.MoveTo(card.CurrencyMovingObject.BufferFinishPosition, 1f, Vector3.one, Vector2.one * 40f, () => { AddCurrency(card.CurrencyMovingObject.CurrentCurrency); InvokeGameplayEvent("Resource Collected"); CheckLevelToComplete(); });
                    }

                    CheckLevelToComplete();
                }
                else
                {
                    // With a currency icon, the icon's arrival runs the final checks, so the level
                    // cannot finish before the money is credited.
                    if (card.CurrencyMovingObject != null)
                    {
                        if (card.IsInDeck)
                        {
                            card.MoveForTime(finishCardPosition, Constants.CardMoveTime, true);
                            card.Enable();
                            card.IsInDeck = false;
                        }
                        else
                        {
                            card.MoveForTime(card.transform.localPosition + Vector3.up * 75f + Vector3.left * 25f + Vector3.back, Constants.CardMoveTime / 2, true, () => { card.MoveForTime(finishCardPosition, Constants.CardMoveTime, true); });
                            card.PlayAnimation("Rotate");
                        }

                        card.CurrencyMovingObject.MainSpriteRenderer.sortingOrder = 4;
                        card.CurrencyMovingObject.MoveTo(card.CurrencyMovingObject.BufferFinishPosition, 1f, Vector3.one, Vector2.one * 40f, () => { AddCurrency(card.CurrencyMovingObject.CurrentCurrency); InvokeGameplayEvent("Resource Collected"); CheckStepAvailable(); CheckLevelToComplete(); });
                        return;
                    }

                    if (card.IsInDeck)
                    {
                        card.MoveForTime(finishCardPosition, Constants.CardMoveTime, true, () => { CheckStepAvailable(); CheckLevelToComplete(); });
                        card.Enable();
                        card.IsInDeck = false;
                    }
                    else
                    {
                        card.MoveForTime(card.transform.localPosition + Vector3.up * 75f + Vector3.left * 25f + Vector3.back, Constants.CardMoveTime / 2, true, () => { card.MoveForTime(finishCardPosition, Constants.CardMoveTime, true, () => { CheckStepAvailable(); CheckLevelToComplete(); }); });
                        card.PlayAnimation("Rotate");
                    }

                    return;
                }

                InvokeGameplayEvent("Card Collected");
            }
        }

        /// <summary>
        /// Draws the top deck card onto the pile; with an empty deck nothing happens.
        /// </summary>
        public void AddLastCardInDeckToCollection()
        {
            if (CardsInDeck.Count > 0)
            {
                // Cards collectible against the current top, before the draw, get Drag called;
                // wild cards, cards under Block, stamp or chain effects and burning cards not
                // allowed by the suit are skipped, and a Joker top skips the step entirely.
                if (CurrentCardValue != CardValues.Joker)
                {
                    List<GameplayCard> tempCardsToUnlock = new List<GameplayCard>();

                    for (int i = 0; i < CardsOnThePlayingField.Count; i++)
                    {
                        if (CanBeCollected(CardsOnThePlayingField[i]) && CardsOnThePlayingField[i].IsActive && !CardsOnThePlayingField[i].IsWildCard)
                        {
                            if (CardsOnThePlayingField[i].Effect != null)
                            {
                                if (CardsOnThePlayingField[i].Effect.Effect != CardEffects.Block && 
                                    CardsOnThePlayingField[i].Effect.Effect != CardEffects.KingStamp && 
                                    CardsOnThePlayingField[i].Effect.Effect != CardEffects.RedStamp && 
                                    CardsOnThePlayingField[i].Effect.Effect != CardEffects.BlackStamp && 
                                    CardsOnThePlayingField[i].Effect.Effect != CardEffects.KingChain &&
                                    !(CardsOnThePlayingField[i].Effect.Effect == CardEffects.RedBurning && CurrentCardSuit != CardSuits.Hearts && CurrentCardSuit != CardSuits.Diamonds) &&
                                    !(CardsOnThePlayingField[i].Effect.Effect == CardEffects.BlackBurning && CurrentCardSuit != CardSuits.Clubs && CurrentCardSuit != CardSuits.Spades))
                                {
                                    tempCardsToUnlock.Add(CardsOnThePlayingField[i]);
                                }
                            }
                            else
                            {
                                tempCardsToUnlock.Add(CardsOnThePlayingField[i]);
                            }
                        }
                    }

                    for (int i = 0; i < tempCardsToUnlock.Count; i++)
                    {
                        tempCardsToUnlock[i].Drag();
                    }
                }

                // The deck's last element is the top of the draw pile.
                AddCardToCollection(CardsInDeck[CardsInDeck.Count - 1]);
            }
        }

        /// <summary>
        /// Adds a wild Joker to the profile's wild cards while it holds fewer than four, saves the
        /// profile and rebuilds the wild deck.
        /// </summary>
        public void AddWildCardToWildDeck()
        {
            if(ProfilesController.Instance.CurrentProfile.ProfileData.CollectedWildCards.Count < 4)
            {
                ProfilesController.Instance.CurrentProfile.ProfileData.CollectedWildCards.Add(new GameplayCardState(Vector3.zero, Quaternion.Euler(0, 0, 0), Quaternion.Euler(0, 0, 0), CardSuits.Hearts, CardValues.Joker, false,
                                                true, true, 0, CardEffects.Blank, 0,
                                                CardEffects.Blank, 0, 0, CardTempEffects.Blank));
                ProfilesController.Instance.SaveProfileData(ProfilesController.Instance.CurrentProfile);
                ReloadWildCard();
            }
        }

        /// <summary>
        /// Appends a random card to the deck at the next step and with a layer equal to its index.
        /// </summary>
        public void AddCardToDeck()
        {
            Vector3 deckStepSize = DeckSize / Level.CardsInDeckCount;

            CardsInDeck.Add(CreateCard(DeckCardPosition + deckStepSize * CardsInDeck.Count, Quaternion.Euler(Vector3.up * 180), (CardSuits)UnityEngine.Random.Range(0, 4), (CardValues)UnityEngine.Random.Range(1, 14), false, false, false, CardsInDeck.Count, false, true, true, CardEffects.Blank, 0));
        }

        /// <summary>
        /// Empty field: turn the deck into coins and finish. Empty deck and no move left: offer the
        /// complete-level button. Cards left in the deck: hide that button. An empty deck with
        /// moves left leaves the button as it is.
        /// </summary>
        public void CheckLevelToComplete()
        {
            if (CardsOnThePlayingField.Count <= 0)
            {
                StartCoroutine(ConvertCardsInDeckToCurrency());
            }
            else
            {
                if (CardsInDeck.Count <= 0)
                {
                    if (!CheckStepAvailable())
                    {
                        CompleteLevelButtonObject.SetActive(true);
                    }
                }
                else
                {
                    CompleteLevelButtonObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// True as soon as any active field card can be taken; when none can, "No Moves Available"
        /// is raised on every call, even from callers that only want the answer.
        /// </summary>
        public bool CheckStepAvailable()
        {
            for (int i = 0; i < CardsOnThePlayingField.Count; i++)
            {
                if (CanBeCollected(CardsOnThePlayingField[i]) && CardsOnThePlayingField[i].IsActive)
                {
                    return true;
                }
            }

            InvokeGameplayEvent("No Moves Available");
            return false;
        }
        /// <summary>
        /// Only burning effects restrict collection: RedBurning needs a red top or a Joker,
        /// BlackBurning a black top or a Joker; every other case, including no effect, allows it.
        /// </summary>
        public bool DoesEffectAllowCollection(GameplayCard card)
        {
            if (card.Effect != null)
            {
                if (card.Effect.Effect == CardEffects.RedBurning)
                {
                    return CurrentCardSuit == CardSuits.Hearts || CurrentCardSuit == CardSuits.Diamonds || CurrentCardValue == CardValues.Joker;
                }
                else if (card.Effect.Effect == CardEffects.BlackBurning)
                {
                    return CurrentCardSuit == CardSuits.Clubs || CurrentCardSuit == CardSuits.Spades || CurrentCardValue == CardValues.Joker;
                }
            }

            return true;
        }
        /// <summary>
        /// With a top of 7, a 6 or 8 qualifies; Ace and King neighbour each other; wild cards and a
        /// Joker top always qualify. Callers check IsActive themselves.
        /// </summary>
        public bool CanBeCollected(GameplayCard card)
        {
            if (CurrentCardValue + 1 == card.Value || CurrentCardValue - 1 == card.Value)
            {
                return DoesEffectAllowCollection(card);
            }
            else if ((CurrentCardValue == CardValues.Ace && card.Value == CardValues.King) || (CurrentCardValue == CardValues.King && card.Value == CardValues.Ace))
            {
                return DoesEffectAllowCollection(card);
            }
            else if(card.IsWildCard)
            {
                return true;
            }
            else if(CurrentCardValue == CardValues.Joker)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Removes every Block effect; the loop ends only because RemoveEffect takes the effect out
        /// of this list.
        /// </summary>
        public void UnlockAllBlockedCards()
        {
            if (Effects.ContainsKey(CardEffects.Block))
            {
                while (Effects[CardEffects.Block].Count > 0)
                {
                    Effects[CardEffects.Block][0].CardOwner.RemoveEffect(null, true);
                }

                Effects.Remove(CardEffects.Block);
            }
        }

        /// <summary>
        /// Takes the top card off the pile with an animation, waits 0.14 s, then exposes the next
        /// card; the pile must hold at least one card.
        /// </summary>
        public IEnumerator RemoveLastCardInCollection(bool animation = true)
        {
            if(animation)
            {
                CardsInCollection[CardsInCollection.Count - 1].PlayAnimation("Effective Disappearance Active");
            }
            else
            {
                CardsInCollection[CardsInCollection.Count - 1].PlayAnimation("InVisible");
            }

            // The card leaves the list but its object is not destroyed here.
            CardsInCollection.RemoveAt(CardsInCollection.Count - 1);
            yield return new WaitForSeconds(0.14f);

            if (CardsInCollection.Count > 0)
            {
                CurrentCardSuit = CardsInCollection[CardsInCollection.Count - 1].Suit;
                CurrentCardValue = CardsInCollection[CardsInCollection.Count - 1].Value;
            }
            else
            {
                // An emptied pile gets a Joker top so any card matches, then the next deck card is
                // drawn.
                CurrentCardSuit = CardSuits.Diamonds;
                CurrentCardValue = CardValues.Joker;
                AddLastCardInDeckToCollection();
            }

            CheckLevelToComplete();
        }

        /// <summary>
        /// Snaps each wild card to its slot and layer by index, closing gaps left by a played wild
        /// card.
        /// </summary>
        public void ReycastWildCardsPosition()
        {
            for (int i = 0; i < CardsInWildDeck.Count; i++)
            {
                CardsInWildDeck[i].transform.localPosition = CollectedWildCardPosition + new Vector3(48 * i, 0, -0.2f * i);
                CardsInWildDeck[i].Layer = i;
            }
        }

        public void InitializeSkills()
        {
            for (int i = 0; i < Skills.Count; i++)
            {
                Skills[i].Initialize();
            }
        }

        /// <summary>
        /// Lowers every skill's cooldown, spreading the calls over frames.
        /// </summary>
        public IEnumerator DecreaseSkillsCooldownTimes()
        {
            for (int i = 0; i < Skills.Count; i++)
            {
                Skills[i].DecreaseCooldownTime();
                yield return null;
            }

            yield return null;
        }

        /// <summary>
        /// Works on the top card of the collection pile: snapshots for undo, gives it a value one
        /// step from a random active field card, and updates the current top.
        /// </summary>
        public void SetLastCardInDeckToAvailableCard()
        {
            AddCardsStateToBuffer();
            CardsInCollection[CardsInCollection.Count - 1].PlayAnimation("Effective Blink");
            CardsInCollection[CardsInCollection.Count - 1].Value = GetRandomAvailableCardValue();
            CurrentCardSuit = CardsInCollection[CardsInCollection.Count - 1].Suit;
            CurrentCardValue = CardsInCollection[CardsInCollection.Count - 1].Value;
        }
        /// <summary>
        /// Sets the deck's top card value; the current top is re-read from the collection pile,
        /// which this call does not change.
        /// </summary>
        public void SetCardValueForLastCardInDeck(int value)
        {
            CardsInDeck[CardsInDeck.Count - 1].Value = (CardValues)value;
            CurrentCardSuit = CardsInCollection[CardsInCollection.Count - 1].Suit;
            CurrentCardValue = CardsInCollection[CardsInCollection.Count - 1].Value;
        }
        public void SetCardSuitForLastCardInDeck(int value)
        {
            CardsInDeck[CardsInDeck.Count - 1].Suit = (CardSuits)value;
            CurrentCardSuit = CardsInCollection[CardsInCollection.Count - 1].Suit;
            CurrentCardValue = CardsInCollection[CardsInCollection.Count - 1].Value;
        }

        public void EnableDestroyEffect()
        {
            DestroyEffectAvailable = true;
        }
        /// <summary>
        /// Leaves destroy mode only if it is on and puts the skill with Id 2 back on cooldown.
        /// </summary>
        public void DisableDestroyEffect()
        {
            if (DestroyEffectAvailable)
            { 
                DestroyEffectAvailable = false;

                for (int i = 0; i < Skills.Count; i++)
                {
                    if (Skills[i].Id == 2)
                    {
                        Skills[i].ResetCooldownTime();
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Always leaves destroy mode; the right-click cancel passes true to reset the skill, while
        /// DestroyCard passes false.
        /// </summary>
        public void DisableDestroyEffect(bool resetSkill)
        {
            DestroyEffectAvailable = false;

            if (resetSkill)
            {
                for (int i = 0; i < Skills.Count; i++)
                {
                    if (Skills[i].Id == 2)
                    {
                        Skills[i].ResetCooldownTime();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Stores the chosen card and raises the request event; the parameterless DestroyCard later
        /// uses this stored card.
        /// </summary>
        public void RequestDestroyCard(GameplayCard card)
        {
            CardToDestroy = card;
            RequestDestroyCardEvent.Invoke();
        }

        /// <summary>
        /// Removes the stored card from play with the same coin and effect bookkeeping as
        /// collecting a field card, except that it leaves the combo and skill cooldowns unchanged
        /// and clears all face-card records once the set is complete.
        /// </summary>
        public void DestroyCard()
        {
            Cards.Remove(CardToDestroy);
            CardsOnThePlayingField.Remove(CardToDestroy);
            AddCurrency(CurrencyTypes.Coins, 5);

            if (CardToDestroy.Value == CardValues.Jack || CardToDestroy.Value == CardValues.Queen || CardToDestroy.Value == CardValues.King)
            {
                CardValuesCollected.Add(CardToDestroy.Value);

                List<CardValues> tempJackCardValues = new List<CardValues>();
                List<CardValues> tempQueenCardValues = new List<CardValues>();
                List<CardValues> tempKingCardValues = new List<CardValues>();

                for (int i = 0; i < CardValuesCollected.Count; i++)
                {
                    switch (CardValuesCollected[i])
                    {
                        case CardValues.Jack:
                            tempJackCardValues.Add(CardValuesCollected[i]);
                            break;
                        case CardValues.Queen:
                            tempQueenCardValues.Add(CardValuesCollected[i]);
                            break;
                        case CardValues.King:
                            tempKingCardValues.Add(CardValuesCollected[i]);
                            break;
                        default:
                            break;
                    }
                }

                if (Effects.ContainsKey(CardEffects.KingStamp))
                {
                    for (int i = 0; i < tempJackCardValues.Count; i++)
                    {
                        if (i <= Effects[CardEffects.KingStamp].Count - 1)
                        {
                            Effects[CardEffects.KingStamp][i].EnableExtraImage(0, false);
                            Effects[CardEffects.KingStamp][i].EnableExtraImage(1, false);
                        }
                    }

                    for (int i = 0; i < tempQueenCardValues.Count; i++)
                    {
                        if (i <= Effects[CardEffects.KingStamp].Count - 1)
                        {
                            Effects[CardEffects.KingStamp][i].EnableExtraImage(2, false);
                            Effects[CardEffects.KingStamp][i].EnableExtraImage(3, false);
                        }
                    }

                    for (int i = 0; i < tempKingCardValues.Count; i++)
                    {
                        if (i <= Effects[CardEffects.KingStamp].Count - 1)
                        {
                            Effects[CardEffects.KingStamp][i].EnableExtraImage(4, false);
                            Effects[CardEffects.KingStamp][i].EnableExtraImage(5, false);
                        }
                    }
                }
            }

            if (CardValuesCollected.Contains(CardValues.Jack) && CardValuesCollected.Contains(CardValues.Queen) && CardValuesCollected.Contains(CardValues.King))
            {
                if (Effects.ContainsKey(CardEffects.KingStamp) && Effects[CardEffects.KingStamp].Count > 0)
                {
                    Effects[CardEffects.KingStamp][0].CardOwner.RemoveEffect(null, true);

                    if (Effects[CardEffects.KingStamp].Count == 0)
                    {
                        Effects.Remove(CardEffects.KingStamp);
                    }

                    CardValuesCollected.Clear();
                }
            }

            if (CardToDestroy.Suit == CardSuits.Hearts || CardToDestroy.Suit == CardSuits.Diamonds)
            {
                if (Effects.ContainsKey(CardEffects.RedStamp))
                {
                    List<GameplayCardEffect> tempCardEffectsToDestroy = new List<GameplayCardEffect>();

                    for (int i = 0; i < Effects[CardEffects.RedStamp].Count; i++)
                    {
                        Effects[CardEffects.RedStamp][i].DecreaseParameter();

                        if (Effects[CardEffects.RedStamp][i].CurrentEffectParameter == 0)
                        {
                            tempCardEffectsToDestroy.Add(Effects[CardEffects.RedStamp][i]);
                        }
                    }

                    for (int i = 0; i < tempCardEffectsToDestroy.Count; i++)
                    {
                        tempCardEffectsToDestroy[i].CardOwner.RemoveEffect(null, true);
                    }

                    if (Effects[CardEffects.RedStamp].Count == 0)
                    {
                        Effects.Remove(CardEffects.RedStamp);
                    }
                }
            }

            if (CardToDestroy.Suit == CardSuits.Spades || CardToDestroy.Suit == CardSuits.Clubs)
            {
                if (Effects.ContainsKey(CardEffects.BlackStamp))
                {
                    List<GameplayCardEffect> tempCardEffectsToDestroy = new List<GameplayCardEffect>();

                    for (int i = 0; i < Effects[CardEffects.BlackStamp].Count; i++)
                    {
                        Effects[CardEffects.BlackStamp][i].DecreaseParameter();

                        if (Effects[CardEffects.BlackStamp][i].CurrentEffectParameter == 0)
                        {
                            tempCardEffectsToDestroy.Add(Effects[CardEffects.BlackStamp][i]);
                        }
                    }

                    for (int i = 0; i < tempCardEffectsToDestroy.Count; i++)
                    {
                        tempCardEffectsToDestroy[i].CardOwner.RemoveEffect(null, true);
                    }

                    if (Effects[CardEffects.BlackStamp].Count == 0)
                    {
                        Effects.Remove(CardEffects.BlackStamp);
                    }
                }
            }

            if (Effects.ContainsKey(CardEffects.KingChain))
            {
                List<GameplayCardEffect> tempCardEffectsToRemove = new List<GameplayCardEffect>();

                for (int i = 0; i < Effects[CardEffects.KingChain].Count; i++)
                {
                    if (ComboCollected >= Effects[CardEffects.KingChain][i].EffectParameter)
                    {
                        tempCardEffectsToRemove.Add(Effects[CardEffects.KingChain][i]);
                    }
                }

                for (int i = 0; i < tempCardEffectsToRemove.Count; i++)
                {
                    tempCardEffectsToRemove[i].CardOwner.RemoveEffect(null, true);
                }

                if (Effects[CardEffects.KingChain].Count == 0)
                {
                    Effects.Remove(CardEffects.KingChain);
                }
            }

            if (Effects.ContainsKey(CardEffects.AddingCard))
            {
                for (int i = 0; i < Effects[CardEffects.AddingCard].Count; i++)
                {
                    Effects[CardEffects.AddingCard][i].DecreaseParameter();
                }

                if (Effects[CardEffects.AddingCard].Count == 0)
                {
                    Effects.Remove(CardEffects.AddingCard);
                }
            }

            if (Effects.ContainsKey(CardEffects.RemovingCard))
            {
                for (int i = 0; i < Effects[CardEffects.RemovingCard].Count; i++)
                {
                    Effects[CardEffects.RemovingCard][i].DecreaseParameter();
                }

                if (Effects[CardEffects.RemovingCard].Count == 0)
                {
                    Effects.Remove(CardEffects.RemovingCard);
                }
            }

            CardToDestroy.IsPlayable = false;
            // The card falls 700 units after a 0.5 s delay over 1 s; on landing its object is
            // destroyed, completion is checked and cards beneath it drop it from their
            // TopLyingCards and re-check themselves.
            CardToDestroy.MoveForTimeWithDelay(CardToDestroy.transform.localPosition + Vector3.down * 700f, 1f, 0.5f, true, () => { Destroy(CardToDestroy.gameObject); CheckLevelToComplete(); for (int i = 0; i < CardToDestroy.BottomLyingCards.Count; i++) { CardToDestroy.BottomLyingCards[i].TopLyingCards.Remove(CardToDestroy); CardToDestroy.BottomLyingCards[i].Check(true); } });
            CardToDestroy.PlayAnimation("Destroy");

            if (CardToDestroy.CurrencyMovingObject != null)
            {
                CardToDestroy.CurrencyMovingObject.MainSpriteRenderer.sortingOrder = 4;
                CardToDestroy.CurrencyMovingObject.MoveTo(CardToDestroy.CurrencyMovingObject.BufferFinishPosition, 1f, Vector3.one, Vector2.one * 40f, () => { AddCurrency(CardToDestroy.CurrencyMovingObject.CurrentCurrency); InvokeGameplayEvent("Resource Collected"); CheckLevelToComplete(); } );
            }

            // Leaves destroy mode without resetting the skill, as the destroy was used.
            DisableDestroyEffect(false);
            InvokeGameplayEvent("Destroy Card");
            if (UIEffectsBlockerObject.activeInHierarchy)
                UIEffectsBlockerObject.SetActive(false);
        }
        /// <summary>
        /// Same as the parameterless DestroyCard but for the card passed in; RemoveRandomCards
        /// calls it once the card's effect has been removed.
        /// </summary>
        public void DestroyCard(GameplayCard card)
        {
            Cards.Remove(card);
            CardsOnThePlayingField.Remove(card);
            AddCurrency(CurrencyTypes.Coins, 5);

            if (card.Value == CardValues.Jack || card.Value == CardValues.Queen || card.Value == CardValues.King)
            {
                CardValuesCollected.Add(card.Value);

                List<CardValues> tempJackCardValues = new List<CardValues>();
                List<CardValues> tempQueenCardValues = new List<CardValues>();
                List<CardValues> tempKingCardValues = new List<CardValues>();

                for (int i = 0; i < CardValuesCollected.Count; i++)
                {
                    switch (CardValuesCollected[i])
                    {
                        case CardValues.Jack:
                            tempJackCardValues.Add(CardValuesCollected[i]);
                            break;
                        case CardValues.Queen:
                            tempQueenCardValues.Add(CardValuesCollected[i]);
                            break;
                        case CardValues.King:
                            tempKingCardValues.Add(CardValuesCollected[i]);
                            break;
                        default:
                            break;
                    }
                }

                if (Effects.ContainsKey(CardEffects.KingStamp))
                {
                    for (int i = 0; i < tempJackCardValues.Count; i++)
                    {
                        if (i <= Effects[CardEffects.KingStamp].Count - 1)
                        {
                            Effects[CardEffects.KingStamp][i].EnableExtraImage(0, false);
                            Effects[CardEffects.KingStamp][i].EnableExtraImage(1, false);
                        }
                    }

                    for (int i = 0; i < tempQueenCardValues.Count; i++)
                    {
                        if (i <= Effects[CardEffects.KingStamp].Count - 1)
                        {
                            Effects[CardEffects.KingStamp][i].EnableExtraImage(2, false);
                            Effects[CardEffects.KingStamp][i].EnableExtraImage(3, false);
                        }
                    }

                    for (int i = 0; i < tempKingCardValues.Count; i++)
                    {
                        if (i <= Effects[CardEffects.KingStamp].Count - 1)
                        {
                            Effects[CardEffects.KingStamp][i].EnableExtraImage(4, false);
                            Effects[CardEffects.KingStamp][i].EnableExtraImage(5, false);
                        }
                    }
                }
            }

            if (CardValuesCollected.Contains(CardValues.Jack) && CardValuesCollected.Contains(CardValues.Queen) && CardValuesCollected.Contains(CardValues.King))
            {
                if (Effects.ContainsKey(CardEffects.KingStamp) && Effects[CardEffects.KingStamp].Count > 0)
                {
                    Effects[CardEffects.KingStamp][0].CardOwner.RemoveEffect(null, true);

                    if (Effects[CardEffects.KingStamp].Count == 0)
                    {
                        Effects.Remove(CardEffects.KingStamp);
                    }

                    CardValuesCollected.Clear();
                }
            }

            if (card.Suit == CardSuits.Hearts || card.Suit == CardSuits.Diamonds)
            {
                if (Effects.ContainsKey(CardEffects.RedStamp))
                {
                    List<GameplayCardEffect> tempCardEffectsToDestroy = new List<GameplayCardEffect>();

                    for (int i = 0; i < Effects[CardEffects.RedStamp].Count; i++)
                    {
                        Effects[CardEffects.RedStamp][i].DecreaseParameter();

                        if (Effects[CardEffects.RedStamp][i].CurrentEffectParameter == 0)
                        {
                            tempCardEffectsToDestroy.Add(Effects[CardEffects.RedStamp][i]);
                        }
                    }

                    for (int i = 0; i < tempCardEffectsToDestroy.Count; i++)
                    {
                        tempCardEffectsToDestroy[i].CardOwner.RemoveEffect(null, true);
                    }

                    if (Effects[CardEffects.RedStamp].Count == 0)
                    {
                        Effects.Remove(CardEffects.RedStamp);
                    }
                }
            }

            if (card.Suit == CardSuits.Spades || card.Suit == CardSuits.Clubs)
            {
                if (Effects.ContainsKey(CardEffects.BlackStamp))
                {
                    List<GameplayCardEffect> tempCardEffectsToDestroy = new List<GameplayCardEffect>();

                    for (int i = 0; i < Effects[CardEffects.BlackStamp].Count; i++)
                    {
                        Effects[CardEffects.BlackStamp][i].DecreaseParameter();

                        if (Effects[CardEffects.BlackStamp][i].CurrentEffectParameter == 0)
                        {
                            tempCardEffectsToDestroy.Add(Effects[CardEffects.BlackStamp][i]);
                        }
                    }

                    for (int i = 0; i < tempCardEffectsToDestroy.Count; i++)
                    {
                        tempCardEffectsToDestroy[i].CardOwner.RemoveEffect(null, true);
                    }

                    if (Effects[CardEffects.BlackStamp].Count == 0)
                    {
                        Effects.Remove(CardEffects.BlackStamp);
                    }
                }
            }

            if (Effects.ContainsKey(CardEffects.KingChain))
            {
                List<GameplayCardEffect> tempCardEffectsToRemove = new List<GameplayCardEffect>();

                for (int i = 0; i < Effects[CardEffects.KingChain].Count; i++)
                {
                    if (ComboCollected >= Effects[CardEffects.KingChain][i].EffectParameter)
                    {
                        tempCardEffectsToRemove.Add(Effects[CardEffects.KingChain][i]);
                    }
                }

                for (int i = 0; i < tempCardEffectsToRemove.Count; i++)
                {
                    tempCardEffectsToRemove[i].CardOwner.RemoveEffect(null, true);
                }

                if (Effects[CardEffects.KingChain].Count == 0)
                {
                    Effects.Remove(CardEffects.KingChain);
                }
            }

            if (Effects.ContainsKey(CardEffects.AddingCard))
            {
                for (int i = 0; i < Effects[CardEffects.AddingCard].Count; i++)
                {
                    Effects[CardEffects.AddingCard][i].DecreaseParameter();
                }

                if (Effects[CardEffects.AddingCard].Count == 0)
                {
                    Effects.Remove(CardEffects.AddingCard);
                }
            }

            if (Effects.ContainsKey(CardEffects.RemovingCard))
            {
                for (int i = 0; i < Effects[CardEffects.RemovingCard].Count; i++)
                {
                    Effects[CardEffects.RemovingCard][i].DecreaseParameter();
                }

                if (Effects[CardEffects.RemovingCard].Count == 0)
                {
                    Effects.Remove(CardEffects.RemovingCard);
                }
            }

            card.IsPlayable = false;
            card.MoveForTimeWithDelay(card.transform.localPosition + Vector3.down * 700f, 1f, 0.5f, true, () => { Destroy(card.gameObject); CheckLevelToComplete(); for (int i = 0; i < card.BottomLyingCards.Count; i++) { card.BottomLyingCards[i].TopLyingCards.Remove(card); card.BottomLyingCards[i].Check(true); } });
            card.PlayAnimation("Destroy");

            if (card.CurrencyMovingObject != null)
            {
                card.CurrencyMovingObject.MainSpriteRenderer.sortingOrder = 4;
                card.CurrencyMovingObject.MoveTo(card.CurrencyMovingObject.BufferFinishPosition, 1f, Vector3.one, Vector2.one * 40f, () => { AddCurrency(card.CurrencyMovingObject.CurrentCurrency); InvokeGameplayEvent("Resource Collected"); CheckLevelToComplete(); });
            }

            DisableDestroyEffect(false);
            InvokeGameplayEvent("Destroy Card");
            if (UIEffectsBlockerObject.activeInHierarchy)
                UIEffectsBlockerObject.SetActive(false);
        }

        /// <summary>
        /// Restarts the shuffle coroutine for the field and deck cards.
        /// </summary>
        public void ShuffleAllCards()
        {
            StopCoroutine("ShuffleCards");
            StartCoroutine(ShuffleCards());
        }
        /// <summary>
        /// Redistributes the suits and values of all non-wild field cards and all deck cards among
        /// those same cards, hiding face-up cards during the swap; it snapshots first so undo
        /// restores the order before the shuffle.
        /// </summary>
        public IEnumerator ShuffleCards()
        {
            List<GameplayCard> tempActiveCards = GetAllActiveCardsOnThePlayingField();
            List<CardSuits> tempAllCardSuits = new List<CardSuits>();
            List<CardValues> tempAllCardValues = new List<CardValues>();

            System.Random tempRandom = new System.Random();
            int tempInsertIndex = 0;

            AddCardsStateToBuffer();

            UIBlockerObject.SetActive(true);

            // Cards whose elements face the player (y angle 0) are added to the list to hide and
            // show again.
            for (int i = 0; i < CardsOnThePlayingField.Count; i++)
            {
                if (CardsOnThePlayingField[i].MainElementsObject.transform.localEulerAngles.y == 0 && !CardsOnThePlayingField[i].IsWildCard)
                {
                    tempActiveCards.Add(CardsOnThePlayingField[i]);
                }
            }

            for (int i = 0; i < tempActiveCards.Count; i++)
            {
                tempActiveCards[i].Disable();
                yield return null;
            }

            // Suits and values go into parallel lists and always move together, so each suit stays
            // with its own value.
            for (int i = 0; i < CardsOnThePlayingField.Count; i++)
            {
                if (!CardsOnThePlayingField[i].IsWildCard) {
                    tempAllCardSuits.Add(CardsOnThePlayingField[i].Suit);
                    tempAllCardValues.Add(CardsOnThePlayingField[i].Value);
                }
            }

            for (int i = 0; i < CardsInDeck.Count; i++)
            {
                tempAllCardSuits.Add(CardsInDeck[i].Suit);
                tempAllCardValues.Add(CardsInDeck[i].Value);
            }

            // Three or more entries use the head-reinsert shuffle; with one or two the head moves
            // to the end, so two cards swap and one stays the same.
            if(tempAllCardSuits.Count > 2)
            {
                for (int i = 0; i < tempAllCardSuits.Count; i++)
                {
                    CardSuits tempSuit = tempAllCardSuits[0];
                    CardValues tempValue = tempAllCardValues[0];

                    tempAllCardSuits.RemoveAt(0);
                    tempAllCardValues.RemoveAt(0);
                    tempInsertIndex = tempRandom.Next(tempAllCardSuits.Count);

                    tempAllCardSuits.Insert(tempInsertIndex, tempSuit);
                    tempAllCardValues.Insert(tempInsertIndex, tempValue);
                }
            }
            else if (tempAllCardSuits.Count > 0)
            {
                CardSuits tempSuit = tempAllCardSuits[0];
                CardValues tempValue = tempAllCardValues[0];

                tempAllCardSuits.RemoveAt(0);
                tempAllCardValues.RemoveAt(0);
                tempAllCardSuits.Add(tempSuit);
                tempAllCardValues.Add(tempValue);
            }

            yield return new WaitForSeconds(0.15f);

            // Values go back in the same order they were read, field first then deck, so the lists
            // are empty at the end.
            for (int i = 0; i < CardsOnThePlayingField.Count; i++)
            {
                if (!CardsOnThePlayingField[i].IsWildCard)
                {
                    CardsOnThePlayingField[i].Suit = tempAllCardSuits[0];
                    CardsOnThePlayingField[i].Value = tempAllCardValues[0];

                    tempAllCardSuits.RemoveAt(0);
                    tempAllCardValues.RemoveAt(0);
                }
                yield return null;
            }

            for (int i = 0; i < CardsInDeck.Count; i++)
            {
                CardsInDeck[i].Suit = tempAllCardSuits[0];
                CardsInDeck[i].Value = tempAllCardValues[0];

                tempAllCardSuits.RemoveAt(0);
                tempAllCardValues.RemoveAt(0);
                yield return null;
            }

            yield return new WaitForSeconds(0.15f);

            for (int i = 0; i < tempActiveCards.Count; i++)
            {
                tempActiveCards[i].Enable();
                yield return null;
            }

            ProfilesController.Instance.CurrentProfile.IncreaseTrophyQuanity(TrophiesTypes.TrophiesType5, 1);

            UIBlockerObject.SetActive(false);
            yield return null;
        }
        /// <summary>
        /// Removes count random non-wild field cards, or every non-wild field card when fewer
        /// exist; only the first case takes an undo snapshot, and a count of 0 takes one and
        /// removes nothing.
        /// </summary>
        public void RemoveRandomCards(int count)
        {
            List<GameplayCard> tempCardsList = new List<GameplayCard>();

            for (int i = 0; i < CardsOnThePlayingField.Count; i++)
            {
                if (!CardsOnThePlayingField[i].IsWildCard) {
                    tempCardsList.Add(CardsOnThePlayingField[i]);
                }
            }

            if (count <= tempCardsList.Count)
            {
                Instance.AddCardsStateToBuffer();

                for (int i = 0; i < count; i++)
                {
                    GameplayCard tempCard = tempCardsList[UnityEngine.Random.Range(0, tempCardsList.Count)];

                    tempCardsList.Remove(tempCard);

                    tempCard.CardSelectionBorderObject.SetActive(false);
                    tempCard.CardExtraSelectionBorderObject.SetActive(false);
                    // After the effect is removed the card stops simulating physics, is unlinked
                    // from the cards above and below it, the ones below re-check themselves, and
                    // DestroyCard finishes the removal.
                    tempCard.RemoveEffect(() => { tempCard.Rigibody.simulated = false; for (int j = 0; j < tempCard.TopLyingCards.Count; j++) { tempCard.TopLyingCards[j].BottomLyingCards.Remove(tempCard); } for (int j = 0; j < tempCard.BottomLyingCards.Count; j++) { tempCard.BottomLyingCards[j].TopLyingCards.Remove(tempCard); tempCard.BottomLyingCards[j].Check(true); } DestroyCard(tempCard); }, false);
                }
            }
            else
            {
                List<GameplayCard> tempCardsToRemove = new List<GameplayCard>();

                for (int i = 0; i < CardsOnThePlayingField.Count; i++)
                {
                    if (!CardsOnThePlayingField[i].IsWildCard)
                    {
                        tempCardsToRemove.Add(CardsOnThePlayingField[i]);
                    }
                }
                for (int i = 0; i < tempCardsToRemove.Count; i++)
                {
                    GameplayCard tempCard = tempCardsToRemove[i];

                    tempCard.CardSelectionBorderObject.SetActive(false);
                    tempCard.CardExtraSelectionBorderObject.SetActive(false);
                    tempCard.RemoveEffect(() => { tempCard.Rigibody.simulated = false; for (int j = 0; j < tempCard.TopLyingCards.Count; j++) { tempCard.TopLyingCards[j].BottomLyingCards.Remove(tempCard); } for (int j = 0; j < tempCard.BottomLyingCards.Count; j++) { tempCard.BottomLyingCards[j].TopLyingCards.Remove(tempCard); tempCard.BottomLyingCards[j].Check(true); } DestroyCard(tempCard); }, false);
                }
            }
        }

        /// <summary>
        /// Active, playable, non-wild field cards: the candidates for shuffling, value changes and
        /// temporary effects.
        /// </summary>
        public List<GameplayCard> GetAllActiveCardsOnThePlayingField()
        {
            List<GameplayCard> tempCardsList = new List<GameplayCard>();

            for (int i = 0; i < CardsOnThePlayingField.Count; i++)
            {
                if (CardsOnThePlayingField[i].IsActive && CardsOnThePlayingField[i].IsPlayable && !CardsOnThePlayingField[i].IsWildCard)
                {
                    tempCardsList.Add(CardsOnThePlayingField[i]);
                }
            }

            return tempCardsList;
        }
        /// <summary>
        /// Inactive field cards, wild ones included.
        /// </summary>
        public List<GameplayCard> GetAllInactiveCardsOnThePlayingField()
        {
            List<GameplayCard> tempCardsList = new List<GameplayCard>();

            for (int i = 0; i < CardsOnThePlayingField.Count; i++)
            {
                if (!CardsOnThePlayingField[i].IsActive)
                {
                    tempCardsList.Add(CardsOnThePlayingField[i]);
                }
            }

            return tempCardsList;
        }
        public List<GameplayCard> GetAllCardsOnThePlayingFieldWithLayer(int layer)
        {
            List<GameplayCard> tempCardsList = new List<GameplayCard>();

            for (int i = 0; i < CardsOnThePlayingField.Count; i++)
            {
                if (CardsOnThePlayingField[i].Layer == layer)
                {
                    tempCardsList.Add(CardsOnThePlayingField[i]);
                }
            }

            return tempCardsList;
        }

        /// <summary>
        /// A value one step above or below, chosen at random; 13 + 1 = 14 wraps to 1 and 1 − 1 = 0
        /// becomes 2.
        /// </summary>
        public CardValues GetAvailableCardValue(CardValues value)
        {
            int index = (int)value + (UnityEngine.Random.Range(0, 2) % 2 == 0 ? 1 : -1);

            if (index <= 0)
            {
                index = 2;
            }
            else if (index >= 14)
            {
                index = 1;
            }

            return (CardValues)index;
        }

        /// <summary>
        /// Like GetAvailableCardValue but starting from a random active field card; with no such
        /// card the list index throws.
        /// </summary>
        public CardValues GetRandomAvailableCardValue()
        {
            List<GameplayCard> tempList = GetAllActiveCardsOnThePlayingField();
            int index = (int)tempList[UnityEngine.Random.Range(0, tempList.Count)].Value  + (UnityEngine.Random.Range(0, 2) % 2 == 0 ? 1 : -1);

            if (index <= 0)
            {
                index = 2;
            }
            else if (index >= 14)
            {
                index = 1;
            }

            return (CardValues)index;
        }

        /// <summary>
        /// Shows the arrow on every non-wild field card of the given value.
        /// </summary>
        public void SelectCardsOnThePlayingFieldWithValue(int value)
        {
            for (int i = 0; i < CardsOnThePlayingField.Count; i++)
            {
                if ((int)CardsOnThePlayingField[i].Value == value && !CardsOnThePlayingField[i].IsWildCard)
                {
                    CardsOnThePlayingField[i].EnableArrow(true);
                }
            }
        }
        public void SelectCardsOnThePlayingFieldWithSuit(int value)
        {
            for (int i = 0; i < CardsOnThePlayingField.Count; i++)
            {
                if ((int)CardsOnThePlayingField[i].Suit == value && !CardsOnThePlayingField[i].IsWildCard)
                {
                    CardsOnThePlayingField[i].EnableArrow(true);
                }
            }
        }
        /// <summary>
        /// For stamp and Burn effects the arrow moves to the card's right side and turns; other
        /// effects keep the arrow where it is.
        /// </summary>
        public void SelectCardsOnThePlayingFieldWithEffect(int value)
        {
            for (int i = 0; i < CardsOnThePlayingField.Count; i++)
            {
                if (CardsOnThePlayingField[i].Effect != null && (int)CardsOnThePlayingField[i].Effect.Effect == value && !CardsOnThePlayingField[i].IsWildCard)
                {
                    Debug.Log("SelectActiveCardsOnThePlayingFieldWithEffect + " + value);
                    if (value == (int)CardEffects.RedStamp || value == (int)CardEffects.BlackStamp)
                    {
                        CardsOnThePlayingField[i].ArrowObject.transform.localPosition = new Vector3(105, 0, CardsOnThePlayingField[i].ArrowObject.transform.localPosition.z);
                        CardsOnThePlayingField[i].ArrowObject.transform.localRotation = Quaternion.Euler( 0, 0, -315);
                    }
                    if (value == (int)CardEffects.Burn)
                    {
                        CardsOnThePlayingField[i].ArrowObject.transform.localPosition = new Vector3(105, 0, CardsOnThePlayingField[i].ArrowObject.transform.localPosition.z);
                        CardsOnThePlayingField[i].ArrowObject.transform.localRotation = Quaternion.Euler(0, 0, 45);
                    }
                    CardsOnThePlayingField[i].EnableArrow(true);
                }
            }
        }

        /// <summary>
        /// Places the arrow on each wild field card at a fixed offset and angle.
        /// </summary>
        public void SetWildCardArrow()
        {
            for (int i = 0; i < CardsOnThePlayingField.Count; i++)
            {
                if (CardsOnThePlayingField[i].IsWildCard)
                {
                    CardsOnThePlayingField[i].ArrowObject.transform.localPosition = new Vector3(95f, 55.05f, CardsOnThePlayingField[i].ArrowObject.transform.localPosition.z);
                    CardsOnThePlayingField[i].ArrowObject.transform.localRotation = Quaternion.Euler(0, 0, 45);
                }
            }
        }

        public void SelectCardsOnThePlayingFieldWithTempEffect(int value)
        {
            for (int i = 0; i < CardsOnThePlayingField.Count; i++)
            {
                if (CardsOnThePlayingField[i].TempEffect != null && (int)CardsOnThePlayingField[i].TempEffect.Effect == value && !CardsOnThePlayingField[i].IsWildCard)
                {
                    CardsOnThePlayingField[i].EnableArrow(true);
                }
            }
        }
        public void SelectActiveCardsOnThePlayingFieldWithValue(int value)
        {
            for (int i = 0; i < CardsOnThePlayingField.Count; i++)
            {
                if ((int)CardsOnThePlayingField[i].Value == value && CardsOnThePlayingField[i].IsActive && !CardsOnThePlayingField[i].IsWildCard)
                {
                    CardsOnThePlayingField[i].EnableArrow(true);
                }
            }
        }
        public void SelectActiveCardsOnThePlayingFieldWithSuit(int value)
        {
            for (int i = 0; i < CardsOnThePlayingField.Count; i++)
            {
                if ((int)CardsOnThePlayingField[i].Suit == value && CardsOnThePlayingField[i].IsActive && !CardsOnThePlayingField[i].IsWildCard)
                {
                    CardsOnThePlayingField[i].EnableArrow(true);
                }
            }
        }
        public void SelectActiveCardsOnThePlayingFieldWithEffect(int value)
        {
            for (int i = 0; i < CardsOnThePlayingField.Count; i++)
            {
                if (CardsOnThePlayingField[i].Effect != null && CardsOnThePlayingField[i].IsActive && !CardsOnThePlayingField[i].IsWildCard && (int)CardsOnThePlayingField[i].Effect.Effect == value)
                {
                    if (value == (int)CardEffects.Burn)
                    {
                        CardsOnThePlayingField[i].ArrowObject.transform.localPosition = new Vector3(105, 0, CardsOnThePlayingField[i].ArrowObject.transform.localPosition.z);
                        CardsOnThePlayingField[i].ArrowObject.transform.localRotation = Quaternion.Euler(0, 0, 45);
                    }
                    CardsOnThePlayingField[i].EnableArrow(true);
                }
            }
        }
        public void SelectActiveCardsOnThePlayingFieldWithTempEffect(int value)
        {
            for (int i = 0; i < CardsOnThePlayingField.Count; i++)
            {
                if (CardsOnThePlayingField[i].TempEffect != null && CardsOnThePlayingField[i].IsActive && !CardsOnThePlayingField[i].IsWildCard && (int)CardsOnThePlayingField[i].TempEffect.Effect == value)
                {
                    CardsOnThePlayingField[i].EnableArrow(true);
                }
            }
        }

        public void SelectAllWildCardsOnThePlayingField()
        {
            for (int i = 0; i < CardsOnThePlayingField.Count; i++)
            {
                if (CardsOnThePlayingField[i].IsWildCard)
                {
                    CardsOnThePlayingField[i].EnableArrow(true);
                }
            }
        }

        /// <summary>
        /// Deselection also affects wild cards, so it clears arrows on any card with that value.
        /// </summary>
        public void DeselectCardsOnThePlayingFieldWithValue(int value)
        {
            for (int i = 0; i < CardsOnThePlayingField.Count; i++)
            {
                if ((int)CardsOnThePlayingField[i].Value == value)
                {
                    CardsOnThePlayingField[i].EnableArrow(false);
                }
            }
        }
        public void DeselectCardsOnThePlayingFieldWithSuit(int value)
        {
            for (int i = 0; i < CardsOnThePlayingField.Count; i++)
            {
                if ((int)CardsOnThePlayingField[i].Suit == value)
                {
                    CardsOnThePlayingField[i].EnableArrow(false);
                }
            }
        }
        public void DeselectCardsOnThePlayingFieldWithEffect(int value)
        {
            for (int i = 0; i < CardsOnThePlayingField.Count; i++)
            {
                if (CardsOnThePlayingField[i].Effect != null && (int)CardsOnThePlayingField[i].Effect.Effect == value)
                {
                    CardsOnThePlayingField[i].EnableArrow(false);
                }
            }
        }
        public void DeselectCardsOnThePlayingFieldWithTempEffect(int value)
        {
            for (int i = 0; i < CardsOnThePlayingField.Count; i++)
            {
                if (CardsOnThePlayingField[i].TempEffect != null && (int)CardsOnThePlayingField[i].TempEffect.Effect == value)
                {
                    CardsOnThePlayingField[i].EnableArrow(false);
                }
            }
        }

        public void DeselectAllWildCardsOnThePlayingField()
        {
            for (int i = 0; i < CardsOnThePlayingField.Count; i++)
            {
                if (CardsOnThePlayingField[i].IsWildCard)
                {
                    CardsOnThePlayingField[i].EnableArrow(false);
                }
            }
        }

        /// <summary>
        /// Marks every field card of the given value for forced click.
        /// </summary>
        public void EnableFocrceClickToCardsOntThePlayingFieldWithValue(int value)
        {
            for (int i = 0; i < CardsOnThePlayingField.Count; i++)
            {
                if ((int)CardsOnThePlayingField[i].Value == value)
                {
                    CardsOnThePlayingField[i].IsForceClick = true;
                }
            }
        }
        public void EnableFocrceClickToCardsOntThePlayingFieldWithSuit(int value)
        {
            for (int i = 0; i < CardsOnThePlayingField.Count; i++)
            {
                if ((int)CardsOnThePlayingField[i].Suit == value)
                {
                    CardsOnThePlayingField[i].IsForceClick = true;
                }
            }
        }
        public void EnableFocrceClickToCardsOntThePlayingFieldWithEffect(int value)
        {
            for (int i = 0; i < CardsOnThePlayingField.Count; i++)
            {
                if (CardsOnThePlayingField[i].Effect != null && (int)CardsOnThePlayingField[i].Effect.Effect == value)
                {
                    CardsOnThePlayingField[i].IsForceClick = true;
                }
            }
        }
        public void EnableFocrceClickToCardsOntThePlayingFieldWithTempEffect(int value)
        {
            for (int i = 0; i < CardsOnThePlayingField.Count; i++)
            {
                if (CardsOnThePlayingField[i].TempEffect != null && (int)CardsOnThePlayingField[i].TempEffect.Effect == value)
                {
                    CardsOnThePlayingField[i].IsForceClick = true;
                }
            }
        }
        public void EnableForceClickToAllCadsOnThePlayingField()
        {
            for (int i = 0; i < CardsOnThePlayingField.Count; i++)
            {
                CardsOnThePlayingField[i].IsForceClick = true;
            }
        }
        public void DisableFocrceClickToCardsOntThePlayingFieldWithValue(int value)
        {
            for (int i = 0; i < CardsOnThePlayingField.Count; i++)
            {
                if ((int)CardsOnThePlayingField[i].Value == value)
                {
                    CardsOnThePlayingField[i].IsForceClick = false;
                }
            }
        }
        public void DisableFocrceClickToCardsOntThePlayingFieldWithSuit(int value)
        {
            for (int i = 0; i < CardsOnThePlayingField.Count; i++)
            {
                if ((int)CardsOnThePlayingField[i].Suit == value)
                {
                    CardsOnThePlayingField[i].IsForceClick = false;
                }
            }
        }
        public void DisableFocrceClickToCardsOntThePlayingFieldWithEffect(int value)
        {
            for (int i = 0; i < CardsOnThePlayingField.Count; i++)
            {
                if (CardsOnThePlayingField[i].Effect != null && (int)CardsOnThePlayingField[i].Effect.Effect == value)
                {

                    CardsOnThePlayingField[i].IsForceClick = false;
                }
            }
        }
        public void DisableFocrceClickToCardsOntThePlayingFieldWithTempEffect(int value)
        {
            for (int i = 0; i < CardsOnThePlayingField.Count; i++)
            {
                if (CardsOnThePlayingField[i].TempEffect != null && (int)CardsOnThePlayingField[i].TempEffect.Effect == value)
                {
                    CardsOnThePlayingField[i].IsForceClick = false;
                }
            }
        }

        public void DisableForceClickToAllCadsOnThePlayingField()
        {
            for (int i = 0; i < CardsOnThePlayingField.Count; i++)
            {
                CardsOnThePlayingField[i].IsForceClick = false;
            }
        }

        /// <summary>
        /// Lowest layer on the field; 999 is returned when the field is empty or every layer is 999
        /// or more.
        /// </summary>
        public int GetMinimalCardsLayer()
        {
            int minimalCardsLayer = 999;

            for (int i = 0; i < CardsOnThePlayingField.Count; i++)
            {
                if (CardsOnThePlayingField[i].Layer < minimalCardsLayer)
                {
                    minimalCardsLayer = CardsOnThePlayingField[i].Layer;
                }
            }

            return minimalCardsLayer;
        }

        /// <summary>
        /// First event with the given name, or null.
        /// </summary>
        public GameplayEvent GetEventWithName(string name)
        {
            for (int i = 0; i < GameplayEvents.Count; i++)
            {
                if (GameplayEvents[i].Name == name)
                {
                    return GameplayEvents[i];
                }
            }

            return null;
        }
        /// <summary>
        /// value must be a list holding the event name then the action. If that event has already
        /// fired and is not repeatable, the action, a VoidDelegate, runs at once instead of being
        /// registered.
        /// </summary>
        public void AddActionToGameplayEvent(object value)
        {
            string name = (string)((List<object>)value)[0];
            object action = ((List<object>)value)[1];

            for (int i = 0; i < GameplayEvents.Count; i++)
            {
                if (GameplayEvents[i].Name == name)
                {
                    if (GameplayEvents[i].IsTriggered && !GameplayEvents[i].IsRepeatable)
                    {
                        ((VoidDelegate)action).Invoke();
                    }
                    else
                    {
                        GameplayEvents[i].AddEvent(action);
                    }

                    break;
                }
            }
        }
        /// <summary>
        /// Removes the action from the first event with the given name.
        /// </summary>
        public void RemoveActionFromGameplayEvent(object value)
        {
            string name = (string)((List<object>)value)[0];
            object action = ((List<object>)value)[1];

            for (int i = 0; i < GameplayEvents.Count; i++)
            {
                if (GameplayEvents[i].Name == name)
                {
                    GameplayEvents[i].RemoveEvent(action);
                    break;
                }
            }
        }
        /// <summary>
        /// Fires the first event with the given name; unknown names do nothing.
        /// </summary>
        public void InvokeGameplayEvent(string name)
        {
            for (int i = 0; i < GameplayEvents.Count; i++)
            {
                if (GameplayEvents[i].Name == name)
                {
                    GameplayEvents[i].Invoke();
                    break;
                }
            }
        }

        /// <summary>
        /// Falls back to the first panel when no panel has the type, so at least one panel must
        /// exist.
        /// </summary>
        public CurrencyPanel GetCurrencyPanelWithType(CurrencyTypes type)
        {
            for (int i = 0; i < CurrencyPanels.Count; i++)
            {
                if (CurrencyPanels[i].Type == type)
                {
                    return CurrencyPanels[i];
                }
            }

            return CurrencyPanels[0];
        }

        /// <summary>
        /// Currency i is shown on panel i, so panels must be at least as many as currencies and in
        /// the same order.
        /// </summary>
        public void ResetCurrencyQuantityText()
        {
            for (int i = 0; i < Currencies.Count; i++)
            {
                CurrencyPanels[i].SetQuantityText(Currencies[i].Quantity.ToString(), true);
            }
        }

        /// <summary>
        /// Shows the combo coin multiplier to one decimal: max 9 with threshold 5 gives 1.4, shown
        /// as "1" + "." + "4".
        /// </summary>
        public void ResetComboMultiplier()
        {
            double tempCoinsMultiplier = Math.Round(1 + ((float)(MaxComboCollected - MiniMalComboSize) / 10), 1);
            double tempDecimalDigit = (tempCoinsMultiplier - Math.Floor(tempCoinsMultiplier)) * 10;

            ComboMultiplierText.text = Math.Floor(tempCoinsMultiplier).ToString() + "." + tempDecimalDigit;
            Debug.Log("Combo Text " + tempCoinsMultiplier + " Math.Round(tempComboMultiplier) = " + Math.Round(tempCoinsMultiplier));
        }

        /// <summary>
        /// Changes every entry of the type and refreshes the panels; a negative amount subtracts,
        /// which undo uses.
        /// </summary>
        public void AddCurrency(CurrencyTypes type, int quantity)
        {
            for (int i = 0; i < Currencies.Count; i++)
            {
                if (Currencies[i].Type == type)
                {
                    Currencies[i].Quantity += quantity;
                }
            }

            ResetCurrencyQuantityText();
        }
        public void AddCurrency(Currency currency)
        {
            for (int i = 0; i < Currencies.Count; i++)
            {
                if (Currencies[i].Type == currency.Type)
                {
                    Currencies[i].Quantity += currency.Quantity;
                }
            }

            ResetCurrencyQuantityText();
        }
        public void RemoveCurrency(CurrencyTypes type, int quantity)
        {
            for (int i = 0; i < Currencies.Count; i++)
            {
                if (Currencies[i].Type == type)
                {
                    Currencies[i].Quantity -= quantity;
                }
            }

            ResetCurrencyQuantityText();
        }
        public void RemoveCurrency(Currency currency)
        {
            for (int i = 0; i < Currencies.Count; i++)
            {
                if (Currencies[i].Type == currency.Type)
                {
                    Currencies[i].Quantity -= currency.Quantity;
                }
            }

            ResetCurrencyQuantityText();
        }

        /// <summary>
        /// First pooled currency icon not in use, or null when all are in use.
        /// </summary>
        public CurrencyMovingObject GetAvailableMovingObject()
        {
            for (int i = 0; i < CurrencyMovingObjects.Count; i++)
            {
                if(!CurrencyMovingObjects[i].gameObject.activeInHierarchy)
                {
                    return CurrencyMovingObjects[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Collects every field card; the list is copied first because AddCardToCollection removes
        /// cards from the field list.
        /// </summary>
        public IEnumerator MoveCardsToFinishPosition()
        {
            List<GameplayCard> tempCardsList = new List<GameplayCard>();

            for (int i = 0; i < CardsOnThePlayingField.Count; i++)
            {
                tempCardsList.Add(CardsOnThePlayingField[i]);
            }

            for (int i = 0; i < tempCardsList.Count; i++)
            {
                AddCardToCollection(tempCardsList[i]);
                yield return null;
            }

            CheckLevelToComplete();
            yield return null;
        }
        public IEnumerator MoveDeckCardsToFinishPosition()
        {
            yield return null;
        }

        /// <summary>
        /// Turns every deck card into a 5-coin icon that flies to the first currency panel, then
        /// completes the level; IsLevelComplete makes it run once.
        /// </summary>
        private IEnumerator ConvertCardsInDeckToCurrency()
        {
            if (!IsLevelComplete)
            {
                // Setting the combo to 0 through the setter also closes the combo display.
                ComboCollected = 0;
                FinishComboButtonObject.SetActive(false);
                CompleteLevelButtonObject.SetActive(false);
                UIBlockerObject.SetActive(true);

                IsLevelComplete = true;

                if (CardsInDeck.Count > 0)
                {
                    for (int i = 0; i < CardsInDeck.Count; i++)
                    {
                        CurrencyMovingObject currentCurrencyMovingObject;

                        // The pool must hold an inactive icon for each deck card still flying, as
                        // the result is used without a null check.
                        currentCurrencyMovingObject = GetAvailableMovingObject();
                        currentCurrencyMovingObject.CurrentCurrency.Type = CurrencyTypes.Coins;
                        currentCurrencyMovingObject.CurrentCurrency.Quantity = 5;
                        currentCurrencyMovingObject.transform.localPosition = CardsInDeck[i].transform.position;
                        // The panel's world position is turned into the cards parent's local
                        // space, the space the icon moves in.
                        currentCurrencyMovingObject.BufferFinishPosition = CardsParentObject.transform.InverseTransformPoint(CurrencyPanels[0].transform.position);
                        CardsInDeck[i].CardShadowObject.SetActive(false);
                        // Each deck card flies onto the pile, stacked after the collection and the
                        // deck cards before it.
                        CardsInDeck[i].MoveForTime(CollectedCardPosition + new Vector3(0, 0, -0.2f * (CardsInCollection.Count + i)), Constants.CardMoveTime, true, null);
                        CardsInDeck[i].Enable();

                        yield return new WaitForSeconds(0.05f);

                        currentCurrencyMovingObject.Initialize(Game.Instance.GetCurrencySprite(currentCurrencyMovingObject.CurrentCurrency.Type), "Gameplay", 4, Vector3.one, Vector2.one * 70f);
                        currentCurrencyMovingObject.PlayAnimation("Emergence");

                        // Only the last coin's arrival unblocks input and calls CompleteLevel, so
                        // all earlier coins are credited first when they land in order.
                        if (i != CardsInDeck.Count - 1)
                        {
                            currentCurrencyMovingObject.MoveTo(currentCurrencyMovingObject.BufferFinishPosition, 1f, Vector3.one, Vector2.one * 40f, () => { AddCurrency(currentCurrencyMovingObject.CurrentCurrency); });
                        }
                        else
                        {
                            currentCurrencyMovingObject.MoveTo(currentCurrencyMovingObject.BufferFinishPosition, 1f, Vector3.one, Vector2.one * 40f, () => { AddCurrency(currentCurrencyMovingObject.CurrentCurrency); UIBlockerObject.SetActive(false); CompleteLevel(); });
                        }

                        // Coins leave 0.125 s apart, so 8 deck cards give 40 coins over about 1 s.
                        yield return new WaitForSeconds(0.075f);
                    }
                }
                else
                {
                    UIBlockerObject.SetActive(false);
                    CompleteLevel();
                    yield return null;
                }
            }
            yield return null;
        }

        /// <summary>
        /// Turns stars on 0.75 s apart.
        /// </summary>
        private IEnumerator ShowStars(int count)
        {
            for (int i = 0; i < count; i++)
            {
                StarsObjects[i].SetActive(true);
                yield return new WaitForSeconds(0.75f);
            }
        }

        /// <summary>
        /// Every 15 to 34 seconds gives a random temporary effect from the level's list to a random
        /// active card without one; it runs until the coroutines are stopped.
        /// </summary>
        private IEnumerator CreatingTempEffect()
        {
            System.Random random = new System.Random();

            while (true)
            {
                yield return new WaitForSeconds(random.Next(15, 35));

                CardTempEffects tempID = (CardTempEffects)Level.TempEffectsIDInLevel[random.Next(0, Level.TempEffectsIDInLevel.Count)];

                List<GameplayCard> tempActiveCards = GetAllActiveCardsOnThePlayingField();

                int index = 0;

                try
                {
                    // The do-while ends because Exists guarantees at least one free card; with
                    // only one active card it gets the effect only if free, and with none the
                    // index throws and the empty catch lets the loop go on.
                    if (tempActiveCards.Count > 1 && tempActiveCards.Exists(card => card.TempEffect == null))
                    {
                        do
                        {
                            index = random.Next(0, tempActiveCards.Count);
                        } while (tempActiveCards[index].TempEffect != null);

                        tempActiveCards[index].CreateTempEffect(tempID);
                    }
                    else if (tempActiveCards[0].TempEffect == null)
                    {
                        tempActiveCards[0].CreateTempEffect(tempID);
                    }
                }
                catch { }

                yield return null;
            }
        }

        /// <summary>
        /// Pushes a snapshot of every card list, the face-card records, the profile's wild count
        /// and the combo; call it before a change so undo returns to the state before it.
        /// </summary>
        public void AddCardsStateToBuffer()
        {
            // The undo button comes back only while no undo has been used.
            if(UndoButtonState.OnDisabled && !useUndo)
            {
                UndoButtonState.Enabled();
            }

            List<CardValues> tempCardValuesCollected = new List<CardValues>();
            List<GameplayCardState> tempCardsStateInDeck = new List<GameplayCardState>();
            List<GameplayCardState> tempCardsStateOnThePlayingField = new List<GameplayCardState>();
            List<GameplayCardState> tempCardsStateInCollection = new List<GameplayCardState>();
            List<GameplayCardState> tempCardsStateInWildDeck = new List<GameplayCardState>();

            for (int i = 0; i < CardValuesCollected.Count; i++)
            {
                tempCardValuesCollected.Add(CardValuesCollected[i]);
            }
            for (int i = 0; i < CardsInDeck.Count; i++)
            {
                tempCardsStateInDeck.Add(new GameplayCardState(CardsInDeck[i]));
            }
            for (int i = 0; i < CardsOnThePlayingField.Count; i++)
            {
                if (CardsOnThePlayingField[i].Effect != null)
                {
                    if (CardsOnThePlayingField[i].TempEffect != null)
                    {
                        // Moving cards are saved at their destination so undo does not restore a
                        // card halfway along its path; the extra effect is stored as Blank.
                        tempCardsStateOnThePlayingField.Add(new GameplayCardState(CardsOnThePlayingField[i].IsMove ? CardsOnThePlayingField[i].FinishPosition : CardsOnThePlayingField[i].transform.localPosition, CardsOnThePlayingField[i].transform.localRotation, CardsOnThePlayingField[i].GetMainElementsRotation(), CardsOnThePlayingField[i].Suit, CardsOnThePlayingField[i].Value, CardsOnThePlayingField[i].IsStatic,
                        CardsOnThePlayingField[i].IsWildCard, CardsOnThePlayingField[i].IsActive, CardsOnThePlayingField[i].Layer, CardsOnThePlayingField[i].IsPlayable, CardsOnThePlayingField[i].IsInDeck, CardsOnThePlayingField[i].Effect.Effect, CardsOnThePlayingField[i].Effect.EffectParameter,
                        CardEffects.Blank, 0, CardsOnThePlayingField[i].Effect.CurrentEffectParameter, CardsOnThePlayingField[i].TempEffect.Effect));
                    }
                    else
                    {
                        tempCardsStateOnThePlayingField.Add(new GameplayCardState(CardsOnThePlayingField[i].IsMove ? CardsOnThePlayingField[i].FinishPosition : CardsOnThePlayingField[i].transform.localPosition, CardsOnThePlayingField[i].transform.localRotation, CardsOnThePlayingField[i].GetMainElementsRotation(), CardsOnThePlayingField[i].Suit, CardsOnThePlayingField[i].Value, CardsOnThePlayingField[i].IsStatic,
                        CardsOnThePlayingField[i].IsWildCard, CardsOnThePlayingField[i].IsActive, CardsOnThePlayingField[i].Layer, CardsOnThePlayingField[i].IsPlayable, CardsOnThePlayingField[i].IsInDeck, CardsOnThePlayingField[i].Effect.Effect, CardsOnThePlayingField[i].Effect.EffectParameter,
                        CardEffects.Blank, 0, CardsOnThePlayingField[i].Effect.CurrentEffectParameter, CardTempEffects.Blank));
                    }
                }
                else if (CardsOnThePlayingField[i].TempEffect != null)
                {
                    tempCardsStateOnThePlayingField.Add(new GameplayCardState(CardsOnThePlayingField[i].IsMove ? CardsOnThePlayingField[i].FinishPosition : CardsOnThePlayingField[i].transform.localPosition, CardsOnThePlayingField[i].transform.localRotation, CardsOnThePlayingField[i].GetMainElementsRotation(), CardsOnThePlayingField[i].Suit, CardsOnThePlayingField[i].Value, CardsOnThePlayingField[i].IsStatic,
                    CardsOnThePlayingField[i].IsWildCard, CardsOnThePlayingField[i].IsActive, CardsOnThePlayingField[i].Layer, CardsOnThePlayingField[i].IsPlayable, CardsOnThePlayingField[i].IsInDeck, CardEffects.Blank, 0,
                    CardEffects.Blank, 0, 0, CardsOnThePlayingField[i].TempEffect.Effect));
                }
                else
                {
                    tempCardsStateOnThePlayingField.Add(new GameplayCardState(CardsOnThePlayingField[i].IsMove ? CardsOnThePlayingField[i].FinishPosition : CardsOnThePlayingField[i].transform.localPosition, CardsOnThePlayingField[i].transform.localRotation, CardsOnThePlayingField[i].GetMainElementsRotation(), CardsOnThePlayingField[i].Suit, CardsOnThePlayingField[i].Value, CardsOnThePlayingField[i].IsStatic,
                    CardsOnThePlayingField[i].IsWildCard, CardsOnThePlayingField[i].IsActive, CardsOnThePlayingField[i].Layer, CardsOnThePlayingField[i].IsPlayable, CardsOnThePlayingField[i].IsInDeck, CardEffects.Blank, 0,
                    CardEffects.Blank, 0, 0, CardTempEffects.Blank));
                }
            }
            for (int i = 0; i < CardsInCollection.Count; i++)
            {
                // Pile cards are saved at their stacked pile position with no rotation, whatever
                // their live transform is.
                tempCardsStateInCollection.Add(new GameplayCardState(CardsInCollection[i], CollectedCardPosition + new Vector3(0, 0, -0.2f * i), Quaternion.identity));
            }
            for (int i = 0; i < CardsInWildDeck.Count; i++)
            {
                tempCardsStateInWildDeck.Add(new GameplayCardState(CardsInWildDeck[i]));
            }

            BuffersCardValuesCollected.Add(tempCardValuesCollected);
            BuffersCardsInDeck.Add(tempCardsStateInDeck);
            BuffersCardsOnThePlayingField.Add(tempCardsStateOnThePlayingField);
            BuffersCardsInCollection.Add(tempCardsStateInCollection);
            BuffersCardsInWildDeck.Add(tempCardsStateInWildDeck);
            BuffersCollectedWildCardsInLevelsCount.Add(ProfilesController.Instance.CurrentProfile.GetCollectedWildCardsInLevelsCount(CurrentLevel));
            BuffersComboCollected.Add(ComboCollected);
        }
        /// <summary>
        /// Undoes the latest snapshot: destroys every card object, rebuilds all card lists and
        /// effects from the snapshot, restores the profile's wild cards, and takes back coins
        /// earned by the undone move.
        /// </summary>
        public void RemoveCardsStateFromBuffer()
        {
            // Does nothing when no snapshot exists.
            if (!(BuffersCardsInDeck.Count == 0 && BuffersCardsOnThePlayingField.Count == 0 && BuffersCardsInCollection.Count == 0 && BuffersCardsInWildDeck.Count == 0))
            {
                int cardsInDeckCount = CardsInDeck.Count;

                // Coins-effect cards on the field are counted before and after, so a removed coin
                // card costs the player its coins back.
                int coinsEffectCardsCount = 0;
                int currentCoinsEffectCardsCount = 0;

                foreach (GameplayCard card in CardsOnThePlayingField)
                {
                    if (card.Effect != null && (card.Effect.Effect == CardEffects.Coins))
                        ++coinsEffectCardsCount;
                }

                // Errors from cards whose objects are already gone are swallowed so the rest can
                // still be destroyed.
                for (int i = 0; i < Cards.Count; i++)
                {
                    try
                    {
                        Destroy(Cards[i].gameObject);
                    }
                    catch { }
                }

                Cards.Clear();

                CardValuesCollected.Clear();
                CardsInDeck.Clear();
                CardsOnThePlayingField.Clear();
                CardsInCollection.Clear();
                CardsInWildDeck.Clear();
                // The profile's wild cards are cleared and re-added from the snapshot below.
                ProfilesController.Instance.CurrentProfile.ProfileData.CollectedWildCards.Clear();

                Effects.Clear();

                // Restored through the setter, so the combo display follows the restored value.
                ComboCollected = BuffersComboCollected.Count > 0 ? BuffersComboCollected[BuffersComboCollected.Count - 1] : 0;

                for (int i = 0; i < BuffersCardValuesCollected[BuffersCardValuesCollected.Count - 1].Count; i++)
                {
                    CardValuesCollected.Add(BuffersCardValuesCollected[BuffersCardValuesCollected.Count - 1][i]);
                }

                for (int i = 0; i < BuffersCardsInDeck[BuffersCardsInDeck.Count - 1].Count; i++)
                {
                    GameObject tempCardObject = Instantiate(CardPrefab);
                    tempCardObject.transform.SetParent(CardsParentObject.transform);
                    tempCardObject.transform.localScale = Vector3.one;

                    GameplayCard tempGameplayCard = tempCardObject.GetComponent<GameplayCard>();
                    tempGameplayCard.Initialize(BuffersCardsInDeck[BuffersCardsInDeck.Count - 1][i].Suit, BuffersCardsInDeck[BuffersCardsInDeck.Count - 1][i].Value, BuffersCardsInDeck[BuffersCardsInDeck.Count - 1][i].IsStatic,
                        BuffersCardsInDeck[BuffersCardsInDeck.Count - 1][i].IsWildCard, BuffersCardsInDeck[BuffersCardsInDeck.Count - 1][i].IsActive, BuffersCardsInDeck[BuffersCardsInDeck.Count - 1][i].Layer,
                        BuffersCardsInDeck[BuffersCardsInDeck.Count - 1][i].IsPlayable, BuffersCardsInDeck[BuffersCardsInDeck.Count - 1][i].IsInDeck, BuffersCardsInDeck[BuffersCardsInDeck.Count - 1][i].Effect,
                        BuffersCardsInDeck[BuffersCardsInDeck.Count - 1][i].EffectParameter, BuffersCardsInDeck[BuffersCardsInDeck.Count - 1][i].ExtraEffect, BuffersCardsInDeck[BuffersCardsInDeck.Count - 1][i].ExtraEffectParameter,
                        BuffersCardsInDeck[BuffersCardsInDeck.Count - 1][i].CurrentEffectParameter, BuffersCardsInDeck[BuffersCardsInDeck.Count - 1][i].TempEffect);

                    tempCardObject.transform.localPosition = BuffersCardsInDeck[BuffersCardsInDeck.Count - 1][i].Position;
                    tempCardObject.transform.localRotation = BuffersCardsInDeck[BuffersCardsInDeck.Count - 1][i].Rotation;
                    tempGameplayCard.MainElementsObject.transform.localRotation = BuffersCardsInDeck[BuffersCardsInDeck.Count - 1][i].MainElementsRotation;

                    if (tempGameplayCard.Effect != null)
                    {
                        if (Effects.ContainsKey(tempGameplayCard.Effect.Effect))
                        {
                            Effects[tempGameplayCard.Effect.Effect].Add(tempGameplayCard.Effect);
                        }
                        else
                        {
                            Effects.Add(tempGameplayCard.Effect.Effect, new List<GameplayCardEffect> { tempGameplayCard.Effect });
                        }
                    }

                    Cards.Add(tempGameplayCard);
                    CardsInDeck.Add(tempGameplayCard);

                    // Only the first deck card keeps its shadow, as after dealing.
                    if (i != 0)
                    {
                        CardsInDeck[CardsInDeck.Count - 1].CardShadowObject.SetActive(false);
                    }
                }
                for (int i = 0; i < BuffersCardsOnThePlayingField[BuffersCardsOnThePlayingField.Count - 1].Count; i++)
                {
                    GameObject tempCardObject = Instantiate(CardPrefab);
                    tempCardObject.transform.SetParent(CardsParentObject.transform);
                    tempCardObject.transform.localScale = Vector3.one;

                    GameplayCard tempGameplayCard = tempCardObject.GetComponent<GameplayCard>();

                    // Logs saved effect counters when either is above 0.
                    if (BuffersCardsOnThePlayingField[BuffersCardsOnThePlayingField.Count - 1][i].CurrentEffectParameter > 0 ||
                        BuffersCardsOnThePlayingField[BuffersCardsOnThePlayingField.Count - 1][i].ExtraEffectParameter > 0)
                    {
                        Debug.Log(BuffersCardsOnThePlayingField[BuffersCardsOnThePlayingField.Count - 1][i].CurrentEffectParameter + " " + BuffersCardsOnThePlayingField[BuffersCardsOnThePlayingField.Count - 1][i].ExtraEffectParameter);
                    }

                    tempGameplayCard.Initialize(BuffersCardsOnThePlayingField[BuffersCardsOnThePlayingField.Count - 1][i].Suit, BuffersCardsOnThePlayingField[BuffersCardsOnThePlayingField.Count - 1][i].Value, BuffersCardsOnThePlayingField[BuffersCardsOnThePlayingField.Count - 1][i].IsStatic,
                        BuffersCardsOnThePlayingField[BuffersCardsOnThePlayingField.Count - 1][i].IsWildCard, BuffersCardsOnThePlayingField[BuffersCardsOnThePlayingField.Count - 1][i].IsActive, BuffersCardsOnThePlayingField[BuffersCardsOnThePlayingField.Count - 1][i].Layer,
                        BuffersCardsOnThePlayingField[BuffersCardsOnThePlayingField.Count - 1][i].IsPlayable, BuffersCardsOnThePlayingField[BuffersCardsOnThePlayingField.Count - 1][i].IsInDeck, BuffersCardsOnThePlayingField[BuffersCardsOnThePlayingField.Count - 1][i].Effect,
                        BuffersCardsOnThePlayingField[BuffersCardsOnThePlayingField.Count - 1][i].EffectParameter, BuffersCardsOnThePlayingField[BuffersCardsOnThePlayingField.Count - 1][i].ExtraEffect, BuffersCardsOnThePlayingField[BuffersCardsOnThePlayingField.Count - 1][i].ExtraEffectParameter,
                        BuffersCardsOnThePlayingField[BuffersCardsOnThePlayingField.Count - 1][i].CurrentEffectParameter, BuffersCardsOnThePlayingField[BuffersCardsOnThePlayingField.Count - 1][i].TempEffect);

                    tempCardObject.transform.localPosition = BuffersCardsOnThePlayingField[BuffersCardsOnThePlayingField.Count - 1][i].Position;
                    tempCardObject.transform.localRotation = BuffersCardsOnThePlayingField[BuffersCardsOnThePlayingField.Count - 1][i].Rotation;
                    tempGameplayCard.MainElementsObject.transform.localRotation = BuffersCardsOnThePlayingField[BuffersCardsOnThePlayingField.Count - 1][i].MainElementsRotation;

                    if (tempGameplayCard.Effect != null)
                    {
                        if (Effects.ContainsKey(tempGameplayCard.Effect.Effect))
                        {
                            Effects[tempGameplayCard.Effect.Effect].Add(tempGameplayCard.Effect);
                        }
                        else
                        {
                            Effects.Add(tempGameplayCard.Effect.Effect, new List<GameplayCardEffect> { tempGameplayCard.Effect });
                        }
                    }

                    Cards.Add(tempGameplayCard);
                    CardsOnThePlayingField.Add(tempGameplayCard);
                }
                for (int i = 0; i < BuffersCardsInCollection[BuffersCardsInCollection.Count - 1].Count; i++)
                {
                    GameObject tempCardObject = Instantiate(CardPrefab);
                    tempCardObject.transform.SetParent(CardsParentObject.transform);
                    tempCardObject.transform.localScale = Vector3.one;

                    GameplayCard tempGameplayCard = tempCardObject.GetComponent<GameplayCard>();
                    tempGameplayCard.Initialize(BuffersCardsInCollection[BuffersCardsInCollection.Count - 1][i].Suit, BuffersCardsInCollection[BuffersCardsInCollection.Count - 1][i].Value, BuffersCardsInCollection[BuffersCardsInCollection.Count - 1][i].IsStatic,
                       BuffersCardsInCollection[BuffersCardsInCollection.Count - 1][i].IsWildCard, BuffersCardsInCollection[BuffersCardsInCollection.Count - 1][i].IsActive, BuffersCardsInCollection[BuffersCardsInCollection.Count - 1][i].Layer,
                       BuffersCardsInCollection[BuffersCardsInCollection.Count - 1][i].IsPlayable, BuffersCardsInCollection[BuffersCardsInCollection.Count - 1][i].IsInDeck, BuffersCardsInCollection[BuffersCardsInCollection.Count - 1][i].Effect,
                       BuffersCardsInCollection[BuffersCardsInCollection.Count - 1][i].EffectParameter, BuffersCardsInCollection[BuffersCardsInCollection.Count - 1][i].ExtraEffect, BuffersCardsInCollection[BuffersCardsInCollection.Count - 1][i].ExtraEffectParameter,
                       BuffersCardsInCollection[BuffersCardsInCollection.Count - 1][i].CurrentEffectParameter, BuffersCardsInCollection[BuffersCardsInCollection.Count - 1][i].TempEffect);

                    tempCardObject.transform.localPosition = BuffersCardsInCollection[BuffersCardsInCollection.Count - 1][i].Position;
                    tempCardObject.transform.localRotation = BuffersCardsInCollection[BuffersCardsInCollection.Count - 1][i].Rotation;
                    tempGameplayCard.MainElementsObject.transform.localRotation = BuffersCardsInCollection[BuffersCardsInCollection.Count - 1][i].MainElementsRotation;

                    if (tempGameplayCard.Effect != null)
                    {
                        if (Effects.ContainsKey(tempGameplayCard.Effect.Effect))
                        {
                            Effects[tempGameplayCard.Effect.Effect].Add(tempGameplayCard.Effect);
                        }
                        else
                        {
                            Effects.Add(tempGameplayCard.Effect.Effect, new List<GameplayCardEffect> { tempGameplayCard.Effect });
                        }
                    }

                    Cards.Add(tempGameplayCard);
                    CardsInCollection.Add(tempGameplayCard);
                    // Only the bottom pile card keeps its shadow.
                    CardsInCollection[CardsInCollection.Count - 1].CardShadowObject.SetActive(CardsInCollection[0] == CardsInCollection[CardsInCollection.Count - 1]);
                }

                for (int i = 0; i < BuffersCardsInWildDeck[BuffersCardsInWildDeck.Count - 1].Count; i++)
                {
                    GameObject tempCardObject = Instantiate(CardPrefab);
                    tempCardObject.transform.SetParent(CardsParentObject.transform);
                    tempCardObject.transform.localScale = Vector3.one;

                    GameplayCard tempGameplayCard = tempCardObject.GetComponent<GameplayCard>();
                    tempGameplayCard.Initialize(BuffersCardsInWildDeck[BuffersCardsInWildDeck.Count - 1][i].Suit, BuffersCardsInWildDeck[BuffersCardsInWildDeck.Count - 1][i].Value, BuffersCardsInWildDeck[BuffersCardsInWildDeck.Count - 1][i].IsStatic,
                        BuffersCardsInWildDeck[BuffersCardsInWildDeck.Count - 1][i].IsWildCard, BuffersCardsInWildDeck[BuffersCardsInWildDeck.Count - 1][i].IsActive, BuffersCardsInWildDeck[BuffersCardsInWildDeck.Count - 1][i].Layer,
                        BuffersCardsInWildDeck[BuffersCardsInWildDeck.Count - 1][i].IsPlayable, BuffersCardsInWildDeck[BuffersCardsInWildDeck.Count - 1][i].IsInDeck, BuffersCardsInWildDeck[BuffersCardsInWildDeck.Count - 1][i].Effect,
                        BuffersCardsInWildDeck[BuffersCardsInWildDeck.Count - 1][i].EffectParameter, BuffersCardsInWildDeck[BuffersCardsInWildDeck.Count - 1][i].ExtraEffect, BuffersCardsInWildDeck[BuffersCardsInWildDeck.Count - 1][i].ExtraEffectParameter,
                        BuffersCardsInWildDeck[BuffersCardsInWildDeck.Count - 1][i].CurrentEffectParameter, BuffersCardsInWildDeck[BuffersCardsInWildDeck.Count - 1][i].TempEffect);

                    tempCardObject.transform.localPosition = BuffersCardsInWildDeck[BuffersCardsInWildDeck.Count - 1][i].Position;
                    tempCardObject.transform.localRotation = BuffersCardsInWildDeck[BuffersCardsInWildDeck.Count - 1][i].Rotation;
                    tempGameplayCard.MainElementsObject.transform.localRotation = BuffersCardsInWildDeck[BuffersCardsInWildDeck.Count - 1][i].MainElementsRotation;

                    if (tempGameplayCard.Effect != null)
                    {
                        if (Effects.ContainsKey(tempGameplayCard.Effect.Effect))
                        {
                            Effects[tempGameplayCard.Effect.Effect].Add(tempGameplayCard.Effect);
                        }
                        else
                        {
                            Effects.Add(tempGameplayCard.Effect.Effect, new List<GameplayCardEffect> { tempGameplayCard.Effect });
                        }
                    }

                    Cards.Add(tempGameplayCard);
                    CardsInWildDeck.Add(tempGameplayCard);
                }

                for (int i = 0; i < BuffersCardsInWildDeck[BuffersCardsInWildDeck.Count - 1].Count; i++)
                {
                    ProfilesController.Instance.CurrentProfile.AddWildCardToCollectedWildCards(BuffersCardsInWildDeck[BuffersCardsInWildDeck.Count - 1][i]);
                }
                
                ProfilesController.Instance.CurrentProfile.SetCollectedWildCardsInLevelsCount(CurrentLevel, BuffersCollectedWildCardsInLevelsCount[BuffersCollectedWildCardsInLevelsCount.Count - 1]);
                
                // The snapshot must hold at least one pile card, since the top is read without a
                // check.
                CurrentCardSuit = CardsInCollection[CardsInCollection.Count - 1].Suit;
                CurrentCardValue = CardsInCollection[CardsInCollection.Count - 1].Value;

                List<GameplayCard> tempMinimalLayerCards = GetAllCardsOnThePlayingFieldWithLayer(GetMinimalCardsLayer());

                // Idle currency icons still on screen are moved to distinct random lowest-layer
                // cards; more idle icons than such cards would throw.
                for (int i = 0; i < CurrencyMovingObjects.Count; i++)
                {
                    if (CurrencyMovingObjects[i].gameObject.activeInHierarchy && !CurrencyMovingObjects[i].IsMove)
                    {
                        GameplayCard tempCard = tempMinimalLayerCards[UnityEngine.Random.Range(0, tempMinimalLayerCards.Count)];

                        tempCard.CurrencyMovingObject = CurrencyMovingObjects[i];
                        CurrencyMovingObjects[i].transform.localPosition = tempCard.transform.localPosition;
                        tempMinimalLayerCards.Remove(tempCard);

                    }
                }

                // All stacks drop their last entry together so they stay in step.
                BuffersCardValuesCollected.RemoveAt(BuffersCardValuesCollected.Count - 1);
                BuffersCardsInDeck.RemoveAt(BuffersCardsInDeck.Count - 1);
                BuffersCardsOnThePlayingField.RemoveAt(BuffersCardsOnThePlayingField.Count - 1);
                BuffersCardsInCollection.RemoveAt(BuffersCardsInCollection.Count - 1);
                BuffersCardsInWildDeck.RemoveAt(BuffersCardsInWildDeck.Count - 1);
                BuffersCollectedWildCardsInLevelsCount.RemoveAt(BuffersCollectedWildCardsInLevelsCount.Count - 1);
                BuffersComboCollected.RemoveAt(BuffersComboCollected.Count > 0 ? BuffersComboCollected.Count - 1 : 0);

                UndoButtonState.Disabled();

                InvokeGameplayEvent("Remove Cards State From Buffer");

                // An unchanged deck size means the undone move took a field card, so its 5 coins
                // are taken back.
                if (CardsInDeck.Count == cardsInDeckCount)
                {
                    AddCurrency(CurrencyTypes.Coins, -5);
                }
                foreach (GameplayCard card in CardsOnThePlayingField)
                {
                    if (card.Effect != null && card.Effect.Effect == CardEffects.Coins)
                        ++currentCoinsEffectCardsCount;
                }

                // A change in the number of Coins-effect cards takes back 20 coins.
                if(currentCoinsEffectCardsCount != coinsEffectCardsCount)
                {
                    AddCurrency(CurrencyTypes.Coins, -20);
                }

                useUndo = true;
            }
        }

        public void EnableStore(bool value)
        {
            StoreController.Instance.EnableStoryWindow(value);
        }
        #endregion

        #region UI Methods

        /// <summary>
        /// Marks "Restart" as the window's current event before it hides.
        /// </summary>
        public void RequestRestart(Window sender)
        {
            sender.SetCurrentEvent("Restart");
            sender.InvokeEvent("Hide");
        }
        /// <summary>
        /// Sets the profile back to this level, reversing CompleteLevel's advance, then reloads the
        /// gameplay scene.
        /// </summary>
        public void Restart(bool useLife)
        {
            ProfilesController.Instance.CurrentProfile.SetCurrentLevel(CurrentLevel);
            ScenesController.LoadScene(Scenes.Gameplay);
        }

        public void ToMap(bool useLife)
        {
            ProfilesController.Instance.CurrentProfile.GetLevelData(ProfilesController.Instance.CurrentProfile.GetCurrentLevel());
            ScenesController.LoadSceneAsync(Scenes.Map);
        }

        /// <summary>
        /// Goes to the map for listed levels or when the profile's level did not move past
        /// CurrentLevel; otherwise reloads gameplay, which loads the profile's new level.
        /// </summary>
        public void NextLevel()
        {
            ProfilesController.Instance.CurrentProfile.GetLevelData(ProfilesController.Instance.CurrentProfile.GetCurrentLevel());

            if (LevelsRedirectToMap.Contains(ProfilesController.Instance.CurrentProfile.GetCurrentLevel()))
            {
                ScenesController.LoadSceneAsync(Scenes.Map);
            }
            else
            {
                if(ProfilesController.Instance.CurrentProfile.GetCurrentLevel() == CurrentLevel)
                {
                    ScenesController.LoadSceneAsync(Scenes.Map);
                }
                else
                {
                    ScenesController.LoadScene(Scenes.Gameplay);
                }      
            }
        }

        public void EnableReceiveJokerWindow(bool value)
        {
            ReceiveJokerWindow.SetActive(value);
        }
        public void EnableReceiveUndoWindow(bool value)
        {
            ReceiveUndoWindow.SetActive(value);
        }
        public void EnableReceiveAttemptWindow(bool value)
        {
            ReceiveAttemptWindow.SetActive(value);
        }
        /// <summary>
        /// Opening the pause window highlights the saved shirt and suit, whose indexes start at 1,
        /// and copies saved audio, fullscreen and cursor settings into the controls.
        /// </summary>
        public void EnablePauseWindow(bool value)
        {
            if (value)
            {
                for (int i = 0; i < ShirtsBorderObjects.Count; i++)
                {
                    ShirtsBorderObjects[i].SetActive(false);
                }

                for (int i = 0; i < SuitsBorderObjects.Count; i++)
                {
                    SuitsBorderObjects[i].SetActive(false);
                }

                ShirtsBorderObjects[ProfilesController.Instance.CurrentProfile.ProfileData.SelectedShirtIndex - 1].SetActive(true);
                SuitsBorderObjects[ProfilesController.Instance.CurrentProfile.ProfileData.SelectedSuitIndex - 1].SetActive(true);

                MusicSlider.value = ProfilesController.Instance.CurrentProfile.ProfileData.MusicVolumeValue;
                SoundSlider.value = ProfilesController.Instance.CurrentProfile.ProfileData.SoundVolumeValue;
                FullscreenToggle.isOn = Screen.fullScreen;
                CursorToggle.isOn = ProfilesController.Instance.CurrentProfile.ProfileData.IsCursorEnable;
            }

            PauseWindow.SetActive(value);
        }
        /// <summary>
        /// index starts at 1; saves the choice and reloads the look of every card.
        /// </summary>
        public void SelectShirt(int index)
        {
            for (int i = 0; i < ShirtsBorderObjects.Count; i++)
            {
                ShirtsBorderObjects[i].SetActive(false);
            }

            ShirtsBorderObjects[index - 1].SetActive(true);
            AudioController.Instance.PlaySound(AudioKey.Click2);

            ProfilesController.Instance.CurrentProfile.ProfileData.SelectedShirtIndex = index;
            ProfilesController.Instance.SaveProfileData(ProfilesController.Instance.CurrentProfile);

            for (int i = 0; i < Cards.Count; i++)
            {
                Cards[i].LoadAppearance();
            }
        }
        /// <summary>
        /// Same as SelectShirt but for the suit style.
        /// </summary>
        public void SelectSuit(int index)
        {
            for (int i = 0; i < SuitsBorderObjects.Count; i++)
            {
                SuitsBorderObjects[i].SetActive(false);
            }

            SuitsBorderObjects[index - 1].SetActive(true);
            AudioController.Instance.PlaySound(AudioKey.Click2);

            ProfilesController.Instance.CurrentProfile.ProfileData.SelectedSuitIndex = index;
            ProfilesController.Instance.SaveProfileData(ProfilesController.Instance.CurrentProfile);

            for (int i = 0; i < Cards.Count; i++)
            {
                Cards[i].LoadAppearance();
            }
        }
        /// <summary>
        /// Each slider change saves the whole profile.
        /// </summary>
        public void MusicSliderValueChanged(float value)
        {
            AudioController.Instance.PlaySound(AudioKey.Click1);

            ProfilesController.Instance.CurrentProfile.ProfileData.MusicVolumeValue = value;
            ProfilesController.Instance.SaveProfileData(ProfilesController.Instance.CurrentProfile);
        }
        public void SoundSliderValueChanged(float value)
        {
            AudioController.Instance.PlaySound(AudioKey.Click1);

            ProfilesController.Instance.CurrentProfile.ProfileData.SoundVolumeValue = value;
            ProfilesController.Instance.SaveProfileData(ProfilesController.Instance.CurrentProfile);
        }
        /// <summary>
        /// Flips fullscreen against the real screen state and applies a fixed 1366 × 768
        /// resolution.
        /// </summary>
        public void FullscreenValueChange()
        {
            ProfilesController.Instance.CurrentProfile.ProfileData.IsFullScreenEnable = !Screen.fullScreen;
            ProfilesController.Instance.SaveProfileData(ProfilesController.Instance.CurrentProfile);

            Screen.SetResolution(1366, 768, ProfilesController.Instance.CurrentProfile.ProfileData.IsFullScreenEnable);
            AudioController.Instance.PlaySound(AudioKey.Click2);
        }

        /// <summary>
        /// On uses the options' default cursor drawn in software; off restores the system cursor.
        /// </summary>
        public void CursorToggleValueChange(bool value)
        {
            if (value)
            {
                Cursor.SetCursor(OptionsController.Instance.DefaultCursor, Vector2.zero, CursorMode.ForceSoftware);
            }
            else
            {
                Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            }

            AudioController.Instance.PlaySound(AudioKey.Click2);
            ProfilesController.Instance.CurrentProfile.ProfileData.IsCursorEnable = value;
            ProfilesController.Instance.SaveProfileData(ProfilesController.Instance.CurrentProfile);
        }

        #endregion
    }
}
