/*
 * Drives the title screen as a state machine that Update steps once per frame according to
 * m_phase. Start shows the logo and begins loading "save.bin". Once data reports loaded, the
 * buttons are wired to this class's callbacks, and the logo either fades in directly or fades in
 * after an error window closes. After the logo times out or is skipped, a fade starts the title
 * music and input goes to the menu. The push callbacks act only in WAIT, and each sub-screen
 * either returns to WAIT or fades out to the game scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;

public class TitleScene : ParentScene {
    /// <summary>
    /// START and END have no case in Update, so nothing happens per frame while in them.
    /// </summary>
    private enum PHASE {
        START,
        LOAD_WAIT,
        ERROR_SAVE_WAIT,
        LOGO_WAIT,
        LOGO_BO_WAIT,
        WAIT,
        LOAD_WINDOW_WAIT,
        CLEDIT_WAIT,
        KEY_CONFIG_WAIT,
        END_BO_WAIT,
        END
    }

    PHASE m_phase = PHASE.START;

    public GameObject m_logo;
    public GameObject m_titleJP;
    public GameObject m_titleEN;
    public GameObject m_credit;

    public GameObject m_touchMask;

    public Text[] m_changeText;
    public Text[] m_cleditText;

    public BaseMenuButton[] m_btn;
    public BaseMenuButton m_creditBtn;
    public BaseMenuButton m_keyBtn;

    public SaveLoadWindow m_saveLoadWindow;

    public SwitchBtnIcon[] m_keyIcon;

    /// <summary>
    /// Seconds the logo has been shown; reset to 0 each time LOGO_WAIT is entered.
    /// </summary>
    float m_timer;

    /// <summary>
    /// Index into m_btn of the highlighted button, pushed by the A key in WAIT.
    /// </summary>
    int m_select = 0;

    // Start is called before the first frame update
    void Start() {
        base.Start();
        m_logo.SetActive(true);
        StartLoadData("save.bin");
        m_phase = PHASE.LOAD_WAIT;
    }

    /// <summary>
    /// Shows the START and L2 bindings, the shortcuts for credits and key config in WAIT; called
    /// again when key config ends.
    /// </summary>
    void SetKeyBtn() {
        m_keyIcon[0].SetDraw(GameInput.INPUT_KEY_ID.INPUT_KEY_START);
        m_keyIcon[1].SetDraw(GameInput.INPUT_KEY_ID.INPUT_KEY_L2);
    }
    /// <summary>
    /// Label i gets the string keyed by the prefix plus AliNumberString(i + 1, 3), so element 0
    /// uses 1. Also shows only the title image for the current language; runs after loading and on
    /// each F5 switch.
    /// </summary>
    void SetText() {
        for (int i=0;i< m_changeText.Length; i++) {
            m_changeText[i].text = GlobalData.GetStringData("ST_TITLE"+AliMain.AliNumberString(i+1,3));
        }
        for (int i = 0; i < m_cleditText.Length; i++) {
            m_cleditText[i].text = GlobalData.GetStringData("ST_CREDIT" + AliMain.AliNumberString(i + 1, 3));
        }
        if (AliLanguage.GetLang() == AliLanguage.ALI_LANGUAGE.ALI_LANGUAGE_JA) {
            m_titleEN.SetActive(false);
            m_titleJP.SetActive(true);
        } else {
            m_titleEN.SetActive(true);
            m_titleJP.SetActive(false);
        }
    }
    // Update is called once per frame
    void Update() {
        base.Update();
        switch (m_phase) {
        case PHASE.LOAD_WAIT:
            // Until both loads report done, the phase stays LOAD_WAIT and this check repeats every
            // frame.
            if (GlobalFileData.IsItemInit() && GlobalData.IsLoad()) {
                // 決定キー変更
                SetKeyBtn();
                SetText();
                for (int i=0;i<m_btn.Length;i++) {
                    m_btn[i].SetStart(i, OnSetSelect, OnPushBtn, m_touchMask);
                }
                // The credit and key buttons get no select callback and stay marked selected; they
                // are reached by touch or their own shortcuts.
                m_creditBtn.SetStart(0, null, OnCreditSelect, m_touchMask);
                m_creditBtn.SetSelect(true);
                m_keyBtn.SetStart(0, null, OnKeyConfigSelect, m_touchMask);
                m_keyBtn.SetSelect(true);
                OnSetSelect(0);
                // セーブ&ロード確認
                int flag = CheckLoadData();
                if (flag == 1 ) {
                    // データありなら
                    StaticSE.SetBGMVolume(GlobalData.GetBGM() / 255.0f);
                    StaticSE.SetSEVolume(GlobalData.GetSE() / 255.0f);
                    SetLoadingVisible(false);

                    BWIn(0.5f);
                    m_phase = PHASE.LOGO_WAIT;
                    m_timer = 0;
                } else if (flag == -1) {
                    // せーぶ
                    StaticSE.SetBGMVolume(GlobalData.GetBGM() / 255.0f);
                    StaticSE.SetSEVolume(GlobalData.GetSE() / 255.0f);
                    SetLoadingVisible(false);
                    StaticWindow.StartWindowId("ST_BOOT001");
                    m_phase = PHASE.ERROR_SAVE_WAIT;
                }
            }
            break;
        case PHASE.ERROR_SAVE_WAIT:
            // The window takes input until it closes, then the same logo fade-in as the success
            // path runs.
            StaticWindow.WindowInput();
            if (!StaticWindow.IsWindow()) {
                BWIn(0.5f);
                m_phase = PHASE.LOGO_WAIT;
                m_timer = 0;
            }
            break;
        case PHASE.LOGO_WAIT:
            m_timer += Time.deltaTime;
            // A skip sets m_timer to 10, which passes the 5-second check below in the same frame.
            if (GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_A)
                    || GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_B)) {
                OnLogoClick();
            }
            if (m_timer > 5.0f) {
                BlackOut();
                m_phase = PHASE.LOGO_BO_WAIT;
            }
            break;
        case PHASE.LOGO_BO_WAIT:
            // Waits for the fade-out to finish before starting the title music, fading back in and
            // hiding the logo.
            if (IsBWOIEnd()) {
                BGMPlay(BGM_NO.BGM_TITLE);
                BWIn();
                m_logo.SetActive(false);
                m_phase = PHASE.WAIT;
            }
            break;
        case PHASE.WAIT:
            // The else-if chain handles at most one action per frame, with A checked first.
            if (GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_A)) {
                m_btn[m_select].OnPush();
            } else if (GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_L2)) {
                m_keyBtn.OnPush();
            } else if (GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_START)) {
                m_creditBtn.OnPush();
            } else if (Keyboard.current != null && Keyboard.current[Key.F5].wasPressedThisFrame) {
                if (AliLanguage.GetLang() != AliLanguage.ALI_LANGUAGE.ALI_LANGUAGE_JA) {
                    GlobalData.ChangeLanguage(AliLanguage.ALI_LANGUAGE.ALI_LANGUAGE_JA);
                } else {
                    GlobalData.ChangeLanguage(AliLanguage.ALI_LANGUAGE.ALI_LANGUAGE_EN);
                }
                SetText();
            }
            break;
        case PHASE.CLEDIT_WAIT:
            if (GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_A) 
                || GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_B)) {
                OnCreditEnd();
            }
            break;
        case PHASE.KEY_CONFIG_WAIT:
            // Input goes to m_main until it reports key config finished.
            m_main.KeyConfigInput();
            if (!m_main.IsKeyConfig()) {
                SetKeyBtn();
                m_phase = PHASE.WAIT;
            }
            break;
        case PHASE.LOAD_WINDOW_WAIT:
            // This phase is left only through OnSaveLoadEnd.
            m_saveLoadWindow.KeyInput();
            break;
        case PHASE.END_BO_WAIT:
            // After the fade, shows the loading indicator and requests the game scene. END has no
            // case, so Update then does nothing here.
            if (IsBWOIEnd()) {
                SetLoadingVisible(true);
                NextScene(SCENE_NO.GAME_MAIN_SCENE_ID);
                m_phase = PHASE.END;
            }
            break;
        }
    }
    /// <summary>
    /// Pushing the timer past 5 seconds makes the next check fade out the logo; ignored in every
    /// other phase.
    /// </summary>
    public void OnLogoClick() {
        if (PHASE.LOGO_WAIT == m_phase) {
            m_timer = 10.0f;
        }
    }
    /// <summary>
    /// Highlights only the button whose index equals no.
    /// </summary>
    public void OnSetSelect(int no) {
        m_select = no;
        for (int i = 0; i < m_btn.Length; i++) {
            m_btn[i].SetSelect(no == i);
        }
    }
    /// <summary>
    /// Index 0 resets save data, calls BGMPlay(-1) and fades to the game. Any other index opens the
    /// load window.
    /// </summary>
    public void OnPushBtn(int no) {
        if (m_phase != PHASE.WAIT) {
            return;
        }
        if (no == 0) {
            GlobalData.ResetSaveData();
            BGMPlay(-1);
            BlackOut();
            m_phase = PHASE.END_BO_WAIT;
        } else {
            m_phase = PHASE.LOAD_WINDOW_WAIT;
            m_saveLoadWindow.StartDraw(false,OnSaveLoadEnd,false);
        }
    }
    /// <summary>
    /// back returns to the menu; otherwise plays BGM 0 and fades out to the game scene.
    /// </summary>
    public void OnSaveLoadEnd(bool back){
        if (back){
            m_phase = PHASE.WAIT;
        }else{
            BGMPlay(0);
            BlackOut();
            m_phase = PHASE.END_BO_WAIT;
        }
	}
    public void OnCreditSelect(int no) {
        if (m_phase != PHASE.WAIT) {
            return;
        }
        m_credit.SetActive(true);
        m_phase = PHASE.CLEDIT_WAIT;
    }
    public void OnKeyConfigSelect(int no) {
        if (m_phase != PHASE.WAIT) {
            return;
        }
        m_phase = PHASE.KEY_CONFIG_WAIT;
        m_main.StartKeyConfig();
    }
    /// <summary>
    /// The phase check makes repeated calls harmless. Pending sound effects are cancelled before
    /// the credits are hidden.
    /// </summary>
    public void OnCreditEnd() {
        if (m_phase != PHASE.CLEDIT_WAIT) {
            return;
        }
        StaticSE.CancelSePlay();
        m_credit.SetActive(false);
        m_phase = PHASE.WAIT;
    }
}
