/*
 * Shows a library page for one item: its kind label, level and icon, plus a row of icons for every
 * item of the same kind, each placed by level. StartDraw requests all the images from
 * ImageLoadManager, and Update fills each Image once its sprite is returned. m_select tracks which
 * of the appearance and back buttons has focus. Pressing the unfocused button only moves focus,
 * while pressing the focused one plays its animation behind m_touchMask. When the appearance
 * button opens the item-box library, m_phase 1 passes KeyInput to that window until it closes.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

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
		if (this.m_itemData.lv > 0)
		{
			this.m_lvNum.SetNumber(this.m_itemData.lv);
			this.m_lvNum.gameObject.SetActive(true);
		}
		else
		{
			this.m_lvNum.gameObject.SetActive(false);
		}
		this.m_itemImg.gameObject.SetActive(false);
		this.m_manager.LoadStart(this.m_id);
		this.m_duplicateItemImage.gameObject.SetActive(false);
		if (this.m_id == 3000)
		{
			this.m_manager.LoadStart(this.m_num);
		}
		// Slots are cleared so that ids left over from the previous item do not show.
		for (int i = 0; i < this.m_itemId.Length; i++)
		{
			this.m_itemId[i] = 0;
		}
		// Kind 100 hides the row and labels the button with one string. Kind 220 shows neither the
		// row nor the button. Kinds below 100 show both, with another label, and the remaining
		// kinds show only the row.
		if (this.m_itemData.kind == 100)
		{
			this.m_itemParent.gameObject.SetActive(false);
			this.m_appearanceBtn.gameObject.SetActive(true);
			this.m_btnText.text = GlobalData.GetStringData("ST_APPEARANCE_POS");
		}
		else
		{
			if (this.m_itemData.kind == 220)
			{
				this.m_itemParent.gameObject.SetActive(false);
				this.m_appearanceBtn.gameObject.SetActive(false);
			}
			else
			{
				this.m_itemParent.gameObject.SetActive(true);
				if (this.m_itemData.kind < 100)
				{
					this.m_appearanceBtn.gameObject.SetActive(true);
					this.m_btnText.text = GlobalData.GetStringData("ST_APPEARANCE_BOX");
				}
				else
				{
					this.m_appearanceBtn.gameObject.SetActive(false);
				}
				ItemData[] itemDatas = GlobalFileData.GetItemDatas();
				// Each item of this kind goes into slot lv minus 1, so lv 3 fills slot 2. Levels
				// must fall between 1 and 16 to index m_itemId, and a later item with the same
				// level overwrites an earlier one.
				for (int j = 0; j < itemDatas.Length; j++)
				{
					if (itemDatas[j].kind == this.m_itemData.kind)
					{
						this.m_itemId[itemDatas[j].lv - 1] = itemDatas[j].id;
					}
				}
				for (int k = 0; k < this.m_itemId.Length; k++)
				{
					if (this.m_itemId[k] > 0)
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
		// Focus starts on the appearance button when it is visible and on back otherwise.
		if (this.m_appearanceBtn.gameObject.activeSelf)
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

	private void Update()
	{
		if (this.m_id > 0)
		{
			if (!this.m_itemImg.gameObject.activeSelf)
			{
				Sprite sprite = this.m_manager.GetSprite(this.m_id);
				if (sprite != null)
				{
					this.m_itemImg.sprite = sprite;
					this.m_itemImg.gameObject.SetActive(true);
				}
			}
			if (this.m_id == 3000 && !this.m_duplicateItemImage.gameObject.activeSelf)
			{
				Sprite duplicateSprite = this.m_manager.GetSprite(this.m_num);
				if (duplicateSprite != null)
				{
					this.m_duplicateItemImage.sprite = duplicateSprite;
					this.m_duplicateItemImage.gameObject.SetActive(true);
				}
			}
		}
		for (int i = 0; i < this.m_itemId.Length; i++)
		{
			if (this.m_itemId[i] > 0)
			{
				Image lvImage = this.m_itemParent.GetChild(i).GetChild(1).GetComponent<Image>();
				if (!lvImage.gameObject.activeSelf)
				{
					Sprite lvSprite = this.m_manager.GetSprite(this.m_itemId[i]);
					if (lvSprite != null)
					{
						lvImage.sprite = lvSprite;
						lvImage.gameObject.SetActive(true);
					}
				}
			}
		}
		// Phase 1 also ends here when the box library closes on its own, with no key input.
		if (this.m_phase == 1 && !this.m_itemBoxLibraryWindow.IsActive())
		{
			this.m_phase = 0;
		}
	}

	public void OnAppearanceBtn()
	{
		if (this.m_select == 0)
		{
			StaticSE.KetteiSePlay();
			this.m_touchMask.SetActive(true);
			this.m_appearanceBtn.StartOnAnim(this.OnAppearanceEnd);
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
		if (this.m_select == 1)
		{
			StaticSE.CancelSePlay();
			this.m_touchMask.SetActive(true);
			this.m_backBtn.StartOnAnim(this.OnEnd);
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
		// Only kinds below 100 open the box list and enter phase 1. Kind 100 just clears the mask.
		if (this.m_itemData.kind != 100)
		{
			if (this.m_itemData.kind < 100)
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

	public void KeyInput()
	{
		if (this.IsActive())
		{
			if (this.m_phase == 1)
			{
				this.m_itemBoxLibraryWindow.KeyInput();
				if (!this.m_itemBoxLibraryWindow.IsActive())
				{
					this.m_phase = 0;
				}
			}
			else
			{
				if (GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_A))
				{
					if (this.m_select == 0)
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
					// B moves focus to back first, so OnBackBtn sees m_select 1 and closes the
					// window in one press.
					if (GameInput.IsKeyDown(GameInput.INPUT_KEY_ID.INPUT_KEY_B))
					{
						if (this.m_select == 0)
						{
							this.m_select = 1;
							this.m_appearanceBtn.SetSelect(false);
							this.m_backBtn.SetSelect(true);
						}
						this.OnBackBtn();
					}
					else
					{
						// Left from back only moves focus, and only when the appearance button is
						// visible. OnAppearanceBtn with m_select 1 changes selection without
						// activating.
						if (GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_LEFT))
						{
							if (this.m_select == 1 && this.m_appearanceBtn.gameObject.activeSelf)
							{
								this.OnAppearanceBtn();
							}
						}
						else
						{
							if (GameInput.IsKeyOnDown(GameInput.INPUT_KEY_ID.INPUT_KEY_RIGHT))
							{
								if (this.m_select == 0)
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

	/// <summary>
	/// Sixteen slots indexed by level minus 1, where 0 means empty. m_itemParent needs at least
	/// this many children, since slot k uses child k.
	/// </summary>
	private int[] m_itemId = new int[16];

	private ItemData m_itemData;

	/// <summary>
	/// 0 while this window handles input, 1 while the item-box library window is open.
	/// </summary>
	private int m_phase;
}
