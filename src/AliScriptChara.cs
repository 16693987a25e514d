/*
 * Drives a UI character portrait: it caches the RectTransform's position, rotation and scale so
 * script calls can change one axis at a time, swaps expression objects, and starts and polls
 * Animator triggers. Start gathers the children named face1, face2 and so on under the first
 * descendant called "face" into m_face, then shows expression 1.
 */
using UnityEngine;

public class AliScriptChara : MonoBehaviour
{
	// 画像の指定
	GameObject[] m_face = new GameObject[(int)CHARA_FACE.CHARA_FACE_MAX - 1];

	RectTransform m_rect;
	Vector3 m_pos;
	Vector3 m_rot;
	Vector3 m_scale;

	public enum CHARA_FACE
	{
		CHARA_FACE_NORMAL = 1,
		CHARA_FACE_OKORI, // 怒り
		CHARA_FACE_KANASIMI1, // 悲しみ１
		CHARA_FACE_HOHOEMI, // 微笑み
		CHARA_FACE_NIRAMI, // 睨み
		CHARA_FACE_ODOROKI, // 驚き
		CHARA_FACE_NAYAMI, // 悩み

		CHARA_FACE_MAX = 20,
	}

	// Start is called before the first frame update
	void Start()
	{
		m_rect = GetComponent<RectTransform>();
		m_pos = m_rect.localPosition;
		m_rot = m_rect.localEulerAngles;
		m_scale = m_rect.localScale;
         var tf = GetFace(transform);
		if (tf != null)
		{
			int hitmax = (int)CHARA_FACE.CHARA_FACE_MAX;
			// By default face1 to face19 fill indexes 0 to 18; with 20 or more children the range
			// grows, so 25 children covers face1 to face25.
			if (tf.childCount >= hitmax)
			{
				hitmax = tf.childCount + 1;
			}

			m_face = new GameObject[hitmax];

			for (int i = 1; i < hitmax; i++)
			{
				var n = tf.Find("face" + i.ToString());
				if (n != null)
				{
					m_face[i - 1] = n.gameObject;
				}
				else
				{
					m_face[i - 1] = null;
				}
			}
		}

		// デフォルトの表情
		SetFace((int)CHARA_FACE.CHARA_FACE_NORMAL);
	}

	/// <summary>
	/// Depth-first search: each child is checked by name and then searched below before its next
	/// sibling is tried; returns null if nothing matches.
	/// </summary>
	Transform GetFace(Transform trans)
	{
		 for (int i = 0; i < trans.childCount; i++)
		{
			var a = trans.GetChild(i);
			if (a.name == "face")
			{
				return a;
			}
			var b = GetFace(a);
			if (b != null)
			{
				return b;
			}
		}

		return null;
	}

	public void SetVisible(bool visible)
	{
		transform.GetChild(0).gameObject.SetActive(visible);
	}

	public void SetX(float x)
	{
		m_pos.x = x;
		// Fetched lazily so the setters also work when called before Start.
		if (m_rect == null)
		{
			m_rect = GetComponent<RectTransform>();
		}

		m_rect.localPosition = m_pos;
	}

	public void SetY(float y)
	{
		m_pos.y = y;
		if (m_rect == null)
		{
			m_rect = GetComponent<RectTransform>();
		}

		m_rect.localPosition = m_pos;
	}

	public float GetX()
	{
		return m_pos.x;
	}

	public float GetY()
	{
		return m_pos.y;
	}

	public void SetRot(float r)
	{
		m_rot.z = r;
		if (m_rect == null)
		{
			m_rect = GetComponent<RectTransform>();
		}

		m_rect.localEulerAngles = m_rot;
	}

	public float GetRot()
	{
		return m_rot.z;
	}

	public void SetScale(float x, float y)
	{
		m_scale.x = x;
		m_scale.y = y;
		Debug.Log(m_scale);
		if (m_rect == null)
		{
			m_rect = GetComponent<RectTransform>();
		}

		m_rect.localScale = m_scale;
	}

	public float GetScaleX()
	{
		return m_scale.x;
	}

	public float GetScaleY()
	{
		return m_scale.y;
	}

	public void MovePos(int pos)
	{
		// A negative pos becomes the parent's child count, an index past the last sibling.
		if (pos < 0)
		{
			pos = transform.parent.childCount;
		}

		transform.SetSiblingIndex(pos);
	}

	// 顔パターンの設定
	public virtual void SetFace(int no)
	{
		// Face numbers are 1-based; 0 also selects m_face[0], and a negative number matches no
		// slot, so every face is hidden.
		if (no > 0)
		{
			no--;
		}

		for (int i = 0; i < m_face.Length; i++)
		{
			if (m_face[i] != null)
			{
				m_face[i].SetActive(i == no);
			}
		}
	}

	int m_animTime;

	/**
	 * アニメ開始
	 *
	 * @param	no		アニメ番号1->Start1
	 */
	public void SetAnim(int no)
	{
		var anim = GetComponent<Animator>();
		if (anim != null)
		{
			anim.SetTrigger("Start" + no);
		}

		// Keeps CheckAnim returning true for the next 10 Update calls, before the Animator state
		// is consulted.
		m_animTime = 10;
	}

	/**
	 * アニメ確認
	 *
	 * @param	no		レイヤー番号
	 *
	 * @return	true	アニメ中
	 */
	public bool CheckAnim(int no)
	{
		// The layer number is 1-based; an out-of-range layer, a missing Animator or a looping
		// state all count as not playing.
		no--;
		var anim = GetComponent<Animator>();

		if (m_animTime > 0)
		{
			return true;
		}

		if (anim != null)
		{
			if (no < anim.layerCount && no >= 0)
			{
				var info = anim.GetCurrentAnimatorStateInfo(no);
				if (info.loop)
				{
					return false;
				}

				if (1.0f > info.normalizedTime)
				{
					return true;
				}
			}
		}

		return false;
	}

	// Update is called once per frame
	void Update()
	{
		if (m_animTime > 0)
		{
			m_animTime--;
		}
	}

	public virtual void TextSkip()
	{

	}
}
