/*
 * Shows a stamina gauge and number, both based on the maximum minus the stored stamina value, and
 * animates changes over half a second. DrawStart sets every value to the current data at once.
 * UseStamina and LvUp set a new target and reset the timer, and Update moves from the old value to
 * the target each frame until they meet.
 */
using UnityEngine;

public class StaminaDraw : MonoBehaviour
{
    public ImageNumber m_staminaNum;
    public ImageNumber m_staminaMaxNum;
    public GageDraw m_staminaDraw;

    float m_endW;
    float m_oldW;
    float m_nowW;

    int m_maxStamina;

    int m_endStamina;
    int m_oldStamina;
    int m_nowStamina;

    float m_timer;

    public void DrawStart()
    {
        m_maxStamina = GlobalFileData.GetMaxStamina(GlobalData.GetExp());
        m_oldStamina = m_endStamina = m_nowStamina = GlobalData.GetStamina();
        // With a maximum of 50 and a stored value of 10, the width is 100 × 40 / 50 = 80 and the
        // number shows 40.
        m_endW = m_oldW = m_nowW = 100f * ( m_maxStamina - m_nowStamina ) / m_maxStamina;
        SetGage();
    }

    void SetGage()
    {
        m_staminaDraw.SetGage(m_nowW);
        m_staminaNum.SetNumber( m_maxStamina - m_nowStamina );
        m_staminaMaxNum.SetNumber(m_maxStamina);
    }

    void Update()
    {
        // Animation runs only while the old width differs from the target width. Reaching the
        // target copies the target into the old values, which stops it.
        if(m_oldW != m_endW)
        {
            m_timer += Time.deltaTime;
            float VIEW_TIME = 0.5f;
            if(m_timer > VIEW_TIME )
            {
                // Clamping the timer makes the final frame use a factor of 1, so the interpolation
                // lands on the target.
                m_timer = VIEW_TIME;
            }
            m_nowW = m_oldW + (m_endW - m_oldW) * m_timer / VIEW_TIME;
            // Halfway through, a change from 10 to 20 shows (int)(10 + 10 × 0.25 / 0.5) = 15.
            m_nowStamina = (int)(m_oldStamina + (m_endStamina - m_oldStamina) * m_timer / VIEW_TIME);
            SetGage();
            if(m_nowW == m_endW)
            {
                m_oldW = m_endW;
                m_oldStamina = m_endStamina;
            }
        }
    }

    public void LvUp()
    {
        m_maxStamina = GlobalFileData.GetMaxStamina(GlobalData.GetExp());
        short stamina = GlobalData.GetStamina();
        m_oldW = m_nowW;
        m_endW = 100f * ( (m_maxStamina - stamina ) ) / m_maxStamina;
        m_timer = 0f;
    }

    public void UseStamina( int stamina )
    {
        short nowStamina = GlobalData.GetStamina();
        // The argument is added to the stored value and then clamped at 0, so adding −30 to 20
        // stores 0.
        nowStamina += (short)stamina;
        if(nowStamina < 0)
        {
            nowStamina = 0;
        }
        m_oldW = m_nowW;
        m_oldStamina = m_nowStamina;
        GlobalData.SetStamina(nowStamina);
        m_endW = 100f * (m_maxStamina - nowStamina) / m_maxStamina;
        m_endStamina = nowStamina;
        m_timer = 0f;
    }
}
