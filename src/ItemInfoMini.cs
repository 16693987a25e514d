/*
 * Shows a compact info panel for one selected item and turns button presses and controller input
 * into actions on that item or on the item manager. SetDraw stores the id, count and item object,
 * then shows one button group and keeps it in m_buttonParent; the choice depends on the item
 * object's type and the id range. The Input methods dispatch by comparing m_buttonParent with each
 * group by reference. Every action goes through ButtonAnim, which saves a callback in m_endFunc,
 * raises the scene's touch mask and plays the button animation; OnPushAnimEnd then clears the mask
 * and runs the saved callback. Icons may not be ready right after IconLoadStart, so Update keeps
 * calling SpriteCheck until a sprite arrives.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemInfoMini : MonoBehaviour
{
	/// <summary>
	/// Writes one localized string into every Text in the matching array, so several copies of the
	/// same label stay in sync. An empty array leaves nothing to update.
	/// </summary>
	public void ChangeText()
	{
		for (int i = 0; i < this.m_changeTextUse.Length; i++)
		{
			this.m_changeTextUse[i].text = GlobalData.GetStringData("ST_USE");
		}
		for (int i = 0; i < this.m_changeTextMerge.Length; i++)
		{
			this.m_changeTextMerge[i].text = GlobalData.GetStringData("ST_MERGE");
		}
		for (int i = 0; i < this.m_changeTextDeleteBox.Length; i++)
		{
			this.m_changeTextDeleteBox[i].text = GlobalData.GetStringData("ST_DELETEBOX");
		}
		for (int i = 0; i < this.m_changeTextCancel.Length; i++)
		{
			this.m_changeTextCancel[i].text = GlobalData.GetStringData("ST_CANCEL");
		}
		for (int i = 0; i < this.m_changeReturnBack.Length; i++)
		{
			this.m_changeReturnBack[i].text = GlobalData.GetStringData("ST_RETURN_BACK");
		}
		for (int i = 0; i < this.m_changeStorage.Length; i++)
		{
			this.m_changeStorage[i].text = GlobalData.GetStringData("ST_STORAGE");
		}
	}

	public bool IsInfoBtnActive()
	{
		return this.m_infoBtn.activeInHierarchy;
	}

	/// <summary>
	/// Child 1 of the normal and exp groups is the merge button. Its NG state is checked before
	/// OnMergeBtn so that the animator speed of a disabled button is left unchanged. When
	/// m_buttonParent is null, no group matches and nothing happens.
	/// </summary>
	public void InputA()
	{
		if (this.m_buttonParent == this.m_normalButtonParent || this.m_buttonParent == this.m_expButtonParent)
		{
			if (!this.m_buttonParent.transform.GetChild(1).GetComponent<ButtonSelecAnim>().IsNg())
			{
				this.OnMergeBtn(1);
			}
		}
		else
		{
			if (this.m_buttonParent == this.m_boxButtonParent)
			{
				this.OnUse(1);
			}
			else
			{
				if (this.m_buttonParent == this.m_returnBackButtonParent)
				{
					this.OnTrushBox(0);
				}
				else
				{
					if (this.m_buttonParent == this.m_storageButtonParent)
					{
						this.OnStorageWindow(0);
					}
				}
			}
		}
	}

	/// <summary>
	/// The price is compared with the current money again, because money can change after SetDraw
	/// set the button's NG state.
	/// </summary>
	public void InputX()
	{
		if (this.m_buttonParent == this.m_normalButtonParent || this.m_buttonParent == this.m_boxButtonParent)
		{
			this.OnStorage(2);
		}
		else
		{
			if (this.m_buttonParent == this.m_duplicateButtonParent && this.m_duplicateMoney <= GlobalData.GetMoney())
			{
				this.OnDuplication(1);
			}
		}
	}

	/// <summary>
	/// Child 0 holds a different action in each group: trush on the normal and box groups, use on
	/// the exp group, and skip on the duplicate group.
	/// </summary>
	public void InputY()
	{
		if (this.m_buttonParent == this.m_normalButtonParent || this.m_buttonParent == this.m_boxButtonParent)
		{
			this.OnTrush(0);
		}
		else
		{
			if (this.m_buttonParent == this.m_expButtonParent)
			{
				this.OnUse(0);
			}
			else
			{
				if (this.m_buttonParent == this.m_duplicateButtonParent)
				{
					this.OnSkip(0);
				}
			}
		}
	}

	/// <summary>
	/// Only the normal group has an alchemy button, at child 3.
	/// </summary>
	public void InputZR()
	{
		if (this.m_buttonParent == this.m_normalButtonParent)
		{
			this.OnAlchemy(3);
		}
	}

	/// <summary>
	/// Branches in order: storage objects, then trush objects, then non-positive ids, then by item
	/// object. A null object shows no buttons, an AlchemyItem gets the return-back group, and other
	/// objects are split by id range: below 1000, below 2000, below 3000, then the rest. Every
	/// branch that shows a group also sets m_buttonParent, so the Input methods and SetButtonNG act
	/// on that group.
	/// </summary>
	public void SetDraw(int id, int num, ItemObject itemObject)
	{
		this.m_itemObject = itemObject;
		this.m_id = id;
		this.m_num = num;
		// The exp display is hidden up front because only the branch for ids 2000 to 2999 may turn
		// it back on.
		this.m_expObject.SetActive(false);
		// Storage objects are checked first, so they get the storage group whatever their id.
		if (itemObject is StorageItemObject)
		{
			this.m_data.SetActive(false);
			this.m_returnBackButtonParent.SetActive(false);
			this.m_storageButtonParent.gameObject.SetActive(true);
			this.m_buttonParent = this.m_storageButtonParent;
		}
		else
		{
			if (itemObject is TrushItemObject)
			{
				this.m_data.SetActive(false);
				this.m_returnBackButtonParent.SetActive(true);
				this.m_storageButtonParent.gameObject.SetActive(false);
				this.m_buttonParent = this.m_returnBackButtonParent;
				// A non-positive id greys out the return-back button at child 0.
				if (id <= 0)
				{
					this.SetButtonNG(0, true);
				}
				else
				{
					this.SetButtonNG(0, false);
				}
			}
			else
			{
				// A non-positive id leaves m_buttonParent null. The Input methods then match no
				// group, and SetButtonNG and ButtonAnim do nothing.
				if (id <= 0)
				{
					this.m_data.SetActive(false);
					this.m_returnBackButtonParent.SetActive(false);
					this.m_storageButtonParent.gameObject.SetActive(false);
					this.m_buttonParent = null;
				}
				else
				{
					this.m_data.SetActive(true);
					this.m_returnBackButtonParent.SetActive(false);
					this.m_storageButtonParent.gameObject.SetActive(false);
					ItemData itemData = GlobalFileData.GetItemData(id);
					// The kind is formatted as a zero-padded 4-digit string key, so kind 5 looks up
					// "ST_ITEMKIND0005".
					this.m_typeText.text = GlobalData.GetStringData("ST_ITEMKIND" + AliMain.AliNumberString(itemData.kind, 4, 10));
					// A sell price of zero or less hides the price display.
					if (itemData.sell <= 0)
					{
						this.m_sellObject.SetActive(false);
					}
					else
					{
						this.m_sellObject.SetActive(true);
						this.m_sellNum.SetNumber(itemData.sell);
					}
					// The image stays hidden until SpriteCheck finds a loaded sprite.
					this.m_itemImage.gameObject.SetActive(false);
					this.m_manager.IconLoadStart(id);
					this.m_duplicateItemImage.gameObject.SetActive(false);
					// For id 3000, num is itself an item id. Its icon is loaded here too, and its
					// data sets the duplicate price further down.
					if (id == 3000)
					{
						this.m_manager.IconLoadStart(num);
					}
					this.SpriteCheck();
					if (itemData.lv > 0)
					{
						this.m_lvNum.SetNumber(itemData.lv);
						this.m_lvNum.gameObject.SetActive(true);
					}
					else
					{
						this.m_lvNum.gameObject.SetActive(false);
					}
					// A null item object gets no button group. The info button appears only for
					// ids below 3000, which OnInfoBtn can open.
					if (itemObject == null)
					{
						this.m_normalButtonParent.SetActive(false);
						this.m_boxButtonParent.SetActive(false);
						this.m_expButtonParent.SetActive(false);
						this.m_duplicateButtonParent.SetActive(false);
						this.m_buttonParent = null;
						this.m_infoBtn.SetActive(this.m_id < 3000);
					}
					else
					{
						if (itemObject is AlchemyItem)
						{
							this.m_normalButtonParent.SetActive(false);
							this.m_boxButtonParent.SetActive(false);
							this.m_expButtonParent.SetActive(false);
							this.m_duplicateButtonParent.SetActive(false);
							this.m_returnBackButtonParent.SetActive(true);
							this.m_buttonParent = this.m_returnBackButtonParent;
							if (id <= 0)
							{
								this.SetButtonNG(0, true);
							}
							else
							{
								this.SetButtonNG(0, false);
							}
							this.m_infoBtn.SetActive(true);
						}
						else
						{
							if (id < 1000)
							{
								this.m_normalButtonParent.SetActive(true);
								this.m_boxButtonParent.SetActive(false);
								this.m_expButtonParent.SetActive(false);
								this.m_duplicateButtonParent.SetActive(false);
								this.m_buttonParent = this.m_normalButtonParent;
								// Merge at child 1 is enabled only when the item has a nonzero
								// next and the manager counts at least two of this id. For
								// example, holding a single copy keeps it NG.
								if (itemData.next != 0 && this.m_manager.GetItemIdCount(id) >= 2)
								{
									this.SetButtonNG(1, false);
								}
								else
								{
									this.SetButtonNG(1, true);
								}
								this.m_infoBtn.SetActive(true);
							}
							else
							{
								if (id < 2000)
								{
									this.m_normalButtonParent.SetActive(false);
									this.m_boxButtonParent.SetActive(true);
									this.m_expButtonParent.SetActive(false);
									this.m_duplicateButtonParent.SetActive(false);
									this.m_buttonParent = this.m_boxButtonParent;
									this.m_infoBtn.SetActive(true);
								}
								else
								{
									if (id < 3000)
									{
										this.m_normalButtonParent.SetActive(false);
										this.m_boxButtonParent.SetActive(false);
										this.m_expButtonParent.SetActive(true);
										this.m_duplicateButtonParent.SetActive(false);
										this.m_buttonParent = this.m_expButtonParent;
										// A positive use cost replaces the sell price in the same
										// display. The exp gain is shown only when there is no
										// money cost.
										int useMoney = this.m_itemObject.GetUseMoney(id);
										if (useMoney > 0)
										{
											this.m_sellObject.SetActive(true);
											this.m_sellNum.SetNumber(useMoney);
										}
										else
										{
											int useExp = this.m_itemObject.GetUseExp(id);
											if (useExp > 0)
											{
												this.m_expObject.SetActive(true);
												this.m_expNum.SetNumber(useExp);
											}
										}
										if (itemData.next != 0 && this.m_manager.GetItemIdCount(id) >= 2)
										{
											this.SetButtonNG(1, false);
										}
										else
										{
											this.SetButtonNG(1, true);
										}
										this.m_infoBtn.SetActive(true);
									}
									else
									{
										// The duplicate group uses the data of item num. The price
										// is ten times that item's sell value, so sell 50 gives
										// 500. Button 1 is NG while money is below that price.
										this.m_normalButtonParent.SetActive(false);
										this.m_boxButtonParent.SetActive(false);
										this.m_expButtonParent.SetActive(false);
										this.m_duplicateButtonParent.SetActive(true);
										this.m_buttonParent = this.m_duplicateButtonParent;
										itemData = GlobalFileData.GetItemData(num);
										this.m_duplicateMoney = itemData.sell * 10;
										this.m_duplicateNum.SetNumber(this.m_duplicateMoney);
										if (this.m_duplicateMoney <= GlobalData.GetMoney())
										{
											this.SetButtonNG(1, false);
										}
										else
										{
											this.SetButtonNG(1, true);
										}
										this.m_infoBtn.SetActive(false);
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Assigns each sprite whenever the manager returns one. It runs once from SetDraw and then
	/// every frame from Update, so icons that finish loading later still appear.
	/// </summary>
	private void SpriteCheck()
	{
		Sprite iconSprite = this.m_manager.GetIconSprite(this.m_id);
		if (iconSprite != null)
		{
			this.m_itemImage.sprite = iconSprite;
			this.m_itemImage.gameObject.SetActive(true);
		}
		if (this.m_id == 3000)
		{
			iconSprite = this.m_manager.GetIconSprite(this.m_num);
			if (iconSprite != null)
			{
				this.m_duplicateItemImage.sprite = iconSprite;
				this.m_duplicateItemImage.gameObject.SetActive(true);
			}
		}
	}

	private void Update()
	{
		if (this.m_id > 0)
		{
			this.SpriteCheck();
		}
	}

	/// <summary>
	/// Does nothing when no group is active.
	/// </summary>
	public void SetButtonNG(int no, bool ng)
	{
		if (this.m_buttonParent != null)
		{
			this.m_buttonParent.transform.GetChild(no).GetComponent<ButtonSelecAnim>().SetNG(ng);
		}
	}

	/// <summary>
	/// Sets the merge button's animator speed to 2 before the press animation plays.
	/// </summary>
	public void OnMergeBtn(int no)
	{
		this.m_buttonParent.transform.GetChild(no).GetComponent<ButtonSelecAnim>().m_anim.speed = 2f;
		this.ButtonAnim(no, this.OnMergeBtnEnd);
	}

	public void OnMergeBtnEnd()
	{
		this.m_manager.OnPushMerge(this.m_itemObject);
	}

	public void OnAlchemy(int no)
	{
		this.ButtonAnim(no, this.OnAlchemyEnd);
	}

	public void OnAlchemyEnd()
	{
		// Passes the scene's alchemy item along with this panel's item.
		this.m_manager.OnPushAlchemy(this.m_itemObject, this.m_scene.GetNoItemAlchemyItem());
	}

	public void OnTrush(int no)
	{
		this.ButtonAnim(no, this.OnTrushEnd);
	}

	public void OnTrushEnd()
	{
		this.m_manager.OnPushTrush(this.m_itemObject);
	}

	public void OnStorage(int no)
	{
		this.ButtonAnim(no, OnStorageEnd);
	}

	public void OnStorageEnd()
	{
		m_manager.OnPushStorage(m_itemObject);
	}

	public void OnUse(int no)
	{
		this.m_buttonParent.transform.GetChild(no).GetComponent<ButtonSelecAnim>().m_anim.speed = 2f;
		this.ButtonAnim(no, this.OnUseEnd);
	}

	public void OnUseEnd()
	{
		this.m_itemObject.SelectClick();
	}

	public void OnSkip(int no)
	{
		this.ButtonAnim(no, this.OnSkipEnd);
	}

	public void OnSkipEnd()
	{
		this.m_itemObject.DuplicateItemUse(0);
	}

	public void OnDuplication(int no)
	{
		this.ButtonAnim(no, this.OnDuplicationEnd);
	}

	public void OnDuplicationEnd()
	{
		this.m_itemObject.DuplicateItemUse(this.m_duplicateMoney);
	}

	public void OnStorageWindow(int no)
	{
		// The manager's method is used directly as the end callback.
		this.ButtonAnim(no, this.m_manager.ClickStorageItemObject);
	}

	public void OnTrushBox(int no)
	{
		this.ButtonAnim(no, this.OnTrushBoxEnd);
	}

	/// <summary>
	/// The return-back group serves both TrushItemObject and AlchemyItem, so the item is cast to
	/// each in turn. Any other type does nothing.
	/// </summary>
	public void OnTrushBoxEnd()
	{
		TrushItemObject trushItemObject = this.m_itemObject as TrushItemObject;
		if (trushItemObject != null)
		{
			trushItemObject.OnPointerClick();
		}
		else
		{
			AlchemyItem alchemyItem = this.m_itemObject as AlchemyItem;
			if (alchemyItem != null)
			{
				alchemyItem.OnPointerClick();
			}
		}
	}

	/// <summary>
	/// Returns false with no side effects when no group is active or the button is NG. Otherwise it
	/// replaces any pending callback, blocks touches and returns true.
	/// </summary>
	private bool ButtonAnim(int no, ButtonSelecAnim.OnAnimEndFunc func = null)
	{
		if (this.m_buttonParent != null)
		{
			ButtonSelecAnim button = this.m_buttonParent.transform.GetChild(no).GetComponent<ButtonSelecAnim>();
			if (!button.IsNg())
			{
				this.m_endFunc = func;
				this.m_scene.SetTouchMask(true);
				button.StartOnAnim(this.OnPushAnimEnd);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The mask is cleared before the callback runs. A null callback only clears the mask.
	/// </summary>
	public void OnPushAnimEnd()
	{
		this.m_scene.SetTouchMask(false);
		if (this.m_endFunc != null)
		{
			this.m_endFunc();
		}
	}

	/// <summary>
	/// Ids below 1000 and from 2000 to 2999 open the item library, ids 1000 to 1999 open the box
	/// library, and ids from 3000 up open nothing.
	/// </summary>
	public void OnInfoBtn()
	{
		if (this.m_id < 1000)
		{
			StaticSE.KetteiSePlay();
			this.m_scene.StartItemLibraryWindow(this.m_id);
		}
		else
		{
			if (this.m_id < 2000)
			{
				StaticSE.KetteiSePlay();
				this.m_scene.StartItemBoxLibraryWindow(this.m_id);
			}
			else
			{
				if (this.m_id < 3000)
				{
					StaticSE.KetteiSePlay();
					this.m_scene.StartItemLibraryWindow(this.m_id);
				}
			}
		}
	}

	public Text m_typeText;

	public Image m_itemImage;

	public Image m_duplicateItemImage;

	public ImageNumber m_lvNum;

	public ImageNumber m_sellNum;

	public ImageNumber m_duplicateNum;

	public ImageNumber m_expNum;

	public GameObject m_sellObject;

	public GameObject m_infoBtn;

	public GameObject m_expObject;

	public GameObject m_data;

	public GameObject m_normalButtonParent;

	public GameObject m_boxButtonParent;

	public GameObject m_expButtonParent;

	public GameObject m_duplicateButtonParent;

	public GameObject m_returnBackButtonParent;

	public GameObject m_storageButtonParent;

	/// <summary>
	/// Holds the group currently shown, or null. Input dispatch relies on reference equality with
	/// the public group fields.
	/// </summary>
	private GameObject m_buttonParent;

	private int m_id;

	/// <summary>
	/// The count passed to SetDraw. For id 3000 it is used as a second item id.
	/// </summary>
	private int m_num;

	private ItemObject m_itemObject;

	/// <summary>
	/// Set by SetDraw for the duplicate group and passed on to DuplicateItemUse when duplication is
	/// confirmed.
	/// </summary>
	private int m_duplicateMoney;

	private ButtonSelecAnim.OnAnimEndFunc m_endFunc;

	public GameMainScene m_scene;

	public ItemObjectManager m_manager;

	public Text[] m_changeTextUse;

	public Text[] m_changeTextMerge;

	public Text[] m_changeTextDeleteBox;

	public Text[] m_changeTextCancel;

	public Text[] m_changeReturnBack;

	public Text[] m_changeStorage;
}
