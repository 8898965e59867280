/*
 * Wraps System.TimeSpan so Unity can store it: the value is written to a string before
 * serialization and parsed back afterwards, while implicit conversions let it stand in for
 * System.TimeSpan.
 */
using System;
using UnityEngine;

namespace MelsaVo
{
    [Serializable]
    public class TimeSpan : ISerializationCallbackReceiver
    {
        public static implicit operator TimeSpan(System.TimeSpan value)
        {
            return new TimeSpan
            {
                timeSpan = value
            };
        }

        public static implicit operator System.TimeSpan(TimeSpan value)
        {
            return value.timeSpan;
        }

        [HideInInspector]
        public System.TimeSpan timeSpan;

        [HideInInspector, SerializeField]
        private string timeSpanString;

        public void OnAfterDeserialize()
        {
            // If the stored string fails to parse, TryParse leaves timeSpan at zero.
            System.TimeSpan.TryParse(timeSpanString, out timeSpan);
        }

        public void OnBeforeSerialize()
        {
            timeSpanString = timeSpan.ToString();
        }
    }

}
