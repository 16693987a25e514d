/*
 * Lays out quest rows from GlobalData into the QuestOne slots and relays their clicks, cursor
 * changes and clear requests to GameMainScene. DrawStart fills the slots, SetClearCheck refreshes
 * each row's checks, and each QuestOne calls back OnClick, SetTouchMask and QuestClear.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestDraw : MonoBehaviour{
    public QuestOne[] m_questOne;

    public GameMainScene m_scene;
    public ItemObjectManager m_manager;

    public bool IsQuestDraw( int no )
    {
        return m_questOne[no].IsDraw();
    }

    public void DrawStart()
    {
        int[] ids = GlobalData.GetQuest();
        int[] day = GlobalData.GetQuestDay();
        int i;
        int no = 0;
        // Slots receive the positive quest ids in order, and each id's array index is passed as
        // qidNo. For example, ids 0, 5, 0, 7 with three slots give slot 0 id 5 (index 1), slot 1
        // id 7 (index 3) and slot 2 id 0 (index -1).
        for ( i = 0; i < ids.Length; i++)
        { 
            if(ids[i] >0)break;
        }
        for (; no< m_questOne.Length; no++)
        {
            
            if (i < ids.Length)
            {
                m_questOne[no].SetData(this, m_manager, no, ids[i], day[i], i);
                i++;
            }
            else
            {
                m_questOne[no].SetData(this, m_manager, no, 0, day[no], -1);
            }
            for (; i < ids.Length; i++)
            {
                if (ids[i] > 0) break;
            }
        }



    }
    public void OnClick( int no , int cursor)
    {
        // Clicking the item already under the cursor opens info. Any other click, including cursor
        // -1 for an unhighlighted clear button, only moves the cursor there.
        if (no >= 0 && cursor >= 0 && m_questOne[no].IsCursor(cursor))
        {
            m_scene.InfoBtnStart();
        }
        else
        {
            m_scene.SetQuestItemCursor(no, cursor);
        }
    }
    public void OnBtnClick( int no )
    {
        m_questOne[no].OnClick(-1);
    }
    public void SetTouchMask( bool active )
    {
        m_scene.SetTouchMask(active);
    }

    public void SelectCursor( int no , int cursor )
    {
        for (int i = 0; i < m_questOne.Length; i++)
        {
            if (no == i)
            {
                // The chosen row passes btnFalse false, so cursor -1 highlights its clear button.
                // Every other row loses both its item cursor and its button highlight.
                m_questOne[i].SetCursor(cursor , false);
            }
            else
            {
                m_questOne[i].SetCursor(-1 , true);
            }
        }
    }
    public QuestOne GetQuestOne( int no )
    {
        return m_questOne[no];
    }
    public void SetClearCheck(AlchemyMove alchemy)
    {
        for(int no = 0; no < m_questOne.Length; no++)
        {
            m_questOne[no].SetClearCheck(alchemy);
        }
    }


    public void QuestClear(int no , int qidNo)
    {
        m_scene.ClearQuest(no, qidNo);
    }


    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
