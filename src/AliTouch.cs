/*
 * Static helpers over Unity's Input that treat mouse and touch alike: pointer ids below zero stand
 * for the mouse, and the others are touch finger ids. They report whether a press began or is
 * held, return a pointer's screen position, and scale positions to a width of 1280. SetCameraData
 * only stores its arguments in static fields.
 */
using UnityEngine;

public class AliTouch
{
    static float m_cameraDeviceScale;
    static float m_CameraSize;
    static float m_developAspect;
    static float m_screenWidth;
    static float m_screenHeight;

    public static void SetCameraData(float size, float scale, float developAspect, float screenWidth, float screenHeight)
    {
        m_CameraSize = size;
        m_cameraDeviceScale = scale;
        m_developAspect = developAspect;
        m_screenWidth = screenWidth;
        m_screenHeight = screenHeight;
    }

    /// <summary>
    /// 画面がクリックされたかを判定(スマホのタッチにも対応)
    /// </summary>
    /// <returns>押された。true</returns>
    public static bool IsTouch()
    {
        // While any touch exists the mouse is not checked; the result is true only on the frame a
        // touch begins or the left button goes down.
        if (Input.touchCount > 0)
        {
            for (int i = 0 ; i < Input.touchCount ; i++)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    return true;
                }
            }
        }
        else if (Input.GetMouseButtonDown(0))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 画面がクリックされているか
    /// </summary>
    /// <returns>押され中。true</returns>
	public static bool IsTouching()
    {
        // Held means any touch in the Began, Moved or Stationary phase, or the left mouse button
        // down.
        if (Input.touchCount > 0)
        {
            for (int i = 0 ; i < Input.touchCount ; i++)
            {
                if ((Input.GetTouch(i).phase == TouchPhase.Began) ||
                    (Input.GetTouch(i).phase == TouchPhase.Moved) ||
                    (Input.GetTouch(i).phase == TouchPhase.Stationary))
                {
                    return true;
                }
            }
        }
        else if (Input.GetMouseButton(0))
        {
            return true;
        }

        return false;
    }

    public static bool IsMouse(int pointerId)
    {
        // A non-negative id that matches no current finger is also treated as the mouse.
        if (pointerId < 0)
        {
            return true;
        }
        for (int i = 0 ; i < Input.touchCount ; i++)
        {
            if (Input.touches[i].fingerId == pointerId)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 選択された位置取得
    /// </summary>
    /// <returns>選択ワールド座標</returns>
	public static Vector2 GetTouchPos(int pointerId)
    {
        Vector2 pos = new Vector2();
        Debug.Log(pointerId);
        if (pointerId < 0)
        {
            pos = Input.mousePosition;
        }
        else
        {
            // If no finger matches, the zero vector is returned; a scale of 1 leaves the position
            // unchanged.
            for (int i = 0 ; i < Input.touchCount ; i++)
            {
                Debug.Log(Input.touches[i].fingerId);
                if (Input.touches[i].fingerId == pointerId)
                {
                    pos = Input.touches[i].position;
                }                
            }
        }

        float scale = 1.0f;

        return (pos * scale);
    }

    /// <summary>
    /// 画面座標を原点の位置に変換
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
	public static Vector2 ChangeScreenPos(Vector2 pos)
    {
         // Scales to a reference width of 1280: on a 1920-pixel screen, x 960 becomes 640.
         pos = pos * 1280 / Screen.width;
        return pos;
    }

    /// <summary>
    /// ゲーム座標
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
	public static Vector2 ChangeGamePos(GameObject obj)
    {
        return (Vector2)obj.transform.position*1280 / Screen.width;
    }

    /// <summary>
    /// 画面がそこをクリックされているか
    /// </summary>
    /// <returns>押され中。true</returns>
	public static bool IsTouch(int pointerId)
    {
        if (pointerId < 0)
        {
            // The mouse button is -1 - pointerId, so -1 is button 0, -2 is button 1 and -3 is
            // button 2.
            return Input.GetMouseButton(-1-pointerId);
        }

        for (int i = 0 ; i < Input.touchCount ; i++)
        {
            if (Input.touches[i].fingerId == pointerId)
            {
                // Any phase other than Ended, Canceled included, counts as pressed; an unknown
                // finger gives false.
                return (Input.touches[i].phase != TouchPhase.Ended);
            }                
        }

        return false;
    }
};
