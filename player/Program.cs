/*
 * Reads commands from standard input one line at a time, drives the Engine's frames with them and
 * prints each command's reply. Main takes an optional data folder from the arguments, then calls
 * Start, which resets the Engine, registers the scenes and loads the Loader scene. Execute splits
 * each line into a command word and an argument and maps it to Engine calls such as Run, Click or
 * Step. Find and Show share one naming scheme, "Name#N" for the N-th active sibling of that name,
 * so a name that show prints can be passed back to click or slide. Call reaches component methods
 * through reflection, and Convert turns its text arguments into the parameter types.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MelsaVo.Player
{
    /// <summary>
    /// The start: does the Unity player's part. It builds the first scene, registers the other scenes and prefabs,
    /// runs the frame loop and takes the user's input, one line at a time.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Only pairs are read, because i + 1 < args.Length ignores a trailing "--data" that
            // has no value; if the flag appears twice, the later value wins.
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--data") Application.persistentDataPath = args[i + 1];
            }
            // CreateDirectory does nothing when the folder already exists, so this is harmless on
            // a second run.
            Directory.CreateDirectory(Application.persistentDataPath);
            Start();
            string line;
            // The quit flag is checked before each read, so a command that sets it stops the loop
            // without another read; end of input (ReadLine returning null) also ends it.
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                // Execute returns "" for commands with nothing to report, and nothing is written
                // for them.
                string output = Execute(line);
                if (output.Length > 0) Console.Write(output);
            }
            return 0;
        }

        /// <summary>Registers the scenes and prefabs and loads the first scene, as the player does at launch.</summary>
        public static void Start()
        {
            // Reset runs before registration and loading, so both start from a fresh Engine state.
            Engine.Reset();
            // The desktop settings key that Windows holds for every user (Mono's registry stands in for Windows').
            Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Control Panel\Desktop")?.Close();
            // The scenes are registered before the first one is loaded.
            SceneRegistry.Register();
            Engine.LoadSceneNow(MelsaVo.Scenes.Loader);
        }

        /// <summary>One line of the user's input; returns what it shows.</summary>
        public static string Execute(string line)
        {
            // A count of 2 keeps the rest of the line as one argument with its inner spaces:
            // "click Pause Window/Resume" gives "click" and "Pause Window/Resume".
            string[] parts = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with "#" reply with nothing and advance no frame.
            if (parts.Length == 0 || parts[0].StartsWith("#")) return "";
            string argument = parts.Length > 1 ? parts[1] : "";
            // Whatever was written so far is flushed before this command's frames run.
            Console.Out.Flush();
            switch (parts[0])
            {
                case "wait":
                    // The invariant culture makes "0.5" parse the same way under any locale.
                    if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) return "no number of seconds '" + argument + "'\n";
                    Engine.Run(seconds);
                    return "";
                case "click":
                    GameObject target = Find(argument);
                    if (target == null) return "no active object '" + argument + "'\n";
                    // ColliderOf redirects the click to the part that can be hit, such as a card's
                    // child collider.
                    target = ColliderOf(target);
                    // The press, the release, and the frame that shows what the click started.
                    Engine.Click(target);
                    Engine.Step();
                    Engine.Step();
                    Engine.Step();
                    return "";
                case "slide":
                    // The last space splits off the value, so the slider's path may contain
                    // spaces: "Pause Window/Music Slider 0.5" gives the path "Pause Window/Music
                    // Slider" and the value 0.5. With no space, or a space only at index 0, the
                    // lookup yields null and the error names the whole argument.
                    int space = argument.LastIndexOf(' ');
                    Slider slider = space > 0 ? Find(argument.Substring(0, space))?.GetComponent<Slider>() : null;
                    if (slider == null) return "no active slider '" + (space > 0 ? argument.Substring(0, space) : argument) + "'\n";
                    // A drag: the value moves (within the slider's range) and onValueChanged fires.
                    if (!float.TryParse(argument.Substring(space + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out float value)) return "no number '" + argument.Substring(space + 1) + "'\n";
                    // A slider that is not interactable keeps its value, but a frame is still
                    // stepped and no error is returned.
                    if (slider.interactable) slider.value = value;
                    Engine.Step();
                    return "";
                case "key":
                    // Enum.TryParse also accepts numeric strings, so IsDefined rejects any number
                    // that names no KeyCode; names are matched without regard to case.
                    if (!Enum.TryParse(argument, true, out KeyCode key) || !Enum.IsDefined(typeof(KeyCode), key)) return "no key '" + argument + "'\n";
                    Input.PressKey(key);
                    // For Backspace, the focused input field, if there is one, also deletes
                    // through its own Backspace. Every other key only goes through Input.PressKey.
                    if (argument.Equals("Backspace", StringComparison.OrdinalIgnoreCase)) FocusedField()?.Backspace();
                    Engine.Step();
                    return "";
                case "type":
                    TMP_InputField field = FocusedField();
                    // Without a focused field nothing is typed and no frame is stepped.
                    if (field == null) return "no input field has the focus\n";
                    field.Type(argument);
                    Engine.Step();
                    return "";
                case "focus":
                    // bool.TryParse accepts "true" and "false" in any letter case.
                    if (!bool.TryParse(argument, out bool focus)) return "no focus value '" + argument + "' (true or false)\n";
                    Engine.SetFocus(focus);
                    Engine.Step();
                    return "";
                case "call":
                    // A frame is stepped even when Call returns an error message.
                    string result = Call(argument);
                    Engine.Step();
                    return result;
                case "show":
                    // show only reads the scene and advances no frame.
                    return Show();
                case "quit":
                    // quit prints nothing; the loop in Main ends only once Engine.QuitRequested is
                    // true.
                    Application.Quit();
                    return "";
                default:
                    return "unknown command '" + parts[0] + "'\n";
            }
        }

        #region Finding objects

        /// <summary>
        /// Scans every TMP_InputField and returns the first focused one, or null when none is
        /// focused.
        /// </summary>
        private static TMP_InputField FocusedField() => UnityEngine.Object.FindObjectsOfType<TMP_InputField>().FirstOrDefault(f => f.isFocused);

        /// <summary>The active object of that name, or of that path ("Parent/Child").</summary>
        public static GameObject Find(string path)
        {
            // Matching starts at the last name and walks up the parents. "Pause Window/Resume"
            // matches an object named Resume whose parent is Pause Window, while "Resume" alone
            // matches any object of that name at any depth. The first match in
            // Engine.ActiveObjects order wins.
            string[] names = path.Split('/');
            return Engine.ActiveObjects().FirstOrDefault(go => Matches(go.transform, names, names.Length - 1));
        }

        /// <summary>What a click on the object hits: itself, or else its collider on a child (a card holds its collider on a child).</summary>
        private static GameObject ColliderOf(GameObject target)
        {
            // An object with its own Collider2D, or with a UI Selectable, takes the click itself.
            // Otherwise the click goes to the first enabled Collider2D found in its hierarchy, and
            // failing that to the object itself.
            if (target.GetComponent<Collider2D>() != null || target.GetComponent<Selectable>() != null) return target;
            return target.GetComponentsInChildren<Collider2D>().FirstOrDefault(c => c.enabled)?.gameObject ?? target;
        }

        private static bool Matches(Transform t, string[] names, int index)
        {
            // When the path names more levels than the hierarchy has, t becomes null and the match
            // fails.
            if (t == null || !NameMatches(t, names[index])) return false;
            return index == 0 || Matches(t.parent, names, index - 1);
        }

        /// <summary>A name, or "NAME#N" for the N-th active object of that name among its siblings, as `show` numbers them.</summary>
        private static bool NameMatches(Transform t, string name)
        {
            // The suffix counts only when "#" is not the first character and a number follows it.
            // "Card#3" means the third active "Card" among its siblings, while "#3" or "A#b" are
            // compared as plain names.
            int hash = name.LastIndexOf('#');
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out int number)) return t.name == name.Substring(0, hash) && SiblingNumber(t) == number;
            return t.name == name;
        }

        private static int SiblingNumber(Transform t)
        {
            // Siblings are the parent's children in their order; for a root object they are the
            // active root objects.
            IEnumerable<Transform> siblings = t.parent != null ? t.parent.Cast<Transform>() : Engine.ActiveObjects().Where(g => g.transform.parent == null).Select(g => g.transform);
            // Counts the active siblings of the same name that come before t, then adds 1. With
            // three active "Card" children, the second one gets 2. Inactive objects are skipped,
            // matching Show, which lists only active ones.
            return siblings.Where(s => s.gameObject.activeInHierarchy && s.name == t.name).TakeWhile(s => s != t).Count() + 1;
        }

        /// <summary>
        /// Searches the game's assembly and UnityEngine's and takes the first Component type whose
        /// simple name matches; the namespace is ignored.
        /// </summary>
        private static Type FindType(string name) =>
            new[] { typeof(Game).Assembly, typeof(GameObject).Assembly }.SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));

        /// <summary>The public method of the active component of that class, as the button that the scene wires to it.</summary>
        private static string Call(string argument)
        {
            // The argument has the form "Class.Method arg1 arg2"; only the first space separates
            // the target from its arguments.
            string[] parts = argument.Split(new[] { ' ' }, 2);
            int dot = parts[0].LastIndexOf('.');
            // A name without a class part, or one starting with the dot, fails here.
            Type type = dot > 0 ? FindType(parts[0].Substring(0, dot)) : null;
            if (type == null) return "no component class in '" + parts[0] + "'\n";
            string methodName = parts[0].Substring(dot + 1);
            // Takes the first component of the type that is not a disabled Behaviour; components
            // that are not Behaviours count whatever their state.
            Component component = UnityEngine.Object.FindObjectsOfType(type).Cast<Component>().FirstOrDefault(c => !(c is Behaviour b) || b.enabled);
            if (component == null) return "no active " + type.Name + "\n";
            string[] values = parts.Length > 1 ? parts[1].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries) : new string[0];
            // Takes the first public instance method of that name that can take this many
            // arguments: no more required parameters than the values given, and at least as many
            // parameters in all. With one value, M(int a, bool b = false) qualifies. Overloads are
            // chosen in GetMethods order, not by argument type.
            MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(m => m.Name == methodName && m.GetParameters().Count(p => !p.IsOptional) <= values.Length && m.GetParameters().Length >= values.Length);
            if (method == null) return "no method " + type.Name + "." + methodName + " taking " + values.Length + " argument(s)\n";
            ParameterInfo[] parameters = method.GetParameters();
            // Parameters left without a value receive their declared defaults.
            object[] arguments = parameters.Select((p, i) => i < values.Length ? Convert(values[i], p.ParameterType) : p.DefaultValue).ToArray();
            try
            {
                object result = method.Invoke(component, arguments);
                // A method that returns an IEnumerator on a MonoBehaviour is started as a
                // coroutine on that component.
                if (result is System.Collections.IEnumerator routine && component is MonoBehaviour mb) mb.StartCoroutine(routine);
                // Void methods and coroutines reply with nothing; any other result is printed
                // after "=> ", so a null result prints "=> " alone.
                return method.ReturnType == typeof(void) || result is System.Collections.IEnumerator ? "" : "=> " + result + "\n";
            }
            catch (TargetInvocationException e)
            {
                // Only exceptions thrown inside the invoked method are caught and logged; a
                // failure in Convert happens before Invoke and is not caught here.
                Debug.LogException(e.InnerException);
                return "";
            }
        }

        private static object Convert(string value, Type type)
        {
            // Enums are parsed by name without regard to case.
            if (type.IsEnum) return Enum.Parse(type, value, true);
            // Components and GameObjects are found by Find's path; a path that matches nothing is
            // passed on as null.
            if (typeof(Component).IsAssignableFrom(type)) return Find(value)?.GetComponent(type);
            if (type == typeof(GameObject)) return Find(value);
            // Any other type goes through ChangeType with the invariant culture, so "1.5" converts
            // to a float the same way under every locale.
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        #endregion

        #region Show

        /// <summary>The stand-in for looking at the screen: every active object with what it shows.</summary>
        public static string Show()
        {
            StringBuilder text = new StringBuilder();
            // The output is the scene line, then the audio line when an AudioController exists,
            // then the tree of active objects.
            text.AppendLine("== scene " + ScenesController.GetActiveSceneName());
            AudioController audio = AudioController.Instance;
            if (audio != null)
            {
                AudioClip last = audio.SoundSource.LastSound;
                text.AppendLine("Audio: " + DescribeAudio("music", audio.MusicSource) + "; " + DescribeAudio("sounds", audio.SoundSource) + (last != null ? ", last " + last.name : ""));
            }
            // Only roots are visited here; Describe reaches their children.
            foreach (GameObject root in Engine.ActiveObjects().Where(g => g.transform.parent == null))
            {
                Describe(root.transform, 0, text);
            }
            return text.ToString();
        }

        private static void Describe(Transform t, int depth, StringBuilder text)
        {
            // An inactive object is skipped together with everything below it.
            if (!t.gameObject.activeInHierarchy) return;
            List<string> details = new List<string>();
            // Each recognised component adds one detail, in the object's component order.
            foreach (Component c in t.gameObject.GetComponents<Component>())
            {
                switch (c)
                {
                    case TMP_InputField field: details.Add("input \"" + field.text + "\"" + (field.isFocused ? " (focused)" : "")); break;
                    // Empty labels are left out.
                    case TMP_Text label: if (label.text.Length > 0) details.Add("\"" + label.text + "\""); break;
                    case Toggle toggle: details.Add(toggle.isOn ? "[x]" : "[ ]"); break;
                    case Slider slider: details.Add("slider " + slider.value.ToString("0.##", CultureInfo.InvariantCulture)); break;
                    // ButtonState reports the disabled state itself; the Button case below stays
                    // silent when a ButtonState exists, so "button" appears only once.
                    case ButtonState state: details.Add(state.OnDisabled ? "button, disabled" : "button"); break;
                    case Button button: if (t.GetComponent<ButtonState>() == null) details.Add(button.interactable ? "button" : "button, disabled"); break;
                    // An image is listed only while it is partly filled, as in "filled 0.5".
                    case Image image: if (image.fillAmount < 1f) details.Add("filled " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture)); break;
                    case GameplayCard card: details.Add(DescribeCard(card)); break;
                }
            }
            int number = SiblingNumber(t);
            // From the second same-named active sibling on, "#N" is appended; this is the same
            // number NameMatches reads, so "Border#2" can be clicked as printed.
            text.Append(new string(' ', depth * 2)).Append(t.name).Append(number > 1 ? "#" + number : "");
            if (details.Count > 0) text.Append(": ").Append(string.Join(", ", details));
            text.AppendLine();
            // A card's children are not listed; its own line already describes it.
            if (t.GetComponent<GameplayCard>() != null) return; // a card is told by its line
            // Each level deeper is indented by two more spaces.
            foreach (Transform child in t) Describe(child, depth + 1, text);
        }

        /// <summary>What a source plays: its clip, playing or paused, its volume.</summary>
        private static string DescribeAudio(string label, AudioSource source)
        {
            string clip = source.clip != null ? " \"" + source.clip.name + "\"" : "";
            // isPlaying is checked first; a source that is neither playing nor paused shows no
            // state.
            string state = source.isPlaying ? " playing," : source.isPaused ? " paused," : "";
            // "0.##" prints 0.5 as "0.5" and 1 as "1".
            return label + clip + state + " volume " + source.volume.ToString("0.##", CultureInfo.InvariantCulture);
        }

        private static string DescribeCard(GameplayCard card)
        {
            GameplayController game = GameplayController.Instance;
            // Pile and wild-deck membership come from the controller's lists; without a
            // GameplayController both are false.
            bool onPile = game != null && game.CardsInCollection.Contains(card), inWildDeck = game != null && game.CardsInWildDeck.Contains(card);
            bool onField = !card.IsInDeck && !onPile && !inWildDeck;
            // The first true case wins: in the deck, then the pile, then the wild deck, then open
            // if active, else covered.
            string state = card.IsInDeck ? "in deck" : onPile ? "on the pile" : inWildDeck ? "in the wild deck" : card.IsActive ? "open" : "covered";
            // The effect's parameter is shown only when it is above 0.
            string effect = card.Effect == null ? "" : ", " + card.Effect.Effect + (card.Effect.CurrentEffectParameter > 0 ? " " + card.Effect.CurrentEffectParameter : "");
            string temp = card.TempEffect == null ? "" : ", temp " + card.TempEffect.Effect;
            // A wild card shows no suit, and "not playable" is added only for cards on the field.
            return "card " + card.Value + (card.IsWildCard ? "" : " of " + card.Suit) + ", " + state + effect + temp + (onField && !card.IsPlayable ? ", not playable" : "");
        }

        #endregion
    }
}
