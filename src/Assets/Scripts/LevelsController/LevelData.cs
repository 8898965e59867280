/*
 * Per-level progress record: id, star count and three flags. The flags are checked separately.
 * ComicsSettings.CanEnable requires IsOpen, and DialogsController.Initialize tests IsAvailable,
 * IsPassed or IsOpen depending on a page's LevelToAvailableState.
 */
using UnityEngine;
using MelsaVo;

namespace MelsaVo
{
    [System.Serializable]
    public class LevelData
    {
        [SerializeField]
        [Space]
        private int id;

        [SerializeField]
        [Space]
        private int starsCount;

        [SerializeField]
        [Space]
        private bool isOpen;

        [SerializeField]
        [Space]
        private bool isAvailable;

        [SerializeField]
        [Space]
        private bool isPassed;

        public int Id { get => id; set => id = value; }
        public int StarsCount { get => starsCount; set => starsCount = value; }
        public bool IsOpen { get => isOpen; set => isOpen = value; }
        public bool IsAvailable { get => isAvailable; set => isAvailable = value; }
        public bool IsPassed { get => isPassed; set => isPassed = value; }

        /// <summary>
        /// Leaves every field at its default: id and stars 0, all flags false.
        /// </summary>
        public LevelData() { }
        public LevelData(int id, int starsCount, bool isOpen, bool isAvailable, bool isPassed)
        {
            Id = id;
            StarsCount = starsCount;
            IsOpen = isOpen;
            IsAvailable = isAvailable;
            IsPassed = isPassed;
        }
    }
}
