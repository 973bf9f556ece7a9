/*
 * Moves the player from the touch pad in FixedUpdate and performs the dash. Movement runs only
 * when no level transition is under way and canMove is set. A dash locks the direction to the
 * dominant axis of the last facing stored in the animator, raises speed and makes the player
 * invincible. It also lets the player and enemy layers pass through each other for dashDuration,
 * then restores everything and ends the attack through PlayerAttack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    private const int PLAYER_LAYER = 8;
    private const int ENEMY_LAYER = 9;
    public float speed = 3.0f;
    public float dashSpeed = 9.0f;
    public float dashDuration = 0.3f;
    public TouchPad touchPad;

    private Vector3 movement;
    private Animator animator;
    private ChangeLevel changeLevel;
    private PlayerAttack playerAttack;
    private PlayerHealth playerHealth;
    private bool canMove;
    internal bool isDashing;
    private AudioSource aSource;
    public AudioClip soundAttack;

    // Use this for initialization
    void Start()
    {
        changeLevel = FindObjectOfType<ChangeLevel>();
        animator = GetComponent<Animator>();
        playerAttack = GetComponent<PlayerAttack>();
        playerHealth = GetComponent<PlayerHealth>();
        aSource = GetComponent<AudioSource>();
    }

    void FixedUpdate()
    {
        if (!changeLevel.levelTransition && canMove)
        {
            // While dashing, the locked dash direction is kept instead of the touch input.
            if (!isDashing)
            {
                movement = touchPad.GetDirection();
            }

            if (movement.x != 0 || movement.y != 0)
            {
                animator.SetBool("walking", true);
                animator.SetFloat("x", movement.x);
                animator.SetFloat("y", movement.y);
                // MoveTowards a point one movement vector away caps each step at speed *
                // deltaTime.
                transform.position = Vector3.MoveTowards(transform.position, transform.position + movement, speed * Time.deltaTime);
            }
            else
            {
                animator.SetBool("walking", false);
            }
        }
    }

    public void SetCanMove(bool v)
    {
        canMove = v;
    }

    public bool GetCanMove()
    {
        return canMove;
    }

    public void Dash()
    {
        if (!isDashing)
        {
            StartCoroutine(DashCoroutine());
        }

    }

    IEnumerator DashCoroutine()
    {

        aSource.PlayOneShot(soundAttack);
        float x = animator.GetFloat("x");
        float y = animator.GetFloat("y");

        // Snaps the facing to the dominant axis: x -0.7, y 0.3 gives (-1, 0). Ties go to the
        // vertical axis.
        if (Mathf.Abs(x) > Mathf.Abs(y))
        {
            x = Mathf.Sign(x);
            y = 0;
        }
        else
        {
            x = 0;
            y = Mathf.Sign(y);
        }

        if (x == 0 && y == 0)
        {
            movement.x = 0;
            movement.y = -1;
        }
        else
        {
            movement.x = x;
            movement.y = y;
        }
        // The pre-dash speed is saved here and put back when the dash ends.
        float normalSpeed = speed;
        isDashing = true;
        playerHealth.invincible = true;
        // Collisions between the player and enemy layers are ignored during the dash, so the
        // player passes through enemies.
        Physics2D.IgnoreLayerCollision(PLAYER_LAYER, ENEMY_LAYER);
        animator.SetBool("dashing", true);
        speed = dashSpeed;

        yield return new WaitForSeconds(dashDuration);

        speed = normalSpeed;
        animator.SetBool("dashing", false);
        Physics2D.IgnoreLayerCollision(PLAYER_LAYER, ENEMY_LAYER, false);
        // Invincibility from a hit still running outlasts the dash.
        playerHealth.invincible = playerHealth.hurtInvincible;
        isDashing = false;
        playerAttack.OnAttackFinnish();
    }
}
