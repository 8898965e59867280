/*
 * Plays a multi-frame comic. Frames are shown one at a time, each with matching localized text.
 * The comic is recorded as shown in the current profile when it starts, and advancing past the
 * last frame closes it. Closing destroys MainWindow and, for most Index values, reloads the active
 * scene.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

namespace MelsaVo
{
    public class Comics : Window
    {
        [SerializeField] private int index;

        [SerializeField] private GameObject mainWindow;
        [SerializeField] private List<GameObject> frames;

        [SerializeField] private TextMeshProUGUI comicsText;

        [SerializeField] private int currentFrame;

        public int Index { get => index; set => index = value; }
        public GameObject MainWindow { get => mainWindow; set => mainWindow = value; }
        public List<GameObject> Frames { get => frames; set => frames = value; }
        public TextMeshProUGUI ComicsText { get => comicsText; set => comicsText = value; }
        public int CurrentFrame { get => currentFrame; set => currentFrame = value; }

        private void Start()
        {
            EnableFrame(CurrentFrame);

            // The comic is marked shown as soon as it starts, so later Achieved checks in
            // ComicsController skip it even if Close is called before the last frame.
            ProfilesController.Instance.CurrentProfile.SetComicsShowedStateWithId(Index, true);
        }

        public void NextFrame()
        {
            CurrentFrame++;

            // Past the last frame the comic closes instead: with 3 frames, a call at CurrentFrame
            // 2 makes it 3 and goes to Close.
            if (CurrentFrame < Frames.Count)
            {
                for (int i = 0; i < Frames.Count; i++)
                    Frames[i].SetActive(false);

                EnableFrame(CurrentFrame);
            }
            else
                Close();
        }

        public void Close()
        {
            if (TutorialController.Instance != null)
                TutorialController.Instance.Reset();

            Destroy(MainWindow);
            // Index 1 and 6 keep the current scene; any other Index reloads it.
            if (Index != 1 && Index != 6)
                ScenesController.LoadScene(ScenesController.GetActiveSceneName());
        }

        private void EnableFrame(int value)
        {
            Frames[value].SetActive(true);
            // Frame numbers are 1-based in the key: Index 2, frame 0 reads "comics_2_step_1".
            ComicsText.text = Localizator.GetText("comics_" + Index + "_step_" + (value + 1));
        }
    }
}
