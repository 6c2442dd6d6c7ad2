// Stand-in for what the Unity engine draws and plays: Renderer, Material, Shader, LineRenderer,
// Animator (triggers and floats; animation events are scene data given by the host), AudioSource
// and AudioClip (the clips played are recorded by name), immediate-mode GUI (labels drawn this
// frame are recorded), and the UI classes Text, Button, Image, CanvasGroup with Sprite.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
        public Material(Shader shader) { name = shader?.name ?? ""; }
    }

    public class Renderer : Component
    {
        Material own;
        public bool enabled { get; set; } = true;
        /// <summary>This renderer's own material.</summary>
        public Material material { get => own ??= new Material(null); set => own = value; }

        internal override Component CopyFor(GameObject go)
        {
            var copy = (Renderer)base.CopyFor(go);
            if (own is not null) copy.own = new Material(null) { name = own.name, color = own.color };
            return copy;
        }
    }

    public sealed class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];
        float[] widths = new float[2];
        Color[] colors = new Color[2];

        public void SetVertexCount(int count) => Array.Resize(ref points, count);
        public void SetWidth(float start, float end) => widths = new[] { start, end };
        public void SetColors(Color start, Color end) => colors = new[] { start, end };
        public void SetPosition(int index, Vector3 position) => points[index] = position;
    }

    public sealed class Animator : Behaviour
    {
        internal static readonly List<(Animator animator, double at, string function)> pending = new List<(Animator, double, string)>();
        readonly List<(string trigger, float time, string function)> events = new List<(string, float, string)>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        /// <summary>No root motion in the stand-in: the animation moves nothing itself.</summary>
        public Vector3 deltaPosition => Vector3.zero;
        public Quaternion rootRotation => transform.rotation;
        string lastTrigger;

        /// <summary>Scene data: the clip that a trigger starts calls this method on the animator's
        /// object, time seconds later, as its animation event would.</summary>
        public void AddEvent(string trigger, float time, string function) => events.Add((trigger, time, function));

        public void SetTrigger(string name)
        {
            lastTrigger = name;
            foreach (var e in events.Where(e => e.trigger == name)) pending.Add((this, Time.timeDouble + e.time, e.function));
        }

        public void SetFloat(string name, float value) => floats[name] = value;

        internal static void DeliverEvents()
        {
            foreach (var p in pending.ToList())
                if (p.at <= Time.timeDouble + 1e-6)
                {
                    pending.Remove(p);
                    if (p.animator.isActiveAndEnabled) p.animator.gameObject.SendMessage(p.function);
                }
        }
    }

    public sealed class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public sealed class AudioSource : Behaviour
    {
        static readonly List<string> played = new List<string>();

        public void PlayOneShot(AudioClip clip)
        {
            if (clip is not null) played.Add(clip.name);
        }

        public void Stop() { }

        /// <summary>The clip names played since the last call.</summary>
        public static List<string> TakePlayed()
        {
            var list = played.ToList();
            played.Clear();
            return list;
        }
    }

    public enum TextAnchor { UpperLeft }

    public sealed class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public sealed class GUIStyle
    {
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; } = new GUIStyleState();

        /// <summary>Size of the text at about half the font size per character.</summary>
        public Vector2 CalcSize(GUIContent content)
        {
            int size = fontSize > 0 ? fontSize : 16;
            return new Vector2(content.text.Length * size / 2f, size + 4);
        }
    }

    public sealed class GUIContent
    {
        public string text { get; }
        public GUIContent(string text) { this.text = text ?? ""; }
    }

    public sealed class GUISkin
    {
        public GUIStyle label { get; } = new GUIStyle();
    }

    public static class GUI
    {
        internal static readonly List<(string owner, Rect rect, string text)> drawn = new List<(string, Rect, string)>();

        public static GUISkin skin { get; } = new GUISkin();

        /// <summary>Labels drawn in this frame's OnGUI, by the name of the drawing object.</summary>
        public static IReadOnlyList<(string owner, Rect rect, string text)> Drawn => drawn;

        public static void Label(Rect position, string text) => Label(position, text, skin.label);
        public static void Label(Rect position, string text, GUIStyle style) =>
            drawn.Add((Engine.current?.name ?? "", position, text));
    }

    public enum EventType { Repaint }

    /// <summary>The GUI event being handled: the stand-in calls OnGUI once a frame, to repaint.</summary>
    public sealed class Event
    {
        public static Event current { get; } = new Event();
        public EventType type => EventType.Repaint;
    }

    public class CanvasGroup : MonoBehaviour { }

    public sealed class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
    }

    public class Button : MonoBehaviour
    {
        public sealed class ButtonClickedEvent
        {
            readonly List<Action> listeners = new List<Action>();
            public void AddListener(Action call) => listeners.Add(call);
            public void Invoke() { foreach (var l in listeners.ToList()) l(); }
        }

        public bool interactable { get; set; } = true;
        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
    }
}
