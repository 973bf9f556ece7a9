/*
 * Keeps an arrow on the camera's edge pointing toward this object while it is off screen. Start
 * clones the arrow prefab as a hidden child and computes the orthographic view height and width.
 * Each Update, unless visible, the code intersects the camera-to-object line with the view edges
 * and places and rotates the arrow there.
 */
using UnityEngine;

public class OffScreenIndicator : MonoBehaviour {

    public GameObject arrow;

    private Camera cam;
    private float h;
    private float w;
    private bool visible;

    void Start() {
        arrow = Instantiate(arrow, Vector2.zero, Quaternion.identity);
        arrow.transform.SetParent(transform);
        arrow.SetActive(false);

        cam = Camera.main;
        h = 2f * cam.orthographicSize;
        w = h * cam.aspect;

    }

    void Update() {
        if (visible) {
            arrow.SetActive(false);
            return;
        }

        Vector2 camPos = cam.transform.position;
        Vector2 enemyPos = transform.position;

        float enemyCamDistY = enemyPos.y - camPos.y;
        float enemyCamDistX = enemyPos.x - camPos.x;
        float m = enemyCamDistY / enemyCamDistX;

        Vector2 edgeIntersectY = Vector2.zero;

        if (enemyPos.x > camPos.x) {
            edgeIntersectY.x = camPos.x + w / 2f;
        } else {
            edgeIntersectY.x = camPos.x - w / 2f;
        }
        edgeIntersectY.y = m * (edgeIntersectY.x - enemyPos.x) + enemyPos.y;

        Vector2 edgeIntersectX = Vector2.zero;
        if (enemyPos.y > camPos.y) {
            edgeIntersectX.y = camPos.y + h / 2f;
        } else {
            edgeIntersectX.y = camPos.y - h / 2f;
        }
        edgeIntersectX.x = (edgeIntersectX.y - enemyPos.y) / m + enemyPos.x;

        // The side-edge point is used when it lies within the view's vertical span. Example:
        // camera at origin, h 10, w 16, object at (20,5) gives m 0.25 and side point (8,2), which
        // is inside.
        if (edgeIntersectY.y > (camPos.y - h/2f) && edgeIntersectY.y < (camPos.y + h/2f)) {
            arrow.transform.position = edgeIntersectY;
        } else {
            arrow.transform.position = edgeIntersectX;
        }

        Vector2 arrowDirection = enemyPos - camPos;
        // Atan2(x, y) measures clockwise from up, and 360 minus that gives Unity's
        // counter-clockwise z angle. A target straight right gives 90, so the rotation is 270.
        float arrowRot = (360 - Mathf.Atan2(arrowDirection.x, arrowDirection.y) * Mathf.Rad2Deg);
        arrow.transform.rotation = Quaternion.Euler(0f, 0f, arrowRot);

        arrow.SetActive(true);
    }

    public void OnBecameVisible() {
        visible = true;
    }

    public void OnBecameInvisible() {
        visible = false;
    }
}
