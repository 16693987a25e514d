/*
 * Places a cursor over a grid of 80-unit cells and remembers its cell; setting a position also
 * shows the cursor image.
 */
using UnityEngine;

public class ItemCursor : MonoBehaviour
{
	public GameObject m_img;

	// カーソルを返す
	public Vector2Int GetPos()
	{
		return m_xy;
	}
	public bool IsCursorDraw()
    {
		return m_img.activeSelf;
    }
	public void SetPos(int x,int y)
	{
		m_xy.x = x;
		m_xy.y = y;

		SetDraw(true);
		float x1 = 80;
		float x2 = -280;

		// Cell (0,0) sits at (-280, 280), with x growing right and y going down: (2,1) is at
		// (-120, 200).
		Vector2 pos = new Vector2(x2+x*x1,280-y*x1);
		this.transform.localPosition = pos;
	}
	public void SetDraw(bool on)
	{
		m_img.SetActive(on);
	}

	private Vector2Int m_xy;
}
