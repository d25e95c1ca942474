using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Touch area that passes the event system's drag and release on to its listeners.
/// </summary>
public class UGUIEvent : MonoBehaviour, IDragHandler, IPointerUpHandler
{
    public Action<PointerEventData> onDrag;
    public Action<PointerEventData> onPointerUp;

    public void OnDrag(PointerEventData eventData)
    {
        if (onDrag != null) onDrag(eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (onPointerUp != null) onPointerUp(eventData);
    }
}
