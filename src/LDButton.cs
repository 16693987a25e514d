/*
 * A menu button that needs two presses. The first press moves the scene's cursor onto it. The
 * second plays the confirm animation with input masked, and when the animation ends, m_no picks
 * the scene action. Values outside 0–5 do nothing.
 */
using UnityEngine;

public class LDButton : MonoBehaviour {
	public int m_no;
	public ButtonSelecAnim m_anim;
	public GameMainScene m_scene;
	private bool m_select;

	public void DrawStart() {
		m_anim.SetSelect(false);
		m_select = false;
	}
	public void OnPush() {
		if ( m_select ) {
			StaticSE.KetteiSePlay();
			m_scene.SetTouchMask(true);
			m_anim.StartOnAnim(OnAnimEnd);
		}
		else {
			StaticSE.CursorSePlay();
			m_scene.SetLDCursor(m_no);
		}
	}

	public void SelectCursor(bool select) {
		m_anim.SetSelect(select);
		m_select = select;
	}

	public void OnAnimEnd() {
		m_scene.SetTouchMask(false);
		switch ( m_no ) {
		case 0:
			m_scene.MoveTown();
			break;
		case 1:
			m_scene.StartBed();
			break;
		case 2:
			m_scene.SaveLoadStart(true);
			break;
		case 3:
			m_scene.SaveLoadStart(false);
			break;
		case 4:
			m_scene.StartLibrary();
			break;
		case 5:
			m_scene.StartAlchemyStorage();
			break;
		default:
			break;
		}
	}
}
