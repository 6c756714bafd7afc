using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The stand-in keeps static state (scenes, time, input) as Unity does, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the start's scenes as a player would.</summary>
static class Play
{
    static Play() => Scenes.Register();

    public static PawnAI[] Pawns => Object.FindObjectsByType<PawnAI>(FindObjectsSortMode.None);

    /// <summary>Loads the scene afresh and runs its first frame.</summary>
    public static void Load(int scene)
    {
        Time.timeScale = 1;
        Host.MoveMouse(Screen.width / 2f, Screen.height / 2f);
        SceneManager.LoadScene(scene);
        Host.Frame();
    }

    /// <summary>Presses a showing button, then runs a frame.</summary>
    public static void Press(string name)
    {
        Object.FindObjectsByType<Button>(FindObjectsSortMode.None).Single(b => b.name == name && b.interactable).onClick.Invoke();
        Host.Frame();
    }

    public static void ClickOn(Component target)
    {
        Vector3 pixel = Camera.main.WorldToScreenPoint(target.transform.position);
        Host.Click(pixel.x, pixel.y);
        Host.Frame();
    }
}
