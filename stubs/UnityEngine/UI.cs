// Stand-in for the Unity engine: UI graphics, buttons and pointer events, in screen pixels.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A UI object's transform; its position is its bottom-left corner on the screen.</summary>
    public class RectTransform : Transform
    {
        public Rect rect;
        public Vector2 anchoredPosition;
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// Ignores the camera, rotation and scale, and always returns true. Unity projects the
        /// point through the camera onto the rect's plane, measures it from the pivot, and returns
        /// false when the point misses that plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }

    public class CanvasRenderer
    {
        float alpha = 1f;
        public void SetAlpha(float alpha) => this.alpha = alpha;
        public float GetAlpha() => alpha;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        [NonSerialized] public CanvasRenderer canvasRenderer = new CanvasRenderer();
        [NonSerialized] float fadeFrom, fadeTo, fadeTime, fadeLeft;
        [NonSerialized] bool fadeUnscaled;

        public RectTransform rectTransform => transform as RectTransform;

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fadeFrom = canvasRenderer.GetAlpha();
            fadeTo = alpha;
            fadeTime = fadeLeft = Math.Max(duration, 1e-6f);
            fadeUnscaled = ignoreTimeScale;
        }

        internal override void Tick(float dt, float unscaledDt)
        {
            if (fadeLeft <= 0) return;
            fadeLeft = Math.Max(0, fadeLeft - (fadeUnscaled ? unscaledDt : dt));
            canvasRenderer.SetAlpha(fadeTo + (fadeFrom - fadeTo) * fadeLeft / fadeTime);
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => listeners.ForEach(l => l());
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
        public Camera pressEventCamera;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}
