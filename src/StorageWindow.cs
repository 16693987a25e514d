/*
 * A storage grid window with ten slots per row, built from the StorageItem children of
 * m_storageItemParent. SetStart fills the unlocked slots from the item list and adds one purchase
 * slot after them. OnPush handles touch and key presses: the first press on a slot moves the
 * cursor there, and a second press takes the item out, buys the slot, or closes the window. Cursor
 * value -1 stands for the back button. The item list is shared with the caller, so taking an item
 * out changes the caller's list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StorageWindow : MonoBehaviour
{
    public ItemObjectManager m_manager;

    public Transform m_storageItemParent;

    StorageItem[] m_storageItems;

    public Transform m_storageItemObject;

    public GameObject m_selectCursor;

    public List<ItemObject.ItemOneData> m_storageItem;

    public ButtonSelecAnim m_backBtn;

    int m_cursor;

    public OneTimeText m_timeText;

    public bool IsActive()
    {
        return gameObject.activeSelf;
    }

    public void SetStart(  List<ItemObject.ItemOneData> storageItem )
    {
        gameObject.SetActive(true);
        // The child slots are looked up once, on the first SetStart, and reused afterwards.
        if( m_storageItems == null )
        {
            m_storageItems = new StorageItem[ m_storageItemParent.childCount ];
            for( int i = 0; i < m_storageItems.Length; i++ )
            {
                m_storageItems[ i ] = m_storageItemParent.GetChild( i ).GetComponent< StorageItem >();
            }
        }
        m_storageItem = storageItem;
        int storageMax = GlobalData.GetStorageMax();

        for(int i=0;i<m_storageItems.Length;i++)
        {
            // Slots past the unlocked count are hidden but still reset, so stale data does not
            // show when they are unlocked.
            m_storageItems[ i ].gameObject.SetActive( i < storageMax );
            if( i < m_storageItem.Count )
            {
                m_storageItems[ i ].SetFirstStart( i, m_storageItem[i].id, m_storageItem[i].num, this, false );
            }
            else
            {
                m_storageItems[ i ].SetFirstStart( i, 0, 0, this, false );
            }
        }
        // The first locked slot becomes the visible purchase slot. If every slot is unlocked,
        // there is no purchase slot.
        if(storageMax < m_storageItems.Length)
        {
            m_storageItems[storageMax].gameObject.SetActive(true);
            m_storageItems[storageMax].SetFirstStart( storageMax, 0, 0, this, true );
        }
        SetCursor( 0 );
    }

    public void SetCursor( int no )
    {
        m_cursor = no;
        if(no < 0)
        {
            m_selectCursor.SetActive( false );
            m_backBtn.SetSelect( true );
            return;
        }
        m_backBtn.SetSelect( false );
        int x = m_cursor % 10;
        int y = m_cursor / 10;
        // Slot 23 gives column 3 and row 2, so the position is (-378 + 252, 285 - 162) = (-126,
        // 123).
        m_selectCursor.transform.localPosition = new Vector3( -378 + 84 * x, 285 - 81 * y );
        m_selectCursor.SetActive(true);
    }

    void Start()
    {
		
	}

    void Update()
    {
		
	}

    public void OnPush(int no)
    {
        if(m_cursor == no)
        {
            if(no < 0)
            {
                m_manager.SetTouchMask(true);
                m_backBtn.StartOnAnim(OnBackBtnAnimEndFunc);
                StaticSE.CancelSePlay();
                return;
            }

            int storageMax = GlobalData.GetStorageMax();

            if(m_cursor < storageMax)
            {
                ItemObject.ItemOneData data = m_storageItems[no].GetItemOneData();
                if(data.id > 0)
                {
                    // Taking an item out needs a free item object on the board. Without one, the
                    // error message is shown and the item stays in storage.
                    ItemObject itemObject = m_manager.GetNearNoItemObject(0,7);
                    if( itemObject != null )
                    {
                        itemObject.SetCreateItem(data.id, m_storageItemObject.localPosition, data.num);
                        // The list entry is found by id and count, not by slot number. After an
                        // earlier removal the list has shifted while the slots have not, so the
                        // indices no longer match.
                        for(int i=0;i<m_storageItem.Count;i++)
                        {
                            if(m_storageItem[i].id == data.id && m_storageItem[i].num == data.num)
                            {
                                m_storageItem.RemoveAt(i);
                                break;
                            }
                        }

                        m_storageItems[no].CrearItemOneData();
                        StaticSE.SEPlay( GLOBAL_SE_DEFINE.GLOBAL_SE_BOX_NO );
                    }
                    else
                    {
                        StaticSE.SEPlay( GLOBAL_SE_DEFINE.GLOBAL_SE_ERROR_NO );
                        m_manager.StartOneTimeText(GlobalData.GetStringData("ST_STORAGE_MAX"));
                    }
                }
            }
            else
            {
                // A press on the purchase slot buys it: the price is deducted, the slot becomes an
                // ordinary empty slot, and the next slot, if any, becomes the new purchase slot.
                int money = m_storageItems[no].GetBuyCoin();
                if(money <= GlobalData.GetMoney())
                {
                    StaticSE.SEPlay( GLOBAL_SE_DEFINE.GLOBAL_SE_BUY_NO );
                    m_manager.AddMoney( -money );
                    GlobalData.SetStorageMax(storageMax + 1);
                    m_storageItems[storageMax].SetFirstStart( storageMax, 0, 0, this, false );
                    storageMax++;
                    if(storageMax < m_storageItems.Length)
                    {
                        m_storageItems[storageMax].gameObject.SetActive(true);
                        m_storageItems[storageMax].SetFirstStart( storageMax, 0, 0, this, true );
                    }
                }
                else
                {
                    StaticSE.SEPlay( GLOBAL_SE_DEFINE.GLOBAL_SE_ERROR_NO );
                    m_timeText.StartDraw(GlobalData.GetStringData("ST_GUILD_MAP_NG"));
                }
            }
        }
        else
        {
            StaticSE.CursorSePlay();
            SetCursor(no);
        }
    }

    public void IconLoadStart(int id)
    {
        m_manager.IconLoadStart( id );
    }

    public Sprite GetIconSprite( int id )
    {
        return m_manager.GetIconSprite( id );
    }	

    public void OnBackBtnAnimEndFunc()
    {
        m_manager.SetTouchMask(false);
        gameObject.SetActive( false );
    }

    public void KeyInput()
    {
        if(!IsActive())
        {
            return;
        }
        int storageMax = GlobalData.GetStorageMax();
        // For key navigation the purchase slot counts as a reachable slot.
        if(storageMax < m_storageItems.Length)
        {
            storageMax++;
        }
        if(GameInput.IsKeyDown( GameInput.INPUT_KEY_ID.INPUT_KEY_A ))
        {
            OnPush( m_cursor );
        }
        else if(GameInput.IsKeyDown( GameInput.INPUT_KEY_ID.INPUT_KEY_B ))
        {
            // Setting the cursor to the back button first makes the following OnPush see a second
            // press on it, so B closes the window at once.
            SetCursor(-1);
            OnPush(m_cursor);
        }
        else if(GameInput.IsKeyOnDown( GameInput.INPUT_KEY_ID.INPUT_KEY_LEFT ))
        {

            // Left from the back button jumps to the last reachable slot. Within a row, left stops
            // at column 0.
            if(m_cursor < 0)
            {
                StaticSE.CursorSePlay();
                SetCursor(storageMax - 1);
            }
            else if(m_cursor % 10 > 0)
            {
                StaticSE.CursorSePlay();
                SetCursor(m_cursor - 1);
            }
        }
        else if(GameInput.IsKeyOnDown( GameInput.INPUT_KEY_ID.INPUT_KEY_RIGHT ))
        {
            if(m_cursor >= 0)
            {
                StaticSE.CursorSePlay();
                // Right from column 9 or from the last reachable slot moves to the back button.
                if(m_cursor % 10 < 9 && m_cursor +1 < storageMax)
                {
                    SetCursor(m_cursor+1);
                }
                else
                {
                    SetCursor(-1);
                }
            }
        }
        else if(GameInput.IsKeyOnDown( GameInput.INPUT_KEY_ID.INPUT_KEY_UP ))
        {
            if(m_cursor >= 0)
            {
                if(m_cursor >= 10)
                {
                    StaticSE.CursorSePlay();
                    SetCursor(m_cursor - 10);
                }
            }
        }
        else if(GameInput.IsKeyOnDown( GameInput.INPUT_KEY_ID.INPUT_KEY_DOWN ))
        {
            if(m_cursor >= 0)
            {
                // Down moves ten slots when that slot exists. Otherwise it drops to the last slot
                // if that slot is on a lower row: with 25 reachable slots, 12 goes to 22 and 17
                // goes to 24.
                if( m_cursor + 10 < storageMax )
                {
                    StaticSE.CursorSePlay();
                    SetCursor(m_cursor + 10);
                }
                else if( (m_cursor / 10) != ((storageMax -1)/10))
                {
                    StaticSE.CursorSePlay();
                    SetCursor(storageMax - 1);
                }
            }
        }
    }
}
