// The start: does the Unity player's part. It registers every scene of the build, opens the first
// (the splash), runs the frame loop and takes one command a line from standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static bool registered;

    public static void Main()
    {
        Boot();
        Console.Write(Execute("show"));
        string line;
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
        {
            Console.Write(Execute(line));
            if (line.Trim() == "quit") break;
        }
        Console.WriteLine("bye");
    }

    /// <summary>Registers the scenes in build order (once) and opens the first.</summary>
    public static void Boot()
    {
        if (!registered) Scenes.Register();
        registered = true;
        Engine.Boot();
    }

    /// <summary>Runs one typed command and returns what it prints.</summary>
    public static string Execute(string line)
    {
        var p = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (p.Length == 0) return "";
        switch (p[0])
        {
            case "wait": Engine.Run(float.Parse(p[1], Inv)); return "";
            case "click": return Click(string.Join(" ", p.Skip(1)));
            case "tap":
                if (p.Length == 3) Input.mousePosition = new Vector3(float.Parse(p[1], Inv), float.Parse(p[2], Inv), 0);
                else
                {
                    var target = GameObject.Find(p[1]);
                    if (target == null || Camera.main == null) return "nothing named " + p[1] + " in view\n";
                    var col = target.GetComponent<BoxCollider>();
                    Input.mousePosition = Camera.main.WorldToScreenPoint(col != null ? target.transform.TransformPoint(col.center) : target.transform.position);
                }
                return Press("Fire1");
            case "key": return Press(p.Length > 1 && p[1] == "escape" ? "Escape" : "?");
            case "jump": return Press("Jump");
            case "axis":
                Input.SetAxis("Horizontal", float.Parse(p[1], Inv));
                Input.SetAxis("Vertical", float.Parse(p[2], Inv));
                return "";
            case "show": return Show();
            case "quit": return "";
            default: return "commands: wait S, click NAME, tap X Y, tap NAME, key escape, jump, axis H V, show, quit\n";
        }
    }

    static string Press(string name)
    {
        Input.Press(name);
        Step();
        return "";
    }

    /// <summary>Presses the active UI button of that name, as a touch on it would.</summary>
    static string Click(string name)
    {
        var buttons = Engine.SceneObjects.Where(o => o.name == name).Select(o => o.GetComponent<Button>()).Where(b => b != null).ToList();
        var button = buttons.FirstOrDefault(b => b.gameObject.activeInHierarchy);
        if (button == null) return buttons.Count == 0 ? "no button " + name + "\n" : "button " + name + " is not shown\n";
        if (!button.interactable) return "button " + name + " is not interactable\n";
        button.onClick.Invoke();
        Step();
        return "";
    }

    /// <summary>The frame that takes the input, and one more so that a scene it opens has started.</summary>
    static void Step()
    {
        Engine.Frame();
        Engine.Frame();
    }

    public static string Show()
    {
        var s = new StringBuilder("scene " + Engine.sceneName + "\n");
        foreach (var o in Engine.SceneObjects.Where(o => o.activeInHierarchy))
        {
            var text = o.GetComponent<Text>();
            if (text != null && text.text != "") s.Append("text " + o.name + ": " + text.text.Replace("\n", " / ") + "\n");
            var image = o.GetComponent<Image>();
            if (image != null && image.sprite != null) s.Append("image " + o.name + ": " + image.sprite.name + "\n");
        }
        foreach (var (owner, rect, text) in GUI.Drawn)
            s.Append("label " + owner + ": " + text + " at x " + ((int)rect.x).ToString(Inv) + "\n");
        var sounds = AudioSource.TakePlayed();
        if (sounds.Count > 0) s.Append("sounds " + string.Join(", ", sounds) + "\n");
        var player = GameObject.Find("ThirdPersonController");
        if (player != null) s.Append("player at " + player.transform.position + "\n");
        s.Append("saved " + string.Join(", ", PlayerPrefs.All().Select(kv => kv.Key + "=" + kv.Value)) + "\n");
        return s.ToString();
    }
}
