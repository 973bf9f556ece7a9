/*
 * Chases the player along paths from the Pathfinding Seeker once awake is set. Every half second a
 * new path is requested from the current position. OnPathComplete swaps it in and resets the
 * waypoint index, and Update steps toward the current waypoint. FixedUpdate sets blockedLOS, which
 * keeps the enemy walking even inside attack range when a wall is in the way. Movement pauses
 * while the attack component reports an attack.
 */
using System.Collections;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

public class EnemyMovement : MonoBehaviour {

    public float speed;

    internal bool awake;

    private GameObject player;
    private Animator animator;
    private EnemyAttack enemyAttack;
    private AttackRange attackRange;
    private GameManager gameManager;
    private Seeker seeker;
    private Path path;
    private int currentWaypoint;
    internal bool blockedLOS;
    private Vector2 movement = Vector2.zero;
    private BoxCollider2D boxCollider;

    void Start() {
        player = GameObject.Find("Player");
        animator = GetComponent<Animator>();
        attackRange = GetComponentInChildren<AttackRange>();
        seeker = GetComponent<Seeker>();
        seeker.StartPath(transform.position, player.transform.position, OnPathComplete);
        StartCoroutine(UpdatePath());
        boxCollider = GetComponent<BoxCollider2D>();
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
        enemyAttack = GetComponent<EnemyAttack>();
    }

    /// <summary>
    /// Each pass starts a fresh copy of this coroutine after 0.5 s, so the loop never ends.
    /// Requests are only sent while awake.
    /// </summary>
    IEnumerator UpdatePath() {
        if (awake) {
            seeker.StartPath(transform.position, player.transform.position, OnPathComplete);
        }

        yield return new WaitForSeconds(0.5f);

        StartCoroutine(UpdatePath());
    }

    public void OnPathComplete(Path p) {
        if (!p.error) {
            path = p;
            currentWaypoint = 0;
        } else {
            Debug.LogError(p.error);
        }
    }

    void FixedUpdate() {
        Vector2 losDirection = (player.transform.position - boxCollider.bounds.center).normalized;
        // Only the first Obstacle-layer hit counts, and only if it is tagged Wall. Walls more than
        // 3 units away never block the line of sight.
        RaycastHit2D hit = Physics2D.CircleCast(boxCollider.bounds.center, 0.25f, losDirection, 3f, LayerMask.GetMask("Obstacle"));
        if (hit.collider != null && hit.collider.tag == "Wall") {
            blockedLOS = true;
        } else {
            blockedLOS = false;
        }
    }

    void Update() {
        if (awake && !gameManager.timeStopped && !enemyAttack.IsAttacking()) {
            if (!attackRange.playerInRange || blockedLOS) {
                if (path == null) {
                    Debug.LogError("path == null");
                    return;
                }

                // Past the last waypoint the enemy stands still until the next path arrives.
                if (currentWaypoint == path.vectorPath.Count) {
                    return;
                }

                movement = (path.vectorPath[currentWaypoint] - transform.position).normalized;

                animator.SetBool("walking", true);

                if (movement != Vector2.zero) {
                    animator.SetFloat("x", movement.x);
                    animator.SetFloat("y", movement.y);
                }


                transform.position = Vector3.MoveTowards(transform.position,
                    path.vectorPath[currentWaypoint],
                    speed * Time.deltaTime);


                // An exact zero is reached because MoveTowards lands on the target once the step
                // covers the remaining distance.
                if (Vector3.Distance(transform.position, path.vectorPath[currentWaypoint]) == 0f) {
                    currentWaypoint++;
                }
            } else {
                animator.SetBool("walking", false);
                FacePlayer();
            }
        } else if (gameManager.timeStopped) {
            // While time stays stopped, a WaitForTime coroutine is started every frame. Each
            // freezes the animator and restores speed 1 when time resumes.
            StartCoroutine(WaitForTime());
        }
    }

    IEnumerator WaitForTime() {
        animator.speed = 0f;
        while (gameManager.timeStopped) {
            yield return null;
        }
        animator.speed = 1f;
    }

    void FacePlayer() {
        float xDif = transform.position.x - player.transform.position.x;
        float yDif = transform.position.y - player.transform.position.y;

        // Faces along the larger axis. With the enemy at (2,0) and the player at (0,1), xDif is 2,
        // so x becomes -1 and the enemy faces left. Equal differences leave the facing unchanged.
        if (Mathf.Abs(xDif) > Mathf.Abs(yDif)) {
            animator.SetFloat("x", -1f * Mathf.Sign(xDif));
            animator.SetFloat("y", 0f);
        } else if (Mathf.Abs(xDif) < Mathf.Abs(yDif)) {
            animator.SetFloat("x", 0f);
            animator.SetFloat("y", -1f * Mathf.Sign(yDif));
        }
    }


    void Sleep() {
        awake = false;
        animator.SetBool("walking", false);
    }
}
