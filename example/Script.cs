using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the start's script: one command a line (pads, axis, hold, release, press, wait, show); '#' begins a comment.
/// </summary>
public static class Script
{
    public static void Run(TextReader reader)
    {
        for (var line = reader.ReadLine(); line != null; line = reader.ReadLine())
            Command(line);
    }

    public static void Command(string line)
    {
        var words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        switch (words[0])
        {
            case "pads":
                Input.pads = int.Parse(words[1]);
                break;
            case "axis":
                Input.axes[words[1]] = float.Parse(words[2], CultureInfo.InvariantCulture);
                break;
            case "hold":
                Input.Hold(Enum.Parse<KeyCode>(words[1]));
                break;
            case "release":
                Input.Release(Enum.Parse<KeyCode>(words[1]));
                break;
            case "press":
                var key = Enum.Parse<KeyCode>(words[1]);
                Input.Hold(key);
                Engine.Frame();
                Input.Release(key);
                break;
            case "wait":
                for (var i = int.Parse(words[1]); i > 0; i--)
                    Engine.Frame();
                break;
            case "show":
                Show();
                break;
            default:
                throw new ArgumentException("unknown command: " + line);
        }
    }

    /// <summary>Prints the screen as text: a line for each active object that draws.</summary>
    static void Show()
    {
        var o = Engine.output;
        o.WriteLine($"frame {Engine.frameCount} scene {Engine.scene}");
        foreach (var go in Engine.objects.Where(g => g.activeInHierarchy))
        {
            var sprite = go.GetComponent<SpriteRenderer>();
            var image = go.GetComponent<Image>();
            var text = go.GetComponent<TextMeshProUGUI>();
            if (!(sprite != null && sprite.enabled) && !(image != null && image.enabled) && text == null)
                continue;
            var t = go.transform;
            var parts = new List<string> { go.name, t is RectTransform rt ? rt.anchoredPosition.ToString() : t.position.ToString() };
            if (t.eulerAngles.z != 0)
                parts.Add("rotation " + t.eulerAngles);
            if (t.localScale.ToString() != Vector3.one.ToString())
                parts.Add("scale " + t.localScale);
            if (sprite != null && sprite.enabled)
                parts.Add($"sprite {sprite.sprite?.name} color {sprite.color}{(sprite.flipX ? " flipX" : "")} order {sprite.sortingOrder}");
            if (image != null && image.enabled)
                parts.Add($"image {image.sprite?.name} color {image.color}");
            if (text != null)
                parts.Add($"text \"{text.text}\"");
            var animator = go.GetComponent<Animator>();
            if (animator != null && animator.parameters.Count > 0)
                parts.Add("animator " + string.Join(" ", animator.parameters.Select(p => $"{p.Key}={Value(p.Value)}")));
            if (sprite?.material != null && sprite.material.values.Count > 0)
                parts.Add("material " + string.Join(" ", sprite.material.values.Select(p => $"{p.Key}={Value(p.Value)}")));
            o.WriteLine("  " + string.Join(" ", parts));
        }
    }

    static string Value(object value) => value is float f ? f.ToString("0.###", CultureInfo.InvariantCulture) : value.ToString();
}
