// Stand-in for the Unity engine's services and built-in components (Unity is not on these
// machines): time, input set by the host, PlayerPrefs in memory, printed logs and phone calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static readonly HashSet<string> buttonsDown = new HashSet<string>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 acceleration;
        /// <summary>
        /// Keys are cleared at the end of every frame, so GetKey is true only in the frame the host
        /// adds the key. In Unity it stays true while the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetButtonDown(string name) => buttonsDown.Contains(name);
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0;
        internal static void EndFrame() { keys.Clear(); buttonsDown.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which draws the line in the scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    public static class Application
    {
        internal static bool quitting;
        public static int loadedLevel => Loop.LoadedLevel;
        public static void LoadLevel(int index) => Loop.levelToLoad = index;
        public static void LoadLevel(string name) => LoadLevel(Array.FindIndex(Loop.Scenes, s => s.name == name));
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
        public static void Quit() { Console.WriteLine("Application.Quit"); quitting = true; }
    }

    public enum AndroidActivityIndicatorStyle { InversedLarge }

    public static class Handheld
    {
        static AndroidActivityIndicatorStyle style;
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle s) => style = s;
        public static void StartActivityIndicator() => Console.WriteLine("Activity indicator started (" + style + ")");
    }

    public static class PlayerPrefs
    {
        internal static readonly SortedDictionary<string, object> keys = new SortedDictionary<string, object>();
        public static int GetInt(string key, int defaultValue) => keys.TryGetValue(key, out var v) ? (int)v : defaultValue;
        public static float GetFloat(string key, float defaultValue) => keys.TryGetValue(key, out var v) ? (float)v : defaultValue;
        public static void SetInt(string key, int value) => keys[key] = value;
        public static void SetFloat(string key, float value) => keys[key] = value;
        public static void DeleteAll() => keys.Clear();
        /// <summary>
        /// Does nothing here: prefs live only in memory, are lost when the process ends and are
        /// cleared by Loop.Boot. Unity writes them to disk.
        /// </summary>
        public static void Save() { }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "IGNORE" };
        public static int NameToLayer(string name) => Array.IndexOf(names, name);
        public static string LayerToName(int layer) => names[layer];
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void PlayOneShot(AudioClip c) { }
        public override string ToString() => $"AudioSource clip={clip?.name} volume={volume} playing={isPlaying}";
    }

    public class Animator : Behaviour
    {
        public string state;
        public void Play(string stateName) => state = stateName;
        public override string ToString() => "Animator state=" + state;
    }

    public class Light : Behaviour
    {
        public float intensity = 1;
        public override string ToString() => "Light intensity=" + intensity;
    }

    public class Camera : Behaviour
    {
        public override string ToString() => "Camera enabled=" + enabled;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public override string ToString() => "ParticleSystem playing=" + isPlaying;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
    }

    public class Collider : Component { }
}
