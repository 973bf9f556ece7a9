using UnityEngine;

public class CameraFollow : MonoBehaviour
{   
    
    //Limites de posição da câmera.
    public float maxX = 7f;
    public float maxY = 8.5f;

    private GameObject target;


    //Inicia que Player esta em Target.
    void Start()
    {
        target = GameObject.Find("Player");
    }

    // Update is called once per frame
    void Update()
    {
        //Camera segue onde o Player está indo.
        transform.position = target.transform.position;

        Vector3 targetPosition = transform.position;

        // Each axis is clamped on its own to ±max. For example, a player at x = 9 gives 7 and at x
        // = -9 gives -7.
        if (Mathf.Abs(transform.position.x) > maxX)
        {
            targetPosition.x = maxX * Mathf.Sign(transform.position.x);
        }

        if (Mathf.Abs(transform.position.y) > maxY)
        {
            targetPosition.y = maxY * Mathf.Sign(transform.position.y);
        }

        // The camera sits at z = -10 so the 2D scene at z = 0 stays in front of it.
        targetPosition.z = -10;

        transform.position = targetPosition;
    }
    
}
