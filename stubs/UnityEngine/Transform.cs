// Stand-in for the engine's Transform: 2D with depth. World position, rotation about z and scale
// compose through the parents; setting position or parent keeps the world placement.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        float localAngle;
        Vector3 localScl = new Vector3(1, 1, 1);

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }
        public Vector3 localEulerAngles
        {
            get { return new Vector3(0, 0, Wrap(localAngle)); }
            set { localAngle = Wrap(value.z); }
        }
        /// <summary>
        /// Only rotation about z is kept: the x and y angles of a set rotation are dropped, as in
        /// Rotate and localEulerAngles, where Unity keeps the full 3D rotation.
        /// </summary>
        public Quaternion rotation
        {
            get { return Quaternion.Euler(0, 0, WorldAngle); }
            set { localAngle = Wrap(value.eulerAngles.z - (parentT == null ? 0 : parentT.WorldAngle)); }
        }
        /// <summary>
        /// Internal in this stub; Unity exposes lossyScale publicly.
        /// </summary>
        internal Vector3 lossyScale
        {
            get
            {
                if (parentT == null) return localScl;
                Vector3 p = parentT.lossyScale;
                return new Vector3(p.x * localScl.x, p.y * localScl.y, p.z * localScl.z);
            }
        }
        internal float WorldAngle { get { return localAngle + (parentT == null ? 0 : parentT.WorldAngle); } }

        public Vector3 position
        {
            get { return parentT == null ? localPos : parentT.TransformPoint(localPos); }
            set { localPos = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }

        public Transform parent
        {
            get { return parentT; }
            set
            {
                Vector3 world = position;
                float angle = WorldAngle;
                Vector3 scale = lossyScale;
                parentT?.children.Remove(this);
                parentT = value;
                value?.children.Add(this);
                position = world;
                localAngle = Wrap(angle - (value == null ? 0 : value.WorldAngle));
                if (value != null)
                {
                    Vector3 ps = value.lossyScale;
                    localScl = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
                }
                else localScl = scale;
                if (value != null && gameObject.activeInHierarchy) Engine.AwakeTree(gameObject);
            }
        }
        public Transform root { get { return parentT == null ? this : parentT.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public Transform FindChild(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children) if (c.name == part && !c.destroyed) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public void Translate(Vector3 v)
        {
            Vector2 d = Rotate2(new Vector2(v.x, v.y), WorldAngle);
            position = position + new Vector3(d.x, d.y, v.z);
        }
        public void Rotate(Vector3 euler) { localAngle = Wrap(localAngle + euler.z); }

        public Vector3 TransformPoint(Vector3 local)
        {
            Vector3 s = lossyScale;
            Vector2 d = Rotate2(new Vector2(local.x * s.x, local.y * s.y), WorldAngle);
            Vector3 p = position;
            return new Vector3(p.x + d.x, p.y + d.y, p.z + local.z * s.z);
        }
        public Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 p = position;
            Vector3 s = lossyScale;
            Vector2 d = Rotate2(new Vector2(world.x - p.x, world.y - p.y), -WorldAngle);
            return new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(world.z - p.z, s.z));
        }

        internal void CopyPlacement(Transform from)
        {
            localPos = from.localPos;
            localAngle = from.localAngle;
            localScl = from.localScl;
        }

        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
        static float Wrap(float a)
        {
            a %= 360f;
            if (a < 0) a += 360f;
            if (a >= 360f) a -= 360f;
            return a;
        }
        static Vector2 Rotate2(Vector2 v, float degrees)
        {
            if (degrees % 360f == 0) return v;
            double r = degrees * Math.PI / 180.0;
            double c = Math.Cos(r), s = Math.Sin(r);
            return new Vector2((float)(v.x * c - v.y * s), (float)(v.x * s + v.y * c));
        }
    }
}
