/*
 * Builds the Loader scene's controllers in a fixed order: audio, loading screen, options,
 * profiles, game, trophy pop-up, store, splash screens, then the camera. Each builder makes a
 * top-level object with its controller, adds child UI (many children are created with false and
 * start hidden), and wires their buttons, sliders and toggles to that controller's methods. It
 * then hands the parts to the controller through chained Set calls. The splash screens come last,
 * and their end event loads the Title scene through a LoaderController.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static MelsaVo.Player.SceneKit;

namespace MelsaVo.Player
{
    /// <summary>The first scene, Loader: the game's lasting controllers (kept across scenes) and the splash screens.</summary>
    public static class LoaderScene
    {
        /// <summary>
        /// Goal count per trophy, by position: entry i becomes trophy type i + 1 in BuildGame, so
        /// the sixth entry, 10, is the goal of type 6. Its 11 entries match the 11 sprite objects
        /// TrophyView adds, so adding a trophy here also needs a sprite slot there.
        /// </summary>
        public static readonly int[] TrophyTargets = { 1, 1, 1, 1, 1, 10, 5, 1, 1, 1, 1 };

        public static void Build()
        {
            // The profiles start before the game, so that the music starts at the loaded profile's volume.
            BuildAudio();
            BuildLoadingScreen();
            BuildOptions();
            BuildProfiles();
            BuildGame();
            BuildTrophiesWindows();
            BuildStore();
            BuildSplashScreens();
            MainCamera();
        }

        private static void BuildGame()
        {
            // These counts are paired with other builders: 200 levels at 40 per world gives 5
            // worlds, the same as MapScene.WorldCount. maxProfileCount 4 matches the four profile
            // buttons in BuildProfiles, so changing one means changing its partner.
            Game game = Go("Game").Add<Game>();
            game.Set("levelInWorldCount", 40).Set("maxProfileCount", 4).Set("minimalLevel", 1).Set("maximumLevel", 200)
                .Set("skillsCount", 4).Set("itemsCount", 5).Set("dialogsCount", 12).Set("Title", true).Set("tutorialPagesOnMapCount", 1).Set("comicsCount", 6);
            for (int i = 0; i < TrophyTargets.Length; i++)
            {
                // The cast starts at enum value 1, so TrophiesTypes value 0 gets no entry: for i =
                // 0 the type is 1 and its goal is TrophyTargets[0] = 1.
                game.TrophiesData.Add(new TrophyData { Type = (TrophiesTypes)(i + 1), QuantityToGet = TrophyTargets[i] });
            }
            // Coins is the only currency added; the map and minigame coin panels select it with
            // CurrencyTypes.Coins.
            game.CurrencyDatas.Add(new CurrencyData { Name = "Coins", Type = CurrencyTypes.Coins });
        }

        private static void BuildAudio()
        {
            GameObject go = Go("Audio");
            AudioController audio = go.Add<AudioController>();
            // Both AudioSources sit on the same object: the first added becomes the music source
            // and the second the sound source.
            audio.Set("musicSource", go.Add<AudioSource>()).Set("soundSource", go.Add<AudioSource>()).Set("musicTrack", new AudioClip { name = "Music" });
            // There is one sound entry per AudioKey value, in enum order and named after the key,
            // so a new AudioKey member gets its entry here with no other change.
            foreach (AudioKey key in Enum.GetValues(typeof(AudioKey)))
            {
                audio.Sounds.Add(new AudioClipData { Key = key, Clip = new AudioClip { name = key.ToString() } });
            }
        }

        private static void BuildLoadingScreen()
        {
            GameObject go = Ui("Loading Screen");
            LoadingScreen loading = go.Add<LoadingScreen>();
            // The Loading visuals and their text are created hidden.
            GameObject visuals = Ui("Loading", go, false);
            TMP_Text text = Text("Loading Text", visuals, "Loading", false);
            // Show and Hide each last 0.5 s and are reached through the Is Show and Is Hide
            // transitions. At Hide's 0.5 s mark the clip raises InvokeLoadingFinishedEvent, and
            // the activation below turns the visuals off at that same moment.
            Animator animator = go.Animator(("Show", 0.5f, Events()), ("Hide", 0.5f, Events((0.5f, "InvokeLoadingFinishedEvent"))));
            animator.AddTransition("Is Show", true, "Show");
            animator.AddTransition("Is Hide", true, "Hide");
            animator.AddActivation("Hide", 0.5f, visuals, false);
            loading.Set("canvas", go.Add<Canvas>()).Set("animator", animator).Set("loadingObject", visuals).Set("loadingText", text);
        }

        private static void BuildOptions()
        {
            GameObject go = Ui("Options");
            OptionsController options = go.Add<OptionsController>();
            GameObject window = Ui("Options Window", go, false);
            window.Add<Window>().Set("name", "Options");
            options.Set("optionsWindowObject", window).Set("defaultCursor", new Texture2D(32, 32) { name = "Cursor" });
            // There are three shirts and three suits, and each button passes its number, 1 to 3,
            // to the select method. The hidden borders are added in the same order, so list index
            // 0 is the border of item 1.
            for (int i = 1; i <= 3; i++)
            {
                Button shirt = Button("Shirt " + i, window, new UnityAction<int>(options.SelectShirt), i);
                options.ShirtsBorderObjects.Add(Image("Border", shirt.gameObject, false).gameObject);
                Button suit = Button("Suit " + i, window, new UnityAction<int>(options.SelectSuit), i);
                options.SuitsBorderObjects.Add(Image("Border", suit.gameObject, false).gameObject);
            }
            Slider music = Slider("Music Slider", window);
            music.onValueChanged.On(new UnityAction<float>(options.MusicSliderValueChanged));
            Slider sound = Slider("Sound Slider", window);
            sound.onValueChanged.On(new UnityAction<float>(options.SoundSliderValueChanged));
            // The full screen toggle shows the screen's state (the controller sets it); its click asks for the change.
            Toggle fullscreen = Toggle("Fullscreen Toggle", window);
            fullscreen.gameObject.Add<Button>().onClick.On(new UnityAction(options.FullscreenValueChange));
            Toggle cursor = Toggle("Cursor Toggle", window);
            cursor.onValueChanged.On(new UnityAction<bool>(options.CursorToggleValueChange));
            Button("Close Options", window, new UnityAction<bool>(options.EnableOptionsWindows), false);
            options.Set("musicSlider", music).Set("soundSlider", sound).Set("fullscreenToggle", fullscreen).Set("cursorToggle", cursor);
        }

        private static void BuildProfiles()
        {
            GameObject go = Ui("Profiles");
            ProfilesController profiles = go.Add<ProfilesController>();

            GameObject profilesWindow = Ui("Profiles Window", go, false);
            profiles.Set("profilesWindow", Window(profilesWindow, "Profiles"));
            // Four profile buttons are made, one per profile slot. Each click calls Select on that
            // button's own ProfileButton, and ProfilesButtons keeps them in slot order.
            for (int i = 1; i <= 4; i++)
            {
                Button button = Button("Profile " + i, profilesWindow);
                ProfileButton profileButton = button.gameObject.Add<ProfileButton>();
                profileButton.NameText = Text("Name", button.gameObject);
                button.onClick.On(new UnityAction(profileButton.Select));
                profiles.ProfilesButtons.Add(profileButton);
            }
            // Add and Delete open their windows by passing true; Close Profiles shuts the list
            // with false.
            profiles.Set("addProfileButtonState", StateButton("Add Profile", profilesWindow, new UnityAction<bool>(profiles.EnableCreateProfileWindow), true));
            profiles.Set("deleteProfileButtonState", StateButton("Delete Profile", profilesWindow, new UnityAction<bool>(profiles.EnableDeleteProfileWindow), true));
            Button("Close Profiles", profilesWindow, new UnityAction<bool>(profiles.EnableProfileWindow), false);

            GameObject createWindow = Ui("Create Profile Window", go, false);
            profiles.Set("createProfileWindow", Window(createWindow, "Create Profile"));
            Text("Title", createWindow, "Enter your name");
            TMP_InputField field = Ui("Name Field", createWindow).Add<TMP_InputField>();
            // Names are cut at 12 characters, and each edit goes to
            // ProfileNameInputFieldValueChanged.
            field.characterLimit = 12;
            field.onValueChanged.On(new UnityAction<string>(profiles.ProfileNameInputFieldValueChanged));
            profiles.Set("profileNameInputField", field);
            ButtonState create = StateButton("Create", createWindow, new UnityAction(profiles.CreateProfile));
            // Create carries two listeners: CreateProfile, added first, then
            // EnableCreateProfileWindow(false). The profile is made before its window closes.
            create.Button.onClick.On(new UnityAction<bool>(profiles.EnableCreateProfileWindow), false);
            profiles.Set("addProfileButtonCreateProfileWindow", create);
            profiles.Set("closeProfileButtonCreateProfileWindow", StateButton("Close Create", createWindow, new UnityAction<bool>(profiles.EnableCreateProfileWindow), false));
            // The Name Used message starts hidden; the controller gets its object so it can show
            // or hide it.
            profiles.Set("extraCreateProfileWindowTextObject", Text("Name Used Text", createWindow, "This name is already used", false).gameObject);

            GameObject deleteWindow = Ui("Delete Profile Window", go, false);
            profiles.Set("deleteProfileWindow", Window(deleteWindow, "Delete Profile"));
            profiles.Set("deleteProfileWindowText", Text("Question", deleteWindow));
            // Yes deletes first and then closes the delete window; No only closes it.
            Button("Yes Delete", deleteWindow, new UnityAction(profiles.DeleteProfile)).onClick.On(new UnityAction<bool>(profiles.EnableDeleteProfileWindow), false);
            Button("No Delete", deleteWindow, new UnityAction<bool>(profiles.EnableDeleteProfileWindow), false);
        }

        /// <summary>
        /// Adds a Window component, sets its name field to the text passed in, and returns it so
        /// the call can be chained.
        /// </summary>
        private static Window Window(GameObject go, string name) => go.Add<Window>().Set("name", name);

        private static void BuildTrophiesWindows()
        {
            GameObject go = Ui("Trophies Windows");
            TrophiesWindowsController controller = go.Add<TrophiesWindowsController>();
            GameObject windowObject = Ui("Trophy Window", go, false);
            TrophyWindow window = windowObject.Add<TrophyWindow>();
            // The pop-up holds one Trophy view built by TrophyView in the Window state.
            Trophy trophy = TrophyView(windowObject, ThrophyState.Window);
            // The controller's animator plays the pop-up; its "Disable" ends on the next trophy of the queue, or closes the window.
            Animator animator = go.Animator(("Enable", 0.5f, Events()), ("Disable", 0.5f, Events((0.5f, "ShowNextTrophy"))));
            window.Set("trophy", trophy).Set("animator", animator);
            // The controller holds only the window; the window holds the trophy view and the
            // animator on the controller's object.
            controller.Set("trophyWindow", window);
        }

        /// <summary>A trophy's view: its image, lock, name and description.</summary>
        public static Trophy TrophyView(GameObject parent, ThrophyState state)
        {
            Trophy trophy = Ui("Trophy", parent).Add<Trophy>();
            trophy.Set("throphyState", state).Set("mainImage", Image("Image", trophy.gameObject)).Set("lockImageObject", Image("Lock", trophy.gameObject).gameObject)
                .Set("nameText", Text("Name", trophy.gameObject)).Set("discriptionText", Text("Description", trophy.gameObject));
            // Eleven hidden sprite objects, named 1 to 11, are added to ThropySprites in that
            // order; this is the same count as the TrophyTargets entries.
            for (int i = 1; i <= 11; i++)
            {
                trophy.ThropySprites.Add(Image("Trophy Sprite " + i, trophy.gameObject, false).gameObject);
            }
            return trophy;
        }

        private static void BuildStore()
        {
            GameObject go = Ui("Store");
            StoreController store = go.Add<StoreController>();
            GameObject window = Ui("Store Window", go, false);
            store.Set("storeWindowObject", window);
            GameObject confirm = Ui("Confirm Window", go, false);
            store.Set("confirmWindowObject", confirm).Set("confirmWindowText", Text("Question", confirm));
            // Yes passes true to ConfirmBuyItem, No calls CancelBuyItem, and the no-coins window
            // closes through EnableNoCurrencyWindow(false).
            Button("Yes Buy", confirm, new UnityAction<bool>(store.ConfirmBuyItem), true);
            Button("No Buy", confirm, new UnityAction(store.CancelBuyItem));
            GameObject noCurrency = Ui("No Coins Window", go, false);
            Text("Message", noCurrency, "Not enough coins");
            Button("Close No Coins", noCurrency, new UnityAction<bool>(store.EnableNoCurrencyWindow), false);
            store.Set("noCurrencyWindowObject", noCurrency);
            // StoreView fills the store window only after the confirm and no-coins windows are set
            // on the controller.
            StoreView.Build(store, window);
        }

        private static void BuildSplashScreens()
        {
            GameObject go = Ui("Splash Screens");
            SplashScreensController splash = go.Add<SplashScreensController>();
            // Two hidden splash images are made. Each image and its RectTransform go in at the
            // same index, so the two lists stay parallel, and splashScreenCount is set to the same
            // 2.
            for (int i = 1; i <= 2; i++)
            {
                Image image = Image("Splash " + i, go, false);
                splash.SplashScreenImages.Add(image);
                splash.SplashScreenTransfroms.Add((RectTransform)image.transform);
            }
            splash.Set("splashScreenCount", 2);
            LoaderController loader = go.Add<LoaderController>();
            // When the splash screens end, the event calls LoaderController.LoadScene with the
            // Title scene. Both components sit on the Splash Screens object.
            splash.EndVeiwSplashScreensEvent.On(new UnityAction<string>(loader.LoadScene), MelsaVo.Scenes.Title);
        }
    }
}
