/*
 * Provides scene-wide services for the rest of the game. It keeps the screen at 16:9, and it
 * forwards fade, message-window, sound and key-config calls to their components. It also reads and
 * writes save files under the persistent data path. In full screen, Update switches once per entry
 * to the exact-16:9 display mode nearest the current width. In a window, it checks about once a
 * second and resizes the side the user did not change. Update also counts down the save timer that
 * IsSaveDataOk reports.
 */
using UnityEngine;
using UnityEngine.UI;


public class MainScene : MonoBehaviour
{
    public TextAsset RawTextFile;

    /// <summary>
    /// Target aspect ratio, width over height.
    /// </summary>
    private static readonly float SCREEN_RATE = 16f/9.0f;
    /// <summary>
    /// Seconds between window checks, and also the wait after a timed save before IsSaveDataOk is
    /// true again.
    /// </summary>
    private static readonly float UPDATE_SPAN = 1.0f;
    private float _updateSpan = UPDATE_SPAN;
    
    public BOMatScript m_bo;
    public PurposeWindow m_purposeWindow;
    public SESoundManager m_seManager;
    public AliFile m_file;

    public Text m_debugText;
    public GameObject m_loadingAnim;

    public KeyConfig m_keyConfig;

    /// <summary>
    /// Counts down after a save; IsSaveDataOk waits until it reaches zero.
    /// </summary>
    private float m_saveFileTimer;
    

    // Start is called before the first frame update
    void Start()
    {
        // Last seen window size; Update compares against it to tell which side the user resized.
        _width = Screen.width;
        _height = Screen.height;
    }

	private int _width;
    private int _height;

	/// <summary>
	/// Set once full screen has been handled, so the mode is picked only once per full-screen
	/// entry; cleared while windowed.
	/// </summary>
	private bool fullScreenCheck;

    // Update is called once per frame
    void Update()
    {
        if (m_saveFileTimer > 0f)
        {
            m_saveFileTimer -= Time.deltaTime;
        }

        if (Screen.fullScreen)
        {
            if (false==fullScreenCheck)
            {
                fullScreenCheck = true;
                // Integer cross-multiplication tests for exact 16:9 without float rounding, e.g.
                // 1920*9 equals 16*1080.
                if (Screen.width * 9 != 16 * Screen.height)
                {
                    int nearest = -1;
                    for (int i = 0; i < Screen.resolutions.Length; i++)
                    {
                        // Candidates are the resolutions that are exactly 16:9, and of those the
                        // one nearest the current width wins.
                        if (Screen.resolutions[i].width * 9 == 16 * Screen.resolutions[i].height)
                        {
                            if (nearest < 0)
                            {
                                nearest = i;
                            }
                            else
                            {
                                // Replaced only on a strictly smaller width difference, so on a
                                // tie the earlier entry in the list stays.
                                if (Mathf.Abs(Screen.width - Screen.resolutions[nearest].width) > Mathf.Abs(Screen.width - Screen.resolutions[i].width))
                                {
                                    nearest = i;
                                }
                            }
                        }

                    }

                    // If no display mode is exactly 16:9, the current resolution is kept.
                    if (nearest >= 0)
                    {
                        Screen.SetResolution(Screen.resolutions[nearest].width, Screen.resolutions[nearest].height, true);
                    }
                }
            }
        }
        else
        {
            fullScreenCheck = false;
            
            // Windowed checks run about once per UPDATE_SPAN.
            _updateSpan -= Time.deltaTime;
            if (_updateSpan > 0) return;
            _updateSpan = UPDATE_SPAN;
            
            int w = Screen.width;
            int h = Screen.height;
            float rate = (float) w / h;
            // A ratio within 0.1 of 16/9, about 1.68 to 1.88, counts as correct and is only
            // recorded.
            if (Mathf.Abs(SCREEN_RATE - rate) <= 0.1f)
            {
                _width = w;
                _height = h;
                return;
            }

            // The side that moved more since the last check is taken as the one the user set, and
            // the other side is derived from it. Example: from 1280x720 to 1600x740 the width
            // moved more, so the height becomes round(1600/1.778)=900.
            if (Mathf.Abs(_width - w) > Mathf.Abs(_height - h))
            {
                Screen.SetResolution(w, Mathf.RoundToInt(w / SCREEN_RATE), false);
            }
            else
            {
                Screen.SetResolution(Mathf.RoundToInt(h * SCREEN_RATE), h, false);
            }

            // The size recorded is the one seen before correcting it; the next check then finds
            // the corrected size already near 16:9.
            _width = w;
            _height = h;
        }
	}



    public void SetLoadingVisible(bool visible)
    {
        if (m_loadingAnim != null)
        {
            m_loadingAnim.SetActive(visible);
        }
    }

