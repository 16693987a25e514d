/*
 * One cell of the library grid: an unlocked entry shows its icon, and a locked one shows the
 * question mark instead. When the icon sprite is not loaded yet, StartDraw asks the manager to
 * load it and keeps the manager reference. Update then polls until the sprite arrives and drops
 * the reference to stop polling.
 */
using UnityEngine;
using UnityEngine.UI;

public class LibraryItem : MonoBehaviour
{
    public Image m_itemImg;
    public GameObject m_cursor;
    public GameObject m_question;
    private int m_no;

    private ItemObjectManager m_manager;

    private LibraryWindow m_parent;

    public void StartDraw(int no, ItemObjectManager manager,LibraryWindow parent)
    {
        m_parent = parent;
        m_no = no;
        // Cleared first so a cell redrawn with an already loaded icon stops polling from an
        // earlier StartDraw.
        m_manager = null;
        bool ok = GlobalData.IsLibraryFlag(no);
        m_question.SetActive(!ok);
        if (ok)
        {
            Sprite spr = manager.GetAlchemyIconSprite(no);
            if (spr == null)
            {
                m_manager = manager;
                manager.AlchemyIconLoadStart(no);
                m_itemImg.gameObject.SetActive(false);
            }
            else
            {
                m_itemImg.gameObject.SetActive(true);
                m_itemImg.sprite = spr;
            }
        }
        else
        {
            m_itemImg.gameObject.SetActive(false);
        }

    }

    public void SetSelect(bool select)
    {
        m_cursor.SetActive(select);
    }

    public bool IsNgItem()
    {
        // The question mark's visibility doubles as the locked flag.
        return m_question.activeSelf;
    }


    void Update()
    {
        if (m_manager != null)
        {
            Sprite spr = m_manager.GetAlchemyIconSprite(m_no);
            if (spr != null)
            {
                m_itemImg.gameObject.SetActive(true);
                m_itemImg.sprite = spr;
                m_manager = null;
            }
        }

    }

    public void OnPush()
    {
        // Item numbers start at 1 but the window's cursor index starts at 0, so 1 is subtracted,
        // leaving -1 free for the back button.
        m_parent.OnPush(m_no-1);
    }
}
