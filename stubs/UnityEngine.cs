// Stands in for the Unity engine: only the members that the scripts call, and Engine, the frame loop.
// Nothing is drawn and no collision is detected: whoever plays the engine's part says what is touched.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }

    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

/// <summary>A 2D scene turns only about z: z is that turn in degrees.</summary>
public struct Quaternion { public float z; }

public class Object
{
    public string name;
    /// <summary>Takes effect at the end of the frame, children included.</summary>
    public static void Destroy(GameObject obj) => Engine.destroyed.Add(obj);

    /// <summary>
    /// Only the name with "(Clone)", the tag and the rotation are carried over; the copy starts at
    /// the origin with a Transform only, unlike Unity, which copies the whole object with its
    /// components, position and children.
    /// </summary>
    public static GameObject Instantiate(GameObject original)
    {
        GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
        copy.transform.rotation = original.transform.rotation;
        return copy;
    }

    /// <summary>
    /// Empty body: in Unity this keeps the object alive through a scene load.
    /// </summary>
    public static void DontDestroyOnLoad(GameObject target) { }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public bool activeSelf = true;
    public Transform transform;
    internal readonly List<Component> components = new List<Component>();
    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.scene.Add(this);
    }

    public GameObject gameObject => this;
    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component { public bool enabled = true; }

public class MonoBehaviour : Behaviour
{
    internal bool started;
    public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);
}

public class Transform : Component
{
    public Vector3 position;
    public Quaternion rotation;
    internal readonly List<Transform> children = new List<Transform>();
    Transform parentTransform;
    public Vector3 right => Direction(rotation.z);

    public Vector3 up
    {
        get => Direction(rotation.z + 90);
        set => rotation.z = (float)(Math.Atan2(value.y, value.x) * 180 / Math.PI) - 90;
    }

    public Transform parent { get => parentTransform; set => SetParent(value); }

    public void SetParent(Transform newParent)
    {
        parentTransform?.children.Remove(this);
        parentTransform = newParent;
        newParent?.children.Add(this);
    }

    /// <summary>
    /// Only the z angle is used, unlike Unity, which also turns about x and y.
    /// </summary>
    public void Rotate(Vector3 eulers) => Turn(position, eulers.z);

    /// <summary>Turns this and its children about the pivot.</summary>
    void Turn(Vector3 pivot, float degrees)
    {
        rotation.z += degrees;
        Vector3 offset = position - pivot;
        position = pivot + Direction(degrees) * offset.x + Direction(degrees + 90) * offset.y;
        foreach (Transform child in children)
        {
            child.Turn(pivot, degrees);
        }
    }

    static Vector3 Direction(float degrees)
    {
        double radians = degrees * Math.PI / 180;
        return new Vector3((float)Math.Cos(radians), (float)Math.Sin(radians), 0);
    }
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public float gravityScale = 1;
    // The default force mode, for a mass of 1: the force acts for one fixed step.
    public void AddForce(Vector2 force) => velocity += force * Time.fixedDeltaTime;
}

public class Collider2D : Behaviour { }

public class BoxCollider2D : Collider2D { }

public class Animator : Behaviour
{
    public string trigger;
    public void SetTrigger(string name) => trigger = name;
}

public class ParticleSystem : Component
{
    public bool isPlaying;
    public void Play() => isPlaying = true;
}

public class AudioClip : Object { }

public class AudioSource : Behaviour
{
    /// <summary>There is no sound device: the clip's name is printed.</summary>
    public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip.name);
}