    public void BWIn(float timer = 0.5f)
    {
        if (m_bo!=null)
        {
            m_bo.In(timer);
        }
    }
    public void BlackOut(float timer = 0.5f)
    {
        if (m_bo != null)
        {
            m_bo.BlackOut(timer);
        }
    }

    public void WhiteOut(float timer = 0.5f)
    {
        if (m_bo != null)
        {
            m_bo.WhiteOut(timer);
        }
    }

    public bool IsBWOIEnd()
    {
        // With no fade component there is nothing to wait for, so it reports finished.
        if (m_bo==null)
        {
            return true;
        }
        return m_bo.IsEnd();
    }

    public void GlobalDataInit()
    {
        GlobalData.Init(RawTextFile);

    }

    public bool IsGlobalDataInit()
    {
        return GlobalData.IsLoad();
    }


    public void StartWindow(string text, int buttonNum=0, string[] buttonText=null, PurposeWindow.SelectEndFunc endFunc=null)
    {
        m_purposeWindow.StartWindow(text, buttonNum, buttonText, endFunc);
    }
    public int GetWindowSelectButton()
    {
        return m_purposeWindow.GetWindowSelectButton();
    }
    public void SetSePlay(PurposeWindowSePlay sePlay)
    {
        m_purposeWindow.SetSePlay(sePlay);
    }
    public bool IsWindow()
    {
        return m_purposeWindow.IsWindow();
    }
    public void WindowInput()
    {
        m_purposeWindow.Input();
    }


    public bool IsBgmPlay(int no)
    {
        return BGMSoundManager.instance.IsBgmPlay();
    }
    public void BGMPlay(int no=0)
    {
        BGMSoundManager.instance.BGMPlay(no, 0.5f);
    }

    public void SetBGMVolume(float vol)
    {
        m_seManager.SetBGMVolume(vol);
    }

    public bool IsSePlay(int no)
    {
        return m_seManager.IsSePlay(no);
    }
    public bool IsAllSePlay()
    {
        return m_seManager.IsAllSePlay();
    }


    public void SEPlay(int no, AudioClip clip)
    {
        m_seManager.SEPlay(no, clip);
    }
    public void SEPlay(int no, GLOBAL_SE_DEFINE seNo)
    {
        m_seManager.SEPlay(no, (int)seNo);
    }

    public bool SEPlay(AudioClip clip)
    {
        return m_seManager.SEPlay(clip);
    }
    /// <summary>
    /// Returns false when no channel is free or the number is outside the clip list.
    /// </summary>
    public bool SEPlay(GLOBAL_SE_DEFINE seNo)
    {
        return m_seManager.SEPlay((int)seNo);
    }
    public bool SEPlay(GLOBAL_SE_DEFINE seNo, bool loop)
    {
        return m_seManager.SEPlay((int)seNo, loop);
    }

    public void SetSEVolume(float vol)
    {
        m_seManager.SetSEVolume(vol);
    }

    public int GetSeNo()
    {
        return m_seManager.GetSeNo();
    }
    public void SeAllLoopStop()
    {
        m_seManager.SeAllLoopStop();
    }

    public void SetDebugText(string text)
    {
        if (m_debugText != null)
        {
            m_debugText.text = text;
        }
    }

    private byte[] m_saveData;

    public void StartSaveSaveData(string fileName, byte[] data, bool timer=true)
    {
        // The file is written at once; the timer only holds IsSaveDataOk false for UPDATE_SPAN,
        // and passing false leaves the timer as it is.
        if (timer)
        {
            m_saveFileTimer = UPDATE_SPAN;
        }
        string path = System.IO.Path.Combine(Application.persistentDataPath, fileName);
        System.IO.File.WriteAllBytes(path, data);
    }

    public void StartLoadSaveData(string fileName)
    {
        string path = System.IO.Path.Combine(Application.persistentDataPath, fileName);
        // A missing file leaves the data null, which GetSaveData then returns.
        m_saveData = System.IO.File.Exists(path) ? System.IO.File.ReadAllBytes(path) : null;
    }

    public byte[] GetSaveData()
    {
        return m_saveData;
    }


    public bool IsSaveDataEnd()
    {
        return true;
    }

    public bool IsSaveDataOk()
    {
        // True once the post-save countdown has run out, or if no timed save has happened.
        return m_saveFileTimer <= 0;
    }

    public void StartKeyConfig()
    {
        m_keyConfig.StartDraw();
    }

    public bool IsKeyConfig()
    {
        return m_keyConfig.IsActive();
    }

    public void KeyConfigInput()
    {
        m_keyConfig.KeyInput();
    }
}
