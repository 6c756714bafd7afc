/*
 * Caches the PawnAI on the same object and hands itself to the player controller when clicked.
 */
using UnityEngine;

public class PawnSelectable : MonoBehaviour
{
    public PawnAI pawnAI;

    void Awake()
    {
        pawnAI = GetComponent<PawnAI>();
    }

    void OnMouseDown()
    {
        Debug.Log("Pawn clicked: " + gameObject.name);

        PlayerController.Instance.SelectPawn(this);
    }

}
