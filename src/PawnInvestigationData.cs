/*
 * Stores a snapshot of the latest murder as this pawn saw it and turns it into a spoken report.
 * RecordMurderEvent replaces the snapshot on each call, so only the most recent murder is kept.
 * GetMurderReport reads that snapshot and uses TranslateAction to turn an intent name into a
 * phrase.
 */
using UnityEngine;
using System.Collections.Generic;

public class PawnInvestigationData : MonoBehaviour
{
    [System.Serializable]
    public class MurderSnapshot
    {
        public float timestamp;
        public Vector3 position;
        public string locationRoom = "Unknown";
        public string actionAtTime = "Idle";
        public List<string> nearbyPawns = new List<string>();
    }

    public MurderSnapshot lastMurderInfo;
    public float detectionRadius = 5f;

    // Called when murder happens
    public void RecordMurderEvent(string currentRoom, string currentAction, Vector3 currentPos)
    {
        // Each call builds a new snapshot, which discards the previous one and its list of nearby
        // pawns.
        lastMurderInfo = new MurderSnapshot
        {
            timestamp = Time.time,
            locationRoom = currentRoom,
            actionAtTime = currentAction,
            position = currentPos
        };

        // Find nearby pawns
        PawnAI[] allPawns = FindObjectsByType<PawnAI>(FindObjectsSortMode.None);
        foreach (PawnAI pawn in allPawns)
        {
            // Only this pawn is skipped. Distance is measured from this pawn's own position, not
            // from the murder position passed in.
            if (pawn.gameObject == this.gameObject) continue;
            float dist = Vector3.Distance(transform.position, pawn.transform.position);
            if (dist <= detectionRadius)
            {
                lastMurderInfo.nearbyPawns.Add(pawn.gameObject.name);
            }
        }
    }

    // Called when player investigates this pawn
    public string GetMurderReport()
    {
        // The snapshot stays null until a murder is recorded, so this fixed reply covers that
        // case.
        if (lastMurderInfo == null)
            return "I have no information about the murder.";

        // Action is this witness's own intent at the murder, passed in by PawnAI.
        string action = TranslateAction(lastMurderInfo.actionAtTime);
        string report = $"When the murder happened, I was {action}.";

        if (lastMurderInfo.nearbyPawns.Count > 0)
        {
            report += " I saw ";
            for (int i = 0; i < lastMurderInfo.nearbyPawns.Count; i++)
            {
                report += lastMurderInfo.nearbyPawns[i];
                if (i < lastMurderInfo.nearbyPawns.Count - 1)
                    report += ", ";
            }
            report += " nearby.";
        }
        else
        {
            report += " I didn't see anyone nearby.";
        }

        return report;
    }

    private string TranslateAction(string action)
    {
        switch (action)
        {
            // The keys match PawnIntent names as strings. Any other value, including "None", falls
            // back to idle.
            case "Eat":
                return "eating";
            case "HaveFun":
                return "dancing";
            case "Socialize":
                return "socializing";
            case "UseToilet":
                return "in the toilet";
            default:
                return "idle";
        }
    }
}
