// Stand-in for the Unity engine's cameras, lights, renderers, textures, animation, audio, touch input and
// navigation agent, plain and written from the game's calls. Nothing is drawn or heard: each keeps the
// values the scripts set, an AudioSource keeps what it plays, an Animator plays each trigger's state for
// the time the host gives it. Pixels of a picture are blank.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum LightShadows { None, Hard, Soft }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }

    public class Light : Behaviour
    {
        public LightShadows shadows;
    }

    public static class RenderSettings
    {
        public static bool fog;
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Vector2 textureOffset;
        /// <summary>
        /// The property name is ignored and one offset serves every name, where Unity keeps an
        /// offset for each texture property.
        /// </summary>
        public void SetTextureOffset(string name, Vector2 offset) { textureOffset = offset; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public Color startColor, endColor;
        public float startWidth, endWidth;
        public Vector3[] positions = new Vector3[0];

        public int positionCount
        {
            get { return positions.Length; }
            set { Array.Resize(ref positions, value); }
        }

        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public enum TextureFormat { RGB24 }

    public class Texture : Object
    {
        public int width, height;
        public Color[] pixels;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        // copies from the active render texture
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture from = RenderTexture.active;
            for (int y = 0; y < (int)source.height && y + destY < height && y < from.height; y++)
                for (int x = 0; x < (int)source.width && x + destX < width && x < from.width; x++)
                    pixels[(y + destY) * width + x + destX] = from.pixels[(y + (int)source.y) * from.width + x + (int)source.x];
        }

        /// <summary>
        /// Empty, since the pixels already sit in the array; in Unity this uploads changed pixels
        /// to the graphics card.
        /// </summary>
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        /// <summary>
        /// The rect and pivot are dropped; a Unity sprite keeps both.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture }; }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state == name; }
    }

    public class Animator : Behaviour
    {
        [NonSerialized] Dictionary<string, KeyValuePair<string, float>> triggers = new Dictionary<string, KeyValuePair<string, float>>();
        [NonSerialized] Dictionary<string, float> floats = new Dictionary<string, float>();
        string defaultState = "Idle";
        string state;
        float stateEnd;

        // what the animator controller would hold: the state a trigger plays, and for how long
        public void AddTrigger(string trigger, string state, float seconds) { triggers[trigger] = new KeyValuePair<string, float>(state, seconds); }

        public void SetTrigger(string name)
        {
            KeyValuePair<string, float> s;
            if (!triggers.TryGetValue(name, out s)) return;
            state = s.Key;
            stateEnd = Time.time + s.Value;
        }

        public void SetFloat(string name, float value) { floats[name] = value; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { state = state != null && Time.time < stateEnd ? state : defaultState };
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying;
        [NonSerialized] public List<KeyValuePair<AudioClip, float>> oneShots = new List<KeyValuePair<AudioClip, float>>();

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { oneShots.Add(new KeyValuePair<AudioClip, float>(clip, volumeScale * volume)); }
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
    }

    // the host sets the touches of a frame
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public bool autoBraking = true;
    }
}
