/*
 * Keeps one highlighted main menu button and passes the index of the pushed button to the scene's
 * callback, and that index is the menu choice that MainMenuScene.SelectEnd reads.
 */
using UnityEngine;

//メインメニューでの選択処理
public class MainMenuSelect : MonoBehaviour
{
	public MainMenuButton[] m_btn;
	private AliMain.NoReturnArgumentIntOneFunc m_endFunc;
	private int m_no;
	public void StartDraw(AliMain.NoReturnArgumentIntOneFunc endFunc, GameObject touchMask)
	{
		for (int i = 0; i < m_btn.Length; i++)
		{
			// Each button is given its index, SetSelect for highlighting and OnKettei for
			// confirmation.
			m_btn[i].SetStart(i, SetSelect, OnKettei, touchMask);
        }

		m_endFunc = endFunc;
		SetSelect(0);
	}

	public void SetSelect(int no)
	{
		m_no = no;
        for (int i = 0; i < m_btn.Length; i++)
        {
			m_btn[i].SetSelect(no == i);
		}
	}

	public void OnKettei(int no)
    {
		m_endFunc(no);
    }

	public void KeyInput()
    {
		// Key input is ignored while any button is playing its push animation.
		for (int i = 0; i < m_btn.Length; i++)
        {
			//動作中
			if (m_btn[i].IsPushAnim())
				return;
		}

		if (GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_A))
		{
			m_btn[m_no].OnPush();
		}
		//  Bボタン
		else if (GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_B))
		{
			//　ゲームを終了
			SetSelect(4);
			// B highlights index 4 and pushes it, the same choice SelectEnd treats as ending the
			// day.
			m_btn[m_no].OnPush();
		}
		//  ↑↓　移動
		else if (GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_UP))
		{
			// The cursor wraps: with 5 buttons, moving up from 0 gives 4.
			m_no--;
			if (m_no < 0)
				m_no = m_btn.Length - 1;
			m_btn[m_no].OnPush();
		}
		else if (GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_DOWN))
		{
			m_no++;
			if (m_no >= m_btn.Length)
				m_no = 0;
			m_btn[m_no].OnPush();
		}
	}
}
