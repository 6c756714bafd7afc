/*
 * Holds four need levels on a 0 to 100 scale and lowers each one by its decay amount once per tick
 * of about a second.
 */
using UnityEngine;

public class PawnNeeds : MonoBehaviour
{
    [Header("Needs")]
    public float food = 100f;
    public float fun = 100f;
    public float social = 100f;
    public float toilet = 100f;

    [Header("Decay Rates (per second)")]
    public float foodDecay = 0.5f;
    public float funDecay = 0.3f;
    public float socialDecay = 0.2f;
    public float toiletDecay = 0.2f;

    private float tickTimer = 0f;
    private const float TICK_RATE = 1f; 

    /// <summary>
    /// Random starting values between 50 and 100 replace the defaults, so pawns reach low needs at
    /// different times.
    /// </summary>
    void Awake()
    {
        // Random starting satisfaction to stagger pawn behavior
        food = Random.Range(50f, 100f);
        fun = Random.Range(50f, 100f);
        social = Random.Range(50f, 100f);
        toilet = Random.Range(50f, 100f);
    }

    void Update()
    {
        tickTimer += Time.deltaTime;
        if (tickTimer >= TICK_RATE)
        {
            tickTimer = 0f;
            TickNeeds();
        }
    }

    void TickNeeds()
    {
        // Clamping keeps each value inside 0 to 100. For example, food at 0.3 minus a decay of 0.5
        // gives 0, not a negative number.
        food = Mathf.Clamp(food - foodDecay, 0f, 100f);
        fun = Mathf.Clamp(fun - funDecay, 0f, 100f);
        social = Mathf.Clamp(social - socialDecay, 0f, 100f);
        toilet = Mathf.Clamp(toilet - toiletDecay, 0f, 100f);
    }

}
