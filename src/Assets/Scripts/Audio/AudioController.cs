/*
 * Plays the game's music and sounds from one object that outlives scene loads and is reached
 * through the static Instance. Initialize starts the looping music track. Refresh reads the music
 * and sound volumes from the current profile and also applies the sound volume to every looping
 * source. One-shot sounds share the sound source, while each looping sound gets its own
 * AudioSource, kept per key. Clips are looked up by key in Sounds.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MelsaVo
{
    public class AudioController : MonoBehaviour
    {
        #region constains
        private static AudioController instance;

        [Space]
        [SerializeField] private AudioSource musicSource;
        [SerializeField] private AudioSource soundSource;
        [Space]
        [SerializeField] private AudioClip musicTrack;
        [SerializeField] private List<AudioClipData> sounds;

        /// <summary>
        /// Holds one AudioSource per key, added to this object on the first PlayLoopSound for that
        /// key and reused afterwards. StopSound stops it but never removes it.
        /// </summary>
        [HideInInspector] private Dictionary<AudioKey, AudioSource> loopSources = new Dictionary<AudioKey, AudioSource>();

        public static AudioController Instance { get => instance; set => instance = value; }
        public AudioSource MusicSource { get => musicSource; set => musicSource = value; }
        public AudioSource SoundSource { get => soundSource; set => soundSource = value; }
        public AudioClip MusicTrack { get => musicTrack; set => musicTrack = value; }
        public List<AudioClipData> Sounds { get => sounds; set => sounds = value; }
        public Dictionary<AudioKey, AudioSource> LoopSources { get => loopSources; set => loopSources = value; }

        #endregion

        private void Awake()
        {
            // Each Awake overwrites Instance, so the controller that woke last is the one reached
            // through it.
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }

        public void Initialize()
        {
            MusicSource.clip = MusicTrack;
            MusicSource.loop = true;
            // Refresh runs before Play so the track starts at the profile's volume. With no
            // current profile, the source keeps its own volume.
            Refresh();
            MusicSource.Play();
        }

        public void Refresh()
        {
            if (ProfilesController.Instance == null || ProfilesController.Instance.CurrentProfile == null)
            {
                return;
            }
            MusicSource.volume = ProfilesController.Instance.CurrentProfile.ProfileData.MusicVolumeValue;
            SoundSource.volume = ProfilesController.Instance.CurrentProfile.ProfileData.SoundVolumeValue;
            foreach (AudioSource source in LoopSources.Values)
            {
                source.volume = SoundSource.volume;
            }
        }

        public void PlaySound(AudioKey key)
        {
            SoundSource.PlayOneShot(GetClip(key));
        }

        public void PlayLoopSound(AudioKey key)
        {
            if (!LoopSources.ContainsKey(key))
            {
                LoopSources[key] = gameObject.AddComponent<AudioSource>();
            }
            LoopSources[key].clip = GetClip(key);
            LoopSources[key].loop = true;
            LoopSources[key].volume = SoundSource.volume;
            LoopSources[key].Play();
        }

        public void StopSound(AudioKey key)
        {
            if (LoopSources.ContainsKey(key))
            {
                LoopSources[key].Stop();
            }
        }

        public void PauseTrack()
        {
            MusicSource.Pause();
        }

        public void ResumeTrack()
        {
            MusicSource.UnPause();
        }

        /// <summary>
        /// Returns the clip of the first entry whose key matches, or null when no entry has the
        /// key.
        /// </summary>
        private AudioClip GetClip(AudioKey key)
        {
            for (int i = 0; i < Sounds.Count; i++)
            {
                if (Sounds[i].Key == key)
                {
                    return Sounds[i].Clip;
                }
            }
            return null;
        }
    }
}
