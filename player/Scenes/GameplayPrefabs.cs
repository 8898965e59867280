using TMPro;
using UnityEngine;
using static MelsaVo.Player.SceneKit;

namespace MelsaVo.Player
{
    /// <summary>The Gameplay scene's prefabs: the card, and the card effects and temp effect that GameplayCard loads from Resources.</summary>
    public static class GameplayPrefabs
    {
        /// <summary>The card's collider, a little smaller than its art (Constants.CardSize), so that cards side by side do not touch.</summary>
        public static readonly Vector2 CardColliderSize = new Vector2(100f, 150f);

        public static void Register()
        {
            for (int i = 1; i <= 13; i++)
            {
                CardEffects effect = (CardEffects)i;
                Engine.RegisterPrefab("Prefabs/Card Effects/Card Effect " + i, () => Effect(effect));
            }
            Engine.RegisterPrefab("Prefabs/Card Temp Effects/Card Temp Effect", TempEffect);
        }

        /// <summary>The card: its face and back, the effects' place, borders and arrow, a Rigidbody2D and, on a child, the trigger collider tagged "Card".</summary>
        public static GameObject Card()
        {
            GameObject go = Go("Card");
            GameplayCard card = go.Add<GameplayCard>();
            GameObject main = Go("Main Elements", go);
            SpriteRenderer face = Go("Suit And Value", main).Add<SpriteRenderer>();
            SpriteRenderer shirt = Go("Shirt", main).Add<SpriteRenderer>();
            GameObject effects = Go("Effects", main);
            TMP_Text layerBack = Go("Layer Back", main, false).Add<TextMeshPro>();
            TMP_Text layerFront = Go("Layer Front", main, false).Add<TextMeshPro>();
            GameObject shadow = Go("Shadow", go);
            shadow.Add<SpriteRenderer>();

            // The card's animations; the turns show the face (y = 0) or the back (y = 180) through their events, the disappearances end in Destroy.
            Animator animator = go.Animator(("Idle", 0f, Events()), ("Enable", 0.25f, Events()), ("Disable", 0.25f, Events()), ("Rotate", 0.35f, Events()),
                ("Drag", 0.3f, Events()), ("Destroy", 1.5f, Events()), ("Effective Blink", 0.5f, Events()),
                ("Effective Emergence Active", 0.5f, Events()), ("Effective Emergence Deactive", 0.5f, Events()),
                ("Effective Disappearance Active", 0.5f, Events((0.5f, "Destroy"))), ("Effective Disappearance Deactivate", 0.5f, Events((0.5f, "Destroy"))),
                ("InVisible", 0.1f, Events((0.1f, "Destroy"))));
            animator.AddEvent("Enable", 0.125f, "SetRotationByY", 0f);
            animator.AddEvent("Disable", 0.125f, "SetRotationByY", 180f);

            GameObject collider = Go("Collider", go);
            collider.tag = "Card";
            collider.Add<BoxCollider2D>().size = CardColliderSize;
            collider.Add<GameplayCardColliderEvents>().Card = card;

            card.Set("mainElementsObject", main).Set("cardSuitAndValueSpriteRenderer", face).Set("cardShirtSpriteRenderer", shirt)
                .Set("cardShadowObject", shadow).Set("cardSelectionBorderObject", Go("Selection Border", go, false))
                .Set("cardExtraSelectionBorderObject", Go("Extra Selection Border", go, false)).Set("rigibody", go.Add<Rigidbody2D>())
                .Set("effectsParentObject", effects).Set("layerBackText", layerBack).Set("layerFrontText", layerFront)
                .Set("animator", animator).Set("arrowObject", Go("Arrow", go, false));
            return go;
        }

        /// <summary>A card effect: its picture on the back and the face, its counter where the effect counts, and the animation whose events apply it and end it.</summary>
        private static GameObject Effect(CardEffects effect)
        {
            GameObject go = Go("Card Effect " + (int)effect);
            GameplayCardEffect cardEffect = go.Add<GameplayCardEffect>();
            bool counts = effect == CardEffects.KingStamp || effect == CardEffects.RedStamp || effect == CardEffects.BlackStamp
                || effect == CardEffects.KingChain || effect == CardEffects.AddingCard || effect == CardEffects.RemovingCard;
            GameObject back = Go("Back", go);
            GameObject front = Go("Front", go);
            cardEffect.Set("effect", effect).Set("cardEffectSpriteRendererBack", back.Add<SpriteRenderer>()).Set("cardEffectSpriteRendererFront", front.Add<SpriteRenderer>())
                .Set("cardEffectParameterBackText", Go("Back Counter", back, counts).Add<TextMeshPro>())
                .Set("cardEffectParameterFrontText", Go("Front Counter", front, counts).Add<TextMeshPro>());
            if (effect == CardEffects.KingStamp)
            {
                foreach (string image in new[] { "Jack 1", "Jack 2", "Queen 1", "Queen 2", "King 1", "King 2" })
                {
                    cardEffect.ExtraImagesObjects.Add(Go(image, front));
                }
            }
            // The two sides' animators play "Card Effect Apply", whose events call Apply, then Destroy, on the effect.
            (string, float, (float, string)[])[] states = { ("Idle", 0f, Events()), ("Card Effect Apply", 0.5f, Events((0.25f, "Apply"), (0.5f, "Destroy"))) };
            cardEffect.Set("backAnimator", go.Animator(states)).Set("frontAnimator", go.Animator(states));
            return go;
        }

        private static GameObject TempEffect()
        {
            GameObject go = Go("Card Temp Effect");
            go.Add<GameplayCardTempEffect>().Set("cardEffectSpriteRendererBack", Go("Back", go).Add<SpriteRenderer>())
                .Set("cardEffectSpriteRendererFront", Go("Front", go).Add<SpriteRenderer>());
            return go;
        }
    }
}
