/*
 * Runs the main menu as a per-frame phase machine: Update acts on m_phase, and the callbacks
 * handed to each sub-menu's StartDraw (SelectEnd, ShopEnd, QuestEnd, GuildEnd, MapEnd,
 * MapGetItemEnd) move it into a blackout phase, after which the next screen is activated and faded
 * in. Tutorial scripts interrupt through StartScript, which saves the current phase in m_oldPhase
 * and restores it when the script ends, and progress flags in GlobalData decide which script plays
 * and which menu choice is accepted. Choosing a map leads to the expedition sequence, where days
 * are added, items are rolled into the present box, and the scene moves on to the next day or the
 * ending.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class MainMenuScene : ParentScene
{
	/// <summary>
	/// Phases ending in _BI wait for a fade-in and those ending in _BO wait for a fade-out, both by
	/// polling IsBWOIEnd; the plain _WAIT phases forward key input to their menu each frame.
	/// </summary>
	private enum PHASE
	{
		START,          //開始
		LOAD_WAIT,		//アセット読み込み待ち
		BI_WAIT,		//ブラックイン　待ち
		SELECT_WAIT,    //メニュー選択　待ち
		SELECT_WAIT_BO, //メニュー選択　BO
		SHOP_WAIT_BI,   //ショップ待ち　BI
		SHOP_WAIT,      //ショップ待ち
		SHOP_WAIT_BO,   //ショップ待ち　BO
		QUEST_WAIT_BI,  //クエスト待ち　BI
		QUEST_WAIT,     //クエスト待ち
		QUEST_WAIT_BO,   //クエスト待ち　BO
		GUILD_WAIT_BI,  //ギルド待ち　BI
		GUILD_WAIT,     //ギルド待ち
		GUILD_WAIT_BO,   //ギルド待ち　BO
		MAP_WAIT_BI,     //マップ待ち　BI
		MAP_WAIT,        //マップ待ち
		MAP_WAIT_BO,     //マップ待ち　BO
		MAP_SE_WAIT,     //マップ　SE待ち
		MAP_ITEM_GET_WAIT_BI,  //入手アイテム画面　BI
		MAP_ITEM_GET_WAIT,     //入手アイテム画面
		QUEST_FAILE_WAIT,      //クエスト失敗　入手アイテム画面終了　→　一日を超える
		MAP_ITEM_GET_WAIT_BO,  //入手アイテム画面　BO
		WINDOW_WAIT,		   //ウインドウ待ち
		SCRIPT_WAIT,		   //スクリプト待ち
		END_BO_WAIT,		   //エンディング移行　BO
		END,			       //終了
	}
	public MainMenuSelect m_menuSelect;
	public ShopMenu m_shopMenu;
	public QuestMenu m_questMenu;
	public GuildMenu m_guildMenu;
	public MapMenu m_mapMenu;
	public ItemGetWindow m_itemGetWindow;
	public GameObject m_itemGetWindowMat;
	public GameObject m_touchMask;
	public ScriptMove m_script;

	private PHASE m_phase;
	/// <summary>
	/// Holds a single saved phase, which is written by StartScript and restored in SCRIPT_WAIT when
	/// the script ends.
	/// </summary>
	private PHASE m_oldPhase;
	/// <summary>
	/// Menu index from SelectEnd, kept until the fade-out finishes so that SELECT_WAIT_BO knows
	/// which sub-menu to open.
	/// </summary>
	private int m_no;
	/// <summary>
	/// Map id from MapEnd; 0 means the map menu was left without ordering a trip.
	/// </summary>
	private int m_map;
	/// <summary>
	/// Result of GlobalData.AddDay for the current trip; false makes MapGetItemEnd show the quest
	/// failure window.
	/// </summary>
	private bool m_questCheck;
	/// <summary>
	/// Seconds counted in MAP_SE_WAIT since the go-to-map sound started.
	/// </summary>
	private float m_timer;

	/// <summary>
	/// One loader is shared by the shop, quest and guild menus and by the item-get window.
	/// </summary>
	private ImageLoadManager m_imageLoadManager = new ImageLoadManager();


	private void Start()
	{
		base.Start();

		//　アセット読み込み待ち
		m_phase = PHASE.LOAD_WAIT;
		m_script.SetInit(this, m_main);
	}

	private void OnDestroy()
    {
    }

	// Update is called once per frame
	private void Update()
	{
		//ベース更新
		base.Update();

		switch (m_phase)
		{
			//--------------------------------
			//  アセット読み込み待ち
			//--------------------------------
			case PHASE.LOAD_WAIT:
				if (GlobalFileData.IsItemInit() && GlobalData.IsLoad())
				{
					m_menuSelect.StartDraw(this.SelectEnd, m_touchMask);
					// BI_WAIT is set before StartScript so that it is the phase saved and resumed
					// when the script ends; at most one of scripts 2 and 13 starts here.
					m_phase = PHASE.BI_WAIT;
					BWIn();
					//  読み込み完了
					//  ロード中画面を消す
					SetLoadingVisible(false);

					//  通常時スクリプト２番
					if (!GlobalData.IsFlag(GlobalData.FLAG_ID.SCRIPT2_FLAG))
						StartScript(2);
					else if (!GlobalData.IsFlag(GlobalData.FLAG_ID.SCRIPT13_FLAG))
						StartScript(13);

					break;
				}
				break;
			
			//  ブラックイン　待ち
			case PHASE.BI_WAIT:
				if (IsBWOIEnd())
				{
					m_phase = PHASE.SELECT_WAIT;
				}
				break;
			//----------------------------------
			//メニュー選択　待ち
			//----------------------------------
			case PHASE.SELECT_WAIT:
				m_menuSelect.KeyInput();
				break;
			case PHASE.SELECT_WAIT_BO:
				if (IsBWOIEnd())
				{
					// m_no matches the button index: 0 shop, 1 quest, 2 guild, 3 map; choice 4
					// never reaches here because SelectEnd sends it to END_BO_WAIT.
					switch (m_no)
					{
						case 0: //ショップ
							m_shopMenu.gameObject.SetActive(true);
							m_shopMenu.StartDraw(this.ShopEnd, m_imageLoadManager, m_touchMask);
							m_phase = PHASE.SHOP_WAIT_BI;
							if (!GlobalData.IsFlag(GlobalData.FLAG_ID.SCRIPT3_FLAG))
								StartScript(3);
							break;
						case 1: //クエスト
							m_questMenu.gameObject.SetActive(true);
							m_questMenu.StartDraw(this.QuestEnd, m_imageLoadManager, m_touchMask);
							m_phase = PHASE.QUEST_WAIT_BI;
							break;
						case 2: //ギルド
							m_guildMenu.gameObject.SetActive(true);
							m_guildMenu.StartDraw(this.GuildEnd, m_imageLoadManager, m_touchMask);
							m_phase = PHASE.GUILD_WAIT_BI;
							break;
						case 3: //マップ
							m_mapMenu.gameObject.SetActive(true);
							// charaId 0 opens the map menu for the player's own party, which
							// MapMenu charges no money for but gates on stamina.
							m_mapMenu.StartDraw(0, this.MapEnd, m_touchMask);
							m_phase = PHASE.MAP_WAIT_BI;
							break;
					}
					// The fade-in starts only after the new menu is active, so it reveals that
					// menu.
					BWIn();
				}
				break;
			//----------------------------------
			//ショップ　待ち
			//----------------------------------
			case PHASE.SHOP_WAIT_BI:
				if (IsBWOIEnd())
				{
					m_phase = PHASE.SHOP_WAIT;
				}
				break;
			case PHASE.SHOP_WAIT:
				m_shopMenu.KeyInput();
				break;
			case PHASE.SHOP_WAIT_BO:
				if (IsBWOIEnd())
				{
					m_shopMenu.gameObject.SetActive(false);
					// Returning to BI_WAIT reuses the main menu without calling StartDraw again,
					// so the earlier highlight is kept.
					m_phase = PHASE.BI_WAIT;
					BWIn();

					//スクリプト
					if (!GlobalData.IsFlag(GlobalData.FLAG_ID.SCRIPT4_FLAG))
						StartScript(4);

				}
				break;
			//----------------------------------
			//クエスト　待ち
			//----------------------------------
			case PHASE.QUEST_WAIT_BI:
				if (IsBWOIEnd())
				{
					m_phase = PHASE.QUEST_WAIT;

					//スクリプト
					if (!GlobalData.IsFlag(GlobalData.FLAG_ID.SCRIPT14_FLAG))
					{
						StartScript(14);
						// Flag 14 is set as soon as the script starts, so later visits to the
						// quest menu skip it.
						GlobalData.SetFlag(GlobalData.FLAG_ID.SCRIPT14_FLAG);
					}
				}
				break;
			case PHASE.QUEST_WAIT:
				m_questMenu.KeyInput();
				break;
			case PHASE.QUEST_WAIT_BO:
				if (IsBWOIEnd())
				{
					m_questMenu.gameObject.SetActive(false);
					m_phase = PHASE.BI_WAIT;
					BWIn();
				}
				break;
			//----------------------------------
			//ギルド　待ち
			//----------------------------------
			case PHASE.GUILD_WAIT_BI:
				if (IsBWOIEnd())
				{
					m_phase = PHASE.GUILD_WAIT;

					//スクリプト
					if (!GlobalData.IsFlag(GlobalData.FLAG_ID.SCRIPT5_FLAG))
						StartScript(5);
				}
				break;
			case PHASE.GUILD_WAIT:
				m_guildMenu.KeyInput();
				break;
			case PHASE.GUILD_WAIT_BO:
				if (IsBWOIEnd())
				{
					m_guildMenu.gameObject.SetActive(false);
					m_phase = PHASE.BI_WAIT;
					BWIn();

					//スクリプト
					if (!GlobalData.IsFlag(GlobalData.FLAG_ID.SCRIPT7_FLAG))
						StartScript(7);
				}
				break;
			//----------------------------------
			//-マップ　待ち
			//----------------------------------
			case PHASE.MAP_WAIT_BI:
				if (IsBWOIEnd())
				{
					m_phase = PHASE.MAP_WAIT;

					//スクリプト
					if (!GlobalData.IsFlag(GlobalData.FLAG_ID.SCRIPT8_FLAG))
						StartScript(8);
				}
				break;
			case PHASE.MAP_WAIT:
				m_mapMenu.KeyInput();
				break;
			case PHASE.MAP_WAIT_BO:
				if (IsBWOIEnd())
				{
					m_mapMenu.gameObject.SetActive(false);
					// A positive m_map means a trip was confirmed; a 0 from the back button fades
					// straight back to the menu.
					if (m_map > 0)
					{
						m_phase = PHASE.MAP_SE_WAIT;
						StaticSE.SEPlay(GLOBAL_SE_DEFINE.GLOBAL_SE_GO_MAP_NO);
						m_timer = 0.0f;
					}
					else
					{
						m_phase = PHASE.BI_WAIT;
						BWIn();
					}
				}
				break;
			case PHASE.MAP_SE_WAIT:

				m_timer += Time.deltaTime;
				// After 1.5 s the trip resolves: the map is read with lv.move for its day count,
				// which AddDay consumes, then read again with lv.harvest for the table that
				// GetRandomMapItemId draws from.
				if (m_timer >= 1.5f)
				{
					//  守護隊のレベルIDを取得
					LvData lv = GlobalFileData.GetLvData(GlobalData.GetExp());

					//　マップデータを読み込む（一日分だけ）
					MapData map = GlobalFileData.GetMapData(m_map, lv.move);

					//　一日追加
					m_questCheck = GlobalData.AddDay((short)map.day);

					//  アイテムを入手
					//　マップデータを読み込む(残り分)
					map = GlobalFileData.GetMapData(m_map, lv.harvest);

					//　入手数を決める(守護隊レベルとランダム)
					int num = lv.carry + 1 + AliMain.GetRandom(3);
					// Example: with carry 6 the count starts at 7 before the random part is added,
					// and any total above 8 is clipped to 8.
					if (num > 8)
						num = 8;            //上限8

					int[] it;
					bool boxFull = false;

					//  アイテムテーブルを決める
					if (!GlobalData.IsFlag(GlobalData.FLAG_ID.SCRIPT8_FLAG))
					{
						Debug.Log("Set 8");
						// While flag 8 is unset, the trip yields these three fixed items and then
						// sets the flag, so every later trip rolls its items at random.
						num = 3;
						it = new int[num];
						it[0] = 1001;
						it[1] = 1021;
						it[2] = 1041;
						GlobalData.SetFlag(GlobalData.FLAG_ID.SCRIPT8_FLAG);
					}
					else
					{
						//  アイテムテーブルを生成
						it = new int[num];
						for (int i = 0; i < it.Length; i++)
						{
							it[i] = GlobalFileData.GetRandomMapItemId(map);
						}
					}

					//  テーブルに従って、入手
					bool get;
					for (int i = 0; i < it.Length; i++)
					{
						//  入手
						get = GlobalData.AddPresentBoxItem(it[i]);
						// An item that does not fit in the present box is zeroed so the window can
						// skip it, and boxFull tells the window that some were lost.
						if (!get)
						{
							boxFull = true;
							it[i] = 0;
						}
					}

					//  アイテム入手画面表示
					m_itemGetWindowMat.SetActive(true);
					// The item window receives the array with any zeroed entries and calls
					// MapGetItemEnd once it is closed.
					m_itemGetWindow.StartDraw(m_imageLoadManager, it, boxFull, this.MapGetItemEnd);
					m_phase = PHASE.MAP_ITEM_GET_WAIT_BI;
					BWIn();
				}
				break;
			case PHASE.MAP_ITEM_GET_WAIT_BI:
				if (IsBWOIEnd())
				{
					m_phase = PHASE.MAP_ITEM_GET_WAIT;
				}
				break;
			case PHASE.MAP_ITEM_GET_WAIT:
				m_itemGetWindow.KeyInput();
				break;
			//----------------------------------
			//  クエスト失敗
			//----------------------------------
			case PHASE.QUEST_FAILE_WAIT:
				// After the failure window closes, the flow joins the normal end-of-day fade-out.
				WindowInput();
				if (!IsWindow())
				{
					m_phase = PHASE.END_BO_WAIT;
					BlackOut();
				}
				break;
			//----------------------------------
			// エンディング移行　BO
			//----------------------------------
			case PHASE.END_BO_WAIT:
				if (IsBWOIEnd())
				{
					// Reached from a finished trip and from menu choice 4; a day count of 10 or
					// more loads the ending scene, and anything lower reloads the game main scene
					// for the next day. END then has no case, so NextScene is called only once.
					if (GlobalData.GetDay() >= 10)
					{
						//  エンディングシーン
						NextScene(SCENE_NO.END_SCENE_ID);
					}
					else
					{
						//  次の日へ
						NextScene(SCENE_NO.GAME_MAIN_SCENE_ID);
					}
					m_phase = PHASE.END;
				}
				break;
			//----------------------------------
			//  ウインドウ　待ち　No入力可能
			//----------------------------------
			case PHASE.WINDOW_WAIT:
				// Entered through StartWindowWait; closing the window returns to menu selection
				// and not to any saved phase.
				WindowInput();
				if (!IsWindow())
				{
					m_phase = PHASE.SELECT_WAIT;
				}
				break;
			//----------------------------------
			//スクリプト　再生 待ち
			//----------------------------------
			case PHASE.SCRIPT_WAIT:
				m_script.KeyInput();
				if (m_script.IsEnd())
				{
					//スクリプト番号取得
					int no = m_script.GetScriptNo();
					// Resumes whichever phase was active when StartScript was called.
					m_phase = m_oldPhase;
				}
				break;
		}
	}

	public void StartScript(int no)
	{
		// The script is started before the phase is saved; a caller must set the phase it wants to
		// resume before calling this.
		m_script.StartDraw(no);
		m_oldPhase = m_phase;
		m_phase = PHASE.SCRIPT_WAIT;
	}

	public void SaveDataSet()
	{

	}

	//------------------------------------
	//  ウインドウ　待ちへ移行
	//------------------------------------
	public void StartWindowWait(string text)
	{
		m_phase = PHASE.WINDOW_WAIT;
		this.StartWindow(text);
	}

	//---------------------------------------------
	//　メニュー
	//---------------------------------------------
	public void SelectEnd(int no)
	{
		//スクリプト
		if (!GlobalData.IsFlag(GlobalData.FLAG_ID.SCRIPT2_FLAG))
		{
			// The tutorial gates accept one choice at a time: choice 0 while flag 2 is unset, then
			// 2 for flag 4, 3 for flag 7 and 1 for flag 13. A wrong choice replays that gate's
			// script and returns; the right choice sets the flag. Example: flags 2 and 4 are set
			// and 7 is unset, so choosing 1 replays script 7.
			if (no != 0)
			{
				StartScript(2);
				return;
			}
			else
			{
				GlobalData.SetFlag(GlobalData.FLAG_ID.SCRIPT2_FLAG);
			}
		}
		//スクリプト
		else if (!GlobalData.IsFlag(GlobalData.FLAG_ID.SCRIPT4_FLAG))
		{
			if (no != 2)
			{
				StartScript(4);
				return;
			}
			else
			{
				GlobalData.SetFlag(GlobalData.FLAG_ID.SCRIPT4_FLAG);
			}
		}
		//スクリプト
		else if (!GlobalData.IsFlag(GlobalData.FLAG_ID.SCRIPT7_FLAG))
		{
			if (no != 3)
			{
				StartScript(7);
				return;
			}
			else
			{
				GlobalData.SetFlag(GlobalData.FLAG_ID.SCRIPT7_FLAG);
			}
		}
		//スクリプト
		else if (!GlobalData.IsFlag(GlobalData.FLAG_ID.SCRIPT13_FLAG))
        {
			if (no != 1)
			{
				StartScript(13);
				return;
			}
			else
			{
				GlobalData.SetFlag(GlobalData.FLAG_ID.SCRIPT13_FLAG);
			}
		}

		m_no = no;

		// Choice 4 skips the sub-menus and fades out straight into the end-of-day check.
		if (no == 4)
			m_phase = PHASE.END_BO_WAIT;
		else
			m_phase = PHASE.SELECT_WAIT_BO;
		BlackOut();
	}

	//---------------------------------------------
	//  ショップ
	//---------------------------------------------
	public void ShopEnd()
	{
		m_phase = PHASE.SHOP_WAIT_BO;
		BlackOut();
	}

	//---------------------------------------------
	//  クエスト
	//---------------------------------------------
	public void QuestEnd()
	{
		m_phase = PHASE.QUEST_WAIT_BO;
		BlackOut();
	}

	//---------------------------------------------
	//  ギルド
	//---------------------------------------------
	public void GuildEnd()
	{
		m_phase = PHASE.GUILD_WAIT_BO;
		BlackOut();
	}

	//---------------------------------------------
	//  マップ
	//---------------------------------------------
	public void MapEnd(int map)
	{
		// The value is the selected map button index plus one, or 0 from the back button.
		m_map = map;
		//  マップあり
		if (m_map > 0)
		{
			BGMPlay(-1);
		}

		m_phase = PHASE.MAP_WAIT_BO;
		BlackOut();
	}

	//---------------------------------------------
	//  アイテム入手　その後　失敗チェック
	//---------------------------------------------
	public void MapGetItemEnd()
	{
		// Callbacks that arrive in any other phase are ignored, so the failure check runs at most
		// once for each item window.
		if (m_phase != PHASE.MAP_ITEM_GET_WAIT)
			return;

		// 一日を超えると失敗
		if (!m_questCheck)
		{
			// AddDay returned false for this trip, so the quest failure window is shown before the
			// day ends.
			StaticSE.SEPlay(GLOBAL_SE_DEFINE.GLOBAL_SE_QUEST_FAIL_NO);
			StartWindow(GlobalData.GetStringData("ST_QUEST_FAIL"));
			m_phase = PHASE.QUEST_FAILE_WAIT;
		}
		else
		{
			m_phase = PHASE.END_BO_WAIT;
			BlackOut();
		}
	}
}
