// Stand-in for the rest of the Unity engine that the game's scripts call: clock, input, screen,
// application, logging, resources, camera, audio source, animator, 2D physics parts, sprites,
// coroutine waits and the inspector attributes. Not the engine: plain state the host drives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>The stand-in's own clock, advanced by EngineHost.Step; never the wall clock.</summary>
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        None,
        Minus,
        Equals,
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => EngineHost.KeysDown.Contains(key);
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");

        /// <summary>The folder exists once it is asked for, as in the engine.</summary>
        public static string persistentDataPath
        {
            get => Directory.CreateDirectory(dataPath).FullName;
            internal set => dataPath = value;
        }

        /// <summary>Sends OnApplicationQuit to every active script; the host decides when to stop.</summary>
        public static void Quit() => EngineHost.SendApplicationMessage("OnApplicationQuit");
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
    }

    public static class Resources
    {
        /// <summary>One asset per file in Resources/path beside the program, named by the file.</summary>
        public static T[] LoadAll<T>(string path) where T : Object, new()
        {
            var folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (!Directory.Exists(folder))
                return new T[0];
            return Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => new T { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main =>
            GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;

        public string text { get; }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>Keeps its play state; makes no sound.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        public float time;
        public Audio.AudioMixerGroup outputAudioMixerGroup;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public bool GetBool(string name) => bools.TryGetValue(name, out var value) && value;
        public void SetBool(string name, bool value) => bools[name] = value;
    }

    /// <summary>Moved by its velocity each frame while simulated; no gravity or contacts.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public bool simulated { get; set; } = true;
    }

    public class Collider2D : Behaviour
    {
    }

    /// <summary>Made by the host when it delivers a collision.</summary>
    public class Collision2D
    {
        public Collision2D(Collider2D collider) => this.collider = collider;

        public Collider2D collider { get; }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal System.Collections.IEnumerator body;
        internal int resumeFrame;
        internal float resumeTime;
        internal bool stopped;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>There is no time scale here, so this waits on the same clock as WaitForSeconds.</summary>
    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time) => seconds = time;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal int sceneIndex;

        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type[] types;

        public RequireComponent(params Type[] types) => this.types = types;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}
