/*
 * Fades a full-screen Image: Out raises alpha from 0 to 1 in a chosen colour over the given
 * seconds and blocks raycasts, while In lowers alpha from 1 to 0 and stops blocking when it
 * reaches 0. The overlay starts fully opaque and idle.
 */
using UnityEngine;
using UnityEngine.UI;

public class BOMatScript : MonoBehaviour {

	public Image m_sprite;
	float m_timeMax;
	float m_timer;
	float m_alpha = 1.0f;
	bool m_in;

	// Use this for initialization
	void Start ()
	{
		Color temp = m_sprite.color;
		temp.a = m_alpha;	// 画像の透明度
		m_sprite.color = temp;
	}

	public void In(float timer)
	{
		m_timeMax = timer;
		m_timer = 0;
		m_in = true;
	}

	public void BlackOut(float timer)
	{
		Out(timer, 0, 0, 0);
	}

	public void WhiteOut(float timer)
	{
		Out(timer, 1, 1, 1);
	}

	public void Out(float timer, float r, float g, float b)
	{
		m_sprite.raycastTarget = true;
		m_timeMax = timer;
		m_timer = 0;
		m_sprite.color = new Color(r, g, b, 0);
		m_alpha = 0;
		m_in = false;
	}

	public bool IsEnd()
	{
		// True once the current fade has finished; also true at first, when alpha is 1 and no In
		// has been started.
		if ((m_in && m_alpha <= 0) ||
		    (!m_in && m_alpha >= 1.0f))
		{
			return true;
		}

		return false;
	}

	public bool IsInEnd()
	{
		if (m_in && m_alpha <= 0)
		{
			return true;
		}

		return false;
	}

	// Update is called once per frame
	void Update ()
	{
		if ((m_in && m_alpha <= 0) ||
		    (!m_in && m_alpha >= 1.0f))
		{
			return;
		}

		m_timer += Time.deltaTime;
		// A time of zero or less completes the fade in one frame.
		if (m_timeMax <= 0.0f)
		{
			m_alpha = 1.0f;
		}
		else
		{
			m_alpha = m_timer / m_timeMax;
			if (m_alpha > 1.0f)
			{
				m_alpha = 1.0f;
			}
		}

		if (m_in)
		{
			// In always runs down from 1, whatever the current alpha.
			m_alpha = 1.0f -  m_alpha;
			if (m_alpha <= 0)
			{
				m_sprite.raycastTarget = false;
			}
		}

		Color temp = m_sprite.color;
		temp.a = m_alpha;	// 画像の透明度
		m_sprite.color = temp;
	}
}
