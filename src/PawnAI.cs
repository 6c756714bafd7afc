using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pawn brain: picks the lowest need, walks to a matching room, refills it there; a killer pawn
/// additionally waits out a start delay, then hunts and kills other pawns.
/// </summary>
[RequireComponent(typeof(PawnNeeds))]
public class PawnAI : MonoBehaviour
{
    public enum PawnState { Idle, Moving, UsingRoom }
    public enum PawnIntent { None, Eat, HaveFun, Socialize, UseToilet }

    [Header("Movement")]
    public float moveSpeed = 2f;
    public float stoppingDistance = 0.05f;
    public float obstacleCheckDistance = 0.5f;
    public float obstacleRadius = 0.35f; // Pawn's body radius for collision detection
    public float wallBuffer = 0.5f; // Extra distance to keep from walls
    public float acceleration = 5f; // How quickly pawn speeds up/slows down
    public float pathRandomness = 0.1f; // Small random deviation in path to look more natural
    [Tooltip("Layer mask for obstacles (walls, tilemap colliders, etc.)")]
    public LayerMask obstacleLayer;
    float currentSpeed; // Track actual movement speed
    [Header("Decision")]
    const float DECISION_RATE = 2f;
    float decisionTimer;
    [Header("Room Stay")]
    float roomTimer;
    const float ROOM_DELAY = 1f;
    Room currentRoom; // the room this pawn entered and uses
    [Header("Killer Settings")]
    [Tooltip("Tick to mark this pawn as the killer")]
    public bool isKiller = false;
    [Tooltip("Prefab to spawn when a murder occurs (shared by all pawns)")]
    public static GameObject bloodSplatterPrefab;
    public float murderRange = 0.5f; // Increased for more realistic kill distance
    public float minHuntCooldown = 120f; // increased cooldown (2 minutes)
    public float maxHuntCooldown = 240f;
    float huntTimer = 0f;
    PawnAI targetPawn = null;
    bool onKillCooldown = false;
    float killTimer = 0f;
    [Header("Killer Initial Delay")] 
    public float minStartDelay = 90f; // 1m30s
    public float maxStartDelay = 150f; // 2m30s
    /// <summary>
    /// Overwritten in Awake for killers, so isKiller must be set before Awake (inspector or prefab)
    /// for the random delay to apply.
    /// </summary>
    float startHuntDelay = 90f;
    float startHuntTimer = 0f;
    bool huntingEnabled = false;
    Vector2 roomTargetPosition;
    Vector2? detourTarget;
    public PawnNeeds needs;
    public bool hasBeenInvestigated = false;
    Camera mainCamera;

    public PawnState CurrentState;
    public PawnIntent CurrentIntent;

    void Awake()
    {
        mainCamera = Camera.main;
        needs = GetComponent<PawnNeeds>();
        if (NameManager.Instance != null)
        {
            gameObject.name = NameManager.Instance.GetRandomName();
        }
        else
        {
            // try to create a NameManager instance so names work even if none was placed in the scene
            new GameObject("NameManager").AddComponent<NameManager>();
            if (NameManager.Instance != null)
            {
                gameObject.name = NameManager.Instance.GetRandomName();
            }
        }
        // Ensure a default obstacle layer is set (defaults to Wall layer if not assigned in inspector)
        if (obstacleLayer == 0)
        {
            obstacleLayer = LayerMask.GetMask("Wall");
        }
        // try to autoload prefab if not set
        if (bloodSplatterPrefab == null)
        {
            var loaded = Resources.Load<GameObject>("BloodSplatter");
            if (loaded != null)
            {
                bloodSplatterPrefab = loaded;
            }
        }
        // set initial delay for killer
        if (isKiller)
        {
            huntingEnabled = false;
            startHuntTimer = 0f;
            // For example with the defaults, the killer starts hunting somewhere between 90 and
            // 150 seconds into its life.
            startHuntDelay = Random.Range(minStartDelay, maxStartDelay);
        }
    }
    void OnEnable()
    {
        if (PawnManager.Instance != null)
            PawnManager.Instance.RegisterPawn(this);
    }

    void OnDisable()
    {
        if (PawnManager.Instance != null)
            PawnManager.Instance.UnregisterPawn(this);
    }

