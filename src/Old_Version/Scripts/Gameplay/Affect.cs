using System;
using System.Globalization;
using UnityEngine;

namespace MelsaVo
{
    [Serializable]
    public class Affect
    {
        [SerializeField]
        private string lifeTimeInString = DateTime.Now.ToString(CultureInfo.CreateSpecificCulture("ru-RU"));

        public string LifeTimeInString { get => lifeTimeInString; set => lifeTimeInString = value; }
    }
}
