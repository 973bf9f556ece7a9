/*
 * A virtual stick. Pointer down and drag turn the touch point into a direction within the unit
 * circle, and release resets it to zero. GetDirection prefers the keyboard axes whenever either is
 * non-zero.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TouchPad : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler {
    private Image image;
    private Vector2 direction;

	// Use this for initialization
	void Start () {
        image = GetComponent<Image>();
        direction = Vector2.zero;
	}

    public void OnPointerDown(PointerEventData data)
    {
        OnDrag(data);
    }

    public void OnDrag(PointerEventData data)
    {
        Vector2 pos = Vector2.zero;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(image.rectTransform, data.position, data.pressEventCamera, out pos))
        {
            // This maps the local point to -1..1 when the rect's pivot is at its lower-left: width
            // 200 and x 150 give 0.5. Points outside the circle, such as (1,1), are normalized to
            // about (0.707, 0.707).
            pos.x = pos.x / image.rectTransform.rect.width * 2f - 1f;
            pos.y = pos.y / image.rectTransform.rect.height * 2f - 1f;
            pos = (pos.magnitude > 1.0f) ? pos.normalized : pos;

            direction = pos;
        }
    }

    public void OnPointerUp(PointerEventData data)
    {
        direction = Vector2.zero;
    }

    public Vector2 GetDirection()
    {
        float x = Input.GetAxisRaw("Horizontal");
        float y = Input.GetAxisRaw("Vertical");

        Vector2 keydir = new Vector2(x, y);

        if(keydir != Vector2.zero)
        {
            return keydir.normalized;
        }

        return direction;
    }

}
