/*
 * Lets a child element inside a ScrollRect take clicks and still scroll the list. Drag, scroll and
 * potential-drag events are passed on to the ScrollRect given by SetData. A click is passed on
 * only if the pointer stayed within 10 pixels of where it went down. OnPointerDown records the
 * pointer id and position, OnDrag resets the id once the pointer has moved that far, and
 * OnPointerClick checks the id.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class ScrollChildEvent : EventTrigger
{
    ScrollRect m_mainScroll;
    Vector2 m_pos;
    int m_pointerId = INIT_POINTER_ID;

    /// <summary>
    /// Marks that no click is pending. The id stays at this value until the next pointer down
    /// records a new one.
    /// </summary>
    const int INIT_POINTER_ID = -2;

    public void SetData(ScrollRect scroll)
    {
        m_mainScroll = scroll;
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown( eventData );
        m_pointerId = eventData.pointerId;
        m_pos = eventData.position;
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        if(m_mainScroll != null)
        {
            m_mainScroll.OnBeginDrag(eventData);
        }
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        if(m_pointerId != INIT_POINTER_ID)
        {
            base.OnPointerClick(eventData);
        }
    }

    public override void OnDrag(PointerEventData eventData)
    {
        if(m_mainScroll != null)
        {
            m_mainScroll.OnDrag(eventData);
        }

        if(m_pointerId >= -1)
        {
            Vector2 pos = eventData.position;
            pos.x -= m_pos.x;
            pos.y -= m_pos.y;
            // Uses the squared distance, so no square root is needed. A move of 6 px by 8 px gives
            // 36 + 64 = 100 and cancels the click.
            if(pos.x * pos.x + pos.y * pos.y >= 100)
            {
                // クリック以外
                m_pointerId = INIT_POINTER_ID;
            }
        }
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        if(m_mainScroll != null)
        {
            m_mainScroll.OnEndDrag(eventData);
        }
    }

    public override void OnScroll(PointerEventData eventData)
    {
        if(m_mainScroll != null)
        {
            m_mainScroll.OnScroll(eventData);
        }
    }

    public override void OnInitializePotentialDrag(PointerEventData eventData)
    {
        if(m_mainScroll != null)
        {
            m_mainScroll.OnInitializePotentialDrag(eventData);
        }
    }
}
