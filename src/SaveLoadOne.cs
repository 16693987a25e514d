/*
 * Draws one save slot from GlobalData's game data: day, level, coins and save time, or dashes for
 * an empty slot. It also forwards selection and the press animation to its button.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaveLoadOne : MonoBehaviour{
    public ImageNumber m_dayNum;
    public ImageNumber m_lvNum;
    public ImageNumber m_coinNum;

    public Text m_ymdText;
    public ButtonSelecAnim m_anim;

    public void SetDraw( int no )
    {
        SaveData.GameData data = GlobalData.GetGameData(no);
        int num = 0, count = 0;
        // A save year of 0 marks an unused slot.
        if (data.saveYear == 0)
        {
            m_dayNum.gameObject.SetActive(false);
            m_lvNum.gameObject.SetActive(false);
            m_coinNum.gameObject.SetActive(false);
            m_ymdText.text = "----/--/-- --:--:--";
        }
        else
        {
            m_dayNum.gameObject.SetActive(true);
            m_lvNum.gameObject.SetActive(true);
            m_coinNum.gameObject.SetActive(true);
            // Stored days start at 0, so day 0 shows as 1. The level is derived from exp, and the
            // other GetLv outputs are discarded.
            m_dayNum.SetNumber(data.day + 1);
            m_lvNum.SetNumber(GlobalFileData.GetLv(data.exp, ref num, ref count));
            m_coinNum.SetNumber(data.money);
            m_ymdText.text = AliMain.AliNumberString(data.saveYear, 4, 10) + "/"
                + AliMain.AliNumberString(data.saveMonth, 2, 10) + "/"
                + AliMain.AliNumberString(data.saveDay, 2, 10) + " "
                + AliMain.AliNumberString(data.saveTime, 2, 10) + ":"
                + AliMain.AliNumberString(data.saveMin, 2, 10) + ":"
                + AliMain.AliNumberString(data.saveSec, 2, 10);
        }
    }
    public void SetSelect(bool select)
    {
        m_anim.SetSelect(select);
    }
    public void StartOnAnim(ButtonSelecAnim.OnAnimEndFunc endFunc)
    {
        m_anim.StartOnAnim(endFunc);
    }
}
