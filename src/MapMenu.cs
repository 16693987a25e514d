/*
 * Drives map selection for either a guild character (charaId > 0) or the player's own party. Map
 * ids are the selected button index plus one; SetSelect refreshes MapWindow, whose push calls
 * OnOrderPush to check rank and then money or stamina before opening the scene's yes/no window.
 * KeyInput browses in phase 0, reads that window in phase 1 and passes the map id, or 0 from the
 * back button, to the end callback.
 */
using UnityEngine;
using UnityEngine.UI;



//メインメニュー　マップメニュー描画
public class MapMenu : MonoBehaviour
{
	public MapWindow m_mapWindow;
	public MainMenuButton m_backBtn;
	public OneTimeText m_oneTText;
	public MainMenuScene m_scene;
	public MoneyDraw m_money;
	//各キャラ所属時のキャラ画像
	public GameObject[] m_charaImage;
	//地図ボタン
	public BaseMenuButton[] m_mapBtn;
	public RankImg m_rankImg;
	public Text m_rankText;
	public SwitchBtnIcon[] m_btnIcon;

	/// <summary>
	/// 0 browsing, 1 yes/no window open, 2 after the player's own trip is reported, where KeyInput
	/// has no case and input stops.
	/// </summary>
	private int m_phase;
	//編成中のキャラID
	private int m_charaId;
	//選択番号(0〜)
	private int m_no;
	//自分のバトルランク
	private int m_battle;

	//終了時の処理
	AliMain.NoReturnArgumentIntOneFunc m_endFunc;

	public void StartDraw(int charaId, AliMain.NoReturnArgumentIntOneFunc endFunc, GameObject touchMask)
	{
		m_charaId = charaId;
		m_endFunc = endFunc;
		// The back button gets index -1 and no select callback, so pushing it only reaches
		// OnBackPush.
		m_backBtn.SetStart(-1, null, OnBackPush, touchMask);
		m_backBtn.SetSelect(true);

        for (int i = 0; i < m_mapBtn.Length; i++)
        {
			// Map buttons only change the highlight; orders go through the MapWindow push.
			m_mapBtn[i].SetStart(i, SetSelect, null, touchMask);
        }

		// Any charaId of 0 or below shows character image 0.
		int no = charaId;
		if (m_charaId < 0)
			no = 0;

        for (int i = 0; i < m_charaImage.Length; i++)
        {
			m_charaImage[i].SetActive(i == no);
        }

		m_mapWindow.SetStart(charaId, OnOrderPush, touchMask);
		SetSelect(0);

		m_money.DrawStart();

		m_rankText.text = GlobalData.GetStringData("ST_STATUS1");
		//  キャラ編成中
		if (m_charaId > 0)
		{
			// A character's battle rank comes from its own exp; the party's comes from the
			// player's level data.
			int exp = GlobalData.GetCharaExp(m_charaId);
			CharaData data = GlobalFileData.GetCharaData(m_charaId, exp);
			m_battle = data.battle;
		}
		//  自分の編成
		else
		{
			LvData lv = GlobalFileData.GetLvData(GlobalData.GetExp());
			m_battle = lv.battle;
		}
		m_rankImg.SetDraw( m_battle);

		m_btnIcon[0].SetDraw(GameInput.INPUT_KEY_ID.INPUT_KEY_A);
		m_btnIcon[1].SetDraw(GameInput.INPUT_KEY_ID.INPUT_KEY_B);
	}

	public void SetSelect(int no)
    {
		m_no = no;       
		for (int i = 0; i < m_mapBtn.Length; i++)
		{
			m_mapBtn[i].SetSelect(i == no);
		}

		//マップデータ設定
		m_mapWindow.SetData(no + 1);
	}

