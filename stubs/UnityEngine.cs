// A plain stand-in for the Unity engine, not Unity: only the members that src/ and example/ call,
// doing the small real work that lets the scripts run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 up => new(0, 1);
    public static Vector3 forward => new(0, 0, 1);
    public static Vector3 zero => new(0, 0);
    /// <summary>
    /// Adding or subtracting sets z to 0, unlike Unity, which combines z as well.
    /// </summary>
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y);
    public static Vector3 operator *(Vector3 v, float f) => new(v.x * f, v.y * f, v.z * f);

    internal Vector3 Turned(float degrees)
    {
        float a = degrees * MathF.PI / 180;
        return new(x * MathF.Cos(a) - y * MathF.Sin(a), x * MathF.Sin(a) + y * MathF.Cos(a));
    }
}

public struct Vector2
{
    public float x, y;
    public static implicit operator Vector2(Vector3 v) => new() { x = v.x, y = v.y };
    public static implicit operator Vector3(Vector2 v) => new(v.x, v.y);
}

// Only the turn about z, in degrees.
public struct Quaternion
{
    public Vector3 eulerAngles;
    public static Quaternion identity => new();
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public static Color black => new(0, 0, 0);
    public static Color white => new(1, 1, 1);
    public static Color Lerp(Color from, Color to, float t)
    {
        t = Math.Clamp(t, 0, 1);
        return new(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
    }
    public override string ToString() => $"RGBA({r:0.00}, {g:0.00}, {b:0.00}, {a:0.00})";
}

public enum Space { World, Self }

public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header) { }
}

public static class Mathf
{
    public static float Max(float a, float b) => Math.Max(a, b);
}

public static class Random
{
    static readonly System.Random random = new();
    public static int Range(int min, int max) => random.Next(min, max);
}

public static class Time
{
    /// <summary>
    /// Fixed at one over targetFrameRate, or 1/60 while that is unset, unlike Unity, whose
    /// deltaTime is the measured length of the last frame.
    /// </summary>
    public static float deltaTime => 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
}

public static class Application
{
    public static int targetFrameRate = -1;
    public static bool hasQuit;
    /// <summary>
    /// Only sets a flag that the host's loop reads, unlike Unity, whose Quit ends the player.
    /// </summary>
    public static void Quit() => hasQuit = true;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Input
{
    public static bool anyKeyDown;  // set by the host for one frame
}

public static class PlayerPrefs
{
    /// <summary>
    /// Values are kept in memory for the process only, unlike Unity, which stores them on disk
    /// between runs.
    /// </summary>
    static readonly Dictionary<string, int> values = new();
    public static int GetInt(string key, int defaultValue) => values.GetValueOrDefault(key, defaultValue);
    public static void SetInt(string key, int value) => values[key] = value;
    public static void DeleteAll() => values.Clear();
}

public class WaitForSeconds
{
    public readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class Object
{
    public string name;

    // The object gets no more calls and goes at the end of the frame, or t seconds later.
    public static void Destroy(Object obj, float t = 0)
    {
        var target = Owner(obj);
        target.destroyed |= t <= 0;
        Engine.Schedule(target, t, () => { target.destroyed = true; return null; });
    }

    public static void DontDestroyOnLoad(Object target) => Owner(target).kept = true;
    static GameObject Owner(Object obj) => obj as GameObject ?? ((Component)obj).gameObject;

    // The original is an inactive object; its components are copied field by field.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        // The copy is always active even though the original is inactive, unlike Unity, where an
        // instantiated copy keeps the original's active state.
        var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        foreach (var component in original.components)
        {
            var clone = (Component)component.MemberwiseClone();
            clone.gameObject = copy;
            copy.components.Add(clone);
        }
        copy.Send("Awake");
        return copy;
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public readonly Transform transform;
    internal readonly List<Component> components = new();
    internal bool destroyed, kept, activeSelf = true;

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        Engine.Objects.Add(this);
    }

    public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent?.gameObject.activeInHierarchy ?? true);
    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();
    public T GetComponentInChildren<T>() => GetComponent<T>() ?? transform.children.Select(child => child.gameObject.GetComponentInChildren<T>()).FirstOrDefault(found => found != null);
    public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    public static GameObject FindWithTag(string tag) => Engine.Objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

    internal void Send(string method, params object[] args) => Array.ForEach(components.ToArray(), component => component.Call(method, args));
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    internal bool started;
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();

    // Messages are found by name; a destroyed object gets none.
    internal void Call(string method, params object[] args)
    {
        if (!gameObject.destroyed)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }
}