public class WaitForSeconds
{
    public readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Random
{
    static readonly System.Random generator = new System.Random();
    public static int Range(int min, int max) => generator.Next(min, max);
}

public static class Time
{
    public static float timeScale = 1, fixedDeltaTime = 0.02f, time;
    /// <summary>
    /// A fixed sixtieth of a second scaled by timeScale, unlike Unity, where deltaTime is the
    /// measured time of the last frame.
    /// </summary>
    public static float deltaTime => timeScale / 60;
}

public enum KeyCode { D, R, S }

public struct Touch { public int fingerId; }

public static class Input
{
    // The frame's input: a tap (finger 0, mouse button 0), whether it is on a UI button, the keys by name.
    public static bool tap, overUI;
    public static readonly HashSet<string> keys = new HashSet<string>();
    public static int touchCount => tap ? 1 : 0;
    public static bool GetMouseButtonDown(int button) => button == 0 && tap || GetKeyDown("mouse" + button);
    public static Touch GetTouch(int index) => index < touchCount ? new Touch { fingerId = index } : throw new ArgumentException();
    public static bool GetKeyDown(KeyCode key) => GetKeyDown(key.ToString().ToLower());
    public static bool GetKeyDown(string name) => keys.Contains(name);
}

public static class PlayerPrefs
{
    const string file = "PlayerPrefs.txt";
    /// <summary>
    /// Kept as key=value lines in a text file in the working directory, unlike Unity, which uses a
    /// store chosen by the platform.
    /// </summary>
    static Dictionary<string, string> Load() => File.Exists(file)
        ? File.ReadAllLines(file).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => pair[1])
        : new Dictionary<string, string>();

    public static int GetInt(string key) => Load().TryGetValue(key, out string value) ? int.Parse(value) : 0;
    public static void SetInt(string key, int value)
    {
        Dictionary<string, string> prefs = Load();
        prefs[key] = value.ToString();
        File.WriteAllLines(file, prefs.Select(pair => pair.Key + "=" + pair.Value));
    }
}

public static class Application
{
    public static string dataPath => Directory.GetCurrentDirectory() + "/Assets";
}

public static class ScreenCapture
{
    /// <summary>Nothing is rendered here, so the shot is a blank 1x1 PNG.</summary>
    public static void CaptureScreenshot(string filename) => File.WriteAllBytes(filename,
        Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGNgAAAAAgABSK+kcQAAAABJRU5ErkJggg=="));
}

/// <summary>What the engine itself does: it holds the scene and runs its frames.</summary>
public static class Engine
{
    public static readonly List<GameObject> scene = new List<GameObject>();
    internal static readonly HashSet<GameObject> destroyed = new HashSet<GameObject>();
    static readonly List<(IEnumerator routine, float due)> routines = new List<(IEnumerator, float)>();

    /// <summary>An empty scene, as on entering play mode: the scripts' static fields are cleared too.</summary>
    public static void Reset()
    {
        scene.Clear();
        destroyed.Clear();
        routines.Clear();
        foreach (FieldInfo field in typeof(Engine).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(MonoBehaviour)))
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
        {
            field.SetValue(null, null);
        }
    }

    public static void Frame()
    {
        Time.time += Time.deltaTime;
        List<GameObject> active = scene.Where(g => g.activeSelf).ToList();
        List<MonoBehaviour> live = active.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
        foreach (MonoBehaviour behaviour in live.Where(b => !b.started))
        {
            behaviour.started = true;
            Send(behaviour, "Start");
        }
        // Gravity and motion are applied once per frame with deltaTime, unlike Unity, which steps
        // 2D physics at fixedDeltaTime.
        foreach (Rigidbody2D body in active.Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b != null))
        {
            body.velocity += new Vector2(0, -9.81f * body.gravityScale * Time.deltaTime);
            body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
        }
        live.ForEach(b => Send(b, "Update"));
        foreach ((IEnumerator routine, float due) in routines.Where(r => r.due <= Time.time).ToList())
        {
            routines.Remove((routine, due));
            Resume(routine);
        }
        live.ForEach(b => Send(b, "LateUpdate"));
        foreach (GameObject gameObject in destroyed)
        {
            Remove(gameObject);
        }
        destroyed.Clear();
        Input.tap = Input.overUI = false;
        Input.keys.Clear();
    }

    // Runs the coroutine to its next yield and keeps it until its wait is over.
    internal static void Resume(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            routines.Add((routine, Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
        }
    }

    static void Send(MonoBehaviour behaviour, string message) =>
        behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)?.Invoke(behaviour, null);

    static void Remove(GameObject gameObject)
    {
        scene.Remove(gameObject);
        gameObject.transform.children.ForEach(child => Remove(child.gameObject));
    }
}
