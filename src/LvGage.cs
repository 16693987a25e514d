/*
 * Shows the level, the experience total and a progress bar for the current level, animating gains
 * over half a second. AddExp saves the new total at once, capped at the maximum. Update then moves
 * the shown value from the old total to the new one, recomputing level and bar each frame. It
 * calls the level-up callback whenever the drawn level rises. DrawStart must run first to set the
 * cap, the starting display and the callback.
 */
using UnityEngine;

public class LvGage : MonoBehaviour
{
    public ImageNumber m_lvNum;
    public ImageNumber m_expNum;

    public GageDraw m_expDraw;

    private int m_maxExp;

    private int m_oldExp;
    private int m_nowExp;
    private int m_endExp;

    private int m_drawLv;

    private float m_timer;

    private LvUp m_lvUpFunc;

    public void DrawStart(LvUp lvUpFunc)
    {
        m_maxExp = GlobalFileData.GetMaxExp();
        SetGage(GlobalData.GetExp(), true);
        // Equal old and end values keep Update idle until AddExp.
        m_endExp = m_oldExp = m_nowExp;
        m_lvUpFunc = lvUpFunc;
    }

    private void SetGage(float exp, bool init=false)
    {
        int min=0;
        int max=0;
        m_nowExp = (int)exp;
        int lv = GlobalFileData.GetLv(m_nowExp, ref min, ref max);
        int maxLvExp = max - min;
        // A level range with no width shows a full bar instead of dividing by zero.
        if (maxLvExp <= 0)
        {
            m_expDraw.SetGage(100.0f);
        }
        else
        {
            // Example: min 100, max 200, exp 150 gives a bar of 50.
            m_expDraw.SetGage(100.0f * ((exp - min) / maxLvExp));
        }
        m_lvNum.SetNumber(lv);
        m_expNum.SetNumber(m_nowExp);

        // The first draw only records the level, so opening the gauge never triggers a level-up.
        if (!init)
        {
            if (m_drawLv < lv)
            {
                m_lvUpFunc();
            }
        }
        m_drawLv = lv;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_oldExp!=m_endExp)
        {
            m_timer += Time.deltaTime;
            float sec = 0.5f;
            if (m_timer>sec)
            {
                // Clamping makes the last step land exactly on m_endExp, which ends the animation.
                m_timer = sec;
            }


            float exp = m_oldExp + (m_endExp - m_oldExp) * m_timer / sec;
            SetGage(exp);

            if (m_nowExp==m_endExp)
            {
                m_oldExp = m_endExp;
            }
        }
    }

    public void AddExp(int exp)
    {
        int data = GlobalData.GetExp();
        data += exp;
        if (data > m_maxExp)
        {
            data = m_maxExp;
        }
        // Starts from the value currently shown, so a gain added mid-animation continues from
        // where the bar is.
        m_oldExp = m_nowExp;
        GlobalData.SetExp(data);
        m_endExp = data;
        m_timer = 0;
    }


    public delegate void LvUp();
}
