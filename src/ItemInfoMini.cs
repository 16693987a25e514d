using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small info panel for one item. SetDraw picks exactly one button group into m_buttonParent, and
/// the Input* handlers and SetButtonNG act only on that group, so child indexes are per-group.
/// </summary>
public class ItemInfoMini : MonoBehaviour
{
	public void ChangeText()
	{
		for (int i = 0; i < this.m_changeTextUse.Length; i++)
		{
			this.m_changeTextUse[i].text = GlobalData.GetStringData("ST_USE");
		}
		for (int j = 0; j < this.m_changeTextMerge.Length; j++)
		{
			this.m_changeTextMerge[j].text = GlobalData.GetStringData("ST_MERGE");
		}
		for (int k = 0; k < this.m_changeTextDeleteBox.Length; k++)
		{
			this.m_changeTextDeleteBox[k].text = GlobalData.GetStringData("ST_DELETEBOX");
		}
		for (int l = 0; l < this.m_changeTextCancel.Length; l++)
		{
			this.m_changeTextCancel[l].text = GlobalData.GetStringData("ST_CANCEL");
		}
		for (int m = 0; m < this.m_changeReturnBack.Length; m++)
		{
			this.m_changeReturnBack[m].text = GlobalData.GetStringData("ST_RETURN_BACK");
		}
		for (int n = 0; n < this.m_changeStorage.Length; n++)
		{
			this.m_changeStorage[n].text = GlobalData.GetStringData("ST_STORAGE");
		}
	}

	public bool IsInfoBtnActive()
	{
		return this.m_infoBtn.activeInHierarchy;
	}

	public void InputA()
	{
		// Normal and exp groups both keep the merge button at child 1. It is skipped while that
		// button is NG, which SetDraw sets when the item has no next level or fewer than two
		// copies.
		bool flag = this.m_buttonParent == this.m_normalButtonParent || this.m_buttonParent == this.m_expButtonParent;
		if (flag)
		{
			bool flag2 = !this.m_buttonParent.transform.GetChild(1).GetComponent<ButtonSelecAnim>().IsNg();
			if (flag2)
			{
				this.OnMergeBtn(1);
			}
		}
		else
		{
			bool flag3 = this.m_buttonParent == this.m_boxButtonParent;
			if (flag3)
			{
				this.OnUse(1);
			}
			else
			{
				bool flag4 = this.m_buttonParent == this.m_returnBackButtonParent;
				if (flag4)
				{
					// The return-back group is shared by trash items and AlchemyItem;
					// OnTrushBoxEnd tells them apart.
					this.OnTrushBox(0);
				}
				else
				{
					bool flag5 = this.m_buttonParent == this.m_storageButtonParent;
					if (flag5)
					{
						this.OnStorageWindow(0);
					}
				}
			}
		}
	}

	public void InputX()
	{
		bool flag = this.m_buttonParent == this.m_normalButtonParent || this.m_buttonParent == this.m_boxButtonParent;
		if (flag)
		{
			this.OnStorage(2);
		}
		else
		{
			// The money check is repeated here because key input bypasses the button's own NG
			// state only when this condition is false.
			bool flag2 = this.m_buttonParent == this.m_duplicateButtonParent && this.m_duplicateMoney <= GlobalData.GetMoney();
			if (flag2)
			{
				this.OnDuplication(1);
			}
		}
	}

	public void InputY()
	{
		bool flag = this.m_buttonParent == this.m_normalButtonParent || this.m_buttonParent == this.m_boxButtonParent;
		if (flag)
		{
			this.OnTrush(0);
		}
		else
		{
			bool flag2 = this.m_buttonParent == this.m_expButtonParent;
			if (flag2)
			{
				this.OnUse(0);
			}
			else
			{
				bool flag3 = this.m_buttonParent == this.m_duplicateButtonParent;
				if (flag3)
				{
					this.OnSkip(0);
				}
			}
		}
	}

	public void InputZR()
	{
		bool flag = this.m_buttonParent == this.m_normalButtonParent;
		if (flag)
		{
			this.OnAlchemy(3);
		}
	}

