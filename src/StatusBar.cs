/*
 * Draws a bar by sliding its Image left by the empty fraction of its width, with an optional Text
 * under the same parent showing current/max.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatusBar : MonoBehaviour
{
    private int maxValue;
    private float currentValue;
    private Image image;
    private Text text;
    private float width;

    // Use this for initialization
    void Awake()
    {
        image = this.GetComponent<Image>();
        text = this.transform.parent.GetComponentInChildren<Text>();
        width = image.rectTransform.rect.width;
    }

    private void UpdateValue()
    {
        Vector2 position = image.rectTransform.anchoredPosition;
        // With width 200, max 100 and value 25: 25*2-200 = -150, and a full bar sits at 0.
        // SetMaxValue does not redraw, so call SetValue afterwards.
        position.x = (currentValue * (width / maxValue)) - width;
        image.rectTransform.anchoredPosition = position;

        if (text != null)
        {
            text.text = (int)currentValue + "/" + maxValue;
        }
    }

    public void SetMaxValue(int value)
    {
        this.maxValue = value;
    }

    public void SetValue(float value)
    {
        this.currentValue = value;
        UpdateValue();
    }
}
