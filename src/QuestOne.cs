/*
 * Shows one quest row: due day, reward, target alchemy item and required item icons, with check
 * marks and a clear or cancel button. SetData fills the row from a quest id, starts icon loads
 * through ItemObjectManager and hides the icons. Update then shows each icon once the manager
 * returns its sprite. SetClearCheck marks which required items are held, and a press on the
 * highlighted button animates and then asks QuestDraw to clear this quest.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestOne : MonoBehaviour
{
    public GameObject m_dataObject;
    public GameObject m_questClearIcon;
    public GameObject[] m_itemCursor;
    public GameObject[] m_upIcon;
    public GameObject[] m_clearIcon;

    public ImageNumber m_dayNum;
    public ImageNumber m_moneyNum;
    public Image m_alchemyItemIcon;
    public Image[] m_itemIcon;

    public   ButtonSelecAnim m_clearBtn;

    public Text m_clearText;

    ItemObjectManager m_manager;
    AlchemyData m_data = null;
    QuestDraw m_parent;
    int m_no;
    /// <summary>
    /// This is the index into GlobalData's quest array, or -1 for an empty row, and it is passed
    /// back through QuestClear.
    /// </summary>
    int m_qidNo;

    bool m_clear;
    bool m_btnCursor = false;

    public bool IsDraw()
    {
        return m_data != null;
    }
    public bool IsCursor( int no )
    {
        if (no < 0)
        {
            return m_btnCursor;
        }
        return m_itemCursor[no].activeSelf;
    }

    public void SetCursor( int no ,bool btnFalse)
    {
        for (int i = 0; i < m_itemCursor.Length; i++)
        {
            m_itemCursor[i].SetActive(i == no);
        }
        // The button is highlighted only for a negative index with btnFalse false. An index that
        // matches no cursor, such as 5, just turns off every item cursor.
        m_btnCursor = no < 0 && !btnFalse;
        m_clearBtn.SetSelect(m_btnCursor);
    }

    public void SetQuestClearBtn()
    {
        if (m_data == null)
        {
            m_clear = false;
        }
        else
        {
            
            // The row counts as clearable when the manager reports the target alchemy item in
            // storage. The flag switches both the clear icon and the button text.
            m_clear = m_manager.IsAlcheymStorage(m_data.id);
        }

        m_questClearIcon.SetActive(m_clear );
        if (m_clear)
        {
            m_clearText.text = GlobalData.GetStringData("ST_QUEST_CLEAR");
        }
        else
        {
            m_clearText.text = GlobalData.GetStringData("ST_CANCEL");
        }
    }

    public AlchemyData GetAlchemyData()
    {
        return m_data;
    }

    public void SetClearCheck( AlchemyMove alchemy )
    {
        for(int i = 0; i < m_itemIcon.Length; i++)
        {
            if (m_data != null)
            {
                ItemData item = GlobalFileData.GetItemData(m_data.itemIds[i]);
                // A check appears if either the manager or the alchemy view reports the item. The
                // third argument is the inverse of itemOnlys, the same flag that shows the up
                // icon. On an empty row, the checks are left untouched.
                if (m_manager.IsItemCheck(m_data.itemIds[i], item.kind, !m_data.itemOnlys[i])
                    || alchemy.IsItemCheck(m_data.itemIds[i], item.kind, !m_data.itemOnlys[i])
                )
                {
                    m_clearIcon[i].SetActive(true);
                }
                else
                {
                    m_clearIcon[i].SetActive(false);
                }
            }
        }
        SetQuestClearBtn();
    }
    public void SetData( QuestDraw parent, ItemObjectManager manager, int no, int id , int day , int qidNo)
    {
        m_no = no;
        m_parent = parent;
        m_manager = manager;
        m_qidNo = qidNo;
        // Ids of 0 or less mark an empty row. Clearing m_data stops the icon polling in Update and
        // makes IsDraw false.
        if (id <= 0)
        {
            m_data = null;
            m_dataObject.SetActive(false);
        }
        else
        {
            m_dataObject.SetActive(true);
            QuestData data = GlobalFileData.GetQuestData(id);
            m_dayNum.SetNumber(day);
            m_moneyNum.SetNumber(data.sell);
            m_data = GlobalFileData.GetAlchemyData(data.alchemyItemId);
            m_manager.AlchemyIconLoadStart(m_data.id);
            // The icons stay hidden until Update assigns a new sprite, so the previous quest's
            // sprite is not shown while loading.
            m_alchemyItemIcon.gameObject.SetActive(false);
            for(int i = 0; i < m_itemIcon.Length; i++)
            {
                m_manager.IconLoadStart(m_data.itemIds[i]);
                m_itemIcon[i].gameObject.SetActive(false);
                m_upIcon[i].SetActive(! m_data.itemOnlys[i]);
            }
        }
        SetQuestClearBtn();
    }
    void Update()
    {
        if (m_data != null)
        {
            if (! m_alchemyItemIcon.gameObject.activeSelf)
            {
                Sprite iconSprite = m_manager.GetAlchemyIconSprite(m_data.id);
                if (iconSprite != null)
                {
                    m_alchemyItemIcon.sprite = iconSprite;
                    m_alchemyItemIcon.gameObject.SetActive(true);
                }
            }
            for(int i = 0; i < m_itemIcon.Length; i++)
            {
                if (!m_itemIcon[i].gameObject.activeSelf)
                {
                    Sprite iconSprite = m_manager.GetIconSprite(m_data.itemIds[i]);
                    if (iconSprite != null)
                    {
                        m_itemIcon[i].sprite = iconSprite;
                        m_itemIcon[i].gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    public void OnClick(int no)
    {
        // A button press (negative index) starts the clear animation only when the button is
        // already highlighted. Otherwise the parent moves the cursor.
        if (no < 0 && m_btnCursor)
        {
            m_parent.SetTouchMask(true);
            m_clearBtn.StartOnAnim(OnQuestClearBtnEnd);
        }
        else
        {
            m_parent.OnClick(m_no, no);
        }
    }

    public void OnQuestClearBtnEnd()
    {
        m_parent.SetTouchMask(false);
        m_parent.QuestClear(m_no , m_qidNo);
    }

}
