using UnityEngine;


/// <summary>
/// An object on the item board that stands for storage. Clicking it opens the storage window if the
/// cursor is already on it, and otherwise moves the cursor there. Dropping an item on it moves the
/// item into storage.
/// </summary>
public class StorageItemObject : ItemObject
{
    public void SetFirstStart(ItemObjectManager manager)
    {
        m_manager = manager;
    }

    public override void OnPointerClick()
    {
        if(m_manager.IsCusorDraw(m_x,m_y))
        {
            m_manager.ClickStorageItemObject();
        }
        else
        {
            m_manager.CusorMove(m_x, m_y);
        }
    }

    public override ItemOneData ChangeItem(ItemOneData data, ref bool lvUp)
    {
        // Until SCRIPT14_FLAG is set the item is handed back unchanged, and lvUp is left
        // untouched.
        if(!GlobalData.IsFlag(GlobalData.FLAG_ID.SCRIPT14_FLAG))
        {
            return data;
        }
        lvUp = false;
        if(m_manager.SetStorageItem(data))
        {
            // An empty item is returned once the item has been stored. If storage is full, the
            // original item comes back with an error sound and message.
            return ItemOneData.Zero();
        }

        StaticSE.SEPlay( GLOBAL_SE_DEFINE.GLOBAL_SE_ERROR_NO );
        m_manager.StartOneTimeText(GlobalData.GetStringData("ST_STORAGE_MAX"));
        return data;
    }
}
