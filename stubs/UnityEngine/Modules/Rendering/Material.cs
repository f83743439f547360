// Stand-in for UnityEngine (Unity engine): Material — a shader and the named colour, float and texture properties set on it (a copy keeps them).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        [SerializeField] private Shader m_Shader;
        /// <summary>
        /// Every material here starts with _Color set to white, whatever its shader; in Unity the
        /// shader's own property defaults decide which properties exist and what they hold.
        /// </summary>
        [SerializeField] private List<Property<Color>> m_Colors = new List<Property<Color>> { new Property<Color>("_Color", Color.white) };
        [SerializeField] private List<Property<float>> m_Floats = new List<Property<float>>();
        [SerializeField] private List<Property<Texture>> m_Textures = new List<Property<Texture>>();

        private Material()
        {
        }

        public Material(Shader shader)
        {
            m_Shader = shader;
        }

        public Color GetColor(string name)
        {
            return Get(m_Colors, name);
        }

        public void SetColor(string name, Color value)
        {
            Set(m_Colors, name, value);
        }

        public void SetFloat(string name, float value)
        {
            Set(m_Floats, name, value);
        }

        public void SetTexture(string name, Texture value)
        {
            Set(m_Textures, name, value);
        }

        // A property never set reads as its type's default.
        private static T Get<T>(List<Property<T>> properties, string name)
        {
            int index = properties.FindIndex(p => p.name == name);
            return index < 0 ? default(T) : properties[index].value;
        }

        private static void Set<T>(List<Property<T>> properties, string name, T value)
        {
            int index = properties.FindIndex(p => p.name == name);
            if (index < 0)
            {
                properties.Add(new Property<T>(name, value));
            }
            else
            {
                properties[index] = new Property<T>(name, value);
            }
        }

        [Serializable]
        private struct Property<T>
        {
            public string name;
            public T value;

            public Property(string name, T value)
            {
                this.name = name;
                this.value = value;
            }
        }
    }

    // Per-renderer property overrides; kept, never drawn.
    public class MaterialPropertyBlock
    {
        private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public void SetTexture(string name, Texture value)
        {
            textures[name] = value;
        }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        private Shader()
        {
        }

        // Every shader name is known here; the same name gives the same Shader.
        public static Shader Find(string name)
        {
            // Unlike Unity, whose Shader.Find gives null when no shader has that name, this stub
            // makes and caches a Shader for any name it is given.
            if (!found.TryGetValue(name, out Shader shader))
            {
                shader = new Shader { name = name };
                found[name] = shader;
            }

            return shader;
        }
    }
}