// In world space; the parent only keeps the hierarchy.
public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation;
    public Transform parent;
    internal IEnumerable<Transform> children => Engine.Objects.Select(o => o.transform).Where(child => child.parent == this);
    public int childCount => children.Count();
    public Transform GetChild(int index) => children.ElementAt(index);
    /// <summary>
    /// Only the z of eulers is used, unlike Unity, which also turns about x and y.
    /// </summary>
    public void Rotate(Vector3 eulers) => rotation.eulerAngles.z += eulers.z;

    public void RotateAround(Vector3 point, Vector3 axis, float angle)
    {
        position = point + (position - point).Turned(angle * axis.z);
        rotation.eulerAngles.z += angle * axis.z;
    }

    /// <summary>
    /// relativeTo is ignored and the move is always turned by the object's own z angle, which
    /// matches Unity only for Space.Self.
    /// </summary>
    public void Translate(Vector3 translation, Space relativeTo) => position += translation.Turned(rotation.eulerAngles.z);
}

public class MonoBehaviour : Component
{
    // Runs to its first yield now, then after each WaitForSeconds, or next frame.
    public void StartCoroutine(IEnumerator routine)
    {
        Func<float?> step = () => routine.MoveNext() ? (routine.Current as WaitForSeconds)?.seconds ?? 0 : null;
        if (step() is float delay)
        {
            Engine.Schedule(gameObject, delay, step);
        }
    }

    public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.Schedule(gameObject, time, () => { Call(methodName); return repeatRate; });
}

// A circle, or a ring that all beyond it touches: a border.
public class Collider2D : Component
{
    public float radius;
    public bool ring;
}

public class Animator : Component
{
    public string trigger;          // the last one set
    public string eventName;        // an animation event, sent eventTime after Start
    public float eventTime;

    public void SetTrigger(string name) => trigger = name;

    void Start()
    {
        if (eventName != null)
        {
            Engine.Schedule(gameObject, eventTime, () => { gameObject.Send(eventName); return null; });
        }
    }
}

public class AudioSource : Component
{
    public float volume = 1, time;
    public bool isPlaying;
    public void Play() { isPlaying = true; time = 0; }
    public void Stop() { isPlaying = false; time = 0; }
    void Update() => time += isPlaying ? Time.deltaTime : 0;
}

public class SpriteRenderer : Component
{
    public Color color = Color.white;
}

public static class Engine
{
    public static readonly List<GameObject> Objects = new();
    static readonly List<Func<bool>> timers = new();
    static HashSet<(Collider2D, Collider2D)> touching = new();
    static double now;

    // A step gives the seconds to its next run, or null when done; it ends with its owner.
    internal static void Schedule(GameObject owner, float delay, Func<float?> step)
    {
        double due = now + delay;
        timers.Add(() =>
        {
            float? next = 0;
            if (!owner.destroyed && due <= now + 1e-6 && (next = step()) != null)
            {
                due = now + next.Value;
            }
            return next != null && !owner.destroyed;
        });
    }

    // A new run of the game starts with no object and no timer.
    public static void Reset()
    {
        Objects.Clear();
        timers.Clear();
    }

    public static void Run(float seconds)
    {
        for (int frames = (int)Math.Round(seconds / Time.deltaTime); frames > 0; frames--)
        {
            Frame();
        }
    }

    // Start, FixedUpdate, triggers, Update, the timers due, then destroys and a scene load.
    public static void Frame()
    {
        now += Time.deltaTime;
        Call("Start", false);
        Call("FixedUpdate", true);
        Triggers();
        Call("Update", true);
        foreach (var timer in timers.ToArray())
        {
            if (!timer())
            {
                timers.Remove(timer);
            }
        }
        Input.anyKeyDown = false;
        Objects.RemoveAll(o => o.destroyed);
        SceneManagement.SceneManager.Apply();
    }

    internal static void Call(string method, bool started)
    {
        foreach (var component in Objects.SelectMany(o => o.components).ToArray())
        {
            if (component.gameObject.activeInHierarchy && component.started == started)
            {
                component.started = true;
                component.Call(method);
            }
        }
    }

    // Both sides of a pair that began to overlap get OnTriggerEnter2D.
    static void Triggers()
    {
        var colliders = Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<Collider2D>()).ToArray();
        var overlapping = new HashSet<(Collider2D, Collider2D)>();
        foreach (var a in colliders)
        {
            foreach (var b in colliders.SkipWhile(c => c != a).Skip(1))
            {
                var between = a.transform.position - b.transform.position;
                var distance = (float)Math.Sqrt(between.x * between.x + between.y * between.y);
                bool overlap = a.ring ? !b.ring && distance + b.radius >= a.radius : b.ring ? distance + a.radius >= b.radius : distance <= a.radius + b.radius;
                if (overlap && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy && overlapping.Add((a, b)) && !touching.Contains((a, b)))
                {
                    a.gameObject.Send("OnTriggerEnter2D", b);
                    b.gameObject.Send("OnTriggerEnter2D", a);
                }
            }
        }
        touching = overlapping;
    }
}
