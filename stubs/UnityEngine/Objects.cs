// Stand-in for the Unity engine: its objects and components, only the members that are called.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;

    public virtual string name { get; set; }

    // as in Unity, a destroyed object compares equal to null
    public static bool operator ==(Object a, Object b) => ReferenceEquals(Alive(a), Alive(b));
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object other) => base.Equals(other);
    public override int GetHashCode() => base.GetHashCode();
    static Object Alive(Object o) => o is { destroyed: false } ? o : null;

    public static void Destroy(Object obj)
    {
        // Destroy acts at once here, while Unity destroys the object at the end of the current
        // frame.
        obj.destroyed = true;
        if (obj is GameObject gameObject)
        {
            gameObject.components.ForEach(c => c.destroyed = true);
            GameObject.scene.Remove(gameObject);
        }
        else if (obj is Component component)
        {
            component.gameObject.components.Remove(component);
        }
    }

    // fields that pointed at the original or its components point at the copy's
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copies = new Dictionary<object, object> { [original] = original.MemberwiseClone() };
        original.components.ForEach(c => copies[c] = c.MemberwiseClone());
        foreach (var copy in copies.Values)
            for (var type = copy.GetType(); type != null; type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (field.GetValue(copy) is object value && copies.TryGetValue(value, out var mapped))
                        field.SetValue(copy, mapped);
        var clone = (GameObject)copies[original];
        clone.name += "(Clone)";
        clone.components = original.components.Select(c => (Component)copies[c]).ToList();
        // The copy is always activated here. Unity gives it the original's active state.
        clone.SetActive(true);
        clone.transform.position = position;
        GameObject.scene.Add(clone);
        return clone;
    }

    public static T[] FindObjectsOfType<T>() where T : Object
    {
        return GameObject.scene.Where(g => g.activeSelf).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    /// <summary>
    /// A component as target makes this cast throw, while Unity keeps that component's GameObject.
    /// </summary>
    public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
}

public class GameObject : Object
{
    internal static readonly List<GameObject> scene = new();
    internal List<Component> components = new();
    internal bool kept;

    public string tag = "Untagged";
    public Transform transform;

    public bool activeSelf { get; private set; } = true;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        scene.Add(this);
    }

    public void SetActive(bool value) => activeSelf = value;
    public bool CompareTag(string other) => tag == other;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public static GameObject Find(string name) => scene.FirstOrDefault(g => g.activeSelf && g.name == name);
    public static GameObject FindGameObjectWithTag(string tag) => scene.FirstOrDefault(g => g.activeSelf && g.tag == tag);

    public void SendMessage(string methodName, object value = null)
    {
        // A message that no script can take is dropped silently here. Unity's SendMessage logs an
        // error by default.
        components.OfType<MonoBehaviour>().ToList().ForEach(s => s.Call(methodName, value));
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;

    public override string name { get => gameObject.name; set => gameObject.name = value; }

    public bool CompareTag(string other) => gameObject.CompareTag(other);
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    // no hierarchy: an object is its own only child
    public T GetComponentInChildren<T>() => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    public Vector3 position;
    public Vector3 eulerAngles;
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool awoken, started;

    public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Method(methodName).Invoke(this, null));

    MethodInfo Method(string name)
    {
        return GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
    }

    internal void Call(string name, object value = null)
    {
        var method = Method(name);
        method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
    }
}
