/*
 * Loads ten game data tables through AliJsonFile objects, turns each into a static array of row
 * objects and answers lookups over them, while ImageLoadManager keeps per-category sprite caches
 * filled by Addressables loads. StaticItemInit creates the file objects, each paired with one of
 * the FileEnd methods. Each FileEnd method reads its file's data, skips the first entry, builds
 * one row object per remaining entry and drops the file object. IsItemInit reports ready only once
 * all ten arrays are set, and on its first ready call links every AlchemyData recipe to its
 * ItemData rows, which CheckAlcemy needs. The Get methods assume loading has finished; called
 * earlier they dereference null arrays.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Row of the BookData table, built from one list entry in fixed order: id, buy, then five alchemy
/// ids, seven values in all.
/// </summary>
public class BookData
{
	public int id;
	public int buy;
	public int[] alchemyId;

	/// <summary>
	/// リストから作成
	/// </summary>
	/// <param name="list"></param>
	public BookData(System.Collections.IList list)
	{
		int cnt = 0;

		this.id = AliMain.AliStringNumber(list[cnt]);cnt++;
		this.buy = AliMain.AliStringNumber(list[cnt]);cnt++;
		// The count of five is fixed here, so every row must supply at least seven values; the
		// read index cnt carries on from the two fields above.
		alchemyId = new int[5];
		for (int i = 0; i < alchemyId.Length; i++)
		{
			this.alchemyId[i] = AliMain.AliStringNumber(list[cnt]);cnt++;
		}
	}
}
/// <summary>
/// Row of the CharaData table, read in column order id, exp, money, battle, move, harvest, carry;
/// GetCharaData chooses among rows that share an id by their exp.
/// </summary>
public class CharaData
{
	public int id;
	public int exp;
	public int money;

	public int battle;
	public int move;
	public int harvest;
	public int carry;

	/// <summary>
	/// リストから作成
	/// </summary>
	/// <param name="list"></param>
	public CharaData(System.Collections.IList list)
	{
		int cnt = 0;

		this.id = AliMain.AliStringNumber(list[cnt]);cnt++;
		this.exp = AliMain.AliStringNumber(list[cnt]);cnt++;
		this.money = AliMain.AliStringNumber(list[cnt]);cnt++;

		this.battle = AliMain.AliStringNumber(list[cnt]);cnt++;
		this.move = AliMain.AliStringNumber(list[cnt]);cnt++;
		this.harvest = AliMain.AliStringNumber(list[cnt]);cnt++;
		this.carry = AliMain.AliStringNumber(list[cnt]);cnt++;
	}
}

public static class GlobalFileData
{
    /// <summary>
    /// File objects for the ten tables; each is set to null by its FileEnd method once its data has
    /// been read, whether or not that data was a list.
    /// </summary>
    private static AliJsonFile g_itemDataFile = null;
    private static AliJsonFile g_itemBoxDataFile = null;
    private static AliJsonFile g_lvDataFile = null;
    private static AliJsonFile g_alchemyItemDataFile = null;
    private static AliJsonFile g_alchemyDataFile = null;
    private static AliJsonFile g_questDataFile = null;
    private static AliJsonFile g_mapDataFile = null;
    private static AliJsonFile g_bookDataFile = null;
    private static AliJsonFile g_mapOneDataFile = null;
    private static AliJsonFile g_charaDataFile = null;

    /// <summary>
    /// Parsed tables; each stays null until its FileEnd method gets a list, and IsItemInit treats
    /// all ten being non-null as the ready state.
    /// </summary>
    private static ItemData[] g_itemData = null;
    private static ItemBoxData[] g_itemBoxData = null;
    private static LvData[] g_lvData = null;
    private static AlchemyItemData[] g_alchemyItemData = null;
    private static AlchemyData[] g_alchemyData = null;
    private static QuestData[] g_questData = null;
    private static MapData[] g_mapData = null;
    private static MapOneData[] g_mapOneData = null;
    private static BookData[] g_bookData = null;
    private static CharaData[] g_charaData = null;

    //--------------------------  json file start  --------------------------------------

    /// <summary>
    /// 静的ファイル初期化
    /// </summary>
    public static void StaticItemInit()
    {
        // Item data being set marks that loading already finished, so later calls create no new
        // file objects.
        if (g_itemData == null)
        {
            g_itemDataFile = new AliJsonFile("ItemData", ItemDataFileEnd);
            g_itemBoxDataFile = new AliJsonFile("ItemBoxData", ItemBoxDataFileEnd);
            g_lvDataFile = new AliJsonFile("LvData", LvDataFileEnd);
            g_alchemyItemDataFile = new AliJsonFile("AlchemyItemData", AlchemyItemDataFileEnd);
            g_alchemyDataFile = new AliJsonFile("AlchemyData", AlchemyDataFileEnd);
            g_questDataFile = new AliJsonFile("QuestData", QuestDataFileEnd);
            g_mapDataFile = new AliJsonFile("MapData", MapDataFileEnd);
            g_mapOneDataFile = new AliJsonFile("MapOneData", MapOneDataFileEnd);
            g_bookDataFile = new AliJsonFile("BookData", BookDataFileEnd);
            g_charaDataFile = new AliJsonFile("CharaData", CharaDataFileEnd);
        }
    }

    /// <summary>
    /// json ファイル loaded チェック
    /// </summary>
    /// <returns>true : we're ready</returns>
    public static bool IsItemInit()
    {
        if (g_itemData != null && g_itemBoxData != null && g_lvData != null 
            && g_alchemyItemData != null && g_alchemyData != null 
            && g_questData != null && g_mapData != null && g_mapOneData != null
            && g_bookData != null && g_charaData != null)
        {
            // The first recipe's itemDatas acts as a marker that linking already happened, so the
            // loop below runs on the first ready call only; ids with no item row leave null
            // entries.
            if (g_alchemyData[0].itemDatas == null)
            {
                // アイテムデータを登録する
                for (int n = 0; n < g_alchemyData.Length; n++)
                {
                    g_alchemyData[n].itemDatas = new ItemData[g_alchemyData[n].itemIds.Length];
                    for(int m = 0; m < g_alchemyData[n].itemIds.Length; m++)
                    {
                        g_alchemyData[n].itemDatas[m] = GlobalFileData.GetItemData(g_alchemyData[n].itemIds[m]);
                    }
                }
            }
            return true;
        }
        return false;
    }


    public static void ItemDataFileEnd()
    {
        System.Collections.IList list = g_itemDataFile.GetData() as System.Collections.IList;

        // If the data is not a list the table stays null, so IsItemInit keeps returning false.
        if (list != null)
        {
            // Entry 0 of the list is skipped, so the array holds Count - 1 rows: a list of 4
            // entries gives rows built from entries 1, 2 and 3 at indexes 0, 1 and 2. The other
            // FileEnd methods follow the same pattern.
            ItemData[] dataArray = new ItemData[list.Count - 1];

            for (int i = 1; i < list.Count; i++)
            {
                System.Collections.IList data = (System.Collections.IList)list[i];

                dataArray[i - 1] = new ItemData(data);
            }

            g_itemData = dataArray;
        }

        // The file object is released after its single use, whatever the outcome above.
        g_itemDataFile = null;
    }
    public static void ItemBoxDataFileEnd()
    {
        System.Collections.IList list = g_itemBoxDataFile.GetData() as System.Collections.IList;

        if (list != null)
        {
            ItemBoxData[] dataArray = new ItemBoxData[list.Count - 1];

            for (int i = 1; i < list.Count; i++)
            {
                System.Collections.IList data = (System.Collections.IList)list[i];

                dataArray[i - 1] = new ItemBoxData(data);
            }

            g_itemBoxData = dataArray;
        }

        g_itemBoxDataFile = null;
    }
    public static void LvDataFileEnd()
    {
        System.Collections.IList list = g_lvDataFile.GetData() as System.Collections.IList;

        if (list != null)
        {
            LvData[] dataArray = new LvData[list.Count - 1];

            for (int i = 1; i < list.Count; i++)
            {
                System.Collections.IList data = (System.Collections.IList)list[i];

                dataArray[i - 1] = new LvData(data);
            }

            g_lvData = dataArray;
        }

        g_lvDataFile = null;
    }
    public static void AlchemyItemDataFileEnd()
    {
        System.Collections.IList list = g_alchemyItemDataFile.GetData() as System.Collections.IList;

        if (list != null)
        {
            AlchemyItemData[] dataArray = new AlchemyItemData[list.Count - 1];

            for (int i = 1; i < list.Count; i++)
            {
                System.Collections.IList data = (System.Collections.IList)list[i];

                dataArray[i - 1] = new AlchemyItemData(data);
            }

            g_alchemyItemData = dataArray;
        }

        g_alchemyItemDataFile = null;
    }
    public static void AlchemyDataFileEnd()
    {
        System.Collections.IList list = g_alchemyDataFile.GetData() as System.Collections.IList;

        if (list != null)
        {
            AlchemyData[] dataArray = new AlchemyData[list.Count - 1];

            for (int i = 1; i < list.Count; i++)
            {
                System.Collections.IList data = (System.Collections.IList)list[i];

                dataArray[i - 1] = new AlchemyData(data);
            }

            g_alchemyData = dataArray;
        }

        g_alchemyDataFile = null;
    }
    public static void QuestDataFileEnd()
    {
        System.Collections.IList list = g_questDataFile.GetData() as System.Collections.IList;

        if (list != null)
        {
            QuestData[] dataArray = new QuestData[list.Count - 1];

            for (int i = 1; i < list.Count; i++)
            {
                System.Collections.IList data = (System.Collections.IList)list[i];

                dataArray[i - 1] = new QuestData(data);
            }

            g_questData = dataArray;
        }

        g_questDataFile = null;
    }
    public static void MapDataFileEnd()
    {
        System.Collections.IList list = g_mapDataFile.GetData() as System.Collections.IList;

        if (list != null)
        {
            MapData[] dataArray = new MapData[list.Count - 1];

            for (int i = 1; i < list.Count; i++)
            {
                System.Collections.IList data = (System.Collections.IList)list[i];

                dataArray[i - 1] = new MapData(data);
            }

            g_mapData = dataArray;
        }

        g_mapDataFile = null;
    }
    public static void MapOneDataFileEnd()
    {
        System.Collections.IList list = g_mapOneDataFile.GetData() as System.Collections.IList;

        if (list != null)
        {
            MapOneData[] dataArray = new MapOneData[list.Count - 1];

            for (int i = 1; i < list.Count; i++)
            {
                System.Collections.IList data = (System.Collections.IList)list[i];

                dataArray[i - 1] = new MapOneData(data);
            }

            g_mapOneData = dataArray;
        }

        g_mapOneDataFile = null;
    }
    public static void BookDataFileEnd()
    {
        System.Collections.IList list = g_bookDataFile.GetData() as System.Collections.IList;

        if (list != null)
        {
            BookData[] dataArray = new BookData[list.Count - 1];

            for (int i = 1; i < list.Count; i++)
            {
                System.Collections.IList data = (System.Collections.IList)list[i];

                dataArray[i - 1] = new BookData(data);
            }

            g_bookData = dataArray;
        }

        g_bookDataFile = null;
    }

    public static void CharaDataFileEnd()
    {
        System.Collections.IList list = g_charaDataFile.GetData() as System.Collections.IList;

        if (list != null)
        {
            CharaData[] dataArray = new CharaData[list.Count - 1];

            for (int i = 1; i < list.Count; i++)
            {
                System.Collections.IList data = (System.Collections.IList)list[i];

                dataArray[i - 1] = new CharaData(data);
            }

            g_charaData = dataArray;
        }

        g_charaDataFile = null;
    }






    /// <summary>
    /// 全てのアイテムデータ
    /// </summary>
    public static ItemData[] GetItemDatas()
    {
        return g_itemData;
    }

    /// <summary>
    /// アイテムデータ
    /// </summary>
    public static ItemData GetItemData(int id)
    {
        // Linear search returning the first row with a matching id, or null when none matches; the
        // other id lookups below work the same way.
        for (int i = 0; i < g_itemData.Length; i++)
        {
            if (g_itemData[i].id == id)
            {
                return g_itemData[i];
            }
        }
        return null;
    }
    /// <summary>
    /// アイテムボックスデータ
    /// </summary>
    public static ItemBoxData GetItemBoxData(int id)
    {
        for (int i = 0; i < g_itemBoxData.Length; i++)
        {
            if (g_itemBoxData[i].id == id)
            {
                return g_itemBoxData[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 全てのアイテムボックスデータ返す
    /// </summary>
    public static ItemBoxData[] GetItemBoxDatas()
    {
        return g_itemBoxData;
    }

    /// <summary>
    /// アイテムボックス（ガチャ）
    /// </summary>
    public static int GetItemBoxCreateItemId(ItemBoxData data)
    {
        // Weighted pick: the random value is reduced by each weight until it drops below zero.
        // With weights 50, 30, 20 and a value of 60, 60 - 50 = 10, then 10 - 30 = -20, so
        // itemId[1] is returned.
        int num = AliMain.GetRandom(data.probMax);

        for (int i = 0; i < data.itemProb.Length; i++)
        {
            num -= data.itemProb[i];
            if (num < 0)
            {
                return data.itemId[i];
            }
        }
        // Reached only if the weights never take the value below zero; the first item is then the
        // result.
        return data.itemId[0];
    }

    /// <summary>
    /// 最大経験値取得
    /// </summary>
    public static int GetMaxExp()
    {
        // The last level row's exp is taken as the cap, which, like the level walks below, relies
        // on rows being in rising exp order.
        return g_lvData[g_lvData.Length - 1].exp;
    }
    /// <summary>
    /// lv取得
    /// </summary>
    /// <param name="exp">経験値</param>
    /// <param name="beforeExp">このレベルの開始EXP</param>
    /// <param name="afterExp">次のレベルのEX</param>
    public static int GetLv(int exp, ref int beforeExp, ref int afterExp)
    {
        // The level is the index of the first row whose exp exceeds the given exp. With row exps
        // 0, 100, 250 and exp 120, the loop returns 2 with beforeExp 100 and afterExp 250. If exp
        // is below row 0, it returns 0 and beforeExp keeps the caller's value.
        for (int i = 0; i < g_lvData.Length; i++)
        {
            afterExp = g_lvData[i].exp;
            if (exp < g_lvData[i].exp)
            {
                return i;
            }
            beforeExp = g_lvData[i].exp;
        }
        // Exp at or above every row gives Length, with beforeExp and afterExp both set to the last
        // row's exp.
        return g_lvData.Length;
    }
    /// <summary>
    /// スタミナ取得
    /// </summary>
    public static int GetMaxStamina(int exp)
    {
        // 100 is the result when exp is below the first row's exp; otherwise the stamina of the
        // last row whose exp is at or below exp is returned.
        int stamina = 100;
        for (int i = 0; i < g_lvData.Length; i++)
        {
            if (exp < g_lvData[i].exp)
            {
                return stamina;
            }
            stamina = g_lvData[i].stamina;
        }
        return stamina;
    }
    /// <summary>
    /// lv取得
    /// </summary>
    public static LvData GetLvData(int exp)
    {
        // Same walk as GetMaxStamina, but row 0 is the fallback when exp is below every row.
        LvData lv = g_lvData[0];
        for (int i = 0; i < g_lvData.Length; i++)
        {
            if (exp < g_lvData[i].exp)
            {
                return lv;
            }
            lv = g_lvData[i];
        }
        return lv;
    }
    /// <summary>
    /// アルケミーアイテム取得
    /// </summary>
    public static AlchemyItemData GetAlchemyItemData(int id)
    {
        for (int i = 0; i < g_alchemyItemData.Length; i++)
        {
            if (g_alchemyItemData[i].id == id)
            {
                return g_alchemyItemData[i];
            }
        }
        return null;
    }
    /// <summary>
    /// アルケミーデータ取得
    /// </summary>
    public static AlchemyData GetAlchemyData(int id)
    {
        for (int i = 0; i < g_alchemyData.Length; i++)
        {
            if (g_alchemyData[i].id == id)
            {
                return g_alchemyData[i];
            }
        }
        return null;
    }

    /// <summary>
    /// アルケミーの作成チェック
    /// </summary>
    public static int CheckAlcemy(int id1, int id2, int id3)
    {
        // Tries each recipe in table order and returns the id of the first one whose required
        // items are all matched by the three inputs, or 0. Needs IsItemInit to have filled
        // itemDatas, since non-exact requirements compare against it.
        int[] checkId = new int[3];
        ItemData[] itemData = new ItemData[3];

        itemData[0] = GetItemData(id1);
        itemData[1] = GetItemData(id2);
        itemData[2] = GetItemData(id3);
        
        // レシピ分ループ
        for (int i = 0; i < g_alchemyData.Length; i++)
        {
            bool check = false;

            // The inputs are reset for each recipe because matching clears the used ones.
            checkId[0] = id1;
            checkId[1] = id2;
            checkId[2] = id3;
            
            // レシピの要素分ループ
            for (int j = 0; j < g_alchemyData[i].itemIds.Length; j++)
            {
                // 以下を満たす組み合わせを探す
                check = false;
                for (int z = 0; z < checkId.Length; z++)
                {
                    // Ids of 0 or less count as empty, which includes inputs already used by an
                    // earlier requirement of this recipe.
                    if (checkId[z] > 0)
                    {
                        // Exact requirements need the same id; the others accept any input of the
                        // same kind with a level at or above the recipe item's level.
                        if (g_alchemyData[i].itemOnlys[j])
                        {
                            // 同じアイテムが必要
                            if (checkId[z] != g_alchemyData[i].itemIds[j])
                            {
                                continue;
                            }
                            check = true;
                            // Zeroing the matched input keeps one input from filling two
                            // requirements.
                            checkId[z] = 0;
                        }
                        else
                        {
                            // 同じ種類でレベル以上の条件を満たす
                            if (itemData[z].kind != g_alchemyData[i].itemDatas[j].kind)
                            {
                                continue;
                            }
                            if (itemData[z].lv < g_alchemyData[i].itemDatas[j].lv)
                            {
                                continue;
                            }
                            check = true;
                            checkId[z] = 0;
                        }
                        // The first input that fits is taken; inputs that do not fit reach
                        // continue and are skipped.
                        break;
                    }
                }
                // One unmatched requirement rules the recipe out. Inputs left over after all
                // requirements match are not checked, so a two-item recipe can match three inputs.
                if (check == false)
                {
                    break;
                }
            }

            // A recipe with no required items leaves check false and never matches.
            if (check)
            {
                // 全て合致した場合
                return g_alchemyData[i].id;
            }
        }
        return 0;
    }

    /// <summary>
    /// クエストデータ
    /// </summary>
    public static QuestData[] GetQuestDatas()
    {
        return g_questData;
    }
    /// <summary>
    /// クエストデータ
    /// </summary>
    public static QuestData GetQuestData(int id)
    {
        for (int i = 0; i < g_questData.Length; i++)
        {
            if (g_questData[i].id == id)
            {
                return g_questData[i];
            }
        }
        return null;
    }

    /// <summary>
    /// マップデータ
    /// </summary>
    public static MapData GetMapData(int id, int rank)
    {
        for (int i = 0; i < g_mapData.Length; i++)
        {
            // Map rows are keyed by id and rank together.
            if (g_mapData[i].id == id && g_mapData[i].rank == rank)
            {
                return g_mapData[i];
            }
        }
        return null;
    }

    /// <summary>
    /// マップが含有するアイテムIDを返す
    /// </summary>
    public static int GetRandomMapItemId(MapData data)
    {
        // Same weighted pick as GetItemBoxCreateItemId, except the walk stops at the first item id
        // of 0 or less and falls back to itemId[0]. That slot's weight is subtracted before the
        // check, so it can never be picked itself.
        int num = AliMain.GetRandom(data.probMax);

        for (int i = 0; i < data.itemProb.Length; i++)
        {
            num -= data.itemProb[i];
            if (data.itemId[i] <= 0)
            {
                // アイテムなし
                break;
            }
            if (num < 0)
            {
                return data.itemId[i];
            }
        }
        return data.itemId[0];
    }

    /// <summary>
    /// マップOneデータ
    /// </summary>
    public static MapOneData GetMapOneData(int id)
    {
        for (int i = 0; i < g_mapOneData.Length; i++)
        {
            if (g_mapOneData[i].id == id)
            {
                return g_mapOneData[i];
            }
        }
        return null;
    }
    /// <summary>
    /// すべての本データ返す
    /// </summary>
    public static BookData[] GetBookDatas()
    {
        return g_bookData;
    }
    /// <summary>
    /// 本データ
    /// </summary>
    public static BookData GetBookData(int id)
    {
        for (int i = 0; i < g_bookData.Length; i++)
        {
            if (g_bookData[i].id == id)
            {
                return g_bookData[i];
            }
        }
        return null;
    }

    /// <summary>
    /// キャラクターデータ取得
    /// </summary>
    /// <param name="id">キャラクターのid</param>
    /// <param name="exp">キャラクターの経験値</param>
    public static CharaData GetCharaData(int id, int exp)
    {
        // Among rows with this id whose exp is at or below the given exp, the one with the highest
        // exp wins: with rows at 0, 500 and 1200 and exp 800, the 500 row is returned. Null if no
        // row qualifies; on equal exp the earlier row stays.
        CharaData data = null;
        for (int i = 0; i < g_charaData.Length; i++)
        {
            if (g_charaData[i].id == id && g_charaData[i].exp <= exp)
            {
                if (data == null || data.exp < g_charaData[i].exp)
                {
                    data = g_charaData[i];
                }
            }
        }
        return data;
    }
}

/// <summary>
/// Three separate sprite caches keyed by id, one each for item, alchemy item and book images,
/// filled asynchronously through Addressables.
/// </summary>
public class ImageLoadManager
{
    private class SpriteData
    {
        public int id;
        public Sprite sprite;
    }
    private List<SpriteData> m_list = new List<SpriteData>();
    private List<SpriteData> m_alchemyItemlist = new List<SpriteData>();
    private List<SpriteData> m_bookList = new List<SpriteData>();

    public void LoadStart(int id)
    {
        // An id already in the list, loaded or still loading, is not requested again.
        for(int i = 0; i < m_list.Count;i++)
        {
            if (m_list[i].id == id)
            {
                return;
            }
        }
        SpriteData data = new SpriteData();

        data.id = id;

        // The entry is added before the load finishes, so GetSprite returns null for it until the
        // Completed handler sets the sprite.
        UnityEngine.AddressableAssets.Addressables.LoadAssetAsync<Sprite>("Item" + AliMain.AliNumberString(id, 4, 10)).Completed +=
            (op) =>
            {
                data.sprite = op.Result;
            };

        m_list.Add(data);
    }
    /// <summary>
    /// Null means the id was never started or its load has not completed yet.
    /// </summary>
    public Sprite GetSprite(int id)
    {
        for (int i = 0; i < m_list.Count; i++)
        {
            if (m_list[i].id == id)
            {
                return m_list[i].sprite;
            }
        }
        return null;
    }

    /// <summary>
    /// Same scheme as LoadStart, with its own list and the AlchemyItem address prefix.
    /// </summary>
    public void AlchemyItemLoadStart(int id)
    {
        for (int i = 0; i < m_alchemyItemlist.Count; i++)
        {
            if (m_alchemyItemlist[i].id == id)
            {
                return;
            }
        }
        SpriteData data = new SpriteData();

        data.id = id;

        UnityEngine.AddressableAssets.Addressables.LoadAssetAsync<Sprite>("AlchemyItem" + AliMain.AliNumberString(id, 3, 10)).Completed +=
            (op) =>
            {
                data.sprite = op.Result;
            };

        m_alchemyItemlist.Add(data);
    }
    public Sprite GetAlchemyItemSprite(int id)
    {
        for (int i = 0; i < m_alchemyItemlist.Count; i++)
        {
            if (m_alchemyItemlist[i].id == id)
            {
                return m_alchemyItemlist[i].sprite;
            }
        }
        return null;
    }

    /// <summary>
    /// Same scheme as LoadStart, with its own list and the book address prefix.
    /// </summary>
    public void BookLoadStart(int id)
    {
        for (int i = 0; i < m_bookList.Count; i++)
        {
            if (m_bookList[i].id == id)
            {
                return;
            }
        }
        SpriteData data = new SpriteData();

        data.id = id;

        UnityEngine.AddressableAssets.Addressables.LoadAssetAsync<Sprite>("book" + AliMain.AliNumberString(id, 3, 10)).Completed +=
            (op) =>
            {
                data.sprite = op.Result;
            };

        m_bookList.Add(data);
    }
    public Sprite GetBookSprite(int id)
    {
        for (int i = 0; i < m_bookList.Count; i++)
        {
            if (m_bookList[i].id == id)
            {
                return m_bookList[i].sprite;
            }
        }
        return null;
    }
}
