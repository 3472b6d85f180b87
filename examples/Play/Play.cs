// Plays the host's part, as Unity would: loads the game, then runs frames on typed input and
// prints what the screen shows. One command a line:
//   keys X Y N         hold the arrow keys (Horizontal X, Vertical Y, each -1..1) for N frames
//   drag X Y DX DY N   a finger down at screen pixel (X, Y), moved by (DX, DY), held N frames, lifted
//   tap X Y            a finger down and up at (X, Y)
//   wait N             N frames with no input
using System;
using System.Globalization;
using System.Linq;
using OneManHeist;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Play
{
    public static void Main()
    {
        Engine.Load(typeof(GameBootstrap).Assembly);
        Engine.RunFrame();
        foreach (var label in Object.FindObjectsByType<Text>(FindObjectsSortMode.None)
                     .Where(t => t.GetComponentInParent<Button>() != null))
            Console.WriteLine($"button {label.text}: {Rect(label)}");
        Print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "") continue;
            if (Run(line)) Print();
            else Console.WriteLine($"can't read \"{line}\": keys X Y N | drag X Y DX DY N | tap X Y | wait N");
        }
    }

    /// <summary>Runs one command; false, with no frame run, when the line can't be read.</summary>
    public static bool Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var n = new float[words.Length - 1];
        for (int i = 1; i < words.Length; i++)
            if (!float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i - 1]))
                return false;
        int frames = n.Length > 0 ? (int)n[^1] : 0;
        if (frames < 0 || frames != n.LastOrDefault()) return false;
        switch (words[0], n.Length)
        {
            case ("keys", 3) when Math.Abs(n[0]) <= 1 && Math.Abs(n[1]) <= 1:
                Input.SetAxes(n[0], n[1]);
                for (int i = 0; i < frames; i++) Engine.RunFrame();
                Input.SetAxes(0, 0);
                return true;
            case ("drag", 5):
                var from = new Vector2(n[0], n[1]);
                var to = from + new Vector2(n[2], n[3]);
                Touch(from, TouchPhase.Began);
                for (int i = 0; i < frames; i++) Touch(to, TouchPhase.Moved);
                Touch(to, TouchPhase.Ended);
                return true;
            case ("tap", 2):
                Touch(new Vector2(n[0], n[1]), TouchPhase.Began);
                Touch(new Vector2(n[0], n[1]), TouchPhase.Ended);
                return true;
            case ("wait", 1):
                for (int i = 0; i < frames; i++) Engine.RunFrame();
                return true;
        }
        return false;
    }

    static void Touch(Vector2 at, TouchPhase phase)
    {
        Input.SetTouches(new Touch { fingerId = 0, position = at, phase = phase });
        Engine.RunFrame();
        Input.SetTouches();
    }

    static string Rect(Graphic g)
    {
        var c = new Vector3[4];
        g.rectTransform.GetWorldCorners(c);
        return FormattableString.Invariant($"x {c[0].x}..{c[2].x}, y {c[0].y}..{c[2].y}");
    }

    static void Print()
    {
        var door = Object.FindFirstObjectByType<Door>();
        Console.WriteLine($"frame {Time.frameCount}: player {Object.FindFirstObjectByType<PlayerController>().transform.position}"
            + $", door {door.transform.position}, switch {(Object.FindFirstObjectByType<Switch>().Pressed ? "pressed" : "up")}");
        foreach (var ghost in Object.FindObjectsByType<GhostPlayer>(FindObjectsSortMode.None))
            Console.WriteLine($"  {ghost.name} {ghost.transform.position}");
        foreach (var text in Object.FindObjectsByType<Text>(FindObjectsSortMode.None)
                     .Where(t => t.GetComponentInParent<Button>() == null))
            Console.WriteLine($"  {text.name}: {text.text}");
    }
}
