/*
 * Shows a result panel with a localized clear message, the icon of a crafted alchemy item and a
 * coin amount, then hides it on back. StartDraw fills every field before activating the object,
 * and KeyInput does nothing while hidden and closes the panel on either the A or B key.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlchemyClearWindow : MonoBehaviour
{
    public Text m_text;
    public Image m_itemImg;
    public ImageNumber m_coin;

    public bool IsActive()
    {
        return gameObject.activeSelf;
    }

    public void StartDraw(int id,int coin,ItemObjectManager manager)
    {
        m_text.text = GlobalData.GetStringData("ST_QUEST_CLEAR_END");
        m_itemImg.sprite = manager.GetAlchemyIconSprite(id);
        m_coin.SetNumber(coin);
        gameObject.SetActive(true);
    }

    public void OnBack()
    {
        StaticSE.CancelSePlay();
        gameObject.SetActive(false);
    }

    public void KeyInput()
    {
        if(!IsActive())
        {
            return;
        }

        if(GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_A) ||
            GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_B))
        {
            OnBack();
        }
    }
}
