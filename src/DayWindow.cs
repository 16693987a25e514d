/*
 * Shows the current day number and slides a mask and an image in opposite directions by an offset
 * that shrinks as the day grows.
 */
using UnityEngine;
using UnityEngine.UI;

public class DayWindow : MonoBehaviour
{
    public ImageNumber m_number;
    public Transform m_maskImg;
    public Transform m_img;

    public void SetDay()
    {
        short day = GlobalData.GetDay();
        //表示用に+1
        m_number.SetNumber(day+1);

        // Day 0 gives 152, day 50 gives 81 and day 100 gives 10.
        float w = 10 + 142f * (100 - day) / 100f;

        m_maskImg.localPosition = new Vector2(-w, 0);
        m_img.localPosition = new Vector2(w, 0);
    } 
}
