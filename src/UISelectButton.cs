/*
 * A select-style UI button whose text, language images, highlight images and animator flags are
 * set by calls from outside. Each part is optional and is skipped when unassigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISelectButton : MonoBehaviour
{
    public Text m_text;
    public GameObject[] m_textImg;

    public GameObject[] m_selectImg;
    public Animator m_selectAnim;
    public Animator m_ketteiAnim;

    private bool m_select;

    public void SetText(string text="")
    {
        if (m_text!=null)
        {
            m_text.text = text;
        }
		if (m_textImg!=null)
		{
            bool jp = AliLanguage.GetLang() == AliLanguage.ALI_LANGUAGE.ALI_LANGUAGE_JA;
            for (int i = 0; i < m_textImg.Length; i++)
            {
                // Images come in pairs: even entries show for Japanese, odd ones for other
                // languages.
                if (i % 2 == 0)
                {
                    m_textImg[i].SetActive(jp);
                }
                else
                {

                    m_textImg[i].SetActive(!jp);
                }
            }
        }
    }

    public void KetteiAnim()
    {
        if (m_ketteiAnim!=null)
        {
            m_ketteiAnim.SetTrigger("Kettei");
        }
    }

    public void Select(bool select)
    {
        m_select = select;
        if (m_selectAnim!=null)
        {
            m_selectAnim.SetBool("Select", select);
        }
        if (m_selectImg!=null)
        {
			// Entry 0 is the unselected look and entry 1 the selected one, so exactly one shows
			// when both exist.
			if (m_selectImg.Length>=1)
			{
                m_selectImg[0].SetActive(!m_select);
            }
            if (m_selectImg.Length >= 2)
            {
                m_selectImg[1].SetActive(m_select);
            }
        }

    }

    /// <summary>
    /// Does nothing here; being virtual, a subclass may replace it.
    /// </summary>
    public virtual void OnSelectAnim() { }
}
