/*
 * Drives a button's Animator through its Select, On and NG parameters and its SelectBack trigger,
 * and tracks whether a press animation is running. StartOnAnim stores a callback and restarts the
 * current state, and OnEndAnim clears the press flag and runs that callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonSelecAnim : MonoBehaviour
{
    public delegate void OnAnimEndFunc();

    public Animator m_anim;
    public GameObject m_cursor;
    OnAnimEndFunc m_func;
    bool m_ng;
    bool m_push;

    public bool IsNg()
    {
        return m_ng;
    }

    public bool IsPushAnim()
    {
        return m_push;
    }

    /// <summary>
    /// 選択状態
    /// </summary>
    /// <param name="on"></param>
    public void SetSelect(bool on)
    {
        m_anim.SetBool("Select", on);
        if (m_cursor != null)
        {
            m_cursor.SetActive(on);
        }
    }

    public void PushSelect()
    {
        m_anim.SetTrigger("SelectBack");
    }

    /// <summary>
    /// 押す時の動作を開始
    /// </summary>
    /// <param name="func"></param>
    public void StartOnAnim(OnAnimEndFunc func)
    {
        m_push = true;
        m_func = func;
        //選択中にする
        SetSelect(true);
        //アニメ
        AnimatorStateInfo stateInfo = m_anim.GetCurrentAnimatorStateInfo(0);
        // Replaying the current state from time 0 on layer 0 makes the press animation start over
        // even if it was already playing.
        m_anim.Play(stateInfo.fullPathHash, 0, 0f);

        m_anim.SetBool("On", true);
    }

    public void OnEndAnim()
    {
        m_push = false;
        m_anim.SetBool("On", false);
        // m_func is never cleared, so each further OnEndAnim call runs the same callback again.
        if (m_func != null)
        {
            m_func();
        }
    }

    public void SetNG(bool ng)
    {
        if (ng)
        {
            // Setting NG also deselects the button, but clearing NG does not select it again.
            SetSelect(false);
        }

        m_ng = ng;
        m_anim.SetBool("NG", ng);
    }
}
