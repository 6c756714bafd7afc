/*
 * Keeps a pool of 50 names so that names are handed out without repeats. Awake fills and shuffles
 * the list once, GetRandomName takes from the front, and ReturnName appends a name back to the
 * end. An empty pool is refilled and reshuffled from the full set, so names can repeat after the
 * pool is used up. The instance survives scene loads, so the pool carries over between rounds.
 */
using UnityEngine;
using System.Collections.Generic;

public class NameManager : MonoBehaviour
{
    public static NameManager Instance { get; private set; }
    
    private List<string> availableNames = new List<string>();
    
    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        // Keeps this object across scene loads; a copy in a reloaded scene is destroyed by the
        // check above.
        DontDestroyOnLoad(gameObject);
        InitializeNames();
    }
    
    private void InitializeNames()
    {
        availableNames.Clear();
        
        // Medieval masculine names
        availableNames.AddRange(new string[] 
        {
            "Aldric", "Berengar", "Cedric", "Godfrey", "Roland", 
            "Thaddeus", "Osric", "Wilfred", "Edmund", "Alaric",
            "Hugh", "Leofric", "Percival", "Anselm", "Baldwin",
            "Tristan", "Roderic", "Matthias", "Geoffrey", "Ulric",
            "Eadwin", "Gawain", "Odo", "Reinhold", "Stephan"
        });
        
        // Medieval feminine names
        availableNames.AddRange(new string[] 
        {
            "Aveline", "Isolde", "Matilda", "Eleanor", "Agnes",
            "Beatrice", "Rowena", "Clarice", "Sibylla", "Adelina",
            "Ysabel", "Margaret", "Heloise", "Emmeline", "Freya",
            "Brigid", "Cecily", "Gisela", "Lucinda", "Alix",
            "Philippa", "Maud", "Rosamund", "Theodora", "Elsbeth"
        });
        
        // Shuffle the list
        ShuffleList();
    }
    
    private void ShuffleList()
    {
        // Fisher-Yates shuffle: each position i swaps with a random index from 0 to i, since the
        // integer Random.Range excludes i + 1.
        for (int i = availableNames.Count - 1; i > 0; i--)
        {
            int randomIndex = Random.Range(0, i + 1);
            string temp = availableNames[i];
            availableNames[i] = availableNames[randomIndex];
            availableNames[randomIndex] = temp;
        }
    }
    
    public string GetRandomName()
    {
        if (availableNames.Count == 0)
        {
            Debug.LogWarning("No more names available! Reinitializing name pool.");
            // The refill clears the list first, so names still held by pawns can be handed out
            // again.
            InitializeNames();
        }
        
        // The list is already shuffled, so taking index 0 gives a random order without another
        // random draw.
        string name = availableNames[0];
        availableNames.RemoveAt(0);
        return name;
    }
    
    public void ReturnName(string name)
    {
        // Duplicates are ignored; a returned name goes to the end and is drawn after every name
        // still in the pool.
        if (!availableNames.Contains(name))
        {
            availableNames.Add(name);
        }
    }
}
