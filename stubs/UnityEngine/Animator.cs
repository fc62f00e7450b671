// Stand-in for Unity's engine (UnityEngine): a plain Animator. It keeps the parameters; the
// controller asset is not rebuilt, so the host's part enters the states that it would through
// Play(state, layer): a state's tag is its name and its normalizedTime grows by one a second.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime { get; internal set; }
        public int tagHash { get { return Animator.StringToHash(state); } }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        Dictionary<string, float> dampVelocity = new Dictionary<string, float>();
        Dictionary<int, AnimatorStateInfo> layers = new Dictionary<int, AnimatorStateInfo>();

        /// <summary>A stable hash of the name (FNV-1a).</summary>
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name ?? "") h = (h ^ c) * 16777619;
                return (int)h;
            }
        }

        T Get<T>(string name) { return parameters.TryGetValue(name, out object v) && v is T t ? t : default(T); }

        public bool GetBool(string name) { return Get<bool>(name); }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public int GetInteger(string name) { return Get<int>(name); }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public float GetFloat(string name) { return Get<float>(name); }
        public void SetFloat(string name, float value) { parameters[name] = value; }

        /// <summary>Moves the parameter toward the value, damped over dampTime.</summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            dampVelocity.TryGetValue(name, out float velocity);
            parameters[name] = Mathf.SmoothDamp(GetFloat(name), value, ref velocity, dampTime, Mathf.Infinity, deltaTime);
            dampVelocity[name] = velocity;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return layers.TryGetValue(layerIndex, out AnimatorStateInfo info) ? info : new AnimatorStateInfo { state = "" };
        }

        public bool IsInTransition(int layerIndex) { return false; }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            layers[layer < 0 ? 0 : layer] = new AnimatorStateInfo { state = stateName, normalizedTime = normalizedTime };
        }

        internal void Advance(float deltaTime)
        {
            foreach (int layer in new List<int>(layers.Keys))
            {
                AnimatorStateInfo info = layers[layer];
                info.normalizedTime += deltaTime;
                layers[layer] = info;
            }
        }

        internal override void OnCloned()
        {
            parameters = new Dictionary<string, object>(parameters);
            dampVelocity = new Dictionary<string, float>();
            layers = new Dictionary<int, AnimatorStateInfo>(layers);
        }
    }
}
