// Stand-in for Unity's built-in components and assets: 2D physics data (not simulated: the host
// sends collisions), sprites, the camera, GUI drawing, audio and the animator.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1;
        public float mass = 1;
    }

    public class CircleCollider2D : Behaviour
    {
        public float radius = 0.5f;
    }

    public class EdgeCollider2D : Behaviour
    {
        public Vector2[] points;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public class Texture : Object
    {
    }

    public enum FilterMode
    {
        Point,
        Bilinear,
        Trilinear
    }

    public class Texture2D : Texture
    {
        public FilterMode filterMode = FilterMode.Bilinear;
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Bounds bounds;

        /// <summary>
        /// The sprite measures rect's pixels divided by pixelsPerUnit, in world units.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, bounds = new Bounds { size = new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit) } };
        }
    }

    public class Renderer : Component
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;

        public Bounds bounds {
            get { return new Bounds { size = new Vector3(sprite.bounds.size.x * transform.localScale.x, sprite.bounds.size.y * transform.localScale.y) }; }
        }
    }

    /// <summary>
    /// Orthographic: the screen's centre is the camera's position, and a pixel measures
    /// 2 × orthographicSize / Screen.height world units.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main {
            get { return (Camera)FindObjectOfType(typeof(Camera)); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 at = transform.position;
            return new Vector3(at.x + (position.x - Screen.width / 2f) * unit, at.y + (position.y - Screen.height / 2f) * unit, at.z + position.z);
        }
    }

    public static class GUI
    {
        /// <summary>
        /// What OnGUI drew this frame, for the host to read.
        /// </summary>
        internal static List<(Rect rect, Texture image)> drawn = new List<(Rect, Texture)>();

        public static void DrawTexture(Rect position, Texture image)
        {
            drawn.Add((position, image));
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class CanvasRenderer : Component
    {
        internal Texture texture;

        public void SetTexture(Texture texture)
        {
            this.texture = texture;
        }
    }

    public class AudioClip : Object
    {
        internal float length;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>
    /// Plays from Play until Stop, or until the clip's length has passed in unscaled time.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        AudioClip playing;
        float startedAt;

        public bool isPlaying {
            get { return playing != null && Time.unscaledTime - startedAt < playing.length; }
        }

        public void Play()
        {
            playing = clip;
            startedAt = Time.unscaledTime;
        }

        public void Stop()
        {
            playing = null;
        }
    }

    public class Animator : Behaviour
    {
        internal string state;
        internal float normalizedTime;

        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            this.normalizedTime = normalizedTime;
        }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>
    /// Exposed parameters in dB; one never set reads false and 0.
    /// </summary>
    public class AudioMixer : Object
    {
        Dictionary<string, float> values = new Dictionary<string, float>();

        public bool GetFloat(string name, out float value)
        {
            return values.TryGetValue(name, out value);
        }

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }
    }
}
