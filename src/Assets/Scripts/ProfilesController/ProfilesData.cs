/*
 * Tracks the profile names and which one is current; CurrentProfileName is a free string with no
 * check that it appears in ProfilesNames.
 */
using System.Collections.Generic;
using UnityEngine;
using MelsaVo;

namespace MelsaVo
{
    [System.Serializable]
    public class ProfilesData
    {
        [SerializeField]
        [Space]
        private List<string> profilesNames;

        [SerializeField]
        [Space]
        private string currentProfileName;

        public List<string> ProfilesNames { get => profilesNames; set => profilesNames = value; }
        public string CurrentProfileName { get => currentProfileName; set => currentProfileName = value; }
    }
}
