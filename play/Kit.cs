// The pieces that the scene builders put together: objects, texts, images, clickable buttons and
// the animators that Unity's scene files would hold (states, lengths, events).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Kit
{
	public static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null)
		{
			go.transform.SetParent(parent, false);
		}
		go.SetActive(active);
		return go;
	}

	public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	public static Text Text(string name, Transform parent)
	{
		return Add<Text>(name, parent);
	}

	public static Text[] Texts(string name, Transform parent, int count)
	{
		var texts = new Text[count];
		for (int i = 0; i < count; i++)
		{
			texts[i] = Text(name + (i + 1), parent);
		}
		return texts;
	}

	public static Image Image(string name, Transform parent, string sprite = null)
	{
		var img = Add<Image>(name, parent);
		img.sprite = sprite == null ? null : new Sprite(sprite);
		return img;
	}

	/// <summary>What a click on the object runs (Unity's Button.onClick, wired in the scene).</summary>
	public static GameObject Click(GameObject go, UnityAction action)
	{
		(go.GetComponent<Button>() ?? go.AddComponent<Button>()).onClick.AddListener(action);
		return go;
	}

	/// <summary>An animator whose one idle state loops; the press animation runs OnEndAnim at its end.</summary>
	public static ButtonSelecAnim SelectAnim(GameObject go)
	{
		var anim = go.AddComponent<Animator>()
			.AddState("Normal", 1, true)
			.AddState("On", 0.2f)
			.AddTransition(null, "On", "On", 1)
			.AddTransition("On", "Normal", "On", 0)
			.AddEvent("On", 1, "OnEndAnim");
		var sel = go.AddComponent<ButtonSelecAnim>();
		sel.m_anim = anim;
		sel.m_cursor = Obj("Cursor", go.transform, false);
		return sel;
	}

	/// <summary>A two-step button with the press animation; a click runs the handler.</summary>
	public static ButtonSelecAnim Button(string name, Transform parent, UnityAction click)
	{
		GameObject go = Obj(name, parent);
		Click(go, click);
		return SelectAnim(go);
	}

	/// <summary>A menu button with its label; a click pushes it.</summary>
	public static T MenuButton<T>(string name, Transform parent) where T : BaseMenuButton
	{
		GameObject go = Obj(name, parent);
		ButtonSelecAnim anim = SelectAnim(go);
		var btn = go.AddComponent<T>();
		btn.m_anim = anim;
		Click(go, btn.OnPush);
		return btn;
	}

	/// <summary>Digit images whose sprites are the digit placeholders num0..num9 and num- (10).</summary>
	public static ImageNumber Number(string name, Transform parent, int digits)
	{
		var num = Add<ImageNumber>(name, parent);
		var sprites = new List<Sprite>();
		for (int i = 0; i <= 10; i++)
		{
			sprites.Add(new Sprite(i < 10 ? "num" + i : "num-"));
		}
		num.m_imgSprite = sprites.ToArray();
		num.m_img = new Image[digits];
		for (int i = 0; i < digits; i++)
		{
			num.m_img[i] = Image("Digit" + i, num.transform);
		}
		num.m_width = 32;
		num.m_pos = ImageNumber.Position.Right;
		return num;
	}

	public static KeyDrawIcon KeyIcon(string name, Transform parent)
	{
		var icon = Add<KeyDrawIcon>(name, parent);
		icon.m_text = Text("Key", icon.transform);
		return icon;
	}

	public static SwitchBtnIcon SwitchIcon(string name, Transform parent)
	{
		var icon = Add<SwitchBtnIcon>(name, parent);
		icon.m_icon = KeyIcon("Icon", icon.transform);
		return icon;
	}

	/// <summary>A component that an animation clip uses to show or hide an object.</summary>
	public class ClipActive : MonoBehaviour
	{
		public GameObject m_target;

		public void OnShow(int on)
		{
			m_target.SetActive(on != 0);
		}
	}

	/// <summary>A component that an animation clip uses to show the first count of its objects.</summary>
	public class ClipCount : MonoBehaviour
	{
		public GameObject[] m_targets;

		public void OnShow(int count)
		{
			for (int i = 0; i < m_targets.Length; i++)
			{
				m_targets[i].SetActive(i < count);
			}
		}
	}
}
