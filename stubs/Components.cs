// Stand-in for the Unity engine's components and attributes that the scripts use (AudioClip,
// AudioSource, Renderer, Material, Texture, Animator, CanvasGroup, SerializeField, HideInInspector,
// Header) and for its UI (UnityEngine.UI: MaskableGraphic, Text, Image, Slider). Nothing is drawn
// or heard: each keeps the state that a viewer would see or hear.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public void Play () => isPlaying = true;
        public void Stop () => isPlaying = false;
    }

    public class Texture : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> flags = new Dictionary<string, bool>();
        public void SetBool (string name, bool value) => flags[name] = value;
        public bool GetBool (string name) => flags.GetValueOrDefault(name);
    }

    public class CanvasGroup : Behaviour
    {
        float value = 1;
        public float alpha { get => value; set => this.value = Math.Clamp(value, 0f, 1f); }
    }

    public class SerializeField : Attribute { }

    public class HideInInspector : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute (string header) { }
    }
}

namespace UnityEngine.UI
{
    public class MaskableGraphic : Behaviour
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Image : MaskableGraphic { }

    public class Slider : Behaviour
    {
        float current;
        public float minValue;
        public float maxValue = 1;

        /// <summary>Kept within minValue..maxValue.</summary>
        public float value { get => current; set => current = Math.Max(minValue, Math.Min(maxValue, value)); }
    }
}
