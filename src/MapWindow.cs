/*
 * Shows the info panel for one map id, including its image, required rank, day count, cost and the
 * item kinds it can yield, all computed for the character or party given to SetStart. A press
 * plays the button animation and then calls the callback given to SetStart.
 */
using UnityEngine;
using UnityEngine.UI;

//マップ情報ウインドウ
public class MapWindow : MonoBehaviour
{
	//表示する地図イメージセレクト
	public MapImg m_img;
	//ランクイメージ
	public RankImg m_rankImg;
	//日数
	public ImageNumber m_day;
	//金額
	public ImageNumber m_money;
	//テキスト
	public Text m_text;
	public Text m_rankText;
	//ボタンアニメ
	public ButtonSelecAnim m_btn;
	//　何も表示しない場合は消しておく
	public GameObject m_data;
	public GameObject m_touchMask;

	/// <summary>
	/// Each image shows one item slot from the map's item list.
	/// </summary>
	public Image[] m_itemImg;
	public Sprite[] m_itemSprite;

	private int m_charaId;

	private AliMain.NoReturnNoArgumentFunc m_endFunc;

	public void SetStart(int charaId, AliMain.NoReturnNoArgumentFunc endFunc, GameObject touchMask)
	{
		m_touchMask = touchMask;
		m_charaId = charaId;
		m_endFunc = endFunc;
		m_rankText.text = GlobalData.GetStringData("ST_STATUS1");
		//キャラの場合
		if (m_charaId > 0)
        {
			m_text.text = GlobalData.GetStringData("ST_ORDER");
		}
		//自分
		else
		{
			m_text.text = GlobalData.GetStringData("ST_MAIN_MENU004");
		}
	}

	public void SetData(int id)
    {
		//IDちゃんといるか
		if (id > 0)
		{
			// An id of 0 or less hides the whole data panel.
			m_data.SetActive(true);
			m_img.SetDraw(id - 1);
			MapOneData mo = GlobalFileData.GetMapOneData(id);
			m_rankImg.SetDraw(mo.rank);
            MapData mapData;

			//キャラの場合
			if (m_charaId > 0)
			{
				int exp = GlobalData.GetCharaExp(m_charaId);
				CharaData data = GlobalFileData.GetCharaData(m_charaId, exp);
				mapData = GlobalFileData.GetMapData(id, data.move);
				// The cost is the character's fee times the days, and the player's own trip is
				// shown as 0.
				m_money.SetNumber(data.money * mapData.day);
			}
			//自分の場合（金かからない）
			else
			{
				LvData lv = GlobalFileData.GetLvData(GlobalData.GetExp());
				mapData = GlobalFileData.GetMapData(id, lv.move);
				m_money.SetNumber(0);
			}
			m_day.SetNumber(mapData.day);
			for (int i = 0; i < m_itemImg.Length; i++)
            {
				// Only every third itemId entry is read, and its tens digit selects the sprite;
				// for example, 1021 gives 102 % 10 = 2.
				if (mapData.itemId[i * 3] > 0)
				{
					m_itemImg[i].gameObject.SetActive(true);
					//  種類のみ判別する
					m_itemImg[i].sprite = m_itemSprite[mapData.itemId[i * 3] / 10 % 10];
				}
				else
				{
					m_itemImg[i].gameObject.SetActive(false);
				}
			}
		}
		else
		{
			m_data.SetActive(false);
		}
	}

	public void OnPush()
    {
		// The touch mask stays active for the whole push animation and is turned off in OnPushEnd
		// before the callback runs.
		if(m_touchMask != null)
        {
			m_touchMask.SetActive(true);
		}

		m_btn.StartOnAnim(OnPushEnd);
	}

	public void OnPushEnd()
    {
		if (m_touchMask != null)
		{
			m_touchMask.SetActive(false);
		}
		m_endFunc();
	}

	public bool IsPushAnim()
    {
		return m_btn.IsPushAnim();
	}

    private void Start()
    {
        
    }

    private void Update()
    {
        
    }
}
