/*
 * Forwards pointer-down events from the EventSystem to the ColorBar that registered through
 * SetItemObject, and drops any events that arrive before registration.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ColorBarEvent : EventTrigger
{
    ColorBar m_object;

    public void SetItemObject(ColorBar obj)
    {
        m_object = obj;
    }

    /// <summary>
    /// 押した時
    /// </summary>
    /// <param name="data"></param>
    public override void OnPointerDown(PointerEventData data)
    {
        if (m_object != null)
        {
            m_object.OnPointerDown(data);
        }
    }
}
