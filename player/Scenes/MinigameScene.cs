/*
 * Builds the Minigame scene. For each of MinigameCount minigames it loads a blurred background and
 * two margin sprites from Resources and records label positions and trigger data from Differences.
 * It then builds the left and right pictures, each with DifferenceCount labels and clickable
 * areas, followed by a coins panel, the hint button with its flying effect and star burst, the
 * finish sequence and a Back button. Every part goes to MinigameController, whose lists are
 * indexed by minigame or by difference.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static MelsaVo.Player.SceneKit;

namespace MelsaVo.Player
{
    /// <summary>The Minigame scene: find the differences between two pictures, the one Game.CurrentBackSelect names.</summary>
    public static class MinigameScene
    {
        public const int MinigameCount = 3;
        public const int DifferenceCount = 5;
        public const int CoinsForDifference = 10;
        public const float HintReloadSeconds = 5f;

        /// <summary>Each minigame's differences, in the picture's coordinates: (x, y) of the label, the clickable area's size.</summary>
        public static readonly Vector2[][] Differences =
        {
            new[] { new Vector2(-120, 150), new Vector2(80, 90), new Vector2(-60, -40), new Vector2(140, -110), new Vector2(0, -200) },
            new[] { new Vector2(-150, -150), new Vector2(-40, 60), new Vector2(100, 180), new Vector2(150, -20), new Vector2(20, -120) },
            new[] { new Vector2(60, 200), new Vector2(-130, 20), new Vector2(110, 40), new Vector2(-20, -90), new Vector2(-150, -190) },
        };

        /// <summary>
        /// Every clickable area is 60 × 60, stored as the third vector of each trigger entry.
        /// </summary>
        public static readonly Vector2 DifferenceSize = new Vector2(60, 60);

        public static void Build()
        {
            MainCamera();
            GameObject canvas = Ui("Minigame Canvas");
            canvas.Add<Canvas>();
            MinigameController controller = canvas.Add<MinigameController>();
            controller.Set("applyBackground", true).Set("background", Image("Background", canvas))
                .Set("leftMarginImagesSource", Image("Left Margin", canvas)).Set("rightMarginImagesSource", Image("Right Margin", canvas));
            for (int m = 1; m <= MinigameCount; m++)
            {
                // Resource paths follow the minigame number, for example Minigames/Minigame 2
                // Left, and Resources.Load returns null when no sprite has that path. The three
                // lists keep minigame order, with index 0 for minigame 1.
                controller.BackgroundsBlur.Add(Resources.Load<Sprite>("Minigames/Minigame " + m + " Blur"));
                controller.LeftMarginImages.Add(Resources.Load<Sprite>("Minigames/Minigame " + m + " Left"));
                controller.RightMarginImages.Add(Resources.Load<Sprite>("Minigames/Minigame " + m + " Right"));
                ItemVector2Part labels = new ItemVector2Part();
                PolygonCollider2DTrigger triggers = Data<PolygonCollider2DTrigger>();
                // Row m − 1 of Differences belongs to minigame m. Each row must hold
                // DifferenceCount entries, because Picture makes that many labels and areas.
                foreach (Vector2 at in Differences[m - 1])
                {
                    labels.Vector2s.Add(at);
                    // A trigger's rotation (x, z), position and size, as CopyTriggerAreasPositions records them.
                    triggers.PointsTrigger.Add(new ItemVector2Part { Vector2s = { Vector2.zero, at, DifferenceSize } });
                }
                // One entry is added per minigame, so TriggerAreasPositions and
                // PointsTriggerPolygon stay index-aligned with the sprite lists.
                controller.TriggerAreasPositions.Add(labels);
                controller.PointsTriggerPolygon.Add(triggers);
            }

            // The pictures sit at x = −400 and 400, each 500 wide, so their inner edges are at
            // −150 and 150 with 300 units between them.
            GameObject left = Picture("Left Picture", canvas, -400, controller.LeftLabelImages, controller.LeftLabelTriggers);
            Picture("Right Picture", canvas, 400, controller.RightLabelImages, controller.RightLabelTriggers);
            controller.Set("numberTriggers", DifferenceCount).Set("labelAnimeSpeed", 1000f);
            controller.Set("counterNumberOfDiffFound", Text("Found Counter", canvas));

            CurrencyPanel coins = Ui("Coins Panel", canvas).At(0, 330).Add<CurrencyPanel>();
            // autoUpdate is turned off, which leaves the panel's text to the controller that
            // receives the panel next.
            coins.Set("type", CurrencyTypes.Coins).Set("autoUpdate", false).Set("panelText", Text("Coins", coins.gameObject, "0"));
            // numberCoins is 10 per difference, the same amount the burst prefab shows as +10.
            controller.Set("currencyPanel", coins).Set("useCoins", true).Set("numberCoins", CoinsForDifference);
            controller.coinsPrefab = Engine.BuildAsset(CoinsPrefab);

            // The hint's effect and star burst are children of the left picture.
            BuildHint(canvas, left, controller);

            GameObject fanfare = Ui("Fanfare", canvas, false);
            Text("Message", fanfare, "All differences found!");
            controller.Set("fanfarObject", fanfare);
            SequentialEvents finish = Go("Finish Events", canvas).Add<SequentialEvents>();
            // Each item pairs a wait with one call: the fanfare item waits 2 s, then
            // ToExtras(true) follows with 0 s.
            finish.Events.Add(Item(2f, new UnityAction<bool>(fanfare.SetActive), true));
            finish.Events.Add(Item(0f, new UnityAction<bool>(controller.ToExtras), true));
            controller.Set("sequentialEvents", finish);

            // Back uses the same ToExtras(true) call that ends the finish sequence.
            Button("Back", canvas, new UnityAction<bool>(controller.ToExtras), true);
        }

        /// <summary>A picture with its labels (filled when found) and the clickable areas that MinigameController lays out.</summary>
        private static GameObject Picture(string name, GameObject canvas, float x, List<Image> labels, List<RectTransform> triggers)
        {
            GameObject picture = Ui(name, canvas).At(x, 0);
            ((RectTransform)picture.transform).sizeDelta = new Vector2(500, 500);
            // Label i and area i are added in the same step. Index i in the label list, index i in
            // the trigger list, and the area's ClickableLabel.Index therefore all name the same
            // difference.
            for (int i = 0; i < DifferenceCount; i++)
            {
                Image label = Image("Label " + (i + 1), picture);
                label.fillAmount = 0f;
                labels.Add(label);
                GameObject area = Ui("Difference " + (i + 1), picture);
                area.Add<BoxCollider2D>();
                area.Add<ClickableLabel>().Index = i;
                triggers.Add((RectTransform)area.transform);
            }
            return picture;
        }

        /// <summary>The hint button, its reload text and the effect that flies from it to a difference not yet found.</summary>
        private static void BuildHint(GameObject canvas, GameObject picture, MinigameController controller)
        {
            ButtonState hint = StateButton("Hint", canvas, new UnityAction(controller.UseHint));
            hint.gameObject.At(0, -350);
            controller.Set("hintButton", hint).Set("hintButtonImage", hint.GetComponent<Image>())
                .Set("timeRemainingText", Text("Hint Text", hint.gameObject, "Hint"))
                .Set("speedHintFocuEffect", 1f).Set("timeAwaitedInSec", HintReloadSeconds).Set("hintColorButtonImageForFocus", new Color(1f, 0.9f, 0.3f));

            GameObject stars = Image("Stars Explosion", picture, false).gameObject;
            Animator explosion = stars.Animator(("Explode", 1f, Events()));
            // The star burst starts hidden, plays Explode for 1 s, and is turned off again at the
            // end.
            explosion.AddActivation("Explode", 1f, stars, false);
            controller.Set("starsExplosion", (RectTransform)stars.transform);

            MovingObject effect = Image("Hint Effect", picture, false).gameObject.Add<MovingObject>();
            // The start point (400, −350) is in the left picture's space. With the picture at x =
            // −400, that is canvas point (0, −350), where the hint button sits.
            effect.Set("defaultStartPosition", new Vector3(400, -350, 0)).Set("defaultTime", 1f);
            // When the effect arrives, its three listeners run in the order added: show the stars,
            // play Explode, then ReloadHint.
            effect.DefaultFinishMoveEvent.On(new UnityAction<bool>(stars.SetActive), true);
            effect.DefaultFinishMoveEvent.On(new UnityAction<string>(explosion.Play), "Explode");
            effect.DefaultFinishMoveEvent.On(new UnityAction(controller.ReloadHint));
            controller.Set("movingHintEffect", effect);
        }

        /// <summary>The coins that burst where a difference is found, then fade.</summary>
        private static GameObject CoinsPrefab()
        {
            GameObject coins = Ui("Coins Burst");
            coins.Add<Canvas>();
            Text("Amount", coins, "+" + CoinsForDifference);
            // The burst shows +10 for 1 s, then the activation turns the object off.
            coins.Animator(("Burst", 1f, Events())).AddActivation("Burst", 1f, coins, false);
            return coins;
        }

        private static SequentialEventsItem Item(float waitForSeconds, Delegate call, params object[] arguments)
        {
            // Builds one sequence step as data: the wait in seconds and a listener bound to the
            // given arguments.
            SequentialEventsItem item = Data<SequentialEventsItem>();
            item.WaitForSeconds = waitForSeconds;
            item.Events.On(call, arguments);
            return item;
        }
    }
}
