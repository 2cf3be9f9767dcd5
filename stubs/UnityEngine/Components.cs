// Stand-in for Unity's built-in components and assets: Camera (orthographic mapping between screen
// and world), renderers, sprites, materials, animator, audio, colliders and physics queries.
// Assets are blank placeholders; a blank sprite is 1 x 1 world units. Audio plays nothing but keeps its state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = Screen.height / 200f;
        public int cullingMask = -1;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public Vector3 ScreenToViewportPoint(Vector3 _point) { return new Vector3(_point.x / Screen.width, _point.y / Screen.height, _point.z); }

        public Vector3 ViewportToWorldPoint(Vector3 _point)
        {
            Vector3 kCenter = transform.position;
            // The returned z is the given z unchanged, unlike Unity, which treats it as a distance
            // in front of the camera; the camera's rotation and the orthographic flag are not used
            // either.
            return new Vector3(kCenter.x + (_point.x - 0.5f) * 2f * orthographicSize * aspect, kCenter.y + (_point.y - 0.5f) * 2f * orthographicSize, _point.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 _point)
        {
            Vector3 kCenter = transform.position;
            return new Vector3((_point.x - kCenter.x) / (2f * orthographicSize * aspect) + 0.5f, (_point.y - kCenter.y) / (2f * orthographicSize) + 0.5f, _point.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 _point) { return ViewportToWorldPoint(ScreenToViewportPoint(_point)); }

        public Ray ScreenPointToRay(Vector3 _point)
        {
            Vector3 kWorld = ScreenToWorldPoint(_point);
            return new Ray(new Vector3(kWorld.x, kWorld.y, transform.position.z), Vector3.forward);
        }
    }

    //-------------------------------------------------------------------
    public class Texture : Object { }

    public class Sprite : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Vector2> vOffsets = new Dictionary<string, Vector2>();
        readonly Dictionary<string, float> vFloats = new Dictionary<string, float>();

        public Vector2 GetTextureOffset(string _name) { return vOffsets.TryGetValue(_name, out Vector2 kValue) ? kValue : Vector2.zero; }
        public void SetTextureOffset(string _name, Vector2 _value) { vOffsets[_name] = _value; }
        public void SetFloat(string _name, float _value) { vFloats[_name] = _value; }
    }

    public abstract class Renderer : Component
    {
        Material vMaterial;

        public bool enabled = true;

        public Material material
        {
            get { return vMaterial ??= new Material { name = name }; }
        }

        public abstract Bounds bounds { get; }

        // the world scale of the object: a plain product of local scales
        protected Vector3 worldScale
        {
            get
            {
                Vector3 kScale = Vector3.one;
                for (Transform kNode = transform; kNode != null; kNode = kNode.parent) { kScale = Vector3.Scale(kScale, kNode.localScale); }
                return kScale;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        public override Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(new Vector3(1f, 1f, 0f), worldScale)); } }
    }

    //-------------------------------------------------------------------
    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;

        // the state last played by name
        public string playingState { get; private set; }

        /// <summary>
        /// string.GetHashCode can give a different number in each .NET process, unlike Unity's
        /// hash, which stays the same from run to run.
        /// </summary>
        public static int StringToHash(string _name) { return _name.GetHashCode(); }

        public void Play(string _stateName) { playingState = _stateName; }

        public void Play(int _stateNameHash) { playingState = null; }
    }

    //-------------------------------------------------------------------
    public class AudioClip : Object { }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = enabled && clip != null;
            if (isPlaying) { Debug.Log("audio: " + clip.name + (loop ? " (loop)" : string.Empty)); }
        }

        public void Stop() { isPlaying = false; }

        public void PlayOneShot(AudioClip _clip)
        {
            if (enabled && _clip != null) { Debug.Log("audio: " + _clip.name); }
        }
    }

    //-------------------------------------------------------------------
    public class Collider : Component { }

    public abstract class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        public Vector2 offset = Vector2.zero;

        internal bool contains(Vector2 _point)
        {
            Vector3 kCenter = transform.position + (Vector3)offset;
            // The box ignores the object's scale and rotation, unlike Unity, where a BoxCollider2D
            // scales and turns with its transform.
            return Math.Abs(_point.x - kCenter.x) <= size.x * 0.5f && Math.Abs(_point.y - kCenter.y) <= size.y * 0.5f;
        }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask _mask) { return _mask.value; }
        public static implicit operator LayerMask(int _value) { return new LayerMask { value = _value }; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Collider collider { get; set; }
    }

    // 3D physics finds nothing
    public static class Physics
    {
        public static bool Raycast(Ray _ray, out RaycastHit _hit, float _distance, int _layerMask)
        {
            _hit = new RaycastHit();
            return false;
        }

        public static RaycastHit[] RaycastAll(Ray _ray, float _distance, int _layerMask) { return new RaycastHit[0]; }
    }

    // overlap tests over active BoxCollider2D rectangles
    public static class Physics2D
    {
        /// <summary>
        /// The layer mask is ignored and only BoxCollider2D shapes are tested, unlike Unity, which
        /// filters by layer and tests every kind of 2D collider.
        /// </summary>
        public static int OverlapPointNonAlloc(Vector2 _point, Collider2D[] _results, int _layerMask)
        {
            int kCount = 0;
            foreach (GameObject kObject in Engine.liveObjects)
            {
                foreach (BoxCollider2D kBox in kObject.GetComponents<BoxCollider2D>())
                {
                    if (kCount >= _results.Length) { return kCount; }
                    if (kBox.enabled && kBox.contains(_point)) { _results[kCount++] = kBox; }
                }
            }
            return kCount;
        }
    }
}
