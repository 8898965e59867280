using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using static MelsaVo.Player.SceneKit;

namespace MelsaVo.Tests
{
    /// <summary>The scene behaviours: through the scene that places them, else held on objects as a scene would hold them.</summary>
    public class BehaviourTests
    {
        [Fact]
        public void CoinsFlyToThePanelThatFollowsTheProfileAndATriggerComparesThem()
        {
            Play.StartWithProfile();
            int coins = Play.Profile.GetCurrency(CurrencyTypes.Coins).Quantity;
            GameObject hud = Ui("Hud", (Transform)null, false);
            GameObject panelObject = Ui("Coins Panel", hud).At(500, 300);
            CurrencyPanel panel = panelObject.Add<CurrencyPanel>().Set("type", CurrencyTypes.Coins).Set("initialPanelText", "x").Set("panelText", Text("Coins", panelObject));
            GameObject buy = Button("Buy", hud).gameObject;
            // The threshold is the starting balance plus 100, so GreaterOrEqual stays unmet until
            // the flying coin's 100 is added, and Buy starts hidden.
            CurrencyDependenceTrigger trigger = hud.Add<CurrencyDependenceTrigger>().Set("currencyType", CurrencyTypes.Coins).Set("value", coins + 100)
                .Set("booleanOperationType", BooleanOperationTypes.GreaterOrEqual);
            trigger.ConditionMet.On(new UnityAction<bool>(buy.SetActive), true);
            trigger.ConditionNotMet.On(new UnityAction<bool>(buy.SetActive), false);
            GameObject coinObject = Ui("Coin", hud);
            CurrencyMovingObject coin = coinObject.Add<CurrencyMovingObject>().Set("mainSpriteRenderer", coinObject.Add<SpriteRenderer>()).Set("currentCurrency", new Currency(CurrencyTypes.Coins, 100));
            hud.SetActive(true);
            // The test expects the initialPanelText "x" as a prefix before the count, so 250 coins
            // reads x250; a tenth of a second lets the panel and trigger take their first values.
            Assert.Contains("Coins: \"x" + coins + "\"", Play.Run("wait 0.1", "show"));
            Assert.False(Play.IsShown("Hud/Buy"));

            // The move lasts 0.5 s and its callback adds the coin's 100 to the profile; the later
            // "wait 1" covers the whole flight.
            coin.MoveTo(panel.transform.localPosition, 0.5f, Vector3.one * 0.5f, new Vector2(30, 30), () => Play.Profile.AddCurrency(coin.CurrentCurrency));
            // Starting the move is expected to play a one-shot sound, which show reports as last
            // CurrencyMovingType2.
            Assert.Contains(", last CurrencyMovingType2", Play.Run("show"));
            string screen = Play.Run("wait 1", "show");
            // After landing, the coin is hidden and within 0.1 of the panel, and the raised
            // balance now meets the trigger, so Buy shows.
            Assert.False(Play.IsShown("Hud/Coin"));
            Assert.True(Vector3.Distance(panel.transform.localPosition, coin.transform.localPosition) <= 0.1f);
            Assert.Contains("Coins: \"x" + (coins + 100) + "\"", screen);
            Assert.True(Play.IsShown("Hud/Buy"));
        }

