// Stand-in for the Unity engine: Renderer, Material, Shader and Texture (keep their settings, draw nothing).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

        /// <summary>A named blank, the same one for each name.</summary>
        public static Shader Find(string name)
        {
            Shader shader;
            if (!found.TryGetValue(name, out shader))
            {
                shader = new Shader();
                shader.name = name;
                found[name] = shader;
            }
            return shader;
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    /// <summary>Keeps its shader and the properties set on it; color is _Color and mainTexture _MainTex.</summary>
    public class Material : Object
    {
        public Shader shader { get; set; }
        public Vector2 mainTextureOffset;
        public int renderQueue = 2000;

        internal Renderer owner;

        private Dictionary<string, float> floats = new Dictionary<string, float>();
        private Dictionary<string, Color> colors = new Dictionary<string, Color>();
        private Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        internal Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
            if (shader != null) name = shader.name;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            mainTextureOffset = source.mainTextureOffset;
            renderQueue = source.renderQueue;
            floats = new Dictionary<string, float>(source.floats);
            colors = new Dictionary<string, Color>(source.colors);
            textures = new Dictionary<string, Texture>(source.textures);
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { Texture t; return textures.TryGetValue("_MainTex", out t) ? t : null; }
            set { SetTexture("_MainTex", value); }
        }

        /// <summary>The properties set on it, plus the colour and main texture every material has.</summary>
        public bool HasProperty(string propertyName)
        {
            return propertyName == "_Color" || propertyName == "_MainTex" || floats.ContainsKey(propertyName)
                || colors.ContainsKey(propertyName) || textures.ContainsKey(propertyName);
        }

        public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }

        public float GetFloat(string propertyName)
        {
            float f;
            return floats.TryGetValue(propertyName, out f) ? f : 0f;
        }

        public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }

        /// <summary>White until set.</summary>
        public Color GetColor(string propertyName)
        {
            Color c;
            return colors.TryGetValue(propertyName, out c) ? c : Color.white;
        }

        public void SetTexture(string propertyName, Texture value) { textures[propertyName] = value; }
    }

    /// <summary>
    /// Holds its materials (one blank by default). material and materials hand out the renderer's own
    /// copies, made on first use of each, as in Unity; sharedMaterial is the material itself.
    /// </summary>
    public class Renderer : Component
    {
        public bool enabled = true;

        private Material[] shared;

        private Material[] Shared
        {
            get
            {
                if (shared == null)
                {
                    Material blank = new Material();
                    blank.name = "Default-Material";
                    shared = new Material[] { blank };
                }
                return shared;
            }
        }

        private Material[] Own
        {
            get
            {
                Material[] mats = Shared;
                for (int i = 0; i < mats.Length; i++)
                {
                    if (mats[i] != null && mats[i].owner != this)
                    {
                        mats[i] = new Material(mats[i]);
                        mats[i].owner = this;
                    }
                }
                return mats;
            }
        }

        public Material sharedMaterial
        {
            get { return Shared.Length > 0 ? Shared[0] : null; }
        }

        public Material material
        {
            get { return Own.Length > 0 ? Own[0] : null; }
        }

        /// <summary>A new array each get; setting puts the given materials on as they are.</summary>
        public Material[] materials
        {
            get { return (Material[])Own.Clone(); }
            set { shared = (Material[])value.Clone(); }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }
}
