// The host plays Unity's part: it registers the scenes, runs frames of 0.02 s and turns typed commands into input.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Host
{
    public bool Quit { get; private set; }

    public Host()
    {
        // Invariant culture makes float.Parse in the wait command read a point as the decimal
        // mark, and the vectors and fill values Show prints use it too, whatever the machine's
        // settings.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Reset();
        // Builders are stored before LoadScene, because LoadPendingScene calls the builder stored
        // under the queued index; index 0 is the laboratory, which LoadScene(0) then asks for.
        SceneManager.builders[0] = Scenes.Laboratory;
        SceneManager.builders[1] = Scenes.Dna;
        SceneManager.builders[2] = Scenes.Battle;
        // Once the game quits, Frame stops advancing the engine and the reading loop in Program
        // ends.
        Application.quitting += () => Quit = true;
        SceneManager.LoadScene(0);
        // The first scene is built here rather than in a frame, so the very first command already
        // finds the laboratory's objects.
        Engine.LoadPendingScene();
    }

    /// <summary>Runs one typed command and returns what the game printed meanwhile.</summary>
    public string Handle(string line)
    {
        var output = new StringWriter();
        var console = Console.Out;
        // Everything written to the console during the command goes into output; finally puts the
        // real console back even when an exception of another kind escapes.
        Console.SetOut(output);
        try
        {
            // Empty entries are dropped so repeated spaces make no words; Run joins the rest with
            // single spaces, so a name such as DNA Storage still matches.
            Run(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException)
        {
            // float.Parse throws FormatException on a non-number and Enum.Parse throws
            // ArgumentException on an unknown key name, so a bad argument only prints this line.
            Console.WriteLine($"not a command: {line}");
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    void Run(string[] words)
    {
        if (words.Length == 0) return;
        string rest = string.Join(' ', words.Skip(1));
        switch (words[0])
        {
            case "wait":
                // The seconds become a whole number of frames: with 0.02 s frames, wait 1 runs 50
                // and wait 0.5 runs 25; zero or a negative time runs none.
                for (int i = (int)Math.Round(float.Parse(rest) / Time.deltaTime); i > 0; i--) Frame();
                break;
            case "key":
                // The key is down for exactly one frame; the release is not followed by a frame,
                // so scripts only see it in the frame of some later command.
                Input.SetKey(Enum.Parse<KeyCode>(rest, true), true);
                Frame();
                Input.SetKey(Enum.Parse<KeyCode>(rest, true), false);
                break;
            case "hold":
            case "release":
                // No frame runs, so the change shows only in a later command's frame, and a held
                // key stays down across commands until released.
                Input.SetKey(Enum.Parse<KeyCode>(rest, true), words[0] == "hold");
                break;
            case "point":
                // The frame lets the engine's hover check raycast from the new cursor position and
                // send OnMouseEnter and OnMouseExit; an object not found runs no frame.
                if (Point(rest)) Frame();
                break;
            case "down":
            case "up":
                Input.SetMouseButton(words[0] == "down");
                Frame();
                break;
            case "click":
                // A click takes three frames: one to hover the target, then one with the button
                // down and one with it up.
                if (!Point(rest)) break;
                Frame();
                Run(new[] { "down" });
                Run(new[] { "up" });
                break;
            case "button":
                Button(rest);
                Frame();
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine($"unknown command: {words[0]} (wait, key, hold, release, point, down, up, click, button, show)");
                break;
        }
    }

    void Frame()
    {
        // After quitting, commands still parse but no longer advance the game.
        if (!Quit) Engine.Frame();
    }

    /// <summary>Moves the cursor over the N-th active object of that name, as `show` lists them.</summary>
    bool Point(string target)
    {
        string[] words = target.Split(' ');
        int n = 1;
        // A trailing number picks among same-named objects: point Tray Slot 3 finds the third
        // active Tray Slot. TryParse leaves n at 0 when it fails, so n is set back to 1; a 0 or
        // negative number skips none and gives the first.
        if (words.Length > 1 && int.TryParse(words[^1], out n)) target = string.Join(' ', words[..^1]);
        else n = 1;
        // The order is Engine.All's, parents before children in creation order, the same order
        // Show prints.
        var found = Engine.All().Where(g => g.activeInHierarchy && g.name == target).Skip(n - 1).FirstOrDefault();
        if (found == null)
        {
            Console.WriteLine($"no active object {target} {n}");
            return false;
        }
        // The hover raycast goes through this screen point, so it hits this object's collider
        // unless another collider lies in front of it on the ray.
        Input.mousePosition = Camera.main.WorldToScreenPoint(found.transform.position);
        return true;
    }

    /// <summary>A UI button: the public parameterless method of the first active component that has one.</summary>
    void Button(string method)
    {
        // The first enabled MonoBehaviour, in Show's order, whose type has a public parameterless
        // method of exactly that name wins; inherited public methods count too.
        var component = Engine.All().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>())
            .FirstOrDefault(c => c.enabled && c.GetType().GetMethod(method, Type.EmptyTypes) != null);
        if (component == null)
        {
            Console.WriteLine($"no active button for {method}");
            return;
        }
        try
        {
            // A fault inside the method arrives wrapped in TargetInvocationException; its inner
            // exception is logged and the command still runs its frame.
            component.GetType().GetMethod(method, Type.EmptyTypes).Invoke(component, null);
        }
        catch (TargetInvocationException e)
        {
            Debug.LogError(e.InnerException);
        }
    }

    /// <summary>The renderer's part: every active object, indented by hierarchy, with its position and UI values.</summary>
    static void Show()
    {
        foreach (var go in Engine.All().Where(g => g.activeInHierarchy))
        {
            int depth = 0;
            // Depth counts the parents up to the root; each level indents two spaces.
            for (var p = go.transform.parent; p != null; p = p.parent) depth++;
            string line = $"{new string(' ', 2 * depth)}{go.name} {go.transform.position}";
            // Only text and image components add values; an object with both prints the text
            // first, then the fill with two decimals and the anchored position.
            if (go.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI text) line += $" text \"{text.text}\"";
            if (go.GetComponent<Image>() is Image image) line += $" fill {image.fillAmount:0.00} at {image.rectTransform.anchoredPosition}";
            Console.WriteLine(line);
        }
    }
}
