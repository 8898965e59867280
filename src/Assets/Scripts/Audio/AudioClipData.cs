using UnityEngine;

namespace MelsaVo
{
    [System.Serializable]
    public class AudioClipData
    {
        [SerializeField]
        [Space]
        private AudioKey key;

        [SerializeField]
        [Space]
        private AudioClip clip;

        public AudioKey Key { get => key; set => key = value; }
        public AudioClip Clip { get => clip; set => clip = value; }
    }
}