        [Fact]
        public void ScrollingMovesTheContentAndWhatFollowsIt()
        {
            Play.StartWithProfile();
            Play.Run("click Play", "wait 3");
            // The parallax is tied to the Worlds x between -2000 and 2000 with a 400 maximum;
            // after one page turn it is expected at x 300.
            TransformDependence parallax = Ui("Parallax", Play.Find("Map View")).Add<TransformDependence>().Set("type", DependenceTypes.X)
                .Set("maximumValue", new Vector3(400, 0, 0)).Set("targetTransformDependence", Play.Find("Worlds").transform)
                .Set("minimumDependenceValue", new Vector3(-2000, 0, 0)).Set("maximumDependenceValue", new Vector3(2000, 0, 0));
            Assert.Contains("World Name: \"Sunny Coast\"", Play.Run("click Next World", "wait 1", "show"));
            Assert.Equal(new Vector3(300, 0, 0), parallax.transform.localPosition);

            // The view is 600 tall and the content 2600, leaving 2000 of vertical travel, and the
            // marker maps the scroll position onto -250..250.
            GameObject view = Ui("Levels View", (Transform)null, false);
            ((RectTransform)view.transform).sizeDelta = new Vector2(400, 600);
            ScrollRect scrollRect = view.Add<ScrollRect>();
            scrollRect.horizontal = false;
            scrollRect.content = (RectTransform)Ui("Levels", view).transform;
            scrollRect.content.sizeDelta = new Vector2(400, 2600);
            Scroll scroll = view.Add<Scroll>().Set("scrollRect", scrollRect);
            ScrollDependence marker = Ui("Marker", view).Add<ScrollDependence>().Set("scrollRect", scrollRect).Set("minimumValue", new Vector3(0, -250, 0)).Set("maximumValue", new Vector3(0, 250, 0));
            view.SetActive(true);
            scroll.ScrollTo((RectTransform)Ui("Level 30", scrollRect.content).At(0, 975).transform);
            // UpdateDependence is called by hand with a zero value; after scrolling to Level 30 at
            // y 975 the marker is expected at 125.
            marker.UpdateDependence(Vector2.zero);
            Assert.Equal(125f, marker.transform.localPosition.y, 3);

            scrollRect.horizontal = true;
            scrollRect.vertical = false;
            // The content is now 2400 wide against the 400 view, and a scrollbar value of 1 is
            // expected to put its x at -1000.
            scrollRect.content.sizeDelta = new Vector2(2400, 2600);
            scroll.OnScrollbarValueChanged(1f);
            Assert.Equal(-1000f, scrollRect.content.localPosition.x, 3);
        }

        [Fact]
        public void TwoPagesTurnBackAndForth()
        {
            Play.Start();
            GameObject view = Ui("Pages View");
            ScrollRect scrollRect = view.Add<ScrollRect>();
            scrollRect.content = (RectTransform)Ui("Pages", view).transform;
            // A maxStepCount of 1 allows a single 400 step, so next, previous, next ends on step 1
            // with the previous button not disabled.
            ScrollRectMover mover = view.Add<ScrollRectMover>().Set("scrollRect", scrollRect).Set("stepSize", new Vector3(400, 0, 0)).Set("maxStepCount", 1);
            mover.Set("nextPage", StateButton("Next", view, new UnityAction(mover.ScrollToNextItem)));
            mover.Set("previousPage", StateButton("Previous", view, new UnityAction(mover.ScrollToPreviousItem)));
            Play.Run("click Pages View/Next", "click Pages View/Previous", "click Pages View/Next");
            Assert.Equal(1, mover.CurrentStep);
            Assert.False(mover.PreviousPage.OnDisabled);
        }

