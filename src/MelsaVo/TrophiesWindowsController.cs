/*
 * Queues trophy notifications and shows them one at a time in a single TrophyWindow. ShowTrophy
 * appends a type and starts showing only when the window is not already active. ShowNextTrophy
 * takes the head of the queue, plays the trophy sound, records it as shown through the profile,
 * and hides the window once the queue is empty.
 */
using System.Collections.Generic;
using MelsaVo;
using UnityEngine;

namespace MelsaVo
{
    public class TrophiesWindowsController : MonoBehaviour
    {
        private static TrophiesWindowsController instance;
        [SerializeField]
        private TrophyWindow trophyWindow;

        [Space]
        [SerializeField]
        private List<TrophiesTypes> trophiesQueue;

        public static TrophiesWindowsController Instance { get => instance; set => instance = value; }
        public TrophyWindow TrophyWindow { get => trophyWindow; set => trophyWindow = value; }
        public List<TrophiesTypes> TrophiesQueue { get => trophiesQueue; set => trophiesQueue = value; }

        private void Awake()
        {
            // The last instance to wake becomes the static Instance. DontDestroyOnLoad keeps it
            // alive across scene loads, so queued trophies survive a scene change.
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        public void ShowTrophy(TrophiesTypes type)
        {
            TrophiesQueue.Add(type);
            // While a notification is on screen, the new type waits in the queue for the next
            // ShowNextTrophy call.
            if(!TrophyWindow.gameObject.activeInHierarchy)
            {
                ShowNextTrophy();
            }
        }

        public void ShowNextTrophy()
        {
            if(TrophiesQueue.Count > 0)
            {
                AudioController.Instance.PlaySound(AudioKey.TrophyAchieved);
                TrophyWindow.Enable(TrophiesQueue[0]);
                ProfilesController.Instance.CurrentProfile.SetTrophyShowedState(TrophiesQueue[0], true);
                TrophiesQueue.RemoveAt(0);
            }
            else
            {
                TrophyWindow.Disable();
            }
        }
    }
}
