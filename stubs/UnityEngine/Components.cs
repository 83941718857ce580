// Stand-in for Unity engine components (UnityEngine): Animator, ParticleSystem, SpriteRenderer, MeshFilter/Mesh,
// AudioSource and Handheld, on the simulated clock. The art being missing, the host attaches animation events.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

    public class Animator : Behaviour
    {
        public AnimatorUpdateMode updateMode;
        public string LastTrigger { get; private set; }
        public string CurrentState { get; private set; }

        // The host's events, copied to clones as a controller's clips would be; the running timers are not.
        readonly List<(string key, float seconds, Action<Animator> action)> events = new();
        [NonSerialized] readonly List<(float left, Action<Animator> action)> pending = new();

        public void SetTrigger(string name) { LastTrigger = name; Schedule(name); }

        /// <summary>
        /// layer and normalizedTime are ignored in this stub, unlike Unity, where they choose the
        /// layer and the point within the state to start from.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            CurrentState = stateName;
            Schedule(stateName);
        }

        // Runs `seconds` after that trigger is set or that state is played, as a clip's event would.
        public void AddEvent(string triggerOrState, float seconds, string message) =>
            AddEvent(triggerOrState, seconds, a => a.gameObject.SendMessage(message));

        public void AddEvent(string triggerOrState, float seconds, Action<Animator> action) =>
            events.Add((triggerOrState, seconds, action));

        void Schedule(string key)
        {
            foreach (var e in events)
                if (e.key == key) pending.Add((e.seconds, e.action));
        }

        void Update()
        {
            float dt = updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            var due = new List<Action<Animator>>();
            for (int i = 0; i < pending.Count; i++)
            {
                pending[i] = (pending[i].left - dt, pending[i].action);
                if (pending[i].left <= 0) { due.Add(pending[i].action); pending.RemoveAt(i--); }
            }
            foreach (var a in due)
            {
                try { a(this); } catch (Exception ex) { Debug.LogException(ex); }
            }
        }
    }

    public class ParticleSystem : Component
    {
        public float duration = 5f;
        public float startLifetime = 5f;
        public bool loop = true;
        bool playing;
        float time;

        public bool isPlaying => playing;

        public void Play(bool withChildren = true)
        {
            foreach (var p in Systems(withChildren))
                if (!p.playing) { p.playing = true; p.time = 0; }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (var p in Systems(withChildren)) p.playing = false;
        }

        IEnumerable<ParticleSystem> Systems(bool withChildren) =>
            withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };

        void Update()
        {
            if (!playing) return;
            time += Time.deltaTime;
            if (!loop && time >= duration) playing = false;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool enabled = true;
    }

    public class Mesh : Object
    {
        Color[] m_Colors = new Color[0];
        // A copy each way, as in Unity: change the array, then assign it back.
        public Color[] colors { get => (Color[])m_Colors.Clone(); set => m_Colors = (Color[])value.Clone(); }
    }

    public class MeshFilter : Component
    {
        [SerializeField] Mesh m_Mesh;
        [NonSerialized] Mesh own;
        // The first read gives this filter its own copy of a mesh shared with clones.
        public Mesh mesh
        {
            get
            {
                if (own is null || !ReferenceEquals(own, m_Mesh))
                    m_Mesh = own = new Mesh { colors = m_Mesh is null ? new Color[0] : m_Mesh.colors };
                return own;
            }
            set => m_Mesh = own = value;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public bool mute;
        bool playing;
        float left, oneShotLeft;

        // Audio runs in unscaled time.
        public bool isPlaying => (playing && (loop || left > 0)) || oneShotLeft > 0;

        public void Play()
        {
            if (clip is null) return;
            Debug.Log("AudioSource play: " + clip.name);
            playing = true;
            left = clip.length;
        }

        /// <summary>
        /// volumeScale is ignored in this stub, whereas Unity scales the one-shot's volume by it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip is null) return;
            Debug.Log("AudioSource play: " + clip.name);
            oneShotLeft = Mathf.Max(oneShotLeft, clip.length);
        }

        public void Stop() { playing = false; left = oneShotLeft = 0; }

        void Update()
        {
            left -= Time.unscaledDeltaTime;
            oneShotLeft -= Time.unscaledDeltaTime;
        }
    }

    public static class Handheld
    {
        /// <summary>
        /// This stub only logs, whereas Unity vibrates the device on handhelds.
        /// </summary>
        public static void Vibrate() => Debug.Log("Vibrate");
    }
}
