/*
 * Shows an investigation panel for a selected pawn. InvestigatePawn remembers the pawn, fills the
 * report from its PawnInvestigationData and the need fields from its needs, and shows the killer
 * status only once the pawn has been investigated. The investigate button calls RevealClue on that
 * pawn and redraws the panel through InvestigatePawn, so the button's interactable state follows
 * hasBeenInvestigated. The accuse button passes the same pawn to GameOverManager.AccusePawn.
 * currentPawn is the state both buttons share.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class InvestigationUI : MonoBehaviour
{
    public static InvestigationUI Instance { get; private set; }

    [Header("UI References")]
    [Tooltip("TextMeshPro or Text component to display investigation info")]
    public TextMeshProUGUI reportText;
    /// <summary>
    /// Used only when reportText is not assigned.
    /// </summary>
    public UnityEngine.UI.Text legacyReportText; // Fallback for old UI system

    [Header("Pawn Info Fields")]
    public TextMeshProUGUI foodText;
    public TextMeshProUGUI funText;
    public TextMeshProUGUI socialText;
    public TextMeshProUGUI toiletText;
    public TextMeshProUGUI stressText;

    [Header("Buttons")]
    public Button investigateButton;
    public Button accuseButton;

    [Tooltip("Panel or GameObject containing the investigation display")]
    public GameObject investigationPanel;

    /// <summary>
    /// Stays set after CloseInvestigation, so the buttons still act on the last pawn shown.
    /// </summary>
    private PawnAI currentPawn;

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
        if (investigationPanel != null)
            investigationPanel.SetActive(false);

        if (investigateButton != null)
            investigateButton.onClick.AddListener(OnInvestigateClicked);

        if (accuseButton != null)
            accuseButton.onClick.AddListener(OnAccuseClicked);
    }

    public void InvestigatePawn(PawnAI pawn)
    {
        // A null pawn leaves the current pawn and the display unchanged.
        if (pawn == null) return;

        currentPawn = pawn;
        PawnInvestigationData data = pawn.GetComponent<PawnInvestigationData>();
        
        // Returns before the need fields and the panel are updated, so if the panel was hidden
        // this message stays hidden.
        if (data == null)
        {
            DisplayText("No investigation data found for this pawn.");
            return;
        }

        string report = data.GetMurderReport();
        string displayText = "<b>" + pawn.gameObject.name + "</b>\n\n" + report;
        
        DisplayText(displayText);
        
        // Update field texts
        if (foodText != null)
            foodText.text = $"Food: {pawn.needs.food:0}";
        
        if (funText != null)
            funText.text = $"Fun: {pawn.needs.fun:0}";
        
        if (socialText != null)
            socialText.text = $"Social: {pawn.needs.social:0}";
        
        if (toiletText != null)
            toiletText.text = $"Toilet: {pawn.needs.toilet:0}";
        
        if (stressText != null)
        {
            // Before an investigation the status is always shown as Unknown; afterwards a killer
            // reads Stressed in red and everyone else Relaxed in green.
            if (pawn.hasBeenInvestigated)
            {
                string status = pawn.isKiller ? "Stressed" : "Relaxed";
                stressText.text = $"Status: {status}";
                stressText.color = pawn.isKiller ? Color.red : Color.green;
            }
            else
            {
                stressText.text = "Status: Unknown";
                stressText.color = Color.gray;
            }
        }
        
        if (investigationPanel != null)
            investigationPanel.SetActive(true);

        if (investigateButton != null)
            investigateButton.interactable = !pawn.hasBeenInvestigated;
    }

    public void OnInvestigateClicked()
    {
        if (currentPawn != null)
        {
            // Reveals first, then redraws, so the refreshed panel shows the status that was just
            // revealed.
            currentPawn.RevealClue();
            InvestigatePawn(currentPawn);
        }
    }

    public void OnAccuseClicked()
    {
        // Does nothing if no pawn has been shown yet or if there is no GameOverManager.
        if (currentPawn != null && GameOverManager.Instance != null)
        {
            GameOverManager.Instance.AccusePawn(currentPawn);
        }
    }

    private void DisplayText(string text)
    {
        // The TextMeshPro field takes priority; the legacy Text is written only when it is
        // missing.
        if (reportText != null)
        {
            reportText.text = text;
        }
        else if (legacyReportText != null)
        {
            legacyReportText.text = text;
        }
        else
        {
            Debug.LogWarning("InvestigationUI: No Text or TextMeshProUGUI assigned!");
        }
    }

    public void CloseInvestigation()
    {
        if (investigationPanel != null)
            investigationPanel.SetActive(false);
    }
}
