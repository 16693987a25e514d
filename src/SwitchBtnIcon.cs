using UnityEngine;

/// <summary>
/// Shows the pad icon for a given key on its KeyDrawIcon.
/// </summary>
public class SwitchBtnIcon : MonoBehaviour
{
    public KeyDrawIcon m_icon;

    public void SetDraw(GameInput.INPUT_KEY_ID no)
    {
        m_icon.SetDraw(no,KeyDrawIcon.CHANGE_PAD.CHANGE);
    }
}
