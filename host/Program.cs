// The host: does Unity's part. It creates the start scene's root objects, runs frames, and reads
// commands from standard input, one a line, until end of input (see README.md). It holds no game
// logic: taps and drags go in as a finger's would (the pointer and EasyTouch's touch events).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    private const int DRAG_STEPS = 5;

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
            bool goOn;
            try
            {
                goOn = Run(line);
            }
            catch (Exception e)
            {
                // As in Unity, an exception in game code is logged and the app goes on.
                Debug.LogException(e);
                goOn = true;
            }
            if (!goOn || EngineLoop.quitRequested)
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
        string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        string arg = parts.Length > 1 ? parts[1] : "";
        switch (parts[0])
        {
            case "wait":
                float seconds;
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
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
            case "click":
                Click(arg);
                return true;
            case "touch":
                Touch(arg);
                return true;
            case "drag":
                if (parts.Length < 3)
                {
                    Console.Out.WriteLine("usage: drag <from> <to>");
                    return true;
                }
                Drag(parts[1], parts[2]);
                return true;
            case "pause":
                EngineLoop.Pause(true);
                EngineLoop.Frame();
                return true;
            case "resume":
                EngineLoop.Pause(false);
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

    /// <summary>
    /// The active object of that name that lies on top (the last in the hierarchy); a name may
    /// be a path of names from a parent down ("item0/m_BuyButton").
    /// </summary>
    private static GameObject Find(string name)
    {
        GameObject found = null;
        string[] path = name.Split('/');
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            Transform at = t;
            int i = path.Length - 1;
            while (i >= 0 && at != null && at.name == path[i])
            {
                at = at.parent;
                i--;
            }
            if (i < 0)
            {
                found = t.gameObject;
            }
        }
        if (found == null)
        {
            Console.Out.WriteLine("no active object named " + name);
        }
        return found;
    }

    /// <summary>Where the object shows on the screen: UI lies in screen space, the world through the camera.</summary>
    private static Vector2 ScreenPoint(GameObject go)
    {
        if (go.GetComponentInParent<Canvas>() != null || Camera.main == null)
        {
            return go.transform.position;
        }
        return Camera.main.WorldToScreenPoint(go.transform.position);
    }

    private static void Click(string name)
    {
        GameObject go = Find(name);
        if (go == null)
        {
            return;
        }
        Selectable[] controls = go.GetComponents<Selectable>();
        if (controls.Length == 0)
        {
            Console.Out.WriteLine(name + " is not a button");
            return;
        }
        controls[0].Press();
        EngineLoop.Frame();
    }

    /// <summary>The pointer goes down on the topmost UI handler at the point, as a finger's would.</summary>
    private static void PointerDown(Vector2 point)
    {
        Input.mousePosition = point;
        List<RaycastResult> hits = new List<RaycastResult>();
        PointerEventData data = new PointerEventData(EventSystem.current);
        data.position = point;
        EventSystem.current.RaycastAll(data, hits);
        foreach (RaycastResult hit in hits)
        {
            IPointerDownHandler[] handlers = hit.gameObject.GetComponents<IPointerDownHandler>();
            if (handlers.Length > 0)
            {
                handlers[0].OnPointerDown(data);
                return;
            }
        }
    }

    private static void Touch(string name)
    {
        GameObject go = Find(name);
        if (go == null)
        {
            return;
        }
        Vector2 point = ScreenPoint(go);
        PointerDown(point);
        EasyTouch.TouchStart(point);
        EngineLoop.Frame();
        EasyTouch.TouchEnd(point);
        EngineLoop.Frame();
    }

    private static void Drag(string fromName, string toName)
    {
        GameObject from = Find(fromName);
        GameObject to = Find(toName);
        if (from == null || to == null)
        {
            return;
        }
        Vector2 start = ScreenPoint(from);
        Vector2 end = ScreenPoint(to);
        PointerDown(start);
        EasyTouch.TouchStart(start);
        EngineLoop.Frame();
        for (int i = 1; i <= DRAG_STEPS; i++)
        {
            EasyTouch.TouchMove(start + (end - start) * ((float)i / DRAG_STEPS));
            EngineLoop.Frame();
        }
        EasyTouch.TouchEnd(end);
        EngineLoop.Frame();
    }

    /// <summary>Prints each open panel (the UI root's children, bottom to top) with its active objects.</summary>
    private static void PrintScreen()
    {
        GameObject root = GameObject.Find("UIRoot");
        if (root == null)
        {
            Console.Out.WriteLine("(no panel open)");
            return;
        }
        for (int i = 0; i < root.transform.childCount; i++)
        {
            Print(root.transform.GetChild(i), 0);
        }
    }

    /// <summary>
    /// Prints an active object with its texts and controls, then its children; an object with
    /// neither, and nothing printed below it, is left out.
    /// </summary>
    private static void Print(Transform t, int depth)
    {
        if (!t.gameObject.activeInHierarchy)
        {
            return;
        }
        StringBuilder sb = new StringBuilder();
        sb.Append(' ', depth * 2).Append(t.name);
        bool shown = depth == 0;
        foreach (Text text in t.gameObject.GetComponents<Text>())
        {
            if (text.enabled && text.text.Length > 0)
            {
                sb.Append(": \"").Append(text.text.Replace("\n", "\\n")).Append('"');
                shown = true;
            }
        }
        foreach (Selectable control in t.gameObject.GetComponents<Selectable>())
        {
            sb.Append(control is Toggle ? (((Toggle)control).isOn ? " [toggle on]" : " [toggle off]") : " [button]");
            shown = true;
        }
        int mark = Output.Length;
        for (int i = 0; i < t.childCount; i++)
        {
            Print(t.GetChild(i), depth + 1);
        }
        if (shown || Output.Length > mark)
        {
            Output.Insert(mark, sb.ToString() + "\n");
        }
        if (depth == 0)
        {
            Console.Out.Write(Output.ToString());
            Output.Clear();
        }
    }

    private static readonly StringBuilder Output = new StringBuilder();
}
