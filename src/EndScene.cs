/*
 * A closing scene that loads the save file, shows a title for the current language and localized
 * texts, and offers two buttons. Update steps through the phases: it waits for the item data and
 * save data, fades in, accepts input, and after a fade-out switches to the title scene. Button 0
 * opens an external web page and button 1 fades out. OnPushBtn ignores presses outside the WAIT
 * phase, so the fade-out starts only once.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndScene : ParentScene
{
    private enum PHASE
    {
        START,
        LOAD_WAIT,
        BI_WAIT,
        WAIT,
        BO_WAIT,
        END
    }

    private PHASE m_phase;
    public Text[] m_changeText;
    public GameObject m_titleJP;
    public GameObject m_titleEN;
    public GameObject m_touchMask;
    public BaseMenuButton[] m_btn;
    int m_select;

    // Start is called before the first frame update
    void Start()
    {
        base.Start();

        // LOAD_WAIT waits for this load by checking GlobalData.IsLoad each frame.
        StartLoadData("save.bin");

        m_phase = PHASE.LOAD_WAIT;
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();

        switch (m_phase)
        {
            case PHASE.LOAD_WAIT:
                {
                    if (GlobalFileData.IsItemInit() &&
                        GlobalData.IsLoad())
                    {
                        // Japanese shows the JP title, and every other language shows the EN
                        // title.
                        if(AliLanguage.GetLang() == AliLanguage.ALI_LANGUAGE.ALI_LANGUAGE_JA)
                        {
                            m_titleEN.SetActive(false);
                            m_titleJP.SetActive(true);
                        }
                        else
                        {
                            m_titleEN.SetActive(true);
                            m_titleJP.SetActive(false);
                        }

                        for(int i = 0; i < m_changeText.Length;i++)
                        {
                            // Texts are keyed by index, so text i shows the string ST_TRIAL
                            // followed by i.
                            m_changeText[i].text = GlobalData.GetStringData("ST_TRIAL" + i.ToString());
                        }

                        for (int i = 0; i < m_btn.Length; i++)
                        {
                            // Each button gets its index and both callbacks, so clicks come back
                            // through OnSetSelect and OnPushBtn.
                            m_btn[i].SetStart(i, OnSetSelect, OnPushBtn, m_touchMask);
                        }
                        OnSetSelect(0);

                        BWIn(0.5f);
                        m_phase = PHASE.BI_WAIT;
                    }
                }
                break;
            case PHASE.BI_WAIT:
                {
                    if (IsBWOIEnd())
                    {
                        m_phase = PHASE.WAIT;
                    }
                }
                break;
            case PHASE.WAIT:
                {
                    if(GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_A))
                    {
                        m_btn[m_select].OnPush();
                    }
                    else if(GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_LEFT)
                        || GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_RIGHT))
                    {
                        // Left or Right pushes the other button instead of moving the selection,
                        // so at least two buttons are required.
                        if(m_select == 0)
                        {
                            m_btn[1].OnPush();
                        }
                        else
                        {
                            m_btn[0].OnPush();
                        }
                    }
                }
                break;
            case PHASE.BO_WAIT:
                {
                    if (IsBWOIEnd())
                    {
                        // The loading indicator is shown before the scene change, and END keeps
                        // the change from being requested again.
                        SetLoadingVisible(true);
                        NextScene(SCENE_NO.TITLE_SCENE_ID);
                        m_phase = PHASE.END;
                    }
                }
                break;
        }
       
    }

    public void OnSetSelect(int no)
    {
        m_select = no;
        for(int i = 0; i < m_btn.Length; i++)
        {
            m_btn[i].SetSelect(no == i);
        }
    }

    public void OnPushBtn(int no)
    {
        if (m_phase != PHASE.WAIT)
        {
            return;
        }

        // Button 0 leaves the phase at WAIT, so the scene stays usable after the page opens.
        if (no == 0)
        {
            Application.OpenURL("https://download.example/dlLink/?k=1");
        }
        else
        {
            BlackOut(0.5f);
            m_phase = PHASE.BO_WAIT;
        }
    }
}
