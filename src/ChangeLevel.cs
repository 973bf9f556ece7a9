using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

//Controla os efeitos de transição de camadas do jogo.
public class ChangeLevel : MonoBehaviour
{
    public GameObject dungeonDoor;
    public GameObject dungeonDoorFade;
    public bool levelTransition;
    public AudioClip soundDoorClose;

    /* "upAnimation" e " downAnimation":  Start Camera para mudança de camada e levelTransition toca animação
    e "fadeTime": Efeito de transição */
    private Animator[] dustAnimator;
    private GameObject player;
    private Image fadeImage;
    public float fadeTime;
    private bool upAnimation;
    private bool downAnimation;
    private Animator animator;


    void Awake()
    {
        // The door stays non-colliding until other code enables it, so the player cannot trigger a
        // transition early.
        SetBoxCollider(false);
        dustAnimator = GameObject.Find("Dust").GetComponentsInChildren<Animator>(); //Projeta a poeira ao final de uma troca de camada.
        player = GameObject.Find("Player");
        animator = player.GetComponent<Animator>();
        fadeImage = GameObject.Find("fade_img").GetComponent<Image>();
        FadeIn();
    }

    public void SetBoxCollider(bool v)
    {
        gameObject.GetComponent<BoxCollider2D>().enabled = v;
    }

    //Se colidir com objeto tag Player então inicia as animações de troca de níveis.
    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag.Equals("Player"))
        {
            // The collider is switched off first, so further contacts during the transition cannot
            // start it again.
            SetBoxCollider(false);
            upAnimation = true;
            levelTransition = true;
            FadeOut();
            StartCoroutine(LevelTransition());
        }
    }

    //Se levelTransition é verdadeiro e upAnimation também, inicia transição para subir as escadarias, caso de downAnimation, inicia transição de descer.
    void Update()
    {
        if (levelTransition)
        {
            if (upAnimation)
            {
                // In PlayerStairs(1, -1), the 1 makes the animation face up and the -1 puts the
                // target 10 units above, so the player walks upward.
                PlayerStairs(1, -1);
            }
            else if (downAnimation)
            {
                PlayerStairs(-1, 1);
            }
        }
    }

    /* Espera até o acabar o fade de transição de camada, inicia o Wave no aleatório de inimigos,
     começa a animação de entrar em uma nova camada e finaliza. */
    IEnumerator LevelTransition()
    {
        // Waits until the screen is fully faded out before the wave spawns and the player is
        // moved, so neither can be seen.
        yield return new WaitForSeconds(fadeTime);
        FindObjectOfType<EnemyWave>().InstantiateWave();
        // Puts the player on the door's x, 0.25 below their current height.
        player.transform.position = new Vector2(transform.position.x, player.transform.position.y - 0.25f);
        FadeIn();
        upAnimation = false;
        // Switches to the downward walk while the fade-in plays.
        downAnimation = true;
        yield return new WaitForSeconds(fadeTime);
        // The collider is re-enabled here and then disabled again by SetBoxCollider(false) below,
        // so it ends the transition off.
        gameObject.GetComponent<BoxCollider2D>().enabled = true;
        levelTransition = false;
        downAnimation = false;
        CloseDungeonDoor();
        SetBoxCollider(false);
    }

    /* PlayerStairs:  Faz o player a subir até o próximo nível por exemplo, finaliza com CloseDungeonDoor que faz a fechadura da porta
     ficar aberta, espera que suba todas as escadas e depois troca a porta por uma igual mais trancada. */
    private void CloseDungeonDoor()
    {
        dungeonDoorFade.SetActive(false);
        dungeonDoor.SetActive(true);
        GetComponent<AudioSource>().PlayOneShot(soundDoorClose);

        for (int i = 0; i < dustAnimator.Length; ++i)
        {
            dustAnimator[i].SetTrigger("Dust");
        }
    }

    private void PlayerStairs(float facingY, int downward)
    {
        // Moves at 0.18 units per second toward a point 10 units away. The target is only a
        // direction; the move ends when the transition flags clear.
        player.transform.position = Vector2.MoveTowards(player.transform.position,
            new Vector2(player.transform.position.x, player.transform.position.y - 10 * downward),
            0.18f * Time.deltaTime);
        animator.SetBool("walking", true);
        animator.SetFloat("x", 0f);
        animator.SetFloat("y", facingY);
    }

    private void FadeIn()
    {
        fadeImage.CrossFadeAlpha(0f, fadeTime, false);
    }

    private void FadeOut()
    {
        fadeImage.CrossFadeAlpha(1f, fadeTime, false);
    }
}
