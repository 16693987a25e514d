/*
 * A shop entry button for either a book or an item: it shows a price (the book's buy value, or
 * 5000 for an item), starts loading the matching image, and keeps the image hidden until Update
 * finds the sprite ready.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemWindow : BaseMenuButton
{
    public ImageNumber m_coin;
    public Image m_img;
    public Text m_text;

    private ImageLoadManager m_manager;
    private int m_id;
    private bool m_book;

    //初期化
    public void SetStart(int no, int id, bool book,
        AliMain.NoReturnArgumentIntOneFunc selectFunc,
        AliMain.NoReturnArgumentIntOneFunc endFunc,
        ImageLoadManager manager,
        GameObject touchMask)
    {
        m_manager = manager;
        m_book = book;
        m_id = id;

        if(book)
        {
            m_coin.SetNumber(GlobalFileData.GetBookData(id).buy);
        }
        else
        {
            m_coin.SetNumber(5000);
        }

        base.SetStart(no, selectFunc, endFunc, touchMask);

        //画像読み込み開始

        if(m_book)
        {
            // Books and items are loaded and looked up separately, using the same id.
            m_manager.BookLoadStart(id);
        }
        else
        {
            m_manager.LoadStart(id);
        }
        m_img.gameObject.SetActive(false);

        m_text.text = GlobalData.GetStringData("ST_BUY");
    }

    private void Update()
    {
        // Polls each frame until the sprite loads; once the image is active, no more lookups
        // happen.
        if(!m_img.gameObject.activeSelf)
        {
            //画像が読み込まれるのを待つ

            Sprite sprite;
            if(m_book)
            {
                sprite = m_manager.GetBookSprite(m_id);
            }
            else
            {
                sprite = m_manager.GetSprite(m_id);
            }
            if(sprite != null)
            {
                m_img.sprite = sprite;
                m_img.gameObject.SetActive(true);
            }
        }
    }
}
