/*
 * A main menu button whose label is picked by its index: button no reads string ST_MAIN_MENU00
 * followed by no + 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuButton : BaseMenuButton
{
    public Text m_text;


    public override void SetStart(int no, AliMain.NoReturnArgumentIntOneFunc selectFunc, AliMain.NoReturnArgumentIntOneFunc endFunc, GameObject touchMask)
    {
        base.SetStart(no, selectFunc, endFunc, touchMask);

        // For example, no 0 reads ST_MAIN_MENU001, and GuildMenu's back button with -1 reads
        // ST_MAIN_MENU000.
        if(m_text != null)
        {
            m_text.text = GlobalData.GetStringData("ST_MAIN_MENU00" + (no + 1).ToString());
        }
    }
}
