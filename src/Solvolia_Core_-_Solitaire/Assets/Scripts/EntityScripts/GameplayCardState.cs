/*
 * Holds a plain snapshot of one card: its local position and rotations, suit and value, play-state
 * flags, and the kinds and counters of its main, extra and temporary effects. The constructors
 * fill it from defaults, from explicit values, from a live GameplayCard (optionally with an
 * overridden transform) or from another snapshot. Every member is a struct or an enum, so a
 * snapshot keeps no reference to the card it was taken from, and later changes to that card do not
 * reach it.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MelsaVo
{
    public class GameplayCardState
    {
        #region Fields
        
        /// <summary>
        /// Local-space position and rotation of the card; the GameplayCard constructor takes them
        /// from the card's local transform or, while the card is moving, from its finish values.
        /// </summary>
        [SerializeField] Vector3 position;
        [SerializeField] Quaternion rotation;
        /// <summary>
        /// Rotation of the card's inner main-elements object, stored separately from the card's own
        /// rotation.
        /// </summary>
        [SerializeField] Quaternion mainElementsRotation;
        [SerializeField] CardSuits suit;
        [SerializeField] CardValues value;
        [SerializeField] bool isStatic;
        [SerializeField] bool isWildCard;

        [Space]
        [SerializeField] bool isActive;
        [SerializeField] int layer;

        [Space]
        [SerializeField] bool isPlayable;
        [SerializeField] bool isInDeck;

        [Space]
        [SerializeField] CardEffects effect;
        /// <summary>
        /// Starting counter of the main effect; CurrentEffectParameter holds its current value. The
        /// extra effect keeps only its kind and starting parameter, and the temporary effect only
        /// its kind.
        /// </summary>
        [SerializeField] int effectParameter;
        [SerializeField] CardEffects extraEffect;
        [SerializeField] int extraEffectParameter;

        [SerializeField] int currentEffectParameter;
        [SerializeField] CardTempEffects tempEffect;
        #endregion

        #region Properties

        public Vector3 Position { get => position; set => position = value; }
        public Quaternion Rotation { get => rotation; set => rotation = value; }
        public Quaternion MainElementsRotation { get => mainElementsRotation; set => mainElementsRotation = value; }
        public CardSuits Suit { get => suit; set => suit = value; }
        public CardValues Value { get => value; set => this.value = value; }
        public bool IsStatic { get => isStatic; set => isStatic = value; }
        public bool IsWildCard { get => isWildCard; set => isWildCard = value; }
        public bool IsActive { get => isActive; set => isActive = value; }
        public int Layer { get => layer; set => layer = value; }
        public bool IsPlayable { get => isPlayable; set => isPlayable = value; }
        public bool IsInDeck { get => isInDeck; set => isInDeck = value; }
        public CardEffects Effect { get => effect; set => effect = value; }
        public int EffectParameter { get => effectParameter; set => effectParameter = value; }
        public CardEffects ExtraEffect { get => extraEffect; set => extraEffect = value; }
        public int ExtraEffectParameter { get => extraEffectParameter; set => extraEffectParameter = value; }
        public int CurrentEffectParameter { get => currentEffectParameter; set => currentEffectParameter = value; }
        public CardTempEffects TempEffect { get => tempEffect; set => tempEffect = value; }
        
        #endregion

        #region Constructor

        /// <summary>
        /// Fields not assigned here (IsPlayable, IsInDeck and CurrentEffectParameter) keep the C#
        /// defaults false, false and 0. Quaternion.Euler(Vector3.zero) is the identity rotation.
        /// </summary>
        public GameplayCardState()
        {
            Position = Vector3.zero;
            Rotation = Quaternion.Euler(Vector3.zero);
            MainElementsRotation = Quaternion.Euler(Vector3.zero);
            Suit = CardSuits.Hearts;
            Value = CardValues.Ace;
            IsStatic = false;
            IsWildCard = false;
            IsActive = false;
            Layer = 0;
            Effect = CardEffects.Blank;
            EffectParameter = 0;
            ExtraEffect = CardEffects.Blank;
            ExtraEffectParameter = 0;
            TempEffect = CardTempEffects.Blank;
        }

        /// <summary>
        /// Same as the overload below but without isPlayable and isInDeck, which therefore stay
        /// false. The trailing optional arguments default to blank effects with zero counters.
        /// </summary>
        public GameplayCardState(Vector3 position, Quaternion rotation, Quaternion mainElementsRotation, CardSuits suit, CardValues value, bool isStatic, bool isWildCard, bool isActive, int layer, CardEffects effect, int effectParameter, CardEffects extraEffect = CardEffects.Blank, int extraEffectParameter = 0, int currentEffectParameter = 0, CardTempEffects tempEffect = CardTempEffects.Blank)
        {
            Position = position;
            Rotation = rotation;
            MainElementsRotation = mainElementsRotation;
            Suit = suit;
            Value = value;
            IsStatic = isStatic;
            IsWildCard = isWildCard;
            IsActive = isActive;
            Layer = layer;
            Effect = effect;
            EffectParameter = effectParameter;
            ExtraEffect = extraEffect;
            ExtraEffectParameter = extraEffectParameter;
            CurrentEffectParameter = currentEffectParameter;
            TempEffect = tempEffect;
        }

        /// <summary>
        /// Full explicit constructor: each argument is written to the matching property.
        /// </summary>
        public GameplayCardState(Vector3 position, Quaternion rotation, Quaternion mainElementsRotation, CardSuits suit, CardValues value, bool isStatic, bool isWildCard, bool isActive, int layer, bool isPlayable, bool isInDeck, CardEffects effect, int effectParameter, CardEffects extraEffect = CardEffects.Blank, int extraEffectParameter = 0, int currentEffectParameter = 0, CardTempEffects tempEffect = CardTempEffects.Blank)
        {
            Position = position;
            Rotation = rotation;
            MainElementsRotation = mainElementsRotation;
            Suit = suit;
            Value = value;
            IsStatic = isStatic;
            IsWildCard = isWildCard;
            IsActive = isActive;
            Layer = layer;
            IsPlayable = isPlayable;
            IsInDeck = isInDeck;
            Effect = effect;
            EffectParameter = effectParameter;
            ExtraEffect = extraEffect;
            ExtraEffectParameter = extraEffectParameter;
            CurrentEffectParameter = currentEffectParameter;
            TempEffect = tempEffect;
        }

        /// <summary>
        /// Captures a live card. When card.IsMove is set, the card's finish position and finish
        /// rotation are stored instead of its current local transform, and the main-elements
        /// rotation is stored as identity. Otherwise all three values come from the local
        /// transforms.
        /// </summary>
        public GameplayCardState(GameplayCard card)
        {
            if(card.IsMove)
            {
                Position = card.FinishPosition;
                Rotation = card.FinishRotation;
                MainElementsRotation = Quaternion.Euler(Vector3.zero);
            }

            else
            {
                Position = card.transform.localPosition;
                Rotation = card.transform.localRotation;
                MainElementsRotation = card.MainElementsObject.transform.localRotation;
            }

            Suit = card.Suit;
            Value = card.Value;
            IsStatic = card.IsStatic;
            IsWildCard = card.IsWildCard;
            IsActive = card.IsActive;
            Layer = card.Layer;
            IsPlayable = card.IsPlayable;
            IsInDeck = card.IsInDeck;
            
            // A card with no effect component is recorded as Blank with both counters at 0, so a
            // snapshot never holds a null effect.
            if(card.Effect != null)
            {
                Effect = card.Effect.Effect;
                EffectParameter = card.Effect.EffectParameter;
                CurrentEffectParameter = card.Effect.CurrentEffectParameter;
            }

            else
            {
                Effect = CardEffects.Blank;
                EffectParameter = 0;
                CurrentEffectParameter = 0;
            }

            if(card.ExtraEffect != null)
            {
                ExtraEffect = card.ExtraEffect.Effect;
                ExtraEffectParameter = card.ExtraEffect.EffectParameter;
            }

            else
            {
                ExtraEffect = CardEffects.Blank;
                ExtraEffectParameter = 0;
            }

            // Only the kind of the temporary effect is kept; it has no parameter.
            if(card.TempEffect != null)
            {
                TempEffect = card.TempEffect.Effect;
            }

            else
            {
                TempEffect = CardTempEffects.Blank;
            }
        }

        /// <summary>
        /// Captures a card but stores the given position and rotation instead of the card's
        /// transforms. The override rotation is used for both Rotation and MainElementsRotation.
        /// Every other field is read exactly as in the constructor above.
        /// </summary>
        public GameplayCardState(GameplayCard card, Vector3 overridePosition, Quaternion ovverideRotation)
        {
            Position = overridePosition;
            Rotation = ovverideRotation;
            MainElementsRotation = ovverideRotation;

            Suit = card.Suit;
            Value = card.Value;
            IsStatic = card.IsStatic;
            IsWildCard = card.IsWildCard;
            IsActive = card.IsActive;
            Layer = card.Layer;
            IsPlayable = card.IsPlayable;
            IsInDeck = card.IsInDeck;
            
            if(card.Effect != null)
            {
                Effect = card.Effect.Effect;
                EffectParameter = card.Effect.EffectParameter;
                CurrentEffectParameter = card.Effect.CurrentEffectParameter;
            }

            else
            {
                Effect = CardEffects.Blank;
                EffectParameter = 0;
                CurrentEffectParameter = 0;
            }

            if(card.ExtraEffect != null)
            {
                ExtraEffect = card.ExtraEffect.Effect;
                ExtraEffectParameter = card.ExtraEffect.EffectParameter;
            }

            else
            {
                ExtraEffect = CardEffects.Blank;
                ExtraEffectParameter = 0;
            }

            if(card.TempEffect != null)
            {
                TempEffect = card.TempEffect.Effect;
            }

            else
            {
                TempEffect = CardTempEffects.Blank;
            }
        }

        /// <summary>
        /// Copy constructor: copies every field one by one, so the new snapshot is independent of
        /// the source.
        /// </summary>
        public GameplayCardState(GameplayCardState card)
        {
            Position = card.Position;
            Rotation = card.Rotation;
            MainElementsRotation = card.MainElementsRotation;

            Suit = card.Suit;
            Value = card.Value;
            IsStatic = card.IsStatic;
            IsWildCard = card.IsWildCard;
            IsActive = card.IsActive;
            Layer = card.Layer;
            IsPlayable = card.IsPlayable;
            IsInDeck = card.IsInDeck;
            
            Effect = card.Effect;
            EffectParameter = card.EffectParameter;
            CurrentEffectParameter = card.CurrentEffectParameter;

            ExtraEffect = card.ExtraEffect;
            ExtraEffectParameter = card.ExtraEffectParameter;

            TempEffect = card.TempEffect;
        }
        #endregion
    }
}
