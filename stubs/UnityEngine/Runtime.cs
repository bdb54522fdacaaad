// Plain stand-in for the Unity engine, not the engine: time, log, application settings, saved
// preferences, JSON, and Resources with blank placeholders for the game's missing art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static int frameCount { get; internal set; }
        public static double timeAsDouble { get; internal set; }

        internal static void Reset(float frameTime)
        {
            deltaTime = frameTime;
            frameCount = 0;
            timeAsDouble = 0;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        /// <summary>
        /// Set by Quit, for the host to end the game.
        /// </summary>
        public static bool quitCalled { get; internal set; }

        public static void Quit()
        {
            quitCalled = true;
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;
        public static float shadowDistance = 150;
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    /// <summary>
    /// Kept in a JSON file (path set by the host), written by Save, so a restart loads what was
    /// saved.
    /// </summary>
    public static class PlayerPrefs
    {
        static string path = "PlayerPrefs.json";
        static Dictionary<string, string> values;

        public static string Path
        {
            get { return path; }
            set
            {
                path = value;
                values = null;
            }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        /// <summary>
        /// Values reach the file only through Save, while Unity also writes them when the
        /// application quits.
        /// </summary>
        public static void Save()
        {
            File.WriteAllText(path, JsonSerializer.Serialize(Values, new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
        }
    }

    /// <summary>
    /// Handed on to System.Text.Json with Unity's rule: public fields only, no properties.
    /// </summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers =
                {
                    info =>
                    {
                        foreach (JsonPropertyInfo property in info.Properties.Where(p => p.AttributeProvider is PropertyInfo).ToArray())
                        {
                            info.Properties.Remove(property);
                        }
                    }
                }
            }
        };

        /// <summary>
        /// Dictionaries and a bare array as the top value are serialized by System.Text.Json here,
        /// which Unity's JsonUtility does not support.
        /// </summary>
        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }

    /// <summary>
    /// A text file under the output's Resources folder is a TextAsset; the game's art is not here,
    /// so a material, mesh or model is a blank placeholder named after its path.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<(Type, string), Object> loaded = new Dictionary<(Type, string), Object>();

        public static T Load<T>(string path) where T : Object
        {
            if (!loaded.TryGetValue((typeof(T), path), out Object asset))
            {
                asset = Create(typeof(T), path);
                loaded[(typeof(T), path)] = asset;
            }
            return asset as T;
        }

        static Object Create(Type type, string path)
        {
            if (type == typeof(TextAsset))
            {
                string file = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
                return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
            }
            if (type == typeof(GameObject))
            {
                GameObject model = new GameObject(path, null);
                GameObject child = new GameObject(path, null);
                child.transform.parent = model.transform;
                child.AddComponent<MeshFilter>().sharedMesh = new Mesh { name = path };
                return model;
            }
            Object asset = (Object)Activator.CreateInstance(type);
            asset.name = path;
            return asset;
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Material : Object
    {
    }

    public class Mesh : Object
    {
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;

        public Mesh mesh
        {
            // Returns the shared mesh itself, unlike Unity, which makes the object its own copy
            // the first time mesh is read.
            get { return sharedMesh; }
            set { sharedMesh = value; }
        }
    }

    public class MeshRenderer : Component
    {
        /// <summary>
        /// A plain field here, while Unity's material getter gives the renderer its own copy of the
        /// shared material.
        /// </summary>
        public Material material;
    }
}
