/*
 * Drives the game from the console: registers the scenes, loads the main menu, then reads one
 * command a line. Click and key queue input for the next frame and run it; button calls a found
 * button's listeners directly; move only sets the mouse position; wait runs frames; look prints
 * the scene; anything unparsed prints the usage line.
 */
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The start: loads the main menu, then plays the player's typed commands, one a line, until the
/// input ends or the game quits.
/// </summary>
public static class Program
{
    const string Usage = "Commands: button NAME | click X Y | move X Y | key Escape|I|A | wait SECONDS | look";

    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene(Scenes.MainMenu);
        // The load is carried out by the next frame, so a frame runs here to build the menu before
        // the first command is read.
        Host.Frame();
        Console.WriteLine(Usage);
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Only the first space splits: "button Main Menu" gives "button" and "Main Menu", so
            // names with spaces survive.
            string[] words = line.Trim().Split(' ', 2);
            string[] xy = words.Length > 1 ? words[1].Split(' ') : new string[0];
            float x = 0, y = 0;
            // Both numbers parse with the invariant culture, so "1.5" works in any locale; "click
            // 10" leaves hasXY false and prints the usage.
            bool hasXY = xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
            if (words[0] == "button" && words.Length > 1)
                PressButton(words[1]);
            else if (words[0] == "click" && hasXY)
            {
                Host.Click(x, y);
                // The click only takes effect inside a frame, whose raycast sends OnMouseDown to
                // the hit collider's components; move runs no frame.
                Host.Frame();
            }
            else if (words[0] == "move" && hasXY)
                Host.MoveMouse(x, y);
            else if (words[0] == "key" && words.Length > 1 && Enum.TryParse(words[1], true, out KeyCode key))
            {
                Host.Press(key);
                Host.Frame();
            }
            else if (words[0] == "wait" && words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                Host.Run(seconds);
            else if (words[0] == "look")
                Look();
            else
                Console.WriteLine(Usage);
        }
    }

    static void PressButton(string name)
    {
        // Buttons on inactive objects are not found and the first match wins; Main Menu and Quit
        // each sit on three panels in the game scene.
        var button = Object.FindObjectsByType<Button>(FindObjectsSortMode.None).FirstOrDefault(b => b.name == name);
        if (button == null || !button.interactable)
        {
            Console.WriteLine($"No button '{name}' to press.");
            return;
        }
        button.onClick.Invoke();
        Host.Frame();
    }

    /// <summary>What the screen shows: the camera, each sprite at its pixel, each text and button.</summary>
    static void Look()
    {
        Camera camera = Camera.main;
        Console.WriteLine($"Camera at {(Vector2)camera.transform.position}");
        var rooms = Object.FindObjectsByType<Room>(FindObjectsSortMode.None);
        foreach (var sprite in Object.FindObjectsByType<SpriteRenderer>(FindObjectsSortMode.None))
        {
            // These pixels are the screen coordinates that click takes.
            Vector3 pixel = camera.WorldToScreenPoint(sprite.transform.position);
            var room = rooms.FirstOrDefault(r => r.RoomCollider.bounds.Contains(sprite.transform.position));
            string place = room == null ? "" : $" in the {room.roomType} room";
            Console.WriteLine($"  {sprite.name} ({sprite.sprite?.name}) at pixel {pixel.x:0} {pixel.y:0}{place}");
        }
        foreach (var text in Object.FindObjectsByType<TextMeshProUGUI>(FindObjectsSortMode.None))
            if (!string.IsNullOrEmpty(text.text))
                Console.WriteLine($"  \"{text.text}\"");
        foreach (var button in Object.FindObjectsByType<Button>(FindObjectsSortMode.None))
            Console.WriteLine(button.interactable ? $"  [{button.name}]" : $"  ({button.name}, not interactable)");
    }
}
