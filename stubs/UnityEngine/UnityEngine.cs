// A plain stand-in for the Unity engine: only the members that are called.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;
    public static readonly Vector3 up = new Vector3(0, 1, 0), right = new Vector3(1, 0, 0), forward = new Vector3(0, 0, 1);

    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

    public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
    public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion
{
    public static Quaternion identity;
}

public struct Color
{
    public float r, g, b, a;

    public Color(float r, float g, float b, float a = 1.0f) { this.r = r; this.g = g; this.b = b; this.a = a; }

    public override string ToString() => $"RGBA({r:F2}, {g:F2}, {b:F2}, {a:F2})";
}

public static class Mathf
{
    public static float Abs(float f) => Math.Abs(f);
}

public static class Random
{
    static System.Random random = new System.Random();

    public static float Range(float min, float max) => min + random.NextSingle() * (max - min);
    public static int Range(int min, int max) => random.Next(min, max);
}

public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

public enum ForceMode { Impulse }

public static class Application
{
    public static RuntimePlatform platform;
}

public static class SleepTimeout
{
    public const int NeverSleep = -1;
}

public static class Screen
{
    public static int sleepTimeout, width, height;
    public static float dpi;
}

public static class Input
{
    public static Vector3 acceleration;
}

// Stand-in only: the running scene, and one frame of it.
public static class Engine
{
    public static List<GameObject> scene = new List<GameObject>();

    /// <summary>
    /// Unlike Unity, Start and Update go here to behaviours that are disabled or whose object is
    /// inactive.
    /// </summary>
    public static void Frame()
    {
        foreach (var behaviour in scene.SelectMany(obj => obj.components).OfType<MonoBehaviour>().ToArray())
        {
            if (!behaviour.started)
                behaviour.Send("Start");
            behaviour.started = true;
            behaviour.Send("Update");
        }
    }
}

public class Object
{
    /// <summary>
    /// The rotation is ignored here; Unity gives the copy that rotation.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = new GameObject();
        foreach (var component in original.components)
            copy.Attach(component.Copy());
        copy.transform.localPosition = position;
        return copy;
    }

    /// <summary>
    /// Removal is immediate here; Unity destroys the object only after the current frame's updates.
    /// </summary>
    public static void Destroy(GameObject obj) => Engine.scene.Remove(obj);

    public static void print(object message) => Console.WriteLine(message);
}

public class GameObject : Object
{
    public List<Component> components = new List<Component>();
    public Transform transform;
    public bool activeSelf = true;

    public GameObject()
    {
        transform = new Transform { gameObject = this };
        Engine.scene.Add(this);
    }

    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

    public void SendMessage(string methodName)
    {
        foreach (var behaviour in components.OfType<MonoBehaviour>())
            behaviour.Send(methodName);
    }

    internal Component Attach(Component component)
    {
        component.gameObject = this;
        components.Add(component);
        (component as MonoBehaviour)?.Send("Awake");
        return component;
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.GetComponent<T>();
    /// <summary>
    /// Only the object's own components are searched here; Unity also searches its children.
    /// </summary>
    public T[] GetComponentsInChildren<T>() => gameObject.components.OfType<T>().ToArray();
    internal virtual Component Copy() => (Component)MemberwiseClone();
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool started;

    // Unity calls these messages by name, private or not.
    internal void Send(string name) =>
        GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
}

public class Transform : Component
{
    public Vector3 localPosition, localScale = new Vector3(1, 1, 1);
    public Vector3 right = Vector3.right, up = Vector3.up, forward = Vector3.forward;
}

public class Rigidbody : Component
{
    public bool isKinematic;

    /// <summary>
    /// An empty body: Unity would push the body, here nothing moves.
    /// </summary>
    public void AddForce(Vector3 force, ForceMode mode) { }

    // Turns the axes about the torque's direction by its size in degrees.
    public void AddTorque(Vector3 torque, ForceMode mode)
    {
        // Unity changes the angular velocity through physics instead of turning the axes at once.
        float size = MathF.Sqrt(Vector3.Dot(torque, torque));
        if (size == 0)
            return;
        Vector3 k = torque * (1 / size);
        float angle = size * MathF.PI / 180, cos = MathF.Cos(angle), sin = MathF.Sin(angle);
        Vector3 Turn(Vector3 v) => v * cos + Vector3.Cross(k, v) * sin + k * (Vector3.Dot(k, v) * (1 - cos));
        transform.right = Turn(transform.right);
        transform.up = Turn(transform.up);
        transform.forward = Turn(transform.forward);
    }
}

public class Material
{
    public Color color;
}

public class MeshRenderer : Component
{
    public Material[] materials;

    // Each copy gets materials of its own.
    internal override Component Copy() => new MeshRenderer { materials = materials.Select(m => new Material { color = m.color }).ToArray() };
}
