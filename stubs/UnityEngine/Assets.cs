// Stand-in for Unity's asset side: Resources.Load from Assets/Resources beside the program, TextAsset, AudioClip
// (WAV), Texture2D (PNG through StbImageSharp / StbImageWriteSharp), Sprite, prefabs and scenes in a plain XML form,
// Instantiate, SceneManager, and the billing stand-in (AndroidJavaClass/AndroidJavaObject), which answers unpaid.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;
using System.Text;
using System.Xml;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
        public string text => new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF');
    }

    public class Texture2D : Object
    {
        readonly int w, h;
        readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            w = width;
            h = height;
            pixels = new Color[width * height];
        }

        /// <summary>Bottom row first.</summary>
        public Color[] GetPixels() => (Color[])pixels.Clone();
        /// <summary>
        /// No bounds check here: an x at or beyond the width lands in the next row, and an index
        /// outside the array throws. Unity instead clamps or repeats out-of-range coordinates by
        /// the texture's wrap mode.
        /// </summary>
        public void SetPixel(int x, int y, Color color) => pixels[x + y * w] = color;
        /// <summary>
        /// Does nothing. SetPixel already writes into the array that GetPixels and EncodeToPNG
        /// read. In Unity, Apply uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var data = new byte[w * h * 4];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    Color c = pixels[x + (h - 1 - y) * w];
                    int i = (x + y * w) * 4;
                    data[i] = ToByte(c.r); data[i + 1] = ToByte(c.g); data[i + 2] = ToByte(c.b); data[i + 3] = ToByte(c.a);
                }
            var ms = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(data, w, h, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
            return ms.ToArray();
        }

        static byte ToByte(float f) => (byte)Math.Round(Mathf.Clamp01(f) * 255f);

        internal static Texture2D Decode(byte[] png)
        {
            var img = StbImageSharp.ImageResult.FromMemory(png, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            var tex = new Texture2D(img.Width, img.Height);
            for (int y = 0; y < img.Height; y++)
                for (int x = 0; x < img.Width; x++)
                {
                    int i = (x + y * img.Width) * 4;
                    byte[] d = img.Data;
                    tex.pixels[x + (img.Height - 1 - y) * img.Width] = new Color(d[i] / 255f, d[i + 1] / 255f, d[i + 2] / 255f, d[i + 3] / 255f);
                }
            return tex;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        internal static string Root => Path.Combine(AppContext.BaseDirectory, "Assets");

        /// <summary>The asset at Assets/Resources/path.*, by its extension; null when there is none.</summary>
        public static Object Load(string path)
        {
            if (path == null) return null;
            if (cache.TryGetValue(path, out Object cached)) return cached;
            string basePath = Path.Combine(Root, "Resources", path);
            Object asset = null;
            foreach (string ext in new[] { ".xml", ".txt", ".bytes", ".wav", ".png", ".prefab" })
            {
                string file = basePath + ext;
                if (!File.Exists(file)) continue;
                byte[] data = File.ReadAllBytes(file);
                switch (ext)
                {
                    case ".wav": asset = new AudioClip { length = WavLength(data) }; break;
                    case ".png": asset = Texture2D.Decode(data); break;
                    case ".prefab": asset = Prefabs.LoadPrefab(file); break;
                    default: asset = new TextAsset { bytes = data }; break;
                }
                asset.name = Path.GetFileName(path);
                break;
            }
            cache[path] = asset;
            return asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            Object asset = Load(path);
            if (typeof(T) == typeof(Sprite) && asset is Texture2D tex)
                return (T)(Object)new Sprite { texture = tex, name = tex.name };
            return asset as T;
        }

        static float WavLength(byte[] d)
        {
            int byteRate = 0;
            for (int pos = 12; pos + 8 <= d.Length;)
            {
                string id = Encoding.ASCII.GetString(d, pos, 4);
                int size = BitConverter.ToInt32(d, pos + 4);
                if (id == "fmt ") byteRate = BitConverter.ToInt32(d, pos + 12);
                if (id == "data") return byteRate > 0 ? (float)size / byteRate : 0f;
                pos += 8 + size + (size & 1);
            }
            return 0f;
        }
    }

    /// <summary>
    /// Prefab and scene files: a GameObject element is an object (name, tag, active; child elements its children);
    /// any other element is a component of that type whose attributes set its public fields: numbers, bools, strings,
    /// enum names, Vector3 "x,y,z", an object of the same file by its path from the file's root ("." the root), else
    /// an asset by its Resources path.
    /// </summary>
    internal static class Prefabs
    {
        static Dictionary<string, Type> types;

        internal static GameObject LoadPrefab(string file)
        {
            var doc = new XmlDocument();
            doc.Load(file);
            var pending = new List<(Component, XmlElement)>();
            GameObject root = Build(doc.DocumentElement, null, true, pending);
            Bind(pending, new List<GameObject> { root }, true);
            return root;
        }

        internal static void LoadScene(string file)
        {
            var doc = new XmlDocument();
            doc.Load(file);
            var pending = new List<(Component, XmlElement)>();
            var built = new List<GameObject>();
            foreach (XmlNode n in doc.DocumentElement.ChildNodes)
                if (n is XmlElement e && e.Name == "GameObject") built.Add(Build(e, null, false, pending));
            Bind(pending, built, false);
            foreach (GameObject go in built) Host.Refresh(go);
        }

        static GameObject Build(XmlElement e, Transform parent, bool asset, List<(Component, XmlElement)> pending)
        {
            var go = new GameObject(e.GetAttribute("name"), false) { isAsset = asset };
            if (e.HasAttribute("tag")) go.tag = e.GetAttribute("tag");
            if (e.HasAttribute("active")) go.activeFlag = bool.Parse(e.GetAttribute("active"));
            if (parent != null)
            {
                go.transform.parentT = parent;
                parent.children.Add(go.transform);
            }
            else if (!asset) Host.roots.Add(go);
            foreach (XmlNode n in e.ChildNodes)
            {
                if (!(n is XmlElement c) || c.Name == "GameObject") continue;
                Component comp;
                if (c.Name == "Transform") comp = go.transform;
                else if (c.Name == "RectTransform") comp = go.components[0] = new RectTransform();
                else comp = (Component)Activator.CreateInstance(FindType(c.Name), true);
                comp.Attach(go);
                if (!go.components.Contains(comp)) go.components.Add(comp);
                pending.Add((comp, c));
            }
            foreach (XmlNode n in e.ChildNodes)
                if (n is XmlElement c && c.Name == "GameObject") Build(c, go.transform, asset, pending);
            return go;
        }

        static void Bind(List<(Component, XmlElement)> pending, List<GameObject> roots, bool prefab)
        {
            foreach (var (comp, e) in pending)
                foreach (XmlAttribute a in e.Attributes)
                {
                    MemberInfo m = (MemberInfo)comp.GetType().GetField(a.Name) ?? comp.GetType().GetProperty(a.Name)
                        ?? throw new InvalidDataException($"{comp.GetType().Name} has no member {a.Name}");
                    Type t = m is FieldInfo f ? f.FieldType : ((PropertyInfo)m).PropertyType;
                    object value = Convert(a.Value, t, roots, prefab);
                    if (m is FieldInfo fi) fi.SetValue(comp, value);
                    else ((PropertyInfo)m).SetValue(comp, value);
                }
        }

        static object Convert(string v, Type t, List<GameObject> roots, bool prefab)
        {
            var inv = System.Globalization.CultureInfo.InvariantCulture;
            if (t == typeof(string)) return v;
            if (t.IsEnum) return Enum.Parse(t, v);
            if (t == typeof(bool)) return bool.Parse(v);
            if (t == typeof(Vector3)) return Vector3.Parse(v);
            if (t.IsPrimitive) return System.Convert.ChangeType(v, t, inv);
            GameObject target = FindInFile(v, roots, prefab);
            if (target != null)
                return t == typeof(GameObject) ? target : t == typeof(Transform) ? target.transform : (object)target.GetComponent(t);
            return t == typeof(Sprite) ? Resources.Load<Sprite>(v) : Resources.Load(v);
        }

        static GameObject FindInFile(string path, List<GameObject> roots, bool prefab)
        {
            if (prefab) return path == "." ? roots[0] : roots[0].transform.Find(path)?.gameObject;
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject r in roots)
                if (r.name == first) return slash < 0 ? r : r.transform.Find(path.Substring(slash + 1))?.gameObject;
            return null;
        }

        /// <summary>A component type by its simple name, in this assembly or any assembly beside it that references it.</summary>
        static Type FindType(string name)
        {
            if (types == null)
            {
                types = new Dictionary<string, Type>();
                foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                    if (ReferencesEngine(dll)) Assembly.LoadFrom(dll);
                foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
                    if (asm == typeof(Component).Assembly || Array.Exists(asm.GetReferencedAssemblies(), r => r.Name == "UnityEngine"))
                        foreach (Type t in asm.GetTypes())
                            if (typeof(Component).IsAssignableFrom(t)) types[t.Name] = t;
            }
            return types.TryGetValue(name, out Type found) ? found : throw new InvalidDataException("Unknown component " + name);
        }

        static bool ReferencesEngine(string dll)
        {
            try
            {
                using var pe = new PEReader(File.OpenRead(dll));
                if (!pe.HasMetadata) return false;
                MetadataReader md = pe.GetMetadataReader();
                foreach (AssemblyReferenceHandle h in md.AssemblyReferences)
                    if (md.GetString(md.GetAssemblyReference(h).Name) == "UnityEngine") return true;
            }
            catch (BadImageFormatException) { }
            return false;
        }

        internal static GameObject Clone(GameObject src) => Clone(src, src.transform.position, src.transform.rotation);

        /// <summary>A live copy whose references into the original point into the copy.</summary>
        internal static GameObject Clone(GameObject src, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(src, null, map);
            copy.name = src.name + "(Clone)";
            foreach (var kv in map)
                if (kv.Key is Component from && !(from is Transform)) CopyFields(from, (Component)kv.Value, map);
            Host.roots.Add(copy);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Host.Refresh(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, false) { tag = src.tag, activeFlag = src.activeFlag };
            map[src] = go;
            foreach (Component c in src.components)
            {
                if (c is Transform t)
                {
                    Transform nt = t is RectTransform ? new RectTransform() : go.transform;
                    if (nt != go.transform) { nt.Attach(go); go.components[0] = nt; }
                    nt.localPosition = t.localPosition;
                    nt.localRotation = t.localRotation;
                    nt.localScale = t.localScale;
                    map[t] = nt;
                    continue;
                }
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.Attach(go);
                go.components.Add(nc);
                if (c is Behaviour b) ((Behaviour)nc).enabled = b.enabled;
                map[c] = nc;
            }
            if (parent != null)
            {
                go.transform.parentT = parent;
                parent.children.Add(go.transform);
            }
            foreach (Transform child in src.transform.children) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        /// <summary>The engine's own components copy all their state; game scripts their public fields, as Unity serializes them.</summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Component).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Game scripts lose their private SerializeField fields, which keep their
                    // defaults in the copy, while public NonSerialized fields are copied; Unity's
                    // Instantiate does the opposite. A field holding a plain serializable class
                    // instance is shared with the original, where Unity duplicates it.
                    if (!engine && !f.IsPublic) continue;
                    object v = f.GetValue(from);
                    if (v is Object o && map.TryGetValue(o, out Object mapped)) v = mapped;
                    else if (v is IList list) v = CopyList(list);
                    f.SetValue(to, v);
                }
            }
        }

        static object CopyList(IList list)
        {
            // Entries are taken over unchanged, so a list entry that refers into the cloned tree
            // still points at the original. Unity remaps such references to the copy.
            if (list is Array a) return a.Clone();
            var copy = (IList)Activator.CreateInstance(list.GetType());
            foreach (object item in list) copy.Add(item);
            return copy;
        }
    }

    public class AndroidJavaObject
    {
        /// <summary>Only a test sets this; the store answers unpaid otherwise.</summary>
        internal static bool answerPaid;

        /// <summary>
        /// Ignores fieldName and returns a fresh T, where Unity reads the named static field of the
        /// Java class.
        /// </summary>
        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new() => new T();

        /// <summary>
        /// "pay" (objectName, type, id, item, price, description) calls back, by name on the object named objectName,
        /// "CallBack_Fail" + type (or "CallBack_Success" + type when a test made it answer paid) with the price.
        /// </summary>
        public void Call(string methodName, params object[] args)
        {
            // Any method other than "pay" does nothing, where Unity invokes the named Java method.
            if (methodName != "pay") return;
            GameObject target = GameObject.Find((string)args[0]);
            if (target == null) return;
            target.SendMessage((answerPaid ? "CallBack_Success" : "CallBack_Fail") + args[1], args[4]);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass() { }
        /// <summary>
        /// className is ignored, where Unity looks the Java class up.
        /// </summary>
        public AndroidJavaClass(string className) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static string active = string.Empty;
        static readonly List<(string, AsyncOperation)> loads = new List<(string, AsyncOperation)>();

        public static Scene GetActiveScene() => new Scene { name = active };

        /// <summary>Progress reaches 0.5 at the end of the frame it is asked in; the scene is built at the end of the next.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            loads.Add((sceneName, op));
            return op;
        }

        /// <summary>
        /// Unloads nothing and returns an operation that is already done, whereas Unity destroys
        /// the objects of the named scene.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName) => new AsyncOperation { progress = 1f, isDone = true };

        internal static void Advance()
        {
            foreach (var (sceneName, op) in loads.ToArray())
            {
                if (op.progress < 0.5f) { op.progress = 0.5f; continue; }
                loads.Remove((sceneName, op));
                string file = Path.Combine(Resources.Root, "Scenes", sceneName + ".scene");
                if (!File.Exists(file))
                {
                    Debug.LogError("Scene '" + sceneName + "' couldn't be loaded");
                    continue;
                }
                foreach (GameObject root in Host.roots.ToArray())
                    if (!root.keptOnLoad) Host.DestroyTree(root);
                active = sceneName;
                Prefabs.LoadScene(file);
                op.progress = 1f;
                op.isDone = true;
            }
        }

        internal static void Reset()
        {
            loads.Clear();
            active = string.Empty;
        }
    }
}
