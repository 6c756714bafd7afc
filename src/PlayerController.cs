using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerController : MonoBehaviour
{
    public static PlayerController Instance;

    public PawnSelectable selectedPawn;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        // Left mouse click to select pawn
        if (Mouse.current != null && Mouse.current.leftButton.wasPressedThisFrame)
        {
            Vector2 mousePos = Camera.main.ScreenToWorldPoint(
                Mouse.current.position.ReadValue()
            );

            // A raycast with zero direction tests only the point under the cursor and hits a
            // collider that contains it.
            RaycastHit2D hit = Physics2D.Raycast(mousePos, Vector2.zero);
            if (hit.collider != null)
            {
                PawnSelectable pawn = hit.collider.GetComponent<PawnSelectable>();
                // Clicks on objects without PawnSelectable leave the current selection unchanged.
                if (pawn != null)
                {
                    SelectPawn(pawn);
                }
            }
        }

        // The key checks run only while a pawn is selected. A selection lasts until another pawn
        // replaces it.
        if (selectedPawn == null) return;

        if (Keyboard.current.iKey.wasPressedThisFrame)
            InvestigateSelected();

        if (Keyboard.current.aKey.wasPressedThisFrame)
            AccuseSelected();
    }

    public void SelectPawn(PawnSelectable pawn)
    {
        selectedPawn = pawn;
        Debug.Log("Selected pawn: " + pawn.name);
    }

    public void InvestigateSelected()
    {
        if (selectedPawn == null) return;

        // RevealClue logs only on a pawn's first investigation. Later calls return at once.
        selectedPawn.pawnAI.RevealClue();
    }

    public void AccuseSelected()
    {
        if (selectedPawn == null)
            return;

        if (GameOverManager.Instance != null)
        {
            // Passes the pawn's AI component, which PawnSelectable cached in Awake.
            GameOverManager.Instance.AccusePawn(selectedPawn.pawnAI);
        }
        else
        {
            Debug.LogWarning("GameOverManager not found!");
        }
    }
}
