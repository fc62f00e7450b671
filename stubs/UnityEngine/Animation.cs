// Stand-in for Unity's engine (UnityEngine): plain legacy Animation. Clips are named placeholders
// with a length; a Once clip stops after its length, Loop and PingPong go on until another clip
// plays.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public WrapMode wrapMode = WrapMode.Default;

        /// <summary>Seconds; a placeholder clip has no curves, so its length is set by the host.</summary>
        public float length = 1f;
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float speed = 1f;
        public float time;
        public bool enabled;

        public float length { get { return clip.length; } }
        public WrapMode wrapMode { get { return clip.wrapMode; } set { clip.wrapMode = value; } }

        internal bool Ends { get { return wrapMode == WrapMode.Once || wrapMode == WrapMode.Default; } }
    }

    public class Animation : Behaviour
    {
        List<AnimationState> states = new List<AnimationState>();

        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState { name = newName, clip = clip });
        }

        public AnimationState this[string name] { get { return states.Find(s => s.name == name); } }

        public AnimationClip GetClip(string name)
        {
            AnimationState s = this[name];
            return s == null ? null : s.clip;
        }

        /// <summary>Plays the clip from its start, stopping the others; a clip already playing goes on.</summary>
        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            if (s == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (AnimationState other in states)
                if (other != s) other.enabled = false;
            if (!s.enabled)
            {
                s.enabled = true;
                s.time = 0f;
            }
            return true;
        }

        public bool IsPlaying(string name)
        {
            AnimationState s = this[name];
            return s != null && s.enabled;
        }

        public bool isPlaying { get { return states.Exists(s => s.enabled); } }

        public void Stop()
        {
            foreach (AnimationState s in states) s.enabled = false;
        }

        internal void Advance(float deltaTime)
        {
            foreach (AnimationState s in states)
            {
                if (!s.enabled) continue;
                s.time += deltaTime * s.speed;
                if (s.Ends && s.time >= s.length)
                {
                    s.enabled = false;
                    s.time = 0f;
                }
            }
        }

        internal override void OnCloned()
        {
            states = states.ConvertAll(s => new AnimationState { name = s.name, clip = s.clip, speed = s.speed, time = s.time, enabled = s.enabled });
        }
    }
}
