/*
 * A trash slot for the item grid that sells dropped items for money and sells them back when the
 * player clicks the slot again with the cursor already on it. ChangeItem handles the drop and
 * OnPointerClick handles the buy-back, with TrushClear emptying the slot after a purchase.
 */
using UnityEngine;

public class TrushItemObject : ItemObject {
	public GameObject	m_backImg;
	public MoneyDraw	m_moneyDraw;

	/** -------------------------------------------------------------
		@brief	最初の状態に戻る。
	*/
	public void SetFirstStart( ItemObjectManager manager )
	{
		m_manager = manager;
	}

	public override void OnPointerClick() {
		// The first click on this slot only moves the cursor here, and a second click on the
		// already selected slot attempts the buy-back.
		if (!m_manager.IsCusorDraw(m_x, m_y))
		{
			m_manager.CusorMove( m_x,m_y );
		}
		else
		{
			if (m_data.id <= 0) return;

			// The buy-back is dropped when no empty slot is found, so no money is taken.
			ItemObject noitem = m_manager.GetNearNoItemObject(7, 7);
			if (noitem == null) return;

			ItemData itemData = GlobalFileData.GetItemData( m_data.id );
			if( GlobalData.GetMoney() >= itemData.sell )
			{
				StaticSE.SEPlay(GLOBAL_SE_DEFINE.GLOBAL_SE_BOX_NO);
				m_moneyDraw.AddMoney(-itemData.sell);

				// The item is created from this slot's local position with its stored count, and
				// the slot is then emptied.
				noitem.SetCreateItem(m_data.id, transform.localPosition, m_data.num);
				TrushClear();
				m_manager.CusorMove(m_x, m_y);
			}
		}
	}

	/** -------------------------------------------------------------
		@brief	操作を制御。
	*/
	public override ItemObject.ItemOneData ChangeItem( ItemObject.ItemOneData data, ref bool lvUp )
	{
		// Until this flag is set, the item is handed back unchanged, so the drop is refused.
		if( !GlobalData.IsFlag( GlobalData.FLAG_ID.SCRIPT14_FLAG ) )		//	売却
		{
			return data;
		}
		lvUp = false;

		if (data.id > 0 )
		{
			ItemData itemData = GlobalFileData.GetItemData(data.id);
			// Items with no sell price are returned to the caller rather than taken.
			if (itemData.sell <= 0 )return data;
			m_moneyDraw.AddMoney(itemData.sell);
			m_backImg.SetActive(true);
		}

		SetItemIcon(data.id, data.num);
		// Returning an empty item tells the caller the trash now holds the dropped item.
		return ItemObject.ItemOneData.Zero();
	}

	public void TrushClear()
	{
		m_backImg.SetActive(false);
		SetItemIcon(0, 0);
	}
}
