/*
 * Builds the whole Gameplay scene in one pass. It adds the camera, a canvas holding the
 * GameplayController, and a root "Cards" object, then fills the controller's fields by name
 * through Set. Buttons, sliders, skills and windows are wired as UnityActions to controller
 * methods, so the controller is created before any of them. The gameplay events named in
 * OnceEvents and RepeatableEvents are registered on the controller. TutorialStep entries built by
 * GameplayEventAction refer to those events by name and subscribe or unsubscribe methods through
 * the controller. Dialogs and the tutorial are added last.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static MelsaVo.Player.SceneKit;

namespace MelsaVo.Player
{
    /// <summary>The Gameplay scene: GameplayController with the card prefab, the field, deck, pile and wild deck places, the skills, the coins panel and the windows.</summary>
    public static class GameplayScene
    {
        /// <summary>
        /// The deck, the pile and the wild-deck pile all lie at y = -300, with the deck furthest
        /// left.
        /// </summary>
        public static readonly Vector3 DeckCardPosition = new Vector3(-450f, -300f, 0f);
        public static readonly Vector3 CollectedCardPosition = new Vector3(-250f, -300f, 0f);
        public static readonly Vector3 CollectedWildCardPosition = new Vector3(150f, -300f, 0f);
        /// <summary>
        /// The loop in Build creates this many pooled objects, named "Currency Moving Object 1" to
        /// "Currency Moving Object 12".
        /// </summary>
        public const int CurrencyMovingObjectCount = 12;

        /// <summary>The skills: id, the level where it emerges, its cooldown in collected cards.</summary>
        public static readonly (int id, int level, int cooldown)[] Skills = { (1, 1, 3), (2, 2, 5), (3, 4, 6), (4, 6, 8) };

        /// <summary>The events the code invokes by name; those that happen once a level are not repeatable.</summary>
        public static readonly string[] OnceEvents = { "Level Loaded", "Cards Handed Out", "Level Complete" };
        /// <summary>
        /// Build registers these with IsRepeatable set, while OnceEvents keep the default; the
        /// names used in GameplayEventAction, such as "Card Collected", have to appear in one of
        /// the two lists.
        /// </summary>
        public static readonly string[] RepeatableEvents =
        {
            "Start Combo", "End Combo", "Card Collected", "Wild Card Collected", "Resource Collected", "No Moves Available", "Destroy Card",
            "Remove Cards State From Buffer", "Skill 1 Achieved", "Skill 2 Achieved", "Skill 3 Achieved", "Skill 4 Achieved",
            "Temp Effect 1 Created", "Temp Effect 2 Created", "Temp Effect 3 Created", "Temp Effect 4 Created",
            "Temp Effect 1 Apply", "Temp Effect 2 Apply", "Temp Effect 3 Apply", "Temp Effect 4 Apply",
            "Temp Effect 1 Destroy", "Temp Effect 2 Destroy", "Temp Effect 3 Destroy", "Temp Effect 4 Destroy",
        };

        public static void Build()
        {
            MainCamera();
            GameObject canvas = Ui("Gameplay Canvas");
            canvas.Add<Canvas>();
            GameplayController controller = canvas.Add<GameplayController>();
            // "Cards" is a root object, not a child of the canvas; the currency moving objects are
            // placed under it.
            GameObject cards = Go("Cards");

            // The card prefab is built through Engine.BuildAsset from GameplayPrefabs.Card, and a
            // combo needs at least 3 cards.
            controller.Set("levelText", Text("Level Text", canvas)).Set("cardPrefab", Engine.BuildAsset(GameplayPrefabs.Card)).Set("cardsParentObject", cards)
                .Set("deckSize", new Vector3(60f, 0f, 0f)).Set("deckCardPosition", DeckCardPosition).Set("collectedCardPosition", CollectedCardPosition)
                .Set("wildDeckSize", new Vector3(192f, 0f, 0f)).Set("collectedWildCardPosition", CollectedWildCardPosition).Set("minimalComboSize", 3)
                .Set("levelsRedirectToMap", new List<int> { 41, 81, 121, 161 }); // a new world's first level is reached through the map
            GameObject counter = Ui("Cards Counter", canvas, false);
            controller.Set("cardsCounterObject", counter).Set("cardsCounterText", Text("Counter Text", counter));

            GameObject combo = Ui("Combo", canvas, false);
            controller.Set("comboObject", combo).Set("comboFilledImage", Image("Combo Fill", combo)).Set("comboMultiplierText", Text("Combo Multiplier", combo));
            // While the combo shows, its multiplier text follows the gameplay event "Card Collected" (a TutorialStep's events hand the controller's method to it).
            TutorialStep multiplier = combo.Add<TutorialStep>();
            // The enable and disable lists hold matching entries, so each subscription made when
            // the step is enabled is undone when it is disabled.
            multiplier.EnabledEvents.Add(GameplayEventAction("Card Collected", controller, nameof(GameplayController.ResetComboMultiplier), new UnityAction<object>(controller.AddActionToGameplayEvent)));
            multiplier.DisabledEvents.Add(GameplayEventAction("Card Collected", controller, nameof(GameplayController.ResetComboMultiplier), new UnityAction<object>(controller.RemoveActionFromGameplayEvent)));
            controller.Set("finishComboButtonObject", Text("Finish Combo", canvas, "Combo!", false).gameObject).Set("endComboMovingObject", Ui("End Combo", canvas, false));

            GameObject panel = Ui("Coins Panel", canvas);
            CurrencyPanel coins = panel.Add<CurrencyPanel>();
            // The coins panel text starts at "0" and has autoUpdate off.
            coins.Set("type", CurrencyTypes.Coins).Set("autoUpdate", false).Set("panelText", Text("Coins Text", panel, "0"));
            controller.CurrencyPanels.Add(coins);
            for (int i = 1; i <= CurrencyMovingObjectCount; i++)
            {
                controller.CurrencyMovingObjects.Add(CurrencyMovingObject(cards, i));
            }

            // Once-a-level events go into the controller's list first, followed by the repeatable
            // ones.
            foreach (string name in OnceEvents) controller.GameplayEvents.Add(new GameplayEvent { Name = name });
            foreach (string name in RepeatableEvents) controller.GameplayEvents.Add(new GameplayEvent { Name = name, IsRepeatable = true });

            GameObject blocker = Image("UI Blocker", canvas, false).gameObject;
            // Both blockers are Windows, named "Blocker" and "Effects Blocker".
            blocker.Add<Window>().Set("name", "Blocker");
            GameObject effectsBlocker = Image("UI Effects Blocker", canvas, false).gameObject;
            effectsBlocker.Add<Window>().Set("name", "Effects Blocker");
            controller.Set("uiBlockerObject", blocker).Set("uiEffectsBlockerObject", effectsBlocker);

            GameObject menu = Ui("Gameplay Menu", canvas);
            // Undo calls RemoveCardsStateFromBuffer, the same method that the Receive Undo
            // purchase calls.
            controller.Set("undoButtonState", StateButton("Undo", menu, new UnityAction(controller.RemoveCardsStateFromBuffer)));
            controller.Set("completeLevelButtonObject", Button("Complete Level", canvas, new UnityAction(controller.CompleteLevel)).gameObject);
            // The Complete Level button is switched off as soon as it is built.
            controller.CompleteLevelButtonObject.SetActive(false);
            // Pause and Store pass true; Resume in the pause window passes false to the same
            // EnablePauseWindow.
            Button("Pause", menu, new UnityAction<bool>(controller.EnablePauseWindow), true);
            Button("Store", menu, new UnityAction<bool>(controller.EnableStore), true);

            BuildSkills(canvas, controller);
            BuildWindows(canvas, controller, menu);

            // No pages are passed, so this scene's dialogs controller has no pages; closing a
            // dialog calls LoadLevel.
            DialogsController dialogs = DialogsView.Build(canvas);
            dialogs.ClosingDialogEvent.On(new UnityAction(controller.LoadLevel));
            BuildTutorial(canvas, controller);
        }

        /// <summary>The level's tutorial page: its first steps wait for the gameplay events "Cards Handed Out" and "Card Collected", handed the page's NextStep by their parameterized events.</summary>
        private static void BuildTutorial(GameObject canvas, GameplayController controller)
        {
            // The page has three step texts; only the first two are tied to gameplay events below.
            TutorialController tutorial = TutorialView.Build(canvas, 1, 0, "The cards are being dealt.", "Click a card one above or one below the top of the pile, or take one from the deck.", "Well done!");
            TutorialPage page = tutorial.Pages[0];
            string[] awaited = { "Cards Handed Out", "Card Collected" };
            // Step i waits for awaited[i]: step 0 for "Cards Handed Out" and step 1 for "Card
            // Collected".
            for (int i = 0; i < awaited.Length; i++)
            {
                page.PageSteps[i].EnabledEvents.Add(GameplayEventAction(awaited[i], page, nameof(TutorialPage.NextStep), new UnityAction<object>(controller.AddActionToGameplayEvent)));
                page.PageSteps[i].DisabledEvents.Add(GameplayEventAction(awaited[i], page, nameof(TutorialPage.NextStep), new UnityAction<object>(controller.RemoveActionFromGameplayEvent)));
            }
        }

        /// <summary>The parameters (the gameplay event's name, the method of the target's component) that the call hands a gameplay event.</summary>
        private static ParameterizedEvent GameplayEventAction(string eventName, Component target, string method, UnityAction<object> call)
        {
            // The first parameter names the gameplay event. The second describes the method: the
            // target's GameObject, the class name from GetType().Name, the method name and a void
            // delegate type.
            ParameterizedEvent parameterized = Data<ParameterizedEvent>();
            Parameter name = Data<Parameter>();
            name.ParameterName = eventName;
            Parameter action = Data<Parameter>();
            action.TargetObject = target.gameObject;
            action.ComponentName = target.GetType().Name;
            action.ParameterName = method;
            action.IsMethod = true;
            action.DelegateType = DelegatesTypes.Void;
            parameterized.Parameters.Add(name);
            parameterized.Parameters.Add(action);
            // When invoked, MainEvent runs the given controller call, either the add or the remove
            // method.
            parameterized.MainEvent.On(call);
            return parameterized;
        }

        private static CurrencyMovingObject CurrencyMovingObject(GameObject cards, int number)
        {
            GameObject go = Go("Currency Moving Object " + number, cards, false);
            CurrencyMovingObject moving = go.Add<CurrencyMovingObject>();
            // Each pooled object has a SpriteRenderer and an animator with Idle and a 0.25 s
            // Emergence state.
            moving.Set("mainSpriteRenderer", go.Add<SpriteRenderer>()).Set("animator", go.Animator(("Idle", 0f, Events()), ("Emergence", 0.25f, Events())));
            return moving;
        }

        /// <summary>The four skills: a click asks for one, its "Using" animation's event uses it; the destroy skill (2) asks the next clicked card.</summary>
        private static void BuildSkills(GameObject canvas, GameplayController controller)
        {
            GameObject parent = Ui("Skills", canvas);
            foreach (var (id, level, cooldown) in Skills)
            {
                // The x position is -300 + 120 × id, so skills 1 to 4 sit at -180, -60, 60 and
                // 180, all at y = 320.
                GameObject go = Image("Skill " + id, parent).gameObject.At(-300f + 120f * id, 320f);
                // The collider makes Program's ColliderOf hand clicks to the skill object itself.
                go.Add<BoxCollider2D>().size = new Vector2(80f, 80f);
                GameplaySkill skill = go.Add<GameplaySkill>();
                // Both Using states fire the "Using" event at their end, 0.5 s in.
                Animator animator = go.Animator(("Idle", 0f, Events()), ("Using", 0.5f, Events((0.5f, "Using"))), ("Using With Extra", 0.5f, Events((0.5f, "Using"))),
                    ("Emerging", 0.5f, Events()), ("Recovery", 0.5f, Events()));
                GameObject handler = Image("Cooldown Handler", go, false).gameObject;
                GameObject description = Ui("Description", go, false);
                Text("Text", description, "Skill " + id);
                skill.Set("id", id).Set("levelForEmerged", level).Set("baseCooldownTime", cooldown).Set("animator", animator).Set("mainSpriteRenderer", go.GetComponent<Image>())
                    .Set("cooldownTimeText", Text("Cooldown", go, "", false)).Set("cooldownTimeHandler", handler).Set("descriptionWindowObject", description);
                // Each id gets its own controller action; skill 4 passes 2 to RemoveRandomCards.
                // An id outside 1–4 would get no action, and the Skills table has none.
                switch (id)
                {
                    case 1: skill.UsingEvent.MainEvent.On(new UnityAction(controller.SetLastCardInDeckToAvailableCard)); break;
                    case 2: skill.UsingEvent.MainEvent.On(new UnityAction(controller.EnableDestroyEffect)); break;
                    case 3: skill.UsingEvent.MainEvent.On(new UnityAction(controller.ShuffleAllCards)); break;
                    case 4: skill.UsingEvent.MainEvent.On(new UnityAction<int>(controller.RemoveRandomCards), 2); break;
                }
                controller.Skills.Add(skill);
            }
            // A request to destroy a card calls DestroyCard on the same controller.
            controller.RequestDestroyCardEvent.On(new UnityAction(controller.DestroyCard));
            GameObject destroyEffect = Ui("Destroy Effect", canvas, false);
            Animator destroyAnimator = destroyEffect.Animator(("Show", 0.25f, Events()), ("Hide", 0.25f, Events()));
            // Adds an activation event for the effect object, with false, at 0.25 s of Hide, which
            // is the state's full length.
            destroyAnimator.AddActivation("Hide", 0.25f, destroyEffect, false);
            Text("Text", destroyEffect, "Choose a card to destroy");
            controller.Set("destroyEffectObject", destroyAnimator);
        }

        private static void BuildWindows(GameObject canvas, GameplayController controller, GameObject menu)
        {
            // Joker costs 50 coins and Undo 30; a confirmed purchase runs AddWildCardToWildDeck or
            // RemoveCardsStateFromBuffer.
            BuyItemWindow joker = BuyWindow(canvas, "Receive Joker", 50, new UnityAction(controller.AddWildCardToWildDeck));
            BuyItemWindow undo = BuyWindow(canvas, "Receive Undo", 30, new UnityAction(controller.RemoveCardsStateFromBuffer));
            Button("Buy Joker", menu, new UnityAction(joker.RequstReceiveItem));
            Button("Buy Undo", menu, new UnityAction(undo.RequstReceiveItem));
            controller.Set("receiveJokerWindow", joker).Set("receiveUndoWindow", undo);
            controller.Set("receiveAttemptWindow", Ui("Receive Attempt Window", canvas, false).Add<Window>().Set("name", "Receive Attempt"));

            Window pause = HidingWindow(canvas, "Pause Window", "Pause", controller);
            Text("Title", pause.gameObject, "Pause");
            // Shirts and suits 1 to 3 pass their number, and borders are added in the same order,
            // so list index i - 1 holds the border of button i.
            for (int i = 1; i <= 3; i++)
            {
                Button shirt = Button("Shirt " + i, pause.gameObject, new UnityAction<int>(controller.SelectShirt), i);
                controller.ShirtsBorderObjects.Add(Image("Border", shirt.gameObject, false).gameObject);
                Button suit = Button("Suit " + i, pause.gameObject, new UnityAction<int>(controller.SelectSuit), i);
                controller.SuitsBorderObjects.Add(Image("Border", suit.gameObject, false).gameObject);
            }
            Slider music = Slider("Music Slider", pause.gameObject);
            music.onValueChanged.On(new UnityAction<float>(controller.MusicSliderValueChanged));
            Slider sound = Slider("Sound Slider", pause.gameObject);
            sound.onValueChanged.On(new UnityAction<float>(controller.SoundSliderValueChanged));
            Toggle fullscreen = Toggle("Fullscreen Toggle", pause.gameObject);
            // The fullscreen toggle gets an extra Button whose click calls FullscreenValueChange;
            // the cursor toggle uses its own onValueChanged.
            fullscreen.gameObject.Add<Button>().onClick.On(new UnityAction(controller.FullscreenValueChange));
            Toggle cursor = Toggle("Cursor Toggle", pause.gameObject);
            cursor.onValueChanged.On(new UnityAction<bool>(controller.CursorToggleValueChange));
            controller.Set("pauseWindow", pause).Set("musicSlider", music).Set("soundSlider", sound).Set("fullscreenToggle", fullscreen).Set("cursorToggle", cursor);
            Button("Resume", pause.gameObject, new UnityAction<bool>(controller.EnablePauseWindow), false);
            // Restart in the pause window calls RequestRestart directly, with the pause window as
            // its argument.
            Button("Restart", pause.gameObject, new UnityAction<Window>(controller.RequestRestart), pause);
            // Two listeners run in order: SetCurrentEvent("Map"), then InvokeEvent("Hide"). Hide
            // plays the window's Hide animation, whose event at 0.25 s invokes the current event
            // "Map", which calls ToMap(false).
            Button("To Map", pause.gameObject, new UnityAction<string>(pause.SetCurrentEvent), "Map").onClick.On(new UnityAction<string>(pause.InvokeEvent), "Hide");

            Window finish = HidingWindow(canvas, "Finish Window", "Finish", controller);
            GameObject go = finish.gameObject;
            GameObject stars = Ui("Stars", go);
            // Stars 1 to 3 are added in order to StarsObjects.
            for (int i = 1; i <= 3; i++) controller.StarsObjects.Add(Image("Star " + i, stars, false).gameObject);
            GameObject earned = Ui("Earned", go);
            GameObject maxCombo = Ui("Max Combo", go);
            GameObject allMoney = Ui("All Money", go).At(0f, -100f);
            controller.Set("finishWindow", finish).Set("lifeObjectParent", Ui("Lifes", go, false)).Set("levelNotPassed", Text("Not Passed", go, "Level not passed", false).gameObject)
                .Set("earnedObject", earned).Set("maxComboObject", maxCombo).Set("allMoneyObject", allMoney).Set("posObject", new Vector2(0f, -50f))
                .Set("starsObjectsParent", stars).Set("headWindowText", Text("Head", go)).Set("maximumComboText", Text("Max Combo Text", maxCombo))
                .Set("earnedCurrencyText", Text("Earned Text", earned)).Set("timeText", Text("Time Text", go)).Set("allAmountCurrencyText", Text("All Money Text", allMoney));
            Button("Restart", go, new UnityAction<Window>(controller.RequestRestart), finish);
            Button("Next Level", go, new UnityAction(controller.NextLevel));
            // Unlike the pause window's To Map, this one calls ToMap(false) directly, without the
            // hiding animation.
            Button("To Map", go, new UnityAction<bool>(controller.ToMap), false);
        }

        /// <summary>A window whose "Hide" animation ends in the custom event chosen before it: "Restart" or "Map".</summary>
        private static Window HidingWindow(GameObject canvas, string objectName, string name, GameplayController controller)
        {
            GameObject go = Ui(objectName, canvas, false);
            Window window = go.Add<Window>();
            // The Hide state's single event at 0.25 s calls InvokeCurrentEvent, so whichever
            // custom event was chosen last runs when the window has finished hiding.
            window.Set("name", name).Set("animator", go.Animator(("Idle", 0f, Events()), ("Hide", 0.25f, Events((0.25f, "InvokeCurrentEvent")))));
            // "Hide" plays the window's own Hide state; "Restart" and "Map" call the controller
            // with false.
            window.CustomEvents.Add(Custom("Hide", new UnityAction<string>(window.PlayAnimation), "Hide"));
            window.CustomEvents.Add(Custom("Restart", new UnityAction<bool>(controller.Restart), false));
            window.CustomEvents.Add(Custom("Map", new UnityAction<bool>(controller.ToMap), false));
            return window;
        }

        private static CustomEvent Custom(string name, System.Delegate call, params object[] arguments)
        {
            CustomEvent custom = Data<CustomEvent>();
            custom.Name = name;
            // The fixed arguments are bound with the call, so each custom event runs its method
            // with the same values every time.
            custom.MainEvent.On(call, arguments);
            return custom;
        }

        private static BuyItemWindow BuyWindow(GameObject canvas, string name, int price, UnityAction purchase)
        {
            GameObject go = Ui(name + " Window", canvas, false);
            BuyItemWindow window = go.Add<BuyItemWindow>();
            // The price is a Currency of coins; the purchase action runs only through
            // PurchaseEvent.
            window.Set("name", name).Set("windowBodyText", Text("Question", go)).Set("price", new Currency(CurrencyTypes.Coins, price));
            window.PurchaseEvent.On(purchase);
            // Yes confirms the purchase through ConfirmReceiveItem, and No cancels it through
            // CancelReceiveItem.
            Button("Yes " + name, go, new UnityAction(window.ConfirmReceiveItem));
            Button("No " + name, go, new UnityAction(window.CancelReceiveItem));
            return window;
        }
    }
}