        [Fact]
        public void BarsRulersAndLayoutsPlaceTheirObjects()
        {
            Play.Start();
            GameObject bar = Ui("Progress Bar");
            // Half of the 0..300 width gives 150 and half of the 0..150 position gives 75; the
            // four-second wait gives the bar time to reach that target.
            FilledSizeBar fill = bar.Add<FilledSizeBar>().Set("rectTransform", (RectTransform)Ui("Fill", bar).transform).Set("minimumSize", new Vector2(0, 20))
                .Set("maximumSize", new Vector2(300, 20)).Set("maximumPosition", new Vector3(150, 0, 0));
            fill.SetToValue(0.5f);
            Play.Run("wait 4");
            Assert.Equal(new Vector2(150, 20), fill.RectTransform.sizeDelta);
            Assert.Equal(new Vector3(75, 0, 0), fill.RectTransform.localPosition);

            GameObject marker = Ui("Marker", bar), star = Image("Star", bar, false).gameObject;
            // A quarter of the way from 0 to 200 puts the marker at 50, while the Show ruler keeps
            // the star hidden until progress reaches its 0.5 response value.
            ProgressRuler move = Data<ProgressRuler>(), show = Data<ProgressRuler>();
            move.InfluenceObjects.Add(marker);
            move.StartPositions.Add(Vector3.zero);
            move.FinishPositions.Add(new Vector3(200, 0, 0));
            show.Type = ProgressTypes.Show;
            show.ResponseValues = 0.5f;
            show.InfluenceObjects.Add(star);
            move.Initalize(0.25f);
            show.Initalize(0.25f);
            Assert.Equal(new Vector3(50, 0, 0), marker.transform.localPosition);
            Assert.False(Play.IsShown("Progress Bar/Star"));
            show.Initalize(0.5f);
            Assert.True(Play.IsShown("Progress Bar/Star"));

            // With isLoccal set, SetPositionY changes only the local y, so x stays at 10.
            Impact impact = Ui("Cursor", bar).At(10, 10).Add<Impact>().Set("isLoccal", true);
            impact.SetPositionY(40);
            Assert.Equal(new Vector3(10, 40, 0), impact.transform.localPosition);

            GameObject levels = Ui("Levels", (Transform)null, false);
            // Level i sits at startPosition + step * (i - 1), so Level 3 is at -200 + 2 * 100 = 0
            // and 0 + 2 * 50 = 100.
            MapLevelsSpaceMaker maker = levels.Add<MapLevelsSpaceMaker>().Set("startPosition", new Vector3(-200, 0, 0)).Set("step", new Vector3(100, 50, 0));
            for (int i = 1; i <= 3; i++) ((List<GameObject>)maker.Get("levelsObjects")).Add(Ui("Level " + i, levels));
            levels.SetActive(true);
            Assert.Equal(new Vector3(0, 100, 0), Play.Find("Levels/Level 3").transform.localPosition);
        }

        [Fact]
        public void TheKingStampCardShowsTheKing()
        {
            Play.Start();
            GameObject card = Go("King Stamp Card", (Transform)null, false);
            GameplayCardEffect effect = card.Add<GameplayCardEffect>().Set("cardEffectParameterBackText", Text("Back Parameter", card)).Set("cardEffectParameterFrontText", Text("Front Parameter", card));
            card.Add<KingCheck>().Set("kingObj", Go("King", card)).Set("qeenObj", Go("Queen", card)).Set("jaletObj", Go("Jack", card)).Set("kingCardEffect", effect);
            card.SetActive(true);
            // For the KingStamp effect with value 5, KingCheck is expected to show only the King
            // object after a frame.
            effect.Initialize(CardEffects.KingStamp, 5, null);
            Play.Run("wait 0.1");
            Assert.False(Play.IsShown("King Stamp Card/Jack") || Play.IsShown("King Stamp Card/Queen"));
            Assert.True(Play.IsShown("King Stamp Card/King"));
        }

        [Fact]
        public void JsonUtilityRunsTheSerializationHooksAndWritesAnAffect()
        {
            Play.Start();
            // Output is captured because the stub's Debug writes exceptions to the console;
            // finally restores it so a failure here does not leave later tests writing into this
            // buffer.
            TextWriter console = Console.Out;
            StringWriter log = new StringWriter();
            Console.SetOut(log);
            try
            {
                Go("Workshop").Add<WorkshopController>();
                Play.Run("wait 0.1");
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.DoesNotContain("Exception", log.ToString());

            // System.TimeSpan is spelled out because an unqualified TimeSpan is looked up in the
            // MelsaVo namespaces before the using directives; the round trip writes 00:30:00 as
            // text and reads 01:30:00 back as 90 minutes.
            Game.Instance.RecoveryLifeTime = System.TimeSpan.FromMinutes(30);
            Assert.Contains("\"timeSpanString\":\"00:30:00\"", JsonUtility.ToJson(Game.Instance.RecoveryLifeTime));
            Assert.Equal(System.TimeSpan.FromMinutes(90), (System.TimeSpan)JsonUtility.FromJson<TimeSpan>("{\"timeSpanString\":\"01:30:00\"}"));
        }
    }
}
