/*
 * A horizontal slider that moves a triangle marker along the bar to a position from 0 to 1.
 * ColorBarEvent forwards pointer presses to OnPointerDown, which records the pointer id. Update
 * then follows that pointer through AliTouch each frame until it is released. SetPosFromColor
 * places the marker from a value of 0 to 255.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ColorBar : MonoBehaviour
{
    /// <summary>
    /// Stays -1 until a pointer press is recorded.
    /// </summary>
    private int m_touchId = -1;
    public ColorBarEvent m_event;
    public RectTransform m_triangle;
    private bool m_touchFlag;
    private int m_no;

    // Start is called before the first frame update
    void Start()
    {
        // Registers with the event component so that pointer presses reach this bar.
        m_event.SetItemObject(this);
    }

    // Update is called once per frame
    void Update()
    {
        if (m_touchFlag)
        {
            if (AliTouch.IsTouch(m_touchId))
            {
                ChangeImagePos(AliTouch.ChangeScreenPos(AliTouch.GetTouchPos(m_touchId)).x);
            }
            else
            {
                m_touchFlag = false;
            }
        }
    }

    private void ChangeImagePos(float pos)
    {
        //スクロールバーから座標
        Vector2 firstPos = AliTouch.ChangeGamePos(gameObject);

        Debug.Log(pos);
        Debug.Log(firstPos);

        // Turns a screen x into a fraction of the bar: subtract the bar's centre, add half the
        // width, then divide by the width. With width 200 and centre 0, x = -100 gives 0 and x =
        // 50 gives 0.75.
        pos -= firstPos.x;
        float w = GetComponent<RectTransform>().sizeDelta.x;
        pos += w / 2.0f;
        pos /= w;

        SetPos(pos);
    }

    public void SetPosFromColor(int color)
    {
        // 0 maps to the left edge and 255 to the right edge; unlike SetPos, this value is not
        // clamped.
        float pos = color / 255.0f;


        //計算
        float w = GetComponent<RectTransform>().sizeDelta.x;
        Vector3 cPos = m_triangle.localPosition;
        cPos.x = -w / 2.0f + w * pos;
        m_triangle.localPosition = cPos;
    }

    public void SetPos(float pos)
    {
        if(pos < 0)
        {
            pos = 0;
        }
        else if(pos > 1)
        {
            pos = 1;
        }

        //計算
        float w = GetComponent<RectTransform>().sizeDelta.x;
        Vector3 cPos = m_triangle.localPosition;
        // The marker's local x runs from -w/2 to +w/2, so with w = 200 a pos of 0.75 gives 50.
        cPos.x = -w / 2.0f + w * pos;
        m_triangle.localPosition = cPos;
    }

    public void OnPointerDown(PointerEventData data)
    {
       
        //最初の1回のみ
        if (!m_touchFlag)
        {
            //0もしくは1
            //マウス
            if (data.pointerId >= -1)
            {
                if(data.eligibleForClick)
                {
                    //通常デバイス
                    m_touchId = data.pointerId;
                    ChangeImagePos(AliTouch.ChangeScreenPos(AliTouch.GetTouchPos(m_touchId)).x);
                }
                m_touchFlag = true;
            }
        }    
    }
}
