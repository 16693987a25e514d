/*
 * One slot in the storage grid. It holds an item id and count, shows the item's icon once the
 * owning StorageWindow has loaded it, and reports presses to the window by slot number.
 * SetFirstStart fills the slot again and starts icon loads. Update then polls the window each
 * frame until the sprite is ready, using the image's active state to mark that the icon is already
 * shown. A slot flagged as the add slot shows its purchase price.
 */
using UnityEngine;
using UnityEngine.UI;

public class StorageItem : MonoBehaviour
{
    public Image m_itemImage;
    public Image m_duplicateItemImage;
    public GameObject m_addImg;
    public ImageNumber m_sellNum;

    /// <summary>
    /// An id of 0 means the slot is empty, and Update skips it.
    /// </summary>
    ItemObject.ItemOneData m_data = ItemObject.ItemOneData.Zero();

    int m_no;

    protected StorageWindow m_manager;

    public int GetBuyCoin()
    {
        // The price starts at 2000 and doubles once for each slot number above 10, capped at
        // 1,000,000. Slot 12 costs 8000. From slot 19 the doubling passes the cap, so the price is
        // 1,000,000.
        int data = 2000;

        for( int i=0;i<m_no - 10;i++ )
        {
            data *= 2;
            if(data > 1000000)
            {
                return 1000000;
            }
        }

        return data;
    }

    public ItemObject.ItemOneData GetItemOneData()
    {
        return m_data;
    }

    public void CrearItemOneData()
    {
        // Only the data and images are cleared. The slot keeps its number and manager, so it can
        // be filled again later.
        m_data = ItemObject.ItemOneData.Zero();
        m_itemImage.gameObject.SetActive( false );
        m_duplicateItemImage.gameObject.SetActive( false );
    }

    public void SetFirstStart( int no, int id, int num, StorageWindow manager, bool addF )
    {
        m_no = no;
        m_data.id = id;
        m_data.num = num;
        m_addImg.SetActive( addF );
        if(addF)
        {
            m_sellNum.SetNumber(GetBuyCoin());
        }
        // The images are hidden so that Update fetches and shows the icon for the new id.
        m_itemImage.gameObject.SetActive( false );
        m_manager = manager;
        if( id > 0 )
        {
            m_manager.IconLoadStart( id );
        }
        m_duplicateItemImage.gameObject.SetActive( false );
        // For id 3000 the count field holds a second icon id, which is shown in the overlay image.
        if( id == 3000 )
        {
            m_manager.IconLoadStart(num);
        }
    }

    void Update()
    {
        if( m_data.id > 0 )
        {
            if( !m_itemImage.gameObject.activeSelf )
            {
                Sprite sprite = m_manager.GetIconSprite( m_data.id );
                if( sprite != null )
                {
                    m_itemImage.sprite = sprite;
                    m_itemImage.gameObject.SetActive( true );
                }
            }
            if(m_data.id == 3000)
            {
                if( !m_duplicateItemImage.gameObject.activeSelf )
                {
                    Sprite sprite = m_manager.GetIconSprite( m_data.num );
                    if( sprite != null )
                    {
                        m_duplicateItemImage.sprite = sprite;
                        m_duplicateItemImage.gameObject.SetActive( true );
                    }
                }
            }
        }
    }

    public void OnPush()
    {
        m_manager.OnPush(m_no);
    }
}
