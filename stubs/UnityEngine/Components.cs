// Stand-in for the engine's built-in components. They only hold their state (no drawing, no
// sound); art and sound are blank placeholders: a Sprite with a name, an AudioClip with a length.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        Rect viewport = new Rect(0, 0, 1, 1);
        public Rect rect { get { return viewport; } set { viewport = value; } }
        public int pixelWidth { get { return (int)(viewport.width * Screen.width); } }
        public int pixelHeight { get { return (int)(viewport.height * Screen.height); } }
        public float aspect { get { return pixelHeight == 0 ? 0 : (float)pixelWidth / pixelHeight; } }

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.SceneObjects())
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        Camera c = go.GetComponent<Camera>();
                        if (c != null && c.enabled) return c;
                    }
                return null;
            }
        }
        float UnitsPerPixel { get { return pixelHeight == 0 ? 0 : 2f * orthographicSize / pixelHeight; } }
        /// <summary>
        /// Works as an unrotated orthographic camera in every case, since the stub has no
        /// projection setting; Unity's Camera honours its rotation and whether it is orthographic
        /// or perspective.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float u = UnitsPerPixel;
            return new Vector3(c.x + (p.x - viewport.x * Screen.width - pixelWidth / 2f) * u,
                               c.y + (p.y - viewport.y * Screen.height - pixelHeight / 2f) * u, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            float u = UnitsPerPixel;
            return new Vector3((w.x - c.x) / u + pixelWidth / 2f + viewport.x * Screen.width,
                               (w.y - c.y) / u + pixelHeight / 2f + viewport.y * Screen.height, w.z - c.z);
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        internal Vector3[] points = new Vector3[2];
        public void SetPosition(int index, Vector3 position)
        {
            // Grows the array for an index past its end; Unity's LineRenderer does not grow, and
            // its index must stay below positionCount.
            if (index >= points.Length) System.Array.Resize(ref points, index + 1);
            points[index] = position;
        }
        public Vector3 GetPosition(int index) { return points[index]; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public readonly float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public float volume = 1f;
        internal bool playing, paused;
        internal float time;
        /// <summary>Every clip handed to PlayOneShot, with its volume scale, in order.</summary>
        public readonly List<KeyValuePair<AudioClip, float>> oneShots = new List<KeyValuePair<AudioClip, float>>();
        public bool isPlaying { get { return playing; } }
        public void Play() { time = 0; paused = false; playing = clip != null; }
        public void Pause() { if (playing) { playing = false; paused = true; } }
        public void UnPause() { if (paused) { paused = false; playing = true; } }
        public void PlayOneShot(AudioClip c, float volumeScale) { oneShots.Add(new KeyValuePair<AudioClip, float>(c, volumeScale)); }
        internal void Advance(float seconds)
        {
            if (!playing) return;
            time += seconds;
            if (clip == null || time >= clip.length) { playing = false; time = 0; }
        }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string n, bool value) { bools[n] = value; }
        public bool GetBool(string n) { bool v; return bools.TryGetValue(n, out v) && v; }
    }

    public class ParticleSystem : Component
    {
        public float emissionRate = 10f;
        public Color startColor = Color.white;
        public float startSize = 1f;
        public float startLifetime = 5f;
        public float startSpeed = 5f;
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        internal Vector2 Center
        {
            get
            {
                Vector3 p = transform.TransformPoint(new Vector3(offset.x, offset.y, 0));
                return new Vector2(p.x, p.y);
            }
        }
        internal Vector2 Scale { get { Vector3 s = transform.lossyScale; return new Vector2(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }
}
