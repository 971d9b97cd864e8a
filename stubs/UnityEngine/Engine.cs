// Stands in for the Unity engine: time, input, assets, sound, and components with no physics or renderer behind them.
namespace UnityEngine;

public static class Time
{
    public static float timeScale = 1;
    public static int frameCount;
    public static float deltaTime => fixedDeltaTime * timeScale;
    public static float fixedDeltaTime => 0.02f;
}

public enum KeyCode { K, S, W }

public static class Input
{
    internal static readonly HashSet<KeyCode> pressed = new();

    // The host presses a key; GetKeyDown is true in the next frame.
    public static void Press(KeyCode key) => pressed.Add(key);
    public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
}

public static class Resources
{
    static readonly Dictionary<string, Object> assets = new();

    // The host registers an asset; a registered object is in no scene.
    public static void Register(string path, Object asset)
    {
        assets[path] = asset;
        if (asset is GameObject go) PlayerLoop.roots.Remove(go);
    }

    public static T Load<T>(string path) where T : Object => assets.GetValueOrDefault(path) as T;
}

public static class Application
{
    public static string persistentDataPath => Directory.GetCurrentDirectory();
}

public class AudioClip : Object { }

public class AudioSource : Component
{
    // The speaker: the clip's name goes to the console.
    public void PlayOneShot(AudioClip clip) => Console.WriteLine("♪ " + clip.name);
}

public class Animator : Component
{
    public string lastTrigger;

    public void SetTrigger(string name) => lastTrigger = name;
}

public enum ForceMode { VelocityChange }

public class Rigidbody : Component
{
    public Vector3 velocity;

    public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
}

public class SpriteRenderer : Component
{
    public string sortingLayerName;
}

public class Collider2D : Component { }

public class Camera : Component { }

public struct SortingLayer { }

public class HeaderAttribute(string header) : Attribute
{
    public string header = header;
}

public class SerializeField : Attribute { }
