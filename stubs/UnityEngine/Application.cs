// Stand-in for the Unity engine: the frame loop, time, input, coroutines and printed output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Runs frames for the host: pending Awakes, Starts, FixedUpdate and a physics step, Update,
    /// coroutines, then destroys and a scene load. Every line of output goes through here.
    /// </summary>
    public static class Application {

        internal class Routine {
            public Component owner;
            public string name;
            public IEnumerator body;
            public int frame;
            public float until;
        }

        internal const BindingFlags Methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static List<Routine> routines = new List<Routine>();
        public static bool quit;
        internal static int frameCount;

        public static void Quit()
        {
            quit = true;
            Print("quit");
        }

        public static void Frame()
        {
            frameCount++;
            Time.time += Time.deltaTime;
            WakeAll();
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.enabled && !behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            if (Time.timeScale > 0)
            {
                foreach (MonoBehaviour behaviour in Behaviours()) { if (behaviour.enabled && behaviour.started) { Send(behaviour, "FixedUpdate"); } }
                Physics2D.Step();
            }
            foreach (MonoBehaviour behaviour in Behaviours()) { if (behaviour.enabled && behaviour.started) { Send(behaviour, "Update"); } }
            foreach (Routine routine in routines.ToArray())
            {
                if (!routines.Contains(routine)) { continue; }
                if (routine.owner == null || !routine.owner.gameObject.activeInHierarchy) { routines.Remove(routine); }
                else if (frameCount > routine.frame && Time.time >= routine.until) { Advance(routine); }
            }
            Input.EndFrame();
            Object.DestroyDoomed();
            SceneManager.LoadPending();
        }

        /// <summary>
        /// Empties the scene and sets time, input and physics back, as at the host's start.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject found in GameObject.all) { found.destroyed = true; }
            GameObject.all.Clear();
            routines.Clear();
            Object.doomed.Clear();
            Input.EndFrame();
            Input.held.Clear();
            Input.axes.Clear();
            Physics2D.Reset();
            Time.time = 0;
            Time.timeScale = 1;
            frameCount = 0;
            quit = false;
        }

        /// <summary>
        /// Awakes each behaviour of an active object that has not awoken yet.
        /// </summary>
        internal static void WakeAll()
        {
            foreach (MonoBehaviour behaviour in Behaviours()) { behaviour.Wake(); }
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return GameObject.Active().SelectMany(found => found.components.OfType<MonoBehaviour>().ToArray()).Where(behaviour => behaviour.gameObject.active);
        }

        internal static void StartRoutine(Component owner, string name, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, name = name, body = body };
            routines.Add(routine);
            Advance(routine);
        }

        static void Advance(Routine routine)
        {
            try
            {
                if (!routine.body.MoveNext())
                {
                    routines.Remove(routine);
                    return;
                }
            }
            catch (Exception e)
            {
                routines.Remove(routine);
                Error(routine.owner.GetType().Name + "." + routine.name, e);
                return;
            }
            routine.frame = frameCount;
            WaitForSeconds wait = routine.body.Current as WaitForSeconds;
            routine.until = Time.time + (wait == null ? 0 : wait.seconds);
        }

        /// <summary>
        /// Calls a method by name if the target has it; an exception in it is printed and the
        /// frame goes on.
        /// </summary>
        internal static void Send(object target, string methodName, object value = null)
        {
            MethodInfo method = target.GetType().GetMethod(methodName, Methods);
            if (method == null) { return; }
            try { method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (Exception e) { Error(target.GetType().Name + "." + methodName, e); }
        }

        static void Error(string where, Exception e)
        {
            if (e is TargetInvocationException) { e = e.InnerException; }
            Print($"error {where}: {e.GetType().Name}: {e.Message}");
        }

        internal static void Print(string line)
        {
            Console.WriteLine(line);
        }
    }

    /// <summary>
    /// Game time; a frame is 1/60 s of scaled time.
    /// </summary>
    public static class Time {

        public static float timeScale = 1;
        public static float time { get; internal set; }
        public static float deltaTime { get { return timeScale / 60f; } }
    }

    /// <summary>
    /// Keys and axes as the host holds and sets them; a press or release shows in the next frame
    /// only.
    /// </summary>
    public static class Input {

        internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>();
        static HashSet<KeyCode> up = new HashSet<KeyCode>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        public static float GetAxis(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0;
        }

        public static void Press(KeyCode key)
        {
            if (held.Add(key)) { down.Add(key); }
        }

        public static void Release(KeyCode key)
        {
            if (held.Remove(key)) { up.Add(key); }
        }

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = Mathf.Clamp(value, -1, 1);
        }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }
    }

    /// <summary>
    /// The keys that the scripts and the host use.
    /// </summary>
    public enum KeyCode {
        None, Escape, JoystickButton1, JoystickButton7,
        Joystick1Button0, Joystick1Button2, Joystick2Button0, Joystick2Button2,
        Joystick3Button0, Joystick3Button2, Joystick4Button0, Joystick4Button2
    }

    /// <summary>
    /// Yielded by a coroutine to wait that many seconds of scaled time.
    /// </summary>
    public class WaitForSeconds {

        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// Log lines.
    /// </summary>
    public static class Debug {

        public static void Log(object message) { Application.Print("log " + message); }
    }
}
