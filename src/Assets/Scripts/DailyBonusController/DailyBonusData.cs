/*
 * Holds the state of one daily bonus: its id, whether it has been taken, and two DateTime values
 * for when it becomes available and when it was received. All four are plain get/set properties
 * with no checks or derived values.
 */
using UnityEngine;
using System;

namespace MelsaVo
{
    [Serializable]
    public class DailyBonusData
    {
        [SerializeField]
        [Space]
        private int id;

        [SerializeField]
        [Space]
        private bool isAchieved;

        [SerializeField]
        [Space]
        private DateTime timeToAvailability;

        [SerializeField]
        [Space]
        private DateTime timeOfReceipt;

        public int Id { get => id; set => id = value; }
        public bool IsAchieved { get => isAchieved; set => isAchieved = value; }
        public DateTime TimeToAvailability { get => timeToAvailability; set => timeToAvailability = value; }
        public DateTime TimeOfReceipt { get => timeOfReceipt; set => timeOfReceipt = value; }

        /// <summary>
        /// Leaves the defaults: id 0, IsAchieved false and both times DateTime.MinValue.
        /// </summary>
        public DailyBonusData() { }
        public DailyBonusData(int id, bool isAchieved, DateTime timeToAvailability, DateTime timeOfReceipt)
        {
            Id = id;
            IsAchieved = isAchieved;
            TimeToAvailability = timeToAvailability;
            TimeOfReceipt = timeOfReceipt;
        }
    }
}
