// Stand-in for the engine's built-in components (Unity): renderers and sprites, sorting layers, the camera
// (orthographic: screen x,y map one to one to world x,y), box colliders and Physics.RaycastAll against them,
// particle systems, animators and audio as holders of state (no device draws or plays anything).
// Written from the game's calls; not the engine's source.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        public int width;
        public int height;
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;
        public Vector2 pivot;
        public float pixelsPerUnit = 100;

        /// <summary>
        /// Centred on the origin whatever the pivot; Unity offsets a sprite's bounds centre by its
        /// pivot.
        /// </summary>
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0)); } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = "Sprite" };
        }
    }

    public static class SortingLayer
    {
        static readonly List<string> names = new List<string> { "Default" };

        public static int NameToID(string name)
        {
            // An unknown name is added and given the next index; Unity knows only the layers
            // defined in the project settings and adds none.
            if (!names.Contains(name))
            {
                names.Add(name);
            }
            return names.IndexOf(name);
        }
        public static string IDToName(int id) { return id >= 0 && id < names.Count ? names[id] : string.Empty; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public int sortingLayerID;

        public string sortingLayerName { get { return SortingLayer.IDToName(sortingLayerID); } set { sortingLayerID = SortingLayer.NameToID(value); } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class SpriteRenderer : Renderer
    {
        Sprite m_Sprite;
        Vector2 m_Size;
        public Color color = Color.white;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                m_Sprite = value;
                if (value != null)
                {
                    m_Size = value.bounds.size;
                }
            }
        }
        public Vector2 size { get { return m_Size; } set { m_Size = value; } }
        public override Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.Scale(new Vector3(m_Size.x, m_Size.y, 0), transform.lossyScale)); }
        }
    }


    public class Collider : Component
    {
        public bool enabled = true;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds
        {
            // Aligned to the world axes, ignoring rotation; Unity's collider bounds enclose the
            // rotated box.
            get { return new Bounds(transform.position + center, Vector3.Scale(size, transform.lossyScale)); }
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
        public Vector3 point { get; internal set; }
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;

        /// <summary>Every enabled box collider of an active object in the layer mask that the ray meets, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0)
                {
                    continue;
                }
                if (c.bounds.IntersectRay(ray, out float distance) && distance <= maxDistance)
                {
                    // A ray starting inside a box hits it at distance 0 here; Unity's raycasts
                    // skip colliders that contain the ray's origin.
                    distance = Math.Max(distance, 0);
                    hits.Add(new RaycastHit { collider = c, distance = distance, point = ray.GetPoint(distance) });
                }
            }
            // Sorted nearest first here; Unity's RaycastAll gives no guaranteed order.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float fieldOfView = 60;

        /// <summary>The first enabled camera of an active object tagged MainCamera, else the first enabled one.</summary>
        public static Camera main
        {
            get
            {
                Camera[] cameras = FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();
                // With no enabled camera tagged MainCamera this falls back to any enabled camera;
                // Unity returns null.
                return cameras.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? cameras.FirstOrDefault();
            }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public Ray ScreenPointToRay(Vector3 pos) { return new Ray(new Vector3(pos.x, pos.y, transform.position.z), Vector3.forward); }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return new Vector3(position.x, position.y, transform.position.z + position.z); }
        public Vector3 WorldToScreenPoint(Vector3 position) { return new Vector3(position.x, position.y, position.z - transform.position.z); }
    }


    public class Canvas : Behaviour
    {
        public Camera worldCamera;
        public int sortingOrder;
    }

    public class ParticleSystem : Component
    {
        [NonSerialized] bool playing;
        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
        public void Clear() { }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();

        /// <summary>
        /// Uses string.GetHashCode, so the IDs differ from Unity's; compare them only with IDs made
        /// here.
        /// </summary>
        public static int StringToHash(string name) { return name.GetHashCode(); }
        public void SetBool(int id, bool value) { bools[id] = value; }
        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public bool GetBool(int id) { return bools.TryGetValue(id, out bool v) && v; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
    }

    public class AudioClip : Object
    {
        public float length;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        [NonSerialized] bool playing;
        [NonSerialized] public AudioClip LastOneShot;

        public bool isPlaying { get { return playing && clip != null && isActiveAndEnabled; } }
        public void Play() { playing = true; }
        /// <summary>
        /// The delay is ignored and playback counts as started at once.
        /// </summary>
        public void PlayDelayed(float delay) { playing = true; }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { LastOneShot = clip; }
    }
}
