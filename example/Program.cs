/*
 * Drives the level from standard input, one line at a time, after building it. Each line either
 * changes mouse, contact or velocity state, or sets a frame count. It then runs that many
 * Engine.Frame calls with the parsed keys held. The UI text from Screen is printed only when it
 * differs from the last print. A line that fails to parse prints "? message" and runs no frame.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part for the level. Each line of standard input is one frame:
/// the keys held (E, DownArrow, F Mouse0), or one of mouse X Y, hit A B, enter A B, exit A B,
/// velocity A X Y, wait S (frames for S seconds) and objects (no frame).
/// </summary>
public static class Program
{
    public static void Main()
    {
        new Level();
        // The screen text always starts with "screen:", so the first frame always prints.
        string shown = "";
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            List<KeyCode> keys = new List<KeyCode>();
            // Every command except wait and objects runs one frame, with no keys held.
            int frames = 1;
            try
            {
                switch (words.FirstOrDefault())
                {
                    case "mouse": Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0); break;
                    case "hit": Engine.Collide(Level.Find(words[1]), Level.Find(words[2])); break;
                    case "enter": Engine.Trigger("OnTriggerEnter2D", Level.Find(words[1]), Level.Find(words[2])); break;
                    case "exit": Engine.Trigger("OnTriggerExit2D", Level.Find(words[1]), Level.Find(words[2])); break;
                    case "velocity": Level.Find(words[1]).GetComponent<Rigidbody2D>().velocity = new Vector2(Number(words[2]), Number(words[3])); break;
                    // 60 frames per second: "wait 0.5" runs 30 frames with nothing held.
                    case "wait": frames = (int)Math.Round(Number(words[1]) * 60); break;
                    case "objects": frames = 0; PrintObjects(); break;
                    // An empty line gives null here and falls to this case. The key list is then
                    // empty and one idle frame runs. "E DownArrow" holds both keys for one frame.
                    default: keys = words.Select(Enum.Parse<KeyCode>).ToList(); break;
                }
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("? " + e.Message);
                continue;
            }
            for (int i = 0; i < frames; i++)
            {
                Engine.Frame(keys);
                string screen = Screen();
                if (screen != shown)
                {
                    Console.WriteLine(shown = screen);
                }
            }
        }
    }

    /// <summary>
    /// The visible UI, top to bottom: each line a y, then the texts and the sprites of the images
    /// that aren't transparent.
    /// </summary>
    public static string Screen()
    {
        var seen = new List<(float y, string what)>();
        // Only active UI objects count, which are those with a RectTransform.
        foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy && o.transform is RectTransform))
        {
            float y = ((RectTransform)o.transform).anchoredPosition.y;
            Text text = o.GetComponent<Text>();
            Image image = o.GetComponent<Image>();
            if (text != null)
            {
                seen.Add((y, "\"" + text.text + "\""));
            }
            if (image != null && image.color.a > 0)
            {
                // An image with no sprite shows as "[]".
                seen.Add((y, "[" + image.sprite?.name + "]"));
            }
        }
        // Lines run from the highest y down. Items at the same y keep Engine.objects order.
        return "screen:" + string.Concat(seen.GroupBy(s => s.y).OrderByDescending(g => g.Key)
            .Select(g => "\n  " + g.Key.ToString(CultureInfo.InvariantCulture) + ": " + string.Join(" ", g.Select(s => s.what))));
    }

    private static float Number(string word)
    {
        // The invariant culture makes "1.5" parse the same under any locale.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    private static void PrintObjects()
    {
        Console.WriteLine("timeScale " + Time.timeScale);
        foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy))
        {
            Console.WriteLine($"{o.name} [{o.tag}] at {o.transform.position} scale {o.transform.localScale}: "
                + string.Join(", ", o.GetComponents<Component>().Skip(1).Select(Describe)));
        }
    }

    private static string Describe(Component component)
    {
        switch (component)
        {
            case SpriteRenderer r: return $"sprite {r.sprite?.name}" + (r.enabled ? "" : " disabled") + (r.flipX ? " flipped" : "");
            case Rigidbody2D body: return "velocity " + body.velocity;
            case Animator a: return "Animator(" + string.Join(" ", a.triggers.Concat(a.bools.Select(b => b.Key + "=" + b.Value))) + ")";
            default: return component.GetType().Name;
        }
    }
}