    void Update()
    {
        // Handle mouse click investigation (must be in Update, not FixedUpdate)
        if (Input.GetMouseButtonDown(0))
        {
            HandleClickInvestigation();
        }

        // start-of-game delay for killer
        if (isKiller && !huntingEnabled)
        {
            startHuntTimer += Time.deltaTime;
            if (startHuntTimer >= startHuntDelay)
            {
                huntingEnabled = true;
            }
        }

        // normal AI while not hunting
        if (!IsHunting())
        {
            decisionTimer += Time.deltaTime;
            if (decisionTimer >= DECISION_RATE && CurrentState != PawnState.UsingRoom)
            {
                decisionTimer = 0f;
                DecideNextIntent();
            }
        }

        // killer behaviour (higher priority)
        if (isKiller && huntingEnabled && !onKillCooldown)
        {
            HuntTarget();
        }

        // Runs after HuntTarget so a killer moves toward the freshly updated target position in
        // the same frame.
        MoveTowardsTarget();

        // if a killer is on cool-down, count time and then resume hunting
        if (isKiller && onKillCooldown)
        {
            killTimer += Time.deltaTime;
            // A new random threshold is drawn every frame, so the cooldown ends as soon as one
            // draw falls at or below the elapsed time; with 120..240 it ends near 120 seconds, not
            // at a fixed value.
            float currentCooldown = Random.Range(minHuntCooldown, maxHuntCooldown);
            if (killTimer >= currentCooldown)
            {
                onKillCooldown = false;
                killTimer = 0f;
            }
            // keep doing need tasks while idle
            if (CurrentState == PawnState.Idle)
            {
                DecideNextIntent();
            }
            return;
        }
    }

    /// <summary>
    /// Chooses the lowest of the four needs and heads to a matching room; all needs above 80 means
    /// Idle with no intent. Ties go to the earlier need in food, fun, social, toilet order.
    /// </summary>
    void DecideNextIntent()
    {
        if (needs == null) return;

        float[] needValues = {
        needs.food,
        needs.fun,
        needs.social,
        needs.toilet
    };

        float lowest = needValues[0];
        for (int i = 1; i < needValues.Length; i++)
            if (needValues[i] < lowest) lowest = needValues[i];

        // If all needs are high → idle
        if (lowest > 80f)
        {
            CurrentIntent = PawnIntent.None;
            CurrentState = PawnState.Idle;
            return;
        }

        // Pick lowest need
        int lowestIndex = 0;
        for (int i = 1; i < needValues.Length; i++)
            if (needValues[i] < needValues[lowestIndex]) lowestIndex = i;

        // Index order must match the needValues array above.
        switch (lowestIndex)
        {
            case 0: CurrentIntent = PawnIntent.Eat; break;
            case 1: CurrentIntent = PawnIntent.HaveFun; break;
            case 2: CurrentIntent = PawnIntent.Socialize; break;
            case 3: CurrentIntent = PawnIntent.UseToilet; break;
        }

        PickRoomTarget();
        CurrentState = PawnState.Moving;
    }

    /// <summary>
    /// Aims at a random point inside the room collider bounds, inset by 0.1 on each side; with no
    /// room the pawn targets where it already stands.
    /// </summary>
    void PickRoomTarget()
    {
        Room room = GetTargetRoom();
        if (room == null)
        {
            // If no room, stay put
            roomTargetPosition = transform.position;
            return;
        }

        Collider2D col = room.GetComponent<Collider2D>();
        if (col != null)
        {
            Bounds b = col.bounds;
            // Shrink the target area slightly so we don't aim for edges of tiles
            float shrink = 0.1f;
            roomTargetPosition = new Vector2(
                Random.Range(b.min.x + shrink, b.max.x - shrink),
                Random.Range(b.min.y + shrink, b.max.y - shrink)
            );
        }
        else
        {
            // Fallback if no collider
            roomTargetPosition = room.transform.position;
        }
    }

    /// <summary>
    /// Returns a random room of the type matching the current intent, or null for None, no
    /// RoomManager or no room of that type. Repeated calls can return different rooms of the same
    /// type.
    /// </summary>
    Room GetTargetRoom()
    {
        RoomType type;
        switch (CurrentIntent)
        {
            case PawnIntent.Eat: type = RoomType.Food; break;
            case PawnIntent.HaveFun: type = RoomType.Fun; break;
            case PawnIntent.Socialize: type = RoomType.Social; break;
            case PawnIntent.UseToilet: type = RoomType.Bathroom; break;
            default: return null;
        }

        if (RoomManager.Instance == null) return null;

        var list = new List<Room>();
        foreach (Room r in RoomManager.Instance.Rooms)
            if (r != null && r.roomType == type)
                list.Add(r);

        return list.Count > 0 ? list[Random.Range(0, list.Count)] : null;
    }

