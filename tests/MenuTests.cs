/*
 * Drives the menus as a player would, pressing buttons by name through Play and Escape through
 * Host. It follows the main menu into the game and out through Quit, pausing and resuming with
 * Escape, leaving a pause for the main menu, and the restart, main menu and quit buttons after a
 * round ends. Every way out of a stopped game must leave Time.timeScale at 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Jobs 1, 2 and 13: the main menu, the pause panel and the end of a round.</summary>
public class MenuTests
{
    [Fact]
    public void Play_LoadsTheGameWithTimeRunning_AndQuitEnds()
    {
        Play.Load(Scenes.MainMenu);
        // Play.Load has just set the time scale to 1, so it is zeroed here to prove the Play
        // button restores it.
        Time.timeScale = 0;
        Play.Press("Play");
        Assert.Equal(Scenes.Game, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1f, Time.timeScale);
        Assert.NotEmpty(Play.Pawns);

        Play.Load(Scenes.MainMenu);
        // The quit flag is static and outlives tests, so it is cleared before each check.
        Host.QuitRequested = false;
        Play.Press("Quit");
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void Escape_PausesAndResumes_AndMainMenuLeavesThePause()
    {
        Play.Load(Scenes.Game);
        var pause = Object.FindObjectsByType<PauseManager>(FindObjectsSortMode.None)[0];
        Host.Press(KeyCode.Escape);
        Host.Frame();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(pause.pausePanel.activeInHierarchy);
        Host.Press(KeyCode.Escape);
        Host.Frame();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(pause.pausePanel.activeInHierarchy);

        Host.Press(KeyCode.Escape);
        Host.Frame();
        // The pause is entered again so that leaving for the main menu is tested from a stopped
        // game.
        Play.Press("Main Menu");
        Assert.Equal(Scenes.MainMenu, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void AfterTheEnd_RestartReloads_MainMenuAndQuitLeave()
    {
        Play.Load(Scenes.Game);
        var first = GameOverManager.Instance;
        first.TriggerGameOver();
        Assert.Equal(0f, Time.timeScale);
        Play.Press("Restart");
        Assert.Equal(Scenes.Game, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1f, Time.timeScale);
        // A restart must build a new GameOverManager, not reuse the one whose round ended.
        Assert.NotSame(first, GameOverManager.Instance);
        Assert.False(GameOverManager.Instance.gameOverPanel.activeInHierarchy);

        // The win panel offers the same Quit and Main Menu buttons as the loss panel, and each is
        // tested from there.
        GameOverManager.Instance.TriggerWin();
        Host.QuitRequested = false;
        Play.Press("Quit");
        Assert.True(Host.QuitRequested);
        Play.Press("Main Menu");
        Assert.Equal(Scenes.MainMenu, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1f, Time.timeScale);
    }
}
