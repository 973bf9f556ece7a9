/*
 * Bobs the object vertically: it moves at 0.1 units per second and reverses direction each second.
 */
using UnityEngine;

public class ItemTransition : MonoBehaviour
{
    private int direction = 1;
    private float timer;
    private float timeBeforeChange = 1;
    void Update()
    {
        timer += Time.deltaTime;

        if (timer >= timeBeforeChange)
        {
            timer = 0;
            direction *= -1;
        }

        transform.Translate(new Vector2(0, direction) * Time.deltaTime * 0.1f);
    }
}
