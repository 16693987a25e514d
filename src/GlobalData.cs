/*
 * Keeps the game's shared state in static fields. These are one SaveData holding the settings and
 * three save slots, a separate working GameData that gameplay reads and changes, and the localized
 * string table. The gameplay accessors act on the working copy. NowDataSave and NowDataLoad copy
 * it into or out of a slot, and GetSaveBin serializes the whole SaveData, so progress reaches the
 * saved bytes only after NowDataSave. Strings load in two steps: Init starts reading a text asset,
 * then IsLoad is polled until the reader finishes and the table is filled for the current
 * language. ChangeLang and ChangeLanguage later rebuild that table from the kept reader.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public static class GlobalData
{
    /// <summary>
    /// Holds the settings and all three slots. SetSaveData replaces it as a whole, while g_gameData
    /// keeps its own separate state.
    /// </summary>
    private static SaveData g_saveData = new SaveData();
    /// <summary>
    /// True until SetTitleFirst runs. It lives only in memory and is not part of SaveData, so it is
    /// true again at the start of each run.
    /// </summary>
    private static bool g_titleFirst = true;
    /// <summary>
    /// Reader for the string asset while loading. IsLoad sets it back to null once its contents are
    /// taken, and the non-empty table then keeps Init from starting another read.
    /// </summary>
    private static AliJsonFile g_stringDataFile = null;
    /// <summary>
    /// Receives the finished reader from IsLoad, so ChangeLang can pull another language's column
    /// later without reading the asset again.
    /// </summary>
    private static AliJsonFile g_stringDataFileTaihi = null;
    /// <summary>
    /// One id/text pair of the loaded table. The id is stored as object, but GetStringData casts it
    /// to string to compare.
    /// </summary>
    private class StringData
    {
        public StringData(object _id,string _data)
        {
            id=_id;
            data=_data;
        }
        public object id;
        public string data;
    }
    /// <summary>
    /// Flat list that GetStringData searches linearly. It is rebuilt on each language change, and
    /// IsLoad treats a non-empty list as loaded.
    /// </summary>
    private static List<StringData> g_stringData=new List<StringData>();
    /// <summary>
    /// Working play state, a separate object from the slots, so edits here leave the saved slots
    /// unchanged until NowDataSave.
    /// </summary>
    private static SaveData.GameData g_gameData = new SaveData.GameData();
    /// <summary>
    /// Serializes the settings and all three slots, but not the working data, into the fixed-size
    /// layout of SaveData.SaveDataToByte.
    /// </summary>
    public static byte[] GetSaveBin()
    {
        return SaveData.SaveDataToByte(g_saveData);
    }
    public static void SetSaveData(SaveData data)
    {
        g_saveData=data;
    }
    /// <summary>
    /// Copies the working state field by field into slot no (0 to 2), then stamps the slot with the
    /// current local time. The stamp must come after the copy because Copy does not carry the
    /// timestamp fields.
    /// </summary>
    public static void NowDataSave(int no)
    {
        g_saveData.gameData[no].Copy(g_gameData);
        g_saveData.gameData[no].SetSaveYMD();
    }
    /// <summary>
    /// Overwrites the working state with slot no. The slot's timestamp stays behind, since Copy
    /// skips it.
    /// </summary>
    public static void NowDataLoad(int no)
    {
        g_gameData.Copy(g_saveData.gameData[no]);
    }
    /// <summary>
    /// Returns the slot object itself, so changes made through it alter what GetSaveBin will write.
    /// </summary>
    public static SaveData.GameData GetGameData(int no)
    {
        return g_saveData.gameData[no];
    }
    public static void SetBGM(byte bgm)
    {
        g_saveData.bgm = bgm;
    }
    public static byte GetBGM()
    {
        return g_saveData.bgm;
    }
    public static void SetSE(byte se)
    {
        g_saveData.se = se;
    }
    public static byte GetSE()
    {
        return g_saveData.se;
    }
    public static bool GetVibration()
    {
        return g_saveData.vibration;
    }
    public static void SetVibration(bool set)
    {
        g_saveData.vibration = set;
    }
    
    public static bool IsPurchase()
    {
        return true;
    }
    public static bool IsOmakeAll()
    {
        return true;
    }
    /// <summary>
    /// Values come from position: FLAG_ID_NON is -1, SCRIPT1_FLAG is 0, and SCRIPT7_FLAG is 5
    /// because the names skip numbers. Each value is a bit index into the saved flag bytes, so
    /// inserting or reordering members moves existing saved flags. FLAG_MAX, here 19, fits within
    /// the 160 bits of the 20-byte flag array.
    /// </summary>
    public enum FLAG_ID
    {
        FLAG_ID_NON=-1,
        SCRIPT1_FLAG,
        SCRIPT2_FLAG,
        SCRIPT3_FLAG,
        SCRIPT4_FLAG,
        SCRIPT5_FLAG,
        SCRIPT7_FLAG,
        SCRIPT8_FLAG ,
        SCRIPT9_FLAG ,
        SCRIPT10_FLAG,
        SCRIPT11_FLAG,
        SCRIPT12_FLAG,
        SCRIPT13_FLAG,
        SCRIPT14_FLAG,
        SCRIPT16_FLAG,
        SCRIPT17_FLAG,
        SCRIPT18_FLAG,
        SCRIPT19_FLAG,
        FIRST_BOX_FLAG_WATER,
        FIRST_BOX_FLAG_EGG,
        
        FLAG_MAX
    };

    /// <summary>
    /// Flags change only the working data and are written to a slot by NowDataSave.
    /// </summary>
    public static void SetFlag(FLAG_ID no)
    {
        AliMain.SetBitArray(g_gameData.flag, (int)no);
    }
    public static void UnsetFlag(FLAG_ID no)
    {
        AliMain.UnsetBitArray(g_gameData.flag, (int)no);
    }
    public static bool IsFlag(FLAG_ID no)
    {
        return AliMain.GetBitArray(g_gameData.flag, (int)no);
    }

    /// <summary>
    /// no is a bit index into the 8-byte (64-bit) libraryFlag array of the working data.
    /// </summary>
    public static void SetLibraryFlag(int no)
    {
        AliMain.SetBitArray(g_gameData.libraryFlag, no);
    }
    public static bool IsLibraryFlag(int no)
    {
        return AliMain.GetBitArray(g_gameData.libraryFlag, no);
    }
    
    public static void SetLangChange(AliLanguage.ALI_LANGUAGE lang)
    {
        g_saveData.langChange = lang;
    }

    /// <summary>
    /// ALI_LANGUAGE_NON marks that no language has been chosen and saved yet.
    /// </summary>
    public static bool IsLangChange()
    {
        return g_saveData.langChange != AliLanguage.ALI_LANGUAGE.ALI_LANGUAGE_NON;
    }

    public static AliLanguage.ALI_LANGUAGE GetLangChange()
    {
        return g_saveData.langChange;
    }

    /// <summary>
    /// Replaces the working state with a fresh default GameData (money 1100, storage limit 10). The
    /// three save slots and the settings are untouched.
    /// </summary>
    public static void ResetSaveData()
    {
        g_gameData = new SaveData.GameData();
    }

    /// <summary>
    /// Returns the live settings array, so writes through it change what is saved.
    /// </summary>
    public static byte[] GetKeyData()
    {
        return g_saveData.keyData;
    }
    public static byte GetSaveKey(int no)
    {
        return g_saveData.keyData[no];
    }
    public static void SetKeyData(int id, byte no)
    {
        g_saveData.keyData[id] = no;
    }
    public static byte[] GetSaveKeyboard()
    {
        return g_saveData.keyBoardData;
    }
    public static byte GetSaveKeyboard(int no)
    {
        return g_saveData.keyBoardData[no];
    }
    public static void SetSaveKeyboard(int no,byte num)
    {
        g_saveData.keyBoardData[no]=num;
    }
    
    public static int GetStorageMax()
    {
        return g_gameData.storageMax;
    }
    /// <summary>
    /// Values above 80, the length of the storage arrays in GameData, are ignored and the old limit
    /// stays.
    /// </summary>
    public static void SetStorageMax(int no)
    {
        if(no<=80)
        {
            g_gameData.storageMax=no;
        }
    }
    public static int GetExp()
    {
        return g_gameData.exp;
    }
    public static void SetExp(int no)
    {
        g_gameData.exp = no;
    }
    public static int GetMoney()
    {
        return g_gameData.money;
    }
    public static void SetMoney(int no)
    {
        g_gameData.money=no;
    }

    public static short GetDay()
    {
        return g_gameData.day;
    }

    /// <summary>
    /// Moves the calendar on by no days. Stamina resets to 0, the day caps at 99, each character's
    /// day countdown drops by no and stops at 0, and each active quest's days left drop by no.
    /// </summary>
    public static bool AddDay(short no)
    { 
        // Stamina is zeroed even when no is 0.
        g_gameData.stamina = 0;
        g_gameData.day+=no;
        // Example: day 98 plus 3 gives 101, which is capped to 99.
        if(g_gameData.day>99)
        {
            g_gameData.day=99;
        }
        for (int i = 0; i < g_gameData.charaData.Length; i++)
        {
            g_gameData.charaData[i].day-= no;
            // Example: a countdown of 2 with no = 3 drops to -1 and is clamped to 0.
            if (g_gameData.charaData[i].day < 0)
            {
                g_gameData.charaData[i].day = 0;
            }
        }
        // ret records whether any quest ran out. The method returns false in that case and true
        // otherwise.
        bool ret=false;
        for (int i = 0; i < g_gameData.questId.Length; i++)
        {
            // A quest id of 0 marks an empty slot, which is skipped.
            if (g_gameData.questId[i] > 0)
            {
                g_gameData.questDay[i]-=no;
                // When the days left reach 0 or below, the id is cleared to free the slot for
                // AddQuest, and contribution drops by 5, floored at 0. questDay keeps the value it
                // reached.
                if (g_gameData.questDay[i] <= 0)
                {
                    ret = true;
                    g_gameData.questId[i] = 0;
                    AddContribution(-5);
                }
            }
        }
        return !ret;
    }
    public static short GetStamina()
    {
        return g_gameData.stamina;
    }

    public static void SetStamina(short no)
    {
        g_gameData.stamina=no;
    }
    public static short GetContribution()
    {
        return g_gameData.contribution;
    }

    public static void SetContribution(short no)
    {
        g_gameData.contribution = no;
    }

    /// <summary>
    /// Adds add and clamps the result to 0–999. For example, 3 plus -5 gives -2, stored as 0, and
    /// 998 plus 5 gives 1003, stored as 999.
    /// </summary>
    public static void AddContribution(short add)
    {
        g_gameData.contribution += add;
        if (g_gameData.contribution < 0)
        {
            g_gameData.contribution = 0;
        } 
        if (g_gameData.contribution > 999)
        {
            g_gameData.contribution = 999;
        }
    }

    /// <summary>
    /// questId and questDay are parallel arrays of three entries, and these getters return the live
    /// arrays.
    /// </summary>
    public static int[] GetQuest()
    {
        return g_gameData.questId;
    }
    public static int[] GetQuestDay()
    {
        return g_gameData.questDay;
    }
    public static void SetQuest(int no,int id)
    {
        g_gameData.questId[no]=id;
    }
    public static void SetQuestDay(int no, int d)
    {
        g_gameData.questDay[no] = d;
    }
    /// <summary>
    /// True when some quest slot has id 0. Check it before AddQuest, which does nothing when every
    /// slot is taken.
    /// </summary>
    public static bool IsAddQuest()
    {
        for (int i = 0; i < g_gameData.questId.Length; i++)
        {
            if (g_gameData.questId[i] == 0)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Fills the first slot whose id is 0 with the id and its day count. The break keeps one call
    /// from filling more than one slot.
    /// </summary>
    public static void AddQuest(int id, int day)
    {
        for (int i = 0; i < g_gameData.questId.Length; i++)
        {
            if (g_gameData.questId[i] == 0)
            {
                g_gameData.questId[i] = id;
                g_gameData.questDay[i] = day;
                break;
            }
        }
    }
    
    /// <summary>
    /// The item getters return the live parallel arrays of GameData. The id at index i goes with
    /// the count at the same index in the matching Num array.
    /// </summary>
    public static int[] GetItemId()
    {
        return g_gameData.itemId;
    }

    
    public static int[] GetItemNum()
    {
        return g_gameData.itemNum;
    }

    public static int[] GetStorageItemId()
    {
        return g_gameData.storageItemId;
    }
    
    public static int[] GetStorageItemNum()
    {
        return g_gameData.storageItemNum;
    }
    

    public static int[] GetPresentBoxItemId()
    {
        return g_gameData.presentBoxItemId;
    }

    /// <summary>
    /// Puts id into the first empty (0) entry of the 100-entry box and returns false when none is
    /// free. Unlike AddQuest, it reports a full box to the caller.
    /// </summary>
    public static bool AddPresentBoxItem(int id)
    {
        for (int i = 0; i < g_gameData.presentBoxItemId.Length; i++)
        {
            if (g_gameData.presentBoxItemId[i] == 0)
            {
                g_gameData.presentBoxItemId[i] = id;
                return true;
            }
        }
        return false;
    }
    public static bool IsAddPresentBoxItem()
    {
        for (int i = 0; i < g_gameData.presentBoxItemId.Length; i++)
        {
            if (g_gameData.presentBoxItemId[i] == 0)
            {
                return true;
            }
        }
        return false;
    }

    public static int[] GetAlchemyItemId()
    {
        return g_gameData.alchemyItemId;
    }
    
    public static int[] GetAlchemyItemNum()
    {
        return g_gameData.alchemyItemNum;
    }

    public static int[] GetSynthesisItemId()
    {
        return g_gameData.synthesisItemId;
    }

    /// <summary>
    /// Character ids are 1-based: id 1 maps to charaData[0], and valid ids run from 1 to 6. An id
    /// of 0 or above 6 throws IndexOutOfRangeException.
    /// </summary>
    public static int GetCharaExp(int id)
    {
        return g_gameData.charaData[id-1].exp;
    }
    /// <summary>
    /// Experience is capped only from above; for example, 9990 plus 20 stores 9999.
    /// </summary>
    public static void AddCharaExp(int id,int num)
    {
        g_gameData.charaData[id - 1].exp += num;
        if (g_gameData.charaData[id - 1].exp > 9999)
        {
            g_gameData.charaData[id - 1].exp = 9999;
        }
    }
    /// <summary>
    /// Returns a character's map and its day countdown, which AddDay lowers as days pass.
    /// </summary>
    public static void GetCharaMap(int id, out short map,out  short day)
    {
        map = g_gameData.charaData[id - 1].map;
        day = g_gameData.charaData[id - 1].day;
    }
    public static void SetCharaMap(int id, short map,short day)
    {
        g_gameData.charaData[id - 1].map = map;
        g_gameData.charaData[id - 1].day=day;
    }

    /// <summary>
    /// Clears the calendar, every character's map and countdown, and all quests. Items, money, exp,
    /// flags, contribution and stamina are kept.
    /// </summary>
    public static void EndReset()
    {
        g_gameData.day = 0;
        for (int i = 0; i < g_gameData.charaData.Length; i++)
        {
            g_gameData.charaData[i].map = 0;
            g_gameData.charaData[i].day = 0;
        }
        for (int i = 0; i < g_gameData.questId.Length; i++)
        {
            g_gameData.questId[i] = 0;
            g_gameData.questDay[i] = 0;
        }
    }
    public static void SetTitleFirst()
    {
        g_titleFirst = false;
    }
    public static bool IsTitleFirst()
    {
        return g_titleFirst;
    }

    //string
    public static void Init(TextAsset RawTextFile)
    {
        // Starts a read only when no reader exists and no strings are loaded, so repeated calls
        // during or after loading do nothing.
        if (g_stringDataFile==null && g_stringData.Count<=0)
        {
            g_stringDataFile=new AliJsonFile(RawTextFile);
        }
    }

    /// <summary>
    /// Rebuilds the table from the kept reader, using the language name AliLanguage currently
    /// reports. It needs IsLoad to have finished, because g_stringDataFileTaihi is null before
    /// that. The id and data arrays are paired by index.
    /// </summary>
    public static void ChangeLang()
    {
        string[] id=g_stringDataFileTaihi.GetIdArray();
        string langName=AliLanguage.GetLanguageName();
        string[] data=g_stringDataFileTaihi.GetDataArray(langName);
        g_stringData.Clear();
        for(int i=0;i<id.Length;i++)
        {
            g_stringData.Add(new StringData(id[i],data[i]));
        }
    }
    /// <summary>
    /// Order matters: the choice is stored in the save settings, AliLanguage is switched, and only
    /// then does ChangeLang read the new language name.
    /// </summary>
    public static void ChangeLanguage(AliLanguage.ALI_LANGUAGE lang)
    {
        SetLangChange(lang);
        AliLanguage.ChangeLang(lang);
        ChangeLang();
    }
    
    //全データロードOKかどうか
    public static bool IsLoad()
    {
        // An empty table means loading has not started or has not finished. Without a prior Init
        // call there is no reader, so the result is false.
        if (g_stringData.Count<=0)
        {
            if (g_stringDataFile == null)
            {
                return false;
            }else
            {
                //ロード完了した
                if (g_stringDataFile.IsReadEnd())
                {
                    // The reader is moved to g_stringDataFileTaihi and cleared, and the table is
                    // filled. Later calls then see a non-empty table and return true at once.
                    string[] id=g_stringDataFile.GetIdArray();
                    string langName=AliLanguage.GetLanguageName();
                    string[] data=g_stringDataFile.GetDataArray(langName);
                    g_stringDataFileTaihi = g_stringDataFile;
                    g_stringDataFile = null;
                    for(int i=0;i<id.Length;i++)
                    {
                        g_stringData.Add(new StringData(id[i],data[i]));
                    }
                }
                else
                {
                    //ロード中
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Linear search by exact id. Returns the first matching text, or an empty string when nothing
    /// matches or the strings are not loaded yet.
    /// </summary>
    public static string GetStringData(string id)
    {
        for (int i = 0; i < g_stringData.Count; i++)
        {
            if((string)g_stringData[i].id == id)
            {
                return g_stringData[i].data;
            }
        }
        return "";
    }
}
