/*
 * Drops at most one item per call. The first roll is against enemyDropChance as a percent. Then
 * comes a weighted pick from items using running sums of itemWeights, and the spawned item is
 * registered with ItemManager.
 */
using UnityEngine;

public class LootTable : MonoBehaviour {
    [Range(0f, 100f)]
    public float enemyDropChance;
    public GameObject[] items;
    public int[] itemWeights;

    private ItemManager manager;

    void Start() {
        GameObject gameManager = GameObject.Find("GameManager");
        manager = gameManager.GetComponent<ItemManager>();
    }

    public bool DropLoot() {
        float rnd = Random.Range(0f, 100f);

        if (rnd > enemyDropChance) {
            return false;
        }

        int weightSum = 0;
        int[] weightRange = new int[itemWeights.Length];

        // Running sums: weights 3, 1, 6 give ranges 3, 4, 10, so a roll of 3.5 picks the second
        // item.
        for (int i = 0; i < itemWeights.Length; ++i) {
            weightSum += itemWeights[i];
            if (i > 0) {
                weightRange[i] = weightSum;
            } else {
                weightRange[i] = itemWeights[i];
            }
        }

        rnd = Random.Range(0f, weightSum);
        for (int i = 0; i < weightRange.Length; ++i) {
            if (rnd <= weightRange[i]) {
                GameObject lootItem = Instantiate(items[i], transform.position, Quaternion.identity);
                manager.Add(lootItem);
                return true;
            }
        }
        return false;
    }
}
