using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using MyTPS;

namespace Host
{
    /// <summary>
    /// Small helpers the scene builders use to make objects, UI, triggers and placeholder assets
    /// the way the editor would.
    /// </summary>
    public static class Kit
    {
        /// <summary>A new object under parent at local position pos, with the given components.</summary>
        public static GameObject Go(string name, Transform parent = null, Vector3 pos = default, params Type[] comps)
        {
            GameObject g = new GameObject(name);
            if (parent != null)
            {
                g.transform.parent = parent;
            }
            g.transform.localPosition = pos;
            return g.With(comps);
        }

        public static GameObject With(this GameObject g, params Type[] comps)
        {
            foreach (Type t in comps)
            {
                Engine.Add(g, t);
            }
            return g;
        }

        /// <summary>A prefab asset: kept out of the scene, cloned by Instantiate.</summary>
        public static GameObject Prefab(string name, params Type[] comps)
        {
            GameObject g = Go(name, null, Vector3.zero, comps);
            g.prefab = true;
            return g;
        }

        public static T Add<T>(this GameObject g) where T : Component
        {
            return (T)Engine.Add(g, typeof(T));
        }

        public static GameObject Hidden(this GameObject g)
        {
            g.activeSelf = false;
            return g;
        }

        public static GameObject Tag(this GameObject g, string tag, int layer = 0)
        {
            g.tag = tag;
            g.layer = layer;
            return g;
        }

        /// <summary>A UI element (RectTransform) with one component of type T.</summary>
        public static T Ui<T>(string name, Transform parent) where T : Component
        {
            GameObject g = Go(name, parent);
            g.Add<RectTransform>();
            return g.Add<T>();
        }

        public static GameObject Panel(string name, Transform parent, bool shown = true)
        {
            GameObject g = Go(name, parent);
            g.Add<RectTransform>();
            g.activeSelf = shown;
            return g;
        }

        public static Text Txt(string name, Transform parent, string text = "")
        {
            Text t = Ui<Text>(name, parent);
            t.text = text;
            return t;
        }

        /// <summary>A button whose onClick runs the listeners as wired in the inspector.</summary>
        public static Button Btn(string name, Transform parent, params UnityAction[] onClick)
        {
            Button b = Ui<Button>(name, parent);
            foreach (UnityAction a in onClick)
            {
                b.onClick.AddPersistent(a);
            }
            return b;
        }

        internal static Slider Slide(string name, Transform parent, float min, float max, float value, UnityAction<float> onChange = null)
        {
            Slider s = Ui<Slider>(name, parent);
            s.maxValue = max;
            s.minValue = min;
            s.value = value;
            if (onChange != null)
            {
                s.onValueChanged.AddPersistent(onChange);
            }
            return s;
        }

        internal static Dropdown Drop(string name, Transform parent, UnityAction<int> onChange)
        {
            Dropdown d = Ui<Dropdown>(name, parent);
            d.options.AddRange(new[] { "Low", "Medium", "High", "Ultra" });
            d.onValueChanged.AddPersistent(onChange);
            return d;
        }

        /// <summary>A box collider, a trigger unless solid.</summary>
        internal static BoxCollider Box(this GameObject g, Vector3 size, Vector3 center = default, bool solid = false)
        {
            BoxCollider c = g.Add<BoxCollider>();
            c.size = size;
            c.center = center;
            c.isTrigger = !solid;
            return c;
        }

        public static AudioClip Clip(string name, float length = 1f)
        {
            return new AudioClip(name, length);
        }

        public static AudioClip[] Clips(string name, int n, float length = 1f)
        {
            AudioClip[] a = new AudioClip[n];
            for (int i = 0; i < n; i++)
            {
                a[i] = Clip(name + "_" + i, length);
            }
            return a;
        }

        public static Sprite Spr(string name)
        {
            return new Sprite { name = name };
        }

        public static T Asset<T>(string name) where T : ScriptableObject
        {
            T a = ScriptableObject.CreateInstance<T>();
            a.name = name;
            return a;
        }

        /// <summary>A dialogue asset with neutral placeholder pages, ending in the given event.</summary>
        public static Dialoge Dial(string name, MyTPS.Events.EventSystem end, bool ring = false, string who = "Thomas")
        {
            Dialoge d = Asset<Dialoge>(name);
            d.portraits = new[] { Spr(who) };
            for (int i = 1; i <= 2; i++)
            {
                d.pages.Add(new Dialoge.Page { nameNPS = who, text = "Page " + i, anim = ring && i == 1 });
            }
            d.endDial = end;
            return d;
        }

        public static T Ev<T>() where T : MyTPS.Events.EventSystem
        {
            return Asset<T>(typeof(T).Name);
        }
    }

    /// <summary>
    /// Stands in for the punch animation clips: as a punch starts (the Animator's "punch" bool
    /// turning on) their events switch the chosen fist's collider on and call
    /// MeleeFight.CheckForHit and PlaySFX, then HitDis and the collider off as the clip ends.
    /// </summary>
    public class PunchClip : MonoBehaviour
    {
        static readonly int punch = Animator.StringToHash("punch"), random = Animator.StringToHash("punchRandom");
        Animator anim;
        MeleeFight fight;
        float t = -1f;
        bool was;
        int limb;

        void Start()
        {
            anim = GetComponent<Animator>();
            fight = GetComponent<MeleeFight>();
        }

        void Update()
        {
            bool on = anim.GetBool(punch);
            if (on && !was && t < 0f)
            {
                t = 0f;
                limb = (int)anim.GetFloat(random) % fight.limbs.Length;
            }
            was = on;
            if (t < 0f)
            {
                return;
            }
            float before = t;
            t += Time.deltaTime;
            if (before < 0.1f && t >= 0.1f)
            {
                fight.limbs[limb].GetComponent<Collider>().enabled = true;
                fight.CheckForHit(limb);
                fight.PlaySFX();
            }
            if (t >= 0.3f)
            {
                fight.HitDis(limb);
                fight.limbs[limb].GetComponent<Collider>().enabled = false;
                t = -1f;
            }
        }
    }
}
