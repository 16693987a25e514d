/*
 * Forwards pointer-down events from this trigger to the ItemObject set on it, and ignores them
 * until one is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// イベントトリガー
/// </summary>
public class ItemImageEvent : EventTrigger
{
	private ItemObject m_object;

	public void SetItemObject(ItemObject obj)
	{
		m_object = obj;
	}

	public override void OnPointerDown(PointerEventData data)
	{
		if (m_object != null)
		{
			m_object.OnPointerDown(data);
		}
	}
}
