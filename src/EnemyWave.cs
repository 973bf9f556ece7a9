/*
 * Spawns and tracks the enemies for each floor. InstantiateWave clears leftover items, spawns a
 * random number of enemies at random free spots away from the player, labels the floor and
 * advances waveCount. RemoveEnemy takes enemies off the list. Once the list is empty, Update
 * enables the level-change collider, swaps dungeonDoor for dungeonDoorFade and shows a
 * congratulation dialog once per wave. Start must call InstantiateWave before the first Update
 * reads the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EnemyWave : MonoBehaviour
{
    private const int MIN_ENEMIES = 2;
    private const int MAX_ENEMIES = 5;
    public GameObject[] enemy;
    public GameObject dungeonDoor;
    public GameObject dungeonDoorFade;
    public float minX;
    public float maxX;
    public float minY;
    public float maxY;
    private Text txtWave;
    /// <summary>
    /// Set once the ChangeLevel collider has been enabled for the cleared wave, so FindObjectOfType
    /// runs once rather than every frame.
    /// </summary>
    private bool doorColliderFlag;
    private GameObject pod;

    /// <summary>
    /// Number of the next wave to spawn. It starts at 1 and rises after each spawn, so during play
    /// it is one ahead of the floor shown.
    /// </summary>
    private int waveCount = 1;
    private List<GameObject> enemies;
    private GameObject player;
    private bool showText;
    private ItemManager itemManager;

    void Start()
    {
        showText = true;
        doorColliderFlag = false;
        dungeonDoorFade.SetActive(false);
        player = GameObject.Find("Player");
        txtWave = GameObject.Find("txt_wave").GetComponent<Text>();
        pod = GameObject.Find("Pod");
        itemManager = GetComponent<ItemManager>();
        InstantiateWave();
    }

    private void Update()
    {
        // An empty list means the current wave is cleared. The door objects are toggled every
        // frame while it stays empty.
        if (enemies.Count == 0)
        {
            if (!doorColliderFlag)
            {
                FindObjectOfType<ChangeLevel>().SetBoxCollider(true);
                doorColliderFlag = true;
            }

            if (showText)
            {
                showText = false;
                if (PlayerPrefs.GetString("SystemLanguage").Equals("Portuguese"))
                {
                    FindObjectOfType<IntroText>().CallCoroutineDialog(new string[] { "Bom trabalho.", "Prossiga para o andar seguinte." });
                }
                else
                {
                    FindObjectOfType<IntroText>().CallCoroutineDialog(new string[] { "Good job.", "Proceed to the next floor." });
                }
            }

            dungeonDoor.SetActive(false);
            dungeonDoorFade.SetActive(true);
        }
    }

    public void InstantiateWave()
    {

        itemManager.DestroyAllItems();

        int enemyCount = 0;
        switch (waveCount)
        {
            case 1: enemyCount = MIN_ENEMIES;
                break;
            // Random.Range with int arguments excludes the upper bound, hence the +1: later waves
            // get 2 to 5 enemies, while the first wave always gets 2.
            default: enemyCount = Random.Range(MIN_ENEMIES, MAX_ENEMIES + 1);
                break;
        }
        
        enemies = new List<GameObject>();

        for (int i = 0; i < enemyCount; i++)
        {
            Vector3 position = GenerateEnemyPosition();
            GameObject e = Instantiate(enemy[Random.Range(0, enemy.Length)], position, Quaternion.identity);

            // SendMessage invokes SetLevel on the spawned enemy's components, passing the wave
            // number as its level.
            e.SendMessage("SetLevel", waveCount);
            enemies.Add(e);
        }

        // The pod is hidden from the second wave onward.
        if(pod.activeSelf && waveCount > 1)
        {
            pod.SetActive(false);
        }

        if (PlayerPrefs.GetString("SystemLanguage").Equals("Portuguese"))
        {
            txtWave.text = "Andar " + waveCount;
        }
        else
        {
            txtWave.text = "Floor " + waveCount;
        }
        // Saves the floor number just shown, before waveCount moves on to the next wave.
        PlayerPrefs.SetInt("Wave Count", waveCount);

        waveCount++;
        // Reset so Update enables the door collider and shows the dialog again when this new wave
        // is cleared.
        doorColliderFlag = false;
        showText = true;
    }

    /// <summary>
    /// Rejection sampling: draws points in the configured rectangle until one has no collider
    /// within radius 1 and lies at least 5 units from the player.
    /// </summary>
    private Vector3 GenerateEnemyPosition()
    {
        Vector3 position = Vector3.zero;

        position.x = Random.Range(minX, maxX);
        position.y = Random.Range(minY, maxY);

        // Distance between player and generated enemy position
        float distance = Vector3.Distance(position, player.transform.position);
        Collider2D c = Physics2D.OverlapCircle(position, 1);
        
        // If it collides with something the enemy will not be created on that position
        while ((c != null) || distance < 5)
        {
            position.x = Random.Range(minX, maxX);
            position.y = Random.Range(minY, maxY);
            c = Physics2D.OverlapCircle(position, 1);
            distance = Vector3.Distance(position, player.transform.position);
        }

        return position;
    }

    /// <summary>
    /// List.Remove leaves the list unchanged if the object is not in it.
    /// </summary>
    public void RemoveEnemy(GameObject deadEnemy)
    {
        enemies.Remove(deadEnemy);
    }

    public void PutEnemiesToSleep()
    {
        // Sends Sleep to every enemy still listed. PlayerHealth.Die calls this when the player
        // dies.
        for (int i = 0; i < enemies.Count; i++)
        {
            enemies[i].SendMessage("Sleep");
        }
    }
}
