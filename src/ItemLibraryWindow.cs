using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Library window for one item kind. m_itemId holds one id per level, index lv-1, and child k of
/// m_itemParent shows level k+1.
/// </summary>
public class ItemLibraryWindow : MonoBehaviour
{
	public void StartDraw(int id, int num, ImageLoadManager manager)
	{
		base.gameObject.SetActive(true);
		this.m_manager = manager;
		this.m_id = id;
		this.m_num = num;
		this.m_itemData = GlobalFileData.GetItemData(this.m_id);
		this.m_kindText.text = GlobalData.GetStringData("ST_ITEMKIND" + AliMain.AliNumberString(this.m_itemData.kind, 4, 10));
		bool flag = this.m_itemData.lv > 0;
		if (flag)
		{
			this.m_lvNum.SetNumber(this.m_itemData.lv);
			this.m_lvNum.gameObject.SetActive(true);
		}
		else
		{
			this.m_lvNum.gameObject.SetActive(false);
		}
		this.m_itemImg.gameObject.SetActive(false);
		// Each LoadStart is matched by polling GetSprite in Update.
		this.m_manager.LoadStart(this.m_id);
		this.m_duplicateItemImage.gameObject.SetActive(false);
		bool flag2 = this.m_id == 3000;
		if (flag2)
		{
			this.m_manager.LoadStart(this.m_num);
		}
		// Slots are cleared so levels from a previously shown kind do not remain.
		for (int i = 0; i < this.m_itemId.Length; i++)
		{
			this.m_itemId[i] = 0;
		}
		// Kind 100 shows only the appearance-position button, with no level list. Kind 220 shows
		// neither. Kinds below 100 list levels and can open the box library.
		bool flag3 = this.m_itemData.kind == 100;
		if (flag3)
		{
			this.m_itemParent.gameObject.SetActive(false);
			this.m_appearanceBtn.gameObject.SetActive(true);
			this.m_btnText.text = GlobalData.GetStringData("ST_APPEARANCE_POS");
		}
		else
		{
			bool flag4 = this.m_itemData.kind == 220;
			if (flag4)
			{
				this.m_itemParent.gameObject.SetActive(false);
				this.m_appearanceBtn.gameObject.SetActive(false);
			}
			else
			{
				this.m_itemParent.gameObject.SetActive(true);
				bool flag5 = this.m_itemData.kind < 100;
				if (flag5)
				{
					this.m_appearanceBtn.gameObject.SetActive(true);
					this.m_btnText.text = GlobalData.GetStringData("ST_APPEARANCE_BOX");
				}
				else
				{
					this.m_appearanceBtn.gameObject.SetActive(false);
				}
				ItemData[] itemDatas = GlobalFileData.GetItemDatas();
				for (int j = 0; j < itemDatas.Length; j++)
				{
					bool flag6 = itemDatas[j].kind == this.m_itemData.kind;
					if (flag6)
					{
						// Assumes lv is in 1..16 for every item of this kind; otherwise the index
						// falls outside the 16 slots. Duplicate levels keep the last id found.
						this.m_itemId[itemDatas[j].lv - 1] = itemDatas[j].id;
					}
				}
				for (int k = 0; k < this.m_itemId.Length; k++)
				{
					bool flag7 = this.m_itemId[k] > 0;
					if (flag7)
					{
						this.m_itemParent.GetChild(k).gameObject.SetActive(true);
						this.m_itemParent.GetChild(k).GetChild(1).GetComponent<Image>().gameObject.SetActive(false);
						this.m_manager.LoadStart(this.m_itemId[k]);
					}
					else
					{
						this.m_itemParent.GetChild(k).gameObject.SetActive(false);
					}
				}
			}
		}
		// The default selection is the appearance button when it is visible, otherwise back.
		// m_select is 0 for appearance and 1 for back.
		bool activeSelf = this.m_appearanceBtn.gameObject.activeSelf;
		if (activeSelf)
		{
			this.m_select = 0;
			this.m_appearanceBtn.SetSelect(true);
			this.m_backBtn.SetSelect(false);
		}
		else
		{
			this.m_select = 1;
			this.m_appearanceBtn.SetSelect(false);
			this.m_backBtn.SetSelect(true);
		}
	}

	public bool IsActive()
	{
		return base.gameObject.activeSelf;
	}

