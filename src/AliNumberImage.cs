/*
 * Displays an integer as a row of digit images. Init takes ten digit objects named "0" to "9" from
 * m_numberPrefab and creates m_maxDigits hidden image slots under this object. SetNumber clamps
 * the value and fills slots from the ones digit upward, hiding leading zeros unless m_Zero is set.
 * It then places the visible slots right to left from an offset chosen by m_Align. Update keeps
 * each visible slot's alpha equal to m_alpha.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AliNumberImage : MonoBehaviour
{
	public enum AliNumberImageClassDefine
	{
		ALI_NUMBER_IMAGE_ALIGN_LEF = 0,
		ALI_NUMBER_IMAGE_ALIGN_CENTER,
		ALI_NUMBER_IMAGE_ALIGN_RIGHT,
	};

	public float m_alpha = 1.0f;

	public GameObject m_numberPrefab;
	public int m_maxDigits;

	public AliNumberImageClassDefine m_Align;
	public int m_space;
	public bool m_Zero;
	public bool m_widthUnify;    //1文字の幅を全て等幅に調整する。

	private List<GameObject> m_numObjList = new List<GameObject>();
	private List<GameObject> m_numPrefabList = new List<GameObject>();
	/// <summary>
	/// Width of the widest digit. Every slot uses it when m_widthUnify is set.
	/// </summary>
	private float m_maxWidth;

	/// <summary>
	/// The largest value that fits in m_maxDigits; for example, 3 digits gives 999.
	/// </summary>
	private int m_maxNum;
	private int m_number;

	private bool m_init;

	void Start()
	{
		if (!m_init)
		{
			Init();
		}
	}

	public void Init()
	{
		m_init = true;

		for (int i = 0; i < 10; i++)
		{
			// m_numberPrefab needs a child named after each digit from 0 to 9.
			m_numPrefabList.Add(m_numberPrefab.transform.Find(i.ToString()).gameObject);

			var rect = m_numPrefabList[i].GetComponent<RectTransform>();
			if(m_maxWidth < rect.sizeDelta.x)
			{
				m_maxWidth = rect.sizeDelta.x;
			}
		}

		for (int i = 0; i < m_maxDigits; i++)
		{
			m_maxNum = m_maxNum * 10 + 9;

			// Slots start as hidden copies of digit 0 with their scale reset to 1. SetNumber swaps
			// in each slot's sprite and size.
			var Obj = Instantiate(m_numPrefabList[0], new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
			Obj.SetActive(false);
			Obj.transform.SetParent(transform, false);

			var rect = Obj.GetComponent<RectTransform>();
			var scale = rect.localScale;
			scale.x = 1.0f;
			scale.y = 1.0f;
			rect.localScale = scale;

			m_numObjList.Add(Obj);
		}

		// Redraws the stored number, which is 0 unless SetNumber ran earlier.
		SetNumber(m_number);
	}

	public void SetNumber(int num)
	{
		// SetNumber may be called before Start, so initialisation happens here on first use.
		if (!m_init)
		{
			Init();
		}

		if (num > m_maxNum)
		{
			num = m_maxNum;
		}
		else if (num < 0)
		{
			num = 0;
		}

		m_number = num;

		float width = 0;

		for (int i = 0; i < m_maxDigits; i++)
		{
			int index = num % 10;

			// Slot i holds the 10^i digit. It is shown if the digit is nonzero, higher digits
			// remain, m_Zero is set, or it is the ones slot. Example: 42 with 4 slots shows "2" in
			// slot 0 and "4" in slot 1 and hides slots 2 and 3. For 40, the zero in slot 0 is
			// still shown because num is still 40.
			if (index != 0 || num > 0 || m_Zero || (i == 0))
			{
				var obj = m_numObjList[i].GetComponent<Image>();
				var pref = m_numPrefabList[index].GetComponent<Image>();

				obj.sprite = pref.sprite;

				var color = obj.color;
				color.a = m_alpha;
				obj.color = color;

				var rect = m_numObjList[i].GetComponent<RectTransform>();
				var prefRect = m_numPrefabList[index].GetComponent<RectTransform>();
				rect.sizeDelta = prefRect.sizeDelta;

				if (m_widthUnify)
				{
					width += m_maxWidth;
				}
				else
				{
					width += prefRect.sizeDelta.x;
				}

				// Spacing is counted only between digits, not before the first one.
				if (i > 0)
				{
					width += m_space;
				}

				m_numObjList[i].SetActive(true);
			}
			else
			{
				m_numObjList[i].SetActive(false);
			}

			num /= 10;
		}

		float pos = 0.0f;

		// pos is the right edge of the ones digit, and slots are placed leftward from it. Left
		// alignment spans 0 to width, center spans -width/2 to width/2, and right spans -width to
		// 0.
		switch(m_Align)
		{
			case AliNumberImageClassDefine.ALI_NUMBER_IMAGE_ALIGN_LEF:
				pos = width;
				break;
			case AliNumberImageClassDefine.ALI_NUMBER_IMAGE_ALIGN_CENTER:
				pos = width / 2.0f;
				break;
			case AliNumberImageClassDefine.ALI_NUMBER_IMAGE_ALIGN_RIGHT:
				pos = 0.0f;
				break;
		}

		for (int i = 0; i < m_maxDigits; i++)
		{
			// Visible slots always run unbroken from slot 0, so the first hidden slot ends the
			// layout.
			if (m_numObjList[i].activeSelf == false)
			{
				break;
			}

			var rect = m_numObjList[i].GetComponent<RectTransform>();
			var posy = rect.localPosition;
			posy.y = 0.0f;

			if (m_widthUnify)
			{
				// Each slot's center sits half its width left of the running edge.
				posy.x = pos - m_maxWidth / 2.0f;
				pos -= m_maxWidth;
			}
			else
			{
				posy.x = pos - rect.sizeDelta.x / 2.0f;
				pos -= rect.sizeDelta.x;
			}

			rect.localPosition = posy;

			pos -= m_space;
		}
	}

	private void Update()
	{
		// Picks up changes to m_alpha made after SetNumber and writes the color only when it
		// differs.
		for (int i = 0; i < m_maxDigits; i++)
		{
			if (m_numObjList[i].activeSelf == false)
			{
				break;
			}

			var obj = m_numObjList[i].GetComponent<Image>();

			var color = obj.color;
			if (color.a != m_alpha)
			{
				color.a = m_alpha;
				obj.color = color;
			}
		}
	}
}
