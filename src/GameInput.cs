/*
 * Polls the gamepad and keyboard in InputUpdate and turns them into per-key bit flags and two
 * stick vectors, which the rest of the code reads through the IsKey queries and stick getters.
 * Each INPUT_KEY_ID is resolved through the saved bindings in GlobalData, gamepad first and then
 * keyboard. The four plain direction slots are the exception: they are derived from the left-stick
 * vector, which InputUpdate builds from the stick, the D-pad and the bound keys. Flags and hold
 * timers live in static arrays that persist between frames, so InputUpdate should run once per
 * frame before any query; a second call in the same frame would clear the just-pressed and
 * just-released flags. It also handles Escape and Enter directly, offers label helpers for key
 * names, and drives gamepad rumble from a list of timed strengths.
 */
using System.Collections.Generic;
using UnityEngine.InputSystem;
using UnityEngine;
using UnityEngine.InputSystem.LowLevel;

public static class GameInput
{
    /// <summary>
    /// Logical key slots. The numeric value indexes m_keyData, m_keyTimer and the saved binding
    /// tables, and INPUT_KEY_MAX sizes those arrays, so any new slot must go before it.
    /// </summary>
    public enum INPUT_KEY_ID
    {
        INPUT_KEY_A = 0,
        INPUT_KEY_B,
        INPUT_KEY_X,
        INPUT_KEY_Y,
        INPUT_KEY_SELECT,
        INPUT_KEY_START,
        INPUT_KEY_UP,
        INPUT_KEY_DOWN,
        INPUT_KEY_LEFT,
        INPUT_KEY_RIGHT,
        INPUT_KEY_L,
        INPUT_KEY_R,
        INPUT_KEY_L2,
        INPUT_KEY_R2,

        INPUT_KEY_LUP,
        INPUT_KEY_LDOWN,
        INPUT_KEY_LLEFT,
        INPUT_KEY_LRIGHT,

        INPUT_KEY_RUP,
        INPUT_KEY_RDOWN,
        INPUT_KEY_RLEFT,
        INPUT_KEY_RRIGHT,


        INPUT_KEY_MAX,
    };

    /// <summary>
    /// Returns a short display label for a keyboard key. Letters are found by their offset from
    /// Key.A, so Key.C gives "C"; numpad keys give "Num0" to "Num9"; top-row digits give their
    /// digit; arrows give arrow glyphs. Any other key yields an empty string.
    /// </summary>
    public static string GetKeyboardChara(Key c)
    {
        if (Key.A <= c && c <= Key.Z)
        {
            return ((char)('A' + ((int)c - (int)Key.A))).ToString();
        }
        if (Key.Numpad0 <= c && c <= Key.Numpad9)
        {
            return "Num" + (char)('0' + ((int)c - (int)Key.Numpad0));
        }
        // Digit0 comes after Digit9 in the Key enum, matching the top row, so it is handled
        // separately; the offset from Digit1 would otherwise give a wrong character.
        if (Key.Digit1 <= c && c <= Key.Digit0)
        {
            if (c == Key.Digit0)
            {
                return "0";
            }
            return ((char)('1' + ((int)c - (int)Key.Digit1))).ToString();
        }
        switch (c)
        {
            case Key.LeftArrow:
                return "←";
            case Key.RightArrow:
                return "→";
            case Key.UpArrow:
                return "↑";
            case Key.DownArrow:
                return "↓";
        }
        return "";
    }
    /// <summary>
    /// Maps a gamepad button to its on-screen label. A, B, X and Y are aliases of face-button
    /// values in GamepadButton, and any unlisted button gives an empty string.
    /// </summary>
    public static string GetControllerString(GamepadButton c)
    {
        switch (c)
        {
            case GamepadButton.A:
                return "A";

            case GamepadButton.B:
                return "B";

            case GamepadButton.X:
                return "X";

            case GamepadButton.Y:
                return "Y";

            case GamepadButton.Start:
                return "START";
            case GamepadButton.Select:
                return "SELECT";

            case GamepadButton.LeftShoulder:
                return "L";
            case GamepadButton.RightShoulder:
                return "R";

            case GamepadButton.LeftTrigger:
                return "L2";
            case GamepadButton.RightTrigger:
                return "R2";

            case GamepadButton.DpadLeft:
                return "←";
            case GamepadButton.DpadRight:
                return "→";
            case GamepadButton.DpadUp:
                return "↑";
            case GamepadButton.DpadDown:
                return "↓";
            case GamepadButton.LeftStick:
                return "LStick";
            case GamepadButton.RightStick:
                return "RStick";

        }
        return "";
    }


