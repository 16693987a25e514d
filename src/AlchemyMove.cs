/*
 * Runs the alchemy cauldron: it owns the ingredient slots, copies their contents to and from
 * GlobalData, and performs a brew when the cauldron is pushed. DrawStart has to run before the
 * slots are used, because it gives each slot its index, owner and manager. OnCauldronPush looks up
 * a recipe from the first three slot ids and starts the animator. OnAnimEnd then empties the
 * slots, ends the scene's alchemy state and opens the result window if a recipe matched.
 * m_alchemyId is shared between these two calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlchemyMove : MonoBehaviour
{
    public AlchemyItem[] m_alchemyItems;
    public GameMainScene m_scene;
    public ItemObjectManager m_manager;
    public SwitchBtnIcon m_btnIcon;
    public GameObject m_touchMaskObject;
    public Animator m_anim;
    public Image m_alchemyItemImage;

    /// <summary>
    /// True from a successful brew until Update has found the result icon's sprite.
    /// </summary>
    private bool m_alchemyStart;
    /// <summary>
    /// Result of the last recipe lookup, where 0 or less means no match. OnAnimEnd reads it to
    /// decide whether to open the result window.
    /// </summary>
    private int m_alchemyId;

    public void DrawCursor(int no)
    {
        for (int i = 0; i < m_alchemyItems.Length; i++)
        {
            m_alchemyItems[i].SetCursor(i == no);
        }
    }

    public void OnAlchemyItemClick(int no)
    {
        m_alchemyItems[no].OnPointerClick();
    }

    public AlchemyItem GetAlchemyItem(int no)
    {
        return m_alchemyItems[no];
    } 

    public AlchemyItem GetNoItemAlchemyItem()
    {
        for (int i = 0; i < m_alchemyItems.Length; i++)
        {
            if(m_alchemyItems[i].GetItemId() <= 0)
            {
                return m_alchemyItems[i];
            }
        }

        // When every slot is filled, slot 0 is returned instead of null.
        return m_alchemyItems[0];
    }

    /// <summary>
    /// 初期表示
    /// </summary>
    public void DrawStart()
    {
        int[] idList = GlobalData.GetAlchemyItemId();
        int[] numList = GlobalData.GetAlchemyItemNum();
        for (int i = 0; i < m_alchemyItems.Length; i++)
        {
            // The GlobalData arrays are indexed by slot, so they need at least as many entries as
            // m_alchemyItems.
            m_alchemyItems[i].SetFirstStart(idList[i],numList[i],m_manager);
            m_alchemyItems[i].SetData(i,this);
        }

        CheckBtnIconDraw();
    }

    /// <summary>
    /// セーブデータ設定
    /// </summary>
    public void SaveDataSet()
    {
        int[] idList = GlobalData.GetAlchemyItemId();
        int[] numList = GlobalData.GetAlchemyItemNum();
        for (int i = 0; i < m_alchemyItems.Length; i++)
        {
            // Writes each slot's id and count into the arrays returned by GlobalData, in slot
            // order.
            idList[i] = m_alchemyItems[i].GetItemId();
            numList[i] = m_alchemyItems[i].GetItemNum();
        }
    }

    /// <summary>
    /// ワールド位置から変換
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public ItemObject GetItemObjectFromWorldPos(Vector2 pos)
    {
        for (int i = 0; i < m_alchemyItems.Length; i++)
        {
            Vector3 nowPos = m_alchemyItems[i].transform.position;
            // Each slot covers an 80 by 80 square centred on its position, edges included, and the
            // first slot that matches wins. For a slot at (100, 200), the point (140, 170) hits
            // and (141, 200) does not.
            if (nowPos.x - 40 <= pos.x && pos.x <= nowPos.x + 40 &&
                nowPos.y - 40 <= pos.y && pos.y <= nowPos.y + 40)
            {
                return m_alchemyItems[i];
            }
        }

        return null;
    }

    public void SelectCursor(int no)
    {
        m_scene.SetAlchemyItemCursor(no);
    }

    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        if (m_alchemyStart)
        {
            Sprite sp = m_manager.GetAlchemyIconSprite(m_alchemyId);
            if(sp!=null)
            {
                m_alchemyItemImage.sprite = sp;
                m_alchemyItemImage.gameObject.SetActive(true);
                m_alchemyStart = false;
            }
        }
    }

    public void OnCauldronPush()
    {
        //錬金代以外だめ
        if (!GlobalData.IsFlag(GlobalData.FLAG_ID.SCRIPT14_FLAG))
        {
            return;
        }

        CheckBtnIconDraw();
                            
        // The button is visible only when every slot holds an item, so this branch checks that the
        // cauldron is full.
        if (m_btnIcon.gameObject.activeSelf)
        { 
            if (!m_manager.IsAlchemyOk())
            {
                StaticSE.SEPlay(GLOBAL_SE_DEFINE.GLOBAL_SE_ERROR_NO);
                m_scene.StartOneTimeText(GlobalData.GetStringData("ST_ALCHEMY_NG"));
                return;
            }
            //調合アニメ
            StaticSE.KetteiSePlay();
            // Only the first three slots take part in the recipe lookup, so there must be at least
            // three slots.
            m_alchemyId = GlobalFileData.CheckAlcemy(m_alchemyItems[0].GetItemId(), 
                m_alchemyItems[1].GetItemId(), m_alchemyItems[2].GetItemId());

            if (m_alchemyId <= 0)
            {
                // Animator Start value 2 plays the failed brew, with no item added and no library
                // flag set.
                m_anim.SetInteger("Start", 2);
            }
            else
            {
                // The result icon is hidden now and shown by Update once the load started here
                // completes.
                m_alchemyStart = true;
                m_manager.AlchemyIconLoadStart(m_alchemyId);
                m_manager.AddAlchemyItem(m_alchemyId);
                m_anim.SetInteger("Start", 1);
                m_alchemyItemImage.gameObject.SetActive(false);
                GlobalData.SetLibraryFlag(m_alchemyId);
            }
            m_scene.StartAlchemy();
            // The touch mask stays up until OnAnimEnd lowers it, which blocks input during the
            // animation.
            m_touchMaskObject.SetActive(true);
            //調合ボタンは隠す
            m_btnIcon.gameObject.SetActive(false);
        }
    }

    public void OnAlchemyStartSE()
    {
        StaticSE.SEPlay(GLOBAL_SE_DEFINE.GLOBAL_SE_ALCHEMY_START_NO);
    }

    public void OnAlchemyErrorSE()
    {
        StaticSE.SEPlay(GLOBAL_SE_DEFINE.GLOBAL_SE_ALCHEMY_FAIL_NO);
    }

    public void OnAlchemySuccessSE()
    {
        StaticSE.SEPlay(GLOBAL_SE_DEFINE.GLOBAL_SE_ALCHEMY_CLEAR_NO);
    }

    /// <summary>
    /// アニメ終了時
    /// </summary>
    public void OnAnimEnd()
    {
        //消す
        for (int i = 0; i < m_alchemyItems.Length; i++)
        {
            m_alchemyItems[i].ItemClear();
        }
        //終了指示
        m_anim.SetInteger("Start", 0);

        m_scene.ItemInfoMiniReset();

        //クエストクリア判定
        m_scene.SetQuestClearCheck();

        // The mask is lowered and the scene leaves the alchemy state before any result window
        // opens.
        m_touchMaskObject.SetActive(false);
        m_scene.EndAlchemy();

        //アイテムが生成されていたらタイトル表示
        if(m_alchemyId > 0)
        {
            // m_alchemyId still holds the value from OnCauldronPush, so a failed brew opens no
            // window.
            m_scene.StartAlchemyWindow(m_alchemyId);
        }
    }

    public void CheckBtnIconDraw()
    {
        // With no slots the button stays visible, and any empty slot (id 0 or less) hides it.
        bool draw = true;
        for(int i = 0; i < m_alchemyItems.Length; i++)
        {
            if(m_alchemyItems[i].GetItemId() <= 0)
            {
                draw = false;
            }
        }
        m_btnIcon.gameObject.SetActive(draw);
    }

    public bool IsItemCheck(int itemId, int itemKind, bool upOk)
    {
        for (int i = 0; i < m_alchemyItems.Length; i++)
        {
            int nowId = m_alchemyItems[i].GetItemId();
            if (itemId == nowId)
            {
                return true;
            }
            //アップもOKの場合
            if (upOk)
            {           
                // With upOk set, an id from itemId to itemId + 19 also counts if its kind equals
                // itemKind. For itemId 100, a slot holding 105 of that kind matches and one
                // holding 120 does not.
                if(itemId <= nowId && nowId < itemId + 20 && 
                    GlobalFileData.GetItemData(nowId).kind == itemKind)
                {
                    return true;
                }
            }
        }

        return false;
    }
}
