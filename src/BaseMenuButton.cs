/*
 * Drives a two-step menu button. A push while unselected plays the cursor sound and passes the
 * button's number to the select callback. A push while selected plays the confirm sound and runs
 * the press animation. When that animation ends, OnPushEnd passes the number to the end callback.
 * SetStart must run first to supply the number, both callbacks and an optional touch mask. The
 * mask is shown during the press animation to block other touches.
 */
using UnityEngine;

public class BaseMenuButton : MonoBehaviour
{
    public ButtonSelecAnim m_anim;

    private AliMain.NoReturnArgumentIntOneFunc m_selectFunc;
    private AliMain.NoReturnArgumentIntOneFunc m_endFunc;
    protected int m_no;

    protected GameObject m_touchMask;

    protected bool m_select = false;
    public virtual bool IsPushAnim()
    {
        return m_anim.IsPushAnim();
    }

    public bool IsSelect()
    {
        return m_select;
    }

    public virtual void SetStart(int no, AliMain.NoReturnArgumentIntOneFunc selectFunc, AliMain.NoReturnArgumentIntOneFunc endFunc, GameObject touchMask)
    {
        m_no = no;
        m_selectFunc = selectFunc;
        m_endFunc = endFunc;
        m_touchMask = touchMask;
    }

    public virtual void SetSelect(bool select)
    {
        m_select = select;
        m_anim.SetSelect(select);

    }

    public virtual void OnPush()
    {
        if (m_select)
        {
            StaticSE.KetteiSePlay();
            m_anim.StartOnAnim(OnPushEnd);
            if (m_touchMask!=null)
            {
                m_touchMask.SetActive(true);
            }
        }
        else
        {
            if (m_selectFunc != null)
            {
                StaticSE.CursorSePlay();
                m_selectFunc(m_no);
            }
        }
    }

    public void OnPushEnd()
    {
        if (m_touchMask != null)
        {
            m_touchMask.SetActive(false);
        }

		if (m_endFunc!=null)
		{
            m_endFunc(m_no);
        }
    }
}
