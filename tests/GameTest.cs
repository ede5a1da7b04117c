using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test as the player starts the game: a clean state, then scene UI_RetroSnaker with the shipped prefabs
/// and data, driven one frame at a time with keys.
/// </summary>
public abstract class GameTest : System.IDisposable
{
    public const float Frame = 1f / 30f;

    protected GameTest()
    {
        UnityEngine.Random.rng = new System.Random(1);
        PlayerPrefs.DeleteAll();
        StartPlayer();
    }

    /// <summary>Starts the player again on its first scene; saved values are kept.</summary>
    protected static void StartPlayer()
    {
        Host.Reset();
        AndroidJavaObject.answerPaid = false;
        Debug.errors.Clear();
        SetStatic(typeof(StartGame), "isHaveClone", false);
        ((System.Collections.IDictionary)GetStatic(typeof(Client.XmlInterface), "ParserDic")).Clear();
        ((System.Collections.IList)GetStatic(typeof(PopupManager), "PopupList")).Clear();
        SetStatic(typeof(PopupManager), "CurTimer", GetStatic(typeof(PopupManager), "Interval"));
        ((System.Collections.IDictionary)GetStatic(typeof(MapDataManager), "MapCollisions")).Clear();
        GlobalData.curType = UIType.UIMain;
        GlobalData.index = 0;
        SceneManager.LoadSceneAsync("UI_RetroSnaker");
        Run(5);
    }

    public virtual void Dispose()
    {
        AndroidJavaObject.answerPaid = false;
        Host.Reset();
    }

    protected static object GetStatic(System.Type type, string name) =>
        type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(null);

    protected static void SetStatic(System.Type type, string name, object value) =>
        type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);

    protected static object GetField(object target, string name) =>
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);

    /// <summary>Runs frames with no key.</summary>
    protected static void Run(int frames)
    {
        for (int i = 0; i < frames; i++) Host.RunFrame(Frame);
    }

    /// <summary>Runs frames for the given seconds of game time.</summary>
    protected static void Wait(float seconds) => Run((int)(seconds / Frame) + 1);

    /// <summary>A key down for one frame, then one quiet frame.</summary>
    protected static void Press(KeyCode key)
    {
        Host.RunFrame(Frame, key);
        Host.RunFrame(Frame);
    }

    protected static void Press(params KeyCode[] keys)
    {
        foreach (KeyCode k in keys) Press(k);
    }

    protected static string Selected => EventSystem.current.currentSelectedGameObject?.name;

    /// <summary>Moves the selection with the arrow until the named button is selected.</summary>
    protected static void SelectByArrows(string name, KeyCode arrow = KeyCode.RightArrow)
    {
        for (int i = 0; i < 30 && Selected != name; i++) Press(arrow);
        Assert.Equal(name, Selected);
    }

    protected static Transform Screen(GameObject root) => root.transform.GetChild(0);

    protected static string TextOf(Transform parent, string path) => parent.Find(path).GetComponent<Text>().text;

    /// <summary>Every active text on screen.</summary>
    protected static List<string> ShownTexts()
    {
        var list = new List<string>();
        foreach (GameObject go in Host.AllObjects())
            if (go.activeInHierarchy && go.GetComponent<Text>() is Text t) list.Add(t.text);
        return list;
    }

    /// <summary>No exception and no error was logged.</summary>
    protected static void AssertCleanLog() => Assert.True(Debug.errors.Count == 0, string.Join("\n", Debug.errors));

    protected static bool IsShown(GameObject screen) => Screen(screen).gameObject.activeInHierarchy;

    /// <summary>The main menu is shown again with Button_chuzheng selected.</summary>
    protected static void AssertOnMainMenu()
    {
        Assert.True(IsShown(UIManager.instance.UIMain));
        Assert.Equal("Button_chuzheng", Selected);
    }

    /// <summary>From the main menu after the first run: hero 1, skip the voice tip, on to the shield screen.</summary>
    protected static void StartMatch()
    {
        PlayerPrefs.SetInt("num1", 123);
        Press(KeyCode.Return, KeyCode.Return, KeyCode.Return);
        Run(2);
    }

    /// <summary>Button_tiaoguo on the shield screen, then the 4 s until play resumes.</summary>
    protected static void SkipShieldScreen()
    {
        Press(KeyCode.RightArrow, KeyCode.Return);
        Wait(4f);
    }

    protected static Body Head => GameManager.instance.Snake.HeadBody;

    protected static List<GameObject> Enemies => (List<GameObject>)GetField(GameManager.instance, "AIObjs");

    protected static List<GameObject> Obstacles => (List<GameObject>)GetField(GameManager.instance, "DynamicObstack");

    /// <summary>Moves a randomly placed enemy, item or obstacle to a position.</summary>
    protected static void MoveTo(GameObject obj, Vector3 at)
    {
        if (obj.GetComponent<Body>() is Body body)
        {
            body.fMovedTime = 0f;
            body.Relocated(at);
        }
        else obj.transform.position = at;
    }

    /// <summary>Moves an enemy, item or obstacle onto the head, then runs two frames.</summary>
    protected static void PutOnHead(GameObject obj)
    {
        MoveTo(obj, Head.transform.position);
        Run(2);
    }

    /// <summary>Moves every enemy, item and obstacle to the corner farthest from the head, so that play is deterministic.</summary>
    protected static void ClearAroundHead()
    {
        MapDataManager.Position2Cell(Head.transform.position, out int x, out int z);
        Vector3 corner = MapDataManager.Cell2Position(x < 20 ? 37 : 2, z < 10 ? 17 : 2);
        foreach (GameObject obj in Host.AllObjects())
            if (obj.tag == "aihero" || obj.tag == "Item" || obj.tag == "block") MoveTo(obj, corner);
    }

    /// <summary>The stats server stand-in at the address of Data/Server.txt; Text holds the lines it received.</summary>
    protected sealed class StatsServerLines : System.IDisposable
    {
        readonly System.IO.StringWriter output = new System.IO.StringWriter();
        readonly System.Net.HttpListener listener;

        public StatsServerLines()
        {
            string url = ((TextAsset)Resources.Load("Data/Server")).text.Trim().TrimEnd('?') + "/";
            for (int i = 0; listener == null; i++)
            {
                try { listener = StatsServer.Program.Start(url, output); }
                catch (System.Net.HttpListenerException) when (i < 50) { System.Threading.Thread.Sleep(100); }
            }
        }

        public string Text { get { lock (output) return output.ToString(); } }

        public void Dispose() => listener.Close();
    }
}
