using UnityEngine;

/// <summary>
/// The killer role is the isKiller flag on PawnAI, which KillerAssigner sets.
/// </summary>
public class KillerAI : MonoBehaviour
{
    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
