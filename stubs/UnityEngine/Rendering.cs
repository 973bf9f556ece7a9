// Stand-in for the Unity engine: renderers, camera, sound and animator, plain; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Renderer : Behaviour
    {
        [NonSerialized] internal bool visible;

        /// <summary>OnBecameVisible and OnBecameInvisible as the renderer enters and leaves the main
        /// camera's view.</summary>
        internal static void CheckVisibility()
        {
            Camera cam = Camera.main;
            if (cam == null) return;
            Vector3 c = cam.transform.position;
            float h = cam.orthographicSize, w = h * cam.aspect;
            foreach (Renderer r in Engine.Live<Renderer>())
            {
                Vector3 p = r.transform.position;
                bool seen = r.enabled && Math.Abs(p.x - c.x) < w + 0.5f && Math.Abs(p.y - c.y) < h + 0.5f;
                if (seen == r.visible) continue;
                r.visible = seen;
                r.gameObject.Send(seen ? "OnBecameVisible" : "OnBecameInvisible", false, null, false);
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect = 16f / 9f;
        /// <summary>
        /// Doesn't check that the camera is enabled, where Unity takes the first enabled camera
        /// with this tag.
        /// </summary>
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    /// <summary>Parameters, and the animation events that the host gives each trigger, called after
    /// their time at the animator's speed.</summary>
    public class Animator : Behaviour
    {
        public float speed = 1f;
        Dictionary<string, List<(float time, string function)>> events = new Dictionary<string, List<(float, string)>>();
        [NonSerialized] List<(float left, string function)> pending = new List<(float, string)>();
        [NonSerialized] Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void AddEvent(string trigger, float time, string function)
        {
            if (!events.ContainsKey(trigger)) events[trigger] = new List<(float, string)>();
            events[trigger].Add((time, function));
        }

        public void SetTrigger(string name)
        {
            // Each call queues the events again, where Unity's trigger is one flag that counts
            // once until a transition uses it.
            if (events.TryGetValue(name, out var list)) pending.AddRange(list);
        }

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) ? (float)v : 0f;
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;

        internal override void Tick(float dt, float unscaledDt)
        {
            if (!enabled) return;
            pending = pending.Select(e => (e.left - dt * speed, e.function)).ToList();
            foreach (var due in pending.Where(e => e.left <= 1e-6f).ToList())
            {
                pending.Remove(due);
                gameObject.SendMessage(due.function);
            }
        }
    }
}
