// A stand-in for the Unity engine: only what src/ calls, and one frame of Unity's loop for the host.
using System.Collections;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

/// <summary>
/// Imitates a small slice of Unity. Unlike in Unity, time moves only inside Engine.Frame, by a
/// fixed 1/60 s, and scene swaps, Start, Update, coroutines, Rigidbody motion and triggers all
/// happen in that one call.
/// </summary>
public class SerializeField : Attribute { }

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 operator *(Vector3 v, float f) => new(v.x * f, v.y * f, v.z * f);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static float Distance(Vector3 a, Vector3 b) => MathF.Sqrt(MathF.Pow(a.x - b.x, 2) + MathF.Pow(a.y - b.y, 2) + MathF.Pow(a.z - b.z, 2));
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

// Only turns about z are made, so a rotation keeps just that angle.
public struct Quaternion { internal float radiansAboutZ; }

public class Object
{
    /// <summary>
    /// The parent argument is ignored and nothing is returned, unlike Unity, which parents the
    /// clone and returns it.
    /// </summary>
    public static void Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
    {
        var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
        foreach (var component in original.components.Skip(1))
            copy.Add((Component)component.MemberwiseClone());
        copy.transform.position = position;
        copy.transform.rotation = rotation;
    }

    /// <summary>
    /// The object leaves the scene at once, where Unity waits until after the current frame's
    /// Update loop.
    /// </summary>
    public static void Destroy(GameObject obj) => Engine.objects.Remove(obj);
}

public class GameObject : Object
{
    public string name, tag;
    public bool activeSelf { get; private set; } = true;
    internal readonly List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public Transform transform => (Transform)components[0];
    public void SetActive(bool value) => activeSelf = value;
    public bool CompareTag(string tag) => this.tag == tag;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T AddComponent<T>() where T : Component, new() => Add(new T());

    internal T Add<T>(T component) where T : Component
    {
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    public static GameObject Find(string name) => Engine.Active().FirstOrDefault(g => g.name == name);
    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Active().Where(g => g.tag == tag).ToArray();
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation;
    public Vector3 up => new(-MathF.Sin(rotation.radiansAboutZ), MathF.Cos(rotation.radiansAboutZ), 0);
    public void Rotate(Vector3 eulers) => rotation.radiansAboutZ += eulers.z * MathF.PI / 180;
}

public class MonoBehaviour : Component
{
    internal bool started;
    public void StartCoroutine(IEnumerator routine) => Engine.Run(routine);
}

public class WaitForSeconds
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class Rigidbody : Component { public Vector3 velocity; }

public class Animator : Component { }

public class Collider : Component { }

public enum CursorLockMode { None, Locked }

public static class Cursor { public static CursorLockMode lockState; public static bool visible = true; }

public static class Application
{
    public static bool quitCalled;
    public static void Quit() => quitCalled = true;
}

public static class Time { public static float deltaTime = 1 / 60f; }

public static class Input
{
    public static readonly Dictionary<string, float> axes = new();
    /// <summary>
    /// An axis that was never set gives 0 here, where Unity throws for an axis it does not know.
    /// </summary>
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
}

public static class Random
{
    public static System.Random source = new();
    public static int Range(int minInclusive, int maxExclusive) => source.Next(minInclusive, maxExclusive);
}

// The loaded scene, and one frame of Unity's loop for the host.
public static class Engine
{
    public static readonly List<GameObject> objects = new();
    static readonly List<(IEnumerator routine, double at)> waiting = new();
    static readonly HashSet<(Collider, Collider)> touching = new();
    static double now;

    internal static IEnumerable<GameObject> Active() => objects.Where(g => g.activeSelf);
    static List<T> All<T>() => Active().SelectMany(g => g.components.OfType<T>()).ToList();

    internal static void Run(IEnumerator routine)
    {
        if (routine.MoveNext())
            waiting.Add((routine, now + ((WaitForSeconds)routine.Current).seconds));
    }

    public static void Frame()
    {
        if (SceneManager.asked is int scene)
        {
            SceneManager.asked = null;
            objects.Clear();
            waiting.Clear();
            SceneManager.builders[scene]();
        }
        now += Time.deltaTime;

        var behaviours = All<MonoBehaviour>();
        foreach (var behaviour in behaviours.Where(b => !b.started))
        {
            behaviour.started = true;
            Send(behaviour, "Start");
        }
        foreach (var behaviour in behaviours)
            Send(behaviour, "Update");

        foreach (var due in waiting.Where(w => w.at <= now).ToList())
        {
            waiting.Remove(due);
            Run(due.routine);
        }

        foreach (var body in All<Rigidbody>())
            body.transform.position += body.velocity * Time.deltaTime;

        var colliders = All<Collider>();
        for (int i = 0; i < colliders.Count; i++)
            for (int j = i + 1; j < colliders.Count; j++)
            {
                var (a, b) = (colliders[i], colliders[j]);
                // Any two active colliders less than 1 unit apart trigger each other. Unity also
                // needs collider shapes, a trigger flag and a Rigidbody.
                bool near = Vector3.Distance(a.transform.position, b.transform.position) < 1;
                if (near ? !touching.Add((a, b)) : !touching.Remove((a, b)))
                    continue;
                string message = near ? "OnTriggerEnter" : "OnTriggerExit";
                foreach (var (target, other) in new[] { (a, b), (b, a) })
                    foreach (var behaviour in target.gameObject.components.OfType<MonoBehaviour>())
                        Send(behaviour, message, other);
            }
    }

    // Unity calls its messages on private methods by name.
    static void Send(MonoBehaviour behaviour, string message, params object[] args) =>
        behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(behaviour, args);
}
