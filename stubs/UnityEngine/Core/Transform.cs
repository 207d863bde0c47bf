// Stand-in for the Unity engine: Transform (hierarchy, local and world pose) and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> kids = new List<Transform>();
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }

        /// <summary>Degrees in [0,360).</summary>
        public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

        /// <summary>
        /// Scales multiply axis by axis with no regard to parent rotation, so this matches Unity's
        /// lossyScale only when rotated parents are scaled evenly.
        /// </summary>
        internal Vector3 lossyScale { get { return (object)parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls); } }

        public Vector3 position
        {
            get { return (object)parentT == null ? lp : parentT.Point(lp); }
            set { lp = (object)parentT == null ? value : parentT.InversePoint(value); }
        }

        public Quaternion rotation
        {
            get { return (object)parentT == null ? lr : Quaternion.Mul(parentT.rotation, lr); }
            set { lr = (object)parentT == null ? value : Quaternion.Mul(Quaternion.Inverse(parentT.rotation), value); }
        }

        public Vector3 forward { get { return Quaternion.Rotate(rotation, Vector3.forward); } }
        public Vector3 up { get { return Quaternion.Rotate(rotation, Vector3.up); } }
        public Vector3 right { get { return Quaternion.Rotate(rotation, Vector3.right); } }

        /// <summary>World point of a point given in this transform's space.</summary>
        internal Vector3 Point(Vector3 local) { return position + Quaternion.Rotate(rotation, Vector3.Scale(lossyScale, local)); }

        internal Vector3 InversePoint(Vector3 world)
        {
            return Div(Quaternion.Rotate(Quaternion.Inverse(rotation), world - position), lossyScale);
        }

        static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }

        /// <summary>Re-parenting keeps the world pose; null detaches to the scene root.</summary>
        public Transform parent
        {
            get { return parentT; }
            set
            {
                if (ReferenceEquals(value, parentT))
                {
                    return;
                }
                Vector3 wp = position, ws = lossyScale;
                Quaternion wr = rotation;
                if ((object)parentT != null)
                {
                    parentT.kids.Remove(this);
                }
                parentT = value;
                if ((object)value != null)
                {
                    value.kids.Add(this);
                }
                position = wp;
                rotation = wr;
                ls = (object)value == null ? ws : Div(ws, value.lossyScale);
                Engine.Refresh(go);
            }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while ((object)t.parentT != null)
                {
                    t = t.parentT;
                }
                return t;
            }
        }

        public int childCount { get { return kids.Count; } }

        public Transform GetChild(int index) { return kids[index]; }

        /// <summary>Rotates by Euler degrees about the local axes.</summary>
        public void Rotate(Vector3 eulers) { lr = Quaternion.Normalize(Quaternion.Mul(lr, Quaternion.Euler(eulers))); }

        public void LookAt(Transform target) { rotation = Quaternion.LookRotation(target.position - position, Vector3.up); }

        /// <summary>Direct children in sibling order.</summary>
        public IEnumerator GetEnumerator() { return kids.ToArray().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// These three values are plain stored fields that neither affect nor update one another;
        /// in Unity, setting offsetMin or offsetMax also changes sizeDelta.
        /// </summary>
        public Vector2 sizeDelta { get; set; }
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
    }
}
