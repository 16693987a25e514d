/*
 * Runs the library grid screen, with a cursor index over the item cells under m_itemParent and -1
 * meaning the back button. Touch and keys both go through OnPush. Pushing the already selected
 * target acts on it, and pushing any other target only moves the cursor there. Confirming an
 * unlocked item opens the alchemy library window, and while that is open KeyInput forwards keys to
 * it. The back button plays its animation, then hides this window.
 */
using UnityEngine;

public class LibraryWindow : MonoBehaviour
{
    public Transform m_itemParent; 
    public ButtonSelecAnim m_backBtn;
    public AlchemyLibraryWindow m_alchemyLibraryWindow;

    public bool IsActive()
    {
        return gameObject.activeSelf;
    }

    /// <summary>
    /// Cursor index: 0 to childCount-1 for cells, -1 for the back button.
    /// </summary>
    private int m_select;

    private ItemObjectManager m_manager;

    /// <summary>
    /// True while the alchemy library window opened from here is receiving the keys.
    /// </summary>
    private bool m_check;

    // Start is called before the first frame update
    void Start()
    {
    }

    public void StartDraw(ItemObjectManager manager)
    {
        gameObject.SetActive(true);
        m_select = 0;
        m_manager = manager;
        for (int i = 0; i < m_itemParent.childCount; i++)
        {
            var item = m_itemParent.GetChild(i).GetComponent<LibraryItem>();
            // Child i is item number i+1, and the first cell starts selected.
            item.StartDraw(i+1,manager,this);
            item.SetSelect(i == m_select);
        }
        m_backBtn.SetSelect(false);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnPush(int no)
    {
        if (m_select==no)
        {
            if (no<0)
            {
                StaticSE.CancelSePlay();
                m_manager.SetTouchMask(true);
                m_backBtn.StartOnAnim(OnBackBtnAnimEndFunc);
            }
            else
            {
                if (!m_itemParent.GetChild(no).GetComponent<LibraryItem>().IsNgItem())
                {
                    StaticSE.KetteiSePlay();
                    m_check = true;
                    // The 0-based cursor is turned back into the 1-based item number.
                    m_alchemyLibraryWindow.StartDraw(m_manager.GetManager(), m_select + 1);
                }
            }
        }
        else
        {
            StaticSE.CursorSePlay();
            SetCursor(no);
        }
    }

    private void SetCursor(int no)
    {
        m_select = no;
        for (int i = 0; i < m_itemParent.childCount; i++)
        {
           var item = m_itemParent.GetChild(i).GetComponent<LibraryItem>();
           item.SetSelect(i == m_select);
        }
        m_backBtn.SetSelect(m_select < 0);
    }


    public void OnBackBtnAnimEndFunc()
    {
        // The touch mask enabled when the back animation began is released once it ends.
        m_manager.SetTouchMask(false);
        gameObject.SetActive(false);
    }

    public void KeyInput()
    {
        if (!IsActive())return;
        if (m_check)
        {
            m_alchemyLibraryWindow.KeyInput();
            if (!m_alchemyLibraryWindow.IsActive())
            {
                m_check = false;
            }
            return;
        }

        var count = m_itemParent.childCount;
        if (GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_A))
        {
            OnPush(m_select);
        }
        else if (GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_B))
        {
            // B first moves the cursor to the back button, so the following OnPush matches the
            // selection and closes the window.
            SetCursor(-1);
            OnPush(m_select);
        }
        else if (GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_LEFT))
        {
            // From the back button, Left jumps to the last cell.
            if (m_select < 0)
            {
                StaticSE.CursorSePlay();
                SetCursor(count - 1);
                return;
            }
            // The grid is 9 cells wide and m_select%9 is the column; index 18 is column 0, so Left
            // does nothing there.
            if (m_select%9 > 0)
            {
                StaticSE.CursorSePlay();
                SetCursor(m_select - 1);
                return;
            }
        }
        else if (GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_RIGHT))
        {
            if (m_select >= 0)
            {
                StaticSE.CursorSePlay();
                // Right from the last column or the last cell goes to the back button; for
                // example, index 8 is column 8 and moves to -1.
                if (m_select%9<8 && (m_select+1)<count)
                {
                    SetCursor(m_select + 1);
                }
                else
                {
                    SetCursor(-1);
                }
            }
        }
        else if (GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_UP))
        {
            if (m_select >= 0)
            {
                // Up works from the second row on, e.g. 12 becomes 3, while the top row stays put.
                if (m_select>=9)
                {
                    StaticSE.CursorSePlay();
                    SetCursor(m_select - 9);
                }
            }
        }
        else if (GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_DOWN))
        {
            if (m_select >= 0)
            {
                // Down is blocked when the cell below does not exist; with 20 cells, 12+9=21 is
                // out of range.
                if ((m_select+9)<count)
                {
                    StaticSE.CursorSePlay();
                    SetCursor(m_select + 9);
                }
            }
        }

    }

}
