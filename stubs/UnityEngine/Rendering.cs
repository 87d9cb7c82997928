// Stand-in for Unity's rendering components (Material, Renderer, Light, Camera, GUIText, TextMesh): keep their values, draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Material() { }
        public Material(Material source) { name = source.name; colors = new Dictionary<string, Color>(source.colors); }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Color GetColor(string property) { Color c; return colors.TryGetValue(property, out c) ? c : Color.white; }
        public void SetColor(string property, Color value) { colors[property] = value; }
        /// <summary>
        /// SetFloat keeps nothing here; in Unity it sets the shader property.
        /// </summary>
        public void SetFloat(string property, float value) { }
    }

    public class Renderer : Component
    {
        Material shared;
        [System.NonSerialized] Material instance;

        // A copy made from a shared material (also one a copied object shares) becomes this renderer's own.
        public Material material
        {
            get
            {
                if (instance == null || instance != shared)
                    shared = instance = shared != null ? new Material(shared) { name = shared.name + " (Instance)" } : new Material();
                return instance;
            }
            set { shared = instance = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    public class GUIText : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }

    public class Camera : Behaviour
    {
        const float fieldOfView = 60f;

        /// <summary>
        /// With no enabled camera tagged MainCamera this gives the first enabled camera found,
        /// where Unity gives null.
        /// </summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in FindObjectsOfType(typeof(Camera)))
                {
                    if (!c.enabled) continue;
                    if (c.tag == "MainCamera") return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        public static Camera mainCamera { get { return main; } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfH = position.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float halfW = halfH * Screen.width / Screen.height;
            var local = new Vector3((position.x / Screen.width * 2f - 1f) * halfW, (position.y / Screen.height * 2f - 1f) * halfH, position.z);
            return transform.position + transform.rotation * local;
        }
    }
}