    bool IsHunting()
    {
        return isKiller && huntingEnabled && targetPawn != null;
    }

    /// <summary>
    /// Every frame re-rolls the retarget threshold, so switching victims happens close to
    /// minHuntCooldown after the last pick.
    /// </summary>
    void HuntTarget()
    {
        huntTimer += Time.deltaTime;

        // always look for a random target every minHuntCooldown..max
        if (targetPawn == null || huntTimer >= Random.Range(minHuntCooldown, maxHuntCooldown))
        {
            if (PawnManager.Instance == null)
            {
                return;
            }

            var victims = new List<PawnAI>();
            foreach (PawnAI p in PawnManager.Instance.Pawns)
            {
                // Any other killer is excluded, so with several killers they never target each
                // other.
                if (p != this && !p.isKiller)
                    victims.Add(p);
            }

            if (victims.Count == 0) return;

            targetPawn = victims[Random.Range(0, victims.Count)];
            huntTimer = 0f;
        }

        if (targetPawn != null)
        {
            // move toward target location directly
            roomTargetPosition = targetPawn.transform.position;
            // A killer called away from a room gives it up.
            if (CurrentState == PawnState.UsingRoom)
                currentRoom.ClearCurrentUser(this);
            CurrentState = PawnState.Moving;

            if (Vector2.Distance(transform.position, targetPawn.transform.position) <= murderRange)
            {
                // record location for investigation
                string currentRoomName = GetCurrentRoomName();
                // Witness range here (10) is separate from PawnInvestigationData.detectionRadius
                // (5), which decides who a witness saw.
                float witnessRadius = 10f; // pawns within 10 units can witness

                // Record murder info to all living pawns AND make nearby ones flee
                if (PawnManager.Instance != null)
                {
                    foreach (PawnAI pawn in PawnManager.Instance.Pawns)
                    {
                        // Skip the killer and the victim
                        if (pawn == this || pawn == targetPawn)
                            continue;

                        var investigationData = pawn.GetComponent<PawnInvestigationData>();
                        if (investigationData != null)
                        {
                            // Every other registered pawn gets the record, not only those in
                            // range; the killer's position is used as the murder location.
                            investigationData.RecordMurderEvent(currentRoomName, pawn.CurrentIntent.ToString(), transform.position);
                        }

                        // Make pawns flee in panic if they're within witness radius
                        float distToPawn = Vector2.Distance(transform.position, pawn.transform.position);
                        if (distToPawn <= witnessRadius)
                        {
                            pawn.Flee();
                        }
                    }
                }

                // spawn blood splatter if prefab assigned
                if (bloodSplatterPrefab != null)
                {
                    Instantiate(bloodSplatterPrefab,
                                targetPawn.transform.position,
                                Quaternion.identity);
                }

                GameObject corpse = targetPawn.gameObject;
                // Removing the PawnAI runs OnDisable, unregistering the victim; the GameObject
                // stays in the scene as the corpse.
                Destroy(targetPawn);
                Destroy(corpse.GetComponent<PawnNeeds>());

                // Track kill for win condition
                GameOverManager.Instance?.IncrementKillCount();

                targetPawn = null;
                onKillCooldown = true;
                killTimer = 0f;
                // Clears the chase and immediately lets the killer pick a need-driven intent
                // again.
                ResumeNormalBehavior();
            }
        }
    }

    void ResumeNormalBehavior()
    {
        // resume doing random/social tasks after kill
        targetPawn = null;
        CurrentIntent = PawnIntent.None;
        CurrentState = PawnState.Idle;
        currentSpeed = 0f; // Reset speed on state change
        roomTimer = 0f;
        detourTarget = null;
        // cooldown is handled elsewhere
        DecideNextIntent();
    }

