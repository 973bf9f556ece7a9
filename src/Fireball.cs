/*
 * A straight-flying projectile. Start aims it at the player's position if no direction was set,
 * turns it to face that way and caches the GameManager. Each frame it moves unless
 * GameManager.timeStopped is set. A Wall destroys it; on the Player it sends TakeDamage with
 * attackPower and is destroyed.
 */
using UnityEngine;

public class Fireball : MonoBehaviour {
    public float speed;

    private Vector3 direction;
    private int attackPower;
    private GameManager gameManager;

	// Use this for initialization
	void Start () {
        GameObject player = GameObject.Find("Player");
        if(direction == Vector3.zero)
        {
            direction = player.transform.position - transform.position;
            direction = direction.normalized;
        }

        Vector2 directionTmp = transform.position - (transform.position + direction);
        // Worked check: direction (1,0) gives directionTmp (-1,0), an Atan2 of -90 degrees and an
        // angle of 0. Direction (0,1) gives -270, which is the same as 90.
        float angle = -90.0f - Mathf.Atan2(directionTmp.x, directionTmp.y) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0, 0, angle);

        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }
	
	// Update is called once per frame
	void Update () {
        if (!gameManager.timeStopped)
        {
            transform.position = Vector3.MoveTowards(transform.position, transform.position + direction, speed * Time.deltaTime);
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

    /// <summary>
    /// This method is private, so only this class or Unity's SendMessage can reach it. It must run
    /// before Start, or Start aims at the player instead.
    /// </summary>
    void SetDirection(Vector3 dir)
    {
        direction = dir;
    }

    public void SetAttackPower(int power)
    {
        attackPower = power;
    }
}
