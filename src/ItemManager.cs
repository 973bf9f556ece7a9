/*
 * Keeps a list of spawned objects so they can all be destroyed at once. EnemyWave calls
 * DestroyAllItems at the start of each wave.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemManager : MonoBehaviour
{
    private List<GameObject> items;

    private void Awake()
    {
        items = new List<GameObject>();
    }
    public void Add(GameObject item)
    {
        items.Add(item);
    }

    public void DestroyAllItems()
    {
        for (int i = 0; i < items.Count; i++)
        {
            Destroy(items[i]);
        }

        items.Clear();
    }
}
