// Stand-in for the Unity engine (not served here): plain value types, cameras, textures, audio and logging.
using System;
using System.Linq;
using System.Text.Json;

namespace UnityEngine {
    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Quaternion {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w) {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }
    }

    public class Camera : Behaviour {
        public RenderTexture targetTexture;

        public static Camera main {
            get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera"); }
        }
    }

    public enum TextureWrapMode {
        Repeat,
        Clamp
    }

    public class Texture : Object {
        public int width;
        public int height;
        public TextureWrapMode wrapMode;
        public TextureWrapMode wrapModeU;
        public TextureWrapMode wrapModeV;
    }

    public enum RenderTextureFormat {
        ARGB32 = 0,
        BGRA32 = 20
    }

    public class RenderTexture : Texture {
        public readonly RenderTextureFormat format;

        /// <summary>
        /// The depth and mipCount arguments are ignored and no texture memory exists, so Release
        /// does nothing, unlike Unity's RenderTexture, which allocates and frees a GPU texture.
        /// </summary>
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format, int mipCount) {
            this.width = width;
            this.height = height;
            this.format = format;
        }

        public void Release() {
        }
    }

    public class Material : Object {
        public Texture mainTexture;
    }

    public class Renderer : Component {
        private Material instance;

        public Material material {
            get { return instance ?? (instance = new Material()); }
            set { instance = value; }
        }
    }

    public class MeshRenderer : Renderer {
    }

    public class AudioSource : Behaviour {
        public bool loop;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Play and Stop only flip isPlaying in this stub and no sound plays, whereas Unity plays
        /// the clip and clears isPlaying when a non-looping clip ends.
        /// </summary>
        public void Play() {
            isPlaying = true;
        }

        public void Stop() {
            isPlaying = false;
        }
    }

    public struct WebCamDevice {
    }

    public static class SystemInfo {
        /// <summary>
        /// Always Null in this stub, unlike Unity, which reports the graphics API actually in use.
        /// </summary>
        public static Rendering.GraphicsDeviceType graphicsDeviceType {
            get { return Rendering.GraphicsDeviceType.Null; }
        }
    }

    public static class JsonUtility {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) {
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json) {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }

    public enum LogType {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Application {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        internal static void Write(object message, LogType type) {
            Console.WriteLine(type == LogType.Log ? message : type + ": " + message);
            logMessageReceived?.Invoke(message?.ToString(), "", type);
        }
    }

    public static class Debug {
        public static void Log(object message) {
            Application.Write(message, LogType.Log);
        }

        public static void LogWarning(object message) {
            Application.Write(message, LogType.Warning);
        }

        public static void LogError(object message) {
            Application.Write(message, LogType.Error);
        }

        public static void LogException(Exception exception) {
            Application.Write(exception, LogType.Exception);
        }
    }
}

namespace UnityEngine.Rendering {
    public enum GraphicsDeviceType {
        Direct3D11 = 2,
        Null = 4,
        Metal = 16,
        Direct3D12 = 18,
        Vulkan = 21
    }
}

namespace UnityEngine.Events {
    public delegate void UnityAction();

    public class UnityEvent {
        private UnityAction calls;

        public void AddListener(UnityAction call) {
            calls += call;
        }

        public void Invoke() {
            calls?.Invoke();
        }
    }
}

namespace UnityEngine.UI {
    public class RawImage : MonoBehaviour {
        public Texture texture;
    }

    public class Text : MonoBehaviour {
        public string text;
    }

    public class InputField : MonoBehaviour {
        public string text;
    }

    public class Button : MonoBehaviour {
        public class ButtonClickedEvent : Events.UnityEvent {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
    }
}

namespace AOT {
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute {
        public MonoPInvokeCallbackAttribute(Type type) {
        }
    }
}
