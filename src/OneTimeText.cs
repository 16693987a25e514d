/*
 * Shows a message and fires its "Start" animation trigger, then ignores further StartDraw calls
 * for one second so repeated calls in that second don't restart it.
 */
using UnityEngine;
using UnityEngine.UI;

public class OneTimeText : MonoBehaviour
{
    public Text         m_text;
    public Animator     m_anim;
    public float        m_timer;

    public void Update()
    {
        if ( m_timer > 0.0f )
        {
            m_timer -= Time.deltaTime;
        }
    }

    public void StartDraw( string str )
    {
        if ( m_timer > 0.0f )
        {
            return;
        }

        m_timer = 1.0f;
        m_text.text = str;
        m_anim.SetTrigger( "Start" );
    }
}
