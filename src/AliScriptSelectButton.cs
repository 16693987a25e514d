/*
 * Shows up to m_buttonText.Length choice labels and sets the Animator's "Button" integer to the
 * choice count, or 0 after a click. The clicked index reaches the AliScript given to SetScript one
 * frame after the click.
 */
using UnityEngine;
using UnityEngine.UI;

public class AliScriptSelectButton : MonoBehaviour
{
	public Text[] m_buttonText;
	int m_selectNo = -1;
	AliScript m_script;
	bool m_animWait;

	/**
	 * スクリプトの制御をする場合設定する
	 *
	 * @param	script	スクリプト
	 */
	public void SetScript(AliScript script)
	{
		m_script = script;
	}

	public void StartButton(string[] text)
	{
		m_selectNo = -1;
		for (int i = 0; i < m_buttonText.Length; i++)
		{
			// Buttons beyond the given texts keep their previous labels.
			if (text.Length > i)
			{
				m_buttonText[i].text = text[i];
			}
		}

		GetComponent<Animator>().SetInteger("Button", text.Length);
	}

	public void OnClick(int no)
	{
		m_animWait = true;
		m_selectNo = no;
		GetComponent<Animator>().SetInteger("Button", 0);
	}

	// Start is called before the first frame update
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		// -1 means no choice is waiting to be reported.
		if (m_selectNo >= 0)
		{
			if (m_animWait)
			{
				// クリックの次のフレームは通さない
				m_animWait = false;
				return;
			}
			var info = GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
			if (m_script != null)
			{
				m_script.OnSelectButtonClick(m_selectNo);
			}
			m_selectNo = -1;

		}
	}
}
