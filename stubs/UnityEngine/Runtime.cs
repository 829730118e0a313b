// Stand-in for Unity's runtime services (UnityEngine): Time, Input, Camera, Application, Debug, Gizmos, JsonUtility, LayerMask, attributes.
using System;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get { return 0.02f; } }
        /// <summary>
        /// This is the game time set by Host, so it moves only when the simulation advances.
        /// Unity's value is wall-clock time since startup, independent of time scale.
        /// </summary>
        public static float realtimeSinceStartup { get { return time; } }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch { public TouchPhase phase; public Vector2 position; }

    public static class Input
    {
        internal static bool mouse_down;
        public static bool touchSupported { get { return false; } }
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { throw new ArgumentException("no touch " + index); }
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only the left button can be held in this stub, so any other button number gives false.
        /// Unity reports the right and middle buttons as well.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouse_down; }
    }

    /// <summary>The screen is 800 x 600 pixels; the camera shows PixelsPerUnit pixels a world unit, centred on its position.</summary>
    public class Camera : Behaviour
    {
        public const float PixelsPerUnit = 50, ScreenWidth = 800, ScreenHeight = 600;
        public static Camera main { get { return Host.Find<Camera>(); } }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - ScreenWidth / 2) / PixelsPerUnit, c.y + (p.y - ScreenHeight / 2) / PixelsPerUnit, c.z + p.z);
        }
    }

    public enum SystemLanguage { Chinese, Dutch, English, French, German, Italian, Japanese, Korean, Norwegian, Portuguese, Spanish, ChineseSimplified, ChineseTraditional, Unknown }

    public static class Application
    {
        public static string persistentDataPath { get { return Host.DataPath; } }

        // Read from LANG: es_ES.UTF-8 is Spanish, zh_CN simplified and zh_TW traditional Chinese.
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = (Environment.GetEnvironmentVariable("LANG") ?? "").Split('.')[0];
                if (lang == "zh_CN" || lang == "zh_SG") return SystemLanguage.ChineseSimplified;
                if (lang == "zh_TW" || lang == "zh_HK") return SystemLanguage.ChineseTraditional;
                switch (lang.Split('_')[0])
                {
                    case "zh": return SystemLanguage.Chinese;
                    case "nl": return SystemLanguage.Dutch;
                    case "en": return SystemLanguage.English;
                    case "fr": return SystemLanguage.French;
                    case "de": return SystemLanguage.German;
                    case "it": return SystemLanguage.Italian;
                    case "ja": return SystemLanguage.Japanese;
                    case "ko": return SystemLanguage.Korean;
                    case "nb": case "nn": case "no": return SystemLanguage.Norwegian;
                    case "pt": return SystemLanguage.Portuguese;
                    case "es": return SystemLanguage.Spanish;
                    default: return SystemLanguage.Unknown;
                }
            }
        }

        /// <summary>
        /// This stub only writes the address to the console. Unity opens it with the platform's
        /// browser or handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    // Drawing in the editor: nothing to do here.
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    /// <summary>Public and [SerializeField] fields only, through Newtonsoft.Json; malformed JSON throws ArgumentException.</summary>
    public static class JsonUtility
    {
        private class FieldsOnly : DefaultContractResolver
        {
            protected override System.Collections.Generic.List<MemberInfo> GetSerializableMembers(Type t)
            {
                return new System.Collections.Generic.List<MemberInfo>(Array.FindAll(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic),
                    f => !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))));
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization serialization)
            {
                JsonProperty p = base.CreateProperty(member, serialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }

        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsOnly(), ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        public static string ToJson(object o) { return JsonConvert.SerializeObject(o, settings); }

        public static void FromJsonOverwrite(string json, object target)
        {
            try { JsonConvert.PopulateObject(json, target, settings); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }
    }

    public struct LayerMask
    {
        internal static string[] names = new string[32];
        public int value;
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
        public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string item) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}
