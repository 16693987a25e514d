/*
 * Runs the save or load slot picker. StartDraw opens it in either mode, clicks and keys move the
 * cursor or confirm a slot, and Update steps through phases that ask yes or no, write or read the
 * chosen slot and show a result message through the scene's window. The caller learns the outcome
 * through EndFunc: true when the player backs out, false after a load, or after a save when back
 * is disabled. Input is taken only in the WAIT phase.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveLoadWindow : MonoBehaviour{
    public delegate void EndFunc(bool back);
    public SaveLoadOne[] m_saveLoadOne;
    public ButtonSelecAnim m_backBtn;
    public Text m_titleText;
    public GameObject m_touchMask;

    bool m_save;

    public ParentScene m_scene;

    EndFunc m_func;
    int m_select;

    /// <summary>
    /// When set, the back button is hidden and the B, Right and Down keys never reach it.
    /// </summary>
    bool m_backNG;

    private enum PHASE : int
    {
        WAIT                ,
        CHECK               ,
        SAVE                ,
        SAVE_END            ,
        LOAD_END            ,
        END                 ,
    }
    PHASE m_phase;
    public void StartDraw( bool save, EndFunc func , bool backNG = false)
    {
        gameObject.SetActive(true);
        m_save = save;
        m_func = func;
        m_backNG = backNG;

        m_backBtn.gameObject.SetActive(! m_backNG);
        if (m_save)
        {
            m_titleText.text = GlobalData.GetStringData("ST_SAVE");
        }
        else
        {
            m_titleText.text = GlobalData.GetStringData("ST_LOAD");
        }
        for (int i = 0; i < m_saveLoadOne.Length; i++)
        {
            m_saveLoadOne[i].SetDraw(i);
        }
        SetSelect(0);
        m_phase = PHASE.WAIT;
        return;
    }
    public void SetSelect(int no)
    {
        m_select = no;
        for( int i = 0; i < m_saveLoadOne.Length; i++)
        {
            m_saveLoadOne[i].SetSelect(i == no);
        }
        // Index -1 stands for the back button. All highlights are set in one pass, so at most one
        // is on.
        m_backBtn.SetSelect((no < 0));

    }
    public void OnClick( int no )
    {
        if (m_phase != PHASE.WAIT)
        {
            return;
        }
        // A click on the selected item confirms it, and a click elsewhere only moves the
        // selection, so selecting and confirming take two clicks.
        if (m_select == no)
        {
            if (m_select < 0)
            {
                OnBackPush();
            }
            else
            {
                OnBtnPush();
            }

        }
        else
        {
            StaticSE.CursorSePlay();
            SetSelect(no);
        }
    }
    public void OnBtnPush()
    {
        StaticSE.KetteiSePlay();
        m_touchMask.SetActive(true);
        // The touch mask makes KeyInput return early until the animation ends.
        m_saveLoadOne[m_select].StartOnAnim(OnBtnPushEnd);        
    }
    public void OnBtnPushEnd()
    {
        m_touchMask.SetActive(false);
        // Leaving WAIT makes OnClick and KeyInput ignore input while the yes or no window is open.
        m_phase = PHASE.CHECK;
        if (m_save)
        {
            m_scene.StartYNWindow(GlobalData.GetStringData("ST_SAVE_CHECK"));
        }
        else
        {
            m_scene.StartYNWindow(GlobalData.GetStringData("ST_LOAD_CHECK"));
        }
    }

    public void OnBackPush()
    {
        StaticSE.CancelSePlay();
        m_touchMask.SetActive(true);
        m_backBtn.StartOnAnim(OnBackPushEnd);
    }
    public void OnBackPushEnd()
    {
        m_touchMask.SetActive(false);
        gameObject.SetActive(false);
        if (m_func != null)
        {
            m_func(true);
        }
    }

    

    // Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        switch (m_phase)
        {
            case PHASE.CHECK:
                 m_scene.WindowInput();
                if (!m_scene.IsWindow()) {
                    // Button 0 is Yes from StartYNWindow. Any other result returns to WAIT with
                    // nothing changed.
                    if (m_scene.GetWindowSelectButton() == 0)
                    {
                        StaticSE.SEPlay(GLOBAL_SE_DEFINE.GLOBAL_SE_SAVE_NO);
                        if (m_save)
                        {
                            // The slot's game data is updated first, and the whole save file is
                            // then written.
                            GlobalData.NowDataSave(m_select);
                            m_scene.StartSaveData();
                            m_phase = PHASE.SAVE;
                        }
                        else
                        {
                            // Once the load message closes, the phase becomes END, which no case
                            // handles, so the window ignores input until StartDraw sets WAIT
                            // again.
                            m_phase = PHASE.LOAD_END;
                            GlobalData.NowDataLoad(m_select);
                            m_scene.StartWindow(GlobalData.GetStringData("ST_LOAD_END"));
                        }
                    }
                    else
                    {
                        m_phase = PHASE.WAIT;
                    }
                }
                break;
            case PHASE.SAVE:
                if (m_scene.IsSaveDataEnd())
                {
                    m_saveLoadOne[m_select].SetDraw(m_select);
                    m_scene.StartWindow(GlobalData.GetStringData("ST_SAVE_END"));
                    m_phase = PHASE.SAVE_END;
                }
                break;
            case PHASE.SAVE_END:
                m_scene.WindowInput();
                if (!m_scene.IsWindow()){
                    m_phase = PHASE.WAIT;
                    // With no back button, the caller is told right after a save so it can close
                    // the window. Otherwise the player stays in the picker.
                    if (m_backNG)
                    {
                        if (m_func != null)
                        {
                            m_func(false);
                        }

                    }
                }
                break;
            case PHASE.LOAD_END:
                m_scene.WindowInput();
                if (! m_scene.IsWindow())
                {
                    if (m_func != null)
                    {
                        m_func(false);
                    }
                    m_phase = PHASE.END;
                }

                break;

        }
	}

    public void KeyInput()
    {
        if( ! gameObject.activeSelf)
        {
            return;
        }
        if(m_touchMask.activeSelf)
        {
            return;
        }
        if (m_phase != PHASE.WAIT)
        {
            return;
        }


        if ( GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_A))
        {
            // Because m_select is already the selected item, OnClick treats this as a confirm.
            OnClick(m_select);
        }
        else if ( GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_B))
        {
            if (!m_backNG)
            {
                // Selecting -1 first makes the following OnClick confirm the back button at once.
                SetSelect(-1);
                OnClick(m_select);
            }
        }
        else if ( GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_LEFT))
        {
		    if( m_select < 0)
		    {
                OnClick(0);
		    }
        }
        else if ( GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_RIGHT))
        {
		    if( m_select >= 0)
		    {
                if (!m_backNG)
                {
                    OnClick(-1);
                }
            }
        }
        else if ( GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_UP))
        {
		    // Up from the back button goes to slot 2, the last slot Down reaches. At slot 0, Up
		    // does nothing.
		    if( m_select < 0)
		    {
                OnClick(2);
		    }
		    else if( m_select > 0)
		    {
                OnClick(m_select-1);
		    }
	    }
        else if ( GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_DOWN))
        {
		    if( m_select >= 0)
		    {
			    // Down moves through slots 0 to 2 and then to the back button, unless back is
			    // disabled.
			    if( m_select < 2)
			    {
                    OnClick(m_select + 1);
                }
			    else if (!m_backNG)
			    {
                    OnClick(-1);
                }
		    }		
	    }
	

    }
}
