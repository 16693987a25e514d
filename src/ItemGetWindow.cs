/*
 * A pop-up that shows the items just collected. StartDraw starts loading each nonzero item id
 * through the image manager and hides every slot. Update then fills slots as their sprites arrive
 * and stops polling once all are shown. An error line appears when some items didn't fit, and A or
 * B, or OnPush, plays the confirm sound and calls the end callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemGetWindow : MonoBehaviour
{
    public Image[] m_itemImg;
    public Text m_text;
    public Text m_errText;

    private ImageLoadManager m_manager;
    private int[] m_itemId;
    private AliMain.NoReturnNoArgumentFunc m_endFunc;

    public void StartDraw(ImageLoadManager manager, int[] itemId, bool err, AliMain.NoReturnNoArgumentFunc endFunc)
    {
        m_manager = manager;
        m_itemId = itemId;
        m_endFunc = endFunc;

        for(int i = 0; i < m_itemImg.Length; ++i)
        {
            // Slots past the item count, or holding id 0, stay hidden.
            if(i < itemId.Length &&
                itemId[i] > 0)
            {
                Debug.Log(itemId[i]);
                m_manager.LoadStart(itemId[i]);
            }
            m_itemImg[i].gameObject.SetActive(false);
        }

        m_text.text = GlobalData.GetStringData("ST_GET_ITEM");

        if(err)
        {
            m_errText.gameObject.SetActive(true);
            m_errText.text = GlobalData.GetStringData("ST_GET_ITEM_ERR");
        }
        else
        {
            m_errText.gameObject.SetActive(false);
        }

        gameObject.SetActive(true);
    }

    public bool IsActive()
    {
        return gameObject.activeSelf;
    }

    public void EndDraw()
    {
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // m_itemId stays non-null only while sprites are still pending; setting it to null stops
        // the polling.
        if(m_itemId != null)
        {
            bool load = true;
            for(int i = 0; i < m_itemImg.Length; ++i)
            {
                if(i < m_itemId.Length && m_itemId[i] > 0 &&
                    !m_itemImg[i].gameObject.activeSelf)
                {
                    Sprite sprite = m_manager.GetSprite(m_itemId[i]);
                    if(sprite == null)
                    {
                        // A sprite that isn't loaded yet keeps polling on the next frame.
                        load = false;
                    }
                    else
                    {
                        m_itemImg[i].sprite = sprite;
                        m_itemImg[i].gameObject.SetActive(true);
                    }
                }
            }
            if(load)
            {
                m_itemId = null;
            }
        }
    }

    public void KeyInput()
    {
        if(GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_A) ||
            GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_B))
        {
            OnPush();
        }
    }

    public void OnPush()
    {
        StaticSE.KetteiSePlay();
        // OnPush doesn't hide the window; the callback does that through EndDraw.
        m_endFunc();
    }
}
