using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A Scrollbar that keeps the base behaviour and logs whether a pointer release still counts as a
/// click.
/// </summary>
public class TestScrollBar : Scrollbar
{
    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        Debug.Log(eventData.eligibleForClick);
    }
}
