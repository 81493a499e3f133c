// Stand-in for the Unity engine: the components, assets and services the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Collider : Component
{
    public bool enabled = true;
}

public class BoxCollider : Collider
{
    public Vector3 size = new Vector3(1, 1, 1);
}

public class CharacterController : Collider
{
    /// <summary>
    /// Grounded here means y at or below 0. Unity instead reports whether the last Move touched
    /// something below.
    /// </summary>
    public bool isGrounded => transform.position.y <= 0;

    public void Move(Vector3 motion)
    {
        var position = transform.position + motion;
        // Move stops only at y 0 here and passes through every collider, while Unity's Move
        // collides with them.
        transform.position = position with { y = MathF.Max(position.y, 0) };
    }
}

public class Renderer : Component
{
    public bool enabled = true;
    public Material material = new Material();
}

public class MeshRenderer : Renderer { }

public class SkinnedMeshRenderer : Renderer { }

public class SpriteRenderer : Renderer { }

public class Material : Object
{
    readonly Dictionary<string, float> floats = new();

    public Texture2D mainTexture;
    public Color color = Color.white;

    public void SetFloat(string name, float value) => floats[name] = value;
    public float GetFloat(string name) => floats.GetValueOrDefault(name);
}

public class Texture2D : Object { }

public class AudioClip : Object { }

public class AudioSource : Behaviour
{
    public float volume = 1;

    /// <summary>
    /// Only logs the clip's name, where Unity plays the sound.
    /// </summary>
    public void PlayOneShot(AudioClip clip) => Debug.Log("Sound: " + clip.name);
}

public class Animator : Behaviour
{
    readonly Dictionary<string, object> values = new();

    public void SetTrigger(string name) => values[name] = true;
    public void SetBool(string name, bool value) => values[name] = value;
    public void SetFloat(string name, float value) => values[name] = value;
    public void SetLayerWeight(int layerIndex, float weight) => values["layer " + layerIndex] = weight;

    public bool GetBool(string name) => values.GetValueOrDefault(name) is true;
    public float GetFloat(string name) => values.GetValueOrDefault(name) is float value ? value : 0;
    public float GetLayerWeight(int layerIndex) => GetFloat("layer " + layerIndex);
}

public class Camera : Behaviour
{
    /// <summary>
    /// This returns the first active Camera with no check of the MainCamera tag, which Unity's main
    /// requires.
    /// </summary>
    public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault();
}

public static class RenderSettings
{
    public static Material skybox = new Material();
}

public static class PlayerPrefs
{
    static readonly Dictionary<string, string> strings = new();

    public static string GetString(string key) => strings.GetValueOrDefault(key, "");
    public static void SetString(string key, string value) => strings[key] = value;
}

public static class Application
{
    // the host reads it
    public static bool quitRequested { get; private set; }

    public static void Quit() => quitRequested = true;
}

public static class Physics
{
    static readonly HashSet<(Collider, Collider)> ignored = new();
    static readonly Func<Vector3, float>[] axes = { v => v.x, v => v.y, v => v.z };

    public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
    {
        ignored.Remove((collider2, collider1));
        if (ignore)
            ignored.Add((collider1, collider2));
        else
            ignored.Remove((collider1, collider2));
    }

    public static bool GetIgnoreCollision(Collider collider1, Collider collider2)
    {
        return ignored.Contains((collider1, collider2)) || ignored.Contains((collider2, collider1));
    }

    // the nearest enabled box that the ray enters within maxDistance; a box that holds the origin is passed
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, LayerMask layerMask)
    {
        hitInfo = default;
        float nearest = float.MaxValue;
        // Only BoxColliders count here, as unrotated boxes, and layerMask is not read, unlike
        // Unity.
        foreach (var box in Object.FindObjectsOfType<BoxCollider>().Where(b => b.enabled))
        {
            float enter = 0, exit = maxDistance;
            bool inside = true;
            foreach (var axis in axes)
            {
                float o = axis(origin), d = axis(direction);
                float low = axis(box.transform.position) - axis(box.size) / 2, high = low + axis(box.size);
                // a ray along an axis divides by 0: the infinities keep only the boxes it crosses
                enter = MathF.Max(enter, MathF.Min((low - o) / d, (high - o) / d));
                exit = MathF.Min(exit, MathF.Max((low - o) / d, (high - o) / d));
                inside &= o >= low && o <= high;
            }
            if (!inside && enter <= exit && enter < nearest)
            {
                nearest = enter;
                hitInfo.transform = box.transform;
            }
        }
        return hitInfo.transform != null;
    }
}