	/// <summary>
	/// Ids are banded: 1..999 normal, 1000..1999 box, 2000..2999 exp, 3000 and above duplicate. For
	/// id 3000, num is the id of the item being duplicated. An id of zero or less with a plain item
	/// object hides the data and clears m_buttonParent.
	/// </summary>
	public void SetDraw(int id, int num, ItemObject itemObject)
	{
		this.m_itemObject = itemObject;
		this.m_id = id;
		this.m_num = num;
		// Exp is hidden up front, because only the exp branch turns it back on and a previous
		// item's value would otherwise remain visible.
		this.m_expObject.SetActive(false);
		bool flag = itemObject is StorageItemObject;
		if (flag)
		{
			this.m_data.SetActive(false);
			this.m_returnBackButtonParent.SetActive(false);
			this.m_storageButtonParent.gameObject.SetActive(true);
			this.m_buttonParent = this.m_storageButtonParent;
		}
		else
		{
			bool flag2 = itemObject is TrushItemObject;
			if (flag2)
			{
				this.m_data.SetActive(false);
				this.m_returnBackButtonParent.SetActive(true);
				this.m_storageButtonParent.gameObject.SetActive(false);
				this.m_buttonParent = this.m_returnBackButtonParent;
				// An empty trash slot still shows its button, but marked NG so ButtonAnim ignores
				// it.
				bool flag3 = id <= 0;
				if (flag3)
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
				bool flag4 = id <= 0;
				if (flag4)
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
					// The kind is formatted as a 4-digit string key, so kind 5 looks up
					// "ST_ITEMKIND0005" if the helper zero-pads as its arguments suggest.
					this.m_typeText.text = GlobalData.GetStringData("ST_ITEMKIND" + AliMain.AliNumberString(itemData.kind, 4, 10));
					bool flag5 = itemData.sell <= 0;
					if (flag5)
					{
						this.m_sellObject.SetActive(false);
					}
					else
					{
						this.m_sellObject.SetActive(true);
						this.m_sellNum.SetNumber(itemData.sell);
					}
					// The icon is hidden until SpriteCheck finds a loaded sprite, so the old
					// item's icon never shows during loading.
					this.m_itemImage.gameObject.SetActive(false);
					this.m_manager.IconLoadStart(id);
					this.m_duplicateItemImage.gameObject.SetActive(false);
					bool flag6 = id == 3000;
					if (flag6)
					{
						this.m_manager.IconLoadStart(num);
					}
					this.SpriteCheck();
					bool flag7 = itemData.lv > 0;
					if (flag7)
					{
						this.m_lvNum.SetNumber(itemData.lv);
						this.m_lvNum.gameObject.SetActive(true);
					}
					else
					{
						this.m_lvNum.gameObject.SetActive(false);
					}
					// A null itemObject means display only. No buttons are shown, and info is
					// shown only below the duplicate band.
					bool flag8 = itemObject == null;
					if (flag8)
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
						bool flag9 = itemObject is AlchemyItem;
						if (flag9)
						{
							this.m_normalButtonParent.SetActive(false);
							this.m_boxButtonParent.SetActive(false);
							this.m_expButtonParent.SetActive(false);
							this.m_duplicateButtonParent.SetActive(false);
							this.m_returnBackButtonParent.SetActive(true);
							this.m_buttonParent = this.m_returnBackButtonParent;
							bool flag10 = id <= 0;
							if (flag10)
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
							bool flag11 = id < 1000;
							if (flag11)
							{
								this.m_normalButtonParent.SetActive(true);
								this.m_boxButtonParent.SetActive(false);
								this.m_expButtonParent.SetActive(false);
								this.m_duplicateButtonParent.SetActive(false);
								this.m_buttonParent = this.m_normalButtonParent;
								// Merging needs a next level and at least two of this id on the
								// board. For example, one copy leaves the merge button NG.
								bool flag12 = itemData.next != 0 && this.m_manager.GetItemIdCount(id) >= 2;
								if (flag12)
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
								bool flag13 = id < 2000;
								if (flag13)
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
									bool flag14 = id < 3000;
									if (flag14)
									{
										this.m_normalButtonParent.SetActive(false);
										this.m_boxButtonParent.SetActive(false);
										this.m_expButtonParent.SetActive(true);
										this.m_duplicateButtonParent.SetActive(false);
										this.m_buttonParent = this.m_expButtonParent;
										// Money cost takes priority. Experience is shown only when
										// the use costs nothing.
										int useMoney = this.m_itemObject.GetUseMoney(id);
										bool flag15 = useMoney > 0;
										if (flag15)
										{
											this.m_sellObject.SetActive(true);
											this.m_sellNum.SetNumber(useMoney);
										}
										else
										{
											int useExp = this.m_itemObject.GetUseExp(id);
											bool flag16 = useExp > 0;
											if (flag16)
											{
												this.m_expObject.SetActive(true);
												this.m_expNum.SetNumber(useExp);
											}
										}
										bool flag17 = itemData.next != 0 && this.m_manager.GetItemIdCount(id) >= 2;
										if (flag17)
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
										this.m_normalButtonParent.SetActive(false);
										this.m_boxButtonParent.SetActive(false);
										this.m_expButtonParent.SetActive(false);
										this.m_duplicateButtonParent.SetActive(true);
										this.m_buttonParent = this.m_duplicateButtonParent;
										// From here on, itemData describes the target item num,
										// not the duplicate item itself. The price is ten times
										// its sell value, for example sell 25 gives 250.
										itemData = GlobalFileData.GetItemData(num);
										this.m_duplicateMoney = itemData.sell * 10;
										this.m_duplicateNum.SetNumber(this.m_duplicateMoney);
										bool flag18 = this.m_duplicateMoney <= GlobalData.GetMoney();
										if (flag18)
										{
											this.SetButtonNG(1, false);
										}
										else
										{
											this.SetButtonNG(1, true);
										}
										// The duplicate item has no library entry, so info is
										// hidden.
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
	/// This is polled from Update, because IconLoadStart is asynchronous and the sprite may arrive
	/// frames later.
	/// </summary>
	private void SpriteCheck()
	{
		Sprite iconSprite = this.m_manager.GetIconSprite(this.m_id);
		bool flag = iconSprite != null;
		if (flag)
		{
			this.m_itemImage.sprite = iconSprite;
			this.m_itemImage.gameObject.SetActive(true);
		}
		bool flag2 = this.m_id == 3000;
		if (flag2)
		{
			iconSprite = this.m_manager.GetIconSprite(this.m_num);
			bool flag3 = iconSprite != null;
			if (flag3)
			{
				this.m_duplicateItemImage.sprite = iconSprite;
				this.m_duplicateItemImage.gameObject.SetActive(true);
			}
		}
	}

	private void Update()
	{
		bool flag = this.m_id > 0;
		if (flag)
		{
			this.SpriteCheck();
		}
	}

	/// <summary>
	/// This does nothing when no group is active, so SetDraw may call it before or without a group.
	/// </summary>
	public void SetButtonNG(int no, bool ng)
	{
		bool flag = this.m_buttonParent != null;
		if (flag)
		{
			this.m_buttonParent.transform.GetChild(no).GetComponent<ButtonSelecAnim>().SetNG(ng);
		}
	}

	public void OnMergeBtn(int no)
	{
		// Merge and use play their press animation at double speed.
		this.m_buttonParent.transform.GetChild(no).GetComponent<ButtonSelecAnim>().m_anim.speed = 2f;
		this.ButtonAnim(no, new ButtonSelecAnim.OnAnimEndFunc(this.OnMergeBtnEnd));
	}

	public void OnMergeBtnEnd()
	{
		this.m_manager.OnPushMerge(this.m_itemObject);
	}

	public void OnAlchemy(int no)
	{
		this.ButtonAnim(no, new ButtonSelecAnim.OnAnimEndFunc(this.OnAlchemyEnd));
	}

	public void OnAlchemyEnd()
	{
		this.m_manager.OnPushAlchemy(this.m_itemObject, this.m_scene.GetNoItemAlchemyItem());
	}

	public void OnTrush(int no)
	{
		this.ButtonAnim(no, new ButtonSelecAnim.OnAnimEndFunc(this.OnTrushEnd));
	}

	public void OnTrushEnd()
	{
		this.m_manager.OnPushTrush(this.m_itemObject);
	}

	public void OnStorage(int no)
	{
		this.ButtonAnim(no, new ButtonSelecAnim.OnAnimEndFunc(OnStorageEnd));
	}

	public void OnStorageEnd()
	{
		m_manager.OnPushStorage(m_itemObject);
	}

	public void OnUse(int no)
	{
		this.m_buttonParent.transform.GetChild(no).GetComponent<ButtonSelecAnim>().m_anim.speed = 2f;
		this.ButtonAnim(no, new ButtonSelecAnim.OnAnimEndFunc(this.OnUseEnd));
	}

	public void OnUseEnd()
	{
		this.m_itemObject.SelectClick();
	}

	public void OnSkip(int no)
	{
		this.ButtonAnim(no, new ButtonSelecAnim.OnAnimEndFunc(this.OnSkipEnd));
	}

	public void OnSkipEnd()
	{
		this.m_itemObject.DuplicateItemUse(0);
	}

	public void OnDuplication(int no)
	{
		this.ButtonAnim(no, new ButtonSelecAnim.OnAnimEndFunc(this.OnDuplicationEnd));
	}

	public void OnDuplicationEnd()
	{
		this.m_itemObject.DuplicateItemUse(this.m_duplicateMoney);
	}

	public void OnStorageWindow(int no)
	{
		// The manager's method is used directly as the end callback.
		this.ButtonAnim(no, new ButtonSelecAnim.OnAnimEndFunc(this.m_manager.ClickStorageItemObject));
	}

	public void OnTrushBox(int no)
	{
		this.ButtonAnim(no, new ButtonSelecAnim.OnAnimEndFunc(this.OnTrushBoxEnd));
	}

	public void OnTrushBoxEnd()
	{
		TrushItemObject trushItemObject = this.m_itemObject as TrushItemObject;
		bool flag = trushItemObject != null;
		if (flag)
		{
			trushItemObject.OnPointerClick();
		}
		else
		{
			AlchemyItem alchemyItem = this.m_itemObject as AlchemyItem;
			bool flag2 = alchemyItem != null;
			if (flag2)
			{
				alchemyItem.OnPointerClick();
			}
		}
	}

	/// <summary>
	/// Returns false without effect when no group is active or the button is NG. Otherwise touch
	/// input is masked until OnPushAnimEnd, so a second press cannot overwrite m_endFunc
	/// mid-animation.
	/// </summary>
	private bool ButtonAnim(int no, ButtonSelecAnim.OnAnimEndFunc func = null)
	{
		bool flag = this.m_buttonParent != null;
		if (flag)
		{
			ButtonSelecAnim component = this.m_buttonParent.transform.GetChild(no).GetComponent<ButtonSelecAnim>();
			bool flag2 = !component.IsNg();
			if (flag2)
			{
				this.m_endFunc = func;
				this.m_scene.SetTouchMask(true);
				component.StartOnAnim(new ButtonSelecAnim.OnAnimEndFunc(this.OnPushAnimEnd));
				return true;
			}
		}
		return false;
	}

	public void OnPushAnimEnd()
	{
		// The mask is lifted before the callback, so the callback may open new UI that needs
		// touch.
		this.m_scene.SetTouchMask(false);
		bool flag = this.m_endFunc != null;
		if (flag)
		{
			this.m_endFunc();
		}
	}

	public void OnInfoBtn()
	{
		// Box ids open the box library. Ids of 3000 and above do nothing.
		bool flag = this.m_id < 1000;
		if (flag)
		{
			StaticSE.KetteiSePlay();
			this.m_scene.StartItemLibraryWindow(this.m_id);
		}
		else
		{
			bool flag2 = this.m_id < 2000;
			if (flag2)
			{
				StaticSE.KetteiSePlay();
				this.m_scene.StartItemBoxLibraryWindow(this.m_id);
			}
			else
			{
				bool flag3 = this.m_id < 3000;
				if (flag3)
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

	private GameObject m_buttonParent;

	private int m_id;

	private int m_num;

	private ItemObject m_itemObject;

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
