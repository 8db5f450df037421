// Headless stand-in for Unity's built-in components and assets (not Unity): they hold their values,
// nothing is drawn or heard. The camera has an orthographic model for coordinate conversions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        [SerializeField] private int _width;
        [SerializeField] private int _height;

        public int width
        {
            get => _width;
            internal set => _width = value;
        }

        public int height
        {
            get => _height;
            internal set => _height = value;
        }
    }

    public enum TextureFormat
    {
        ARGB32 = 5
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// The texture format and mip chain flag are ignored here; only the size is stored, while
        /// Unity allocates a texture in that format.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height)
        {
        }

        /// <summary>
        /// Takes the size of a PNG or JPEG image (the pixels are not kept).
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            if (!ImageSize.TryRead(data, out var imageWidth, out var imageHeight))
            {
                return false;
            }

            width = imageWidth;
            height = imageHeight;
            return true;
        }
    }

    /// <summary>
    /// Reads the pixel size from PNG and JPEG headers.
    /// </summary>
    internal static class ImageSize
    {
        internal static bool TryRead(byte[] data, out int width, out int height)
        {
            width = height = 0;
            if (data == null || data.Length < 24)
            {
                return false;
            }

            if (data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return true;
            }

            if (data[0] != 0xFF || data[1] != 0xD8)
            {
                return false;
            }

            var index = 2;
            while (index + 9 < data.Length && data[index] == 0xFF)
            {
                var marker = data[index + 1];
                var length = (data[index + 2] << 8) | data[index + 3];
                if (marker >= 0xC0 && marker <= 0xC3)
                {
                    height = (data[index + 5] << 8) | data[index + 6];
                    width = (data[index + 7] << 8) | data[index + 8];
                    return true;
                }

                index += 2 + length;
            }

            return false;
        }
    }

    public class Sprite : Object
    {
        [SerializeField] private Rect _rect;

        public Rect rect => _rect;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // The pivot is ignored and not kept, unlike Unity's Sprite, which stores it and
            // exposes it through its pivot property.
            return new Sprite { _rect = rect, name = texture != null ? texture.name : "" };
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<int, float> _floats = new Dictionary<int, float>();

        public Material()
        {
        }

        public Material(Material source)
        {
            _floats = new Dictionary<int, float>(source._floats);
        }

        public void SetFloat(int nameID, float value) => _floats[nameID] = value;
    }

    public class Shader : Object
    {
        public static int PropertyToID(string name) => Animator.StringToHash(name);
    }

    public class Renderer : Component
    {
        [SerializeField] private bool _enabled = true;
        [SerializeField] private int _sortingOrder;
        [SerializeField] private string _sortingLayerName = "Default";
        [SerializeField] private Material _material;
        private bool _materialInstanced;

        public bool enabled
        {
            get => _enabled;
            set => _enabled = value;
        }

        public int sortingOrder
        {
            get => _sortingOrder;
            set => _sortingOrder = value;
        }

        public string sortingLayerName
        {
            get => _sortingLayerName;
            set => _sortingLayerName = value;
        }

        public Material material
        {
            get
            {
                if (!_materialInstanced)
                {
                    _material = _material == null ? new Material() : new Material(_material);
                    _materialInstanced = true;
                }

                return _material;
            }
            set
            {
                _material = value;
                _materialInstanced = false;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite _sprite;

        public Sprite sprite
        {
            get => _sprite;
            set => _sprite = value;
        }
    }

    /// <summary>
    /// An orthographic camera looking at its position; the screen is Screen.width x Screen.height.
    /// </summary>
    public class Camera : Behaviour
    {
        [SerializeField] private float _orthographicSize = 5f;

        /// <summary>
        /// Any enabled Camera can be returned here, the first one found; Unity's Camera.main only
        /// returns an enabled camera tagged "MainCamera".
        /// </summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(camera => camera.enabled);

        public float orthographicSize
        {
            get => _orthographicSize;
            set => _orthographicSize = value;
        }

        private float HalfWidth => _orthographicSize * Screen.width / Screen.height;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            // Only the camera's position is used; its rotation, field of view and projection mode
            // are ignored, unlike Unity's conversions, which use the full camera transform and
            // projection.
            var center = transform.position;
            return new Vector3(((position.x - center.x) / HalfWidth * 0.5f + 0.5f) * Screen.width, ((position.y - center.y) / _orthographicSize * 0.5f + 0.5f) * Screen.height, position.z - center.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var center = transform.position;
            return new Vector3(center.x + (position.x / Screen.width - 0.5f) * 2 * HalfWidth, center.y + (position.y / Screen.height - 0.5f) * 2 * _orthographicSize, center.z + position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    /// <summary>
    /// Keeps the parameters written to it; plays no clips, so animation events are called by the host.
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<int, float> _floats = new Dictionary<int, float>();
        private readonly Dictionary<int, bool> _bools = new Dictionary<int, bool>();
        private readonly HashSet<int> _triggers = new HashSet<int>();

        public static int StringToHash(string name)
        {
            unchecked
            {
                var hash = (int)2166136261;
                foreach (var character in name ?? "")
                {
                    hash = (hash ^ character) * 16777619;
                }

                return hash;
            }
        }

        public void SetTrigger(string name) => _triggers.Add(StringToHash(name));

        public void SetBool(string name, bool value) => _bools[StringToHash(name)] = value;

        public void SetFloat(int id, float value) => _floats[id] = value;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // The channel count and stream flag are ignored; only the name and the length in
            // seconds (samples divided by frequency) are kept.
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>
    /// A silent source: it plays for the clip's length (or until stopped when looping).
    /// </summary>
    public class AudioSource : Behaviour
    {
        private bool _playing;
        private float _startTime;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }

        /// <summary>
        /// With loop set this reports playing even when no clip is assigned, unlike Unity, where a
        /// source without a clip does not play.
        /// </summary>
        public bool isPlaying => _playing && (loop || (clip != null && Time.time < _startTime + clip.length));

        public void Play()
        {
            _playing = true;
            _startTime = Time.time;
        }

        public void Stop() => _playing = false;
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Play and Stop are empty here, unlike Unity, where they start and stop the system's
        /// emission and simulation.
        /// </summary>
        public void Play()
        {
        }

        public void Stop()
        {
        }
    }

    [Serializable]
    public class AnimationCurve
    {
    }

    public class PolygonCollider2D : Behaviour
    {
    }

    public static class Gizmos
    {
        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }

    /// <summary>
    /// Loads a file:// URL at once.
    /// </summary>
    public class WWW : CustomYieldInstruction
    {
        public WWW(string url)
        {
            // The file behind the URL's local path is read at once; any failure, including a
            // non-file URL, just leaves an empty byte array with no error, while Unity's WWW
            // downloads in the background and reports failures through its error property.
            try
            {
                bytes = File.ReadAllBytes(new Uri(url).LocalPath);
            }
            catch (Exception)
            {
                bytes = new byte[0];
            }
        }

        public byte[] bytes { get; }

        public override bool keepWaiting => false;

        public Texture2D texture
        {
            get
            {
                var result = new Texture2D(2, 2);
                result.LoadImage(bytes);
                return result;
            }
        }

        public void LoadImageIntoTexture(Texture2D texture) => texture.LoadImage(bytes);
    }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
    }
}
