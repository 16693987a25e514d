/*
 * One row of the key-configuration screen: a text label looked up by row number, a cursor marker,
 * a pressed state from the UISelectButton base, and a KeyDrawIcon showing the bound key.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeyConfigOne : UISelectButton
{
    /// <summary>
    /// キーコンフィグの説明文章
    /// </summary>
    public Text m_changeText;
    /// <summary>
    /// 何番か
    /// </summary>
    int m_no;
    //ボタン画像はさんでおく
    public KeyDrawIcon m_btnIcon;
    public GameObject m_selectIcon;
    /// <summary>
    /// 番号のセット
    /// </summary>
    public void SetNo(int no)
    {
        m_no = no;
    }
    public void SetCursor(bool active)
    {
        m_selectIcon.SetActive(active);
    }
    public void BtnKettei(bool active)
    {
        Select(active);
    }
    public void ChangeText()
    {
        // The label key is built from the row number plus one through AliMain.AliNumberString, so
        // SetNo must be called before this.
        m_changeText.text = GlobalData.GetStringData("ST_KEYCONFING" + AliMain.AliNumberString(m_no + 1, 3, 10));
    }

    public void StartDraw(GameInput.INPUT_KEY_ID keyData)
    {
        SetBtnIconDraw(keyData, KeyDrawIcon.CHANGE_PAD.CHANGE);
    }

    /// <summary>
    /// ボタンアイコンの描画を指定する
    /// </summary>
    public void SetBtnIconDraw(GameInput.INPUT_KEY_ID keyData, KeyDrawIcon.CHANGE_PAD change)
    { 
        m_btnIcon.SetDraw(keyData,change);
    }

}
