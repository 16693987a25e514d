/*
 * Runs the quest contract menu. StartDraw picks which quests to offer, ResetDraw binds each slot
 * to a QuestMenuWindow, and OnSelect and OnPush react to the cursor and to presses from the
 * windows or the back button. KeyInput is driven from outside and routes input by m_phase: the
 * grid (0), the scene's message window after a contract (1), or the alchemy library opened from a
 * quest's info button through SelectInfo (2). m_questList and m_questDay are parallel arrays with
 * one entry per window, where id 0 marks an empty, hidden slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class QuestMenu : MonoBehaviour
{
    public QuestMenuWindow[] m_questWindow;
    public MainMenuButton   m_backBtn;
    public OneTimeText m_oneTText;
    public MainMenuScene        m_scene;
    public AlchemyLibraryWindow m_library;

    /// <summary>
    /// Quest ids offered per window slot, with 0 meaning empty. Filled entries stay packed at the
    /// front because OnPush shifts later entries left.
    /// </summary>
    private int[]       m_questList;
    /// <summary>
    /// Day value for each offered quest, read from its QuestData and kept parallel to m_questList.
    /// </summary>
    private int[]       m_questDay;

    private ImageLoadManager            m_manager;

    private int m_phase;

    /// <summary>
    /// Index of the highlighted window, or -1 when the back button is highlighted.
    /// </summary>
    private int m_select;

    private AliMain.NoReturnNoArgumentFunc  m_endFunc;

    private GameObject      m_touchMask;

    /// <summary>
    /// True when slot no is shown, which after ResetDraw means it holds a quest.
    /// </summary>
    public bool    IsQuestDraw( int no )
    {
        return  m_questWindow[no].gameObject.activeSelf;
    }

    public void StartDraw( AliMain.NoReturnNoArgumentFunc endFunc , ImageLoadManager manager , GameObject touchMask )
    {
        m_manager = manager;
        m_endFunc = endFunc;
        m_touchMask = touchMask;

        // Both arrays are recreated on every StartDraw, so reopening the menu draws a fresh random
        // set.
        m_questList = new int[m_questWindow.Length];
        m_questDay = new int[m_questWindow.Length];

        {
            QuestData[] list = GlobalFileData.GetQuestDatas();

            List<int>  questList = new List<int>();

            short        con = GlobalData.GetContribution();
            int[] qlist = GlobalData.GetQuest();
            // Candidates are quests whose required contribution is at or below the player's and
            // whose id is not already in the player's quest list.
            for ( int i = 0 ; i < list.Length ; i++ )
            {
                if ( list[i].contribution <= con )
                {
                    bool    flag = true;
                    for ( int j = 0 ; j < qlist.Length ; j++ )
                    {
                        if ( qlist[j] == list[i].id )
                        {
                            flag = false;
                            break;
                        }
                    }
                    if ( flag )
                    {
                        questList.Add( list[i].id );
                    }
                }
            }

            // Each id gets a random sort key, and then only as many ids as there are windows are
            // kept. For example, 10 candidates and 6 windows leave 6 random picks.
            questList = questList.OrderBy( a => { return AliMain.GetRandom( 100000 ); } ).ToList();

            if ( questList.Count > m_questList.Length )
            {
                questList.RemoveRange( m_questWindow.Length , questList.Count - m_questWindow.Length );
            }

            // The picked subset is then shown in ascending id order.
            questList.Sort();

            // Slots beyond the picked count get id 0, and their day entry keeps the 0 the new
            // array started with.
            for ( int i = 0 ; i < m_questList.Length ; i++ )
            {
                if ( i < questList.Count )
                {
                    m_questList[i] = questList[i];
                    m_questDay[i] = GlobalFileData.GetQuestData( questList[i] ).day;
                }
                else
                {
                    m_questList[i] = 0;
                }
            }
        }

        ResetDraw();
        //  戻るボタン
        m_backBtn.SetStart( -1 , OnSelect , OnPush , m_touchMask );

        // The cursor starts on the back button.
        OnSelect( -1 );
    }

    /// <summary>
    /// Shows and rebinds a window for every non-zero slot and hides the rest. It runs again after a
    /// contract removes a slot, so the remaining quests move up.
    /// </summary>
    public void ResetDraw()
    {
        for ( int i = 0 ; i < m_questWindow.Length ; i++ )
        {
            if ( m_questList[i] > 0 )
            {
                m_questWindow[i].gameObject.SetActive( true );
                m_questWindow[i].SetStart( i , m_questList[i] , m_questDay[i] , OnSelect , OnPush , m_manager , m_touchMask , SelectInfo );
            }
            else
            {
                m_questWindow[i].gameObject.SetActive( false );
            }
        }
    }

    /// <summary>
    /// Records the cursor and highlights only the matching window, or only the back button when no
    /// is negative. This method is also the select callback handed to every button.
    /// </summary>
    public void OnSelect( int no )
    {
        m_select = no;
        for ( int i = 0 ; i < m_questWindow.Length ; i++ )
        {
            m_questWindow[i].SetSelect( i == no );
        }
        m_backBtn.SetSelect( no < 0 );
    }

    /// <summary>
    /// Press handler for all buttons. A negative no is the back button and calls the end callback;
    /// otherwise the slot's quest is contracted if both checks below pass.
    /// </summary>
    public void OnPush( int no )
    {
        if ( no >= 0 )
        {
            if ( m_questList[no] > 0 )
            {
                // Refuses when the player cannot take another quest or lacks the library flag for
                // the quest's alchemy item. Each refusal plays the error sound and shows a short
                // message, leaving the state unchanged.
                if ( !GlobalData.IsAddQuest() )
                {
                    StaticSE.SEPlay( GLOBAL_SE_DEFINE.GLOBAL_SE_ERROR_NO );
                    m_oneTText.StartDraw( GlobalData.GetStringData( "ST_QUEST_FAIL_MAX" ) );
                    return;
                }
                QuestData    data = GlobalFileData.GetQuestData( m_questList[no] );
                if ( !GlobalData.IsLibraryFlag( data.alchemyItemId ) )
                {
                    StaticSE.SEPlay( GLOBAL_SE_DEFINE.GLOBAL_SE_ERROR_NO );
                    m_oneTText.StartDraw( GlobalData.GetStringData( "ST_QUEST_FAIL_NO_LEARNING" ) );
                    return;
                }


                // Registers the contract with the slot's day value, then removes the slot by
                // shifting later entries left. For example, slots [5,8,12,0] become [5,12,0,0]
                // after pushing index 1.
                GlobalData.AddQuest( data.id , m_questDay[no] );

                for ( int i = no ; i < m_questList.Length ; i++ )
                {
                    if ( i + 1 < m_questList.Length )
                    {
                        m_questList[i] = m_questList[i + 1];
                        m_questDay[i] = m_questDay[i + 1];
                    }
                    else
                    {
                        m_questList[i] = 0;
                        m_questDay[i] = 0;
                    }
                }

                ResetDraw();

                OnSelect( -1 );

                // Shows the confirmation message and switches to phase 1, so KeyInput feeds the
                // scene window until it closes.
                m_scene.StartWindow( GlobalData.GetStringData( "ST_QUEST_CONTRACT_OK" ) );
                m_phase = 1;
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
    /// Per-frame input handler. Phase 0 ignores all keys while any button is still playing its
    /// press animation.
    /// </summary>
    public void KeyInput() 
    {
        switch ( m_phase )
        {
            case 0:
                for ( int i = 0 ; i < m_questWindow.Length ; i++ )
                {
                    if ( m_questWindow[i].IsPushAnim() )
                    {
                        return;
                    }
                }
                if ( m_backBtn.IsPushAnim() )
                {
                    return;
                }

                {
                    // The grid is two rows of end columns. With 6 windows end is 3, so index 4 is
                    // row 1, column 1. Cursor moves are made by calling OnPush on the target
                    // button, the same call the A key uses.
                    int end = m_questWindow.Length / 2;

                    if ( GameInput.IsKeyDown( GameInput.INPUT_KEY_ID.INPUT_KEY_A ) )
                    {
                        if ( m_select < 0 )
                        {
                            m_backBtn.OnPush();
                        }
                        else
                        {
                            m_questWindow[m_select].OnPush();
                        }
                    }
                    else if ( GameInput.IsKeyDown( GameInput.INPUT_KEY_ID.INPUT_KEY_START ) )
                    {
                        // Start opens the highlighted quest's info, which acts only when that
                        // window's info icon is shown.
                        if ( m_select >= 0 )
                        {
                            m_questWindow[m_select].OnInfoBtn();
                        }
                    }
                    else if ( GameInput.IsKeyDown( GameInput.INPUT_KEY_ID.INPUT_KEY_B ) )
                    {
                        // B moves the cursor to the back button and presses it.
                        OnSelect( -1 );
                        m_backBtn.OnPush();
                    }
                    else if ( GameInput.IsKeyOnDown( GameInput.INPUT_KEY_ID.INPUT_KEY_UP ) )
                    {
                        // From the back button, Up goes to the last visible window and is ignored
                        // if none is visible. From the top row it goes to the back button;
                        // otherwise it moves one row up.
                        if ( m_select < 0 )
                        {
                            for ( int i = ( m_questWindow.Length - 1 ) ; i >= 0 ; i-- )
                            {
                                if ( m_questWindow[i].gameObject.activeSelf )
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
                            if ( m_select < end )
                            {
                                m_select = -1;
                            }
                            else
                            {
                                m_select -= end;
                            }
                        }

                        if ( m_select < 0 )
                        {
                            m_backBtn.OnPush();
                        }
                        else
                        {
                            m_questWindow[m_select].OnPush();
                        }
                    }
                    else if ( GameInput.IsKeyOnDown( GameInput.INPUT_KEY_ID.INPUT_KEY_DOWN ) )
                    {
                        // From the back button, Down goes to window 0 if it is shown. From the top
                        // row it goes to the window below if shown, otherwise to the back button,
                        // and Down from the bottom row also goes to the back button.
                        if ( m_select < 0 )
                        {
                            if ( m_questWindow[0].gameObject.activeSelf )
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
                            if ( m_select < end )
                            {
                                if ( m_questWindow[m_select + end].gameObject.activeSelf )
                                {
                                    m_select += end;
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
                            m_questWindow[m_select].OnPush();
                        }
                    }
                    else if ( GameInput.IsKeyOnDown( GameInput.INPUT_KEY_ID.INPUT_KEY_LEFT ) )
                    {
                        // Left stays within the row and is blocked at column 0.
                        if ( m_select >= 0 && ( m_select % end ) > 0 )
                        {
                            m_select--;
                            m_questWindow[m_select].OnPush();
                        }
                    }
                    else if ( GameInput.IsKeyOnDown( GameInput.INPUT_KEY_ID.INPUT_KEY_RIGHT ) )
                    {
                        // Right stays within the row and is blocked at the last column or by a
                        // hidden neighbour. It presses the neighbour without changing m_select
                        // here.
                        if ( m_select >= 0 && ( m_select % end ) < end - 1 && m_questWindow[m_select + 1].gameObject.activeSelf )
                        {
                            m_questWindow[m_select + 1].OnPush();
                        }
                    }
                }

                break;
            // Phase 1 waits for the scene's message window to close.
            case 1:
                m_scene.WindowInput();
                if ( !m_scene.IsWindow() )
                {
                    m_phase = 0;
                }
                break;
            // Phase 2 forwards input to the library window until it reports itself inactive.
            case 2:
                m_library.KeyInput();
                if ( !m_library.IsActive() )
                {
                    m_phase = 0;
                }
                break;
        }
    }

    /// <summary>
    /// Info callback from a QuestMenuWindow. It is ignored unless the grid has input, and otherwise
    /// opens the library for that slot's quest id.
    /// </summary>
    public void SelectInfo( int no )
    {
        if ( m_phase == 0 )
        {
            m_phase = 2;
            m_library.StartDraw( m_manager , m_questList[no] );
        }
    }
}
