// Stand-in for the Unity engine (not Unity's code): time, input, screen, saved prefs, level loading,
// logging, downloads, and the components the scripts use. Nothing is drawn or played.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return (float)Engine.elapsed; } }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; internal set; }
        public static Vector3 acceleration { get; internal set; }
        public static bool GetKeyDown(KeyCode key) { return Engine.keys.Contains(key); }
    }

    public static class Screen
    {
        /// <summary>
        /// These sizes are fixed, unlike Unity, which reports the real screen or window size.
        /// </summary>
        public static int width = 800;
        public static int height = 480;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    /// <summary>Saved values, kept in memory.</summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> Ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue) { return Ints.TryGetValue(key, out var value) ? value : defaultValue; }
        public static void SetInt(string key, int value) { Ints[key] = value; }
        public static void DeleteAll() { Ints.Clear(); }
    }

    public static class Application
    {
        public static bool runInBackground;
        public static string loadedLevelName { get; internal set; }

        public static void OpenURL(string url)
        {
            // Only prints the address, unlike Unity, which opens it.
            Console.WriteLine("OpenURL: " + url);
        }

        /// <summary>The level loads at the end of this frame.</summary>
        public static AsyncOperation LoadLevelAsync(string name)
        {
            Engine.pendingLevel = name;
            return Engine.pendingOperation = new AsyncOperation();
        }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public class HideInInspector : Attribute
    {
    }

    /// <summary>Downloads in its constructor: http:// through HttpClient (which honours http_proxy), file:// from disk.</summary>
    public class WWW : IDisposable
    {
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public string text { get; private set; }
        public string error { get; private set; }
        public Texture2D texture { get; private set; }

        /// <summary>
        /// The download finishes, or fails into error, before the constructor returns. Unity's WWW
        /// instead loads in the background and is polled or yielded on.
        /// </summary>
        public WWW(string url)
        {
            try
            {
                var bytes = url.StartsWith("file://") ? File.ReadAllBytes(new Uri(url).LocalPath) : Client.GetByteArrayAsync(url).Result;
                text = Encoding.UTF8.GetString(bytes);
                texture = new Texture2D { name = url };
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }

        public void Dispose()
        {
        }
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Camera : Behaviour
    {
        public float depth;
        public float fieldOfView = 60;
        public float farClipPlane = 1000;

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get { return Engine.objects.Where(o => o.activeInHierarchy && o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
        }

        /// <summary>A perspective projection onto the screen; z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var scale = Screen.height / 2f / (float)Math.Tan(fieldOfView * Math.PI / 360);
            return new Vector3(Screen.width / 2f + v.x * scale / v.z, Screen.height / 2f + v.y * scale / v.z, v.z);
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public float pitch = 1;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    /// <summary>No physics but moving its object by its velocity each frame.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;

        /// <summary>A force on a unit mass over one frame's step.</summary>
        public void AddForce(Vector3 force)
        {
            velocity += force * Engine.Step;
        }
    }

    public class Collider : Behaviour
    {
    }

    public class BoxCollider : Collider
    {
    }
}
