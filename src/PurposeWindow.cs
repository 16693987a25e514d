/*
 * A message window that shows text in one of two forms. With no buttons it is dismissed by a tap
 * or the A key. With two buttons the player chooses by touch, arrows, A or B. A status value steps
 * the window through its open animation, the wait for input, the pressed button's animation and
 * the close animation. StartWindow is ignored until the window is idle again. The choice goes to
 * the optional end callback when made. GetWindowSelectButton reports it only once the window is
 * idle, and -1 while open.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurposeWindow : MonoBehaviour
{
    enum PURPOSE_STATUS
    {
        PURPOSE_STATUS_NON_INIT,
        PURPOSE_STATUS_START_ANIM,
        PURPOSE_STATUS_BUTTON_WAIT,
        PURPOSE_STATUS_BUTTON_ANIM_WAIT,
        /// <summary>
        /// END_ANIM_INIT lasts one frame, clearing the Animator's Start flag before END_ANIM
        /// watches for the exit state to end.
        /// </summary>
        PURPOSE_STATUS_END_ANIM_INIT=10,
        PURPOSE_STATUS_END_ANIM,

    }
    public delegate void SelectEndFunc(int no);

    public GameObject m_button2Parent;
    public ButtonSelecAnim[] m_button2; 
    public Text[] m_text;
    /// <summary>
    /// Button count; only 0 and 2 get their own handling below.
    /// </summary>
    private int m_buttonNum;

    public Text[] m_button2Text;

    private PURPOSE_STATUS m_status;


    private Animator m_anim;
    private PurposeWindowSePlay m_sePlay;

    /// <summary>
    /// Selected button index: 0 or 1 with two buttons; with none it stays 0 until a dismissal sets
    /// it to 1.
    /// </summary>
    private int m_select;

    private SelectEndFunc m_endFunc = null;

    public void SetSePlay(PurposeWindowSePlay sePlay)
    {
        m_sePlay = sePlay;
    }



    // Start is called before the first frame update
    void Start()
    {
        m_anim = GetComponent<Animator>();
    }

    private void SetVR()
    {
    }


    public bool IsWindow()
    {
        return m_status != PURPOSE_STATUS.PURPOSE_STATUS_NON_INIT;
    }

    public void StartWindow(string text, int buttonNum=0, string[] buttonText=null, SelectEndFunc endFunc=null)
    {
        if (m_status != PURPOSE_STATUS.PURPOSE_STATUS_NON_INIT)
        {
            return;
        }
        m_endFunc = endFunc;

        m_buttonNum = buttonNum;
        if (buttonNum == 2)
        {
            m_button2Parent.SetActive(true);
            for (int i = 0; i < m_button2Text.Length; i++)
            {
                // Labels alternate between the first two entries, so buttonText needs at least two
                // when buttonNum is 2, and any extra label fields repeat them.
                m_button2Text[i].text = buttonText[i % 2];
            }
        }
        else
        {
            m_button2Parent.SetActive(false);
        }

        SetButtonSelect(0);

        for (int i = 0; i < m_text.Length; i++)
        {
            m_text[i].text = text;
        }



        m_status = PURPOSE_STATUS.PURPOSE_STATUS_START_ANIM;
        m_select = 0;
        GetComponent<Animator>().SetBool("Start", true);


    }

    public int GetWindowSelectButton()
    {
        // Returns -1 while the window is open, so callers can poll until it has closed and then
        // read the choice.
        if (m_status == PURPOSE_STATUS.PURPOSE_STATUS_NON_INIT) return m_select;
        return -1;
    }

    // Update is called once per frame
    void Update()
    {

        if (m_status != PURPOSE_STATUS.PURPOSE_STATUS_NON_INIT)
        {

            SetVR();

        }

        switch (m_status)
        {
            case PURPOSE_STATUS.PURPOSE_STATUS_START_ANIM:
                {
                    AnimatorStateInfo info = m_anim.GetCurrentAnimatorStateInfo(0);
                    // A normalizedTime of 1 or more means the open animation has played through
                    // once.
                    if (info.normalizedTime >= 1.0f)
                    {
                        m_status = PURPOSE_STATUS.PURPOSE_STATUS_BUTTON_WAIT;
                    }
                }
                break;
            case PURPOSE_STATUS.PURPOSE_STATUS_BUTTON_WAIT:
                {
                    if (m_buttonNum == 0)
                    {
                        // m_select becomes non-zero in the no-button form only after a dismissal.
                        if (m_select != 0)
                        {
                            m_status = PURPOSE_STATUS.PURPOSE_STATUS_END_ANIM_INIT;
                        }
                    }
                }
                break;
            case PURPOSE_STATUS.PURPOSE_STATUS_END_ANIM_INIT:
                m_status = PURPOSE_STATUS.PURPOSE_STATUS_END_ANIM;
                GetComponent<Animator>().SetBool("Start", false);
                break;
            case PURPOSE_STATUS.PURPOSE_STATUS_END_ANIM:
                {
                    AnimatorStateInfo info = m_anim.GetCurrentAnimatorStateInfo(0);

                    // The close animation counts as done once the Animator's current state is no
                    // longer the exit state.
                    if (!info.IsName("PurposeWindowExitAnim"))
                    {
                        m_status = PURPOSE_STATUS.PURPOSE_STATUS_NON_INIT;
                    }
                }
                break;
        }
    }

    public void OnClickButton0()
    {
        // Button UI events pass 1-based numbers, which OnClickButton turns back into a 0-based
        // index.
        OnClickButton(1);
    }

    public void OnClickButton1()
    {
        OnClickButton(2);
    }

    private void OnClickButton(int num)
    {
        if (m_status == PURPOSE_STATUS.PURPOSE_STATUS_BUTTON_WAIT)
        {
            int old = m_select;
            SetButtonSelect(num - 1);
            if (m_sePlay!=null)
            {
                // The sound callback gets the clicked 0-based index, while Input passes 2 for
                // cursor moves.
                m_sePlay(num - 1);
            }

            // In the two-button form, the first click on an unselected button only selects it. A
            // click on the already selected button starts its press animation, and the callback
            // waits for that animation to end.
            if (m_buttonNum == 2)
            {
                if (m_select == old)
                {
                    // Leaving BUTTON_WAIT here blocks further clicks and keys while the animation
                    // runs.
                    m_status = PURPOSE_STATUS.PURPOSE_STATUS_BUTTON_ANIM_WAIT;
                    m_button2[m_select].StartOnAnim(OnCickButtonAnim);

                }
            }
            else
            {
                if (m_endFunc != null)
                {
                    m_endFunc(m_select);
                }
            }
        }
    }

    private void OnCickButtonAnim()
    {
        if (m_endFunc != null)
        {
            m_endFunc(m_select);
        }
        m_status = PURPOSE_STATUS.PURPOSE_STATUS_END_ANIM_INIT;
    }

    public void OnClickBG()
    {
        if (m_status == PURPOSE_STATUS.PURPOSE_STATUS_BUTTON_WAIT)
        {
            if (m_buttonNum == 0)
            {
                if (m_sePlay != null)
                {
                    m_sePlay(0);
                }
                // Dismissal reports 1 as the choice.
                m_select = 1;
                if (m_endFunc != null)
                {
                    m_endFunc(m_select);
                }
                m_status = PURPOSE_STATUS.PURPOSE_STATUS_END_ANIM_INIT;

            }
        }
    }


    public void Input()
    {
        if (m_status == PURPOSE_STATUS.PURPOSE_STATUS_BUTTON_WAIT)
        {
            if (GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_A))
            {
                if (m_buttonNum == 0)
                {
                    OnClickBG();
                }
                else
                {
                    // A presses the selected button, and since it is already selected, this
                    // confirms it.
                    OnClickButton(m_select + 1);
                }
            }
            else if (GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_B))
            {
                if (m_buttonNum == 2)
                {
                    // B presses the second button. That confirms it when it is already selected,
                    // and otherwise only moves the selection there.
                    OnClickButton(2);
                }
            }
            else if (m_buttonNum == 2 && (GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_LEFT) || GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_RIGHT)))
            {
                if (m_select == 0)
                {
                    SetButtonSelect(1);
                }
                else
                {
                    SetButtonSelect(0);
                }
                if (m_sePlay != null)
                {
                    m_sePlay(2);
                }
            }
        }
    }

    private void SetButtonSelect(int no)
    {
        m_select = no;
        if (m_buttonNum == 2)
        {
            m_button2[0].SetSelect(m_select == 0);
            m_button2[1].SetSelect(m_select == 1);
        }
    }

}
