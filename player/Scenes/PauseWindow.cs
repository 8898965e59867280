using UnityEngine;
using UnityEngine.Events;
using static MelsaVo.Player.SceneKit;

namespace MelsaVo.Player
{
    /// <summary>The "Pause Window" prefab that Game loads from Resources when the player's window loses the focus.</summary>
    public static class PauseWindow
    {
        public static void Register() => Engine.RegisterPrefab("Pause Window", Build);

        private static GameObject Build()
        {
            GameObject go = Ui("Pause Window");
            go.Add<Canvas>();
            WindowPause pause = go.Add<WindowPause>();
            // Resume plays the window's "Hide"; its end calls the custom event chosen before it, which closes the window.
            Animator animator = go.Animator(("Show", 0.25f, Events()), ("Hide", 0.25f, Events((0.25f, "InvokeCurrentEvent"))));
            pause.Set("name", "Pause").Set("animator", animator);
            CustomEvent resume = Data<CustomEvent>();
            resume.Name = "Resume";
            resume.MainEvent.On(new UnityAction(pause.Destroy));
            pause.CustomEvents.Add(resume);
            Text("Title", go, "Pause");
            UnityEngine.UI.Button resumeButton = Button("Resume", go, new UnityAction<string>(pause.SetCurrentEvent), "Resume");
            resumeButton.onClick.On(new UnityAction<string>(pause.PlayAnimation), "Hide");
            return go;
        }
    }
}
