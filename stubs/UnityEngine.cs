// Stand-in for the Unity engine, which cannot run here: only what the scripts and example/ call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine;

public class Object {
    public string name;
    internal bool destroyed;

    public static implicit operator bool(Object o) => o != null && !o.destroyed;

    /// <summary>
    /// The clone is always made active and gets a new Transform at the origin; Unity's clone keeps
    /// the original's active state and copies its position and rotation.
    /// </summary>
    public static GameObject Instantiate(GameObject original) {
        var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
        foreach (var c in original.components.Where(c => !(c is Transform))) {
            var script = (Component)c.MemberwiseClone();
            script.gameObject = copy;
            script.awake = script.started = false;
            copy.components.Add(script);
        }
        copy.SetActive(true);
        return copy;
    }

    /// <summary>
    /// The object goes at once and no OnDestroy runs; Unity delays destruction until after the
    /// current Update loop.
    /// </summary>
    public static void Destroy(Object o) {
        o.destroyed = true;
        if (o is GameObject g) {
            Scene.objects.Remove(g);
            g.components.ForEach(c => c.destroyed = true);
        }
    }

    public static T[] FindObjectsOfType<T>() =>
        Scene.objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<T>()).ToArray();
}

public class GameObject : Object {
    public string tag = "Untagged";
    public Transform transform;
    internal List<Component> components = new List<Component>();
    public bool activeSelf { get; private set; } = true;

    public GameObject(string name) {
        this.name = name;
        transform = AddComponent<Transform>();
        Scene.objects.Add(this);
    }

    // A script wakes when its object is first active.
    public void SetActive(bool value) {
        activeSelf = value;
        foreach (var c in components.ToArray().Where(c => value && !c.awake)) {
            c.awake = true;
            Scene.Call(c, "Awake");
        }
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new() {
        var c = new T { gameObject = this };
        components.Add(c);
        SetActive(activeSelf);
        return c;
    }

    /// <summary>
    /// A message no script handles is ignored here, while Unity's default SendMessage logs an error
    /// when no receiver is found.
    /// </summary>
    public void SendMessage(string methodName, object value = null) => components.ToList().ForEach(c => Scene.Call(c, methodName, value));

    public static GameObject Find(string name) => Scene.objects.Find(o => o.activeSelf && o.name == name);

    public static GameObject FindGameObjectWithTag(string tag) => Scene.objects.Find(o => o.activeSelf && o.tag == tag);
}

public class Component : Object {
    internal bool awake, started;
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component {
    public void StartCoroutine(IEnumerator routine) => Scene.Resume(routine);
}

public class Transform : Component {
    public Vector3 position;
    public Quaternion rotation = Quaternion.Euler(0, 0, 0);

    public Vector3 eulerAngles {
        get {
            Vector3 forward = rotation * new Vector3(0, 0, 1), right = rotation * new Vector3(1, 0, 0), up = rotation * new Vector3(0, 1, 0);
            return new Vector3(Degrees(MathF.Asin(Math.Clamp(-forward.y, -1, 1))), Degrees(MathF.Atan2(forward.x, forward.z)), Degrees(MathF.Atan2(right.y, up.y)));
        }
    }

    static float Degrees(float radians) => (radians * 180 / MathF.PI + 360) % 360;
}

public class Rigidbody : Component {
    public RigidbodyConstraints constraints;
    public bool freezeRotation;
}

public enum RigidbodyConstraints { None, FreezeAll }

public class AudioSource : Component {
    bool paused;
    public bool isPlaying { get; private set; }

    public void Play() => isPlaying = true;

    public void Pause() => (paused, isPlaying) = (paused || isPlaying, false);

    public void UnPause() => (isPlaying, paused) = (isPlaying || paused, false);
}

public class Collider : Component { }

public class Collision {
    public GameObject gameObject;
}

public class WaitForSeconds {
    internal float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public static class Time {
    public static float timeScale = 1;
}

public static class Application {
    public static int loadedLevel;
    public static string lastURL;
    public static string persistentDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/unity3d/Game";
    // Set by the host: builds the scene of that index.
    public static Action<int> onLoadLevel;

    public static void LoadLevel(int index) {
        Scene.objects.ToList().ForEach(Object.Destroy);
        Scene.waits.Clear();
        loadedLevel = index;
        onLoadLevel?.Invoke(index);
    }

    /// <summary>
    /// The URL is only printed and kept in lastURL; Unity hands it to the system to open.
    /// </summary>
    public static void OpenURL(string url) => Console.WriteLine("open " + (lastURL = url));
}

// The loaded scene, its waiting coroutines, and the host's frame step.
public static class Scene {
    public static List<GameObject> objects = new List<GameObject>();
    internal static Dictionary<IEnumerator, float> waits = new Dictionary<IEnumerator, float>();

    /// <summary>
    /// No Update or FixedUpdate is ever called; each step runs Start, then due coroutines, then
    /// LateUpdate.
    /// </summary>
    public static void Step(float deltaTime) {
        foreach (var script in Object.FindObjectsOfType<MonoBehaviour>().Where(s => !s.started)) {
            script.started = true;
            Call(script, "Start");
        }
        foreach (var routine in waits.Keys.ToArray()) {
            if (waits.ContainsKey(routine) && (waits[routine] -= deltaTime * Time.timeScale) <= 0) {
                Resume(routine);
            }
        }
        foreach (var script in Object.FindObjectsOfType<MonoBehaviour>()) {
            Call(script, "LateUpdate");
        }
    }

    // Runs a coroutine to its next yield; a WaitForSeconds holds it for that scaled time.
    internal static void Resume(IEnumerator routine) {
        waits.Remove(routine);
        if (routine.MoveNext()) {
            waits[routine] = (routine.Current as WaitForSeconds)?.seconds ?? 0;
        }
    }

    internal static void Call(Component c, string method, object value = null) {
        var m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (!c.destroyed) {
            m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }
}

public static class Input {
    public static Touch[] touches = new Touch[0];
    public static int touchCount => touches.Length;
}

public struct Touch {
    public int fingerId;
    public TouchPhase phase;
    public Vector2 deltaPosition;
}

public enum TouchPhase { Moved, Stationary }

public struct Vector2 {
    public float x, y;
}

public struct Vector3 {
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

// Euler turns about z, then x, then y, as Unity does.
public struct Quaternion {
    N.Quaternion q;

    public static Quaternion Euler(float x, float y, float z) =>
        new Quaternion { q = N.Quaternion.CreateFromYawPitchRoll(y * MathF.PI / 180, x * MathF.PI / 180, z * MathF.PI / 180) };

    public static Vector3 operator *(Quaternion rotation, Vector3 v) {
        var r = N.Vector3.Transform(new N.Vector3(v.x, v.y, v.z), rotation.q);
        return new Vector3(r.X, r.Y, r.Z);
    }
}

public static class Mathf {
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
}
