// The host: does Unity's part. It creates the start scene's root objects, runs frames, and reads
// commands from standard input, one a line, until end of input (see README.md).
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        CreateStartScene();
        EngineLoop.Frame();

        string line;
        while ((line = Console.In.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            Console.Out.WriteLine("> " + line);
            if (!Run(line) || EngineLoop.quitRequested)
            {
                break;
            }
        }
        EngineLoop.Quit();
        return 0;
    }

    private static void CreateStartScene()
    {
        new GameObject("Test").AddComponent<Test>();
        new GameObject("TestDes").AddComponent<TestDes>();
        new GameObject("TpCountTest").AddComponent<TpCountTest>();
        new GameObject("GameMgr").AddComponent<SydaTia.Game.GameMgr>();
    }

    /// <summary>Runs one command; false on quit.</summary>
    private static bool Run(string line)
    {
        string[] parts = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "wait":
                float seconds;
                if (!float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
                {
                    Console.Out.WriteLine("usage: wait <seconds>");
                    return true;
                }
                EngineLoop.Run(seconds);
                return true;
            case "key":
                KeyCode key;
                if (!Enum.TryParse(arg, true, out key))
                {
                    Console.Out.WriteLine("unknown key: " + arg);
                    return true;
                }
                Input.PressKey(key);
                EngineLoop.Frame();
                return true;
            case "screen":
                PrintScreen();
                return true;
            case "quit":
                return false;
            default:
                Console.Out.WriteLine("unknown command: " + parts[0]);
                return true;
        }
    }

    private static void PrintScreen()
    {
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            if (t.parent == null)
            {
                Print(t, 0);
            }
        }
    }

    private static void Print(Transform t, int depth)
    {
        if (!t.gameObject.activeInHierarchy)
        {
            return;
        }
        StringBuilder sb = new StringBuilder();
        sb.Append(' ', depth * 2).Append(t.name);
        foreach (Text text in t.GetComponents<Text>())
        {
            if (text.enabled && text.text.Length > 0)
            {
                sb.Append(": \"").Append(text.text.Replace("\n", "\\n")).Append('"');
            }
        }
        if (t.GetComponents<Button>().Length > 0)
        {
            sb.Append(" [button]");
        }
        Console.Out.WriteLine(sb.ToString());
        for (int i = 0; i < t.childCount; i++)
        {
            Print(t.GetChild(i), depth + 1);
        }
    }
}
