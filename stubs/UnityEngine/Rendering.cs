// Plain stand-in for Unity's engine: materials, renderers, camera, textures, sprites, quality,
// audio and animators. Nothing is drawn or heard; each part keeps the state that scripts read.
using System.Collections.Generic;
using System.Linq;
using BigGustave;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, unlike Unity, where Shader.Find returns null for a
        /// shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Shader shader;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader?.name ?? "";
        }

        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            name = source.name;
        }
    }

    public class Renderer : Component
    {
        [SerializeField] private Material shared;
        [SerializeField] private bool enabledSelf = true;
        private Material own;

        public bool enabled { get => enabledSelf; set => enabledSelf = value; }

        public Material sharedMaterial { get => shared; set => shared = value; }

        /// <summary>The renderer's own copy of its material, made on first use as Unity does.</summary>
        public Material material
        {
            get
            {
                Host.MainThreadOnly("get_material");
                if (shared != null && shared != own) shared = own = new Material(shared) { name = shared.name + " (Instance)" };
                return own;
            }
            set
            {
                Host.MainThreadOnly("set_material");
                shared = value;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float nearClipPlane = 0.3f;

        public static Camera main => Host.Live<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        private float Aspect => (float)Screen.width / Screen.height;
        private float TanHalf => Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2) / Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2);

        public Ray ScreenPointToRay(Vector3 position)
        {
            var local = new Vector3((position.x / Screen.width * 2 - 1) * TanHalf * Aspect, (position.y / Screen.height * 2 - 1) * TanHalf, 1);
            var direction = transform.rotation * local;
            return new Ray(transform.position + direction * nearClipPlane, direction);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((local.x / (local.z * TanHalf * Aspect) + 1) / 2 * Screen.width,
                (local.y / (local.z * TanHalf) + 1) / 2 * Screen.height, local.z);
        }
    }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        internal Color32[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

        /// <summary>
        /// The format and mip chain arguments are ignored here and pixels are always kept as
        /// Color32, unlike Unity, which builds the texture in the given format.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            Resize(width, height);
        }

        private void Resize(int w, int h)
        {
            width = w;
            height = h;
            pixels = Enumerable.Repeat(new Color32(205, 205, 205, 255), w * h).ToArray();
        }

        /// <summary>Reads the rendered frame, which is blank here: the region turns black.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height && destY + y < height; y++)
                for (int x = 0; x < (int)source.width && destX + x < width; x++)
                    pixels[(destY + y) * width + destX + x] = new Color32(0, 0, 0, 255);
        }

        internal bool Load(byte[] data)
        {
            Png png;
            // Only PNG data loads here, through BigGustave; Unity's LoadImage also reads JPG data.
            try { png = Png.Open(data, (IChunkVisitor)null); }
            catch { return false; }
            Resize(png.Width, png.Height);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    var p = png.GetPixel(x, height - 1 - y);
                    pixels[y * width + x] = new Color32(p.R, p.G, p.B, p.A);
                }
            return true;
        }

        internal byte[] Encode()
        {
            var builder = PngBuilder.Create(width, height, true);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    var c = pixels[y * width + x];
                    builder.SetPixel(new Pixel(c.r, c.g, c.b, c.a, false), x, height - 1 - y);
                }
            return builder.Save((PngBuilder.SaveOptions)null);
        }
    }

    public static class ImageConversion
    {
        public static bool LoadImage(this Texture2D tex, byte[] data) => tex.Load(data);
        public static byte[] EncodeToPNG(this Texture2D tex) => tex.Encode();
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        /// <summary>
        /// The rect and pivot are ignored here and cannot be read back, unlike Unity, which keeps
        /// both on the sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, name = texture.name };
    }

    public static class QualitySettings
    {
        /// <summary>
        /// The three names are fixed here; Unity gives the levels set up in the project's quality
        /// settings.
        /// </summary>
        public static string[] names => new[] { "Low", "Medium", "High" };

        public static int GetQualityLevel() => PlayerPrefs.GetInt("UnityGraphicsQuality", 2);

        /// <summary>
        /// Only the stored index changes here, and applyExpensiveChanges is ignored, unlike Unity,
        /// which switches the running quality level.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => PlayerPrefs.SetInt("UnityGraphicsQuality", index);
    }

    public class AudioClip : Object { }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        /// <summary>Plays a clip once; the host lists it in Host.sounds unless the listener is paused.</summary>
        public void PlayOneShot(AudioClip clip)
        {
            if (!AudioListener.pause && isActiveAndEnabled) Host.sounds.Add(clip.name);
        }
    }

    public class RuntimeAnimatorController : Object { }

    /// <summary>
    /// A controller the host builds: named states with a length and an optional end event (a
    /// method called by name on the animator's game object when the state has played through),
    /// and transitions taken on triggers, from one state or from any state.
    /// </summary>
    public class AnimatorController : RuntimeAnimatorController
    {
        internal readonly List<(string name, float length, string endEvent)> states = new List<(string, float, string)>();
        internal readonly List<(string from, string trigger, string to)> transitions = new List<(string, string, string)>();

        public AnimatorController AddState(string name, float length = 0, string endEvent = null)
        {
            states.Add((name, length, endEvent));
            return this;
        }

        public AnimatorController AddTransition(string from, string trigger, string to)
        {
            transitions.Add((from, trigger, to));
            return this;
        }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        private readonly List<string> triggers = new List<string>();
        private string state;
        private float stateTime;
        private bool ended;

        private AnimatorController Controller => runtimeAnimatorController as AnimatorController;

        /// <summary>The current state's name, for the host's screen.</summary>
        public string CurrentState => state;

        public void SetTrigger(string name)
        {
            if (isActiveAndEnabled && !triggers.Contains(name)) triggers.Add(name);
        }

        private void OnEnable()
        {
            triggers.Clear();
            Enter(Controller?.states.FirstOrDefault().name);
        }

        private void Enter(string name)
        {
            state = name;
            stateTime = 0;
            ended = false;
        }

        private void Update()
        {
            var controller = Controller;
            if (controller == null) return;
            var transition = controller.transitions.FirstOrDefault(t => (t.from == null || t.from == state) && triggers.Contains(t.trigger));
            if (transition.to != null)
            {
                triggers.Remove(transition.trigger);
                Enter(transition.to);
            }
            stateTime += Time.deltaTime;
            var current = controller.states.FirstOrDefault(s => s.name == state);
            if (!ended && current.endEvent != null && stateTime >= current.length)
            {
                ended = true;
                Host.SendMessage(gameObject, current.endEvent);
            }
        }
    }
}
