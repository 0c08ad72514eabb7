// Plain stand-in of the Unity engine written for this project: Camera, Animator, AudioSource, renderers, particles and the named assets (Material, Sprite, Texture, AudioClip).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (var o in Engine.FindAll(typeof(Camera), false))
                {
                    var c = (Camera)o;
                    if (c.enabled && c.gameObject.tag == "MainCamera") return c;
                }
                return null;
            }
        }
        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            // Assumes a full-screen camera; Unity measures against the camera's pixel rectangle.
            return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
        }
    }

    public struct AnimatorStateInfo
    {
        readonly float _normalizedTime;
        internal AnimatorStateInfo(float t) { _normalizedTime = t; }
        public float normalizedTime { get { return _normalizedTime; } }
    }

    // Keeps its parameters; the current state lasts one second, its normalizedTime counts (scaled) time since enable.
    public class Animator : Behaviour
    {
        [System.NonSerialized] internal Dictionary<string, object> parameters = new Dictionary<string, object>();
        [System.NonSerialized] float enabledAt;
        internal override void EngineEnabled() { enabledAt = Time.time; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetTrigger(string name) { parameters[name] = true; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(onEnabled ? Time.time - enabledAt : 0f);
        }
    }

    public class AudioSource : Behaviour
    {
        [System.NonSerialized] bool playing;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        /// <summary>
        /// Stays true after Play until Stop, since clips have no length here; in Unity a
        /// non-looping clip ends and isPlaying turns false.
        /// </summary>
        public bool isPlaying { get { return playing && isActiveAndEnabled; } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
        /// <summary>
        /// Does nothing here; in Unity it plays the clip once.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
    }

    public class ParticleSystem : Component
    {
        internal bool played;
        public void Play() { played = true; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; set; }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }
    public class LineRenderer : Renderer
    {
        internal Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position)
        {
            if (index >= positions.Length) System.Array.Resize(ref positions, index + 1);
            positions[index] = position;
        }
    }

    // Art and sound are not rebuilt: these assets are named placeholders the host can make.
    public class Material : Object { public Material() { } }
    public class Sprite : Object { public Sprite() { } }
    public class Texture : Object { public Texture() { } }
    public class AudioClip : Object { public AudioClip() { } }
}
