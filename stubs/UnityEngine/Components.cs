// Stand-in for the Unity engine (UnityEngine): Animator, AudioSource/AudioClip, renderers, Material, Sprite and Camera.
// They keep what is set on them; nothing is drawn or heard. A camera is a plain pinhole at its transform.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        // per instance (not shared by Instantiate's copy): parameters and when the state began
        class State { public readonly Dictionary<string, object> values = new Dictionary<string, object>(); public double since; }
        static readonly ConditionalWeakTable<Animator, State> states = new ConditionalWeakTable<Animator, State>();
        State S => states.GetValue(this, a => new State { since = Time.timeValue });

        public void SetTrigger(string name) { S.values[name] = true; }
        public void SetBool(string name, bool value) { S.values[name] = value; }
        public void SetFloat(string name, float value) { S.values[name] = value; }
        // damped: moves toward the value, reaching about two thirds of the way in dampTime
        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            float cur = GetFloat(name);
            S.values[name] = dampTime <= 0f ? value : cur + (value - cur) * (1f - MathF.Exp(-deltaTime / dampTime));
        }
        public float GetFloat(string name) => S.values.TryGetValue(name, out object v) && v is float f ? f : 0f;
        // one state that loops every second at speed 1
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
            => new AnimatorStateInfo { normalizedTime = (float)(Time.timeValue - S.since) * speed };
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, spatialBlend;
        public bool loop, playOnAwake = true;
        bool playing;
        double startedAt;

        // plays in unscaled time, as sound does not slow down with timeScale (pitch does speed it up)
        public bool isPlaying
        {
            get
            {
                if (!playing || clip == null || !isActiveAndEnabled) return false;
                if (loop) return true;
                return (Time.unscaledTimeValue - startedAt) * Math.Abs(pitch) < clip.length;
            }
        }
        public void Play() { if (!isActiveAndEnabled) return; playing = true; startedAt = Time.unscaledTimeValue; }
        public void Stop() { playing = false; }

        // a temporary object that plays the clip and is destroyed when it ends, as Unity does
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource s = go.AddComponent<AudioSource>();
            s.clip = clip; s.volume = volume;
            s.Play();
            Destroy(go, clip.length);
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string name, Color value) { colors[name] = value; }
    }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        public Material material;
    }
    public class SkinnedMeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        float Aspect => Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;
        Vector3 Through(float vx, float vy, float depth)
        {
            float t = MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            return transform.position + transform.rotation * new Vector3((2f * vx - 1f) * t * Aspect * depth, (2f * vy - 1f) * t * depth, depth);
        }
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 o = transform.position;
            return new Ray(o, Through(position.x / Screen.width, position.y / Screen.height, 1f) - o);
        }
        public Vector3 ViewportToWorldPoint(Vector3 position) => Through(position.x, position.y, position.z);
    }
}
