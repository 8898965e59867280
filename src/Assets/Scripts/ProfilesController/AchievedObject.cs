/*
 * Serializable pair of an id and whether it has been achieved. The parameterless constructor
 * leaves id at 0 and achieved false.
 */
using UnityEngine;

namespace MelsaVo
{
    [System.Serializable]
    public class AchievedObject
    {
        [SerializeField]
        [Space]
        private int id;

        [SerializeField]
        [Space]
        private bool achieved;

        public int Id { get => id; set => id = value; }
        public bool Achieved { get => achieved; set => achieved = value; }

        public AchievedObject() { }
        public AchievedObject(int id, bool achieved)
        {
            Id = id;
            Achieved = achieved;
        }
    }
}
