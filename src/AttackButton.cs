/*
 * A touch button whose press is read once: pointer down sets a flag, and IsPressed reports it and
 * clears it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class AttackButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private bool pressed = false;

    public void OnPointerDown(PointerEventData data)
    {
        pressed = true;
    }

    public void OnPointerUp(PointerEventData data)
    {
        pressed = false;
    }

    /// <summary>
    /// This read consumes the flag, so a held press yields a single true.
    /// </summary>
    public bool IsPressed()
    {
        if (pressed)
        {
            pressed = false;
            return true;
        }
        return false;
    }
}
