// Stands in for the Unity engine: rendering, animation, sound, camera and UI components, which only keep
// their values (nothing is drawn or played).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A blank placeholder.</summary>
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool flipX;
    }

    public class Animator : Component
    {
        readonly Dictionary<string, object> m_values = new Dictionary<string, object>();
        public void SetBool(string name, bool value) => m_values[name] = value;
        public void SetTrigger(string name) => m_values[name] = true;
        public void SetFloat(string name, float value) => m_values[name] = value;
        public bool GetBool(string name) => m_values.TryGetValue(name, out object v) && (bool)v;
        public float GetFloat(string name) => m_values.TryGetValue(name, out object v) ? (float)v : 0;
    }

    public class AudioSource : Component
    {
        /// <summary>What was played, in order.</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();
        public void PlayOneShot(AudioClip clip, float volumeScale) => played.Add(clip);
    }

    public class Camera : Component
    {
        public float orthographicSize = 5;
        public float aspect = 1;

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(d.x / (2 * orthographicSize * aspect) + 0.5f, d.y / (2 * orthographicSize) + 0.5f, d.z);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1;
    }

    public class Text : Component
    {
        public string text = "";
    }

    public class Slider : Component
    {
        public float minValue;
        public float maxValue = 1;
        [SerializeField] float m_value;
        public float value
        {
            get => m_value;
            // Only value is clamped here, and only when set; Unity's Slider also clamps it again
            // when minValue or maxValue changes.
            set => m_value = Mathf.Clamp(value, minValue, maxValue);
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> m_values = new Dictionary<string, float>();
        public bool SetFloat(string name, float value)
        {
            m_values[name] = value;
            // Any name is stored and true is returned; Unity returns false for a name that is not
            // an exposed parameter.
            return true;
        }
        public bool GetFloat(string name, out float value) => m_values.TryGetValue(name, out value);
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text = "";
    }
}
