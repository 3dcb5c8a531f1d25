// Stand-ins for Unity's AudioSource and AudioClip: what would play, as data; nothing is heard.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        [NonSerialized] bool playing;

        public bool isPlaying
        {
            get { return playing && enabled && gameObject.activeInHierarchy; }
        }

        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
        }
    }
}
