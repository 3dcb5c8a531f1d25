// Stand-ins for Unity's Animator, Animation and ParticleSystem: parameters, clip names and play state as data.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public Dictionary<string, object> parameters { get; } = new Dictionary<string, object>();

        public void SetTrigger(string name)
        {
            // A trigger stays true here until overwritten, unlike Unity, which resets a trigger
            // once a transition consumes it.
            parameters[name] = true;
        }

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public void SetInteger(string name, int value)
        {
            parameters[name] = value;
        }
    }

    public class Animation : Behaviour
    {
        public string playingClip { get; private set; }

        public void Play(string animation)
        {
            playingClip = animation;
        }

        public void CrossFade(string animation)
        {
            playingClip = animation;
        }
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
