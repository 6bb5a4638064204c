// A stand-in for the Unity engine, not Unity: time, input, logging, sound, sprites, animators, cameras,
// coroutine yields and scenes. It draws nothing and sounds nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Fixed at 1/60 here, whereas Unity measures each frame's real time.
        /// </summary>
        public static float deltaTime => 1f / 60f;
    }

    public enum KeyCode { A, D, Q, Space, Tab, LeftArrow, RightArrow }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
    }

    // standard output stays the host's
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        /// <summary>
        /// Draws nothing here; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public static class Application
    {
        public static string loadedLevelName => SceneManagement.SceneManager.GetActiveScene().name;

        public static void Quit() => Host.quit = true;
    }

    public class AudioClip
    {
        // a silent placeholder clip, made by the host
        public AudioClip(float length) { this.length = length; }

        public float length { get; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        internal float time;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
            time = 0f;
        }

        public void Stop() => isPlaying = false;
    }

    public class SpriteRenderer : Component
    {
        public bool flipX;
        public Color color;
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize;
    }

    public class WaitForFixedUpdate { }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitWhile
    {
        internal readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static string active, asked;

        // the host fills each scene as it loads
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { name = active };

        public static void LoadScene(string sceneName, LoadSceneMode mode) => asked = sceneName;

        // a load asked for since the last frame: all but the kept objects go, with their coroutines
        internal static void LoadAsked()
        {
            if (asked == null) return;
            active = asked;
            asked = null;
            GameObject.scene.RemoveAll(o => !o.kept);
            Host.routines.RemoveAll(r => !GameObject.scene.Contains(r.owner.gameObject));
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }
    }
}
