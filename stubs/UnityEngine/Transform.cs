// Stand-in for Unity's UnityEngine.Transform and RectTransform (the engine cannot run here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The hierarchy (parent, ordered children) and plain position, rotation and scale values;
    /// world values equal local ones.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        Vector3 place;
        Vector3 angles;
        Vector3 scale = Vector3.one;

        public Vector3 position { get { return place; } set { place = value; } }

        public Vector3 localPosition { get { return place; } set { place = value; } }

        public Vector3 eulerAngles { get { return angles; } set { angles = value; } }

        public Vector3 localEulerAngles { get { return angles; } set { angles = value; } }

        public Vector3 localScale { get { return scale; } set { scale = value; } }

        /// <summary>The facing direction from the pitch (x) and yaw (y) angles.</summary>
        public Vector3 forward
        {
            get
            {
                double pitch = angles.x * Math.PI / 180, yaw = angles.y * Math.PI / 180;
                return new Vector3((float)(Math.Cos(pitch) * Math.Sin(yaw)), (float)-Math.Sin(pitch), (float)(Math.Cos(pitch) * Math.Cos(yaw)));
            }
            set
            {
                float length = value.magnitude;
                if (length > 1e-6f)
                {
                    angles = new Vector3((float)(-Math.Asin(value.y / length) * 180 / Math.PI), (float)(Math.Atan2(value.x, value.z) * 180 / Math.PI), angles.z);
                }
            }
        }

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value); }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>The direct child of that name; "a/b" goes down a path.</summary>
        public Transform Find(string n)
        {
            Transform found = this;
            foreach (string part in n.Split('/'))
            {
                found = found.children.Find(c => c.name == part);
                if (found is null)
                {
                    return null;
                }
            }
            return found;
        }

        public Transform FindChild(string n)
        {
            return Find(n);
        }

        /// <summary>Moves under the new parent (last child); world and local values are the same here.</summary>
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Attach(p);
            if (!Engine.building)
            {
                gameObject.Refresh();
            }
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public void SetSiblingIndex(int index)
        {
            if (!(parentT is null))
            {
                parentT.children.Remove(this);
                parentT.children.Insert(Math.Clamp(index, 0, parentT.children.Count), this);
            }
        }

        public int GetSiblingIndex()
        {
            return parentT is null ? 0 : parentT.children.IndexOf(this);
        }

        public void Rotate(Vector3 axis, float angle)
        {
            angles += axis * angle;
        }

        public void LookAt(Transform target)
        {
            forward = target.position - position;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        internal void Attach(Transform p)
        {
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
        }
    }

    /// <summary>Every GameObject here carries a RectTransform, so UI lookups find one.</summary>
    public class RectTransform : Transform
    {
    }
}
