/*
 * Main-menu button handlers: StartGame loads the game scene by build index, and QuitGame exits the
 * application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuManager : MonoBehaviour
{
    [Header("Scene References")]
    [Tooltip("Build index of the game scene to load")]
    public int gameSceneIndex = 1;

    public void StartGame()
    {
        // Restores normal time in case an earlier pause or game over left it at zero.
        Time.timeScale = 1f;
        SceneManager.LoadScene(gameSceneIndex);
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
