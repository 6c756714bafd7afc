/*
 * On Start, picks one PawnAI in the scene at random and sets its isKiller flag, logging the
 * choice; with no pawns it only warns.
 */
using UnityEngine;

public class KillerAssigner : MonoBehaviour
{
    void Start()
    {
        AssignRandomKiller();
    }

    private void AssignRandomKiller()
    {
        PawnAI[] pawns = FindObjectsByType<PawnAI>(FindObjectsSortMode.None);
        
        if (pawns.Length == 0)
        {
            Debug.LogWarning("KillerAssigner: No pawns found in scene!");
            return;
        }

        // The integer Random.Range excludes its upper bound, so the index is always between 0 and
        // Length-1.
        PawnAI selectedPawn = pawns[Random.Range(0, pawns.Length)];
        selectedPawn.isKiller = true;
        Debug.Log($"The killer is: {selectedPawn.gameObject.name}");
    }
}
