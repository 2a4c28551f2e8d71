// Stand-in for Unity's runtime services: time, touch and key input, the orthographic camera, sprites,
// animators, audio, PlayerPrefs, vibration, quitting and the log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The frame's length times timeScale.</summary>
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime => 0.02f;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { Escape, Menu }

    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        internal static KeyCode[] keysUp = new KeyCode[0];
        public static Touch[] touches { get; internal set; } = new Touch[0];
        public static int touchCount => touches.Length;
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
        public static void ResetInputAxes() { }
    }

    public class Camera : Behaviour
    {
        public float aspect = 1920f / 1080f;
        public float orthographicSize = 5;
        public float nearClipPlane = 0.3f;

        public static Camera main =>
            Engine.SceneObjects().Where(o => o.activeInHierarchy && o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        /// <summary>Screen pixels (1920x1080, origin bottom left) to world units; z is the distance from the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            Vector3 eye = transform.position;
            return new Vector3(eye.x + (screen.x / 1920f * 2 - 1) * orthographicSize * aspect,
                eye.y + (screen.y / 1080f * 2 - 1) * orthographicSize, eye.z + screen.z);
        }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1, 1, 1, 1);
        public Sprite sprite;
        public bool enabled = true;
    }

    public class RuntimeAnimatorController : Object { }

    /// <summary>Holds the parameters the scripts set (a trigger as a set bool); no animation is played.</summary>
    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public RuntimeAnimatorController runtimeAnimatorController;

        internal override void OnCloned() => bools = new Dictionary<string, bool>(bools);

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
        public void SetTrigger(string name) => bools[name] = true;
    }

    public class AudioClip : Object { }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioSource : Behaviour
    {
        /// <summary>There is no sound device: a clip heard at a volume above 0 is logged.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            if (AudioListener.volume > 0) Debug.Log("Sound: " + clip.name);
        }
    }

    /// <summary>Kept in memory, and in the file the host names at its start, as a device keeps them.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        static string file;

        /// <summary>The host's start: reads the prefs from that file and writes them there on each change.</summary>
        public static void KeepIn(string path)
        {
            file = path;
            ints.Clear();
            if (!File.Exists(path)) return;
            foreach (string[] pair in File.ReadAllLines(path).Select(line => line.Split('\t')))
                ints[pair[0]] = int.Parse(pair[1]);
        }

        public static bool HasKey(string key) => ints.ContainsKey(key);
        public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            ints.Clear();
            Save();
        }

        static void Save()
        {
            if (file == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllLines(file, ints.Select(pair => pair.Key + "\t" + pair.Value));
        }
    }

    public static class Handheld
    {
        public static void Vibrate() => Debug.Log("Vibrate");
    }

    public static class Application
    {
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Log(message?.ToString());
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public struct RaycastHit { }
}
