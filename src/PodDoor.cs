/*
 * Plays a door opening at scene start while player movement is locked.
 */
using UnityEngine;

public class PodDoor : MonoBehaviour
{
    private bool openDoor;
    private PlayerMovement pMovement;

    private void Awake()
    {
        openDoor = false;
        pMovement = FindObjectOfType<PlayerMovement>();
    }

    private void Start()
    {
        pMovement.SetCanMove(false);
        StartCoroutine(OpenDoor());
    }

    void Update()
    {
        if (openDoor)
        {
            transform.position = Vector2.MoveTowards(transform.position, new Vector2(transform.position.x - 10, transform.position.y), 0.5f * Time.deltaTime);
        }
    }

    /// <summary>
    /// After 0.5 s the door scales to 1.02. After another 0.5 s it slides left at 0.5 units per
    /// second for 0.95 s, about 0.48 units, then stops and movement is unlocked.
    /// </summary>
    private System.Collections.IEnumerator OpenDoor()
    {
        yield return new WaitForSeconds(0.5f);
        transform.localScale = new Vector3(1.02f, 1.02f, 1.02f);
        yield return new WaitForSeconds(0.5f);
        openDoor = true;
        yield return new WaitForSeconds(0.95f);
        openDoor = false;
        pMovement.SetCanMove(true);
    }

}
