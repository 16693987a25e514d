/*
 * Runs the key-configuration screen, which has one tab of KeyConfigOne rows for keyboard bindings
 * (tab 0) and one for gamepad bindings (tab 1); each row maps to a logical key through
 * CONFIG_KEY_NO. StartDraw builds the row lists, draws the current bindings and shows the screen.
 * KeyInput then reads GameInput's per-frame flags to move a grid cursor, and returns true once B
 * closes the screen. Pressing A puts the cursor row into a wait state (m_setNo); the next key or
 * button on the active tab's device is written into the saved bindings, swapping with any slot
 * that already used it. m_btnAllOffCheck makes each step wait until all inputs are released, so
 * one press is never read twice.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class KeyConfig : MonoBehaviour
{

    /// <summary>
    /// キーコンフィグするやつを並べておく場所
    /// </summary>
    public Transform m_keyboardBtnParent;
    /// <summary>
    /// Parent whose children, in hierarchy order, become the gamepad rows.
    /// </summary>
    public Transform m_padBtnParent;
    /// <summary>
    /// Row lists built on the first ChangeText. A row's index selects its CONFIG_KEY_NO entry and
    /// its label text.
    /// </summary>
    KeyConfigOne[] m_keyboardBtn;
    KeyConfigOne[] m_padBtn;

    /// <summary>
    /// Tab panels; SetTag activates only the one whose index equals the tab number.
    /// </summary>
    public GameObject[] m_tag;

    /// <summary>
    /// Tab label texts, filled from string keys ST_KEYCONFING_TAG0, ST_KEYCONFING_TAG1 and onward
    /// by index.
    /// </summary>
    public Text[] m_changeText;

    //左右スタートと左右Ｌ２Ｒ２を描画するやつ
    public KeyDrawIcon m_leftKeyIcon;
    public KeyDrawIcon m_rightKeyIcon;


    int[] m_keyData;

    /// <summary>
    /// Index of the row waiting for a new key, or -1 when no row is waiting.
    /// </summary>
    int m_setNo = -1;

	/// <summary>
	/// Row index to logical key. Rows are ordered for the screen, not by enum value, and a tab must
	/// not have more rows than the 22 entries here.
	/// </summary>
	GameInput.INPUT_KEY_ID[] CONFIG_KEY_NO =
	{
		GameInput.INPUT_KEY_ID.INPUT_KEY_A,
		GameInput.INPUT_KEY_ID.INPUT_KEY_B,
		GameInput.INPUT_KEY_ID.INPUT_KEY_X,
		GameInput.INPUT_KEY_ID.INPUT_KEY_Y,
		GameInput.INPUT_KEY_ID.INPUT_KEY_L,
		GameInput.INPUT_KEY_ID.INPUT_KEY_R,
		GameInput.INPUT_KEY_ID.INPUT_KEY_L2,
		GameInput.INPUT_KEY_ID.INPUT_KEY_R2,
		GameInput.INPUT_KEY_ID.INPUT_KEY_SELECT,
		GameInput.INPUT_KEY_ID.INPUT_KEY_START,
		GameInput.INPUT_KEY_ID.INPUT_KEY_LUP,
		GameInput.INPUT_KEY_ID.INPUT_KEY_LDOWN,
		GameInput.INPUT_KEY_ID.INPUT_KEY_LLEFT,
		GameInput.INPUT_KEY_ID.INPUT_KEY_LRIGHT,
		GameInput.INPUT_KEY_ID.INPUT_KEY_UP,
		GameInput.INPUT_KEY_ID.INPUT_KEY_DOWN,
		GameInput.INPUT_KEY_ID.INPUT_KEY_LEFT,
		GameInput.INPUT_KEY_ID.INPUT_KEY_RIGHT,
		GameInput.INPUT_KEY_ID.INPUT_KEY_RUP,
		GameInput.INPUT_KEY_ID.INPUT_KEY_RDOWN,
		GameInput.INPUT_KEY_ID.INPUT_KEY_RLEFT,
		GameInput.INPUT_KEY_ID.INPUT_KEY_RRIGHT,
	};
    //英語化対応
    public void ChangeText()
    {
        //左右の表示
        m_leftKeyIcon.SetDraw(GameInput.INPUT_KEY_ID.INPUT_KEY_L, KeyDrawIcon.CHANGE_PAD.CHANGE);
        m_rightKeyIcon.SetDraw(GameInput.INPUT_KEY_ID.INPUT_KEY_R, KeyDrawIcon.CHANGE_PAD.CHANGE);
        //リスト初期化
        if(m_keyboardBtn ==null)
        {
            // The arrays are created only once, so rows added to the parents later are not picked
            // up. Every child must carry a KeyConfigOne.
            m_keyboardBtn = new KeyConfigOne[m_keyboardBtnParent.childCount];
            m_padBtn = new KeyConfigOne[m_padBtnParent.childCount];
            for (int i = 0; i < m_keyboardBtn.Length; i++)
            {
                m_keyboardBtn[i] = m_keyboardBtnParent.GetChild(i).GetComponent<KeyConfigOne>();
            }
            for (int i = 0; i < m_padBtn.Length; i++)
            {
                m_padBtn[i] = m_padBtnParent.GetChild(i).GetComponent<KeyConfigOne>();
            }
        }


        //タグの文字変換
        for (int i = 0; i < m_changeText.Length; i++)
        { 
            m_changeText[i].text = GlobalData.GetStringData("ST_KEYCONFING_TAG" + i.ToString());
        }
        //キーコンフィグの中身
        for (int i = 0; i < m_keyboardBtn.Length; i++)
        {
            // Numbers are assigned before ChangeText because each row looks up its label from its
            // number.
            m_keyboardBtn[i].SetNo(i);
            m_keyboardBtn[i].ChangeText();
        }
        for (int i = 0; i < m_padBtn.Length; i++)
        {
            m_padBtn[i].SetNo(i);
            m_padBtn[i].ChangeText();
        }
    }


    /// <summary>
    /// キーを並べている中からタグでみつけたものと同じやつを有効にする
    /// </summary>
    void SetTag(int no)
    {
        // Switching tab moves the cursor to row 0, and SetCursor also drops any pending rebind.
        m_tagNo = no;
        for (int i = 0; i < m_tag.Length; i++)
        {
            m_tag[i].SetActive(i == no);
        }
        SetCursor(0);
    }

    //カーソル位置
    int m_cursorNo;
    int m_tagNo;

    /// <summary>
    /// Clears the pressed look on every row of the current tab, highlights only row no, and cancels
    /// any pending rebind. Rows on the hidden tab keep their state.
    /// </summary>
    void SetCursor(int no)
    {
        m_cursorNo = no;
        if (m_tagNo == 0)
        {
            for (int i = 0; i < m_keyboardBtn.Length; i++)
            {
                m_keyboardBtn[i].BtnKettei(false);
                m_keyboardBtn[i].SetCursor(i == no);
            }
        }
        else
        { 
            for (int i = 0; i < m_padBtn.Length; i++)
            {
                m_padBtn[i].BtnKettei(false);
                m_padBtn[i].SetCursor(i == no);
            }

        }
        m_setNo = -1;

    }

    /// <summary>
    /// ChangeText must run first because it creates the row arrays used below. Keyboard rows show
    /// only keyboard bindings, and pad rows only gamepad ones.
    /// </summary>
    public void StartDraw()
    {
        ChangeText();

        //キーの設定
        for (int i = 0; i < m_keyboardBtn.Length; i++)
        {
            m_keyboardBtn[i].SetBtnIconDraw(CONFIG_KEY_NO[i], KeyDrawIcon.CHANGE_PAD.KEYBOARD_ONLY);
        }
        //パッドの設定
        for (int i = 0; i < m_padBtn.Length; i++)
        {
            m_padBtn[i].SetBtnIconDraw(CONFIG_KEY_NO[i], KeyDrawIcon.CHANGE_PAD.GAMEPAD_ONLY);
        }

		m_setNo = -1;

		gameObject.SetActive(true);
        //パッド優先
		if (Gamepad.current!=null)
		{
            SetTag(1);
		}
		else
		{
			SetTag(0);
		}
	}

	public bool IsActive()
    {
        return gameObject.activeSelf;
    }
    
    /// <summary>
    /// Hides the screen, so IsActive reports false, and plays the cancel sound. No binding is
    /// reverted.
    /// </summary>
    public void OnBack()
    {
        gameObject.SetActive(false);
        StaticSE.SEPlay(GLOBAL_SE_DEFINE.GLOBAL_SE_CANCEL_NO);
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Set after each confirm, cancel or entry into wait mode. While it is set, KeyInput does
    /// nothing until GetOnKeyboard and GetOnGaepad both report nothing pressed; keys outside
    /// GetOnKeyboard's scan and the D-pad do not hold it.
    /// </summary>
    bool m_btnAllOffCheck;

    /// <summary>
    /// キー入力で決定押したら決定した行を入力待ちにするのの操作をする
    /// </summary>
    /// <returns> trueなら終了への合図 </returns>
    public bool KeyInput()
    {
        //決定ボタンを押したままだったら何も解除する何もしない
        if (m_btnAllOffCheck == true)
        {
            if (GameInput.GetOnKeyboard() == Key.None && GameInput.GetOnGaepad()==0xFF)
            {
                m_btnAllOffCheck = false;
            }
            else
            {
                return false;
            }
        }

        //入力待ち
        if (m_setNo >= 0)
        {
            //現在のパッドやキーボードの設定を吐き出し
            int noNum = (int)CONFIG_KEY_NO[m_setNo];

            //現状キーボードだったらキーボード設定を入力
            if (m_tagNo == 0)
            {
                // On the keyboard tab, any scanned key becomes the binding, while any gamepad
                // button cancels the wait.
                Key no = GameInput.GetOnKeyboard();
                if (no != Key.None)
                {
                    Debug.Log(noNum);
                    Debug.Log(no);
                    //キーを撮ったつもりだったら決定作業
                    byte[] saveData = GlobalData.GetSaveKeyboard();
                    // Edits the array from GetSaveKeyboard in place; nothing here stores it back.
                    // Any other slot holding the new key gets this slot's old key, so the two
                    // bindings swap. For example, with A on Z and B on X, binding X to A leaves A
                    // on X and B on Z.
                    byte old = saveData[noNum];
                    saveData[noNum] = (byte)no;
                    //重複してたら拭っきゃない
                    for (int i = 0; i < saveData.Length; i++)
                    {
                        if (noNum == i)
                        {
                            continue;
                        }
                        if (saveData[i] == saveData[noNum])
                        {
                            saveData[i] = old;
                        }
                    }
                    //アイコン変更
                    for (int i = 0; i < m_keyboardBtn.Length; i++)
                    {
                        // Every keyboard row is redrawn because a swap may have changed another
                        // row.
                        m_keyboardBtn[i].SetBtnIconDraw(CONFIG_KEY_NO[i], KeyDrawIcon.CHANGE_PAD.KEYBOARD_ONLY);
                    }
                    StaticSE.SEPlay(GLOBAL_SE_DEFINE.GLOBAL_SE_OK_NO);
                    m_keyboardBtn[m_setNo].BtnKettei(false);
                    m_setNo = -1;
                    m_btnAllOffCheck = true;
                }
                else
                {
                    //キャンセルキー
                    if (GameInput.GetOnGaepad() != 0xFF)
                    {
                        //キャンセル
                        StaticSE.SEPlay(GLOBAL_SE_DEFINE.GLOBAL_SE_CANCEL_NO);
                        m_keyboardBtn[m_setNo].BtnKettei(false);
                        m_setNo = -1;
                        m_btnAllOffCheck = true;
                    }
                }
            }
            else
            {
                // On the pad tab, a disconnected gamepad aborts the wait with the error sound. A
                // pressed button becomes the binding, and any scanned keyboard key cancels.
                byte no = GameInput.GetOnGaepad();
                //パッド
                if (Gamepad.current==null)
                {
                    //接続していなかったら即終了
                    StaticSE.SEPlay(GLOBAL_SE_DEFINE.GLOBAL_SE_ERROR_NO);
                    m_padBtn[m_setNo].BtnKettei(false);
                    m_setNo = -1;
                    m_btnAllOffCheck = true;
                }
                else if (no != 0xFF)
                {
                    //パッドの決定
                    byte[] saveData = GlobalData.GetKeyData();
                    // Same swap as on the keyboard tab, applied to the array from
                    // GlobalData.GetKeyData.
                    byte old = saveData[noNum];
                    saveData[noNum] = no;
                    //重複してたら拭っきゃない
                    for (int i = 0; i < saveData.Length; i++)
                    {
                        if (noNum == i)
                        {
                            continue;
                        }
                        if (saveData[i] == saveData[noNum])
                        {
                            saveData[i] = old;
                        }
                    }
                    //アイコン変更
                    for (int i = 0; i < m_padBtn.Length; i++)
                    {
                        m_padBtn[i].SetBtnIconDraw(CONFIG_KEY_NO[i], KeyDrawIcon.CHANGE_PAD.GAMEPAD_ONLY);
                    }
                    StaticSE.SEPlay(GLOBAL_SE_DEFINE.GLOBAL_SE_OK_NO);
                    m_padBtn[m_setNo].BtnKettei(false);
                    m_setNo = -1;
                    m_btnAllOffCheck = true;
                }else
                {
                    //キャンセルキー
                    if (GameInput.GetOnKeyboard() != Key.None)
                    {
                        //キャンセル
                        StaticSE.SEPlay(GLOBAL_SE_DEFINE.GLOBAL_SE_CANCEL_NO);
                        m_padBtn[m_setNo].BtnKettei(false);
                        m_setNo = -1;
                        m_btnAllOffCheck = true;
                    }
                }
            }
        }
        else
        {
            // With no row waiting, A starts a rebind on the cursor row and B closes the screen and
            // returns true. L and R use the repeating flag and only switch when the other tab is
            // showing.
            if (GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_A))
            {
                OnSetKeyBtn(m_cursorNo);
            }
            else  if (GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_B))
            {
                OnBack();
                return true;
            }
            else if (GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_L))
            {
                //L1押されてたら
                if (m_tagNo == 1)
                {
                    SetTag(0);
                    StaticSE.SEPlay(GLOBAL_SE_DEFINE.GLOBAL_SE_CURSOR_NO);
                }
            }
            else if (GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_R))
            {
                //R1押されてたら
                if (m_tagNo == 0)
                {
                    SetTag(1);
                    StaticSE.SEPlay(GLOBAL_SE_DEFINE.GLOBAL_SE_CURSOR_NO);
                }
            }
            else
            {
                // Rows are laid out in columns of six, with index = column × 6 + row. Up and down
                // wrap within a column; left and right step whole columns and wrap between the
                // first and last.
                int choiceCount;
                //現在の選択肢の数
                if (m_tagNo == 0)
                {
                    choiceCount = m_keyboardBtn.Length;
                }
                else
                { 
                    choiceCount = m_padBtn.Length;
                }
                int next = m_cursorNo;

                if (GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_UP))
                {
                    // Up from the top of a column goes to its bottom row, clamped to the last
                    // item. For example, with choiceCount 22, cursor 18 gives 23, which is clamped
                    // to 21.
                    if (next % 6 == 0)
                    {
                        next += 5;
                        if(next >= choiceCount)
                        {
                            next = choiceCount - 1;
                        }
                    }
                    else
                    {
                        next -= 1;
                    }
                }
                else if (GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_DOWN))
                {
                    // Down from the sixth row of a column returns to its top, so 11 goes to 6.
                    if (next % 6 == 5)
                    {
                        next -= 5;
                        if (next >= choiceCount)
                        {
                            next = choiceCount - 1;
                        }
                    }
                    else
                    {
                        // Down past the last item in a short final column wraps to the top of that
                        // column. Example: choiceCount 22, cursor 21 goes to 18.
                        if(next+1 >= choiceCount)
                        {
                            next = 6 * ((choiceCount - 1)/ 6);
                        }
                        else
                        {
                            next += 1;
                        }
                    }
                }
                else if (GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_LEFT))
                {
                    // Left from the first column jumps to the same row in the last column,
                    // clamped. With 22 rows, cursor 5 gives 18 + 5 = 23, which is clamped to 21.
                    if (next >= 6)
                    {
                        next -= 6;
                    }
                    else
                    {
                        next = 6* ((choiceCount - 1)/6) + next;
                        if (next >= choiceCount)
                        {
                            next = choiceCount - 1;
                        }
                    }
                }
                else if (GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_RIGHT))
                {
                    // Right past the last column returns to the same row in the first column; with
                    // 22 rows, cursor 20 goes to 2.
                    if (next + 6 < choiceCount)
                    {
                        next += 6;
                    }
                    else
                    {
                        next = next % 6;
                    }
                }
                // The sound plays only when the cursor actually moved. Moving through SetCursor
                // also clears any pressed row state.
                if (next != m_cursorNo)
                {
                    SetCursor(next);
                    StaticSE.SEPlay(GLOBAL_SE_DEFINE.GLOBAL_SE_CURSOR_NO);
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Puts row no of the current tab into wait mode and releases any row already waiting. It also
    /// sets m_btnAllOffCheck, so the press that started the wait is not taken as the new binding.
    /// </summary>
    public void OnSetKeyBtn(int no)
    {
        KeyConfigOne[] data;
        if (m_tagNo == 0)
        {
            data = m_keyboardBtn;
        }
        else
        {
            data = m_padBtn;
        }

        //古いので押してない状態にしておく
        if (m_setNo >= 0)
        {
            data[m_setNo].BtnKettei(false);
        }
        m_setNo = no;
        data[m_setNo].BtnKettei(true);
        m_btnAllOffCheck = true;
        StaticSE.SEPlay(GLOBAL_SE_DEFINE.GLOBAL_SE_OK_NO);
    }
}
