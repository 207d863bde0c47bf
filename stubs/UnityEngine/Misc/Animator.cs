// Stands in for UnityEngine.Animator: keeps parameters and the current state (no animation clips or blending).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum HumanBodyBones
    {
        RightHand = 18
    }

    public struct AnimatorStateInfo
    {
        /// <summary>Time in the state in loops of its length; the integer part counts loops.</summary>
        public float normalizedTime;
    }

    public class Animator : Behaviour
    {
        /// <summary>Length of every state, in seconds.</summary>
        const float StateLength = 1f;

        readonly Dictionary<int, float> parameters = new Dictionary<int, float>();
        string state = "";
        float stateStart = Time.time;

        public bool applyRootMotion;

        /// <summary>Name of the state last entered with Play or CrossFade ("" = the default state).</summary>
        internal string CurrentState { get { return state; } }

        /// <summary>FNV-1a hash of the name: the same id for the same name in every run.</summary>
        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name)
            {
                h = (h ^ c) * 16777619;
            }
            return (int)h;
        }

        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }

        public void SetBool(int id, bool value) { parameters[id] = value ? 1f : 0f; }

        public bool GetBool(string name) { return GetBool(StringToHash(name)); }

        internal bool GetBool(int id) { return GetFloat(id) != 0f; }

        public void SetFloat(int id, float value) { parameters[id] = value; }

        /// <summary>Moves the parameter toward value, reaching about 63% of the way in dampTime seconds.</summary>
        public void SetFloat(int id, float value, float dampTime, float deltaTime)
        {
            float cur = GetFloat(id);
            float k = dampTime > 0f ? 1f - (float)System.Math.Exp(-deltaTime / dampTime) : 1f;
            parameters[id] = cur + (value - cur) * k;
        }

        internal float GetFloat(int id)
        {
            float v;
            return parameters.TryGetValue(id, out v) ? v : 0f;
        }

        public void SetInteger(int id, int value) { parameters[id] = value; }

        /// <summary>Sets the trigger; it stays set (read with GetBool) as there are no transitions to consume it.</summary>
        public void SetTrigger(int id) { parameters[id] = 1f; }

        public void Play(string stateName)
        {
            state = stateName;
            stateStart = Time.time;
        }

        /// <summary>Enters the state; the blend time is not simulated.</summary>
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { normalizedTime = (Time.time - stateStart) / StateLength };
        }

        /// <summary>The descendant named after the bone (e.g. "RightHand"), else the animator's own transform.</summary>
        public Transform GetBoneTransform(HumanBodyBones humanBoneId)
        {
            return Find(transform, humanBoneId.ToString()) ?? transform;
        }

        static Transform Find(Transform t, string name)
        {
            foreach (Transform c in t)
            {
                Transform f = c.name == name ? c : Find(c, name);
                if (f != null)
                {
                    return f;
                }
            }
            return null;
        }
    }
}
