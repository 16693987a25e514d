using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A window listing alchemy storage items in a grid of three columns, with a back button and a sell
/// button. StartDraw reloads the list from the manager and starts icon loads. Update shows each
/// icon once its sprite is ready. SelectCursor moves the cursor and enables the sell button only on
/// an occupied cell. Selling plays the button animation first; its end callback sells the item and
/// calls StartDraw again, so the list and icons are rebuilt. Cursor value -1 stands for the back
/// button.
/// </summary>
public class SynthesisiStorageWindow : MonoBehaviour
{
    public Image[] m_itemImage;
    public GameObject m_cursor;

    public ButtonSelecAnim m_backBtn;
    public ButtonSelecAnim m_sellBtn;

    public Text m_sellText;

    ItemObjectManager m_manager;
    /// <summary>
    /// Taken from GetAlchemyStorage on each StartDraw. The window indexes it by cell number.
    /// </summary>
    List<int> m_item;

    int m_select;

    public bool IsActive()
    {
        return gameObject.activeSelf;
    }

    public void StartDraw( ItemObjectManager manager )
    {
        m_manager = manager;
        gameObject.SetActive(true);
        m_item = m_manager.GetAlchemyStorage();
        for (int i = 0; i < m_itemImage.Length; i++)
        {
            // Every image is hidden again so that Update shows fresh sprites after a reload.
            m_itemImage[i].gameObject.SetActive(false);
            if (i < m_item.Count)
            {
                m_manager.AlchemyIconLoadStart(m_item[i]);
            }
        }
        SelectCursor(0);
        m_sellText.text = GlobalData.GetStringData( "ST_SELL" );
    }

    public void SelectCursor( int no )
    {
        m_select = no;
        if( no < 0 )
        {
            m_backBtn.SetSelect( true );
            m_cursor.SetActive( false );
            m_sellBtn.SetNG( true );
            return;
        }
        m_cursor.SetActive( true );
        m_backBtn.SetSelect( false );
        // Cell 4 is column 1 and row 1, giving (-100 + 100, 100 - 100) = (0, 0).
        m_cursor.transform.localPosition = new Vector2( -100 + no % 3 * 100, 100 - 100 * ( no / 3 ) );

        // An empty cell can be selected, but the sell button stays disabled there.
        if( no < m_item.Count)
        {
            m_sellBtn.SetNG( false );
            m_sellBtn.SetSelect( true );
        }
        else
        {
            m_sellBtn.SetNG( true );
        }
    }

    void Start()
    {
		
	}

    void Update()
    {
        if(m_item != null )
        {
            for(int i=0;i<m_item.Count;i++)
            {
                if(!m_itemImage[i].gameObject.activeSelf)
                {
                    Sprite sprite = m_manager.GetAlchemyIconSprite(m_item[i]);
                    if(sprite != null)
                    {
                        m_itemImage[i].sprite = sprite;
                        m_itemImage[i].gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    public void OnSelect( int no )
    {
        if( m_select != no )
        {
            SelectCursor( no );
        }
    }

    public void OnBack()
    {
        // The first back press moves the cursor to the back button. Only a press while it is
        // selected plays the animation and closes the window.
        if( m_select < 0 )
        {
            StaticSE.CancelSePlay();
            m_manager.SetTouchMask(true);
            m_backBtn.StartOnAnim( OnBackEnd );
        }
        else
        {
            StaticSE.CursorSePlay();
            SelectCursor( -1 );
        }
    }

    public void OnBackEnd()
    {
        m_manager.SetTouchMask(false);
        gameObject.SetActive(false);
    }

    public void OnSellBtn()
    {
        // The touch mask blocks other input until the animation's end callback clears it.
        if( m_select >= 0 && m_select < m_item.Count )
        {
            StaticSE.KetteiSePlay();
            m_manager.SetTouchMask(true);
            m_sellBtn.StartOnAnim(OnSellBtnEnd);
        }
    }

    public void OnSellBtnEnd()
    {
        m_manager.SetTouchMask(false);
        // The selection is checked again because the list or cursor may have changed during the
        // animation.
        if(m_select >= 0 && m_select < m_item.Count)
        {
            StaticSE.SEPlay( GLOBAL_SE_DEFINE.GLOBAL_SE_BUY_NO );
            m_manager.SellAlchemyStorageItem(m_select);
            StartDraw(m_manager);
        }
    }

    public void KeyInput()
    {
        if(!IsActive())
        {
            return;
        }
        // A closes the window only from the back button. It does nothing on a cell, because
        // selling uses Y.
        if(GameInput.IsKeyDown( GameInput.INPUT_KEY_ID.INPUT_KEY_A ))
        {
            if(m_select < 0)
            {
                OnBack();
            }
        }
        else if(GameInput.IsKeyDown( GameInput.INPUT_KEY_ID.INPUT_KEY_B ))
        {
            SelectCursor(-1);
            OnBack();
        }
        else if(GameInput.IsKeyDown( GameInput.INPUT_KEY_ID.INPUT_KEY_Y ))
        {
            if(m_select >= 0)
            {
                StaticSE.CursorSePlay();
                OnSellBtn();
            }
        }
        else if(GameInput.IsKeyOnDown( GameInput.INPUT_KEY_ID.INPUT_KEY_LEFT ))
        {
            if(m_select < 0)
            {
                StaticSE.CursorSePlay();
                // Key navigation covers cells 0 to 5, two rows of three. Left or up from the back
                // button goes to cell 5.
                SelectCursor(5);
            }
            else if(m_select % 3 > 0)
            {
                StaticSE.CursorSePlay();
                SelectCursor(m_select - 1);
            }
        }
        else if(GameInput.IsKeyOnDown( GameInput.INPUT_KEY_ID.INPUT_KEY_RIGHT ))
        {
            if(m_select >= 0)
            {
                StaticSE.CursorSePlay();
                // Right from the last column goes to the back button.
                if(m_select % 3 < 2)
                {
                    SelectCursor(m_select + 1);
                }
                else
                {
                    SelectCursor(-1);
                }
            }
        }
        else if(GameInput.IsKeyOnDown( GameInput.INPUT_KEY_ID.INPUT_KEY_UP ))
        {
            if(m_select < 0)
            {
                StaticSE.CursorSePlay();
                SelectCursor(5);
            }
            else if(m_select>= 3)
            {
                StaticSE.CursorSePlay();
                SelectCursor(m_select - 3);
            }
        }
        else if(GameInput.IsKeyOnDown( GameInput.INPUT_KEY_ID.INPUT_KEY_DOWN ))
        {
            if(m_select >= 0)
            {
                StaticSE.CursorSePlay();
                // Down from the top row moves one row down. From the bottom row it goes to the
                // back button.
                if(m_select < 3)
                {
                    SelectCursor(m_select + 3);
                }
                else
                {
                    SelectCursor(-1);
                }
            }
        }
    }
}
