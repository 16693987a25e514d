/*
 * Draws one quest card: reward coins, day count, the target alchemy item and its materials, plus
 * markers for whether the item was already made, its recipe is learned and each material is owned.
 * SetStart fills the card and requests images from the shared ImageLoadManager, and Update reveals
 * each image once its sprite is available. Presses and selection come from BaseMenuButton, while
 * the info button calls back into the owning menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestMenuWindow : BaseMenuButton
{
	public ImageNumber	m_coin;
	public ImageNumber	m_day;
	public Image		m_img;
	public GameObject	m_clearIcon;
	public GameObject	m_alchemyOKObject;
	public GameObject	m_alchemyNGObject;
	public Image[]		m_MaterialImg;
	public GameObject[] m_materialUp;
	public GameObject[] m_materialClear;
	public Text			m_text;
	public Text			m_materialText;
	public GameObject   m_infoIcon;
	public SwitchBtnIcon   m_btn;

	private ImageLoadManager	m_manager;
	private int			m_id;
	private QuestData	m_questData;
	private AlchemyData m_qlchemyData;

	private AliMain.NoReturnArgumentIntOneFunc  m_infoSelectFunc;

	public void SetStart( int no , int id , int day , AliMain.NoReturnArgumentIntOneFunc selectFunc , AliMain.NoReturnArgumentIntOneFunc endFunc , ImageLoadManager manager , GameObject touchMask , AliMain.NoReturnArgumentIntOneFunc infoSelectFunc )
	{
        m_manager = manager;
		m_id = id;
		m_infoSelectFunc = infoSelectFunc;
		
        m_btn.SetDraw( GameInput.INPUT_KEY_ID.INPUT_KEY_START );

        m_materialText.text = GlobalData.GetStringData( "ST_MATERIAL" );
		m_questData = GlobalFileData.GetQuestData( m_id );
        m_coin.SetNumber( m_questData.sell );
        m_day.SetNumber( day );

		int		alchemyID = m_questData.alchemyItemId;
		// Images are hidden here and revealed by Update once the loader returns a sprite.
		m_manager.AlchemyItemLoadStart( alchemyID );
        m_img.gameObject.SetActive( false );

        {
            // The clear icon shows when the alchemy item id appears in the player's synthesis
            // list.
            int[] list = GlobalData.GetSynthesisItemId();

            bool    chec = false;
            for ( int i = 0 ; i < list.Length ; i++ )
            {
                if ( list[i] == alchemyID )
                {
                    chec = true;
                    break;
                }
            }

            m_clearIcon.SetActive( chec );
        }

        // Without a library flag, the card shows the NG marker and hides the info icon, which also
        // disables OnInfoBtn.
        bool    okFlag = GlobalData.IsLibraryFlag( alchemyID );
		m_alchemyOKObject.SetActive( okFlag );
        m_alchemyNGObject.SetActive( !okFlag );
        m_infoIcon.SetActive( okFlag );

        m_qlchemyData = GlobalFileData.GetAlchemyData( alchemyID );

		// Each material slot reads itemIds and itemOnlys at the same index. The up marker appears
		// for materials that are not item-only, and only those accept nearby ids in IsItemChec.
		for ( int i = 0; i < m_MaterialImg.Length; i++ )
		{
			m_manager.LoadStart( m_qlchemyData.itemIds[i] );
            m_MaterialImg[i].gameObject.SetActive( false );
			m_materialUp[i].SetActive( !m_qlchemyData.itemOnlys[i] );
			m_materialClear[i].SetActive( IsItemChec( m_qlchemyData.itemIds[i] , !m_qlchemyData.itemOnlys[i] ) );
		}

		// The base class receives the slot index and the menu's select and push callbacks.
		base.SetStart( no , selectFunc , endFunc , touchMask );
		m_text.text = GlobalData.GetStringData( "ST_QUEST_CONTRACT" );
	}

	/// <summary>
	/// Returns true when id is found in held items, storage or alchemy items, searched in that
	/// order. With upOk, any listed id in [id, id+20) of the same kind also counts: for id 300, a
	/// same-kind 312 matches but 320 does not.
	/// </summary>
	private	bool	IsItemChec( int id , bool upOk )
	{
		{
			int[] list = GlobalData.GetItemId();
			int	  kind = GlobalFileData.GetItemData( id ).kind;
			for ( int i = 0 ; i < list.Length ; i++ )
			{
				if ( list[i] == id )
				{
					return	true;
				}

				if ( upOk )
				{
					if ( ( id <= list[i] ) && ( list[i] < ( id + 20 ) ) && ( GlobalFileData.GetItemData( list[i] ).kind == kind ) )
					{
						return	true;
					}
				}
			}
		}

		{
			int[] list = GlobalData.GetStorageItemId();
			int	  kind = GlobalFileData.GetItemData( id ).kind;
			for ( int i = 0 ; i < list.Length ; i++ )
			{
				if ( list[i] == id )
				{
					return	true;
				}

				if ( upOk )
				{
					if ( ( id <= list[i] ) && ( list[i] < ( id + 20 ) ) && ( GlobalFileData.GetItemData( list[i] ).kind == kind ) )
					{
						return	true;
					}
				}
			}
		}

		{
			int[] list = GlobalData.GetAlchemyItemId();
			int	  kind = GlobalFileData.GetItemData( id ).kind;
			for ( int i = 0 ; i < list.Length ; i++ )
			{
				if ( list[i] == id )
				{
					return	true;
				}

				if ( upOk )
				{
					if ( ( id <= list[i] ) && ( list[i] < ( id + 20 ) ) && ( GlobalFileData.GetItemData( list[i] ).kind == kind ) )
					{
						return	true;
					}
				}
			}
		}

		return	false;
	}

    /// <summary>
    /// Polls the loader each frame only for images still hidden; once an image is shown it is not
    /// queried again.
    /// </summary>
    private void Update()
    {
        if ( !m_img.gameObject.activeSelf )
        {
            Sprite  s = m_manager.GetAlchemyItemSprite( m_questData.alchemyItemId );
            if ( s != null )
            {
                m_img.sprite = s;
                m_img.gameObject.SetActive( true );
            }
        }

        for ( int i = 0 ; i < m_MaterialImg.Length ; i++ )
        {
            if ( !m_MaterialImg[i].gameObject.activeSelf )
            {
                Sprite  s = m_manager.GetSprite( m_qlchemyData.itemIds[i] );
                if ( s != null )
                {
                    m_MaterialImg[i].sprite = s;
                    m_MaterialImg[i].gameObject.SetActive( true );
                }
            }
        }
    }

    /// <summary>
    /// Acts only when the info icon is visible, meaning the recipe was learned at SetStart. It
    /// plays the confirm sound and reports this card's m_no to the info callback.
    /// </summary>
    public void OnInfoBtn()
    {
        if ( !m_infoIcon.activeSelf )
        {
            return;
        }
        
        StaticSE.KetteiSePlay();
        m_infoSelectFunc( m_no );
    }

}