    /// <summary>
    /// Steps toward the detour if one is set, else the room target; a CircleCast ahead detects
    /// walls and picks the first free slide-around point as a detour.
    /// </summary>
    void MoveTowardsTarget()
    {
        // Don't move pawn if not in Moving state
        if (CurrentState != PawnState.Moving) return;

        Vector2 currentPos = transform.position;
        Vector2 targetPos = detourTarget ?? roomTargetPosition;
        Vector2 direction = (targetPos - currentPos).normalized;

        // Gradually accelerate to move speed
        currentSpeed = Mathf.Lerp(currentSpeed, moveSpeed, acceleration * Time.deltaTime);

        // Add slight random deviation for more natural movement (not straight lines)
        if (pathRandomness > 0)
        {
            Vector2 perpendicular = new Vector2(-direction.y, direction.x);
            float randomOffset = Random.Range(-pathRandomness, pathRandomness);
            direction = (direction + perpendicular * randomOffset).normalized;
        }

        float moveStep = currentSpeed * Time.deltaTime;

        // Use CircleCast for wall collision detection
        // This accounts for the pawn's body size, not just a point ray
        RaycastHit2D hit = Physics2D.CircleCast(
            currentPos,
            obstacleRadius,
            direction,
            obstacleCheckDistance,
            obstacleLayer
        );

        if (hit.collider != null)
        {
            // Tangent-based steering: pick a direction along the wall to slide
            Vector2 n = hit.normal;
            Vector2 tangent = new Vector2(-n.y, n.x); // perpendicular to normal

            // Choose the tangent that's closest to our desired direction
            if (Vector2.Dot(tangent, direction) < 0)
                tangent = -tangent;

            float slideDistance = obstacleCheckDistance + obstacleRadius + wallBuffer;

            // Candidate sliding-around positions (farther along tangent and slightly outward)
            float extraOutMain = obstacleRadius + wallBuffer + 0.3f;
            float extraOutMinor = obstacleRadius + wallBuffer + 0.5f;
            Vector2[] candidates = {
            hit.point + tangent * slideDistance + n * extraOutMain,
            hit.point - tangent * slideDistance + n * extraOutMain,
            hit.point + tangent * (slideDistance * 0.6f) + n * extraOutMinor,
            hit.point - tangent * (slideDistance * 0.6f) + n * extraOutMinor,
            currentPos + tangent * (obstacleRadius + wallBuffer + 0.5f),
            currentPos - tangent * (obstacleRadius + wallBuffer + 0.5f),
            currentPos + n * (obstacleRadius + wallBuffer)
        };

            Vector2? chosen = null;
            foreach (var c in candidates)
            {
                // The first candidate whose circle is clear wins, so the list order sets
                // preference: far slides, nearer slides, then sidesteps from the pawn itself.
                if (Physics2D.OverlapCircle(c, obstacleRadius, obstacleLayer) == null)
                {
                    chosen = c;
                    break;
                }
            }

            if (!chosen.HasValue)
            {
                // fallback: backtrack a little
                chosen = currentPos - direction * (obstacleRadius + 0.6f);
            }

            // Set detour target and recompute direction
            detourTarget = chosen;
            direction = (detourTarget.Value - currentPos).normalized;
        }

        transform.position += (Vector3)(direction * moveStep);

        // If we've reached the detour/waypoint, clear it so we return to the true target
        if (detourTarget.HasValue && Vector2.Distance(transform.position, detourTarget.Value) <= stoppingDistance)
        {
            detourTarget = null;
        }

        // Enter room if it's free AND we're actually inside the collider bounds
        // Skip UsingRoom for killers who are hunting targets
        if (!isKiller || !IsHunting())
        {
            if (CurrentIntent != PawnIntent.None)
            {
                Room room = GetTargetRoom();
                // CanUseRoom gates occupancy; the pawn only claims the room once inside its
                // bounds.
                if (room != null && room.CanUseRoom(this))
                {
                    Collider2D col = room.GetComponent<Collider2D>();
                    if (col != null)
                    {
                        // Must be actually INSIDE the room collider bounds, not just near it
                        if (col.bounds.Contains(transform.position))
                        {
                            // Snap to interior of the collider (small margin)
                            Vector2 p = transform.position;
                            transform.position = new Vector2(
                                Mathf.Clamp(p.x, col.bounds.min.x + 0.01f, col.bounds.max.x - 0.01f),
                                Mathf.Clamp(p.y, col.bounds.min.y + 0.01f, col.bounds.max.y - 0.01f)
                            );

                            // Only set UsingRoom if not already there
                            if (CurrentState != PawnState.UsingRoom)
                            {
                                CurrentState = PawnState.UsingRoom;
                                currentRoom = room;
                                room.SetCurrentUser(this);
                            }

                            detourTarget = null;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Needs refill on the physics tick, so the rate uses fixedDeltaTime.
    /// </summary>
    void FixedUpdate()
    {
        // Only refill needs when actually in the room
        if (CurrentState == PawnState.UsingRoom)
        {
            // if pawn is a killer and hunting, don't restore needs
            if (!isKiller || !IsHunting())
            {
                RefillNeed();
            }
        }
    }

    /// <summary>
    /// Only the first call logs; later calls do nothing until hasBeenInvestigated is reset.
    /// </summary>
    public void RevealClue()
    {
        if (hasBeenInvestigated)
            return;

        hasBeenInvestigated = true;

        if (isKiller)
            Debug.Log($"{name} seems nervous... something is off.");
        else
            Debug.Log($"{name} seems normal and relaxed.");
    }

    /// <summary>
    /// Sends the pawn 3 units in a random direction; intent is kept, so it may still enter its
    /// target room on the way.
    /// </summary>
    public void Flee()
    {
        Debug.Log($"{name} is fleeing in panic!");
        // make pawn run away from killer
        CurrentState = PawnState.Moving;
        // set a random escape target away from current location
        Vector2 offset = Random.insideUnitCircle.normalized * 3f;
        roomTargetPosition = (Vector2)transform.position + offset;
        roomTimer = 0f;
        detourTarget = null;
        // The flight gets a whole decision period before the pawn decides again.
        decisionTimer = 0f;
    }

    void RefillNeed()
    {
        if (currentRoom == null) return;

        Collider2D col = currentRoom.GetComponent<Collider2D>();
        if (col != null && !col.bounds.Contains(transform.position))
            return;

        // Refill rate
        float refillRate = 20f * Time.fixedDeltaTime;

        switch (CurrentIntent)
        {
            case PawnIntent.Eat: needs.food += refillRate; break;
            case PawnIntent.HaveFun: needs.fun += refillRate; break;
            case PawnIntent.Socialize: needs.social += refillRate; break;
            case PawnIntent.UseToilet: needs.toilet += refillRate; break;
        }

        bool isFull =
            (CurrentIntent == PawnIntent.Eat && needs.food >= 95f) ||
            (CurrentIntent == PawnIntent.HaveFun && needs.fun >= 95f) ||
            (CurrentIntent == PawnIntent.Socialize && needs.social >= 95f) ||
            (CurrentIntent == PawnIntent.UseToilet && needs.toilet >= 95f);

        if (isFull)
        {
            roomTimer += Time.fixedDeltaTime;
            if (roomTimer >= ROOM_DELAY)
            {
                // Clear room usage
                currentRoom.ClearCurrentUser(this);
                CurrentState = PawnState.Idle;
                CurrentIntent = PawnIntent.None;
                roomTimer = 0f;
            }
        }
        else
        {
            // Resetting means the one-second stay counts only while the need remains at 95 or
            // above.
            roomTimer = 0f;
        }
    }

    /// <summary>
    /// Returns the room type of the first room containing this pawn, or "Unknown" when none does.
    /// </summary>
    string GetCurrentRoomName()
    {
        if (RoomManager.Instance == null) return "Unknown";
        foreach (Room r in RoomManager.Instance.Rooms)
        {
            Collider2D col = r.RoomCollider;
            if (col != null && col.bounds.Contains(transform.position))
                return r.roomType.ToString();
        }
        return "Unknown";
    }

    void HandleClickInvestigation()
    {
        // must be click on this pawn; use raycast
        if (mainCamera == null)
        {
            mainCamera = Camera.main;
        }

        // A zero-length ray picks the collider under the cursor; every pawn casts on each click
        // and only the one hit reacts.
        RaycastHit2D hit = Physics2D.Raycast(mainCamera.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
        if (hit.collider != null && hit.collider.gameObject == gameObject)
        {
            if (InvestigationUI.Instance != null)
            {
                InvestigationUI.Instance.InvestigatePawn(this);
            }
            else
            {
                Debug.LogWarning("InvestigationUI not found in scene!");
            }
        }
    }
}
