/*
 * Serializable progress record for one trophy: a counter that climbs toward QuantityToGet, plus
 * flags for achieved and shown. IncreaseQuanity adds progress and calls Check. Check marks the
 * trophy achieved at the target and asks TrophiesWindowsController to announce it while Showed is
 * false. The copy constructor duplicates every field.
 */
using System;
using UnityEngine;

namespace MelsaVo
{
    [Serializable]
    public class TrophyData
    {
        [SerializeField]
        private TrophiesTypes type;
        [Space]
        [SerializeField]
        private int quantityToGet;
        [Space]
        [SerializeField]
        private int currentQuantity;
        [Space]
        [SerializeField]
        private int minimumGetLevel;
        [Space]
        [SerializeField]
        private bool achieved;
        [Space]
        [SerializeField]
        private bool showed;
        public TrophiesTypes Type { get => type; set => type = value; }
        public int QuantityToGet { get => quantityToGet; set => quantityToGet = value; }
        /// <summary>
        /// The setter clamps at QuantityToGet, so with a target of 5 and 3 done, adding 4 stores 5,
        /// not 7. There is no lower bound.
        /// </summary>
        public int CurrentQuantity { get => currentQuantity; set {currentQuantity = value; if(currentQuantity > QuantityToGet) {currentQuantity = QuantityToGet;} } }
        public int MinimumGetLevel { get => minimumGetLevel; set => minimumGetLevel = value; }
        public bool Achieved { get => achieved; set => achieved = value; }
        public bool Showed { get => showed; set => showed = value; }

        public TrophyData()
        {
            
        }

        public TrophyData(TrophyData trophyData)
        {
            Type = trophyData.Type;
            QuantityToGet = trophyData.QuantityToGet;
            CurrentQuantity = trophyData.CurrentQuantity;
            Achieved = trophyData.Achieved;
            Showed = trophyData.Showed;
            MinimumGetLevel = trophyData.MinimumGetLevel;
        }

        /// <summary>
        /// Progress is frozen once the trophy is achieved, so later calls change nothing.
        /// </summary>
        public void IncreaseQuanity(int value)
        {
            if(!Achieved)
            {
                CurrentQuantity += value;
                Check();
            }

        }

        public void Check()
        {
            if(!Achieved)
            {
                if(CurrentQuantity >= QuantityToGet)
                {
                    Achieved = true;
                    if(!Showed)
                    {
                        TrophiesWindowsController.Instance.ShowTrophy(Type);
                    }
                }
            }
            else
            {
                // An achieved trophy whose Showed flag is still false is queued again on every
                // Check.
                if(!Showed)
                {
                    TrophiesWindowsController.Instance.ShowTrophy(Type);
                }
            }
        }

        /// <summary>
        /// Adding one more than the target reaches it after clamping, as long as the count is
        /// non-negative. This achieves and announces the trophy unless it is already achieved.
        /// </summary>
        public void Achieve()
        {
            IncreaseQuanity(QuantityToGet + 1);
        }
    }
}
