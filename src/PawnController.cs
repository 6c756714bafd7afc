/*
 * Groups references to a pawn's needs, AI, memory and investigation components, plus an alive
 * flag.
 */
using UnityEngine;

public class PawnController : MonoBehaviour
{
    public PawnNeeds Needs;           
    public PawnAI AI;                 
    public PawnMemory Memory;         
    public PawnInvestigationData Investigation; 
    public bool IsAlive = true;
}
