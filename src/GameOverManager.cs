/*
 * Ends the round for the scene: it shows the win or game-over panel with a message and freezes
 * time by setting Time.timeScale to 0. Its restart, menu and quit actions restore the time scale
 * before leaving. An outcome can come from AccusePawn, which decides by the accused pawn's
 * isKiller flag, from IncrementKillCount once kills pass the limit, or from Update when a killer
 * remains with no innocents. A time scale of zero also makes Update skip its check, so the end
 * state is not triggered again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class GameOverManager : MonoBehaviour
{
    public static GameOverManager Instance { get; private set; }
    
    [Header("UI References")]
    public GameObject gameOverPanel;
    public GameObject winPanel;
    public TextMeshProUGUI gameOverText;
    public TextMeshProUGUI winText;
    
    [Header("Game Settings")]
    public int maxKillsBeforeGameOver = 5;
    
    private int killCount = 0;
    
    void Awake()
    {
        // The first instance keeps the singleton; any later one destroys its own GameObject.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
    }
    
    void Start()
    {
        if (gameOverPanel != null)
            gameOverPanel.SetActive(false);
        
        if (winPanel != null)
            winPanel.SetActive(false);
        
        Debug.Log($"GameOverManager initialized. gameOverPanel assigned: {gameOverPanel != null}, winPanel assigned: {winPanel != null}");
    }
    
    public void TriggerGameOver(string reason = "You failed to catch the killer!")
    {
        Debug.Log($"TriggerGameOver called: {reason}");
        
        if (gameOverPanel != null)
        {
            gameOverPanel.SetActive(true);
            Debug.Log("GameOver panel activated");
        }
        else
        {
            Debug.LogWarning("GameOverManager: gameOverPanel is null!");
        }
        
        if (gameOverText != null)
        {
            gameOverText.text = reason;
        }
        else
        {
            Debug.LogWarning("GameOverManager: gameOverText is null!");
        }
        
        // Pause game
        Time.timeScale = 0f;
    }
    
    public void TriggerWin(string reason = "You caught the killer!")
    {
        Debug.Log($"TriggerWin called: {reason}");
        
        if (winPanel != null)
        {
            winPanel.SetActive(true);
            Debug.Log("Win panel activated");
        }
        else
        {
            Debug.LogWarning("GameOverManager: winPanel is null!");
        }
        
        if (winText != null)
        {
            winText.text = reason;
        }
        else
        {
            Debug.LogWarning("GameOverManager: winText is null!");
        }
        
        // Pause game
        Time.timeScale = 0f;
    }
    
    public void ReturnToMainMenu()
    {
        // Time.timeScale is not reset by a scene load, so without this line the loaded scene would
        // start frozen.
        Time.timeScale = 1f;
        // Build index 0 is loaded as the menu scene.
        SceneManager.LoadScene(0);
    }
    
    public void RestartGame()
    {
        Time.timeScale = 1f;
        // Reloads the current scene by its build index, which also resets killCount on the new
        // instance.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    
    public void QuitGame()
    {
        Time.timeScale = 1f;
        Application.Quit();
    }
    
    public void AccusePawn(PawnAI accusedPawn)
    {
        if (accusedPawn == null)
        {
            Debug.LogWarning("GameOverManager: Accused pawn is null!");
            return;
        }
        
        Debug.Log($"Accusing {accusedPawn.gameObject.name}. IsKiller: {accusedPawn.isKiller}");
        
        // The accusation alone decides the round: one guess either wins or loses.
        if (accusedPawn.isKiller)
        {
            Debug.Log("Correct accusation!");
            TriggerWin($"Correct! {accusedPawn.gameObject.name} was the killer!");
        }
        else
        {
            Debug.Log("Wrong accusation!");
            TriggerGameOver($"Wrong! {accusedPawn.gameObject.name} was innocent. You failed!");
        }
    }
    
    public void IncrementKillCount()
    {
        killCount++;
        Debug.Log($"Kill count: {killCount}/{maxKillsBeforeGameOver}");
        
        // Checked after each increment, so once the limit is passed every further kill calls
        // TriggerGameOver again.
        if (killCount > maxKillsBeforeGameOver)
        {
            TriggerGameOver($"The killer killed more than {maxKillsBeforeGameOver} people. Game Over!");
        }
    }
    
    void Update()
    {
        // Don't check game state if game is paused
        if (Time.timeScale == 0f)
            return;
        
        // Check if all non-killer pawns are dead
        PawnAI[] allPawns = FindObjectsByType<PawnAI>(FindObjectsSortMode.None);
        int livingInnocents = 0;
        bool killerExists = false;
        
        foreach (PawnAI pawn in allPawns)
        {
            if (pawn.isKiller)
            {
                killerExists = true;
            }
            else
            {
                // Every non-killer PawnAI still found in the scene counts as living; no alive flag
                // is checked.
                livingInnocents++;
            }
        }
        
        // If no one is alive and the game is still running, trigger a death defeat.
        if (livingInnocents == 0 && killerExists)
        {
            TriggerGameOver("All innocents are dead. The killer wins!");
        }
    }
}
