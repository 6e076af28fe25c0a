// Plays the engine's part: loads the hub scene (built in code by Scenes.cs, as the Unity editor
// would have saved it), then feeds the commands read from standard input to the game, one a line:
//   wait S | click NAME | tap X Y | trigger A B | hit A B SPEED | show [NAME] | pause | quit
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    const string Usage = "usage: wait S | click NAME | tap X Y | trigger A B | hit A B SPEED | show [NAME] | pause | quit";

    public static void Main()
    {
        Scenes.Register();
        Host.LoadScene(0);
        // The first frame (Start) runs before any input, as the screen shows before it can be touched.
        Host.Run(1f / 60f);
        string line;
        while ((line = Console.ReadLine()) != null && Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
        {
        }
        Host.Quit();
    }

    /// <summary>Runs one command; false on quit.</summary>
    static bool Run(string[] args)
    {
        if (args.Length == 0)
        {
            return true;
        }
        Console.WriteLine("> " + string.Join(" ", args));
        int needed = args[0] switch { "wait" or "click" => 2, "tap" or "trigger" => 3, "hit" => 4, _ => 1 };
        if (args.Length < needed)
        {
            Console.WriteLine(Usage);
            return true;
        }
        bool done = true;
        try
        {
            switch (args[0])
            {
                case "wait": Host.Run(Number(args[1])); break;
                case "click": done = Host.Click(args[1]); break;
                case "tap": done = Host.Tap(new Vector2(Number(args[1]), Number(args[2]))); break;
                case "trigger": done = Host.Trigger(args[1], args[2]); break;
                case "hit": done = Host.Collide(args[1], args[2], Number(args[3])); break;
                case "show": done = Show(args.Length > 1 ? args[1] : null); break;
                case "pause": Host.Pause(); break;
                case "quit": return false;
                default: Console.WriteLine(Usage); break;
            }
        }
        catch (FormatException)
        {
            Console.WriteLine(Usage);
        }
        catch (Exception e)
        {
            // As the engine does, an exception in a script is logged and the program goes on.
            Console.Error.WriteLine(e);
        }
        if (!done)
        {
            Console.WriteLine("nothing to " + args[0]);
        }
        return true;
    }

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>Prints the active objects below the named one, or below every root.</summary>
    static bool Show(string name)
    {
        if (name == null)
        {
            foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>().Where(go => go.transform.parent == null))
            {
                Print(go.transform, 0);
            }
            return true;
        }
        GameObject named = Host.Find(name);
        if (named != null)
        {
            Print(named.transform, 0);
        }
        return named != null;
    }

    static void Print(Transform t, int depth)
    {
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        Vector3 p = t.position;
        string line = string.Format(CultureInfo.InvariantCulture, "{0}{1} ({2:0.##}, {3:0.##}, {4:0.##})", new string(' ', 2 * depth), t.name, p.x, p.y, p.z);
        Text text = t.GetComponent<Text>();
        TextMesh mesh = t.GetComponent<TextMesh>();
        Sprite sprite = t.GetComponent<SpriteRenderer>()?.sprite ?? t.GetComponent<Image>()?.sprite;
        if (text != null || mesh != null)
        {
            line += " \"" + (text != null ? text.text : mesh.text) + "\"";
        }
        if (sprite != null)
        {
            line += " [" + sprite.name + "]";
        }
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++)
        {
            Print(t.GetChild(i), depth + 1);
        }
    }
}
