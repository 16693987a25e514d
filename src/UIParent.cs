/*
 * Scales the UI root to fit a 1280x720 reference layout into the current screen without
 * distortion, widening the root to fill the leftover space. Half-width panels are placed side by
 * side, and the same size and scale are copied to other listed objects. Update reruns the layout
 * whenever the screen resolution changes.
 */
using UnityEngine;

public class UIParent : MonoBehaviour
{
	public RectTransform[] m_vrUIParent;
	public RectTransform[] m_sizeUI;

	/// <summary>
	/// These hold the resolution last laid out, so Update can detect a change.
	/// </summary>
	private float m_screenWidth = Screen.width;
	private float m_screenHeight = Screen.height;

	/** -------------------------------------------------------------
		@brief	倍率を返す。
	*/
	public float GetScale()
	{
		return transform.localScale.x;
	}

	/** -------------------------------------------------------------
		@brief	広くなった分を返す。
	*/
	public float GetAddWidth()
	{
		// For example, on a 2560x1080 screen the root is about 1706.67 wide, so this returns about
		// 426.67.
		return GetComponent<RectTransform>().sizeDelta.x - 1280;
	}

	/** -------------------------------------------------------------
		@brief	開始。
	*/
	void Start()
	{
		float perw = m_screenWidth / 1280.0f;
		float perh = m_screenHeight / 720.0f;
		float perMin = perw;
		// The smaller ratio keeps the whole layout on screen. At 2560x1080, perw is 2 and perh is
		// 1.5, so the scale is 1.5.
		if (perMin > perh) perMin = perh;

		Vector3 scale = transform.localScale;
		scale.x = perMin;
		scale.y = perMin;
		transform.localScale = scale;

		RectTransform rect = GetComponent<RectTransform>();
		Vector2 size = rect.sizeDelta;
		// Dividing by the scale gives the size in reference units, 1706.67x720 in the example, so
		// one axis always stays at its reference length.
		size.x = m_screenWidth / perMin;
		size.y = m_screenHeight / perMin;
		rect.sizeDelta = size;

		//	親を左右に分割する。
		for (int i = 0; i < m_vrUIParent.Length; i++)
		{
			size = m_vrUIParent[i].sizeDelta;
			size.x = rect.sizeDelta.x / 2;
			m_vrUIParent[i].sizeDelta = size;

			Vector3 pos = m_vrUIParent[i].localPosition;
			// Even indices are shifted to the left half and odd indices to the right half, each
			// centred in its half.
			if( i%2==0)
			{
				pos.x = -(size.x/2);
			}
			else
			{
				pos.x = size.x / 2;
			}
			m_vrUIParent[i].localPosition = pos;
		}

		//	サイズと倍率を、指定されたオブジェクトに反映する。
		for( int i=0; i<m_sizeUI.Length; i++ )
		{
			m_sizeUI[i].sizeDelta = rect.sizeDelta;
			m_sizeUI[i].localScale = scale;
		}
	}	//	Start()

	/** -------------------------------------------------------------
		@brief	更新。
	*/
	void Update()
	{
		if( m_screenWidth != Screen.width || m_screenHeight != Screen.height )
		{
			m_screenWidth = Screen.width;
			m_screenHeight = Screen.height;
			// Start is called again to redo the whole layout at the new resolution.
			Start();
		}
	}	//	Update()
}	//	class UIParent