    /// <summary>
    /// Per-key bit flags rebuilt by SetKeyData each frame: 0x01 pressed this frame, 0x02 held, 0x04
    /// released this frame, 0x08 press-or-repeat pulse.
    /// </summary>
    static int[] m_keyData = new int[(int)INPUT_KEY_ID.INPUT_KEY_MAX];
    /// <summary>
    /// Seconds each key has been held, which drives the 0x08 repeat. It is cleared only once the
    /// key has been up for two frames.
    /// </summary>
    static float[] m_keyTimer = new float[(int)INPUT_KEY_ID.INPUT_KEY_MAX];

    /// <summary>
    /// キーを押した直後だけONになっている
    /// </summary>
    /// <param name="num">押されたかどうか調べたいキー番号</param>
    public static bool IsKeyDown(INPUT_KEY_ID num)
    {
        return (((m_keyData[(int)num]) & 0x01) != 0);
    }
    /// <summary>
    /// キーデータが押した直後を示しているかどうか
    /// </summary>
    /// <param name="num">調べたいキーデータ</param>
    public static bool CheckKeyDown(int num)
    {
        return (((num) & 0x01) != 0);
    }

    /// <summary>
    /// キーを離した直後だけONになっている
    /// </summary>
    /// <param name="num">離されたかどうか調べたいキー番号</param>
    public static bool IsKeyUp(INPUT_KEY_ID num)
    {
        return (((m_keyData[(int)num]) & 0x04) != 0);
    }
    /// <summary>
    /// キーが押されている間ONになっているかどうか
    /// </summary>
    /// <param name="num">押されているかどうか調べたいキー番号</param>
    public static bool IsKeyOn(INPUT_KEY_ID num)
    {
        return (((m_keyData[(int)num]) & 0x02) != 0);
    }
    /// <summary>
    /// True on the first frame of a press, then on each auto-repeat pulse while the key is held:
    /// the first repeat comes at 0.8 s, then one every third of a second.
    /// </summary>
    public static bool IsKeyOnDown(INPUT_KEY_ID num)
    {
        return (((m_keyData[(int)num]) & 0x08) != 0);
    }
    /// <summary>
    /// Overwrites the whole flag word for a key. The next InputUpdate replaces it, but reads its
    /// 0x02 bit to decide between a fresh press and a held key.
    /// </summary>
    public static void SetDebugKey(INPUT_KEY_ID num, int no)
    {
        m_keyData[(int)num] = no;
    }
    static Vector2 m_lstick;
    static Vector2 m_rstick;
    static bool m_initialized = false;
    public static void Initialize(int platform)
    {
        if (m_initialized == true)
        {
            return;
        }
        m_initialized = true;
	}
    public static Vector2 GetLStick()
    { 
        return m_lstick;
    }
    public static Vector2 GetRStick()
    { 
        return m_rstick;
    }
    /// <summary>
    /// Returns the live flag array itself, so any write by the caller changes what the queries
    /// report until the next update.
    /// </summary>
    public static int[] GetOrigKeyData()
    {
        return m_keyData;
    }
    /// <summary>
    /// Reports whether a slot's bound gamepad button or keyboard key is down. A pressed gamepad
    /// binding wins; otherwise the keyboard is checked, and 0xff there means no keyboard binding.
    /// </summary>
    private static bool SubSetKeyData(INPUT_KEY_ID i)
    { 
        if(Gamepad.current !=null)
        { 
            byte t = GlobalData.GetSaveKey((int)i);
            // 0xff marks an unassigned slot; the keyboard check below still runs for this key.
    		// The saved byte is cast back to a GamepadButton, so the stored values must match that
    		// enum's numbering.
    		if(t != 0xff && Gamepad.current[(UnityEngine.InputSystem.LowLevel.GamepadButton)t].isPressed == true)
            {            
                return true;
            }
        }
        if (Keyboard.current != null)
        {
            byte k = GlobalData.GetSaveKeyboard((int)i);
            if (k == 0xff)
            {
                return false;
            }
            if (Keyboard.current[(Key)k].isPressed == true)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Advances one key's flag state by a frame. The four direction slots come from m_lstick with a
    /// 0.5 threshold, so the sticks must be filled first; every other slot comes from the saved
    /// bindings.
    /// </summary>
    static void SetKeyData(INPUT_KEY_ID i, bool update)
    {
        bool t = false;
        switch (i)
        {
            case INPUT_KEY_ID.INPUT_KEY_UP:	t = m_lstick.y > 0.5;               break;
            case INPUT_KEY_ID.INPUT_KEY_DOWN:t = m_lstick.y < -0.5;               break;
            case INPUT_KEY_ID.INPUT_KEY_LEFT:t = m_lstick.x < -0.5;               break;
            case INPUT_KEY_ID.INPUT_KEY_RIGHT:t = m_lstick.x > 0.5;               break;
            default: t = SubSetKeyData(i); break;
        }
        int k = (int)i;
        // Pressed: a key that already has 0x02 keeps only the held bit, while a fresh press sets
        // pressed, held and the repeat pulse together.
        if (t == true)
        {
            if ((m_keyData[k] & 0x02) != 0)
            {
                m_keyData[k] = 0x02;
            }
            else
            {
                m_keyData[k] = 0x01 + 0x02 + 0x08;
            }
            const float WAIT_TIME = 0.8f;   //待機時間
            const float WAIT_SPAN = 3.0f;   //ウェイト中の間隔時間
            // a and b count repeat periods before and after this frame's time is added, and a
            // pulse fires when the count changes. At 0.8 s the expression is 3 × (1/3) = 1, so the
            // first pulse lands there and later ones every 1/3 s; for example, a timer going from
            // 0.79 to 0.81 gives a = 0 and b = 1. The timer >= WAIT_TIME test is needed because
            // truncation toward zero also moves the count from -1 to 0 near 0.13 s.
            int a = (int)(WAIT_SPAN* (m_keyTimer[k] - WAIT_TIME + (1.0f / WAIT_SPAN)));  //前回の値
            m_keyTimer[k] += Time.deltaTime;
            int b = (int)(WAIT_SPAN* (m_keyTimer[k] - WAIT_TIME + (1.0f / WAIT_SPAN)));  //今回の値
            if (m_keyTimer[k] >= WAIT_TIME && a != b)
            {
                m_keyData[k] |= 0x08;
            }
        }
        else
        {
            // Released: the first idle frame after a hold reports 0x04 only. The next idle frame
            // clears the flags and resets the repeat timer.
            if ((m_keyData[k] & 0x02) != 0)
            {
                m_keyData[k] = 0x04;
            }
            else
            {
                m_keyTimer[k] = 0;
                m_keyData[k] = 0x00;
            }
        }
        return;
    }
    /// <summary>
    /// Rebuilds the stick vectors, then every key's flags, then rumble. The sticks must be set
    /// before the key loop because the direction slots read m_lstick.
    /// </summary>
    public static void InputUpdate()
    {
        bool update = true;

        m_lstick.x = 0;
        m_lstick.y = 0;
        m_rstick.x = 0;
        m_rstick.y = 0;
        if (Gamepad.current != null)
        {
            m_lstick = Gamepad.current.leftStick.ReadValue();
            m_rstick = Gamepad.current.rightStick.ReadValue();
            // A non-zero D-pad axis replaces that axis of the left stick, so the D-pad drives the
            // same direction slots as the stick.
            Vector2 t = Gamepad.current.dpad.ReadValue();
            if (t.x != 0)
            {
                m_lstick.x = t.x;
            }
            if (t.y != 0)
            {
                m_lstick.y = t.y;
            }
        }
        if (Keyboard.current != null)
        {
            // Bound keyboard keys then override the stick axes with full ±1 values. Up is tested
            // before down and left before right, so when both keys of a pair are held, the first
            // one tested wins.
            if (Keyboard.current[(UnityEngine.InputSystem.Key)GlobalData.GetSaveKeyboard((int)INPUT_KEY_ID.INPUT_KEY_UP)].isPressed == true)
            {
                m_lstick.y = 1;
            }
            else if (Keyboard.current[(UnityEngine.InputSystem.Key)GlobalData.GetSaveKeyboard((int)INPUT_KEY_ID.INPUT_KEY_DOWN)].isPressed == true)
            {
                m_lstick.y = -1;
            }
            if (Keyboard.current[(UnityEngine.InputSystem.Key)GlobalData.GetSaveKeyboard((int)INPUT_KEY_ID.INPUT_KEY_LEFT)].isPressed == true)
            {
                m_lstick.x = -1;
            }
            else if (Keyboard.current[(UnityEngine.InputSystem.Key)GlobalData.GetSaveKeyboard((int)INPUT_KEY_ID.INPUT_KEY_RIGHT)].isPressed == true)
            {
                m_lstick.x = 1;
            }


            if (Keyboard.current[(UnityEngine.InputSystem.Key)GlobalData.GetSaveKeyboard((int)INPUT_KEY_ID.INPUT_KEY_RUP)].isPressed == true)
            {
                m_rstick.y = 1;
            }
            else if (Keyboard.current[(UnityEngine.InputSystem.Key)GlobalData.GetSaveKeyboard((int)INPUT_KEY_ID.INPUT_KEY_RDOWN)].isPressed == true)
            {
                m_rstick.y = -1;
            }
            if (Keyboard.current[(UnityEngine.InputSystem.Key)GlobalData.GetSaveKeyboard((int)INPUT_KEY_ID.INPUT_KEY_RLEFT)].isPressed == true)
            {
                m_rstick.x = -1;
            }
            else if (Keyboard.current[(UnityEngine.InputSystem.Key)GlobalData.GetSaveKeyboard((int)INPUT_KEY_ID.INPUT_KEY_RRIGHT)].isPressed == true)
            {
                m_rstick.x = 1;
            }
            


            // Escape and Enter are read directly here rather than through the saved bindings.
            if (Keyboard.current[Key.Escape].wasPressedThisFrame)
            {
                Application.Quit();
            }
            if (Keyboard.current[Key.Enter].wasPressedThisFrame)
            {  //エンター
               // フルスクリーンモードをトグル（切り替え）する
                if (Screen.fullScreen == false)
                {
                    //解像度の一覧を探索
                    int nearest = -1;
                    // Among the 16:9 resolutions (width × 9 equals height × 16), keeps the one
                    // whose width is closest to the current window width; a tie keeps the earlier
                    // entry. For example, a 1280-wide window offered 1920×1080 and 1280×720 picks
                    // 1280×720.
                    for (int i = 0; i < Screen.resolutions.Length; i++)
                    {
                        if (Screen.resolutions[i].width * 9 == Screen.resolutions[i].height * 16)
                        {
                            if (nearest < 0)
                            {
                                nearest = i;
                                continue;
                            }
                            if (Mathf.Abs(Screen.width - Screen.resolutions[nearest].width) > Mathf.Abs(Screen.width - Screen.resolutions[i].width))
                            {
                                nearest = i;
                                continue;
                            }
                        }
                    }
                    //解像度の登録
                    if (nearest >= 0)
                    {
                        // SetResolution with fullscreen set to true switches mode and applies the
                        // chosen size in one call. When no 16:9 mode is listed, only the
                        // fullscreen flag is flipped.
                        Screen.SetResolution(Screen.resolutions[nearest].width, Screen.resolutions[nearest].height, true);
                    }
                    else
                    {
                        Screen.fullScreen = !Screen.fullScreen;
                    }
                }
                else
                {
                    Screen.fullScreen = !Screen.fullScreen;
                }
            }
        }
        for(int i=0; i<(int)INPUT_KEY_ID.INPUT_KEY_MAX;i++)
        { 
            SetKeyData((INPUT_KEY_ID)i,update);
        }
        VibUpdate();
    }
    /// <summary>
    /// Returns the first pressed key found in Key.A through Key.Digit0 (letters and top-row
    /// digits), then the four arrows, then the numpad, or Key.None if none is pressed. No other
    /// keys are scanned.
    /// </summary>
    public static Key GetOnKeyboard()
    {
        if(Keyboard.current ==null)
        { 
            return Key.None;
        }
        for (Key i = Key.A; i <= Key.Digit0; i++)
        {
            if (Keyboard.current[i].isPressed == true)
            { 
                return i;
            }
        }
        for (Key i = Key.LeftArrow; i <= Key.DownArrow; i++)
        {
            if (Keyboard.current[i].isPressed == true)
            {
                return i;
            }
        }
        for (Key i = Key.Numpad0; i <= Key.Numpad9; i++)
        {
            if (Keyboard.current[i].isPressed == true)
            {
                return i;
            }
        }
        return Key.None;
    }
    /// <summary>
    /// Returns the first pressed gamepad button as its GamepadButton value, or 0xFF when nothing is
    /// pressed or no gamepad exists. The scans run from Y to Start, then LeftShoulder to Select,
    /// then the two triggers, so the D-pad buttons, whose values lie below Y, are never returned.
    /// </summary>
    public static byte GetOnGaepad()
    {
        if (Gamepad.current == null)
        {
            return 0xFF;
        }
        //ためうち
        for (GamepadButton i = GamepadButton.Y; i <= GamepadButton.Start; i++)
        {
            if (Gamepad.current[i].isPressed == true)
            {
                return (byte)i;
            }
        }
        for (GamepadButton i = GamepadButton.LeftShoulder; i <= GamepadButton.Select; i++)
        {
            if (Gamepad.current[i].isPressed == true)
            {
                return (byte)i;
            }
        }
        for (GamepadButton i = GamepadButton.LeftTrigger; i <= GamepadButton.RightTrigger; i++)
        {
            if (Gamepad.current[i].isPressed == true)
            {
                return (byte)i;
            }
        }
        return 0xFF;
    }
        

#region Rumble


    /// <summary>
    /// One rumble request: strength vib and seconds left t. A slot whose t is at or below zero is
    /// free for reuse.
    /// </summary>
    private class VIB_DATA
    {
        public float vib;
        public float t;
    }

    /// <summary>
    /// Slots are reused rather than removed, so the list only grows to the largest number of
    /// requests that have overlapped.
    /// </summary>
    static List<VIB_DATA> m_vibData = new List<VIB_DATA>();
    /// <summary>
    /// Last strength sent to the motors, kept to skip repeated motor calls.
    /// </summary>
    static float m_nowVib = 0;

    /// <summary>
    /// 振動の開始
    /// </summary>
    public static void SetVibration(int a, int b, float t = 0)
    {

        switch (b)
        {
            case 0:
                StartVib(0.3f, 0.3f);
                break;
            case 10:
                StartVib(0.3f, 3.5f);
                break;
            case 1:
                StartVib(0.6f, 1.5f);
                break;
            case 2:
                StartVib(0.3f, 3.5f);
                break;
            case 3:
                StartVib(0.8f, 2.5f);
                break;
            case 4:
                StartVib(0.9f, 0.5f);
                break;
            case 5:
                StartVib(0.6f, 2.0f);
                break;
            case 6:
                StartVib(0.4f, 3.5f);
                Debug.Log("vib:" + b.ToString());
                break;
            case 7:
                Debug.Log("vib:" + b.ToString());
                StartVib(0.6f, 0.5f);
                break;
            case 11:
                StartVib(0.3f, 0.1f);
                break;
            case 8:
                Debug.Log("vib:" + b.ToString());
                break;
            case 9:
                Debug.Log("vib:" + b.ToString());
                break;
            default:
                Debug.Log("vib:" + b.ToString());
                break;
        }
    }

    /// <summary>
    /// Counts each active slot down by unscaled time, so Time.timeScale does not stretch rumble,
    /// and applies the strongest active strength to both motors. A slot still counts in the frame
    /// its time runs out. For example, requests (0.6, 1.5 s) and (0.3, 3.5 s) give 0.6 for about
    /// 1.5 s, then 0.3 until 3.5 s, then 0, which stops the motors.
    /// </summary>
    private static void VibUpdate()
    {
        float t = 0;
        for (int i = 0; i < m_vibData.Count; i++)
        {
            if (m_vibData[i].t > 0)
            {
                m_vibData[i].t -= Time.unscaledDeltaTime;
                if (t < m_vibData[i].vib)
                {
                    t = m_vibData[i].vib;
                }
            }
        }
        // With vibration switched off in GlobalData the target becomes 0, which also stops any
        // rumble already running.
        if (GlobalData.GetVibration() == false)
        {
            t = 0;
        }
        if (m_nowVib != t)
        {
            m_nowVib = t;
            SetVib(m_nowVib, m_nowVib);
        }
    }
    /// <summary>
    /// Fills the first expired slot, or appends a new one. Requests made at the same time run side
    /// by side, and VibUpdate uses the strongest.
    /// </summary>
    public static void StartVib(float vib, float t)
    {
        for (int i = 0; i < m_vibData.Count; i++)
        {
            if (m_vibData[i].t <= 0)
            {
                m_vibData[i].t = t;
                m_vibData[i].vib = vib;
                return;
            }
        }
        VIB_DATA _data = new VIB_DATA();
        _data.t = t;
        _data.vib = vib;
        m_vibData.Add(_data);
    }
    /// <summary>
    /// Does nothing when no gamepad is connected. m_nowVib has already been updated by then, so the
    /// level is not sent again until the strength changes.
    /// </summary>
    private static void SetVib(float l, float r)
    {
        if (Gamepad.current == null)
        {
            return;
        }
        Gamepad.current.SetMotorSpeeds(l, r);
    }
#endregion
}
