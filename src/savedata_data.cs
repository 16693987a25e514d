/*
 * Defines row types for game data tables. Each constructor takes one row as an IList and reads its
 * columns in a fixed order through a running cnt index, converting each value with
 * AliMain.AliStringNumber. The column order in the source data must match the read order.
 * ItemBoxData and MapData also sum the weights of their listed items and pick one by weighted
 * random choice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ItemData
{
    public int id;
    public int kind;
    public int next;
    public int lv;
    public int sell;

    /// <summary>
    /// Reads five columns in order: id, kind, next, lv, sell.
    /// </summary>
    public ItemData(IList list)
    {
        int cnt = 0;
        this.id = AliMain.AliStringNumber(list[cnt++]);
        this.kind = AliMain.AliStringNumber(list[cnt++]);
        this.next = AliMain.AliStringNumber(list[cnt++]);
        this.lv = AliMain.AliStringNumber(list[cnt++]);
        this.sell = AliMain.AliStringNumber(list[cnt++]);
    }
    public int GetNext()
    {
        return this.next;
    }
}
//　箱のデータ
public class ItemBoxData
{
    public int id;
    public int cnt;
    public int probMax;
    public int[] itemId;
    public int[] itemProb;
    /// <summary>
    /// The row is id, cnt, then 12 item id/weight pairs, 26 columns in all. The local cnt is the
    /// column index and shadows the field; this.cnt holds the stored count that GetMaxCnt returns.
    /// Only pairs with an id above 0 add to probMax.
    /// </summary>
    public ItemBoxData(IList list)
    {
        int cnt = 0;
        this.id = AliMain.AliStringNumber(list[cnt++]);
        this.cnt = AliMain.AliStringNumber(list[cnt++]);
        itemId = new int[12];
        itemProb = new int[12];
        probMax = 0;
        for (int i = 0; i < itemId.Length; i++)
        {
            itemId[i] = AliMain.AliStringNumber(list[cnt++]);
            itemProb[i] = AliMain.AliStringNumber(list[cnt++]);
            if (itemId[i] > 0)
            {
                probMax += itemProb[i];
            }
        }
    }
    public int GetRandomItem()
    {
        // Walks the listed items, subtracting each weight from the draw until it goes below 0. For
        // example, weights 30 and 70 give probMax 100, and a draw of 45 becomes 15 after the first
        // item and -55 after the second, so the second id is returned. If no item drives the draw
        // below 0, itemId[0] is returned.
        int prob = AliMain.GetRandom(probMax);
        for(int i=0;i<itemId.Length;i++)
        {
            if (itemId[i] > 0)
            {
                prob -= itemProb[i];
                if (prob < 0)
                {
                    return itemId[i];
                }
            }
        }
        return itemId[0];
    }
    public int GetMaxCnt()
    {
        return cnt;
    }
}

//　レベル確認用
public class LvData
{
    public int exp;
    public int stamina;
    public int battle;
    public int move;
    public int harvest;
    public int carry;
    /// <summary>
    /// Reads six columns in order: exp, stamina, battle, move, harvest, carry.
    /// </summary>
    public LvData(IList list)
    {
        int cnt = 0;
        this.exp = AliMain.AliStringNumber(list[cnt++]);
        this.stamina = AliMain.AliStringNumber(list[cnt++]);
        this.battle = AliMain.AliStringNumber(list[cnt++]);
        this.move = AliMain.AliStringNumber(list[cnt++]);
        this.harvest = AliMain.AliStringNumber(list[cnt++]);
        this.carry = AliMain.AliStringNumber(list[cnt++]);
    }
}
public class AlchemyItemData
{
    public int id;
    public int sell;
    /// <summary>
    /// Reads two columns: id, sell.
    /// </summary>
    public AlchemyItemData(IList list)
    {
        int cnt = 0;
        this.id = AliMain.AliStringNumber(list[cnt++]);
        this.sell = AliMain.AliStringNumber(list[cnt++]);
    }
}
public class AlchemyData
{
    public int id;
    public int[] itemIds;
    public bool[] itemOnlys;
    public ItemData[] itemDatas;

    /// <summary>
    /// The row is id then three item id/flag pairs, 7 columns. Any nonzero flag sets the matching
    /// itemOnlys entry to true.
    /// </summary>
    public AlchemyData(IList list)
    {
        int cnt = 0;
        this.id = AliMain.AliStringNumber(list[cnt++]);
        itemIds= new int[3];
        itemOnlys= new bool[3];
        for(int i=0;i<itemIds.Length;i++)
        {
            itemIds[i] = AliMain.AliStringNumber(list[cnt++]);
            itemOnlys[i] = AliMain.AliStringNumber(list[cnt++])!=0;
        }
    }
}
public class QuestData
{
    public int id;
    public int alchemyItemId;
    public int sell;
    public int day;
    public int contribution;
    /// <summary>
    /// Reads five columns in order: id, alchemyItemId, sell, day, contribution.
    /// </summary>
    public QuestData(IList list)
    {
        int cnt = 0;
        this.id = AliMain.AliStringNumber(list[cnt++]);
        this.alchemyItemId = AliMain.AliStringNumber(list[cnt++]);
        this.sell = AliMain.AliStringNumber(list[cnt++]);
        this.day = AliMain.AliStringNumber(list[cnt++]);
        this.contribution = AliMain.AliStringNumber(list[cnt++]);
    }
}

public class MapOneData
{
    public int id;
    public int rank;
    public int exp;
    /// <summary>
    /// Reads three columns: id, rank, exp.
    /// </summary>
    public MapOneData(IList list)
    {
        int cnt = 0;
        this.id = AliMain.AliStringNumber(list[cnt++]);
        this.rank = AliMain.AliStringNumber(list[cnt++]);
        this.exp = AliMain.AliStringNumber(list[cnt++]);
    }
}
public class MapData
{
    public int id;
    public int rank;
    public int probMax;
    public int[] itemId;
    public int[] itemProb;
    public int day;
    /// <summary>
    /// The row is id, rank, nine item id/weight pairs, then day, 21 columns. probMax sums the
    /// weights of entries whose id is above 0.
    /// </summary>
    public MapData(IList list)
    {
        int cnt = 0;
        this.id = AliMain.AliStringNumber(list[cnt++]);
        this.rank = AliMain.AliStringNumber(list[cnt++]);
        itemId = new int[9];
        itemProb = new int[9];
        probMax = 0;
        for (int i = 0; i < itemId.Length; i++)
        {
            itemId[i] = AliMain.AliStringNumber(list[cnt++]);
            itemProb[i] = AliMain.AliStringNumber(list[cnt++]);
            if (itemId[i] > 0)
            {
                probMax += itemProb[i];
            }
        }
        day = AliMain.AliStringNumber(list[cnt++]);
    }

    public int GetRandomItem()
    {
        // Same weighted pick as ItemBoxData.GetRandomItem over nine entries, with itemId[0] as the
        // fallback.
        int prob = AliMain.GetRandom(probMax);
        for(int i=0;i<itemId.Length;i++)
        {
            if (itemId[i] > 0)
            {
                prob -= itemProb[i];
                if (prob < 0)
                {
                    return itemId[i];
                }
            }
        }
        return itemId[0];
    }
}
