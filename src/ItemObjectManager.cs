/*
 * Manages the board of ItemObject cells plus the storage and trash cells, and passes their
 * requests on to the scene (cursor, money, experience, stamina, scripts, messages). Init must run
 * first to collect the cells, then InitLoad fills them from the GlobalData save arrays, and
 * SaveDataSet writes them back. Each frame, once all cells have been idle for two seconds, Update
 * highlights one group that could merge. Update also completes an automated merge when the moving
 * cell reports IsMoveEnd. The OnPush methods start these moves and raise the touch mask until they
 * finish.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemObjectManager : MonoBehaviour {
	public Transform m_ItemObjectParent;
	public GameMainScene m_scene;
	public StorageItemObject m_storageObject;
	public TrushItemObject m_trushObject;
	public GameObject m_touchMask;
	/// <summary>
	/// Board cells in child order; the array index is not the grid position, which comes from each
	/// cell's m_x and m_y.
	/// </summary>
	private ItemObject[] m_itemObjects;
	private float m_mergeOkTimer;
	private bool m_mergeOkReset;
	/// <summary>
	/// Working copy for the merge-hint scan. Entries are nulled as they are checked, so each pass
	/// resumes where the last one stopped.
	/// </summary>
	private ItemObject[] m_mergeOkItemObjects;

	/// <summary>
	/// Every child of m_ItemObjectParent needs an ItemObject component, or later loops dereference
	/// null.
	/// </summary>
	public void Init() {
		m_itemObjects = new ItemObject[m_ItemObjectParent.childCount];
		m_mergeOkItemObjects = new ItemObject[m_ItemObjectParent.childCount];
		for ( var i = 0; i < m_itemObjects.Length; i++ ) {
			m_mergeOkItemObjects[i] = m_itemObjects[i] = m_ItemObjectParent.GetChild(i).GetComponent<ItemObject>();
		}
	}
	public void InitLoad() {
		int[] itemId = GlobalData.GetItemId();
		int[] itemNum = GlobalData.GetItemNum();
		for ( var i = 0; i < m_itemObjects.Length; i++ ) {
			// Save slots are row-major with 8 columns: cell (3, 2) reads slot 3 + 2 * 8 = 19.
			int no = m_itemObjects[i].m_x + m_itemObjects[i].m_y * 8;
			m_itemObjects[i].SetFirstStart(itemId[no], itemNum[no], this);
		}
		int[] storageItemId = GlobalData.GetStorageItemId();
		int[] storageItemNum = GlobalData.GetStorageItemNum();
		// Ids of 0 or below mark empty slots and are skipped, so the lists stay compact.
		for ( int i = 0; i < storageItemId.Length; i++ ) {
			if ( storageItemId[i] > 0 ) {
				m_storageItem.Add(new ItemObject.ItemOneData(storageItemId[i], storageItemNum[i]));
			}
		}
		int[] synthesisItemId = GlobalData.GetSynthesisItemId();
		for ( int i = 0; i < synthesisItemId.Length; ++i ) {
			if ( synthesisItemId[i] > 0 ) {
				m_synthesisItem.Add(synthesisItemId[i]);
			}
		}
		m_storageObject.SetFirstStart(this);
		m_trushObject.SetFirstStart(this);
	}
	/// <summary>
	/// Writes cell contents into the GlobalData arrays using the same slot mapping as InitLoad, and
	/// zeroes any storage or synthesis slot past the end of its list.
	/// </summary>
	public void SaveDataSet() {
		int[] itemId = GlobalData.GetItemId();
		int[] itemNum = GlobalData.GetItemNum();
		for ( var i = 0; i < m_itemObjects.Length; i++ ) {
			int no = m_itemObjects[i].m_x + m_itemObjects[i].m_y * 8;
			itemId[no] = m_itemObjects[i].GetItemId();
			itemNum[no] = m_itemObjects[i].GetItemNum();
		}
		int[] storageItemId = GlobalData.GetStorageItemId();
		int[] storageItemNum = GlobalData.GetStorageItemNum();
		for ( int i = 0; i < storageItemId.Length; i++ ) {
			if ( i < m_storageItem.Count ) {
				storageItemId[i] = m_storageItem[i].id;
				storageItemNum[i] = m_storageItem[i].num;
			}
			else {
				storageItemId[i] = 0;
				storageItemNum[i] = 0;
			}
		}
		int[] synthesisItemId = GlobalData.GetSynthesisItemId();
		for ( int i = 0; i < synthesisItemId.Length; ++i ) {
			if ( i < m_synthesisItem.Count ) {
				synthesisItemId[i] = m_synthesisItem[i];
			}
			else {
				synthesisItemId[i] = 0;
			}
		}
	}
	/// <summary>
	/// True while any cell is dragging, gliding back, or in or just after a scripted move.
	/// </summary>
	public bool IsItemObjectMove() {
		for ( var i = 0; i < m_itemObjects.Length; i++ ) {
			if ( !m_itemObjects[i].IsPhaseWait() ) {
				return true;
			}
		}
		return false;
	}
	// Update is called once per frame
	private void Update() {
		{ // マージできる物のチェック
			// Any movement resets the timer and forces a rescan; after 2 s of stillness one hint
			// pass runs and the timer starts over.
			bool flag = true;
			if ( IsItemObjectMove() ) {
				flag = false;
				m_mergeOkReset = true;
				m_mergeOkTimer = 0;
			}
			if ( flag ) {
				m_mergeOkTimer += Time.deltaTime;
				if ( m_mergeOkTimer >= 2.0f ) {
					if ( m_mergeOkReset ) {
						for ( var i = 0; i < m_itemObjects.Length; i++ ) {
							m_mergeOkItemObjects[i] = m_itemObjects[i];
						}
						m_mergeOkReset = false;
					}
					// Each loop finds the first remaining non-empty cell and checks whether any
					// later one shares its id. A lone id removes that cell, an id with no next
					// level removes every cell of that id, and a mergeable id animates all its
					// cells and ends the pass. For example, ids [4, 7, 4] animate both 4s, and the
					// next pass drops the lone 7 and then sets the reset flag.
					while ( m_mergeOkReset == false ) {
						int id = -1;
						int numId = 0;
						int cnt = 0;
						for ( var i = 0; i < m_itemObjects.Length; i++ ) {
							if ( m_mergeOkItemObjects[i] != null ) {
								int cId =  m_mergeOkItemObjects[i].GetItemId();
								if ( cId <= 0 ) {
									m_mergeOkItemObjects[i] = null;
								}
								else if ( id < 0 ) {
									id = i;
									numId = cId;
									++cnt;
								}
								else if ( numId == cId ) {
									++cnt;
									break;
								}
							}
						}
						if ( id < 0 ) {
							m_mergeOkReset = true;
						}
						else if ( cnt <= 1 ) {
							m_mergeOkItemObjects[id] = null;
						}
						else if ( GlobalFileData.GetItemData(numId).next == 0 ) {
							for ( var i = 0; i < m_itemObjects.Length; i++ ) {
								if ( m_mergeOkItemObjects[i] != null ) {
									if ( m_mergeOkItemObjects[i].GetItemId() == numId ) {
										m_mergeOkItemObjects[i] = null;
									}
								}
							}
						}
						else {
							for ( var i = 0; i < m_itemObjects.Length; i++ ) {
								if ( m_mergeOkItemObjects[i] != null ) {
									if ( m_mergeOkItemObjects[i].GetItemId() == numId ) {
										m_mergeOkItemObjects[i].StartMergeOkAnim();
										m_mergeOkItemObjects[i] = null;
									}
								}
							}
							break;
						}
					}
					m_mergeOkTimer = 0;
				}
			}
		}
		// Completes an OnPush request: once the moving cell has finished, it merges into the
		// target and input is unblocked.
		if ( m_baseMergeObject != null && m_matMergeObject.IsMoveEnd() ) {
			m_matMergeObject.MergeStart(m_baseMergeObject, m_matCursor);
			m_baseMergeObject = null;
			m_matMergeObject = null;
			m_touchMask.SetActive(false);
		}
	}
	/// <summary>
	/// Cells call IconLoadStart when GetIconSprite returns null and then poll again each frame.
	/// </summary>
	private ImageLoadManager m_imageLoadManager = new ImageLoadManager();
	public void IconLoadStart(int id) {
		m_imageLoadManager.LoadStart(id);
	}
	public Sprite GetIconSprite(int id) {
		return m_imageLoadManager.GetSprite(id);
	}
	public void AlchemyIconLoadStart(int id) {
		m_imageLoadManager.AlchemyItemLoadStart(id);
	}
	public Sprite GetAlchemyIconSprite(int id) {
		return m_imageLoadManager.GetAlchemyItemSprite(id);
	}
	public ImageLoadManager GetManager() {
		return m_imageLoadManager;
	}
	/// <summary>
	/// Maps a position to 80-unit grid cells, with column 0 centred at x = -280 and row 0 at y =
	/// 280, rows counting downward. For example, (40, 200) gives column 4, row 1. Board cells are
	/// checked first, then the storage and trash cells by their own coordinates.
	/// </summary>
	public ItemObject GetItemObjectFromLocalPos(Vector2 pos) {
		float x = ((pos.x + 280) / 80.0f);
		float y = ((280 - pos.y) / 80.0f);
		x = Mathf.Round(x);
		y = Mathf.Round(y);
		for ( int i = 0; i < m_itemObjects.Length; i++ ) {
			if ( m_itemObjects[i].m_x == x && m_itemObjects[i].m_y == y ) {
				return m_itemObjects[i];
			}
		}
		if ( m_storageObject.m_x == x && m_storageObject.m_y == y ) {
			return m_storageObject;
		}
		if ( m_trushObject.m_x == x && m_trushObject.m_y == y ) {
			return m_trushObject;
		}
		return null;
	}
	public ItemObject GetItemObjectFromWorldPos(Vector2 pos) {
		return m_scene.GetItemObjectFromWorldPos(pos);
	}
	public void CursorDraw(bool on) {
		m_scene.ItemCusorDraw(on);
	}
	/// <summary>
	/// Every cursor move also triggers the scene's quest-clear check.
	/// </summary>
	public void CusorMove(int x, int y) {
		m_scene.SetItemCusorPos(x,y);
		m_scene.SetQuestClearCheck();
	}
	public bool IsCusorDraw(int x, int y) {
		if ( m_scene.IsItemCusorDraw() ) {
			Vector2Int pos = m_scene.GetIteCusorPos();
			if ( pos.x == x && pos.y == y ) {
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Returns the nearest cell whose id is exactly 0, by squared grid distance. Ties keep the
	/// earlier array entry, and null means the board has no empty cell.
	/// </summary>
	public ItemObject GetNearNoItemObject(int x, int y) {
		float length = 99999;
		ItemObject ret = null;
		for ( int i = 0; i < m_itemObjects.Length; i++ ) {
			if ( m_itemObjects[i].GetItemId() == 0 ) {
				float cl = m_itemObjects[i].m_x - x;
				float cl2 = m_itemObjects[i].m_y - y;
				float sl = cl * cl + cl2 * cl2;
				if ( length > sl ) {
					length = sl;
					ret = m_itemObjects[i];
				}
			}
		}
		return ret;
	}
	public ItemObject GetItemObject(int x, int y) {
		for ( int i = 0; i < m_itemObjects.Length; i++ ) {
			if ( m_itemObjects[i].m_x == x && m_itemObjects[i].m_y == y ) {
				return m_itemObjects[i];
			}
		}
		if ( m_storageObject.m_x == x && m_storageObject.m_y == y ) {
			return m_storageObject;
		}
		if ( m_trushObject.m_x == x && m_trushObject.m_y == y ) {
			return m_trushObject;
		}
		return null;
	}

	/// <summary>
	/// Counts board cells only, not storage.
	/// </summary>
	public int GetItemIdCount(int id) {
		int ret = 0;
		for ( int i = 0; i < m_itemObjects.Length; i++ ) {
			if ( m_itemObjects[i].GetItemId() == id ) {
				++ret;
			}
		}
		return ret;
	}

	private List<ItemObject.ItemOneData> m_storageItem = new List<ItemObject.ItemOneData>();
	private List<int> m_synthesisItem = new List<int>();
	/// <summary>
	/// Returns false without adding when storage already holds GetStorageMax entries.
	/// </summary>
	public bool SetStorageItem(ItemObject.ItemOneData data) {
		if ( m_storageItem.Count >= GlobalData.GetStorageMax() ) {
			return false;
		}
		m_storageItem.Add(data);
		return true;
	}

	public void ClickStorageItemObject() {
		TrushClear();
		m_scene.StartStorageWindow(m_storageItem);
	}
	public void TrushClear() {
		m_trushObject.TrushClear();
	}

	public void AddExp(int exp) {
		m_scene.AddExp(exp);
	}
	public void AddMoney(int money) {
		m_scene.AddMoney(money);
	}
	public void UseStamina(int stamina) {
		m_scene.UseStamina(stamina);
	}
	public void LvUp() {
		m_scene.LvUp();
	}
	/// <summary>
	/// Plays script 11 once, the first time a spawned item leaves at least two cells with its id.
	/// </summary>
	public void CheckStory11(int itemId) {
		if ( GlobalData.IsFlag(GlobalData.FLAG_ID.SCRIPT10_FLAG) == false ) {
			if ( GetItemIdCount(itemId) >= 2 ) {
				GlobalData.SetFlag(GlobalData.FLAG_ID.SCRIPT10_FLAG);
				m_scene.StartScript(11);
			}
		}
	}
	public void CheckStory12() {
		if ( GlobalData.IsFlag(GlobalData.FLAG_ID.SCRIPT11_FLAG) == false ) {
			GlobalData.SetFlag(GlobalData.FLAG_ID.SCRIPT11_FLAG);
			m_scene.StartScript(12);
		}
	}
	/// <summary>
	/// Sends the first other cell with the same id toward baseObject, and Update merges the two
	/// when it arrives. If no partner exists, nothing happens. If the partner is busy, MoveStart
	/// declines and Update merges as soon as IsMoveEnd reports true.
	/// </summary>
	public void OnPushMerge(ItemObject baseObject) {
		for ( var i = 0; i < m_itemObjects.Length; i++ ) {
			if ( m_itemObjects[i].GetItemId() == baseObject.GetItemId() ) {
				if ( m_itemObjects[i] != baseObject ) {
					TrushClear();
					m_baseMergeObject = baseObject;
					m_matMergeObject = m_itemObjects[i];
					m_matCursor = false;
					m_matMergeObject.MoveStart(baseObject.transform.position);
					m_touchMask.SetActive(true);
					return;
				}
			}
		}
	}

	/// <summary>
	/// m_matCursor true returns the cursor to the pressed cell after it merges into the trash cell.
	/// </summary>
	public void OnPushTrush(ItemObject baseObject) {
		TrushClear();
		m_baseMergeObject = m_trushObject;
		m_matMergeObject = baseObject;
		m_matCursor = true;
		m_matMergeObject.MoveStart(m_trushObject.transform.position);
		m_touchMask.SetActive(true);
	}

	public void OnPushStorage(ItemObject baseObject) {
		TrushClear();
		m_baseMergeObject = m_storageObject;
		m_matMergeObject = baseObject;
		m_matCursor = true;
		m_matMergeObject.MoveStart(m_storageObject.transform.position);
		m_touchMask.SetActive(true);
	}

	public void OnPushAlchemy(ItemObject baseObject, ItemObject alchemyObject) {
		TrushClear();
		m_baseMergeObject = alchemyObject;
		m_matMergeObject = baseObject;
		m_matCursor = true;
		m_matMergeObject.MoveStart(m_baseMergeObject.transform.position);
		m_touchMask.SetActive(true);
	}

	/// <summary>
	/// Pending automated merge: the mover merges into the base when its move ends, and a null base
	/// means nothing is pending.
	/// </summary>
	private ItemObject m_baseMergeObject;
	private ItemObject m_matMergeObject;
	private bool m_matCursor;

	/// <summary>
	/// True if the board or storage holds itemId. With upOk, any id from itemId to itemId + 19
	/// whose kind matches itemKind also counts; itemId 100 accepts 100 through 119.
	/// </summary>
	public bool IsItemCheck(int itemId, int itemKind, bool upOk) {
		for ( var i = 0; i < m_itemObjects.Length; i++ ) {
			int id = m_itemObjects[i].GetItemId();
			if ( itemId == id ) {
				return true;
			}
			if ( upOk && itemId <= id && id < itemId + 20 ) {
				if ( GlobalFileData.GetItemData(id).kind == itemKind ) {
					return true;
				}
			}
		}
		for ( int i = 0; i < m_storageItem.Count; ++i ) {
			int id = m_storageItem[i].id;
			if ( itemId == id ) {
				return true;
			}
			if ( upOk && itemId <= id && id < itemId + 20 ) {
				if ( GlobalFileData.GetItemData(id).kind == itemKind ) {
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Synthesis storage is capped at 6 here; AddAlchemyItem itself does not enforce the limit.
	/// </summary>
	public bool IsAlchemyOk() {
		return m_synthesisItem.Count < 6;
	}
	public void AddAlchemyItem(int id) {
		m_synthesisItem.Add(id);
	}
	public void StartOneTimeText(string str) {
		m_scene.StartOneTimeText(str);
	}

	public List<int> GetAlchemyStorage() {
		return m_synthesisItem;
	}
	/// <summary>
	/// Pays the item's sell value and removes the entry; no must be a valid list index.
	/// </summary>
	public void SellAlchemyStorageItem(int no) {
		AlchemyItemData itemData = GlobalFileData.GetAlchemyItemData(m_synthesisItem[no]);
		AddMoney(itemData.sell);
		m_synthesisItem.RemoveAt(no);
	}

	/// <summary>
	/// Finds the first matching id and, when del is true, removes only that one entry.
	/// </summary>
	public bool IsAlcheymStorage(int id, bool del = false) {
		for ( int i = 0; i < m_synthesisItem.Count; i++ ) {
			if ( m_synthesisItem[i] == id ) {
				if ( del ) {
					m_synthesisItem.RemoveAt(i);
				}
				return true;
			}
		}
		return false;
	}
	public void SetTouchMask(bool active) {
		m_touchMask.SetActive(active);
	}
}
