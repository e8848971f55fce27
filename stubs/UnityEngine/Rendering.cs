// Stand-ins for Unity's rendering, animation and audio parts. Nothing is drawn or heard: they keep the state the
// game sets. The Animator plays named states and fires the clip events the scene gives it, like AnimationEvents.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { public int width = 64, height = 64; }
    public class Texture2D : Texture { }
    public class Sprite : Object
    {
        public Texture2D texture = new Texture2D();
        public Rect textureRect => new Rect(0, 0, texture.width, texture.height);
    }
    public class Material : Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public void SetFloat(string n, float v) => values[n] = v;
        public void SetVector(string n, Vector4 v) => values[n] = v;
    }
    public class Shader : Object { }
    public class AudioClip : Object { public float length = 1; }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
        public int sortingOrder;
    }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = Vector2.one;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play(bool withChildren = true) => isPlaying = true;
        public void Stop(bool withChildren = true) => isPlaying = false;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        float endsAt;
        bool playing;
        public bool isPlaying => playing && (loop || Time.unscaledTime < endsAt);
        public void Play() { playing = true; endsAt = Time.unscaledTime + (clip != null ? clip.length : 0); }
        public void Stop() => playing = false;
    }

    /// <summary>A clip event: when the named state has played for <c>time</c> seconds, <c>function</c> is sent to the
    /// components on the Animator's GameObject.</summary>
    [Serializable]
    public class AnimationEventData
    {
        public string state;
        public float time;
        public string function;
    }

    public class Animator : Behaviour
    {
        public List<AnimationEventData> events = new List<AnimationEventData>();
        public float speed = 1;
        readonly HashSet<string> triggers = new HashSet<string>();
        string state;
        float stateTime, fired;

        /// <summary>
        /// The layer and normalizedTime arguments are ignored; the state always restarts at time
        /// zero.
        /// </summary>
        public void Play(string name, int layer = -1, float normalizedTime = 0) { state = name; stateTime = 0; fired = -1; }
        public void SetBool(string n, bool v) { }     // no state here is driven by a bool
        /// <summary>
        /// A trigger starts the state of the same name, and only when some clip event names that
        /// state; Unity instead follows the controller's transitions.
        /// </summary>
        public void SetTrigger(string n) { triggers.Add(n); if (events.Any(e => e.state == n)) Play(n); }
        public void ResetTrigger(string n) => triggers.Remove(n);
        public void Rebind() { triggers.Clear(); state = null; }

        void Fire(float from)
        {
            foreach (var e in events.ToList())
                if (e.state == state && e.time > from && e.time <= stateTime && isActiveAndEnabled)
                    Engine.SendToObject(gameObject, e.function);
        }
        internal void Step(float dt)
        {
            if (state == null || !isActiveAndEnabled) return;
            stateTime += dt * speed;
            Fire(fired);
            fired = stateTime;
        }
        internal static void StepAll(float dt)
        {
            foreach (var a in Engine.Find<Animator>(false).ToList()) a.Step(dt);
        }
    }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        public int sortingOrder;
    }
}
