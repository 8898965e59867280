/*
 * Drives one playing card in the game scene: its suit and value sprites, its layer depth, its card
 * effects, its flip and move animations, and what happens when it is clicked. Cards find their
 * overlaps through OnTriggerStay2D, which fills each card's TopLyingCards and BottomLyingCards
 * lists; Check then reads those lists and the card's effect to set IsActive, which the mouse
 * handlers use to decide what a click or hover does. A click goes through GameplayController,
 * which collects, destroys or refuses the card, after which the cards underneath are unlinked and
 * checked again. Moves and rotations run as coroutines that switch off the Rigidbody2D simulation
 * while they run and set IsMove.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace MelsaVo
{
    /// <summary>
    /// Класс, реализующий логику карты в игровой сцене.
    /// </summary>
    public class GameplayCard : MonoBehaviour
    {
        /// <summary>
        /// Fields under this header change while the card is in play; each one is serialized so it
        /// can be seen and set in the Inspector.
        /// </summary>
        [HeaderAttribute("Dynamic Values")]
        [SerializeField]
        private CardSuits suit;
        /// <summary>
        /// Масть карты.
        /// </summary>
        public CardSuits Suit
        {
            get { return suit; }
            set 
            { 
                // Setting the suit reloads the sprite at once, so a card already on the table
                // changes its face without another call.
                suit = value;
                // LoadAppearance also reads IsWildCard, so the sprite chosen here depends on
                // whether the wild flag is already set.
                LoadAppearance();
            }
        }

        [SerializeField]
        private CardValues value;
        /// <summary>
        /// Значение карты.
        /// </summary>
        public CardValues Value
        {
            get { return value; }
            set 
            { 
                // this.value is the field, and the bare value is the setter's argument; the field
                // has the same name as the C# setter keyword.
                this.value = value;
                // Like Suit, a new value reloads the face sprite straight away.
                LoadAppearance();
            }
        }

        [SerializeField]
        private bool isStatic;
        /// <summary>
        /// Является ли карта статичной (значения не изменяются).
        /// </summary>
        public bool IsStatic
        {
            get { return isStatic; }
            set { isStatic = value; }
        }

        [SerializeField]
        private bool isWildCard;
        /// <summary>
        /// Является ли карта дикой.
        /// </summary>
        public bool IsWildCard
        {
            get { return isWildCard; }
            set { isWildCard = value; }
        }

        /// <summary>
        /// IsActive is written by Check and SetActive. OnMouseDown and OnMouseEnter read it to
        /// decide whether the card can be taken or highlighted.
        /// </summary>
        [SpaceAttribute]
        [SerializeField]
        private bool isActive;
        /// <summary>
        /// Является ли карта активной (можно ли снять с колоды).
        /// </summary>
        public bool IsActive
        {
            get { return isActive; }
            set { isActive = value; }
        }

        [SerializeField]
        private int layer;
        /// <summary>
        /// Положение карты по вертикали.
        /// </summary>
        public int Layer
        {
            get { return layer; }
            set 
            {
                // Every layer step moves the card 0.2 units along negative z, so layer 5 puts it
                // at z = -1.0 and layer 0 at z = 0. OnTriggerStay2D compares layers to decide
                // which of two overlapping cards lies on top.
                layer = value;
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -0.2f * layer);
                // Both layer labels, the one for the deck view and the one for the normal view,
                // show the same number, so they are updated together.
                LayerBackText.text = layer.ToString();
                LayerFrontText.text = layer.ToString();
            }
        }
        
        [SpaceAttribute]
        [SerializeField]
        private bool isMove;
        /// <summary>
        /// Перемещается ли карта в данный момент.
        /// </summary>
        public bool IsMove
        {
            // Set to true by each move and rotate coroutine and back to false when it ends.
            // OnMouseEnter skips highlighting while it is true, and a Burn click is ignored while
            // any card has it set.
            get { return isMove; }
            set { isMove = value; }
        }
        /// <summary>
        /// Текущее перемещение карты.
        /// </summary>
        private Coroutine moveCoroutine;

        [SpaceAttribute]
        [SerializeField]
        private bool isPlayable;
        /// <summary>
        /// Можно ли взаимодействовать с картой.
        /// </summary>
        public bool IsPlayable
        {
            get { return isPlayable; }
            set 
            { 
                // When false, a click only does something if the card is in the deck (see
                // OnMouseDown), and OnTriggerStay2D does not link this card to others.
                isPlayable = value;
            }
        }
        
        [SerializeField]
        private bool isInDeck;
        /// <summary>
        /// Лежит ли карта в колоде, из которой можно снять карты.
        /// </summary>
        public bool IsInDeck
        {
            get { return isInDeck; }
            set { isInDeck = value; }
        }

        /// <summary>
        /// There is no SerializeField here, so the flag is not saved with the scene and starts
        /// false on each load. It lets a card take clicks and hover even while a window is open.
        /// </summary>
        [SpaceAttribute]
        [HideInInspector]
        private bool isForceClick;
        /// <summary>
        /// Можно ли взаимодействовать с картой во время отображения окна.
        /// </summary>
        public bool IsForceClick
        {
            get { return isForceClick; }
            set { isForceClick = value; }
        }

        [SpaceAttribute]
        [SerializeField]
        private GameplayCardEffect effect;
        /// <summary>
        /// Эффект, активированный на карте.
        /// </summary>
        public GameplayCardEffect Effect
        {
            get { return effect; }
            set { effect = value; }
        }

        /// <summary>
        /// The extra effect is kept apart from Effect. Initialize sets it only when an extra effect
        /// type other than Blank is given.
        /// </summary>
        [SerializeField]
        private GameplayCardEffect extraEffect;
        /// <summary>
        /// Побочный эффект, активированный на карте.
        /// </summary>
        public GameplayCardEffect ExtraEffect
        {
            get { return extraEffect; }
            set {  extraEffect = value;  }
        }

        [SpaceAttribute]
        [SerializeField]
        private GameplayCardTempEffect tempEffect;
        /// <summary>
        /// Временный эффект, активированный на карте.
        /// </summary>
        public GameplayCardTempEffect TempEffect
        {
            get { return tempEffect; }
            set { tempEffect = value; }
        }

        [SpaceAttribute]
        [SerializeField]
        private List<GameplayCard> bottomLyingCards = new List<GameplayCard>();
        /// <summary>
        /// Карты, которые лежат под данной.
        /// </summary>
        public List<GameplayCard> BottomLyingCards
        {
            get { return bottomLyingCards; }
            set { bottomLyingCards = value; }
        }

        /// <summary>
        /// Cards on higher layers that overlap this one. While this list is not empty, Check makes
        /// the card inactive, except for a wild card held in the wild deck.
        /// </summary>
        [SerializeField]
        private List<GameplayCard> topLyingCards = new List<GameplayCard>();
        /// <summary>
        /// Карты, которые находятся на данной.
        /// </summary>
        public List<GameplayCard> TopLyingCards
        {
            get { return topLyingCards; }
            set { topLyingCards = value; }
        }

        [SpaceAttribute]
        [SerializeField]
        private Vector3 basePosition;
        /// <summary>
        /// Базовое положение карты.
        /// </summary>
        public Vector3 BasePosition
        {
            get { return basePosition; }
            set {  basePosition = value; }
        }

        [SerializeField]
        private Quaternion baseRotation;
        /// <summary>
        /// Базовый поворот карты.
        /// </summary>
        public Quaternion BaseRotation
        {
            get { return baseRotation; }
            set { baseRotation = value; }
        }

        /// <summary>
        /// The move methods write the target here before their coroutine starts, so other code can
        /// read where the card will end up while it is still moving.
        /// </summary>
        [SerializeField]
        private Vector3 finishPosition;
        /// <summary>
        /// Конечное положение карты на текущей анимации.
        /// </summary>
        public Vector3 FinishPosition
        {
            get { return finishPosition; }
            set { finishPosition = value; }
        }

        /// <summary>
        /// The RotateForTime overloads write the last target rotation here before rotating starts.
        /// </summary>
        [SerializeField]
        private Quaternion finishRotation;
        /// <summary>
        /// Конечный поворот карты на текущей анимации.
        /// </summary>
        public Quaternion FinishRotation
        {
            get { return finishRotation; }
            set { finishRotation = value; }
        }

        [HeaderAttribute("Static Values")]
        [SpaceAttribute]
        [SerializeField]
        private GameObject mainElementsObject;
        /// <summary>
        /// Объект с логическими элементами карты.
        /// </summary>
        public GameObject MainElementsObject
        {
            get { return mainElementsObject; }
            set { mainElementsObject = value; }
        }

        [SpaceAttribute]
        [SerializeField]
        private SpriteRenderer cardSuitAndValueSpriteRenderer;
        /// <summary>
        /// Рендер масти и значения карты.
        /// </summary>
        public SpriteRenderer CardSuitAndValueSpriteRenderer
        {
            get { return cardSuitAndValueSpriteRenderer; }
            set { cardSuitAndValueSpriteRenderer = value;}
        }

        [SerializeField]
        private SpriteRenderer cardShirtSpriteRenderer;
        /// <summary>
        /// Рендер рубашки карты.
        /// </summary>
        public SpriteRenderer CardShirtSpriteRenderer
        {
            get { return cardShirtSpriteRenderer; }
            set { cardShirtSpriteRenderer = value; }
        }
        
        [SerializeField]
        private GameObject cardShadowObject;
        /// <summary>
        /// Тень карта.
        /// </summary>
        public GameObject CardShadowObject
        {
            get { return cardShadowObject; }
            set { cardShadowObject = value; }
        }

        [SerializeField]
        private GameObject cardSelectionBorderObject;
        /// <summary>
        /// Граница выделения карты.
        /// </summary>
        public GameObject CardSelectionBorderObject
        {
            get { return cardSelectionBorderObject; }
            set { cardSelectionBorderObject = value; }
        }

        [SerializeField]
        private GameObject cardExtraSelectionBorderObject;
        /// <summary>
        /// Граница выделения карты с использованием побочного эффекта.
        /// </summary>
        public GameObject CardExtraSelectionBorderObject
        {
            get { return cardExtraSelectionBorderObject; }
            set { cardExtraSelectionBorderObject = value; }
        }

        /// <summary>
        /// The move and rotate coroutines switch simulation on this body off while they drive the
        /// transform, and switch it back on when they finish.
        /// </summary>
        [SerializeField]
        private Rigidbody2D rigibody;
        /// <summary>
        /// Rigbody карты.
        /// </summary>
        public Rigidbody2D Rigibody
        {
            get { return rigibody; }
            set { rigibody = value; }
        }

        [SpaceAttribute]
        [SerializeField]
        private GameObject effectsParentObject;
        /// <summary>
        /// Объект, в котором хранятся эффекты карты.
        /// </summary>
        public GameObject EffectsParentObject
        {
            get { return effectsParentObject; }
            set { effectsParentObject = value; }
        }

        /// <summary>
        /// LayerBackText and LayerFrontText are both rewritten by the Layer setter.
        /// </summary>
        [SpaceAttribute]
        [SerializeField]
        private TMP_Text layerBackText;
        /// <summary>
        /// Текст отображения положения карты для отображения карты из колоды.
        /// </summary>
        public TMP_Text LayerBackText
        {
            get { return layerBackText; }
            set { layerBackText = value; }
        }

        [SerializeField]
        private TMP_Text layerFrontText;
        /// <summary>
        /// Текст отображения положения карты для обычного отображения карты.
        /// </summary>
        public TMP_Text LayerFrontText
        {
            get { return layerFrontText; }
            set { layerFrontText = value; }
        }

        [SpaceAttribute]
        [SerializeField]
        private Animator animator;
        /// <summary>
        /// Аниматор карты, отвечающий за анимации.
        /// </summary>
        public Animator Animator
        {
            get { return animator; }
            set { animator = value; }
        }

        /// <summary>
        /// PlayAnimation writes the name here. GetMainElementsRotation uses it to report where a
        /// flip ends, even if the flip is still playing.
        /// </summary>
        [SpaceAttribute]
        [SerializeField]
        private string lastAnimationName = string.Empty;
        /// <summary>
        /// Название последней анимации.
        /// </summary>
        public string LastAnimationName
        {
            get { return lastAnimationName; }
            set { lastAnimationName = value; }
        }

        [SpaceAttribute]
        [SerializeField]
        private GameObject arrowObject;
        /// <summary>
        /// Стрелка, указывающая на побочный эффект карты.
        /// </summary>
        public GameObject ArrowObject
        {
            get { return arrowObject; }
            set { arrowObject = value; }
        }

        [SpaceAttribute]
        [SerializeField]
        private CurrencyMovingObject currencyMovingObject;
        /// <summary>
        /// Движущий объект выигранной валюты игроком.
        /// </summary>
        public CurrencyMovingObject CurrencyMovingObject
        {
            get { return currencyMovingObject; }
            set { currencyMovingObject = value; }
        }

        /// <summary>
        /// Builds the sprites from the serialized suit and value as soon as the object exists,
        /// before Initialize runs.
        /// </summary>
        private void Awake()
        {
            LoadAppearance();
        }
        
        /// <summary>
        /// Инициализирует ключевые свойства карты.
        /// </summary>
        /// <param name="suit">Масть.</param>
        /// <param name="value">Значение.</param>
        /// <param name="isStatic">Является ли статичной.</param>
        /// <param name="isWildCard">Является ли диким.</param>
        /// <param name="isActive">Является ли активной.</param>
        /// <param name="layer">Позиция по вертикали.</param>
        /// <param name="effect">Значение эффекта.</param>
        /// <param name="effectParameter">Значение параметра эффекта.</param>
        /// <param name="extraEffect">Значение побочного эффекта.</param>
        /// <param name="extraEffectParameter">Значение параметра побочного эффекта.</param>
        /// <param name="currentEffectParameter">Значение текущего параметра эффекта.</param>
        /// <param name="tempEffect">Значение временного эффекта.</param>
        public void Initialize(CardSuits suit, CardValues value, bool isStatic, bool isWildCard, bool isActive, int layer, 
            CardEffects effect, int effectParameter, CardEffects extraEffect = CardEffects.Blank, int extraEffectParameter = 0, int currentEffectParameter = 0, CardTempEffects tempEffect = CardTempEffects.Blank)
        {
            // The Suit and Value setters each call LoadAppearance before IsWildCard is set, so
            // those first sprite loads may use the old wild flag. The LoadAppearance call at the
            // end of the method draws the card with the final values.
            Suit = suit;
            // A wild card always shows the Joker value, whatever value was passed in.
            Value = isWildCard ? CardValues.Joker : value;
            IsStatic = isStatic;
            IsWildCard = isWildCard;
            IsActive = isActive;
            // Only a positive layer replaces the current one. With 0 or a negative number the card
            // keeps its layer, but the setter still runs and rewrites the z position and labels
            // for the current layer.
            Layer = layer > 0 ? layer : Layer;

            // The old main effect object is destroyed first, so repeated Initialize calls do not
            // stack main effects under EffectsParentObject.
            if (Effect != null)
            {
                Destroy(Effect.gameObject);
                Effect = null;
            }
            
            // CreateEffect always writes its result into Effect, so the main effect is saved
            // before the extra effect is created.
            CreateEffect(effect, effectParameter);
            GameplayCardEffect mainEffect = Effect;
            CreateEffect(extraEffect, extraEffectParameter);
            // With a Blank extra effect, CreateEffect does nothing and Effect still holds the main
            // effect. The check keeps ExtraEffect from pointing at the main effect in that case.
            ExtraEffect = extraEffect != CardEffects.Blank ? Effect : null;
            // Effect is set back to the main effect after the extra one was created through it.
            Effect = mainEffect;
            CreateTempEffect(tempEffect);

            if (Effect != null)
            {
                // A current parameter of 0 means "start from the full value". For example,
                // effectParameter 3 with currentEffectParameter 0 gives 3, and with
                // currentEffectParameter 2 gives 2.
                Effect.CurrentEffectParameter = currentEffectParameter == 0 ? Effect.EffectParameter : currentEffectParameter;
            }

            LoadAppearance();
        }
        /// <summary>
        /// Инициализирует ключевые свойства карты.
        /// </summary>
        /// <param name="suit">Масть.</param>
        /// <param name="value">Значение.</param>
        /// <param name="isStatic">Является ли статичной.</param>
        /// <param name="isWildCard">Является ли диким.</param>
        /// <param name="isActive">Является ли активной.</param>
        /// <param name="layer">Позиция по вертикали.</param>
        /// <param name="effect">Значение эффекта.</param>
        /// <param name="effectParameter">Значение параметра эффекта.</param>
        /// <param name="extraEffect">Значение побочного эффекта.</param>
        /// <param name="extraEffectParameter">Значение параметра побочного эффекта.</param>
        /// <param name="currentEffectParameter">Значение текущего параметра эффекта.</param>
        /// <param name="tempEffect">Значение временного эффекта.</param>
        public void Initialize(CardSuits suit, CardValues value, bool isStatic, bool isWildCard, bool isActive, int layer, bool isPlayable, bool isInDeck,
            CardEffects effect, int effectParameter, CardEffects extraEffect = CardEffects.Blank, int extraEffectParameter = 0, int currentEffectParameter = 0, CardTempEffects tempEffect = CardTempEffects.Blank)
        {
            // Works the same way as the overload above, and also sets IsPlayable and IsInDeck from
            // the arguments.
            Suit = suit;
            Value = isWildCard ? CardValues.Joker : value;
            IsStatic = isStatic;
            IsWildCard = isWildCard;
            IsActive = isActive;
            // As in the other overload, only a positive layer changes the stored layer.
            Layer = layer > 0 ? layer : Layer;
            IsPlayable = isPlayable;
            IsInDeck = isInDeck;

            // The old main effect object is destroyed before new effects are created.
            if (Effect != null)
            {
                Destroy(Effect.gameObject);
                Effect = null;
            }

            CreateEffect(effect, effectParameter);
            GameplayCardEffect mainEffect = Effect;
            CreateEffect(extraEffect, extraEffectParameter);
            // A Blank extra effect leaves Effect on the main effect, so ExtraEffect is set to null
            // rather than to that object.
            ExtraEffect = extraEffect != CardEffects.Blank ? Effect : null;
            Effect = mainEffect;
            CreateTempEffect(tempEffect);

            if (Effect != null)
            {
                // Zero for the current parameter falls back to the effect's own EffectParameter.
                Effect.CurrentEffectParameter = currentEffectParameter == 0 ? Effect.EffectParameter : currentEffectParameter;
            }

            LoadAppearance();
        }

        /// <summary>
        /// Проверяет можно ли взаимодействовать с картой.
        /// </summary>
        /// <param name="rotate">Нужно ли вернуть лицевую сторону карты при успешной проверке.</param>
        public void Check(bool rotate)
        {
            // A card with anything lying on it is blocked. The only exception is a wild card that
            // GameplayController currently keeps in its wild deck.
            if (TopLyingCards.Count > 0)
            {
                if (IsWildCard)
                {
                    if (GameplayController.Instance.CardsInWildDeck.Contains(this))
                    {
                        IsActive = true;
                    }
                    else
                    {
                        IsActive = false;
                    }
                }
                else
                {
                    IsActive = false;
                }
            }
            else
            {
                if (Effect != null)
                {
                    // With nothing on top, these five effect types still keep the card inactive.
                    // Any other effect, or no effect, makes it active.
                    if (Effect.Effect == CardEffects.Block ||
                        Effect.Effect == CardEffects.KingStamp ||
                        Effect.Effect == CardEffects.RedStamp ||
                        Effect.Effect == CardEffects.BlackStamp ||
                        Effect.Effect == CardEffects.KingChain)
                    {
                        IsActive = false;
                    }
                    else
                    {
                        IsActive = true;
                    }
                }
                else
                {
                    IsActive = true;
                }
            }

            // The card is turned face up only when the caller asks for it and the card came out
            // active. An inactive card is never flipped back face down here.
            if (rotate && IsActive)
            {
                Enable();
            }
        }
        /// <summary>
        /// Играет анимацию перетаскивания на карту, сообщая о том, что карта не может быть перемещена.
        /// </summary>
        public void Drag()
        {
            // Plays the "Drag" animator state. OnMouseDown uses it together with the mistake sound
            // when a card cannot be taken.
            PlayAnimation("Drag");
        }
        /// <summary>
        /// Включает лицевую сторону карты.
        /// </summary>
        public void Enable()
        {
            try
            {
                // This tests the y part of the local rotation quaternion, not an angle, so any
                // turn about y starts the "Enable" flip. If anything inside the try throws, the
                // catch swallows it and the call does nothing.
                if (Mathf.Abs(MainElementsObject.transform.localRotation.y) != 0f)
                {
                    PlayAnimation("Enable");
                }
            }
            catch { }
        }
        /// <summary>
        /// Включает обратную сторону карты.
        /// </summary>
        public void Disable()
        {
            try
            {
                // Here the test uses the Euler y angle. A card already at 180 degrees is left
                // alone, and any other angle plays "Disable". Exceptions are swallowed in the same
                // way as in Enable.
                if (Mathf.Abs(MainElementsObject.transform.localEulerAngles.y) != 180f)
                {
                    PlayAnimation("Disable");
                }
            }
            catch { }
        }

        /// <summary>
        /// Уничтожает карту.
        /// </summary>
        public void Destroy()
        {
            // The card leaves GameplayController's Cards list before its object is destroyed, so
            // the controller does not keep a reference to a destroyed card.
            GameplayController.Instance.Cards.Remove(this);
            Destroy(gameObject);
        }

        /// <summary>
        /// Загружает основной внешний вид карты.
        /// </summary>
        public void LoadAppearance()
        {
            // Wild card sprites depend only on the value number. Regular cards also depend on the
            // suit and on the suit style picked in the current profile.
            if (IsWildCard)
            {
                CardSuitAndValueSpriteRenderer.sprite = Resources.Load<Sprite>("Textures/Cards/Wild Cards Values/Card Value " + (int)Value);
            }
            else
            {
                // The suit index is shifted by one in the path. For example, Suit 0, Value 6 and
                // SelectedSuitIndex 2 load "Textures/Cards/Cards Suits And Values/Type 2/Card Suit
                // 1 Value 6".
                CardSuitAndValueSpriteRenderer.sprite = Resources.Load<Sprite>("Textures/Cards/Cards Suits And Values/Type " + ProfilesController.Instance.CurrentProfile.ProfileData.SelectedSuitIndex + "/Card Suit " + ((int)Suit + 1) + " Value " + (int)Value);
            }

            // The card back comes from the shirt picked in the current profile, so it must be
            // reloaded after the profile changes.
            CardShirtSpriteRenderer.sprite = Resources.Load<Sprite>("Textures/Cards/Cards Shirts/Card Shirt " + ProfilesController.Instance.CurrentProfile.ProfileData.SelectedShirtIndex);
            // The sprite is stretched to Constants.CardSize, so every face sprite is drawn at the
            // same size.
            CardSuitAndValueSpriteRenderer.size = Constants.CardSize;
        }

        /// <summary>
        /// Without force, value is ignored and IsActive is worked out again from the cards on top
        /// and the effect. With force, value is written as it is.
        /// </summary>
        public void SetActive(bool value, bool force = false)
        {
            if (!force)
            {
                if (IsWildCard)
                {
                    // A wild card held in the wild deck is always active here, even if it is
                    // covered or has an effect.
                    if (GameplayController.Instance.CardsInWildDeck.Contains(this))
                    {
                        IsActive = true;
                        return;
                    }

                    // Unlike Check, only the Block effect counts here; the stamp and chain effects
                    // do not make the card inactive in this method.
                    IsActive = TopLyingCards.Count == 0 && !(Effect != null && Effect.Effect == CardEffects.Block);
                    return;
                }

                IsActive = TopLyingCards.Count == 0 && !(Effect != null && Effect.Effect == CardEffects.Block);
                return;
            }

            IsActive = value;
        }
        /// <summary>
        /// Устанавливает положение карты по оси X.
        /// </summary>
        /// <param name="value">Новое положение.</param>
        public void SetRotationByX(float value)
        {
            // Only the x Euler angle of the card's visual part changes; y and z are read back and
            // kept. The transform of the card root is not touched.
            MainElementsObject.transform.localEulerAngles = new Vector3(value, MainElementsObject.transform.localEulerAngles.y, MainElementsObject.transform.localEulerAngles.z);
        }
        /// <summary>
        /// Устанавливает положение карты по оси Y.
        /// </summary>
        /// <param name="value">Новое положение.</param>
        public void SetRotationByY(float value)
        {
            // Only the y Euler angle changes. Enable and Disable check this angle, 0 for face up
            // and 180 for face down.
            MainElementsObject.transform.localEulerAngles = new Vector3(MainElementsObject.transform.localEulerAngles.x, value, MainElementsObject.transform.localEulerAngles.z);
        }
        /// <summary>
        /// Устанавливает положение карты по оси Z.
        /// </summary>
        /// <param name="value">Новое положение.</param>
        public void SetRotationByZ(float value)
        {
            // Only the z Euler angle of MainElementsObject changes.
            MainElementsObject.transform.localEulerAngles = new Vector3(MainElementsObject.transform.localEulerAngles.x, MainElementsObject.transform.localEulerAngles.y, value);
        }

        /// <summary>
        /// Создает эффект и добавляет в контроллер геймплея.
        /// </summary>
        /// <param name="effect">Значение эффекта.</param>
        /// <param name="effectParameter">Параметр эффекта.</param>
        public void CreateEffect(CardEffects effect, int effectParameter)
        {
            // For Blank nothing is created and Effect keeps its old object. An existing Effect is
            // overwritten without being destroyed.
            if (effect != CardEffects.Blank)
            {
                // The prefab path uses the effect's number, so every CardEffects value other than
                // Blank needs a prefab called "Card Effect N" in Resources.
                GameObject effectObject = Instantiate(Resources.Load<GameObject>("Prefabs/Card Effects/Card Effect " + (int)effect));
                // The effect is parented under EffectsParentObject and its scale, position and
                // rotation are reset, so it sits at the card's origin whatever the prefab had
                // saved.
                effectObject.transform.SetParent(EffectsParentObject.transform);
                effectObject.transform.localScale = Vector3.one;
                effectObject.transform.localPosition = Vector3.zero;
                effectObject.transform.localEulerAngles = Vector3.zero;

                GameplayCardEffect gameplayCardEffect = effectObject.GetComponent<GameplayCardEffect>();
                // The effect gets its type, its parameter and this card as its owner before the
                // card stores it.
                gameplayCardEffect.Initialize(effect, effectParameter, this);

                Effect = gameplayCardEffect;
            }
        }
        /// <summary>
        /// Создает временный эффекта и добавляет в контроллер геймплея.
        /// </summary>
        /// <param name="effect">Значение временного эффекта.</param>
        public void CreateTempEffect(CardTempEffects effect)
        {
            if (effect != CardTempEffects.Blank)
            {
                // All temporary effect types share one prefab. Initialize then gives it its type.
                GameObject effectObject = Instantiate(Resources.Load<GameObject>("Prefabs/Card Temp Effects/Card Temp Effect"));
                effectObject.transform.SetParent(EffectsParentObject.transform);
                effectObject.transform.localScale = Vector3.one;
                effectObject.transform.localPosition = Vector3.zero;
                effectObject.transform.localEulerAngles = Vector3.zero;

                GameplayCardTempEffect gameplayCardTempEffect = effectObject.GetComponent<GameplayCardTempEffect>();
                gameplayCardTempEffect.Initialize(effect, this);
                TempEffect = gameplayCardTempEffect;
                // Raises the gameplay event "Temp Effect N Created", where N is the effect number,
                // once the effect exists.
                GameplayController.Instance.InvokeGameplayEvent("Temp Effect " + (int)TempEffect.Effect + " Created");
                // The timer is started by name so that RemoveTempEffect can stop it by the same
                // name.
                StartCoroutine("DestroyTempEffect");
            }
        }
        /// <summary>
        /// Удаляет эффект с карты.
        /// </summary>
        /// <param name="afterApplyEvent">Событие, которое необходимо вызвать после внедрения эффекта.</param>
        /// <param name="isCheck">Нужно ли проверять возможность взаимодействия с картой после удаления эффекта.</param>
        public void RemoveEffect(UnityAction afterApplyEvent = null, bool isCheck = true)
        {
            if (Effect != null)
            {
                // Delegate + chains the calls: first the caller's action, then Check. If
                // afterApplyEvent is null, the sum is just the Check lambda. Check runs in any
                // case; isCheck only decides whether it may flip the card face up.
                Effect.RequestApply(afterApplyEvent + (() => {
                    Check(isCheck);
                }));
                // The effect is removed from GameplayController's list for its effect type, and
                // Effect is cleared right after the apply request.
                GameplayController.Instance.Effects[Effect.Effect].Remove(Effect);
                Effect = null;
            }
            else
            {
                // With no effect, the caller's action runs at once, and Check is not called on
                // this path.
                afterApplyEvent?.Invoke();
            }
        }
        /// <summary>
        /// Удаляет временный эффект с карты.
        /// </summary>
        public void RemoveTempEffect()
        {
            if (TempEffect != null)
            {
                // The 35-second timer is stopped first so it cannot destroy the effect object a
                // second time.
                StopCoroutine("DestroyTempEffect");
                // Removing a temporary effect by hand raises the "Apply" event and calls Apply.
                // The timer path in DestroyTempEffect raises "Destroy" and skips Apply.
                GameplayController.Instance.InvokeGameplayEvent("Temp Effect " + (int)TempEffect.Effect + " Apply");
                TempEffect.Apply();
                Destroy(TempEffect.gameObject);
                TempEffect = null;
            }
        }
        /// <summary>
        /// Удаляет эффект с карты во время таймера.
        /// </summary>
        public IEnumerator DestroyTempEffect()
        {
            // The effect expires 35 seconds after CreateTempEffect. If RemoveTempEffect already
            // ran, TempEffect is null by now and nothing else happens.
            yield return new WaitForSeconds(35);
            if (TempEffect != null)
            {
                GameplayController.Instance.InvokeGameplayEvent("Temp Effect " + (int)TempEffect.Effect + " Destroy");
                Destroy(TempEffect.gameObject);
                TempEffect = null;
            }
        }
        /// <summary>
        /// Воспроизводит анимацию на карте.
        /// </summary>
        /// <param name="name">Название анимации.</param>
        public void PlayAnimation(string name)
        {
            // The Animator is switched on before each play, so a disabled Animator still plays the
            // state.
            Animator.enabled = true;
            Animator.Play(name);
            // GetMainElementsRotation relies on this name to know where an "Enable" or "Disable"
            // flip will end.
            LastAnimationName = name;
        }
        /// <summary>
        /// Устанавливает значение активации стрелки, указывающей на побочный эффект.
        /// </summary>
        /// <param name="value">Новое значение.</param>
        public void EnableArrow(bool value)
        {
            // Hides or shows the arrow object that points to the extra effect. Every click path
            // that takes or destroys the card hides it first.
            ArrowObject.SetActive(value);
        }
        /// <summary>
        /// Устанавливает положение карты.
        /// </summary>
        /// <param name="position">Новое положение карты.</param>
        public void SetPosition(Vector3 position)
        {
            // Sets the local position directly with no animation. It does not stop a move
            // coroutine that is running.
            transform.localPosition = position;
        }
        /// <summary>
        /// Устанавливает поворот карты.
        /// </summary>
        /// <param name="rotation">Новый поворот карты.</param>
        public void SetRotation(Quaternion rotation)
        {
            // Sets the local rotation of the card root, not of MainElementsObject.
            transform.localRotation = rotation;
        }
        /// <summary>
        /// Возвращает текущие координаты поворота карты.
        /// </summary>
        /// <returns>Координаты поворота.</returns>
        public Quaternion GetMainElementsRotation()
        {
            // During or after an "Enable" flip, y is reported as 0, the face-up end of the flip,
            // and x and z are kept. This works even if the animation has not finished yet.
            if (LastAnimationName == "Enable")
            {
                return Quaternion.Euler(MainElementsObject.transform.localEulerAngles.x, 0, MainElementsObject.transform.localEulerAngles.z);
            }

            // After "Disable", y is reported as 180, the face-down end of the flip.
            if (LastAnimationName == "Disable")
            {
                return Quaternion.Euler(MainElementsObject.transform.localEulerAngles.x, 180, MainElementsObject.transform.localEulerAngles.z);
            }

            // Any other last animation returns the live local rotation of the visual part.
            return MainElementsObject.transform.localRotation;
        }

        /// <summary>
        /// Перемещает карту за определённое время.
        /// </summary>
        /// <param name="position">Необходимое положение карты.</param>
        /// <param name="time">Время перемещения карты.</param>
        /// <param name="force">Нужно ли переопределить положение карты, находящейся за пределами видимости.</param>
        /// <param name="finishMoveAction">Действие после перемещения карты.</param>
        public void MoveForTimeTest(Vector3 position, float time, bool force = false, UnityAction finishMoveAction = null)
        {
            // Only the move started through moveCoroutine is stopped. The new move then starts
            // from wherever that one left the card.
            if (moveCoroutine != null)
            {
                StopCoroutine(moveCoroutine);
            }
            FinishPosition = position;

            // Unity cannot start a coroutine on an inactive object. So a hidden card jumps
            // straight to the target, and the callback runs before this method returns.
            if (gameObject.activeInHierarchy)
            {
                moveCoroutine = StartCoroutine(MoveToForTime(position, time, force, finishMoveAction));
            }
            else
            {
                transform.localPosition = FinishPosition;

                if (finishMoveAction != null)
                {
                    finishMoveAction.Invoke();
                }
            }
        }

        /// <summary>
        /// Перемещает карту за определённое время.
        /// </summary>
        /// <param name="position">Необходимое положение карты.</param>
        /// <param name="time">Время перемещения карты.</param>
        /// <param name="force">Нужно ли переопределить положение карты, находящейся за пределами видимости.</param>
        /// <param name="finishMoveAction">Действие после перемещения карты.</param>
        public void MoveForTime(Vector3 position, float time, bool force = false, UnityAction finishMoveAction = null)
        {
            // Stops the previous move so two coroutines do not drive the same transform.
            if (moveCoroutine != null)
            {
                StopCoroutine(moveCoroutine);
            }
            // Unlike MoveForTimeTest, the card jumps to the target depth first, so it keeps its
            // final z for the whole slide and only x and y move.
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, position.z);
            FinishPosition = position;
            
            // Inactive objects cannot run coroutines, so the card jumps straight to the target and
            // the callback runs right away.
            if (gameObject.activeInHierarchy)
            {
                moveCoroutine = StartCoroutine(MoveToForTime(position, time, force, finishMoveAction));
            }
            else
            {
                transform.localPosition = FinishPosition;

                if (finishMoveAction != null)
                {
                    finishMoveAction.Invoke();
                }
            }
        }
        /// <summary>
        /// Перемещает карту за определённое время.
        /// </summary>
        /// <param name="position">Необходимое положение карты.</param>
        /// <param name="time">Время перемещения карты.</param>
        /// <param name="force">Нужно ли переопределить положение карты, находящейся за пределами видимости.</param>
        /// <param name="finishMoveAction">Действие после перемещения карты.</param>
        public void MoveForTime(Vector3[] position, float time, bool force = false, UnityAction finishMoveAction = null)
        {
            if (moveCoroutine != null)
            {
                StopCoroutine(moveCoroutine);
            }
            // The last point is the end of the path. An empty array throws at this index.
            FinishPosition = position[position.Length - 1];

            if (gameObject.activeInHierarchy)
            {
                // The card visits every point in order. Each leg takes the full time, so three
                // points take about three times as long.
                moveCoroutine = StartCoroutine(MoveToForTime(position, time, force, finishMoveAction));
            }
            else
            {
                // A hidden card skips the middle points and goes straight to the last one.
                transform.localPosition = FinishPosition;

                if (finishMoveAction != null)
                {
                    finishMoveAction.Invoke();
                }
            }
        }
        /// <summary>
        /// Перемещает карту за определённое время с задержкой.
        /// </summary>
        /// <param name="position">Необходимое положение карты.</param>
        /// <param name="time">Время перемещения карты.</param>
        /// <param name="delay">Задержка перемещения карты.</param>
        /// <param name="force">Нужно ли переопределить положение карты, находящейся за пределами видимости.</param>
        /// <param name="finishMoveAction">Действие после перемещения карты.</param>
        public void MoveForTimeWithDelay(Vector3 position, float time, float delay, bool force = false, UnityAction finishMoveAction = null)
        {
            if (moveCoroutine != null)
            {
                StopCoroutine(moveCoroutine);
            }
            // The target depth is set right away, before the delay, so only x and y move later.
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, position.z);
            FinishPosition = position;

            if (gameObject.activeInHierarchy)
            {
                // The delay runs inside the coroutine, so a later move call can still cancel this
                // one while it is waiting.
                moveCoroutine = StartCoroutine(MoveToForTimeWithDelay(position, time, delay, force, finishMoveAction));
            }
            else
            {
                // A hidden card skips both the delay and the slide and goes straight to the
                // target.
                transform.localPosition = FinishPosition;

                if (finishMoveAction != null)
                {
                    finishMoveAction.Invoke();
                }
            }
        }
        /// <summary>
        /// Поворачивает карту за определённое время.
        /// </summary>
        /// <param name="rotation">Необходимый поворот карты.</param>
        /// <param name="time">Время поворота карты.</param>
        /// <param name="finishRotateAction">Действие после поворота карты.</param>
        public void RotateForTime(Vector3 rotation, float time, UnityAction finishRotateAction = null)
        {
            StopCoroutine("RotateTo");
            StopCoroutine("RotateToForTime");
            // FinishRotation is set before the coroutine starts, so it holds the target right
            // away.
            FinishRotation = Quaternion.Euler(rotation);
            // No handle to this coroutine is kept.
            StartCoroutine(RotateToForTime(rotation, time, finishRotateAction));
        }
        /// <summary>
        /// Поворачивает карту за определённое время.
        /// </summary>
        /// <param name="rotation">Необходимый поворот карты.</param>
        /// <param name="time">Время поворота карты.</param>
        /// <param name="finishRotateAction">Действие после поворота карты.</param>
        public void RotateForTime(Vector3[] rotation, float time, UnityAction finishRotateAction = null)
        {
            StopCoroutine("RotateTo");
            StopCoroutine("RotateToForTime");
            // The last Euler triple is the final rotation. An empty array throws here.
            FinishRotation = Quaternion.Euler(rotation[rotation.Length - 1]);
            StartCoroutine(RotateToForTime(rotation, time, finishRotateAction));
        }
        /// <summary>
        /// Поворачивает карту за определённое время.
        /// </summary>
        /// <param name="rotation">Необходимый поворот карты.</param>
        /// <param name="time">Время поворота карты.</param>
        /// <param name="finishRotateAction">Действие после поворота карты.</param>
        public void RotateForTime(Quaternion rotation, float time, UnityAction finishRotateAction = null)
        {
            StopCoroutine("RotateTo");
            StopCoroutine("RotateToForTime");
            // The quaternion is stored as it is, with no Euler conversion.
            FinishRotation = rotation;
            StartCoroutine(RotateToForTime(rotation, time, finishRotateAction));
        }
        /// <summary>
        /// Поворачивает карту за определённое время.
        /// </summary>
        /// <param name="rotation">Необходимый поворот карты.</param>
        /// <param name="time">Время поворота карты.</param>
        /// <param name="finishRotateAction">Действие после поворота карты.</param>
        public void RotateForTime(Quaternion[] rotation, float time, UnityAction finishRotateAction = null)
        {
            StopCoroutine("RotateTo");
            StopCoroutine("RotateToForTime");
            // The last quaternion in the list is the final rotation. An empty array throws here.
            FinishRotation = rotation[rotation.Length - 1];
            StartCoroutine(RotateToForTime(rotation, time, finishRotateAction));
        }

        /// <summary>
        /// Перемещает карту за определённое время.
        /// </summary>
        /// <param name="position">Необходимое положение карты.</param>
        /// <param name="time">Время перемещения карты.</param>
        /// <param name="force">Нужно ли переопределить положение карты, находящейся за пределами видимости.</param>
        /// <param name="finishMoveAction">Действие после перемещения карты.</param>
        private IEnumerator MoveToForTime(Vector3 position, float time, bool force = false, UnityAction finishMoveAction = null)
        {
            // IsMove stays true until the card is within 0.1 units of the target.
            IsMove = true;
            if (force)
            {
                // With force, the depth is changed while simulation is off, and simulation is then
                // switched back on before the slide begins.
                Rigibody.simulated = false;
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, position.z);
                Rigibody.simulated = true;
            }

            // The start point is taken once, so the slide is a straight line at even speed from
            // here to the target.
            Vector3 tempBasePosition = transform.localPosition;
            Vector3 tempTargetPosition = new Vector3(position.x, position.y, position.z);
            float currentMoveTime = 0; 

            // The loop ends within 0.1 units of the target, not exactly on it. If the card is
            // already that close, no frame is waited and the callback runs inside StartCoroutine.
            while (Vector3.Distance(transform.localPosition, tempTargetPosition) > 0.1)
            {
                if (Rigibody.simulated)
                {
                    Rigibody.simulated = false;
                }

                // Vector3.Lerp clamps t to 1. With time 0.5 the card is halfway at 0.25 seconds
                // and exactly on target at 0.5, and the loop ends the following frame.
                transform.localPosition = Vector3.Lerp(tempBasePosition, tempTargetPosition, currentMoveTime / time);
                currentMoveTime += Time.deltaTime;
                yield return null;
            }

            // Simulation is switched on at the end even if it was off before the move started.
            Rigibody.simulated = true;
            IsMove = false;
            
            // The callback runs only after IsMove is cleared and simulation is back on, so a move
            // it starts sees the card at rest.
            if (finishMoveAction != null)
            {
                finishMoveAction.Invoke();
            }
        }
        /// <summary>
        /// Перемещает карту за определённое время.
        /// </summary>
        /// <param name="position">Необходимые положения карты.</param>
        /// <param name="time">Время перемещения карты.</param>
        /// <param name="force">Нужно ли переопределить положение карты, находящейся за пределами видимости.</param>
        /// <param name="finishMoveAction">Действие после перемещения карты.</param>
        private IEnumerator MoveToForTime(Vector3[] position, float time, bool force = false, UnityAction finishMoveAction = null)
        {
            IsMove = true;

            for (int i = 0; i < position.Length; i++)
            {
                // Each leg starts where the last one ended and uses its own timer, so all legs
                // take the same time whatever their length.
                Vector3 tempBasePosition = transform.localPosition;
                Vector3 tempTargetPosition = new Vector3(position[i].x, position[i].y, position[i].z);
                float currentMoveTime = 0;

                // Legs already within 0.1 units of the card are passed without waiting a frame.
                while (Vector3.Distance(transform.localPosition, tempTargetPosition) > 0.1)
                {
                    if (Rigibody.simulated)
                    {
                        Rigibody.simulated = false;
                    }

                    transform.localPosition = Vector3.Lerp(tempBasePosition, tempTargetPosition, currentMoveTime / time);
                    currentMoveTime += Time.deltaTime;
                    yield return null;
                }
            }

            // Physics and IsMove are restored only after the last point is reached.
            Rigibody.simulated = true;
            IsMove = false;

            if (finishMoveAction != null)
            {
                finishMoveAction.Invoke();
            }
        }
        /// <summary>
        /// Перемещает карту за определённое время.
        /// </summary>
        /// <param name="position">Необходимое положение карты.</param>
        /// <param name="time">Время перемещения карты.</param>
        /// <param name="delay">Задержка перемещения карты.</param>
        /// <param name="force">Нужно ли переопределить положение карты, находящейся за пределами видимости.</param>
        /// <param name="finishMoveAction">Действие после перемещения карты.</param>
        private IEnumerator MoveToForTimeWithDelay(Vector3 position, float time, float delay, bool force = false, UnityAction finishMoveAction = null)
        {
            // IsMove is true during the delay too, so hover highlighting and Burn clicks stay
            // blocked while the card waits.
            IsMove = true;
            if (force)
            {
                Rigibody.simulated = false;
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, position.z);
                Rigibody.simulated = true;
            }

            // The start point is taken before the delay. If something else moves the card during
            // the wait, the slide still starts from this old point.
            Vector3 tempBasePosition = transform.localPosition;
            Vector3 tempTargetPosition = new Vector3(position.x, position.y, position.z);
            float currentMoveTime = 0;
            
            // The delay is in scaled time, as WaitForSeconds uses.
            yield return new WaitForSeconds(delay);
            while (Vector3.Distance(transform.localPosition, tempTargetPosition) > 0.1)
            {
                if (Rigibody.simulated)
                {
                    Rigibody.simulated = false;
                }

                // After the delay this is the same even slide as MoveToForTime, with t = elapsed /
                // time.
                transform.localPosition = Vector3.Lerp(tempBasePosition, tempTargetPosition, currentMoveTime / time);
                currentMoveTime += Time.deltaTime;
                yield return null;
            }

            // Simulation and IsMove are restored before the callback runs.
            Rigibody.simulated = true;
            IsMove = false;

            if (finishMoveAction != null)
            {
                finishMoveAction.Invoke();
            }
        }
        /// <summary>
        /// Поворачивает карту за определённое время.
        /// </summary>
        /// <param name="rotation">Необходимый поворот карты.</param>
        /// <param name="time">Время поворота карты.</param>
        /// <param name="finishRotateAction">Действие после поворота карты.</param>
        private IEnumerator RotateToForTime(Vector3 rotation, float time, UnityAction finishRotateAction = null)
        {
            IsMove = true;
            // This works on the world rotation, while SetRotation sets the local rotation.
            Quaternion tempBaseRotation = transform.rotation;
            Quaternion tempTargetRotation = Quaternion.Euler(rotation);
            float currentTime = 0;

            // The loop ends when the three Euler angles of the card are within 0.1 of the
            // target's, measured as one distance over the three numbers.
            while (Vector3.Distance(transform.rotation.eulerAngles, tempTargetRotation.eulerAngles) > 0.1)
            {
                if (Rigibody.simulated)
                {
                    Rigibody.simulated = false;
                }

                // Each frame lerps from the current rotation, not from a fixed start, by a share
                // that grows with time. The first frame (t = 0) does not turn, the turn then
                // closes the gap faster and faster, and once elapsed time reaches time, t clamps
                // to 1 and the card snaps to the target.
                transform.rotation = Quaternion.Lerp(transform.rotation, tempTargetRotation, currentTime / time);
                currentTime += Time.deltaTime;
                yield return null;
            }

            // As with the moves, physics and IsMove are restored before the callback.
            Rigibody.simulated = true;
            IsMove = false;

            if (finishRotateAction != null)
            {
                finishRotateAction.Invoke();
            }
        }
        /// <summary>
        /// Поворачивает карту за определённое время.
        /// </summary>
        /// <param name="rotation">Необходимый поворот карты.</param>
        /// <param name="time">Время поворота карты.</param>
        /// <param name="finishRotateAction">Действие после поворота карты.</param>
        private IEnumerator RotateToForTime(Quaternion rotation, float time, UnityAction finishRotateAction = null)
        {
            IsMove = true;
            Quaternion tempBaseRotation = transform.rotation;
            // The target quaternion is used directly. The stop test still compares Euler angles.
            Quaternion tempTargetRotation = rotation;
            float currentTime = 0;

            while (Vector3.Distance(transform.rotation.eulerAngles, tempTargetRotation.eulerAngles) > 0.1)
            {
                if (Rigibody.simulated)
                {
                    Rigibody.simulated = false;
                }

                // Same growing-share lerp as the Euler overload: no turn on the first frame, and
                // an exact snap once elapsed time reaches time.
                transform.rotation = Quaternion.Lerp(transform.rotation, tempTargetRotation, currentTime / time);
                currentTime += Time.deltaTime;
                yield return null;
            }

            // Simulation and IsMove are restored once the target is reached.
            Rigibody.simulated = true;
            IsMove = false;

            if (finishRotateAction != null)
            {
                finishRotateAction.Invoke();
            }
        }
        /// <summary>
        /// Поворачивает карту за определённое время.
        /// </summary>
        /// <param name="rotation">Необходимый поворот карты.</param>
        /// <param name="time">Время поворота карты.</param>
        /// <param name="finishRotateAction">Действие после поворота карты.</param>
        private IEnumerator RotateToForTime(Vector3[] rotation, float time, UnityAction finishRotateAction = null)
        {
            IsMove = true;

            // Each Euler target is reached in turn, with the timer reset for every step.
            for (int i = 0; i < rotation.Length; i++)
            {
                Quaternion tempBaseRotation = transform.rotation;
                Quaternion tempTargetRotation = Quaternion.Euler(rotation[i]);
                float currentTime = 0;

                while (Vector3.Distance(transform.rotation.eulerAngles, tempTargetRotation.eulerAngles) > 0.1)
                {
                    if (Rigibody.simulated)
                    {
                        Rigibody.simulated = false;
                    }

                    // Each step uses the growing-share lerp from the current rotation and ends
                    // when the Euler angles are within 0.1.
                    transform.rotation = Quaternion.Lerp(transform.rotation, tempTargetRotation, currentTime / time);
                    currentTime += Time.deltaTime;
                    yield return null;
                }
            }

            // The card is released only after the last rotation in the array.
            Rigibody.simulated = true;
            IsMove = false;

            if (finishRotateAction != null)
            {
                finishRotateAction.Invoke();
            }
        }
        /// <summary>
        /// Поворачивает карту за определённое время.
        /// </summary>
        /// <param name="rotation">Необходимый поворот карты.</param>
        /// <param name="time">Время поворота карты.</param>
        /// <param name="finishRotateAction">Действие после поворота карты.</param>
        private IEnumerator RotateToForTime(Quaternion[] rotation, float time, UnityAction finishRotateAction = null)
        {
            IsMove = true;

            // The quaternions are visited in order, each with a fresh timer.
            for (int i = 0; i < rotation.Length; i++)
            {
                Quaternion tempBaseRotation = transform.rotation;
                Quaternion tempTargetRotation = rotation[i];
                float currentTime = 0;

                while (Vector3.Distance(transform.rotation.eulerAngles, tempTargetRotation.eulerAngles) > 0.1)
                {
                    if (Rigibody.simulated)
                    {
                        Rigibody.simulated = false;
                    }

                    // Lerps toward this step's quaternion until the Euler test passes.
                    transform.rotation = Quaternion.Lerp(transform.rotation, tempTargetRotation, currentTime / time);
                    currentTime += Time.deltaTime;
                    yield return null;
                }
            }

            // After the last quaternion, physics, IsMove and the callback follow, as in the other
            // overloads.
            Rigibody.simulated = true;
            IsMove = false;

            if (finishRotateAction != null)
            {
                finishRotateAction.Invoke();
            }
        }

        /// <summary>
        /// Удаляет защиту эффекта после завершения времени.
        /// </summary>
        /// <param name="time">Время.</param>
        public IEnumerator RemoveEffectOnFinish(float time)
        {
            // The caller must run this with StartCoroutine. After the wait the effect is removed,
            // and the card may flip face up if it is now active.
            yield return new WaitForSeconds(time);
            RemoveEffect(null, true);
        }

        /// <summary>
        /// Unity calls this when the card's collider is clicked. Clicks count only with no window
        /// open, or when IsForceClick is set.
        /// </summary>
        public void OnMouseDown()
        {
            if (!Game.Instance.AnyWindowActive || IsForceClick)
            {
                if (IsPlayable)
                {
                    // Check(false) updates IsActive from the current overlaps and effect without
                    // flipping the card, before the branches below read it.
                    Check(false);

                    if (IsActive && Effect != null)
                    {
                        // These five are the blocking effects. A card that has one of them and is
                        // still active after Check(false) can only be a wild card in the wild
                        // deck, which Check makes active whatever its effect is.
                        if (Effect.Effect != CardEffects.Block &&
                            Effect.Effect != CardEffects.KingStamp &&
                            Effect.Effect != CardEffects.RedStamp &&
                            Effect.Effect != CardEffects.BlackStamp &&
                            Effect.Effect != CardEffects.KingChain)
                        {
                            // GameplayController decides if the card fits what is being collected
                            // now. The branches below handle the special effects first.
                            if (GameplayController.Instance.CanBeCollected(this))
                            {
                                if (Effect.Effect == CardEffects.Burn)
                                {
                                    // A Burn click is ignored while any card in the scene is
                                    // moving.
                                    for (int i = 0; i < FindObjectsOfType<GameplayCard>().Length; i++)
                                    {
                                        if (FindObjectsOfType<GameplayCard>()[i].isMove)
                                        {
                                            return;
                                        }
                                    }

                                    EnableArrow(false);
                                    // The card state is saved through AddCardsStateToBuffer before
                                    // anything changes, the same as on every path that takes or
                                    // destroys a card.
                                    GameplayController.Instance.AddCardsStateToBuffer();

                                    if (!GameplayController.Instance.DestroyEffectAvailable)
                                    {
                                        // Outside destroy mode, the last card in the collection is
                                        // lifted 75 units up, 25 left and 1 back over half the
                                        // move time. It then flies to this card's world x and y,
                                        // keeping its own z, and only after that is the Burn
                                        // effect removed.
                                        GameplayCard card = GameplayController.Instance.CardsInCollection[GameplayController.Instance.CardsInCollection.Count - 1];
                                        card.MoveForTimeTest(card.transform.localPosition + Vector3.up * 75f + Vector3.left * 25f + Vector3.back, Constants.CardMoveTime / 2, true, () =>
                                        {
                                            card.MoveForTimeTest(new Vector3(transform.position.x, transform.position.y, card.transform.position.z), Constants.CardMoveTime, true, () =>
                                            {
                                                RemoveEffect(null, true);
                                            });
                                        });
                                        // The "Rotate" animation plays on the flying card while it
                                        // moves, and the click ends here without collecting this
                                        // card.
                                        card.PlayAnimation("Rotate");
                                        return;
                                    }
                                    else
                                    {
                                        // In destroy mode the Burn card is destroyed without
                                        // removing its effect, and each card under it drops it
                                        // from its top list and is checked again, which may flip
                                        // it face up.
                                        GameplayController.Instance.RequestDestroyCard(this);

                                        for (int i = 0; i < BottomLyingCards.Count; i++)
                                        {
                                            BottomLyingCards[i].TopLyingCards.Remove(this);
                                            BottomLyingCards[i].Check(true);
                                        }
                                    }
                                }
                                else if (Effect.Effect == CardEffects.RedBurning)
                                {
                                    if (!GameplayController.Instance.DestroyEffectAvailable)
                                    {
                                        // Outside destroy mode a Red Burning effect is cleared
                                        // only when the current card is a heart or diamond, or any
                                        // Six. Otherwise the click does nothing.
                                        if (GameplayController.Instance.CurrentCardSuit == CardSuits.Hearts || GameplayController.Instance.CurrentCardSuit == CardSuits.Diamonds || GameplayController.Instance.CurrentCardValue == CardValues.Six)
                                        {
                                            EnableArrow(false);
                                            GameplayController.Instance.AddCardsStateToBuffer();
                                            // Only the effects are removed. The card stays on the
                                            // table and is checked again through the RemoveEffect
                                            // callback.
                                            RemoveEffect(null, true);
                                            RemoveTempEffect();
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        GameplayController.Instance.AddCardsStateToBuffer();
                                        // In destroy mode the card is destroyed whatever its suit,
                                        // and the cards under it are unlinked.
                                        GameplayController.Instance.RequestDestroyCard(this);

                                        for (int i = 0; i < BottomLyingCards.Count; i++)
                                        {
                                            BottomLyingCards[i].TopLyingCards.Remove(this);
                                            BottomLyingCards[i].Check(true);
                                        }
                                    }
                                }
                                else if (Effect.Effect == CardEffects.BlackBurning)
                                {
                                    if (!GameplayController.Instance.DestroyEffectAvailable)
                                    {
                                        // Black Burning mirrors Red Burning: clubs, spades or any
                                        // Six as the current card clear it.
                                        if (GameplayController.Instance.CurrentCardSuit == CardSuits.Clubs || GameplayController.Instance.CurrentCardSuit == CardSuits.Spades || GameplayController.Instance.CurrentCardValue == CardValues.Six)
                                        {
                                            EnableArrow(false);
                                            GameplayController.Instance.AddCardsStateToBuffer();
                                            // The card stays on the table with its effects
                                            // removed.
                                            RemoveEffect(null, true);
                                            RemoveTempEffect();
                                            return;
                                        }
                                    }
                                    else
                                    {
                                        GameplayController.Instance.AddCardsStateToBuffer();
                                        // In destroy mode the card is destroyed and the cards
                                        // under it are unlinked and checked.
                                        GameplayController.Instance.RequestDestroyCard(this);

                                        for (int i = 0; i < BottomLyingCards.Count; i++)
                                        {
                                            BottomLyingCards[i].TopLyingCards.Remove(this);
                                            BottomLyingCards[i].Check(true);
                                        }
                                    }
                                }
                                else
                                {
                                    CardSelectionBorderObject.SetActive(false);
                                    CardExtraSelectionBorderObject.SetActive(false);
                                    EnableArrow(false);

                                    GameplayController.Instance.AddCardsStateToBuffer();
                                    // For any other effect, the effect is applied first.
                                    // Collecting or destroying happens in the callback, which
                                    // RemoveEffect runs before its own Check.
                                    RemoveEffect(() =>
                                    {
                                        // A wild card is always collected, even in destroy mode,
                                        // and in that case destroy mode is turned off. Other cards
                                        // are collected only outside destroy mode.
                                        if (!GameplayController.Instance.DestroyEffectAvailable || IsWildCard)
                                        {
                                            if (IsWildCard && GameplayController.Instance.DestroyEffectAvailable)
                                            {
                                                GameplayController.Instance.DisableDestroyEffect(true);
                                            }

                                            AudioController.Instance.PlaySound(AudioKey.CardWithdrawal);
                                            // UIEffectsBlockerObject is switched on while the card
                                            // is added to the collection and off again right
                                            // after.
                                            GameplayController.Instance.UIEffectsBlockerObject.SetActive(true);
                                            GameplayController.Instance.AddCardToCollection(this);
                                            GameplayController.Instance.UIEffectsBlockerObject.SetActive(false);
                                        }
                                        else
                                        {
                                            GameplayController.Instance.RequestDestroyCard(this);
                                        }

                                        // The cards under this one drop it from their top lists
                                        // and are checked with flipping allowed, so any card now
                                        // uncovered turns face up.
                                        for (int i = 0; i < BottomLyingCards.Count; i++)
                                        {
                                            BottomLyingCards[i].TopLyingCards.Remove(this);
                                            BottomLyingCards[i].Check(true);
                                        }
                                    }, true);
                                    // The temporary effect is removed right after the effect
                                    // removal is requested, not inside the callback.
                                    RemoveTempEffect();
                                }
                            }
                            else
                            {
                                // A card that cannot be collected outside destroy mode gets the
                                // mistake sound and the "Drag" animation, and nothing changes.
                                if (!GameplayController.Instance.DestroyEffectAvailable)
                                {
                                    AudioController.Instance.PlaySound(AudioKey.Mistake);
                                    Drag();
                                    return;
                                }

                                // In destroy mode, a card that does not fit is still destroyed
                                // after its effect is applied.
                                EnableArrow(false);
                                GameplayController.Instance.AddCardsStateToBuffer();
                                RemoveEffect(() =>
                                {
                                    GameplayController.Instance.RequestDestroyCard(this);

                                    for (int i = 0; i < BottomLyingCards.Count; i++)
                                    {
                                        BottomLyingCards[i].TopLyingCards.Remove(this);
                                        BottomLyingCards[i].Check(true);
                                    }
                                }, true);
                                RemoveTempEffect();
                            }
                        }
                        else if (GameplayController.Instance.DestroyEffectAvailable)
                        {
                            EnableArrow(false);
                            GameplayController.Instance.AddCardsStateToBuffer();
                            RemoveEffect(() =>
                            {
                                GameplayController.Instance.RequestDestroyCard(this);

                                for (int i = 0; i < BottomLyingCards.Count; i++)
                                {
                                    BottomLyingCards[i].TopLyingCards.Remove(this);
                                    BottomLyingCards[i].Check(true);
                                }
                            }, true);
                            RemoveTempEffect();
                        }
                    }
                    else if (IsActive && Effect == null)
                    {
                        if (GameplayController.Instance.CanBeCollected(this))
                        {
                            CardSelectionBorderObject.SetActive(false);
                            CardExtraSelectionBorderObject.SetActive(false);
                            EnableArrow(false);

                            GameplayController.Instance.AddCardsStateToBuffer();
                            // A temporary effect is applied and removed before the card is
                            // collected or destroyed.
                            RemoveTempEffect();

                            // As in the effect branch, wild cards are collected even in destroy
                            // mode, which turns destroy mode off.
                            if (!GameplayController.Instance.DestroyEffectAvailable || IsWildCard)
                            {
                                if (IsWildCard && GameplayController.Instance.DestroyEffectAvailable)
                                {
                                    GameplayController.Instance.DisableDestroyEffect(true);
                                }

                                AudioController.Instance.PlaySound(AudioKey.CardWithdrawal);
                                GameplayController.Instance.AddCardToCollection(this);
                            }
                            else
                            {
                                GameplayController.Instance.RequestDestroyCard(this);
                            }

                            // The cards under this one are unlinked and checked with flipping
                            // allowed.
                            for (int i = 0; i < BottomLyingCards.Count; i++)
                            {
                                BottomLyingCards[i].TopLyingCards.Remove(this);
                                BottomLyingCards[i].Check(true);
                            }
                        }
                        else
                        {
                            // Outside destroy mode the mistake feedback plays and the click ends.
                            if (!GameplayController.Instance.DestroyEffectAvailable)
                            {
                                AudioController.Instance.PlaySound(AudioKey.Mistake);
                                Drag();
                                return;
                            }

                            EnableArrow(false);
                            GameplayController.Instance.AddCardsStateToBuffer();
                            RemoveTempEffect();

                            // In destroy mode the card is destroyed even though it does not fit
                            // the collection.
                            GameplayController.Instance.RequestDestroyCard(this);

                            // The cards under it are unlinked and may turn face up.
                            for (int i = 0; i < BottomLyingCards.Count; i++)
                            {
                                BottomLyingCards[i].TopLyingCards.Remove(this);
                                BottomLyingCards[i].Check(true);
                            }
                        }
                    }
                }
                else
                {
                    // A card that cannot be played responds only when it is in the deck. The click
                    // then draws the last deck card into the collection, not necessarily the card
                    // that was clicked.
                    if (IsInDeck)
                    {
                        EnableArrow(false);
                        AudioController.Instance.PlaySound(AudioKey.CardWithdrawal);

                        // Drawing from the deck turns destroy mode off.
                        if (GameplayController.Instance.DestroyEffectAvailable)
                        {
                            GameplayController.Instance.DisableDestroyEffect(true);
                        }

                        GameplayController.Instance.AddCardsStateToBuffer();
                        GameplayController.Instance.AddLastCardInDeckToCollection();
                    }
                }
            }
        }

        /// <summary>
        /// Hovering lights the normal border for a normal take and the extra border for a take in
        /// destroy mode. Wild cards always get the normal border because they are collected even in
        /// destroy mode.
        /// </summary>
        public void OnMouseEnter()
        {
            if (!Game.Instance.AnyWindowActive || IsForceClick)
            {
                // Cards in the deck or in motion are never highlighted.
                if (IsPlayable && IsActive && !IsInDeck && !IsMove)
                {
                    if (!GameplayController.Instance.DestroyEffectAvailable || IsWildCard)
                    {
                        CardSelectionBorderObject.SetActive(true);
                    }
                    else
                    {
                        CardExtraSelectionBorderObject.SetActive(true);
                    }
                }
            }
        } 

        public void OnMouseExit()
        {
            if (!Game.Instance.AnyWindowActive || IsForceClick)
            {
                // IsMove is not checked here, so leaving a card hides both borders even if it
                // started moving after the highlight.
                if (IsPlayable && IsActive && !IsInDeck)
                {
                    CardSelectionBorderObject.SetActive(false);
                    CardExtraSelectionBorderObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Unity calls this on every physics step while two colliders overlap, so links between
        /// cards are built over and over. The Contains checks keep each card in a list only once.
        /// </summary>
        public void OnTriggerStay2D(Collider2D collision)
        {
            if (collision.tag == "Card")
            {
                if (IsPlayable)
                {
                    // The collider sits on a separate object, and its GameplayCardColliderEvents
                    // component gives the card that owns it.
                    GameplayCard card = collision.GetComponent<GameplayCardColliderEvents>().Card;
                    // A higher layer means the other card lies on this one. For example, with this
                    // card on layer 2 and the other on layer 3, the other goes into this card's
                    // TopLyingCards and this card into its BottomLyingCards. Cards that cannot be
                    // played are never added as covering cards.
                    if (card.Layer > Layer && !TopLyingCards.Contains(card) && card.IsPlayable)
                    {
                        TopLyingCards.Add(card);

                        if (!card.BottomLyingCards.Contains(this))
                        {
                            card.BottomLyingCards.Add(this);
                        }
                        card.Check(false);
                    }
                    else if (card.Layer < Layer && !BottomLyingCards.Contains(card))
                    {
                        BottomLyingCards.Add(card);

                        if (!card.TopLyingCards.Contains(this))
                        {
                            card.TopLyingCards.Add(this);
                        }
                        card.Check(false);
                    }
                    // Checking without flipping keeps a newly covered card from changing face,
                    // while its IsActive still becomes false.
                    Check(false);
                }
            }
        }
    }
}
