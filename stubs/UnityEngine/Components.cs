// Plain stand-in for the Unity engine: 2D physics, rendering, animation and audio components, holding plain state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // A box of the given size around its transform's position.
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 size = new Vector2(1, 1);

        internal bool Overlaps(Collider2D o) =>
            Math.Abs(transform.position.x - o.transform.position.x) < (size.x + o.size.x) / 2
            && Math.Abs(transform.position.y - o.transform.position.y) < (size.y + o.size.y) / 2;
    }

    // Nothing blocks movement: no solid physics.
    public class Rigidbody2D : Component
    {
        public Vector2 position => transform.position;
        /// <summary>
        /// Moves at once, unlike Unity, which moves the body in the next physics step.
        /// </summary>
        public void MovePosition(Vector2 position) => transform.position = new Vector3(position.x, position.y, transform.position.z);
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> integers = new Dictionary<string, int>();
        public List<string> triggers { get; } = new List<string>();

        public int GetInteger(string name) => integers.TryGetValue(name, out int v) ? v : 0;
        public void SetInteger(string name, int value) => integers[name] = value;
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class AudioClip : Object
    {
        public int samples;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public int timeSamples;
        public bool isPlaying { get; private set; }
        public AudioClip lastOneShot { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop, unlike Unity, where it turns false when a clip that
        /// does not loop ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => lastOneShot = clip;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public int[] triangles;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Material : Object
    {
        public Color color;
        public void SetColor(string name, Color value) => color = value;
    }

    public class MeshRenderer : Component
    {
        public Material material = new Material();
    }
}
