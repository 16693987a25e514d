/*
 * Shows a present box that hands out stored items one at a time. DrawStart copies the positive ids
 * from GlobalData's present box array into a local queue, and SaveDataSet writes the queue back.
 * In between, a first push asks the scene to move the cursor here. A push while selected plays the
 * button animation, and its end spawns the front item onto an item object from the manager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PresentBox : MonoBehaviour{
    List<int> m_itemId = new List<int>();
    public ButtonSelecAnim m_anim;
    public GameObject m_noBoxImg;
    public GameObject m_boxImg;

    public ItemObjectManager m_manager;

    public  GameMainScene m_scene;

    bool m_select;
    public void DrawStart()
    {
        // Ids of 0 or less are skipped. The rest are appended in array order after any ids already
        // in the list.
        int[] ids = GlobalData.GetPresentBoxItemId();
        for (int i = 0; i < ids.Length; i++)
        {
            if (ids[i] > 0)
            {
                m_itemId.Add(ids[i]);
            }
        }
        if (m_itemId.Count > 0)
        {
            m_boxImg.SetActive(true);
            m_noBoxImg.SetActive(false);
        }
        else
        {
            m_boxImg.SetActive(false);
            m_noBoxImg.SetActive(true);
        }
        m_anim.SetSelect(false);
        m_select = false;
    }
    public void SaveDataSet()
    {
        int[] ids = GlobalData.GetPresentBoxItemId();
        for (int i = 0; i < ids.Length; i++)
        {
            // Packs the remaining ids to the front and zeroes the tail. For example, a length 5
            // array with ids 3 and 8 left becomes 3, 8, 0, 0, 0.
            if (i < m_itemId.Count)
            {
                ids[i] = m_itemId[i];
            }
            else
            {
                ids[i] = 0;
            }
        }
    }
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void OnPush()
    {
        if (m_select)
        {
            m_scene.SetTouchMask(true);
            m_anim.StartOnAnim(OnAnimEnd);
        }
        else
        {
            m_scene.SetPresentBoxCursor();
        }
    }
    public void SelectCursor( bool select )
    {
        m_anim.SetSelect(select);    
        m_select = select;
    }

    public void OnAnimEnd()
    {
        m_scene.SetTouchMask(false);
        // If the manager returns no object, nothing is spawned, the images stay as they were and
        // the script flag is not checked.
        ItemObject obj = m_manager.GetNearNoItemObject(0, 7);
        if (obj != null)
        {
            
            if (m_itemId.Count > 0)
            {
                StaticSE.SEPlay(GLOBAL_SE_DEFINE.GLOBAL_SE_BOX_NO);
                obj.SetCreateItemWorldPos(m_itemId[0] , gameObject.transform.position , 0);
                m_itemId.RemoveAt(0);
            }
            if (m_itemId.Count > 0)
            {
                m_boxImg.SetActive(true);
                m_noBoxImg.SetActive(false);
            }
            else
            {
                m_boxImg.SetActive(false);
                m_noBoxImg.SetActive(true);
            }

            // The first opening that finds an item object sets the flag and starts script 10, even
            // when the box was already empty.
            if (!GlobalData.IsFlag(GlobalData.FLAG_ID.SCRIPT9_FLAG))
            {
                GlobalData.SetFlag(GlobalData.FLAG_ID.SCRIPT9_FLAG);
                m_scene.StartScript(10);
            }

        }
    }
}
