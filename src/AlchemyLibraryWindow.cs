/*
 * Shows the recipe entry for one alchemy item: its icon, its sell price and the ingredient icons,
 * with an up-icon on each ingredient that is not fixed. StartDraw reads the recipe and item data,
 * starts the icon loads and hides every image. Update then shows each image once the
 * ImageLoadManager returns its sprite. A cursor runs over the ingredient slots, with -1 standing
 * for the back button, and m_phase 1 hands key input to an ingredient's detail window until it
 * closes.
 */
using UnityEngine;
using UnityEngine.UI;
using static AlchemyData;

/// <summary>
/// 調合図鑑ウインドウ
/// </summary>
public class AlchemyLibraryWindow : MonoBehaviour
{
    /// <summary>
    /// m_upIcon and the recipe's itemIds and itemOnlys are indexed with the same i as m_itemIcon,
    /// so they need at least as many entries. itemIds also needs an entry for every cursor index.
    /// </summary>
    public GameObject[] m_itemCursor;
    public GameObject[] m_upIcon;
    public ImageNumber m_moneyNum;
    public Image m_alchemyItemIcon;
    public Image[] m_itemIcon;
    public ButtonSelecAnim m_backBtn;
    public ItemLibraryWindow m_itemLibraryWindow;
    public GameObject m_touchMask;

    ImageLoadManager m_manager;
    AlchemyData m_data;
    /// <summary>
    /// Index of the selected ingredient, or -1 when the back button is selected.
    /// </summary>
    int m_select;
    /// <summary>
    /// 0 while this window handles keys, 1 while the ingredient detail window is open.
    /// </summary>
    int m_phase;

    /// <summary>
    /// カーソル
    /// </summary>
    /// <param name="no"></param>
    public void SetCursor(int no)
    {
        m_select = no;
        for(int i= 0; i < m_itemCursor.Length;i++)
        {
            m_itemCursor[i].SetActive(i == no);
        }
        // The back button is highlighted exactly when no ingredient is, so SetCursor(-1) moves the
        // highlight onto it.
        m_backBtn.SetSelect(no < 0);
    }

    public AlchemyData GetAlchemyData()
    {
        return m_data;
    }

    public bool IsActive()
    {
        return gameObject.activeSelf;
    }

    /// <summary>
    /// 表示準備
    /// </summary>
    /// <param name="id"></param>
    public void StartDraw(ImageLoadManager manager,int id)
    {
        gameObject.SetActive(true);
        //必要な情報を読み込む
        m_manager = manager;
        AlchemyItemData itemData = GlobalFileData.GetAlchemyItemData(id);
        m_data = GlobalFileData.GetAlchemyData(id);

        m_moneyNum.SetNumber(itemData.sell);

        m_manager.AlchemyItemLoadStart(m_data.id);

        // Images are hidden here and revealed by Update, so icons from the previous recipe never
        // show while the new sprites load.
        m_alchemyItemIcon.gameObject.SetActive(false);

        for (int i = 0; i < m_itemIcon.Length; i++)
        {
            m_manager.LoadStart(m_data.itemIds[i]);
            m_itemIcon[i].gameObject.SetActive(false);
            //固定アイテムとはアップアイコン表示しない
            m_upIcon[i].SetActive(!m_data.itemOnlys[i]);
        }

        // Each opening starts with the first ingredient selected.
        SetCursor(0);
    }

    private void Update()
    {
        // m_data stays null until the first StartDraw, so nothing is polled before then.
        if(m_data != null)
        {
            if(!m_alchemyItemIcon.gameObject.activeSelf)
            {
                Sprite sp = m_manager.GetAlchemyItemSprite(m_data.id);
                if(sp != null)
                {
                    m_alchemyItemIcon.sprite = sp;
                    m_alchemyItemIcon.gameObject.SetActive(true);
                }
            }

            for (int i = 0; i < m_itemIcon.Length; i++)
            {
                if (!m_itemIcon[i].gameObject.activeSelf)
                {
                    Sprite sp = m_manager.GetSprite(m_data.itemIds[i]);
                    if (sp != null)
                    {
                        m_itemIcon[i].sprite = sp;
                        m_itemIcon[i].gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// アイテムを押した時
    /// </summary>
    /// <param name="no"></param>
    public void OnClick(int no)
    {
        // A click on the ingredient that is already selected opens its detail window and switches
        // key input to it. A click on another ingredient only moves the cursor.
        if (m_select == no)
        {
            StaticSE.KetteiSePlay();
            m_phase = 1;
            m_itemLibraryWindow.StartDraw(m_data.itemIds[m_select],0,
                m_manager);
        }
        else
        {
            StaticSE.CursorSePlay();
            SetCursor(no);
        }
    }

    public void OnClickBack()
    {
        // From an ingredient, back takes two steps: the first moves the cursor to the back button,
        // the second plays the press animation. The touch mask blocks further clicks until the
        // animation calls OnEnd.
        if (m_select < 0)
        {
            StaticSE.CancelSePlay();
            m_touchMask.SetActive(true);
            m_backBtn.StartOnAnim(OnEnd);
            
        }
        else
        {
            StaticSE.CursorSePlay();
            SetCursor(-1);
        }
    }

    public void OnEnd()
    {
        m_touchMask.SetActive(false);
        gameObject.SetActive(false);
    }

    public void KeyInput()
    {
        if (!IsActive())
        {
            return;
        }

        // The detail window is checked after its own KeyInput, so the phase drops back to 0 on the
        // same frame the window closes.
        if(m_phase == 1)
        {
            m_itemLibraryWindow.KeyInput();

            if(!m_itemLibraryWindow.IsActive())
            {
                m_phase = 0;
            }
        }
        else
        {
            int num = m_itemCursor.Length;

            if(GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_A))
            {
                if(m_select < 0)
                {
                    OnClickBack();
                }
                else
                {
                    OnClick(m_select);
                }
            }
            else if(GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_B))
            {
                // Moving the cursor to -1 first makes OnClickBack take its closing branch, so B
                // closes the window with a single press.
                SetCursor(-1);
                OnClickBack();
            }
            else if(GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_LEFT))
            {
                // Left from the back button wraps to the last ingredient, and left on the first
                // ingredient does nothing. With three ingredients, -1 goes to 2, 2 goes to 1 and 0
                // stays at 0.
                if (m_select < 0)
                {
                    StaticSE.CursorSePlay();
                    SetCursor(num - 1);
                }
                else if (m_select > 0)
                {
                    StaticSE.CursorSePlay();
                    SetCursor(m_select-1);
                }
            }
            else if (GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_RIGHT))
            {
                // Right past the last ingredient lands on the back button, and right on the back
                // button does nothing. With three ingredients, 2 goes to -1.
                if (m_select >= 0)
                {
                    StaticSE.CursorSePlay();
                    if ((m_select + 1) < num)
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
                // Up and Down only switch between the back button and the ingredient row. Up from
                // back selects the last ingredient, and Down from any ingredient selects back.
                if (m_select < 0)
                {
                    StaticSE.CursorSePlay();
                    SetCursor(num - 1);
                }
            }
            else if (GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_DOWN))
            {
                if (m_select >= 0)
                {
                    StaticSE.CursorSePlay();
                    SetCursor(-1);
                }
            }
        }
    }
}
