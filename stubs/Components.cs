// Plain stand-in for the Unity engine (not Unity, which is not rebuilt here): the built-in
// components and assets that the scripts in src/ call. Renderers, particles, audio and text keep
// the values set on them; Rigidbody2D moves under gravity and forces each frame (no contacts: the
// host reports those by calling the handlers); PlayerPrefs live in memory; Resources reads JSON.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Shader : Object { }
    public class ScriptableObject : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { color = source.color; shader = source.shader; name = source.name; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public Color backgroundColor;
        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main => Host.s_objects.Where(g => g.activeInHierarchy && g.CompareTag("MainCamera"))
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material m_material;
        [NonSerialized] bool m_isInstance;

        /// <summary>Reading it gives this renderer its own copy of the material it was given.</summary>
        public Material material
        {
            get
            {
                if (!m_isInstance)
                    m_material = m_material == null ? new Material((Shader)null) : new Material(m_material);
                m_isInstance = true;
                return m_material;
            }
            set { m_material = value; m_isInstance = false; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TrailRenderer : Renderer
    {
        public Color startColor = Color.white;
    }

    public class TextMesh : Component
    {
        public string text;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public float startSpeed = 5;
        public bool isPlaying;
        public int particleCount;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Emit(int count) { particleCount += count; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying;
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1;
        public bool isKinematic;
        public Vector2 centerOfMass;
        public float angularDrag = 0.05f;
        [NonSerialized] Vector2 m_force;

        /// <summary>Mass 1: an impulse changes the velocity at once, a force over the next step.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse)
                velocity += force;
            else
                m_force += force;
        }

        internal void Simulate(float deltaTime)
        {
            if (isKinematic)
                return;
            velocity += (new Vector2(0, -9.81f * gravityScale) + m_force) * deltaTime;
            m_force = Vector2.zero;
            transform.position += (Vector3)(velocity * deltaTime);
            transform.m_euler.z += angularVelocity * deltaTime;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Bounds bounds => new Bounds(transform.position + (Vector3)offset, size);
    }

    public class CircleCollider2D : Collider2D { }

    public class AreaEffector2D : Behaviour
    {
        public float forceMagnitude;
    }

    public class Collision2D
    {
        public Collision2D(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> s_values = new Dictionary<string, int>();
        public static void SetInt(string key, int value) { s_values[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) => s_values.TryGetValue(key, out int v) ? v : defaultValue;
        public static bool HasKey(string key) => s_values.ContainsKey(key);
        public static void Save() { }
    }

    /// <summary>Assets are JSON files under Resources/ beside the program, one asset a file, its
    /// fields by name; a sprite or clip is written as its name and loads as a blank asset.</summary>
    public static class Resources
    {
        static readonly JsonSerializerOptions s_options = new JsonSerializerOptions { IncludeFields = true, Converters = { new AssetByName() } };

        public static Object[] LoadAll(string path, Type systemTypeInstance) =>
            Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources", path), "*.json")
                .OrderBy(f => f, StringComparer.Ordinal)
                .Select(f =>
                {
                    var asset = (Object)JsonSerializer.Deserialize(File.ReadAllText(f), systemTypeInstance, s_options);
                    asset.name = Path.GetFileNameWithoutExtension(f);
                    return asset;
                }).ToArray();

        class AssetByName : JsonConverterFactory
        {
            public override bool CanConvert(Type t) => typeof(Object).IsAssignableFrom(t) && !typeof(ScriptableObject).IsAssignableFrom(t);
            public override JsonConverter CreateConverter(Type t, JsonSerializerOptions o) =>
                (JsonConverter)Activator.CreateInstance(typeof(ByName<>).MakeGenericType(t));
        }

        class ByName<T> : JsonConverter<T> where T : Object, new()
        {
            public override T Read(ref Utf8JsonReader reader, Type t, JsonSerializerOptions o) => new T { name = reader.GetString() };
            public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions o) => writer.WriteStringValue(value.name);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component { }
    public class Button : Component { }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Only here so that the scripts' using line finds the namespace.</summary>
    public static class SceneManager { }
}
