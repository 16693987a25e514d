/*
 * Shows an integer with one Image per digit, using sprites 0-9 for digits and sprite 10 as the
 * minus sign. SetNumber clamps the value to what the images can show, fills images from index 0
 * with the lowest digit upward, hides unused ones and lays them out right to left, m_width apart,
 * according to m_pos.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageNumber : MonoBehaviour
{
    public enum Position
    {
        Center,
        Left,
        Right,
    }

    public Image[] m_img;
    public Sprite[] m_imgSprite;
    public int m_width;
    public Position m_pos;
    public bool m_zero;

    private int m_max;
    void Start()
    {
        // m_max is the largest value the image count can show: 3 images give 999.
        m_max = 1;
        for (int i = 0; i < m_img.Length; i++)
        {
            m_max *= 10;
        }
        m_max--;
    }
    /// <summary>
    /// 数字を設定
    /// </summary>
    public void SetNumber(int num)
    {
        // m_max is still 0 when SetNumber runs before Unity has called Start, so the limit is
        // computed here first.
        if (m_max == 0)
        {
            Start();
        }
        bool flag = false;
        int dig = 0;
        bool minus = false;
        if (num > m_max)
        {
            num = m_max;
        }
        else if (num < 0)
        {
            // One image is kept for the minus sign: with 3 images the lowest value is -99.
            int a = -m_max / 10;
            if (num < a)
            {
                num = a;
            }
            minus = true;
            num = -num;
        }

        int i;
        for (i = 0; i < m_img.Length; i++)
        {
            // flag makes sure at least one digit is drawn, so 0 shows as a single 0. The minus
            // sprite goes in the image after the last digit: -5 on 3 images shows 5, then minus,
            // then a hidden image.
            if (flag && num <= 0)
            {
                if (minus)
                {
                    dig++;
                    SetNumberImeOne(i, 10);
                    minus = false;
                }
                else
                {
                    m_img[i].gameObject.SetActive(false);
                }
            }
            else
            {
                int n = num % 10;
                num /= 10;
                SetNumberImeOne(i, n);
                flag = true;
                dig++;
            }
        }

        Vector2 pos = Vector2.zero;

        // dig counts the shown images. With m_width 20 and 3 shown, Left puts them at x 50, 30,
        // 10, Center at 20, 0, -20 and Right at -10, -30, -50.
        switch (m_pos)
        {
        case Position.Left:
            pos.x = m_width * dig - m_width / 2f;
            break;
        case Position.Center:
            pos.x = m_width * dig / 2f - m_width / 2f;
            break;
        case Position.Right:
            pos.x = -m_width / 2f;
            break;
        }

        for (i = 0; i < m_img.Length; i++)
        {
            m_img[i].transform.localPosition = pos;
            pos.x -= m_width;
        }
    }
    private void SetNumberImeOne(int no, int num)
    {
        // Each image is resized to its sprite's own size.
        m_img[no].sprite = m_imgSprite[num];
        m_img[no].gameObject.SetActive(true);
        RectTransform rtrans = m_img[no].rectTransform;
        Vector2 pos = rtrans.sizeDelta;
        pos.x = m_img[no].sprite.rect.width;
        pos.y = m_img[no].sprite.rect.height;
        rtrans.sizeDelta = pos;
    }
    /// <summary>
    /// 数字の色の設定しなおし
    /// </summary>
    public void SetColor(Color col)
    {
        for (int n = 0; n < m_img.Length; n++)
        {
            m_img[n].color = col;
        }
    }
}
