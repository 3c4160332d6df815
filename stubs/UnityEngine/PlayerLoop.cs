// Plain stand-in for the Unity engine: the frame, coroutines, 2D triggers, time, input, log and application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // Runs the frames of the loaded scenes, as the Unity player does.
    public static class PlayerLoop
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public int frame;
        }

        static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Object> doomed = new List<Object>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        // Start, FixedUpdate, trigger messages, Update, coroutines and invokes, scene operations, removal of what was destroyed.
        public static void RunFrame()
        {
            // FixedUpdate runs exactly once a frame and no LateUpdate is sent, unlike Unity, which
            // runs FixedUpdate as often as the fixed timestep needs and sends LateUpdate after
            // coroutines.
            Time.frameCount++;
            List<MonoBehaviour> scripts = SceneManager.Objects().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour b in scripts)
                if (b.Live && !b.started)
                {
                    b.started = true;
                    b.Send("Start");
                }
            Send(scripts, "FixedUpdate");
            Triggers();
            Send(scripts, "Update");
            foreach (Routine r in routines.ToList())
                if (!r.owner.Live || r.frame <= Time.frameCount && !Step(r))
                    routines.Remove(r);
            SceneManager.Finish();
            foreach (Object o in doomed.ToList())
                Remove(o);
            doomed.Clear();
            Input.buttonsUp.Clear();
        }

        // Empties the world: every object destroyed, no scene loaded or registered, frame 0.
        public static void Reset()
        {
            foreach (GameObject g in SceneManager.Objects())
                Remove(g);
            SceneManager.Clear();
            routines.Clear();
            doomed.Clear();
            touching.Clear();
            Input.axes.Clear();
            Input.buttonsUp.Clear();
            Time.frameCount = 0;
            Application.quitRequested = false;
        }

        static void Send(List<MonoBehaviour> scripts, string method)
        {
            foreach (MonoBehaviour b in scripts)
                if (b.Live && b.started)
                    b.Send(method);
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator steps)
        {
            var r = new Routine { owner = owner, steps = steps };
            if (Step(r))
                routines.Add(r);
        }

        // Runs to the next yield; it goes on next frame, or once its WaitForSeconds is over.
        static bool Step(Routine r)
        {
            if (!r.steps.MoveNext())
                return false;
            float seconds = (r.steps.Current as WaitForSeconds)?.seconds ?? 0;
            r.frame = Time.frameCount + Math.Max(1, (int)Math.Round(seconds / Time.deltaTime));
            return true;
        }

        internal static void Remove(Object o)
        {
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToList())
                    Remove(child.gameObject);
                g.transform.parent = null;
                g.scene.objects.Remove(g);
                foreach (Component c in g.components)
                    c.destroyed = true;
                g.transform.destroyed = true;
            }
            else if (o is Component c)
                c.gameObject.components.Remove(c);
            o.destroyed = true;
        }

        // Pairs of overlapping colliders, one a trigger and one carrying a Rigidbody2D, as Unity's 2D physics pairs them.
        static void Triggers()
        {
            Collider2D[] colliders = Object.FindObjectsOfType<Collider2D>();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && (a.GetComponent<Rigidbody2D>() || b.GetComponent<Rigidbody2D>()) && a.Overlaps(b))
                    {
                        now.Add((a, b));
                        Message(touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D", a, b);
                    }
                }
            foreach (var (a, b) in touching)
                if (!now.Contains((a, b)))
                    Message("OnTriggerExit2D", a, b);
            touching = now;
        }

        // To the scripts of both objects, each given the other's collider.
        static void Message(string method, Collider2D a, Collider2D b)
        {
            foreach ((Collider2D to, Collider2D other) in new[] { (a, b), (b, a) })
                foreach (MonoBehaviour s in to.gameObject.components.OfType<MonoBehaviour>().ToList())
                    if (s.Live)
                        s.Send(method, other);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        /// <summary>
        /// Every frame counts as 0.02 seconds rather than the real time it took, so a
        /// WaitForSeconds(1) resumes 50 frames later.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<string> buttonsUp = new HashSet<string>();

        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        public static bool GetButtonUp(string buttonName) => buttonsUp.Contains(buttonName);

        // For the player: an axis held at a value; a button released, up during the next frame.
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void ReleaseButton(string buttonName) => buttonsUp.Add(buttonName);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static bool isPlaying => true;
        public static bool quitRequested { get; internal set; }
        /// <summary>
        /// Only sets the flag that Boot's loop checks, unlike Unity, where the player closes.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }
}
