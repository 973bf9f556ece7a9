/*
 * A homing projectile. Each frame, unless GameManager.timeStopped is set, it turns toward the
 * player and steps toward the player's current position at speed units per second. A Wall destroys
 * it; on the Player it sends TakeDamage with attackPower, then it is destroyed.
 */
using UnityEngine;

public class Missile : MonoBehaviour {
    public float speed;

    private int attackPower;
    private GameObject player;
    private GameManager gameManager;

	// Use this for initialization
	void Start ()
    {
        player = GameObject.Find("Player");
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }
	
	// Update is called once per frame
	void Update () {
        if (!gameManager.timeStopped)
        {
            Vector3 dir = player.transform.position - transform.position;
            // Atan2(y, x) measures from the +x axis, so a player straight above gives 90 degrees.
            float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);

            transform.position = Vector3.MoveTowards(transform.position, player.transform.position, speed * Time.deltaTime);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Wall"))
        {
            Destroy(gameObject);
        }
        else if (other.CompareTag("Player"))
        {
            other.SendMessage("TakeDamage", attackPower);
            Destroy(gameObject);
        }
    }

    public void SetAttackPower(int power)
    {
        attackPower = power;
    }
}
