/*
 * Builds the Map scene on one canvas that carries MapController, CurrentWorld and Map. A
 * horizontal ScrollRect, one world wide, holds WorldCount worlds side by side, each with
 * GroupsInWorld level-group buttons. A ScrollRectMover steps the content one world width at a
 * time, and a small Map Center collider in the view fires each world's trigger, so CurrentWorld
 * follows the world in view. After the menu, windows, tutorial, dialogs and comics are built,
 * every world except the last gets a gate to the next one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static MelsaVo.Player.SceneKit;

namespace MelsaVo.Player
{
    /// <summary>The Map scene: the worlds and their level groups on a scrolled map, the continue button, the dialogs and the map's tutorial page.</summary>
    public static class MapScene
    {
        /// <summary>
        /// These three constants set the layout: the content is WorldWidth × WorldCount = 5000
        /// wide, and the mover's steps run from 0 to WorldCount − 1.
        /// </summary>
        public const int WorldCount = 5;
        public const int GroupsInWorld = 8;
        public const float WorldWidth = 1000f;

        public static void Build()
        {
            MainCamera();
            GameObject canvas = Ui("Map Canvas");
            canvas.Add<Canvas>();
            MapController controller = canvas.Add<MapController>();
            CurrentWorld current = canvas.Add<CurrentWorld>();
            Map map = canvas.Add<Map>();

            GameObject view = Ui("Map View", canvas);
            ((RectTransform)view.transform).sizeDelta = new Vector2(WorldWidth, 600);
            // The view is one world wide, so one world is visible at a time; only horizontal
            // scrolling stays on.
            ScrollRect scroll = view.Add<ScrollRect>();
            scroll.vertical = false;
            GameObject content = Ui("Worlds", view);
            ((RectTransform)content.transform).sizeDelta = new Vector2(WorldWidth * WorldCount, 600);
            scroll.content = (RectTransform)content.transform;
            // Map Center is the collider each world's ScrollRectMoverTrigger looks for by name.
            // Unity only reports 2D trigger contacts when one of the two bodies has a Rigidbody2D,
            // and the worlds have none.
            GameObject center = Ui("Map Center", view);
            center.Add<BoxCollider2D>().size = new Vector2(10, 10);
            center.Add<Rigidbody2D>();

            for (int w = 1; w <= WorldCount; w++)
            {
                map.world.Add(World(content, w, controller, current, map));
            }

            ScrollRectMover mover = view.Add<ScrollRectMover>();
            // With these values, basePosition = 1000 × (5 − 1) / 2 = 2000, the step is 1000, and
            // steps run from 0 to 4, starting at 0.
            mover.Set("scrollRect", scroll).Set("basePosition", new Vector3(WorldWidth * (WorldCount - 1) / 2f, 0, 0)).Set("stepSize", new Vector3(WorldWidth, 0, 0))
                .Set("minStepCount", 0).Set("maxStepCount", WorldCount - 1).Set("currentStep", 0);
            mover.Set("nextPage", StateButton("Next World", canvas, new UnityAction(mover.ScrollToNextItem)));
            mover.Set("previousPage", StateButton("Previous World", canvas, new UnityAction(mover.ScrollToPreviousItem)));
            // The content starts at x = 2000, the mover's base position. World 1 sits at −2000
            // inside the content, so it lands at the view's centre, which matches current.world =
            // 1 below.
            content.transform.localPosition = new Vector3(WorldWidth * (WorldCount - 1) / 2f, 0, 0);
            controller.Set("scrollRectMover", mover);

            GameObject header = Ui("World Header", canvas);
            current.worldName = Text("World Name", header);
            current.starsText = Text("World Stars", header);
            current.background = Image("World Background", canvas);
            current.scrollbar = Ui("World Scrollbar", canvas).Add<Scrollbar>();
            current.world = 1;
            // One null sprite slot is added per world, so the list can be indexed by world.
            for (int w = 1; w <= WorldCount; w++) current.sprites.Add(null);

            GameObject menu = Ui("Map Menu", canvas);
            controller.Set("continueButton", Button("Continue", menu, new UnityAction(controller.OnClickContinue)).gameObject);
            Button("Options", menu, new UnityAction<bool>(controller.EnableOptionsWindow), true);
            Button("Store", menu, new UnityAction<bool>(controller.EnableItems), true);
            Button("Back To Title", menu, new UnityAction<string>(controller.LoadScene), MelsaVo.Scenes.Title);
            Button("Cheat Coins", menu, new UnityAction(controller.AddCurrencyCheats));
            Button("Cheat Pass Level", menu, new UnityAction(controller.PassLastLevelCheats));
            // The profile's coins, that the panel follows (autoUpdate as by default).
            GameObject coins = Ui("Coins Panel", menu);
            coins.Add<CurrencyPanel>().Set("type", CurrencyTypes.Coins).Set("panelText", Text("Coins Text", coins, "0"));

            GameObject lcWindow = Ui("Level Window", canvas, false);
            controller.lcWindow = lcWindow;
            controller.header = Text("Header", lcWindow);
            GameObject lockWindow = Ui("Locked Level Window", canvas, false);
            Text("Message", lockWindow, "This level is locked");
            controller.Set("lockLevelWindow", lockWindow.Add<Window>().Set("name", "Locked Level"));
            // The lock window's close button calls its own Window.SetActive(false).
            Button("Close Locked", lockWindow, new UnityAction<bool>(lockWindow.GetComponent<Window>().SetActive), false);
            Image blocker = Image("Blocker", canvas, false);
            blocker.gameObject.Add<Window>().Set("name", "Blocker");
            controller.Set("blocker", blocker);
            GameObject minigames = Ui("Minigames Select", canvas, false);
            MinigamesView.Build(minigames);
            controller.minigame = minigames;

            TutorialController tutorial = TutorialView.Build(canvas, 1, 1, "Welcome to the map! Choose a level to play.", "Stars show how well you played it.");
            // Dialogs 2 to 5 are the ones the gates link to, since the gate in world n uses dialog
            // n + 1. Dialog 1 has two steps and the Available state; the others have one step and
            // the Open state.
            DialogsController dialogs = DialogsView.Build(canvas, (1, 1, LevelStates.Available, new[] { "dialog_1_step_1", "dialog_1_step_2" }),
                (2, 0, LevelStates.Open, new[] { "dialog_2_step_1" }), (3, 0, LevelStates.Open, new[] { "dialog_3_step_1" }),
                (4, 0, LevelStates.Open, new[] { "dialog_4_step_1" }), (5, 0, LevelStates.Open, new[] { "dialog_5_step_1" }));
            // After a dialog closes, the controller checks for an available tutorial.
            dialogs.ClosingDialogEvent.On(new UnityAction(controller.CheckAvailableTutorial));
            ComicsView.Build(canvas, true);
            // Every world is passed here, and OpenWorld itself skips the last one.
            foreach (MapWorld world in map.world)
            {
                OpenWorld(world, dialogs);
            }
        }

        private static MapWorld World(GameObject content, int id, MapController controller, CurrentWorld current, Map map)
        {
            // The x position is 1000 × (id − 1) − 2000, so world 1 is at −2000, world 3 at 0 and
            // world 5 at 2000, centred on the content.
            GameObject go = Ui("World " + id, content).At(WorldWidth * (id - 1) - WorldWidth * (WorldCount - 1) / 2f, 0);
            ((RectTransform)go.transform).sizeDelta = new Vector2(WorldWidth, 600);
            // The collider is 980 wide, which leaves 20 units between neighbouring worlds'
            // colliders.
            go.Add<BoxCollider2D>().size = new Vector2(WorldWidth - 20, 600);
            ScrollRectMoverTrigger trigger = go.Add<ScrollRectMoverTrigger>();
            trigger.OnTriggerEnterColliderName = "Map Center";
            // When Map Center enters this world's collider, CurrentWorld.SetWorld receives this
            // world's id.
            trigger.OnTriggerEnterEvent.On(new UnityAction<int>(current.SetWorld), id);
            MapWorld world = go.Add<MapWorld>();
            world.map = map;
            world.id = id;
            for (int i = 1; i <= GroupsInWorld; i++)
            {
                MapLevelGroup group = LevelGroup(go, i, controller);
                world.levelGroups.Add(group);
                // Groups also go into the controller's flat list, world by world, so group g of
                // world w sits at index (w − 1) × 8 + (g − 1); world 2, group 3 is index 10.
                controller.MapLevelGroups.Add(group);
            }
            return world;
        }

        private static MapLevelGroup LevelGroup(GameObject world, int id, MapController controller)
        {
            // The x position is −400 + 110 × (id − 1): group 1 at −400 and group 8 at 370, inside
            // the world's ±500. Ids restart at 1 in each world, and a click hands this group to
            // EnableLCWindow.
            GameObject go = Ui("Level " + id, world).At(-400 + 110 * (id - 1), 0);
            MapLevelGroup group = go.Add<MapLevelGroup>();
            group.Id = id;
            group.rectTransform = (RectTransform)go.transform;
            Button button = go.Add<Button>();
            button.onClick.On(new UnityAction<MapLevelGroup>(controller.EnableLCWindow), group);
            group.OpenState = Ui("Open", go);
            // Open shows at start and Closed is hidden; the three star images are hidden children
            // of Open, and the animator starts disabled.
            group.ClosedState = Ui("Closed", go, false);
            group.starsOne = Image("Star 1", group.OpenState, false).gameObject;
            group.starsTwo = Image("Star 2", group.OpenState, false).gameObject;
            group.starsThree = Image("Star 3", group.OpenState, false).gameObject;
            group.NumberStars = Text("Number", go);
            group.animator = go.Animator(("Levels", 0.5f, Events()));
            group.animator.enabled = false;
            return group;
        }

        /// <summary>The gate to the next world: its progress fill, opened with its animation and dialog when the world before is done.</summary>
        private static void OpenWorld(MapWorld world, DialogsController dialogs)
        {
            // No world follows the last, so only worlds 1 to 4 get a gate.
            if (world.id >= WorldCount) return;
            GameObject go = Ui("Open World " + (world.id + 1), world.gameObject).At(450, 0);
            go.Add<Image>();
            go.Add<Button>();
            Image progress = Image("Progress", go);
            Image close = Image("Lock", go);
            Animator animator = go.Animator(("Open", 1f, Events()));
            animator.enabled = false;
            // The gate stores its own world id, dialog id + 1, the progress and lock images, and
            // its animator, which starts disabled. It stands at x = 450, near the world's right
            // edge at 500.
            go.Add<OpenWorld>().Set("world", world.id).Set("dialog", world.id + 1).Set("image", progress).Set("imageClose", close).Set("anim", animator);
        }
    }
}
