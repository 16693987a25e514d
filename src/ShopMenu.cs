/*
 * Runs the shop. StartDraw decides which slots hold recipe books and which hold fixed present-box
 * items, ResetDraw binds each slot to an ItemWindow, and OnPush handles a purchase and charges
 * money through MoneyDraw. m_itemList encodes each slot: a negative value is minus a book id, a
 * positive value is an item id, and 0 is an empty, hidden slot. KeyInput, driven from outside,
 * uses m_phase 0 for the 4-column grid and 1 while the result message window is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopMenu : MonoBehaviour
{
	public ItemWindow[]			m_itemWindow;
	public MoneyDraw			m_money;
	public MainMenuButton		m_backBtn;
    public OneTimeText          m_oneTText;
    public MainMenuScene  		m_scene;


	private		int[] m_itemList;

	private		ImageLoadManager			m_manager;
   
	
	private	int		m_phase;

	private int m_select;

	private AliMain.NoReturnNoArgumentFunc	m_endFunc;

	private GameObject		m_touchMask;


	public void StartDraw( AliMain.NoReturnNoArgumentFunc endFunc , ImageLoadManager manager , GameObject touchMask )
	{
		m_manager = manager;
		m_endFunc = endFunc;
		m_touchMask = touchMask;

		BookData[]	bookList = GlobalFileData.GetBookDatas();
		
		// The book lineup is chosen only on the first StartDraw: up to three books that still have
		// an unlearned recipe, in data order. A book whose recipe ids are all 0 counts as learned.
		if ( m_itemList == null )
		{
			m_itemList = new int[m_itemWindow.Length];
			
			int	no = 0;
			for ( int i = 0 ; i < bookList.Length ; i++ )
			{
				bool	learned = true;
				for ( int j = 0 ; j < bookList[i].alchemyId.Length ; j++ )
				{
					if ( bookList[i].alchemyId[j] > 0 && !GlobalData.IsLibraryFlag( bookList[i].alchemyId[j] ) )
					{
						learned = false;
						break;
					}
				}
				if ( learned )
				{
					continue;
				}

				m_itemList[no] = -bookList[i].id;
				no++;

				if ( no >= 3 )
				{
					break;
				}
			}

			// The remaining slots start at 0 and are turned into items below.
			for ( ; no < m_itemList.Length ; no++ )
			{
				m_itemList[no] = 0;
			}
		}

		{
			// Every call rebuilds the non-book slots. The first five become item ids 1001, 1011,
			// 1021, 1031 and 1041, and any further ones become 0.
			int	co = 0;
			for ( int i = 0 ; i < m_itemList.Length ; i++ )
			{
				if ( m_itemList[i] >= 0 )
				{
					if ( co < 5 )
					{
						m_itemList[i] = 1001 + 10 * co;
					}
					else
					{
						m_itemList[i] = 0;
					}
					co++;
				}
				else
				{
					// A book slot whose recipes are now all learned is removed by shifting the
					// rest left and rechecking the same index. For example, [-2,-5,0,…] with book
					// 2 learned becomes [-5,0,…].
					for ( int j = 0 ; j < bookList.Length ; j++ )
					{
						if ( bookList[j].id != -m_itemList[i] )
						{
							continue;
						}

						bool	learned = true;
						for ( int k = 0 ; k < bookList[j].alchemyId.Length ; k++ )
						{
							if ( bookList[j].alchemyId[k] > 0 && !GlobalData.IsLibraryFlag( bookList[j].alchemyId[k] ) )
							{
								learned = false;
								break;
							}
						}
						if ( !learned )
						{
							break;
						}

						for ( int k = i ; k + 1 < m_itemList.Length ; k++ )
						{
							m_itemList[k] = m_itemList[k + 1];
						}
						m_itemList[m_itemList.Length - 1] = 0;
						i--;
						break;
					}
				}
			}
		}
		
		ResetDraw();
		//  戻るボタン
		m_backBtn.SetStart( -1 , OnSelect , OnPush , m_touchMask );

		// Syncs the money display to the stored amount before any purchase animates it.
		m_money.DrawStart();

		OnSelect( -1 );
	}

	public void ResetDraw()
	{
		for ( int i = 0 ; i < m_itemWindow.Length ; i++ )
		{
			if ( m_itemList[i] < 0 )
			{
				m_itemWindow[i].gameObject.SetActive( true );
				m_itemWindow[i].SetStart( i , -m_itemList[i] , true , OnSelect , OnPush , m_manager , m_touchMask );
			}
			else if ( m_itemList[i] > 0 )
			{
				m_itemWindow[i].gameObject.SetActive( true );
				m_itemWindow[i].SetStart( i , m_itemList[i] , false , OnSelect , OnPush , m_manager , m_touchMask );
			}
			else
			{
				m_itemWindow[i].gameObject.SetActive( false );
			}
		}
	}

	/// <summary>
	/// Highlights only the matching window, or only the back button when no is negative.
	/// </summary>
	public void OnSelect( int no )
	{
		m_select = no;
		for ( int i = 0 ; i < m_itemWindow.Length ; i++ )
		{
			m_itemWindow[i].SetSelect( i == no );
		}
		m_backBtn.SetSelect( no < 0 );
	}

	/// <summary>
	/// Until SCRIPT3_FLAG is set, only a press on slot 0 proceeds and sets the flag. Any other
	/// press, including the back button, starts script 3 instead.
	/// </summary>
	public void OnPush( int no )
	{
		if ( !GlobalData.IsFlag( GlobalData.FLAG_ID.SCRIPT3_FLAG ) )
		{
			if ( no != 0 )
			{
				m_scene.StartScript( 3 );
				return;
			}
			GlobalData.SetFlag( GlobalData.FLAG_ID.SCRIPT3_FLAG );
		}

		if ( no >= 0 )
		{
			int		money;
			BookData	bookData = null;
			// Books cost their data price. Items cost 5000 and need room in the present box, and
			// that is checked before money, so a full box is reported even when money is also
			// short.
			if ( m_itemList[no] < 0 )
			{
				bookData = GlobalFileData.GetBookData( -m_itemList[no] );
				money = bookData.buy;
			}
			else if ( m_itemList[no] > 0 )
			{
                if ( !GlobalData.IsAddPresentBoxItem() )
                {
                    StaticSE.SEPlay( GLOBAL_SE_DEFINE.GLOBAL_SE_ERROR_NO );
                    m_oneTText.StartDraw( GlobalData.GetStringData( "ST_BUY_FAIL_PRESENTBOX" ) );
                    return;
                }
				money = 5000;
			}
			else
			{
				return;
			}
			
			// A book purchase sets the library flag of each non-zero recipe id and removes its
			// slot. Item slots stay and can be bought again.
			if ( money <= GlobalData.GetMoney() )
			{
				if ( m_itemList[no] < 0 )
				{
					for ( int i = 0 ; i < bookData.alchemyId.Length ; i++ )
					{
						if ( bookData.alchemyId[i] > 0 )
						{
							GlobalData.SetLibraryFlag( bookData.alchemyId[i] );
						}
					}
					for ( int i = no ; i < m_itemList.Length ; i++)
					{
						if ( i + 1 < m_itemList.Length)
						{
							m_itemList[i] = m_itemList[i + 1];
						}
						else
						{
							m_itemList[i] = 0;
						}
					}
                    
                    ResetDraw();
				}
                else if ( m_itemList[no] > 0 )
                {
                    GlobalData.AddPresentBoxItem( m_itemList[no] );
                }
				
                // AddMoney stores the new total and animates the display from its current value.
                m_money.AddMoney( -money );
				m_scene.StartWindow( GlobalData.GetStringData( "ST_BUY_SUCCESS" ) );
				m_phase = 1;
                StaticSE.SEPlay( GLOBAL_SE_DEFINE.GLOBAL_SE_BUY_NO );
			}
			else
			{
                // Not enough money: error sound and message, with nothing changed.
                StaticSE.SEPlay( GLOBAL_SE_DEFINE.GLOBAL_SE_ERROR_NO );

				m_oneTText.StartDraw( GlobalData.GetStringData( "ST_BUY_FAIL" ) );
			}
		}
		else
		{
			m_endFunc();
		}
	}
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Navigation mirrors QuestMenu but with fixed rows of 4. Up from index 5 goes to 1, Up from
    /// row 0 goes to the back button, and Down from row 0 goes to the window four below if shown.
    /// </summary>
    public void KeyInput() 
    {
		switch ( m_phase )
		{
			case 	0:
				for ( int i = 0 ; i < m_itemWindow.Length ; i++ )
				{
					if ( m_itemWindow[i].IsPushAnim() )
					{
						return;
					}
				}
				if ( m_backBtn.IsPushAnim() )
				{
					return;
				}
				
				if ( GameInput.IsKeyDown( GameInput.INPUT_KEY_ID.INPUT_KEY_A ) )
				{
					if ( m_select < 0 )
					{
						m_backBtn.OnPush();
					}
					else
					{
						m_itemWindow[m_select].OnPush();
					}
				}
				else if ( GameInput.IsKeyDown( GameInput.INPUT_KEY_ID.INPUT_KEY_B ) )
				{
					OnSelect( -1 );
					m_backBtn.OnPush();
				}
				else if ( GameInput.IsKeyOnDown( GameInput.INPUT_KEY_ID.INPUT_KEY_UP ) )
				{
					if ( m_select < 0 )
					{
						for ( int i = ( m_itemWindow.Length - 1 ) ; i >= 0 ; i-- )
						{
							if ( m_itemWindow[i].gameObject.activeSelf )
							{
								m_select = i;
								break;
							}
						}

						if ( m_select < 0 )
						{
							return;
						}
					}
					else
					{
						if ( m_select < 4 )
						{
							m_select = -1;
						}
						else
						{
							m_select -= 4;
						}
					}

					if ( m_select < 0 )
					{
						m_backBtn.OnPush();
					}
					else
					{
						m_itemWindow[m_select].OnPush();
					}
				}
				else if ( GameInput.IsKeyOnDown( GameInput.INPUT_KEY_ID.INPUT_KEY_DOWN ) )
				{
					if ( m_select < 0 )
					{
						if ( m_itemWindow[0].gameObject.activeSelf )
						{
							m_select = 0;
						}

						if ( m_select < 0 )
						{
							return;
						}
					}
					else
					{
						if ( m_select < 4 )
						{
							if ( m_itemWindow[m_select + 4].gameObject.activeSelf )
							{
								m_select += 4;
							}
							else
							{
								m_select = -1;
							}
						}
						else
						{
							m_select = -1;
						}
					}

					if ( m_select < 0 )
					{
						m_backBtn.OnPush();
					}
					else
					{
						m_itemWindow[m_select].OnPush();
					}
				}
				else if ( GameInput.IsKeyOnDown( GameInput.INPUT_KEY_ID.INPUT_KEY_LEFT ) )
				{
					if ( m_select >= 0 && ( m_select % 4 ) > 0 )
					{
						m_select--;
						m_itemWindow[m_select].OnPush();
					}
				}
				else if ( GameInput.IsKeyOnDown( GameInput.INPUT_KEY_ID.INPUT_KEY_RIGHT ) )
				{
					if ( m_select >= 0 && ( m_select % 4 ) < 3 && m_itemWindow[m_select + 1].gameObject.activeSelf )
					{
						m_itemWindow[m_select + 1].OnPush();
					}
				}
				break;
			// Phase 1 returns to the grid once the scene's message window closes.
			case 1:
				m_scene.WindowInput();
				if ( !m_scene.IsWindow() )
				{
					m_phase = 0;
				}
				break;
		}
    }
}
