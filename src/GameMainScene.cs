/*
 * Runs the main gameplay scene as a per-frame state machine. Update moves through load, fade,
 * sleep, script and scene-change phases. KeyInput sends controller presses either to the focused
 * panel or to whichever window owns input in the current phase. The panels are the left quest and
 * menu column, the centre 8x8 item grid, and the right cauldron slots and buttons. The
 * Set...Cursor methods keep m_selectTag, m_slectLeft, m_selectRight and the grid position in step,
 * and each ends with SetCursor and ItemInfoMiniReset so the highlight and the info panel follow
 * the selection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameMainScene : ParentScene
{
	/// <summary>
	/// Labels filled once in LOAD_WAIT from localized strings. Indices 0 to 13 must exist, and
	/// several pairs receive the same string.
	/// </summary>
	public Text[]				m_changeText;
	public ItemObjectManager	m_itemObjectManager;
	public ItemCursor			m_itemCursor;
	public StorageWindow		m_storageWindow;
	public DayWindow			m_dayWindow;
	public LvGage				m_lvGage;
	public MoneyDraw			m_moneyDraw;
	public StaminaDraw			m_staminaDraw;
	public AlchemyMove			m_alchemyDraw;
	public QuestDraw			m_questDraw;
	public ItemInfoMini			m_itemInfoMini;
	public PresentBox			m_presentBox;
	public LDButton[]			m_ldButton;
	public SaveLoadWindow		m_saveLoadWindow;
	public LibraryWindow		m_libraryWindow;
	public AlchemyLibraryWindow	m_alchemyLibraryWindow;
	public OneTimeText			m_oneTimeText;
	public SynthesisiStorageWindow	m_alchemyStorageWindow;
	public AlchemyClearWindow	m_alchemyClearWindow;
	public ItemLibraryWindow	m_itemLibraryWindow;
	public ItemBoxLibraryWindow	m_itemBoxLibraryWindow;
	public GameObject			m_touchMask;
	public SwitchBtnIcon[]		m_switchBtnIcon;
	public ScriptMove			m_script;
	public GameObject			m_lastSaveMat;
	public BaseMenuButton		m_keyBtn;

	/// <summary>
	/// Left-column entries. The first nine are ordered so that value = quest slot * 3 + item, and
	/// the three CLEAR entries follow in slot order. The slot and item arithmetic in
	/// LeftTagKeyInput, ChangeTagLeft, ItemInfoMiniReset and SetQuestItemCursor depends on this
	/// order. SetLDCursor also depends on it: it adds LDButtonNo 0 to 3 to SELECT_MAP to reach
	/// SELECT_MAP through SELECT_LOAD.
	/// </summary>
	enum LEFT_SELECT
	{
		QUEST1_ITEM1,
		QUEST1_ITEM2,
		QUEST1_ITEM3,
		QUEST2_ITEM1,
		QUEST2_ITEM2,
		QUEST2_ITEM3,
		QUEST3_ITEM1,
		QUEST3_ITEM2,
		QUEST3_ITEM3,
		QUEST1_CLEAR,
		QUEST2_CLEAR,
		QUEST3_CLEAR,
		SELECT_MAP,
		SELECT_BET,
		SELECT_SAVE,
		SELECT_LOAD,
		SELECT_PRESENT_BOX,
	};

	/// <summary>
	/// Update and KeyInput each switch on this value, and WAIT is the idle phase in which most
	/// Start... methods are accepted. Phases with no case in either switch, such as ALCHEMY_WAIT
	/// and END, leave the scene idle until some method sets a new phase.
	/// </summary>
	enum PHASE
	{
		START,
		LOAD_WAIT,
		BI_WAIT,
		WAIT,
		WINDOW_WAIT,
		STORAGE_WINDOW_WAIT,
		ALCHEMY_STORAGE,
		ALCHEMY_CANCEL,
		ALCHEMY_CLEAR,
		ALCHEMY_CLEAR_CHECK,

		ALCHEMY_WAIT,
		ALCHEMY_LIBRARY_WINDOW,
		ITEM_LIBRARY_WINDOW,
		ITEM_BOX_LIBRARY_WINDOW,
		LIBRARY,

		BED_CHECK,
		SAVE_LOAD_CHECK,
		BED_BO_WAIT,
		BED_WAIT,
		BED_FAIL_QUEST_WAIT,

		TOWN_BO_WAIT,
		LOAD_BO_WAIT,
		END_BO_WAIT,
		CLEAR_BO_WAIT,

		SCRIPT_WAIT,
		
		LAST_SAVE_SCRIPTEND_WAIT,
		LAST_SAVE_BI_WAIT,
		LAST_SAVE_WAIT,
		LAST_SAVE_BO_WAIT,

		KEY_CONFIG_WAIT,
		END,
	};

	/// <summary>
	/// Indexes into m_ldButton. In SetLDCursor, values 0 to 3 map onto the left column, while
	/// LIBRARY and ALCHEMY_STORAGE map to right-column values 10 and 11.
	/// </summary>
	enum LDButtonNo
	{
		TOWN_BACK,
		BED,
		SAVE,
		LOAD,
		LIBRARY,
		ALCHEMY_STORAGE,
	};

	/// <summary>
	/// Begins on the present box. ChangeTagLeft returns the cursor to whatever entry was stored
	/// here last.
	/// </summary>
	private LEFT_SELECT		m_slectLeft = LEFT_SELECT.SELECT_PRESENT_BOX;
	private enum SELECT_TAG
	{
		LEFT,
		CENTER,
		RIGHT,
	}
	private PHASE			m_phase;
	/// <summary>
	/// Set by StartScript and restored when a script finishes, so the scene resumes the phase that
	/// was interrupted.
	/// </summary>
	private PHASE			m_oldPhase;
	/// <summary>
	/// Holds the last eight key presses, oldest at index 0. KeyInput shifts it left on each new
	/// press.
	/// </summary>
	GameInput.INPUT_KEY_ID[]	m_debugCmd = new GameInput.INPUT_KEY_ID[8];
	SELECT_TAG				m_selectTag;
	int						m_itemObjectX;
	int						m_itemObjectY;
	/// <summary>
	/// Values 0 to 2 are cauldron item slots; 10 is the library button and 11 is the
	/// alchemy-storage button. ChangeTagRight subtracts 6 to turn 10 and 11 back into LDButtonNo 4
	/// and 5.
	/// </summary>
	int						m_selectRight;
	/// <summary>
	/// Written by ClearQuest. On the clear path it holds a quest id, read by ALCHEMY_CLEAR_CHECK.
	/// On the cancel path it holds the slot index, read by ALCHEMY_CANCEL.
	/// </summary>
	int						m_clearQuestId;
	/// <summary>
	/// Shared by BED_WAIT and LAST_SAVE_SCRIPTEND_WAIT. Each path resets it to 0 before entering
	/// its phase.
	/// </summary>
	float					m_timer;

	/// <summary>
	/// Gives each of the 17 on-screen key icons its key, so m_switchBtnIcon needs at least 17
	/// entries. It runs again when key configuration closes so the icons are redrawn.
	/// </summary>
	void SetKeyBtn()
	{
		m_switchBtnIcon[0].SetDraw(GameInput.INPUT_KEY_ID.INPUT_KEY_START);
		for ( int i = 1 ; i <= 5 ; i++ )
		{
			m_switchBtnIcon[i].SetDraw(GameInput.INPUT_KEY_ID.INPUT_KEY_A);
		}
		for ( int i = 6 ; i <= 7 ; i++ )
		{
			m_switchBtnIcon[i].SetDraw(GameInput.INPUT_KEY_ID.INPUT_KEY_X);
		}
		for ( int i = 8 ; i <= 11 ; i++ )
		{
			m_switchBtnIcon[i].SetDraw(GameInput.INPUT_KEY_ID.INPUT_KEY_Y);
		}
		m_switchBtnIcon[12].SetDraw(GameInput.INPUT_KEY_ID.INPUT_KEY_SELECT);
		m_switchBtnIcon[13].SetDraw(GameInput.INPUT_KEY_ID.INPUT_KEY_R2);
		m_switchBtnIcon[14].SetDraw(GameInput.INPUT_KEY_ID.INPUT_KEY_Y);
		m_switchBtnIcon[15].SetDraw(GameInput.INPUT_KEY_ID.INPUT_KEY_X);
		m_switchBtnIcon[16].SetDraw(GameInput.INPUT_KEY_ID.INPUT_KEY_L2);
	}

	void Start()
	{
		base.Start();

		// Must run before anything calls StartScript. The real UI setup waits in LOAD_WAIT until
		// the data is ready.
		m_script.SetInit(this,m_main);
		SetKeyBtn();
		m_itemObjectManager.Init();
		m_phase = PHASE.LOAD_WAIT;
		m_selectTag = SELECT_TAG.CENTER;
		m_itemCursor.SetPos(0,0);

		GlobalData.SetLibraryFlag(1);
	}

	void OnDestroy()
	{
	}

	void Update()
	{
		// KeyInput runs before the phase switch, so a phase it sets is handled by the switch in
		// the same frame.
		base.Update();

		KeyInput();

		switch ( m_phase )
		{
		case PHASE.LOAD_WAIT:
			// Both item data and save data must be ready. Until then the scene re-checks every
			// frame.
			if ( GlobalFileData.IsItemInit() && GlobalData.IsLoad() )
			{
				Debug.Log( m_phase );
				m_changeText[0].text = GlobalData.GetStringData("ST_SAVE");
				m_changeText[1].text = GlobalData.GetStringData("ST_LOAD");
				m_changeText[2].text = m_changeText[6].text = GlobalData.GetStringData("ST_DELETEBOX");
				m_changeText[3].text = m_changeText[9].text = GlobalData.GetStringData("ST_MERGE");
				m_changeText[4].text = GlobalData.GetStringData("ST_STORAGE");
				m_changeText[5].text = GlobalData.GetStringData("ST_ALCHEMY");
				m_changeText[7].text = m_changeText[8].text = GlobalData.GetStringData("ST_USE");
				m_changeText[10].text = GlobalData.GetStringData("ST_CANCEL");
				m_changeText[11].text = GlobalData.GetStringData("ST_STORAGE");
				m_changeText[12].text = GlobalData.GetStringData("ST_RETURN_BACK");
				m_changeText[13].text = GlobalData.GetStringData("ST_TITLE004");
				m_itemObjectManager.InitLoad();
				m_dayWindow.SetDay();
				m_lvGage.DrawStart(LvUp);
				m_moneyDraw.DrawStart();
				m_staminaDraw.DrawStart();
				m_alchemyDraw.DrawStart();
				m_questDraw.DrawStart();
				m_questDraw.SetClearCheck(m_alchemyDraw);
				m_presentBox.DrawStart();
				m_keyBtn.SetStart(0,null,OnKeyConfigSelect,m_touchMask);
				m_keyBtn.SetSelect(true);
				for ( int i = 0 ; i < m_ldButton.Length ; i++ )
				{
					m_ldButton[i].DrawStart();
				}
				m_itemInfoMini.ChangeText();
				SetItemCusorPos(0,0);
				// The phase is set before any StartScript call below, so StartScript stores
				// BI_WAIT as the phase to resume. Script 1 resumes BI_WAIT and then starts script
				// 15, which stores BI_WAIT again, so the fade-in still completes into WAIT.
				m_phase = PHASE.BI_WAIT;
				SetLoadingVisible(false);
				BGMPlay(BGM_NO.BGM_GAME);
				// On the first play, without SCRIPT1_FLAG, the scene uses a slower 2-second fade
				// and script 1. Otherwise, once SCRIPT8_FLAG is set, it plays script 9 if that has
				// not been seen, or else checks for the ending.
				if ( !GlobalData.IsFlag(GlobalData.FLAG_ID.SCRIPT1_FLAG) )
				{
					BWIn(2.0f);
					StartScript(1);
				}
				else
				{
					BWIn(0.5f);
					if ( GlobalData.IsFlag(GlobalData.FLAG_ID.SCRIPT8_FLAG) )
					{
						if ( !GlobalData.IsFlag(GlobalData.FLAG_ID.SCRIPT9_FLAG) )
						{
							StartScript(9);
						}
						else
						{
							// When the day is 10 or later, this replaces BI_WAIT with the ending
							// fade.
							CheckEnding();
						}
					}
				}
			}
			break;
		case PHASE.BI_WAIT:
			if ( IsBWOIEnd() )
			{
				m_phase = PHASE.WAIT;
			}
			break;
		case PHASE.WINDOW_WAIT:
			WindowInput();
			if ( !IsWindow() )
			{
				m_phase = PHASE.WAIT;
			}
			break;
		case PHASE.BED_CHECK:
			WindowInput();
			if ( !IsWindow() )
			{
				// Button 0 is the affirmative choice of the yes/no window opened by StartBed.
				if ( GetWindowSelectButton() == 0 )
				{
					BGMPlay(-1);
					BlackOut(0.5f);
					m_phase = PHASE.BED_BO_WAIT;
				}
				else
				{
					m_phase = PHASE.WAIT;
				}
			}
			break;
		case PHASE.BED_BO_WAIT:
			if ( IsBWOIEnd() )
			{
				// From day 9 onward, sleeping goes straight to the end scene without advancing the
				// day. For example, on day 8 the sleep sound plays and the scene waits 2 seconds,
				// while on day 9 the end scene loads.
				if ( GlobalData.GetDay() >= 9 )
				{
					m_phase = PHASE.LAST_SAVE_BO_WAIT;
				}
				else
				{
					StaticSE.SEPlay(GLOBAL_SE_DEFINE.GLOBAL_SE_BED_NO);
					m_timer = 0;
					m_phase = PHASE.BED_WAIT;
					GlobalData.SetStamina(0);
				}
			}
			break;
		case PHASE.BED_WAIT:
			m_timer += Time.deltaTime;
			if ( m_timer >= 2.0f )
			{
				m_staminaDraw.DrawStart();
				// When AddDay returns false, a quest-failed message appears and its window must
				// close before the fade-in.
				if ( !GlobalData.AddDay(1) )
				{
					StaticSE.SEPlay(GLOBAL_SE_DEFINE.GLOBAL_SE_QUEST_FAIL_NO);
					StartWindow(GlobalData.GetStringData("ST_QUEST_FAIL"),0,null,null);
					m_phase = PHASE.BED_FAIL_QUEST_WAIT;
				}
				else
				{
					BGMPlay(BGM_NO.BGM_GAME);
					m_phase = PHASE.BI_WAIT;
					CheckEnding();
					BWIn(0.5f);
				}
				// This runs on both branches, so the day display and quest list show the new day
				// even while the failure message is open.
				m_dayWindow.SetDay();
				m_questDraw.DrawStart();
				m_questDraw.SetClearCheck(m_alchemyDraw);
			}
			break;
		case PHASE.BED_FAIL_QUEST_WAIT:
			WindowInput();
			if ( !IsWindow() )
			{
				BGMPlay(BGM_NO.BGM_GAME);
				m_phase = PHASE.BI_WAIT;
				CheckEnding();
				BWIn(0.5f);
			}
			break;
		case PHASE.LOAD_BO_WAIT:
			if ( IsBWOIEnd() )
			{
				SetLoadingVisible(true);
				// END has no case in either switch, so the scene does nothing more while the next
				// scene loads.
				NextScene(SCENE_NO.RELOAD_SCENE_ID);
				m_phase = PHASE.END;
			}
			break;
		case PHASE.TOWN_BO_WAIT:
			if ( IsBWOIEnd() )
			{
				// Writes grid, present box and cauldron state before the town scene loads.
				SaveDataSet();
				SetLoadingVisible(true);
				NextScene(SCENE_NO.TOWN_SCENE_ID);
				m_phase = PHASE.END;
			}
			break;
		case PHASE.LAST_SAVE_BO_WAIT:
			if ( IsBWOIEnd() )
			{
				BGMPlay(-1);
				SetLoadingVisible(true);
				NextScene(SCENE_NO.END_SCENE_ID);
				m_phase = PHASE.END;
			}
			break;
		case PHASE.LAST_SAVE_SCRIPTEND_WAIT:
			// Waits half a second after the last save window opens, then fades in over it.
			m_timer += Time.deltaTime;
			if ( m_timer >= 0.5f )
			{
				m_phase = PHASE.LAST_SAVE_BI_WAIT;
				BWIn(0.5f);
			}
			break;
		case PHASE.LAST_SAVE_BI_WAIT:
			if ( IsBWOIEnd() )
			{
				m_phase = PHASE.LAST_SAVE_WAIT;
			}
			break;
		case PHASE.SCRIPT_WAIT:
			m_script.KeyInput();
			if ( m_script.IsEnd() )
			{
				// Script 1 sets its flag and chains straight into script 15. Scripts 16 and 17
				// start the final save flow. Any other script simply resumes the stored phase.
				int no = m_script.GetScriptNo();
				switch ( no )
				{
				case 1:
					m_phase = m_oldPhase;
					GlobalData.SetFlag(GlobalData.FLAG_ID.SCRIPT1_FLAG);
					StartScript(15);
					break;
				case 16:
				case 17:
					m_lastSaveMat.SetActive(true);
					// Resets with EndReset, stores the current scene state, then opens the save
					// window. Its callback, LastSaveEndFunc, fades to the end scene whatever the
					// player chooses.
					GlobalData.EndReset();
					SaveDataSet();
					m_saveLoadWindow.StartDraw(true,LastSaveEndFunc,true);
					m_timer = 0;
					m_phase = PHASE.LAST_SAVE_SCRIPTEND_WAIT;
					break;
				default:
					m_phase = m_oldPhase;
					break;
				}
			}
			break;
		case PHASE.KEY_CONFIG_WAIT:
			m_main.KeyConfigInput();
			if ( !m_main.IsKeyConfig() )
			{
				SetKeyBtn();
				m_phase = PHASE.WAIT;
			}
			break;
		}
	}

	/// <summary>
	/// For example, on day 10, LastSaveEndFunc fades out and the next frames in LAST_SAVE_BO_WAIT
	/// load the end scene. Days below 10 change nothing.
	/// </summary>
	public void CheckEnding()
	{
		if ( GlobalData.GetDay() >= 10 )
		{
			LastSaveEndFunc(true);
		}
	}

	/// <summary>
	/// Linear search of the ids returned by GetSynthesisItemId. It returns true on the first match
	/// and false for an empty array.
	/// </summary>
	public bool EndingItemUse(int id)
	{
		int[] itemID = GlobalData.GetSynthesisItemId();
		foreach ( int iID in itemID )
		{
			if ( iID == id )
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns early while the touch mask is shown or an item object is moving. Key presses in
	/// those frames reach neither the panels nor the key history.
	/// </summary>
	public void KeyInput()
	{
		if ( m_touchMask.activeSelf )
		{
			return;
		}
		if ( m_itemObjectManager.IsItemObjectMove() )
		{
			return;
		}
		// Walks every key id from INPUT_KEY_A to INPUT_KEY_R2 by enum value, pushing each pressed
		// key onto the eight-entry history.
		for ( GameInput.INPUT_KEY_ID i = GameInput.INPUT_KEY_ID.INPUT_KEY_A ; i <= GameInput.INPUT_KEY_ID.INPUT_KEY_R2 ; i++ )
		{
			if ( GameInput.IsKeyDown(i) )
			{
				for ( int j = 0 ; j < m_debugCmd.Length-1 ; j++ )
				{
					m_debugCmd[j] = m_debugCmd[j+1];
				}
				m_debugCmd[m_debugCmd.Length-1] = i;

				// When the eight most recent presses match this exact sequence, 99999999 is added
				// through m_moneyDraw.
				if 
				(
					m_debugCmd[0] == GameInput.INPUT_KEY_ID.INPUT_KEY_R2
					&& m_debugCmd[1] == GameInput.INPUT_KEY_ID.INPUT_KEY_L
					&& m_debugCmd[2] == GameInput.INPUT_KEY_ID.INPUT_KEY_B
					&& m_debugCmd[3] == GameInput.INPUT_KEY_ID.INPUT_KEY_X
					&& m_debugCmd[4] == GameInput.INPUT_KEY_ID.INPUT_KEY_X
					&& m_debugCmd[5] == GameInput.INPUT_KEY_ID.INPUT_KEY_B
					&& m_debugCmd[6] == GameInput.INPUT_KEY_ID.INPUT_KEY_L
					&& m_debugCmd[7] == GameInput.INPUT_KEY_ID.INPUT_KEY_R
				) {
					m_moneyDraw.AddMoney(99999999);
				}


			}
		}

		// In WAIT, input goes to the focused panel. In window phases the open window gets the
		// keys, and the scene returns to WAIT once that window reports inactive.
		switch ( m_phase )
		{
		case PHASE.WAIT:
			switch ( m_selectTag )
			{
			case SELECT_TAG.LEFT:		LeftTagKeyInput();		break;
			case SELECT_TAG.CENTER:		CenterTagKeyInput();	break;
			case SELECT_TAG.RIGHT:		RightTagKeyInput();		break;
			}
			break;
		case PHASE.STORAGE_WINDOW_WAIT:
			m_storageWindow.KeyInput();
			if ( !m_storageWindow.IsActive() )
			{
				m_phase = PHASE.WAIT;
			}
			break;
		case PHASE.ALCHEMY_STORAGE:
			m_alchemyStorageWindow.KeyInput();
			if ( !m_alchemyStorageWindow.IsActive() )
			{
				m_phase = PHASE.WAIT;
			}
			break;
		case PHASE.ALCHEMY_LIBRARY_WINDOW:
			m_alchemyLibraryWindow.KeyInput();
			if ( !m_alchemyLibraryWindow.IsActive() )
			{
				m_phase = PHASE.WAIT;
			}
			break;
		case PHASE.ITEM_LIBRARY_WINDOW:
			m_itemLibraryWindow.KeyInput();
			if ( !m_itemLibraryWindow.IsActive() )
			{
				m_phase = PHASE.WAIT;
			}
			break;
		case PHASE.ITEM_BOX_LIBRARY_WINDOW:
			m_itemBoxLibraryWindow.KeyInput();
			if ( !m_itemBoxLibraryWindow.IsActive() )
			{
				m_phase = PHASE.WAIT;
			}
			break;
		case PHASE.ALCHEMY_CLEAR:
			m_alchemyClearWindow.KeyInput();
			if ( !m_alchemyClearWindow.IsActive() )
			{
				// After the clear window closes, a yes/no prompt follows. Choosing yes adds the
				// same quest again with its id and day from the quest data.
				StartYNWindow(GlobalData.GetStringData("ST_QUEST_RENZOKU"));
				m_phase = PHASE.ALCHEMY_CLEAR_CHECK;
			}
			break;
		case PHASE.ALCHEMY_CLEAR_CHECK:
			WindowInput();
			if ( !IsWindow() )
			{
				if ( GetWindowSelectButton() == 0 )
				{
					QuestData questData = GlobalFileData.GetQuestData(m_clearQuestId);
					GlobalData.AddQuest(questData.id,questData.day);
					m_questDraw.DrawStart();
					m_questDraw.SetClearCheck(m_alchemyDraw);
				}
				m_phase = PHASE.WAIT;
			}
			break;
		case PHASE.ALCHEMY_CANCEL:
			WindowInput();
			if ( !IsWindow() )
			{
				if ( GetWindowSelectButton() == 0 )
				{
					// On yes, contribution drops by 5, the slot in m_clearQuestId is emptied, the
					// quest list is redrawn, and the cursor moves to TOWN_BACK.
					GlobalData.AddContribution(-5);
					GlobalData.SetQuest(m_clearQuestId,0);
					m_questDraw.DrawStart();
					m_questDraw.SetClearCheck(m_alchemyDraw);
					SetLDCursor((int)LDButtonNo.TOWN_BACK);
				}
				m_phase = PHASE.WAIT;
			}
			break;
		case PHASE.LIBRARY:
			m_libraryWindow.KeyInput();
			if ( !m_libraryWindow.IsActive() )
			{
				m_phase = PHASE.WAIT;
			}
			break;
		// These phases are not left by polling here. The save window ends them through
		// SaveLoadEndFunc or LastSaveEndFunc.
		case PHASE.SAVE_LOAD_CHECK:
			m_saveLoadWindow.KeyInput();
			break;
		case PHASE.LAST_SAVE_WAIT:
			m_saveLoadWindow.KeyInput();
			break;
		}
	}

	/// <summary>
	/// Used by both the A button and the direction handlers in the left and right panels.
	/// </summary>
	void LDButtonOnPush(LDButtonNo no)
	{
		m_ldButton[(int)no].OnPush();
	}

	/// <summary>
	/// The right panel has cauldron slots 0 to 2 in a row, with storage (11) and library (10)
	/// buttons below them. LEFT from slot 0 or from storage returns to the grid, and LEFT from
	/// library goes to storage. RIGHT goes from storage to library. UP from either button goes to
	/// slot 0, and DOWN from any slot goes to storage. Pressing A with m_selectRight between 3 and
	/// 9 does nothing.
	/// </summary>
	void RightTagKeyInput()
	{
		if ( GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_A) )
		{
			if ( m_selectRight < 3 )
			{
				m_alchemyDraw.OnAlchemyItemClick(m_selectRight);
			}
			else
			{
				switch ( m_selectRight )
				{
				case 10:	LDButtonOnPush(LDButtonNo.LIBRARY);	break;
				case 11:	LDButtonOnPush(LDButtonNo.ALCHEMY_STORAGE);	break;
				}
			}
		}
		else
		{
			if ( GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_L) )
			{
				StaticSE.CursorSePlay();
				// Returns to the grid cell last used, because m_itemObjectX and m_itemObjectY keep
				// their values while another panel has focus.
				SetItemCusorPos(m_itemObjectX,m_itemObjectY);
			}
			else if ( GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_LEFT) )
			{
				if ( m_selectRight == 0 || m_selectRight == 11 )
				{
					StaticSE.CursorSePlay();
					SetItemCusorPos(m_itemObjectX,m_itemObjectY);
				}
				else
				{
					if ( m_selectRight < 3 )
					{
						StaticSE.CursorSePlay();
						SetAlchemyItemCursor(m_selectRight-1);
					}
					else
					{
						StaticSE.CursorSePlay();
						SetLDCursor((int)LDButtonNo.ALCHEMY_STORAGE);
					}
				}
			}
			else if ( GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_RIGHT) )
			{
				if ( m_selectRight < 2 )
				{
					StaticSE.CursorSePlay();
					SetAlchemyItemCursor(m_selectRight+1);
				}
				else if ( m_selectRight == 11 )
				{
					StaticSE.CursorSePlay();
					SetLDCursor((int)LDButtonNo.LIBRARY);
				}
			}
			else if ( GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_UP) )
			{
				if ( m_selectRight >= 10 )
				{
					StaticSE.CursorSePlay();
					SetAlchemyItemCursor(0);
				}
			}
			else if ( GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_DOWN) )
			{
				if ( m_selectRight < 3 )
				{
					StaticSE.CursorSePlay();
					SetLDCursor((int)LDButtonNo.ALCHEMY_STORAGE);
				}
			}
			else if ( GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_SELECT) )
			{
				m_alchemyDraw.OnCauldronPush();
			}
			else if ( GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_L2) )
			{
				m_keyBtn.OnPush();
			}
		}
	}

	/// <summary>
	/// Performs the same check as the START key in the centre panel.
	/// </summary>
	public void InfoBtnStart()
	{
		if ( m_itemInfoMini.IsInfoBtnActive() )
		{
			m_itemInfoMini.OnInfoBtn();
		}
	}

	/// <summary>
	/// A, X, Y and R2 go to the item info panel. Arrows move within the 0 to 7 grid. Leaving the
	/// left or right edge switches panel; for example, RIGHT at x = 7 calls ChangeTagRight. UP or
	/// DOWN at the top or bottom edge does nothing and plays no sound.
	/// </summary>
	void CenterTagKeyInput()
	{
		if ( GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_A) )
		{
			m_itemInfoMini.InputA();
		}
		else if ( GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_X) )
		{
			m_itemInfoMini.InputX();
		}
		else if ( GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_Y) )
		{
			m_itemInfoMini.InputY();
		}
		else if ( GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_R2) )
		{
			m_itemInfoMini.InputZR();
		}
		else if ( GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_START) )
		{
			if ( m_itemInfoMini.IsInfoBtnActive() )
			{
				m_itemInfoMini.OnInfoBtn();
			}
		}
		else
		{
			if ( GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_L) )
			{
				StaticSE.CursorSePlay();
				ChangeTagLeft();
			}
			else if ( GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_R) )
			{
				StaticSE.CursorSePlay();
				ChangeTagRight();
			}
			else if ( GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_LEFT) )
			{
				StaticSE.CursorSePlay();
				if ( m_itemObjectX > 0 )
				{
					SetItemCusorPos(m_itemObjectX-1,m_itemObjectY);
				}
				else
				{
					ChangeTagLeft();
				}
			}
			else if ( GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_RIGHT) )
			{
				StaticSE.CursorSePlay();
				if ( m_itemObjectX < 7 )
				{
					SetItemCusorPos(m_itemObjectX+1,m_itemObjectY);
				}
				else
				{
					ChangeTagRight();
				}
			}
			else if ( GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_UP) )
			{
				if ( m_itemObjectY > 0 )
				{
					StaticSE.CursorSePlay();
					SetItemCusorPos(m_itemObjectX,m_itemObjectY-1);
				}
			}
			else if ( GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_DOWN) )
			{
				if ( m_itemObjectY < 7 )
				{
					StaticSE.CursorSePlay();
					SetItemCusorPos(m_itemObjectX,m_itemObjectY+1);
				}
			}
			else if ( GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_SELECT) )
			{
				m_alchemyDraw.OnCauldronPush();
			}
			else if ( GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_L2) )
			{
				m_keyBtn.OnPush();
			}
		}
	}

	/// <summary>
	/// A pushes the selected entry. Direction keys move between quest items, CLEAR entries and the
	/// menu buttons, often by pushing the neighbouring button.
	/// </summary>
	void LeftTagKeyInput()
	{
		if ( GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_A) )
		{
			switch ( m_slectLeft )
			{
			case LEFT_SELECT.SELECT_MAP:
				LDButtonOnPush(LDButtonNo.TOWN_BACK);
				break;
			case LEFT_SELECT.SELECT_BET:
				LDButtonOnPush(LDButtonNo.BED);
				break;
			case LEFT_SELECT.SELECT_PRESENT_BOX:
				m_presentBox.OnPush();
				break;
			case LEFT_SELECT.SELECT_SAVE:
				LDButtonOnPush(LDButtonNo.SAVE);
				break;
			case LEFT_SELECT.SELECT_LOAD:
				LDButtonOnPush(LDButtonNo.LOAD);
				break;
			case LEFT_SELECT.QUEST1_CLEAR:
			case LEFT_SELECT.QUEST2_CLEAR:
			case LEFT_SELECT.QUEST3_CLEAR:
				// For example, QUEST2_CLEAR (10) minus QUEST1_CLEAR (9) gives quest slot 1.
				int qidNo = ((int)m_slectLeft) - (int)(LEFT_SELECT.QUEST1_CLEAR);
				m_questDraw.OnBtnClick(qidNo);
				break;
			}
		}
		else
		{
			if ( GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_START) )
			{
				// START only opens item info on the nine quest item entries.
				if ( m_slectLeft <= LEFT_SELECT.QUEST3_ITEM3 )
				{
					m_itemInfoMini.OnInfoBtn();
				}
			}
			else
			{
				if ( GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_R) )
				{
					StaticSE.CursorSePlay();
					SetItemCusorPos(m_itemObjectX,m_itemObjectY);
				}
				else if ( GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_LEFT) )
				{
					if ( m_slectLeft <= LEFT_SELECT.QUEST3_CLEAR )
					{
						int slot;
						int item;
						// For example, QUEST2_ITEM3 (5) gives item 5 % 3 = 2 and slot 5 / 3 = 1.
						// CLEAR entries get item -1.
						if ( m_slectLeft <= LEFT_SELECT.QUEST3_ITEM3 )
						{
							slot = (int)m_slectLeft;
							item = slot % 3;
							slot /= 3;
						}
						else
						{
							slot = ((int)m_slectLeft) - (int)(LEFT_SELECT.QUEST1_CLEAR);
							item = -1;
						}
						// From item 0 this passes -1, the cursor value SetQuestItemCursor treats
						// as the slot's CLEAR entry. On a CLEAR entry, LEFT does nothing.
						if ( item >= 0 )
						{
							StaticSE.CursorSePlay();
							m_questDraw.OnClick(slot,item-1);
						}
					}
					else switch ( m_slectLeft )
					{
					case LEFT_SELECT.SELECT_MAP:
						break;
					case LEFT_SELECT.SELECT_BET:
						LDButtonOnPush(LDButtonNo.TOWN_BACK);
						break;
					case LEFT_SELECT.SELECT_PRESENT_BOX:
						LDButtonOnPush(LDButtonNo.BED);
						break;
					case LEFT_SELECT.SELECT_SAVE:
						LDButtonOnPush(LDButtonNo.TOWN_BACK);
						break;
					case LEFT_SELECT.SELECT_LOAD:
						LDButtonOnPush(LDButtonNo.SAVE);
						break;
					}
				}
				else if ( GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_RIGHT) )
				{
					if ( m_slectLeft <= LEFT_SELECT.QUEST3_CLEAR )
					{
						int slot;
						int item;
						if ( m_slectLeft <= LEFT_SELECT.QUEST3_ITEM3 )
						{
							slot = (int)m_slectLeft;
							item = slot % 3;
							slot /= 3;
						}
						else
						{
							slot = ((int)m_slectLeft) - (int)(LEFT_SELECT.QUEST1_CLEAR);
							item = -1;
						}
						// From a CLEAR entry (-1) this goes to item 0. From item 2 it leaves for
						// the grid.
						if ( item < 2 )
						{
							StaticSE.CursorSePlay();
							m_questDraw.OnClick(slot,item+1);
						}
						else
						{
							StaticSE.CursorSePlay();
							SetItemCusorPos(m_itemObjectX,m_itemObjectY);
						}
					}
					else switch ( m_slectLeft )
					{
					case LEFT_SELECT.SELECT_MAP:
						LDButtonOnPush(LDButtonNo.BED);
						break;
					case LEFT_SELECT.SELECT_BET:
						StaticSE.CursorSePlay();
						m_presentBox.OnPush();
						break;
					case LEFT_SELECT.SELECT_SAVE:
						LDButtonOnPush(LDButtonNo.LOAD);
						break;
					default:
						StaticSE.CursorSePlay();
						SetItemCusorPos(m_itemObjectX,m_itemObjectY);
						break;
					}
				}
				else if ( GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_UP) )
				{
					if 
					(
						m_slectLeft <= LEFT_SELECT.QUEST3_CLEAR
						|| m_slectLeft == LEFT_SELECT.SELECT_BET
						|| m_slectLeft == LEFT_SELECT.SELECT_PRESENT_BOX
						|| m_slectLeft == LEFT_SELECT.SELECT_MAP
					) {
						int slot;
						int item;
						if ( m_slectLeft <= LEFT_SELECT.QUEST3_ITEM3 )
						{
							slot = (int)m_slectLeft;
							item = slot % 3;
							slot /= 3;
						}
						else if ( m_slectLeft <= LEFT_SELECT.QUEST3_CLEAR )
						{
							slot = ((int)m_slectLeft) - (int)(LEFT_SELECT.QUEST1_CLEAR);
							item = -1;
						}
						else
						{
							// The three menu buttons start the search below the last slot, so
							// slots 2, 1 and 0 are tried and the cursor lands on item 0 of the
							// lowest visible quest. If no quest is shown, nothing moves.
							slot = 3;
							item = 0;
						}
						// Searches upward for the nearest slot that IsQuestDraw reports as shown,
						// keeping the same item column.
						for ( slot-- ; slot >= 0 ; slot-- )
						{
							if ( m_questDraw.IsQuestDraw(slot) )
							{
								StaticSE.CursorSePlay();
								m_questDraw.OnClick(slot,item);
								break;
							}
						}
					}
					else switch ( m_slectLeft )
					{
					case LEFT_SELECT.SELECT_SAVE:
						LDButtonOnPush(LDButtonNo.BED);
						break;
					case LEFT_SELECT.SELECT_LOAD:
						StaticSE.CursorSePlay();
						m_presentBox.OnPush();
						break;
					}
				}
				else if ( GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_DOWN) )
				{
					if ( m_slectLeft <= LEFT_SELECT.QUEST3_CLEAR )
					{
						int slot;
						int item;
						if ( m_slectLeft <= LEFT_SELECT.QUEST3_ITEM3 )
						{
							slot = (int)m_slectLeft;
							item = slot % 3;
							slot /= 3;
						}
						else
						{
							slot = ((int)m_slectLeft) - (int)(LEFT_SELECT.QUEST1_CLEAR);
							item = -1;
						}
						// Searches downward for the next shown slot. return skips the fallback, so
						// only when none is found does the TOWN_BACK button get pushed.
						for ( slot++ ; slot < 3 ; slot++ )
						{
							if ( m_questDraw.IsQuestDraw(slot) )
							{
								StaticSE.CursorSePlay();
								m_questDraw.OnClick(slot,item);
								return;
							}
						}
						LDButtonOnPush(LDButtonNo.TOWN_BACK);
					}
					else switch ( m_slectLeft )
					{
					case LEFT_SELECT.SELECT_BET:
						LDButtonOnPush(LDButtonNo.SAVE);
						break;
					case LEFT_SELECT.SELECT_PRESENT_BOX:
						LDButtonOnPush(LDButtonNo.LOAD);
						break;
					}
				}
				else if ( GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_SELECT) )
				{
					m_alchemyDraw.OnCauldronPush();
				}
				else if ( GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_L2) )
				{
					m_keyBtn.OnPush();
				}
			}
		}
	}

	/// <summary>
	/// Copies grid, present box and cauldron state into the shared save data. It is called before
	/// the town scene loads and before the final save window.
	/// </summary>
	public void SaveDataSet()
	{
		m_itemObjectManager.SaveDataSet();
		m_presentBox.SaveDataSet();
		m_alchemyDraw.SaveDataSet();
	}

	/// <summary>
	/// The grid cursor is only shown while the centre panel has focus; any other request hides it.
	/// </summary>
	public void ItemCusorDraw(bool on)
	{
		if ( on && m_selectTag == SELECT_TAG.CENTER )
		{
			m_itemCursor.SetDraw(on);
		}
		else
		{
			m_itemCursor.SetDraw(false);
		}
	}

	/// <summary>
	/// kind selects the highlight: 0 is a grid cell (num1, num2), 1 a cauldron slot, 2 a quest
	/// (slot, item), 3 the present box, and 4 the LD button num1. Every kind not chosen is switched
	/// off with false or -1.
	/// </summary>
	void SetCursor(int kind, int num1, int num2)
	{
		if ( kind == 0 )
		{
			m_itemCursor.SetPos(num1,num2);
		}
		else
		{
			m_itemCursor.SetDraw(false);
		}
		if ( kind == 1 )
		{
			m_alchemyDraw.DrawCursor(num1);
		}
		else
		{
			m_alchemyDraw.DrawCursor(-1);
		}
		if ( kind == 2 )
		{
			m_questDraw.SelectCursor(num1,num2);
		}
		else
		{
			m_questDraw.SelectCursor(-1,-1);
		}
		m_presentBox.SelectCursor( kind == 3 );
		for ( int i = 0 ; i < m_ldButton.Length ; i++ )
		{
			m_ldButton[i].SelectCursor( kind == 4 && i == num1 );
		}
	}

	/// <summary>
	/// Shows what the focused entry holds, using (0, 0, null) for nothing. For the left panel it
	/// shows the quest recipe's item id from itemIds with count 0; CLEAR and menu entries show
	/// nothing.
	/// </summary>
	public void ItemInfoMiniReset()
	{
		if ( m_selectTag == SELECT_TAG.CENTER )
		{
			ItemObject itemObject = m_itemObjectManager.GetItemObject(m_itemObjectX, m_itemObjectY);
			if ( itemObject == null )
			{
				m_itemInfoMini.SetDraw(0,0,null);
			}
			else
			{
				m_itemInfoMini.SetDraw(itemObject.GetItemId(),itemObject.GetItemNum(),itemObject);
			}
		}
		else if ( m_selectTag == SELECT_TAG.RIGHT )
		{
			if ( m_selectRight < 3 )
			{
				AlchemyItem alchemyItem = m_alchemyDraw.GetAlchemyItem(m_selectRight);
				if ( alchemyItem == null )
				{
					m_itemInfoMini.SetDraw(0,0,null);
				}
				else
				{
					m_itemInfoMini.SetDraw(alchemyItem.GetItemId(),alchemyItem.GetItemNum(),alchemyItem);
				}
			}
			else
			{
				m_itemInfoMini.SetDraw(0,0,null);
			}
		}
		else if ( m_selectTag == SELECT_TAG.LEFT )
		{
			if ( m_slectLeft <= LEFT_SELECT.QUEST3_ITEM3 )
			{
				int slot = (int)m_slectLeft;
				int item = slot % 3;
				slot /= 3;
				QuestOne questOne = m_questDraw.GetQuestOne(slot);
				AlchemyData alchemyData = questOne.GetAlchemyData();
				if ( alchemyData == null )
				{
					m_itemInfoMini.SetDraw(0,0,null);
				}
				else
				{
					m_itemInfoMini.SetDraw(alchemyData.itemIds[item],0,null);
				}
			}
			else
			{
				m_itemInfoMini.SetDraw(0,0,null);
			}
		}
	}

	/// <summary>
	/// Does not clamp x or y. Callers keep both in 0 to 7.
	/// </summary>
	public void SetItemCusorPos(int x, int y )
	{
		m_itemObjectX = x;
		m_itemObjectY = y;
		m_selectTag = SELECT_TAG.CENTER;
		SetCursor(0,x,y);
		ItemInfoMiniReset();
	}

	/// <summary>
	/// Restores the last right-panel selection. For example, 10 - 6 = 4 is LIBRARY and 11 - 6 = 5
	/// is ALCHEMY_STORAGE.
	/// </summary>
	void ChangeTagRight()
	{
		if ( m_selectRight < 3 )
		{
			SetAlchemyItemCursor(m_selectRight);
		}
		else
		{
			SetLDCursor(m_selectRight-6);
		}
	}

	public void SetAlchemyItemCursor(int no)
	{
		m_selectRight = no;
		m_selectTag = SELECT_TAG.RIGHT;
		SetCursor(1,no,0);
		ItemInfoMiniReset();
	}

	/// <summary>
	/// Restores the last left-panel selection, splitting quest entries back into slot and item as
	/// SetQuestItemCursor expects.
	/// </summary>
	void ChangeTagLeft()
	{
		if ( m_slectLeft <= LEFT_SELECT.QUEST3_CLEAR )
		{
			int slot;
			int item;
			if ( m_slectLeft <= LEFT_SELECT.QUEST3_ITEM3 )
			{
				slot = (int)m_slectLeft;
				item = slot % 3;
				slot /= 3;
			}
			else
			{
				slot = ((int)m_slectLeft) - (int)(LEFT_SELECT.QUEST1_CLEAR);
				item = -1;
			}
			SetQuestItemCursor(slot,item);
		}
		else if ( m_slectLeft == LEFT_SELECT.SELECT_PRESENT_BOX )
		{
			SetPresentBoxCursor();
		}
		else
		{
			// SELECT_MAP through SELECT_LOAD minus SELECT_MAP gives LDButtonNo 0 to 3. The present
			// box is handled above, so it never reaches this line.
			SetLDCursor((int)m_slectLeft-(int)LEFT_SELECT.SELECT_MAP);
		}
	}

	public void SetQuestItemCursor(int no, int cursor)
	{
		m_selectTag = SELECT_TAG.LEFT;
		if ( cursor < 0 )
		{
			// A negative cursor selects the slot's CLEAR entry; for example, no 2 gives
			// QUEST3_CLEAR.
			m_slectLeft = LEFT_SELECT.QUEST1_CLEAR+no;
		}
		else
		{
			// For example, slot 1 item 2 gives 3+2 = 5.
			m_slectLeft = (LEFT_SELECT)(no*3+cursor);
		}
		SetCursor(2,no,cursor);
		ItemInfoMiniReset();
	}

	public void SetPresentBoxCursor()
	{
		m_selectTag = SELECT_TAG.LEFT;
		m_slectLeft = LEFT_SELECT.SELECT_PRESENT_BOX;
		SetCursor(3,0,0);
		ItemInfoMiniReset();
	}

	/// <summary>
	/// LIBRARY and ALCHEMY_STORAGE put focus on the right panel. The other buttons set the
	/// left-column entry.
	/// </summary>
	public void SetLDCursor(int no)
	{
		if ( no == (int)LDButtonNo.LIBRARY )
		{
			m_selectRight = 10;
			m_selectTag = SELECT_TAG.RIGHT;
		}
		else if ( no == (int)LDButtonNo.ALCHEMY_STORAGE )
		{
			m_selectRight = 11;
			m_selectTag = SELECT_TAG.RIGHT;
		}
		else
		{
			m_selectTag = SELECT_TAG.LEFT;
			m_slectLeft = LEFT_SELECT.SELECT_MAP+no;
		}
		SetCursor(4,no,0);
		ItemInfoMiniReset();
	}

	public Vector2Int GetIteCusorPos()
	{
		return m_itemCursor.GetPos();
	}

	public bool IsItemCusorDraw()
	{
		return m_itemCursor.IsCursorDraw();
	}

	/// <summary>
	/// Ignored unless the scene is in WAIT, so a second request while a window is open is dropped.
	/// </summary>
	public void StartStorageWindow(List<ItemObject.ItemOneData> storageItem)
	{
		if ( m_phase == PHASE.WAIT )
		{
			m_phase = PHASE.STORAGE_WINDOW_WAIT;
			StaticSE.KetteiSePlay();
			m_storageWindow.SetStart(storageItem);
		}
	}

	public void AddExp(int exp)
	{
		m_lvGage.AddExp(exp);
	}

	public void AddMoney(int money)
	{
		m_moneyDraw.AddMoney(money);
	}

	public void UseStamina(int stamina)
	{
		m_staminaDraw.UseStamina(stamina);
	}

	public void LvUp()
	{
		m_staminaDraw.LvUp();
	}

	public ItemObject GetItemObjectFromWorldPos(Vector2 pos)
	{
		return m_alchemyDraw.GetItemObjectFromWorldPos(pos);
	}
	
	/// <summary>
	/// Once SCRIPT8_FLAG is set, scripts 9, 10 and 11 each block one trip, in that order. When only
	/// SCRIPT12_FLAG is missing, it is set and the trip proceeds.
	/// </summary>
	public void MoveTown()
	{
		if ( GlobalData.IsFlag(GlobalData.FLAG_ID.SCRIPT8_FLAG) )
		{
			if ( !GlobalData.IsFlag(GlobalData.FLAG_ID.SCRIPT9_FLAG) )
			{
				StartScript(9);
				return;
			}
			else if ( !GlobalData.IsFlag(GlobalData.FLAG_ID.SCRIPT10_FLAG) )
			{
				StartScript(10);
				return;
			}
			else if ( !GlobalData.IsFlag(GlobalData.FLAG_ID.SCRIPT11_FLAG) )
			{
				StartScript(11);
				return;
			}
			else if ( !GlobalData.IsFlag(GlobalData.FLAG_ID.SCRIPT12_FLAG) )
			{
				GlobalData.SetFlag(GlobalData.FLAG_ID.SCRIPT12_FLAG);
			}
		}

		m_phase = PHASE.TOWN_BO_WAIT;
		BlackOut(0.5f);
	}

	/// <summary>
	/// Without SCRIPT2_FLAG, script 15 plays instead of the sleep prompt. After SCRIPT8_FLAG,
	/// scripts 9 to 12 play one per attempt before sleeping is offered.
	/// </summary>
	public void StartBed()
	{
		if ( !GlobalData.IsFlag(GlobalData.FLAG_ID.SCRIPT2_FLAG) )
		{
			StartScript(15);
			return;
		}
		else if ( GlobalData.IsFlag(GlobalData.FLAG_ID.SCRIPT8_FLAG) )
		{
			if ( !GlobalData.IsFlag(GlobalData.FLAG_ID.SCRIPT9_FLAG) )
			{
				StartScript(9);
				return;
			}
			else if ( !GlobalData.IsFlag(GlobalData.FLAG_ID.SCRIPT10_FLAG) )
			{
				StartScript(10);
				return;
			}
			else if ( !GlobalData.IsFlag(GlobalData.FLAG_ID.SCRIPT11_FLAG) )
			{
				StartScript(11);
				return;
			}
			else if ( !GlobalData.IsFlag(GlobalData.FLAG_ID.SCRIPT12_FLAG) )
			{
				StartScript(12);
				return;
			}
		}

		m_phase = PHASE.BED_CHECK;
		StartYNWindow(GlobalData.GetStringData("ST_BED"));
	}

	/// <summary>
	/// Only acts in WAIT, where it shows the ST_TRIAL2 message without changing phase.
	/// </summary>
	public void SaveLoadStart(bool save)
	{
		if ( m_phase != PHASE.WAIT )
		{
			return;
		}
		StartOneTimeText(GlobalData.GetStringData("ST_TRIAL2"));
	}

	/// <summary>
	/// back true returns to WAIT. false fades out, and LOAD_BO_WAIT then reloads the scene.
	/// </summary>
	public void SaveLoadEndFunc(bool back)
	{
		if ( back )
		{
			m_phase = PHASE.WAIT;
		}
		else
		{
			BlackOut(0.5f);
			m_phase = PHASE.LOAD_BO_WAIT;
		}
	}

	/// <summary>
	/// The argument is ignored. Any close of the final save window fades to the end scene.
	/// </summary>
	public void LastSaveEndFunc(bool back)
	{
		BlackOut(0.5f);
		m_phase = PHASE.LAST_SAVE_BO_WAIT;
	}
	
	public void StartLibrary()
	{
		if ( m_phase != PHASE.WAIT )
		{
			return;
		}
		m_phase = PHASE.LIBRARY;
		m_libraryWindow.StartDraw(m_itemObjectManager);
	}

	public void StartAlchemyStorage()
	{
		if ( m_phase != PHASE.WAIT )
		{
			return;
		}
		m_phase = PHASE.ALCHEMY_STORAGE;
		m_alchemyStorageWindow.StartDraw(m_itemObjectManager);
	}

	public void StartWindowWait(string text)
	{
		m_phase = PHASE.WINDOW_WAIT;
		StartWindow(text,0,null,null);
	}

	public void StartOneTimeText(string str)
	{
		m_oneTimeText.StartDraw(str);
	}

	public void SetQuestClearCheck()
	{
		m_questDraw.SetClearCheck(m_alchemyDraw);
	}

	public void StartAlchemyWindow(int id)
	{
		if ( m_phase != PHASE.WAIT )
		{
			return;
		}
		m_phase = PHASE.ALCHEMY_LIBRARY_WINDOW;
		m_alchemyLibraryWindow.StartDraw(m_itemObjectManager.GetManager(),id);
	}

	/// <summary>
	/// ALCHEMY_WAIT has no case in KeyInput, so panel input stops until EndAlchemy restores WAIT.
	/// </summary>
	public void StartAlchemy()
	{
		m_phase = PHASE.ALCHEMY_WAIT;
	}
	public void EndAlchemy()
	{
		m_phase = PHASE.WAIT;
	}

	/// <summary>
	/// qidNo is the quest slot index into GetQuest, and an id of 0 or less marks an empty slot,
	/// which is ignored. If IsAlcheymStorage accepts the quest, the scene pays the sell price, adds
	/// 1 contribution, empties the slot and opens the clear window. Otherwise it asks whether to
	/// cancel the quest.
	/// </summary>
	public void ClearQuest(int no, int qidNo)
	{
		if ( m_phase != PHASE.WAIT )
		{
			return;
		}
		int qid = GlobalData.GetQuest()[qidNo];
		if ( qid <= 0 )
		{
			return;
		}
		QuestData questData = GlobalFileData.GetQuestData(qid);
		if ( m_itemObjectManager.IsAlcheymStorage(qid,true) )
		{
			m_clearQuestId = qid;
			m_alchemyClearWindow.StartDraw(questData.id,questData.sell,m_itemObjectManager);
			AddMoney(questData.sell);
			GlobalData.AddContribution(1);
			GlobalData.SetQuest(qidNo,0);
			m_questDraw.DrawStart();
			m_questDraw.SetClearCheck(m_alchemyDraw);
			SetLDCursor((int)LDButtonNo.TOWN_BACK);
			m_phase = PHASE.ALCHEMY_CLEAR;
			StaticSE.SEPlay(GLOBAL_SE_DEFINE.GLOBAL_SE_QUEST_CLEAR_NO);
		}
		else
		{
			m_clearQuestId = qidNo;
			StaticSE.KetteiSePlay();

			StartYNWindow(GlobalData.GetStringData("ST_QUEST_CANCEL"));
			m_phase = PHASE.ALCHEMY_CANCEL;
		}
	}

	public void StartItemLibraryWindow(int id)
	{
		if ( m_phase != PHASE.WAIT )
		{
			return;
		}
		m_itemLibraryWindow.StartDraw(id,0,m_itemObjectManager.GetManager());
		m_phase = PHASE.ITEM_LIBRARY_WINDOW;
	}

	public void StartItemBoxLibraryWindow(int id)
	{
		if ( m_phase != PHASE.WAIT )
		{
			return;
		}
		m_itemBoxLibraryWindow.StartItemBoxListDraw(id);
		m_phase = PHASE.ITEM_BOX_LIBRARY_WINDOW;
	}

	public void SetTouchMask(bool active)
	{
		m_touchMask.SetActive(active);
	}

	public AlchemyItem GetNoItemAlchemyItem()
	{
		return m_alchemyDraw.GetNoItemAlchemyItem();
	}
	/// <summary>
	/// Stores the current phase before switching. Code inside SCRIPT_WAIT must first restore
	/// m_oldPhase, as script 1's handler does, or SCRIPT_WAIT itself would be stored.
	/// </summary>
	public void StartScript(int no)
	{
		m_script.StartDraw(no);

		m_oldPhase = m_phase;
		m_phase = PHASE.SCRIPT_WAIT;
	}

	/// <summary>
	/// Callback given to m_keyBtn in LOAD_WAIT and only accepted in WAIT. KEY_CONFIG_WAIT then
	/// polls m_main until configuration ends and refreshes the key icons.
	/// </summary>
	public void OnKeyConfigSelect(int no)
	{
		if ( m_phase != PHASE.WAIT )
		{
			return;
		}
		m_phase = PHASE.KEY_CONFIG_WAIT;
		m_main.StartKeyConfig();
	}
}
