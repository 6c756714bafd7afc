/*
 * Escape toggles pause: Pause sets Time.timeScale to 0 and shows pausePanel, and Resume sets it
 * back to 1 and hides the panel. The menu and quit actions restore the time scale first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseManager : MonoBehaviour
{
    [Header("UI References")]
    public GameObject pausePanel;

    private bool isPaused;

    void Update()
    {
        // Update keeps running at a time scale of zero, so Escape can still be read to unpause.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (isPaused)
                Resume();
            else
                Pause();
        }
    }

    public void Pause()
    {
        isPaused = true;
        Time.timeScale = 0f;
        if (pausePanel != null)
            pausePanel.SetActive(true);
    }

    public void Resume()
    {
        isPaused = false;
        Time.timeScale = 1f;
        if (pausePanel != null)
            pausePanel.SetActive(false);
    }

    public void ReturnToMainMenu()
    {
        // Time.timeScale survives scene loads, so it is reset before loading build index 0 as the
        // menu.
        Time.timeScale = 1f;
        SceneManager.LoadScene(0);
    }

    public void QuitGame()
    {
        Time.timeScale = 1f;
        Application.Quit();
    }
}