	public void OnOrderPush()
    {
		//ランクが足りない
		MapOneData m = GlobalFileData.GetMapOneData(m_no + 1);
		// The order is refused when the map's required rank is above the rank shown on this
		// screen.
		if (m.rank > m_battle)
		{
			StaticSE.SEPlay(GLOBAL_SE_DEFINE.GLOBAL_SE_ERROR_NO);
			m_oneTText.StartDraw(GlobalData.GetStringData("ST_MAP_RANK_NG"));
			return;
		}

		//キャラ編成
		if (m_charaId > 0)
        {
			// A character trip costs its daily fee times the map's days for that character's move
			// value; for example, 50 per day over 3 days needs 150 in money.
			int exp = GlobalData.GetCharaExp(m_charaId);
			CharaData data = GlobalFileData.GetCharaData(m_charaId, exp);
			MapData map = GlobalFileData.GetMapData(m_no + 1, data.move);

			//金が足りない
			if (data.money * map.day > GlobalData.GetMoney())
			{
				StaticSE.SEPlay(GLOBAL_SE_DEFINE.GLOBAL_SE_ERROR_NO);
				m_oneTText.StartDraw(GlobalData.GetStringData("ST_GUILD_MAP_NG"));
				return;
			}

			m_scene.StartYNWindow(GlobalData.GetStringData("ST_GUILD_MAP_CHECK"));
		}
		//  自分編成
		else
		{
			// The player's own trip is refused while stamina is above zero.
			if (GlobalData.GetStamina() > 0)
			{
				StaticSE.SEPlay(GLOBAL_SE_DEFINE.GLOBAL_SE_ERROR_NO);
				m_oneTText.StartDraw(GlobalData.GetStringData("ST_MAP_NG"));
				return;
			}

			m_scene.StartYNWindow(GlobalData.GetStringData("ST_MAP_CHECK"));
		}
		 
		StaticSE.KetteiSePlay();
		// Phase 1 makes KeyInput poll the yes/no window opened above.
		m_phase = 1;
	}

	public void OnBackPush(int no)
    {
		//スクリプト8番
		if (GlobalData.IsFlag(GlobalData.FLAG_ID.SCRIPT7_FLAG) && !GlobalData.IsFlag(GlobalData.FLAG_ID.SCRIPT8_FLAG))
		{
			// Between flags 7 and 8, back replays script 8 instead of leaving the menu.
			m_scene.StartScript(8);
		}
        else
        {
			m_endFunc(0);
		}
	}

	public void KeyInput()
    {
		//選択肢　メニュー
		int ph = m_phase;
		switch(ph)
        {
			case 0:
				for (int i = 0; i < m_mapBtn.Length; i++)
				{
					//動作中
					if (m_mapBtn[i].IsPushAnim())
						return;
				}

				if (m_mapWindow.IsPushAnim())
					return;

				if (m_backBtn.IsPushAnim())
					return;

				if (GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_A))
				{
					m_mapWindow.OnPush();
				}
				//  Bボタン
				else if (GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_B))
				{
					//　戻る
					m_backBtn.OnPush();
				}
				//  ↑↓　移動
				else if (GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_UP) || GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_RIGHT))
				{
					// Up or right moves forward and wraps to 0 after the last map button.
					m_no++;
					if (m_no >= m_mapBtn.Length)
						m_no = 0;
					m_mapBtn[m_no].OnPush();
				}
				else if (GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_DOWN) || GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_LEFT))
				{
					m_no--;
					if (m_no < 0)
						m_no = m_mapBtn.Length - 1;
					m_mapBtn[m_no].OnPush();
				}
				break;
			//　確認画面
			case 1:
				m_scene.WindowInput();
				//YESNO消えた
				if (!m_scene.IsWindow())
				{
					// yes
					if (m_scene.GetWindowSelectButton() == 0)
					{
						//探検
						if (m_charaId > 0)
						{
							// A character order returns to browsing, while the player's own trip
							// moves to phase 2 and waits for the scene to take over.
							m_endFunc.Invoke(m_no + 1);
							m_phase = 0;
						}
						//自分探検
						else
						{
							m_endFunc.Invoke(m_no + 1);
							m_phase = 2;   //ここでは何もしない
						}
					}
					// no
					else
					{
						m_phase = 0;
					}
				}
				break;
		}
	}
}
