/*
 * Shows the player's money with an ImageNumber and animates changes. DrawStart syncs to the stored
 * amount, AddMoney saves the new total at once, and Update counts the display from the shown value
 * to that total over 0.2 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoneyDraw : MonoBehaviour
{
	public ImageNumber	m_moneyNum;

    private int m_oldMoney;
    private int m_nowMoney;
    private int m_endMoney;

    private float   m_timer;

	public	void		DrawStart()
	{
        m_nowMoney = GlobalData.GetMoney();
		m_moneyNum.SetNumber( m_nowMoney );
        m_endMoney = m_oldMoney = m_nowMoney;
	}

    private void Update()
    {
         if ( m_oldMoney != m_endMoney )
         {
            m_timer += Time.deltaTime;
            float  total = 0.2f;
            if ( m_timer > total )
            {
                m_timer = total;
            }
            // Linear step. For example, going from 1000 to 500 with 0.1s elapsed shows 1000 +
            // (-500)*0.1/0.2 = 750. Clamping the timer makes the last frame land exactly on
            // m_endMoney, which ends the animation.
            m_nowMoney = (int)( m_oldMoney + ( m_endMoney - m_oldMoney ) * m_timer / total );
		    m_moneyNum.SetNumber( m_nowMoney );
            if ( m_nowMoney == m_endMoney )
            {
                m_oldMoney = m_endMoney;
            }
        }
    }

    public void AddMoney( int money )
    {
        int mo = GlobalData.GetMoney();

        mo += money;
        // Totals are capped at 99999999.
        if ( mo > 99999999 )
        {
            mo = 99999999;
        }

        // The animation starts from the value currently shown, so an add during a running count
        // continues from where the display is.
        m_oldMoney = m_nowMoney;
    	GlobalData.SetMoney( mo );
        m_endMoney = mo;
        m_timer = 0;
    }
}
