// Stand-in for Unity's services the game's scripts call: Debug (to Player.log), Screen, Application, PlayerPrefs
// (kept in a file), GUI, Camera, physics triggers, placeholder Renderer, Animator and AudioSource. Not Unity: a plain
// replacement written from how the scripts call it.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        static StreamWriter writer;
        internal static readonly List<string> errors = new List<string>();

        /// <summary>Player.log beside the running program.</summary>
        static void Write(string level, object message)
        {
            if (writer == null)
                writer = new StreamWriter(Path.Combine(AppContext.BaseDirectory, "Player.log"), true) { AutoFlush = true };
            writer.WriteLine($"[{level}] {message}");
            if (level != "log") errors.Add(message?.ToString());
        }

        public static void Log(object message) => Write("log", message);
        public static void LogError(object message) => Write("error", message);
        public static void LogException(Exception e) => Write("exception", e);
        /// <summary>
        /// Writes a log line here; Unity draws the ray in the Scene view and writes nothing to the
        /// log.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) =>
            Write("log", $"ray {start} {dir}");
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed values here; Unity reports the actual window size and screen DPI.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
        public static float dpi => 96f;
        public static bool fullScreen { get; set; }
        public static Resolution currentResolution => new Resolution { width = width, height = height };
    }

    public static class Application
    {
        public static void Quit() => Host.QuitRequested = true;
    }

    /// <summary>Kept in PlayerPrefs.txt beside the running program, one "key=value" a line, written on each change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string FilePath => Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        static Dictionary<string, int> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, int>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int eq = line.LastIndexOf('=');
                        if (eq > 0) values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
                    }
                return values;
            }
        }

        static void Save()
        {
            var lines = new List<string>();
            foreach (var kv in Values) lines.Add(kv.Key + "=" + kv.Value);
            File.WriteAllLines(FilePath, lines);
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }

    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor;
    }

    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
    }

    public static class GUI
    {
        /// <summary>
        /// The style is ignored and the label is only recorded here; Unity draws the text with the
        /// style.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) =>
            Host.guiLabels.Add(new KeyValuePair<Rect, string>(position, text));
    }

    public class Camera : Behaviour
    {
        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Host.AllObjects())
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }

        /// <summary>A ray from the camera through the screen point, the screen spanning 90 degrees each way.</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float sx = (pos.x / Screen.width - 0.5f) * 2f, sy = (pos.y / Screen.height - 0.5f) * 2f;
            Vector3 dir = transform.rotation * new Vector3(sx, sy, 1f);
            return new Ray(transform.position, dir);
        }
    }

    /// <summary>A sphere trigger around the object's position.</summary>
    public class Collider : Component
    {
        public float radius = 0.5f;
        public bool enabled = true;

        internal bool Live => !destroyed && enabled && gameObject.activeInHierarchy;
    }

    public static class Physics
    {
        /// <summary>Sends OnTriggerEnter to the behaviours of both objects of every pair that began to overlap.</summary>
        internal static void Step()
        {
            // Every overlapping pair is reported here; Unity needs a trigger collider and a
            // Rigidbody on one side, and also sends OnTriggerStay and OnTriggerExit.
            var live = new List<Collider>();
            foreach (GameObject go in Host.AllObjects())
                foreach (Component c in go.components)
                    if (c is Collider col && col.Live) live.Add(col);
            var now = new HashSet<(Collider, Collider)>();
            var began = new List<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    if (a.gameObject == b.gameObject) continue;
                    if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius) continue;
                    now.Add((a, b));
                    if (!Host.contacts.Contains((a, b))) began.Add((a, b));
                }
            Host.contacts.Clear();
            Host.contacts.UnionWith(now);
            foreach (var (a, b) in began)
            {
                Trigger(a, b);
                Trigger(b, a);
            }
        }

        static void Trigger(Collider self, Collider other)
        {
            if (!self.Live || !other.Live) return;
            foreach (Behaviour b in self.gameObject.GetComponents<Behaviour>())
                if (b.isActiveAndEnabled) Host.Call(b, "OnTriggerEnter", other);
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            float best = maxDistance;
            foreach (GameObject go in Host.AllObjects())
            {
                Collider c = go.GetComponent<Collider>();
                if (c == null || !c.Live) continue;
                Vector3 to = c.transform.position - ray.origin;
                float along = Vector3.Dot(to, ray.direction);
                if (along < 0 || along > best || (to - ray.direction * along).magnitude > c.radius) continue;
                best = along;
                hit = new RaycastHit { collider = c };
            }
            return hit.collider != null;
        }
    }

    /// <summary>Placeholder renderer: the text player draws each object that has one as its glyph.</summary>
    public class Renderer : Component
    {
        public string glyph = "?";
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public string state;
        public void Play(string stateName) => state = stateName;
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    /// <summary>Plays nothing aloud; knows what it plays and, from the clip's length and the time, whether it still plays.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool playOnAwake;
        public bool loop;
        bool playing;
        float startedAt;
        readonly List<float> oneShotEnds = new List<float>();

        void OnEnable()
        {
            if (playOnAwake) Play();
        }

        public bool isPlaying
        {
            get
            {
                oneShotEnds.RemoveAll(end => end <= Time.unscaledTime);
                if (oneShotEnds.Count > 0) return true;
                if (!playing || clip == null) return false;
                return loop || Time.unscaledTime - startedAt < clip.length;
            }
        }

        public void Play()
        {
            playing = true;
            startedAt = Time.unscaledTime;
        }

        public void PlayOneShot(AudioClip shot) => oneShotEnds.Add(Time.unscaledTime + shot.length);

        public void Pause()
        {
            playing = false;
            oneShotEnds.Clear();
        }

        public void Stop() => Pause();
    }
}
