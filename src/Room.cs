using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tracks the pawns inside its trigger collider. A private room admits one user at a time.
/// </summary>
public class Room : MonoBehaviour
{
    public RoomType roomType;
    public List<PawnAI> Occupants = new List<PawnAI>();

    // Свойства для приватности
    public bool IsPrivate;
    public Collider2D RoomCollider { get; private set; }

    // Кто сейчас использует комнату
    private PawnAI currentUser;

    void Awake()
    {
        RoomCollider = GetComponent<Collider2D>();
    }

    /// <summary>
    /// Only answers the question and does not claim the room. Callers must call SetCurrentUser
    /// themselves.
    /// </summary>
    public bool CanUseRoom(PawnAI pawn)
    {
        // Если комната не приватная
        if (!IsPrivate)
            return true;

        // Если приватная, но никого нет
        if (currentUser == null)
            return true;

        // Если занята тем же пешкой
        return currentUser == pawn;
    }

    public void SetCurrentUser(PawnAI pawn)
    {
        currentUser = pawn;
    }

    /// <summary>
    /// Only the current user can release the room, so a call for another pawn leaves the claim in
    /// place.
    /// </summary>
    public void ClearCurrentUser(PawnAI pawn)
    {
        if (currentUser == pawn)
            currentUser = null;
    }

    // Триггеры добавляют/удаляют пешек
    void OnTriggerEnter2D(Collider2D other)
    {
        var pawn = other.GetComponent<PawnAI>();
        // The Contains guard keeps one entry per pawn even if the enter event fires more than
        // once.
        if (pawn != null && !Occupants.Contains(pawn))
            Occupants.Add(pawn);
    }

    void OnTriggerExit2D(Collider2D other)
    {
        var pawn = other.GetComponent<PawnAI>();
        if (pawn != null)
        {
            Occupants.Remove(pawn);
            ClearCurrentUser(pawn); // освобождаем комнату, если пешка вышла
        }
    }
}
