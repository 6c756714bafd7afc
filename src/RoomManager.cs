/*
 * Collects every Room in the scene at Awake and returns the first room of a requested RoomType, or
 * null if there is none.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoomManager : MonoBehaviour
{
    public static RoomManager Instance;

    public List<Room> Rooms = new List<Room>();

    void Awake()
    {
        Instance = this;
        
        // Appends to whatever the list already holds from the inspector, and runs only once, in
        // Awake.
        Rooms.AddRange(FindObjectsByType<Room>(FindObjectsSortMode.None));
    }

    public Room GetRoom(RoomType type)
    {
        // Returns the first match in list order; FindObjectsSortMode.None gives no guaranteed
        // order for the rooms found.
        foreach (var r in Rooms)
            if (r.roomType == type)
                return r;

        return null;
    }
}
