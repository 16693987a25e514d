/*
 * Runs one cell of a merge board: it holds an item id and count, shows the item's icon, and drives
 * a per-frame phase machine for dragging, gliding back and scripted moves. A pointer press puts
 * the cell in SELECT_ON. While the touch is held, moving past a small radius turns the tap into a
 * drag. On release, a drag merges or swaps with the cell it was dropped on, and a tap on the
 * already-selected cell uses the item through SelectClick. The moved child then glides home in
 * SELECT_OFF and returns to WAIT. The ItemObjectManager supplies icons, cursor, resources and cell
 * lookup, so SetFirstStart must run before Update or any input.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ItemObject : MonoBehaviour {
	/// <summary>
	/// Mutable id and count pair. An id of 0 or below means an empty cell. For box items num counts
	/// uses, and for id 3000 num holds a second item id whose icon is shown.
	/// </summary>
	public class ItemOneData {
		public int id;
		public int num;
		public ItemOneData(int _id, int _num) {
			id = _id;
			num = _num;
		}

		/// <summary>
		/// Returns a new instance on every call, so cells that are reset this way never share one
		/// object.
		/// </summary>
		static public ItemOneData Zero() {
			return new ItemOneData(0, 0);
		}
	}
	/// <summary>
	/// Swapped rather than copied: ChangeItem gives its object to the caller and takes the caller's
	/// object in return.
	/// </summary>
	protected ItemOneData m_data = ItemOneData.Zero();
	public Image m_itemImage;
	public Image m_duplicateItemImage;
	/// <summary>
	/// Child that is dragged and animated; its localPosition is an offset from this cell, and zero
	/// means it rests in place.
	/// </summary>
	public Transform m_moveObject;
	/// <summary>
	/// Grid coordinates; the manager maps them to save slot m_x + m_y * 8 and to positions on the
	/// board.
	/// </summary>
	public int m_y;
	public int m_x;

	public int GetItemId() {
		return m_data.id;
	}
	public int GetItemNum() {
		return m_data.num;
	}

	public bool IsPhaseWait() {
		return m_phase == PHASE.WAIT;
	}

	/// <summary>
	/// Shows the icon at once if the manager already has the sprite; otherwise it requests a load
	/// and hides the image until Update finds the sprite. The duplicate overlay is always hidden
	/// here, and for id 3000 a load is requested for the icon of num so that Update can show it
	/// later.
	/// </summary>
	protected virtual void SetItemIcon(int id, int num) {
		m_data.id = id;
		m_data.num = num;
		if ( id <= 0 ) {
			m_itemImage.gameObject.SetActive(false);
		}
		else {
			Sprite sprite = m_manager.GetIconSprite(m_data.id);
			if ( sprite != null ) {
				m_itemImage.sprite = sprite;
				m_itemImage.gameObject.SetActive(true);
			}
			else {
				m_manager.IconLoadStart(id);
				m_itemImage.gameObject.SetActive(false);
			}
		}
		m_duplicateItemImage.gameObject.SetActive(false);
		if ( id == 3000 ) {
			m_manager.IconLoadStart(num);
		}
	}
	public ItemImageEvent m_event;
	/// <summary>
	/// Must run before anything else, because SetItemIcon and Update both dereference m_manager.
	/// </summary>
	virtual public void SetFirstStart(int id, int num, ItemObjectManager manager) {
		m_manager = manager;
		m_event.SetItemObject(this);
		SetItemIcon(id, num);
	}
	/// <summary>
	/// Expects m_moveObject already placed at the spawn point. The return speed is the distance
	/// home divided by 700, and each step scales with that speed, so every glide takes about
	/// 700/5000 = 0.14 s. For example, an offset of (420, 560) is 700 units away and gives speed 1.
	/// </summary>
	private void SetCreateItemSub(int id, int num = 0) {
		m_data.id = id;
		m_data.num = num;
		SetItemIcon(m_data.id, m_data.num);
		float length = (m_moveObject.localPosition.x * m_moveObject.localPosition.x + m_moveObject.localPosition.y * m_moveObject.localPosition.y);
		length = Mathf.Sqrt(length);
		length /= 700;
		m_moveSpeed = length;
		m_phase = PHASE.SELECT_OFF;
	}
	public void SetCreateItem(int id, Vector3 localPos, int num = 0) {
		// The spawn position is in the same local space as this cell, so the difference is the
		// child's starting offset.
		m_moveObject.localPosition = localPos - transform.localPosition;
		SetCreateItemSub(id, num);
	}
	public void SetCreateItemWorldPos(int id, Vector3 worldPos, int num = 0) {
		m_moveObject.position = worldPos;
		SetCreateItemSub(id, num);
	}

	// Update is called once per frame
	void Update() {
		// Polls for icons whose loads were started in SetItemIcon; a hidden image with a non-empty
		// id means its sprite was not ready earlier.
		if ( m_data.id > 0 ) {
			if ( !m_itemImage.gameObject.activeSelf ) {
				Sprite sprite = m_manager.GetIconSprite(m_data.id);
				if ( sprite != null ) {
					m_itemImage.sprite = sprite;
					m_itemImage.gameObject.SetActive(true);
				}
			}
			if ( m_data.id == 3000 && !m_duplicateItemImage.gameObject.activeSelf ) {
				Sprite sprite = m_manager.GetIconSprite(m_data.num);
				if ( sprite != null ) {
					m_duplicateItemImage.sprite = sprite;
					m_duplicateItemImage.gameObject.SetActive(true);
				}
			}
		}
		switch ( m_phase ) {
		case PHASE.WAIT:
			break;
		case PHASE.SELECT_ON:
			if ( AliTouch.IsTouch(m_touchId) ) {
				Vector2 pos = AliTouch.ChangeScreenPos(AliTouch.GetTouchPos(m_touchId));
				Vector2 sa = pos - m_touchPos;
				// Drag threshold is more than 10 units from the press point (squared distance
				// 100). A move of (6, 8) is exactly 10 and still counts as a tap.
				if ( m_click && ((sa.x * sa.x + sa.y * sa.y) > 100) ) {
					m_click = false;
					m_manager.TrushClear();
				}
				if ( !m_click ) {
					// The child follows the pointer's offset from the press point, not its
					// absolute position.
					m_moveObject.localPosition = sa;
				}
				m_lastPos = pos;
			}
			else {
				// On a drag release, the grid cell under the dropped child is tried first, and a
				// different cell there merges or swaps. Otherwise the scene's world-space lookup
				// is tried, and any cell it returns exchanges content through ChangeItem with the
				// level-up result ignored.
				if ( !m_click ) {
					ItemObject obj = m_manager.GetItemObjectFromLocalPos(transform.localPosition + m_moveObject.localPosition);
					if ( obj != null && obj != this ) {
						MergeObject(obj);
					}
					else {
						obj = m_manager.GetItemObjectFromWorldPos(m_moveObject.position);
						if ( obj != null ) {
							bool lv = false;
							m_data = obj.ChangeItem(m_data, ref lv);
							SetItemIcon(m_data.id, m_data.num);
							m_manager.CusorMove(m_x, m_y);
						}
					}
				}
				else {
					// A tap uses the item only if this cell already held the cursor at press time,
					// so the first tap selects and the second tap uses.
					if ( m_nowSelect ) {
						SelectClick();
					}
				}
				m_manager.CursorDraw(true);
				m_phase = PHASE.SELECT_OFF;
				if ( m_phase != PHASE.SELECT_OFF ) {
					m_moveSpeed = 1;
				}
			}
			break;
		case PHASE.SELECT_OFF: {
				Vector3 sa = m_moveObject.localPosition;
				// Step length for this frame. The squared test snaps to zero once the remaining
				// offset fits within one step, so the child never overshoots. At speed 1 and 60
				// fps a step is about 83 units.
				float movePow = Time.deltaTime * 5000 * m_moveSpeed;
				if ( ((sa.x * sa.x + sa.y * sa.y) <= movePow * movePow) ) {
					m_moveObject.localPosition = Vector2.zero;
					m_phase = PHASE.WAIT;
					m_moveSpeed = 1;
				}
				else {
					m_moveObject.localPosition = sa - sa.normalized * movePow;
				}
			}
			break;
		case PHASE.MOVE: {
				// World-space move toward m_movePos. It ends in MOVE_END, which Update leaves
				// alone; the manager polls IsMoveEnd to finish the merge.
				Vector3 sa = m_movePos - m_moveObject.position;
				float movePow = Time.deltaTime * 5000 * m_moveSpeed;
				if ( ((sa.x * sa.x + sa.y * sa.y) <= movePow * movePow) ) {
					m_moveObject.position = m_movePos;
					m_phase = PHASE.MOVE_END;
					m_moveSpeed = 1;
				}
				else {
					m_moveObject.position += sa.normalized * movePow;
				}
			}
			break;
		}
	}

	/// <summary>
	/// Acts only on id 3000. A positive charge deducts the money and turns the cell into the item
	/// stored in num. Zero or less turns it into item 2101 instead.
	/// </summary>
	public void DuplicateItemUse(int money) {
		if ( m_data.id == 3000 ) {
			if ( money > 0 ) {
				StaticSE.SEPlay(GLOBAL_SE_DEFINE.GLOBAL_SE_BUY_NO);
				m_manager.AddMoney(-money);
				SetItemIcon(m_data.num, 0);
			}
			else {
				StaticSE.KetteiSePlay();
				SetItemIcon(2101, 0);
			}
			m_manager.CusorMove(m_x, m_y);
		}
	}

	/// <summary>
	/// Money value used by SelectClick for ids 2101–2199; any id not listed returns 0.
	/// </summary>
	public int GetUseMoney(int id) {
		switch ( id ) {
		case 2101:
			return 1;
		case 2102:
			return 5;
		case 2103:
			return 50;
		case 2104:
			return 200;
		case 2105:
			return 450;
		case 2106:
			return 1000;
		default:
			break;
		}
		return 0;
	}

	/// <summary>
	/// Experience value used by SelectClick for ids 2001–2099; any id not listed returns 0.
	/// </summary>
	public int GetUseExp(int id) {
		switch ( id ) {
		case 2001:
			return 1;
		case 2002:
			return 3;
		case 2003:
			return 10;
		case 2004:
			return 25;
		case 2005:
			return 60;
		case 2006:
			return 130;
		case 2007:
			return 280;
		case 2008:
			return 600;
		default:
			break;
		}
		return 0;
	}
	/// <summary>
	/// Uses the item according to its id range. Ids 2001–2099 grant experience and ids 2101–2199
	/// grant money, and both empty the cell. Any other id that has box data spawns an item into the
	/// nearest empty cell at a cost of 1 stamina. Other ids do nothing.
	/// </summary>
	public void SelectClick() {
		if ( 2001 <= m_data.id && m_data.id < 2100 ) {
			int exp = GetUseExp(m_data.id);
			m_manager.AddExp(exp);
			m_data = ItemOneData.Zero();
			SetItemIcon(m_data.id, m_data.num);
			m_manager.TrushClear();
			m_manager.CusorMove(m_x, m_y);
			StaticSE.SEPlay(GLOBAL_SE_DEFINE.GLOBAL_SE_USE_ITEM_NO);
			GameInput.SetVibration(0, 0, 0);
		}
		else if ( 2101 <= m_data.id && m_data.id < 2200 ) {
			int money = GetUseMoney(m_data.id);
			m_manager.AddMoney(money);
			m_data = ItemOneData.Zero();
			SetItemIcon(m_data.id, m_data.num);
			m_manager.TrushClear();
			m_manager.CusorMove(m_x, m_y);
			StaticSE.SEPlay(GLOBAL_SE_DEFINE.GLOBAL_SE_USE_ITEM_NO);
			GameInput.SetVibration(0, 0, 0);
		}
		else {
			ItemBoxData boxData = GlobalFileData.GetItemBoxData(m_data.id);
			if ( boxData != null ) {
				int maxStamina = GlobalFileData.GetMaxStamina(GlobalData.GetExp());
				// Spawning requires GetStamina() to be below the maximum derived from experience;
				// otherwise the no-stamina message is shown.
				if ( GlobalData.GetStamina() < maxStamina ) {
					ItemObject obj = m_manager.GetNearNoItemObject(m_x, m_y);
					if ( obj != null ) {
						int createId = GlobalFileData.GetItemBoxCreateItemId(boxData);
						// The first open of box 1021 or box 1041 overrides the usual pick with a
						// fixed item and sets a flag, so later opens use the normal pick.
						if ( m_data.id == 1021 ) {
							if ( GlobalData.IsFlag(GlobalData.FLAG_ID.FIRST_BOX_FLAG_WATER) == false ) {
								createId = 141;
								GlobalData.SetFlag(GlobalData.FLAG_ID.FIRST_BOX_FLAG_WATER);
							}
						}
						if ( m_data.id == 1041 ) {
							if ( GlobalData.IsFlag(GlobalData.FLAG_ID.FIRST_BOX_FLAG_EGG) == false ) {
								createId = 241;
								GlobalData.SetFlag(GlobalData.FLAG_ID.FIRST_BOX_FLAG_EGG);
							}
						}
						obj.SetCreateItem(createId, transform.localPosition);
						// num counts spawns from this box. Once it reaches boxData.cnt the box is
						// removed; with cnt 3, the third successful spawn empties the cell.
						m_data.num += 1;
						if ( boxData.cnt <= m_data.num ) {
							m_data = ItemOneData.Zero();
							SetItemIcon(m_data.id, m_data.num);
						}
						m_manager.UseStamina(1);
						m_manager.TrushClear();
						m_manager.CusorMove(m_x, m_y);
						m_manager.CheckStory11(obj.GetItemId());
						StaticSE.SEPlay(GLOBAL_SE_DEFINE.GLOBAL_SE_BOX_NO);
					}
					else {
						StaticSE.SEPlay(GLOBAL_SE_DEFINE.GLOBAL_SE_ERROR_NO);
						m_manager.StartOneTimeText(GlobalData.GetStringData("ST_STORAGE_MAX"));
					}
				}
				else {
					StaticSE.SEPlay(GLOBAL_SE_DEFINE.GLOBAL_SE_ERROR_NO);
					m_manager.StartOneTimeText(GlobalData.GetStringData("ST_NO_STAMINA"));
				}
			}
		}
	}
	/// <summary>
	/// nowItemData is read before the swap, so it describes the dropped item. If the exchange
	/// empties this cell through a level-up, bonuses can follow. For ids below 2000, a
	/// GetRandom(100) result below 10 spawns an id 3000 item holding the new id. For ids outside
	/// 2000–2100 with lv 4 or higher, item 2001 spawns nearby.
	/// </summary>
	protected void MergeObject(ItemObject changeObject) {
		ItemData nowItemData = GlobalFileData.GetItemData(m_data.id);
		bool lvup = false;
		m_data = changeObject.ChangeItem(m_data, ref lvup);
		SetItemIcon(m_data.id, m_data.num);
		m_manager.CusorMove(changeObject.m_x, changeObject.m_y);
		if ( m_data.id == 0 && nowItemData != null && lvup ) {
			if ( nowItemData.id < 2000 && AliMain.GetRandom(100) < 10) {
				ItemObject obj = m_manager.GetNearNoItemObject(changeObject.m_x, changeObject.m_y);
				if ( obj != null ) {
					obj.SetCreateItem(3000, changeObject.transform.localPosition, changeObject.GetItemId());
				}
			}
			if ( nowItemData.id < 2000 || 2100 < nowItemData.id ) {
				if ( nowItemData.lv >= 4 ) {
					ItemObject obj = m_manager.GetNearNoItemObject(changeObject.m_x, changeObject.m_y);
					if ( obj != null ) {
						obj.SetCreateItem(2001, changeObject.transform.localPosition);
					}
				}
			}
			m_manager.CheckStory12();
		}
	}
	protected ItemObjectManager m_manager;
	/// <summary>
	/// MOVE_END is held after a scripted move finishes; Update never leaves it, so IsPhaseWait
	/// stays false until MergeStart assigns SELECT_OFF.
	/// </summary>
	private enum PHASE {
		WAIT, START_MOVE, SELECT_ON, SELECT_OFF, MOVE, MOVE_END
	};
	/// <summary>
	/// True while the press still counts as a tap; cleared once the drag threshold is passed.
	/// </summary>
	private bool m_click;
	/// <summary>
	/// Ignored for empty cells and unless the cell is idle. Pointer ids of -1 or more cover the
	/// left mouse button and touches. A mouse pointer is changed to id -1 for AliTouch queries. The
	/// cell is moved to the last sibling so it draws above its neighbours while dragged.
	/// </summary>
	public void OnPointerDown(PointerEventData data) {
		if ( m_data.id <= 0 ) {
			return;
		}
		if ( m_phase == PHASE.WAIT && data.pointerId >= -1 ) {
			m_touchId = data.pointerId;
			if ( AliTouch.IsMouse(m_touchId) ) {
				m_touchId = -1;
			}
			m_touchPos = AliTouch.ChangeScreenPos(AliTouch.GetTouchPos(m_touchId));
			Debug.Log(m_touchId);
			Debug.Log(m_touchPos);
			m_phase = PHASE.SELECT_ON;
			m_click = true;
			m_nowSelect = m_manager.IsCusorDraw(m_x,m_y);
			transform.SetAsLastSibling();
			m_manager.CusorMove(m_x, m_y);
			m_manager.CursorDraw(false);
		}
	}

	/// <summary>
	/// Multiplier for the 5000 units-per-second glide; it is reset to 1 whenever a glide ends.
	/// </summary>
	public float m_moveSpeed = 1;
	private int m_touchId;
	private Vector2 m_touchPos;
	private Vector2 m_lastPos;
	private PHASE m_phase = PHASE.WAIT;
	private bool m_nowSelect;

	/// <summary>
	/// Only moves the cursor, and only for empty cells; filled cells handle input in OnPointerDown.
	/// </summary>
	virtual public void OnPointerClick() {
		if ( m_data.id <= 0 ) {
			m_manager.CusorMove(m_x, m_y);
		}
	}

	/// <summary>
	/// Places data in this cell and returns what the caller should hold. Equal non-zero ids with a
	/// next id upgrade this cell with num 0, set lvUp and return an empty item. Equal ids with next
	/// 0, and all differing ids, simply swap. For example, two id 5 items with next 6 leave this
	/// cell at 6 and the caller empty.
	/// </summary>
	virtual public ItemOneData ChangeItem(ItemOneData data, ref bool lvUp) {
		ItemOneData ret = ItemOneData.Zero();
		lvUp = false;
		if ( m_data.id == data.id && data.id != 0 ) {
			ItemData nextData = GlobalFileData.GetItemData(data.id);
			if ( nextData.next == 0 ) {
				ret.id = m_data.id;
				ret.num = m_data.num;
				m_data = data;
			}
			else {
				m_data.id = nextData.next;
				m_data.num = 0;
				SetItemIcon(m_data.id, m_data.num);
				lvUp = true;
				StaticSE.SEPlay(GLOBAL_SE_DEFINE.GLOBAL_SE_MERGE_NO);
				GameInput.SetVibration(0, 0, 0);
			}
		}
		else {
			ret = m_data;
			m_data = data;
			SetItemIcon(m_data.id, m_data.num);
		}
		return ret;
	}
	public Animator m_mergeOkAnim;
	/// <summary>
	/// Fires the Start trigger; the manager calls this on cells that could merge.
	/// </summary>
	public void StartMergeOkAnim() {
		m_mergeOkAnim.SetTrigger("Start");
	}
	private Vector3 m_movePos;
	/// <summary>
	/// Starts only from WAIT and returns false otherwise. The speed is the planar distance divided
	/// by 700, so every trip takes about 0.14 s regardless of length.
	/// </summary>
	public bool MoveStart(Vector3 pos) {
		if ( m_phase == PHASE.WAIT ) {
			m_movePos = pos;
			Vector3 sa = m_movePos - m_moveObject.position;
			float length = (sa.x * sa.x + sa.y * sa.y);
			length = Mathf.Sqrt(length);
			length /= 700;
			m_moveSpeed = length;
			m_phase = PHASE.MOVE;
			return true;
		}
		return false;
	}
	public bool IsMoveEnd() {
		return m_phase != PHASE.MOVE;
	}

	/// <summary>
	/// Called by the manager after this cell's move ends: it merges into baseObject, optionally
	/// puts the cursor back here, shows the cursor again and glides the child home.
	/// </summary>
	public void MergeStart(ItemObject baseObject, bool cursorMy) {
		MergeObject(baseObject);
		if ( cursorMy ) {
			m_manager.CusorMove(m_x, m_y);
		}
		m_manager.CursorDraw(true);
		m_phase = PHASE.SELECT_OFF;
		if ( m_phase != PHASE.SELECT_OFF ) {
			m_moveSpeed = 1;
		}
	}

}
