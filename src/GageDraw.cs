/*
 * Shows a gauge fill from 0 to 100 percent by moving a mask and a fill image by opposite offsets.
 */
using UnityEngine;

public class GageDraw : MonoBehaviour
{
    public Transform m_mask;
    public Transform m_draw;
    public float GAGE_W;

    public void SetGage(float per)
    {
        // With GAGE_W at 200, per 25 gives 150 and per 100 gives 0.
        float w = GAGE_W * (100 - per) / 100;

        m_mask.localPosition = new Vector3(-w, 0);
        m_draw.localPosition = new Vector3( w, 0);
    }
}
