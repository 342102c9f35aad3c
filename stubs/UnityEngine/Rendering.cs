// Stand-in for the Unity engine's rendering types. Renderers, materials and cameras keep their
// properties; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        /// <summary>
        /// Any name gives a new Shader here; Unity's Shader.Find returns null when no shader has
        /// that name.
        /// </summary>
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public class Texture : Object
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> _textures = new Dictionary<string, Texture>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        /// <summary>
        /// A copy with the source's shader and property values.
        /// </summary>
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            color = source.color;
            foreach (var pair in source._floats)
                _floats[pair.Key] = pair.Value;
            foreach (var pair in source._colors)
                _colors[pair.Key] = pair.Value;
            foreach (var pair in source._textures)
                _textures[pair.Key] = pair.Value;
        }

        public Shader shader { get; set; }
        public Color color { get; set; }

        public void SetFloat(string propertyName, float value) { _floats[propertyName] = value; }
        public void SetColor(string propertyName, Color value) { _colors[propertyName] = value; }
        public void SetTexture(string propertyName, Texture value) { _textures[propertyName] = value; }

        public float GetFloat(string propertyName)
        {
            float value;
            return _floats.TryGetValue(propertyName, out value) ? value : 0f;
        }

        public Color GetColor(string propertyName)
        {
            Color value;
            return _colors.TryGetValue(propertyName, out value) ? value : Color.clear;
        }

        public Texture GetTexture(string propertyName)
        {
            Texture value;
            return _textures.TryGetValue(propertyName, out value) ? value : null;
        }

        /// <summary>
        /// Only properties set on this material count here. Unity's HasProperty asks the shader, so
        /// it finds a property the shader declares even if that property was never set.
        /// </summary>
        public bool HasProperty(string propertyName)
        {
            return _floats.ContainsKey(propertyName) || _colors.ContainsKey(propertyName) || _textures.ContainsKey(propertyName);
        }
    }

    public class Renderer : Component
    {
        Material _sharedMaterial;
        Material _material;

        public bool enabled = true;

        public Material sharedMaterial
        {
            get { return _sharedMaterial; }
            set
            {
                _sharedMaterial = value;
                _material = null;
            }
        }

        /// <summary>
        /// The renderer's own instance: a copy of the shared material made on first read, as the
        /// engine does.
        /// </summary>
        public Material material
        {
            get
            {
                if (_material == null && _sharedMaterial != null)
                    _material = new Material(_sharedMaterial);
                return _material;
            }
            set
            {
                _material = value;
                _sharedMaterial = value;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
        public float time;
    }

    /// <summary>
    /// A light: it keeps whether it is enabled and lights nothing.
    /// </summary>
    public class Light : Behaviour
    {
    }

    public class Camera : Behaviour
    {
        public float depth;
        public bool orthographic;
        public float fieldOfView = 60f;

        /// <summary>
        /// The first enabled camera tagged MainCamera on an active object.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in allCameras)
                    if (camera.gameObject.tag == "MainCamera")
                        return camera;
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                var cameras = new List<Camera>();
                foreach (GameObject gameObject in PlayerLoop.objects)
                    if (gameObject.activeInHierarchy)
                        foreach (Camera camera in gameObject.GetComponents<Camera>())
                            if (camera.enabled)
                                cameras.Add(camera);
                return cameras.ToArray();
            }
        }

        /// <summary>
        /// The ray from the camera through a pixel of the screen, for a perspective camera.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            // The ray is always a perspective one through the whole screen. orthographic and the
            // camera's viewport rectangle are ignored, unlike Unity, which casts parallel rays for
            // an orthographic camera.
            float halfHeight = Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float aspect = (float)Screen.width / Screen.height;
            float x = (position.x / Screen.width * 2f - 1f) * halfHeight * aspect;
            float y = (position.y / Screen.height * 2f - 1f) * halfHeight;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
        }
    }
}
