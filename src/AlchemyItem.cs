/*
 * One slot of the alchemy cauldron, holding an item id and count in the inherited m_data. Setting
 * an item hides the icon and starts a load through the ItemObjectManager, and Update polls each
 * frame until the sprite arrives, then shows it. Clicks take two steps: the first selects the slot
 * through AlchemyMove, and the second moves its item out to an empty item object. ChangeItem swaps
 * a dropped item into the slot and asks AlchemyMove to refresh the cauldron button.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AlchemyItem : ItemObject
{
    public GameObject m_cursor;
    /// <summary>
    /// Index of this slot in AlchemyMove, set by SetData and passed back to SelectCursor.
    /// </summary>
    int m_no;
    AlchemyMove m_alchemyMove;

    public void SetCursor(bool select)
    {
        m_cursor.SetActive(select);
    }

    public override void SetFirstStart(int id, int num,ItemObjectManager manager)
    {
        m_manager = manager;
        SetItemIcon(id, num);
    }

    public void SetData(int no,AlchemyMove alchemyMove)
    {
        m_no = no;
        m_alchemyMove = alchemyMove;
    }

    public ItemOneData GetItemOneData()
    {
        return m_data;
    }

    public void ItemClear()
    {
        SetItemIcon(0, 0);
    }

    public void CrearItemOneData()
    {
        // Resets the data and hides the icon without going through SetItemIcon, so no load is
        // started.
        m_data = ItemOneData.Zero();
        m_itemImage.gameObject.SetActive(false);
    }

    protected override void SetItemIcon(int id,int num)
    {
        m_data.id = id;
        m_data.num = num;
        // The old sprite is hidden at once so it never shows for the new id, and Update turns the
        // image back on when the new sprite is ready. Id 0 means empty, so no load is started for
        // it.
        m_itemImage.gameObject.SetActive(false);
        if (id > 0)
        {
            m_manager.IconLoadStart(id);
        }
    }

    private void Update()
    {
        if (m_data.id > 0)
        {
            // Lookups happen only while the image is hidden, so once a sprite is shown there are
            // no more until SetItemIcon hides it again.
            if (!m_itemImage.gameObject.activeSelf)
            {
                Sprite sp = m_manager.GetIconSprite(m_data.id);
                if (sp != null)
                {
                    m_itemImage.sprite = sp;               
                    m_itemImage.gameObject.SetActive(true);
                }
            }
        }
    }

    public override void OnPointerClick()
    {
        if (m_cursor.activeSelf)
        {
            if (m_data.id > 0)
            {
                // The item leaves the slot only if the manager finds an empty object; otherwise
                // nothing changes and no sound plays.
                ItemObject noItemObj = m_manager.GetNearNoItemObject(7, 4);
                if (noItemObj != null)
                {
                    noItemObj.SetCreateItemWorldPos(m_data.id,
                        transform.position, m_data.num);
                    // The slot is cleared before CheckBtnIconDraw, so the cauldron button hides
                    // because one slot is now empty.
                    SetItemIcon(0, 0);
                    m_alchemyMove.CheckBtnIconDraw();
                    m_alchemyMove.SelectCursor(m_no);

                    StaticSE.SEPlay(GLOBAL_SE_DEFINE.GLOBAL_SE_BOX_NO);
                }
            }
        }
        else
        {
            StaticSE.CursorSePlay();
            m_alchemyMove.SelectCursor(m_no);
        }
    }

    public override ItemOneData ChangeItem(ItemOneData data, ref bool lvUp)
    {
        //錬金中または修行中はだめ
        if (!GlobalData.IsFlag(GlobalData.FLAG_ID.SCRIPT14_FLAG))
        {
            return data;
        }
        //委譲カードかどうか
        if(data.id >= 1000)
        {
            return data;
        }

        // The previous contents are returned so that the caller receives whatever the slot held
        // before the swap.
        ItemOneData ret = m_data;

        m_data = data;
        SetItemIcon(m_data.id, m_data.num);

        m_alchemyMove.CheckBtnIconDraw();

        return ret;
    }
}
