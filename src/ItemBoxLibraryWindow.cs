/*
 * Opens a window that shows exactly one of the m_drawParent groups, chosen from an item kind or an
 * item id, and closes it on the back button or the A or B key.
 */
using UnityEngine;


public class ItemBoxLibraryWindow : MonoBehaviour
{
    public GameObject[] m_drawParent;

    public void StartItemBoxListDrawFromItemKind(int kind)
    {
        this.gameObject.SetActive(true);

        // Kinds 1-5 select groups 0-4 and the pattern repeats, so 6 selects 0; kind 0 gives -1,
        // which shows no group.
        kind--;
        kind %= 5;

        for (int i = 0; i < m_drawParent.Length; i++)
        {
            m_drawParent[i].SetActive(i == kind);
        }
    }
    public void StartItemBoxListDraw(int itemId)
    {
        this.gameObject.SetActive(true);

        // Ids from 1000 map in blocks of ten: 1000-1009 show group 0 and 1025 group 2; ids below
        // 1000 show none.
        int num = itemId < 1000 ? -1 : (itemId - 1000) / 10;

        for (int i = 0; i < m_drawParent.Length; i++)
        {
            m_drawParent[i].SetActive(i == num);
        }
    }
    // Update is called once per frame
    public void Update()
    {
    }
    public bool IsActive()
    {
        return this.gameObject.activeSelf;
    }
    public void OnBackBtn()
    {
        StaticSE.CancelSePlay();
        this.gameObject.SetActive(false);
    }

    public void KeyInput()
    {
        if (!IsActive())
        {
            return;
        }
        if (GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_A)
            ||GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_B)
            )
        {
            OnBackBtn();
        }
    }
}
