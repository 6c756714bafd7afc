/*
 * Keeps the most recently awakened manager as a static instance, along with a list of registered
 * pawns.
 */
using System.Collections.Generic;
using UnityEngine;

public class PawnManager : MonoBehaviour
{
    public static PawnManager Instance;

    public List<PawnAI> Pawns = new List<PawnAI>();

    void Awake()
    {
        Instance = this;
    }

    public void RegisterPawn(PawnAI pawn)
    {
        // The Contains check stops repeated registration from listing a pawn twice.
        if (!Pawns.Contains(pawn))
            Pawns.Add(pawn);
    }

    public void UnregisterPawn(PawnAI pawn)
    {
        if (Pawns.Contains(pawn))
            Pawns.Remove(pawn);
    }
}
