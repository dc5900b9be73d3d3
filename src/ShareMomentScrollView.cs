/*
 * Forwards the end of a drag on this object to a callback given through Init, and ignores the
 * start of a drag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class ShareMomentScrollView : MonoBehaviour, IBeginDragHandler, IEndDragHandler
{
    private Action m_endDragCallback;
    
    public void Init(Action endDragCallback)
    {
        m_endDragCallback = endDragCallback;
    }
    
    public void OnEndDrag(PointerEventData data)
    {
        // Init must run before any drag ends, because the callback is invoked with no null check.
        m_endDragCallback();
    }
    
    public void OnBeginDrag(PointerEventData data)
    {
    }
}