	/// <summary>
	/// Polls sprites from the asynchronous loader. An image is filled once and then skipped,
	/// because activeSelf marks it as done.
	/// </summary>
	private void Update()
	{
		bool flag = this.m_id > 0;
		if (flag)
		{
			bool flag2 = !this.m_itemImg.gameObject.activeSelf;
			if (flag2)
			{
				Sprite sprite = this.m_manager.GetSprite(this.m_id);
				bool flag3 = sprite != null;
				if (flag3)
				{
					this.m_itemImg.sprite = sprite;
					this.m_itemImg.gameObject.SetActive(true);
				}
			}
			bool flag4 = this.m_id == 3000 && !this.m_duplicateItemImage.gameObject.activeSelf;
			if (flag4)
			{
				Sprite sprite2 = this.m_manager.GetSprite(this.m_num);
				bool flag5 = sprite2 != null;
				if (flag5)
				{
					this.m_duplicateItemImage.sprite = sprite2;
					this.m_duplicateItemImage.gameObject.SetActive(true);
				}
			}
		}
		for (int i = 0; i < this.m_itemId.Length; i++)
		{
			bool flag6 = this.m_itemId[i] > 0;
			if (flag6)
			{
				Image component = this.m_itemParent.GetChild(i).GetChild(1).GetComponent<Image>();
				bool flag7 = !component.gameObject.activeSelf;
				if (flag7)
				{
					Sprite sprite3 = this.m_manager.GetSprite(this.m_itemId[i]);
					bool flag8 = sprite3 != null;
					if (flag8)
					{
						component.sprite = sprite3;
						component.gameObject.SetActive(true);
					}
				}
			}
		}
		// Returns to this window's input once the box library has closed by itself.
		bool flag9 = this.m_phase == 1 && !this.m_itemBoxLibraryWindow.IsActive();
		if (flag9)
		{
			this.m_phase = 0;
		}
	}

	public void OnAppearanceBtn()
	{
		// The first press only moves the selection. A press on the already selected button
		// activates it.
		bool flag = this.m_select == 0;
		if (flag)
		{
			StaticSE.KetteiSePlay();
			this.m_touchMask.SetActive(true);
			this.m_appearanceBtn.StartOnAnim(new ButtonSelecAnim.OnAnimEndFunc(this.OnAppearanceEnd));
		}
		else
		{
			StaticSE.CursorSePlay();
			this.m_select = 0;
			this.m_appearanceBtn.SetSelect(true);
			this.m_backBtn.SetSelect(false);
		}
	}

	public void OnBackBtn()
	{
		bool flag = this.m_select == 1;
		if (flag)
		{
			StaticSE.CancelSePlay();
			this.m_touchMask.SetActive(true);
			this.m_backBtn.StartOnAnim(new ButtonSelecAnim.OnAnimEndFunc(this.OnEnd));
		}
		else
		{
			StaticSE.CursorSePlay();
			this.m_select = 1;
			this.m_appearanceBtn.SetSelect(false);
			this.m_backBtn.SetSelect(true);
		}
	}

	public void OnAppearanceEnd()
	{
		this.m_touchMask.SetActive(false);
		// Kind 100 ends here without opening anything further.
		bool flag = this.m_itemData.kind == 100;
		if (!flag)
		{
			bool flag2 = this.m_itemData.kind < 100;
			if (flag2)
			{
				this.m_itemBoxLibraryWindow.StartItemBoxListDrawFromItemKind(this.m_itemData.kind);
				this.m_phase = 1;
			}
		}
	}

	public void OnEnd()
	{
		this.m_touchMask.SetActive(false);
		base.gameObject.SetActive(false);
	}

	/// <summary>
	/// Phase 1 forwards input to the box library. B forces selection onto back before pressing it,
	/// so it always closes in one press. Left and right switch between the buttons through their
	/// handlers.
	/// </summary>
	public void KeyInput()
	{
		bool flag = !this.IsActive();
		if (!flag)
		{
			bool flag2 = this.m_phase == 1;
			if (flag2)
			{
				this.m_itemBoxLibraryWindow.KeyInput();
				bool flag3 = !this.m_itemBoxLibraryWindow.IsActive();
				if (flag3)
				{
					this.m_phase = 0;
				}
			}
			else
			{
				bool flag4 = GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_A);
				if (flag4)
				{
					bool flag5 = this.m_select == 0;
					if (flag5)
					{
						this.OnAppearanceBtn();
					}
					else
					{
						this.OnBackBtn();
					}
				}
				else
				{
					bool flag6 = GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_B);
					if (flag6)
					{
						bool flag7 = this.m_select == 0;
						if (flag7)
						{
							this.m_select = 1;
							this.m_appearanceBtn.SetSelect(false);
							this.m_backBtn.SetSelect(true);
						}
						this.OnBackBtn();
					}
					else
					{
						bool flag8 = GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_LEFT);
						if (flag8)
						{
							bool flag9 = this.m_select == 1 && this.m_appearanceBtn.gameObject.activeSelf;
							if (flag9)
							{
								this.OnAppearanceBtn();
							}
						}
						else
						{
							bool flag10 = GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_RIGHT);
							if (flag10)
							{
								bool flag11 = this.m_select == 0;
								if (flag11)
								{
									this.OnBackBtn();
								}
							}
						}
					}
				}
			}
		}
	}

	public Text m_kindText;

	public Text m_btnText;

	public Image m_itemImg;

	public Image m_duplicateItemImage;

	public Transform m_itemParent;

	public ButtonSelecAnim m_appearanceBtn;

	public ButtonSelecAnim m_backBtn;

	public ImageNumber m_lvNum;

	public ItemBoxLibraryWindow m_itemBoxLibraryWindow;

	public GameObject m_touchMask;

	private ImageLoadManager m_manager;

	private int m_id;

	private int m_num;

	private int m_select;

	private int[] m_itemId = new int[16];

	private ItemData m_itemData;

	private int m_phase;
}
