/*
 * Shows the label of the key or pad button saved for one input action, and keeps it current as a
 * gamepad is connected or removed or the binding changes. SetDraw picks the device, reads the
 * saved code from GlobalData and converts it to text. In CHANGE mode, Update compares the device
 * and the cached code each frame and calls SetDraw again when either differs.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class KeyDrawIcon : MonoBehaviour
{
    public enum CHANGE_PAD
    {
        CHANGE,
        GAMEPAD_ONLY,
        KEYBOARD_ONLY,
    }

    /// <summary>
    /// INPUT_KEY_MAX marks that SetDraw has not run yet, so Update does nothing until then.
    /// </summary>
    private GameInput.INPUT_KEY_ID m_id = GameInput.INPUT_KEY_ID.INPUT_KEY_MAX;
    private bool m_isPad;
    public Text m_text;

    private CHANGE_PAD m_change;
    /// <summary>
    /// The saved code last drawn, cached so Update can spot a rebinding without redrawing every
    /// frame.
    /// </summary>
    private byte m_drawKey;

    public void SetDraw(GameInput.INPUT_KEY_ID id, CHANGE_PAD change = CHANGE_PAD.CHANGE)
    {
        m_id = id;
        m_change = change;
        if (m_change == CHANGE_PAD.CHANGE)
        {
            if (Gamepad.current != null)
            {
                m_isPad = true;
            }
            else
            {
                m_isPad = false;
            }
        }
        else
        {
            // Fixed modes ignore what is connected: GAMEPAD_ONLY shows pad labels even with no pad
            // present.
            m_isPad = m_change == CHANGE_PAD.GAMEPAD_ONLY;
        }

        if (m_isPad)
        {
            m_drawKey = GlobalData.GetSaveKey((int)m_id);
            m_text.text = GameInput.GetControllerString((UnityEngine.InputSystem.LowLevel.GamepadButton)m_drawKey);
        }
        else
        {
            m_drawKey = GlobalData.GetSaveKeyboard((int)m_id);
            m_text.text = GameInput.GetKeyboardChara((UnityEngine.InputSystem.Key)m_drawKey);
        }
    }

    public void Update()
    {
        if (m_id == GameInput.INPUT_KEY_ID.INPUT_KEY_MAX)
        {
            return;
        }
        // In the fixed modes nothing is redrawn here, so a changed binding shows only after
        // another SetDraw call.
        if (m_change==CHANGE_PAD.CHANGE)
        {
            if (m_isPad)
            {
                if (Gamepad.current == null)
                {
                    // SetDraw is called with the default CHANGE, which is already the stored mode
                    // in this branch.
                    SetDraw(m_id);
                }
                else
                {
                    if (m_drawKey != GlobalData.GetSaveKey((int)m_id))
                    {
                        SetDraw(m_id);
                    }
                }
            }
            else
            {
                if (Gamepad.current != null)
                {
                    SetDraw(m_id);
                }
                else
                {
                    if (m_drawKey != GlobalData.GetSaveKeyboard((int)m_id))
                    {
                        SetDraw(m_id);
                    }
                }
            }
        }
    }
}
