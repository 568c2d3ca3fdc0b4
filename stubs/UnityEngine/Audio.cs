// Stand-in for UnityEngine.AudioSource (Unity engine is not available here): no sound, played clips are recorded.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        float volumeValue = 1f;
        float pitchValue = 1f;

        // Host side: every clip passed to PlayOneShot, in order.
        public List<AudioClip> playedClips = new List<AudioClip>();

        public AudioClip clip { get; set; }
        public float volume { get => volumeValue; set => volumeValue = Math.Clamp(value, 0f, 1f); }
        public float pitch { get => pitchValue; set => pitchValue = Math.Clamp(value, -3f, 3f); }

        public void PlayOneShot(AudioClip clip)
        {
            playedClips.Add(clip);
        }
    }
}
