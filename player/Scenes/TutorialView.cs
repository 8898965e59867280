/*
 * Builds a tutorial with a single page on a scene's canvas and returns its controller. The page
 * gets the given id and level, and closing it calls the controller's GetTutorialAchievement. Each
 * string in steps becomes a hidden step holding its text, a next button, a skip button and a
 * hidden hint arrow.
 */
using UnityEngine;
using UnityEngine.Events;
using static MelsaVo.Player.SceneKit;

namespace MelsaVo.Player
{
    /// <summary>A scene's TutorialController with one page: its steps, each a text with a next button, and skip.</summary>
    public static class TutorialView
    {
        public static TutorialController Build(GameObject canvas, int pageId, int level, params string[] steps)
        {
            GameObject go = Ui("Tutorial", canvas);
            TutorialController tutorial = go.Add<TutorialController>();
            GameObject pageObject = Ui("Tutorial Page " + pageId, go, false);
            TutorialPage page = pageObject.Add<TutorialPage>();
            page.Set("id", pageId).Set("levelIdToAvailable", level);
            page.ClosePageEvent.On(new UnityAction(tutorial.GetTutorialAchievement));
            for (int i = 0; i < steps.Length; i++)
            {
                GameObject stepObject = Ui("Tutorial Step " + (i + 1), pageObject, false);
                TutorialStep step = stepObject.Add<TutorialStep>();
                step.MaxNoActionTime = 10f;
                Text("Text", stepObject, steps[i]);
                step.Objects.Add(Button("Next Step", stepObject, new UnityAction(page.NextStep)));
                // Left alone too long, the step points at its button.
                GameObject arrow = Image("Hint Arrow", stepObject, false).gameObject;
                ParameterizedEvent noAction = Data<ParameterizedEvent>();
                noAction.MainEvent.On(new UnityAction<bool>(arrow.SetActive), true);
                step.NoActionEvents.Add(noAction);
                Button("Skip Tutorial", stepObject, new UnityAction(tutorial.Skip));
            }
            // Steps are gathered from the page's children, with the true argument including
            // inactive ones. They come back in hierarchy order, which here is the order they were
            // created.
            page.PageSteps.AddRange(pageObject.GetComponentsInChildren<TutorialStep>(true));
            tutorial.Pages.Add(page);
            return tutorial;
        }
    }
}
