// The text player: stands in for the host program that starts a Unity game. It loads the first scene through the
// stand-in SceneManager, runs frames in real time (about 30 a second), turns the keys typed in the terminal into keys
// down for one frame, and redraws whenever what it shows changes: the active buttons (the selected one marked), the
// active texts, the GUI labels, and a top-down grid of the objects in play as the main camera sees them.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const int GridWidth = 40, GridHeight = 20;

    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        SceneManager.LoadSceneAsync("UI_RetroSnaker");
        string shown = null;
        var clock = Stopwatch.StartNew();
        double last = 0;
        while (!Host.QuitRequested)
        {
            var keys = new List<KeyCode>();
            while (Console.KeyAvailable) keys.Add(ToKeyCode(Console.ReadKey(true)));
            double now = clock.Elapsed.TotalSeconds;
            Host.RunFrame((float)(now - last), keys.ToArray());
            last = now;
            string screen = Draw();
            if (screen != shown)
            {
                Console.Write("\x1b[H\x1b[2J" + screen);
                shown = screen;
            }
            int wait = 33 - (int)((clock.Elapsed.TotalSeconds - now) * 1000);
            if (wait > 0) Thread.Sleep(wait);
        }
    }

    static KeyCode ToKeyCode(ConsoleKeyInfo key)
    {
        switch (key.Key)
        {
            case ConsoleKey.UpArrow: return KeyCode.UpArrow;
            case ConsoleKey.DownArrow: return KeyCode.DownArrow;
            case ConsoleKey.LeftArrow: return KeyCode.LeftArrow;
            case ConsoleKey.RightArrow: return KeyCode.RightArrow;
            case ConsoleKey.W: return KeyCode.W;
            case ConsoleKey.A: return KeyCode.A;
            case ConsoleKey.S: return KeyCode.S;
            case ConsoleKey.D: return KeyCode.D;
            case ConsoleKey.Enter: return KeyCode.Return;
            case ConsoleKey.Escape: return KeyCode.Escape;
            default: return KeyCode.None;
        }
    }

    static string Draw()
    {
        var sb = new StringBuilder();
        GameObject selected = EventSystem.current ? EventSystem.current.currentSelectedGameObject : null;
        var placed = new List<GameObject>();
        sb.Append("Buttons:");
        foreach (GameObject go in Host.AllObjects())
        {
            if (!go.activeInHierarchy) continue;
            if (go.GetComponent<Button>() is Button b && b.enabled)
                sb.Append(go == selected ? "  [>" + go.name + "<]" : "  " + go.name + (b.interactable ? "" : "(off)"));
            if (go.GetComponent<UnityEngine.Renderer>() != null) placed.Add(go);
        }
        sb.AppendLine();
        foreach (GameObject go in Host.AllObjects())
        {
            if (!go.activeInHierarchy) continue;
            if (go.GetComponent<Text>() is Text t && t.enabled && t.text.Length > 0)
                sb.Append("  ").Append(go.transform.parent.name).Append('/').Append(go.name).Append(": ").AppendLine(t.text.Replace("\n", " "));
            if (go.GetComponent<Slider>() is Slider s)
                sb.Append("  ").Append(go.name).Append(": ").Append((int)(s.value * 100)).AppendLine("%");
        }
        foreach (var label in Host.GuiLabels) sb.Append("  ").AppendLine(label.Value);
        if (placed.Count > 0) DrawGrid(sb, placed);
        sb.AppendLine("arrows/WASD: move or steer   Enter: press   Escape: back");
        return sb.ToString().Replace("\n", "\r\n");
    }

    /// <summary>The play field seen from above as the main camera sees it: up is -z, right is -x, one cell per world unit.</summary>
    static void DrawGrid(StringBuilder sb, List<GameObject> placed)
    {
        var cells = new char[GridHeight, GridWidth];
        for (int r = 0; r < GridHeight; r++)
            for (int c = 0; c < GridWidth; c++) cells[r, c] = '.';
        foreach (GameObject go in placed)
        {
            Vector3 p = go.transform.position;
            int col = GridWidth / 2 - (int)Math.Round(p.x, MidpointRounding.AwayFromZero);
            int row = GridHeight / 2 + (int)Math.Round(p.z, MidpointRounding.AwayFromZero);
            if (row < 0 || row >= GridHeight || col < 0 || col >= GridWidth || cells[row, col] == '@') continue;
            cells[row, col] = Glyph(go);
        }
        sb.AppendLine("+" + new string('-', GridWidth) + "+");
        for (int r = 0; r < GridHeight; r++)
        {
            sb.Append('|');
            for (int c = 0; c < GridWidth; c++) sb.Append(cells[r, c]);
            sb.AppendLine("|");
        }
        sb.AppendLine("+" + new string('-', GridWidth) + "+   @ head, A-C body, a-c enemy, $ + & items, # obstacle, G ghost, ! warning, ^ turn");
    }

    static char Glyph(GameObject go)
    {
        foreach (Component c in go.GetComponents<Component>())
            if (c.GetType().Name == "SnakeController") return '@';
        char g = go.GetComponent<UnityEngine.Renderer>().glyph[0];
        return go.tag == "herobody" ? char.ToUpperInvariant(g) : g;
    }
}
