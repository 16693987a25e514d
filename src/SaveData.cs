/*
 * Defines the whole persisted state and its binary form. SaveData holds the shared settings (sound
 * values, vibration, input bindings, chosen language) and three GameData slots. GameData holds one
 * play state with items, quests, flags and per-character CharaData, and can copy or reset itself.
 * SaveDataToByte and SaveDataFromByte walk the same fields in the same order with a running pos,
 * writing integers little-endian through the SetByte helpers. Any field that is added, removed or
 * resized must therefore change both methods and SaveDataByteSize together.
 */
using System;
using UnityEngine;

public class SaveData
{
    public int version = 1000;
    public byte bgm = 255;
    public byte se = 255;
    public bool vibration =true;
    /// <summary>
    /// Stays ALI_LANGUAGE_NON until a language is chosen, and is stored in the save as a 4-byte
    /// int.
    /// </summary>
    public AliLanguage.ALI_LANGUAGE langChange =
        AliLanguage.ALI_LANGUAGE.ALI_LANGUAGE_NON;
    /// <summary>
    /// One byte per input key, sized by the enum. The constructor writes indices 0 to 21, so
    /// INPUT_KEY_MAX must be at least 22 or construction throws.
    /// </summary>
    public byte[] keyData = new byte[(int)GameInput.INPUT_KEY_ID.INPUT_KEY_MAX];

    /// <summary>
    /// Default keyboard bindings, 22 entries. The array length is part of the byte layout, so
    /// adding entries changes the save size.
    /// </summary>
    public byte[] keyBoardData = new byte[]{
        15,33,18,20,
        40,38,63,64,
        61,62,37,
        19,31,32,

        23,27,24,
        26,

        92,86,88,90
    };

    /// <summary>
    /// Exactly three slots. The array holds nulls until the constructor fills each entry with a
    /// fresh GameData.
    /// </summary>
    public GameData[] gameData = new GameData[3];

    public SaveData()
    {
        // Default bindings. SaveDataFromByte overwrites every keyData byte when loading.
        keyData[0] = 6;
        keyData[1] = 5;
        keyData[2] = 7;
        keyData[3] = 4;
        keyData[4] = 13;
        keyData[5] = 12;
        keyData[6] = 255;
        keyData[7] = 255;
        keyData[8] = 255;
        keyData[9] = 255;
        keyData[10] = 10;
        keyData[11] = 11;
        keyData[12] = 32;
        keyData[13] = 33;
        keyData[14] = 0;
        keyData[15] = 1;
        keyData[16] = 2;
        keyData[17] = 3;
        keyData[18] = 255;
        keyData[19] = 255;
        keyData[20] = 255;
        keyData[21] = 255;
        
        // Every slot must hold an object, because the serializers and Copy read each slot's fields
        // directly.
        for (int i=0;i<gameData.Length;i++)
        {
            gameData[i] = new GameData();
        }
    }

    /// <summary>
    /// Writes set as four little-endian bytes starting at bin_no; for example, 1100 (0x44C) becomes
    /// 4C 04 00 00. The caller advances its own position afterward.
    /// </summary>
    public static void SetByteFromInt(byte[] bin, int set, int bin_no = 0)
    {
        for (int i = 0; i < 4; i++)
        {
            bin[bin_no + i] = (byte)((set >> (i * 8)) & 0xff);
        }
    }
    /// <summary>
    /// Works like the int version with two bytes. set is widened to int before the shift, and the
    /// &amp; 0xff mask keeps one byte each time, so -1 becomes FF FF.
    /// </summary>
    public static void SetByteFromShort(byte[] bin, short set, int bin_no = 0)
    {
        for (int i = 0; i < 2; i++)
        {
            bin[bin_no + i] = (byte)((set >> (i * 8)) & 0xff);
        }
    }
    /// <summary>
    /// Reassembles four little-endian bytes; for example, 4C 04 00 00 gives 1100. The top byte
    /// shifted by 24 restores the sign bit.
    /// </summary>
    public static int SetByteToInt(byte[] bin, int bin_no = 0)
    {
        int ret = 0;
        for (int i = 0; i < 4; i++)
        {
            ret |= bin[bin_no + i] << (i * 8);
        }
        return ret;
    }
    /// <summary>
    /// In this unchecked context the cast to short turns a high byte of FF into -256. FF FF
    /// therefore reads back as -1, so negative shorts round-trip.
    /// </summary>
    public static short SetByteToShort(byte[] bin, int bin_no = 0)
    {
        short ret = 0;
        for (int i = 0; i < 2; i++)
        {
            ret |= (short)(bin[bin_no + i] << (i * 8));
        }
        return ret;
    }
    /// <summary>
    /// Must equal the bytes the writer produces. Seven header bytes, 22 keyboard bytes and a 4-byte
    /// language make 33, plus 22 keyData bytes, plus three slots of 2501 bytes each (7503), for
    /// 7558. A different INPUT_KEY_MAX changes this sum.
    /// </summary>
    public static int SaveDataByteSize()
    {
        return 7558;
    }

    public static byte[] SaveDataToByte(SaveData data)
    {
        // The buffer is sized from SaveDataByteSize, so writing past that size throws
        // IndexOutOfRangeException.
        byte[] bin = new byte[SaveDataByteSize()];
        int pos = 0;
        SetByteFromInt(bin, data.version, 0);
        pos += 4;
        bin[pos++] = data.bgm;
        bin[pos++] = data.se;
        // Vibration is bit 0 of a single option byte, and the other seven bits are written as 0.
        byte option = 0;
        if (data.vibration)
        {
            option |= 1;
        }
        bin[pos++] = option;
        for (int i = 0; i < data.keyData.Length; i++)
        {
            bin[pos + i] = data.keyData[i];
        }
        pos += data.keyData.Length;
        for (int i = 0; i < data.keyBoardData.Length; i++)
        {
            bin[pos + i] = data.keyBoardData[i];
        }
        pos += data.keyBoardData.Length;
        SetByteFromInt(bin, (int)data.langChange, pos);
        pos += 4;
        // Each slot is written in the field order SaveDataFromByte reads. Paired arrays are
        // interleaved per index, e.g. questId[0], questDay[0], questId[1].
        for (int no = 0; no < data.gameData.Length; no++)
        {
            GameData game = data.gameData[no];
            for (int i = 0; i < game.flag.Length; i++)
            {
                bin[pos + i] = game.flag[i];
            }
            pos += game.flag.Length;
            for (int i = 0; i < game.libraryFlag.Length; i++)
            {
                bin[pos + i] = game.libraryFlag[i];
            }
            pos += game.libraryFlag.Length;
            SetByteFromInt(bin, game.storageMax, pos);
            pos += 4;
            SetByteFromInt(bin, game.exp, pos);
            pos += 4;
            SetByteFromInt(bin, game.money, pos);
            pos += 4;
            SetByteFromShort(bin, game.day, pos);
            pos += 2;
            SetByteFromShort(bin, game.stamina, pos);
            pos += 2;
            SetByteFromShort(bin, game.contribution, pos);
            pos += 2;
            for (int i = 0; i < game.questId.Length; i++)
            {
                SetByteFromInt(bin, game.questId[i], pos);
                pos += 4;
                SetByteFromInt(bin, game.questDay[i], pos);
                pos += 4;
            }
            for (int i = 0; i < game.itemId.Length; i++)
            {
                SetByteFromInt(bin, game.itemId[i], pos);
                pos += 4;
                SetByteFromInt(bin, game.itemNum[i], pos);
                pos += 4;
            }
            for (int i = 0; i < game.storageItemId.Length; i++)
            {
                SetByteFromInt(bin, game.storageItemId[i], pos);
                pos += 4;
                SetByteFromInt(bin, game.storageItemNum[i], pos);
                pos += 4;
            }
            for (int i = 0; i < game.presentBoxItemId.Length; i++)
            {
                SetByteFromInt(bin, game.presentBoxItemId[i], pos);
                pos += 4;
            }
            for (int i = 0; i < game.alchemyItemId.Length; i++)
            {
                SetByteFromInt(bin, game.alchemyItemId[i], pos);
                pos += 4;
                SetByteFromInt(bin, game.alchemyItemNum[i], pos);
                pos += 4;
            }
            for (int i = 0; i < game.synthesisItemId.Length; i++)
            {
                SetByteFromInt(bin, game.synthesisItemId[i], pos);
                pos += 4;
            }
            for (int i = 0; i < game.charaData.Length; i++)
            {
                SetByteFromInt(bin, game.charaData[i].exp, pos);
                pos += 4;
                SetByteFromShort(bin, game.charaData[i].map, pos);
                pos += 2;
                SetByteFromShort(bin, game.charaData[i].day, pos);
                pos += 2;
            }
            // The save time takes 7 bytes: the year as a short, then month, day, hour, minute and
            // second as single bytes.
            SetByteFromShort(bin, game.saveYear, pos);
            pos += 2;
            bin[pos++] = game.saveMonth;
            bin[pos++] = game.saveDay;
            bin[pos++] = game.saveTime;
            bin[pos++] = game.saveMin;
            bin[pos++] = game.saveSec;
        }
        return bin;
    }

    /// <summary>
    /// Rebuilds a SaveData from bytes laid out by SaveDataToByte. A buffer shorter than
    /// SaveDataByteSize gives null, and extra trailing bytes are ignored.
    /// </summary>
    public static SaveData SaveDataFromByte(byte[] bin)
    {
        int pos = 0;
        Debug.Log("SaveDataSize:" + SaveDataByteSize().ToString());
        if (bin.Length < SaveDataByteSize())
        {
            return null;
        }
        SetByteToInt(bin, 0);
        pos += 4;
        // A fresh SaveData supplies correctly sized arrays and slot objects. The read loops take
        // their lengths from it, so those sizes must match the ones used when writing.
        SaveData data = new SaveData();
        data.bgm = bin[pos++];
        data.se = bin[pos++];
        // Only bit 0 of the option byte is read.
        data.vibration = (bin[pos] & 1) != 0;
        pos++;
        for (int i = 0; i < data.keyData.Length; i++)
        {
            data.keyData[i] = bin[pos + i];
        }
        pos += data.keyData.Length;
        for (int i = 0; i < data.keyBoardData.Length; i++)
        {
            data.keyBoardData[i] = bin[pos + i];
        }
        pos += data.keyBoardData.Length;
        // The stored int is read back and cast to the language enum.
        data.langChange = (AliLanguage.ALI_LANGUAGE)SetByteToInt(bin, pos);
        pos += 4;
        for (int no = 0; no < data.gameData.Length; no++)
        {
            GameData game = data.gameData[no];
            for (int i = 0; i < game.flag.Length; i++)
            {
                game.flag[i] = bin[pos + i];
            }
            pos += game.flag.Length;
            for (int i = 0; i < game.libraryFlag.Length; i++)
            {
                game.libraryFlag[i] = bin[pos + i];
            }
            pos += game.libraryFlag.Length;
            game.storageMax = SetByteToInt(bin, pos);
            pos += 4;
            game.exp = SetByteToInt(bin, pos);
            pos += 4;
            game.money = SetByteToInt(bin, pos);
            pos += 4;
            game.day = SetByteToShort(bin, pos);
            pos += 2;
            game.stamina = SetByteToShort(bin, pos);
            pos += 2;
            game.contribution = SetByteToShort(bin, pos);
            pos += 2;
            for (int i = 0; i < game.questId.Length; i++)
            {
                game.questId[i] = SetByteToInt(bin, pos);
                pos += 4;
                game.questDay[i] = SetByteToInt(bin, pos);
                pos += 4;
            }
            for (int i = 0; i < game.itemId.Length; i++)
            {
                game.itemId[i] = SetByteToInt(bin, pos);
                pos += 4;
                game.itemNum[i] = SetByteToInt(bin, pos);
                pos += 4;
            }
            for (int i = 0; i < game.storageItemId.Length; i++)
            {
                game.storageItemId[i] = SetByteToInt(bin, pos);
                pos += 4;
                game.storageItemNum[i] = SetByteToInt(bin, pos);
                pos += 4;
            }
            for (int i = 0; i < game.presentBoxItemId.Length; i++)
            {
                game.presentBoxItemId[i] = SetByteToInt(bin, pos);
                pos += 4;
            }
            for (int i = 0; i < game.alchemyItemId.Length; i++)
            {
                game.alchemyItemId[i] = SetByteToInt(bin, pos);
                pos += 4;
                game.alchemyItemNum[i] = SetByteToInt(bin, pos);
                pos += 4;
            }
            for (int i = 0; i < game.synthesisItemId.Length; i++)
            {
                game.synthesisItemId[i] = SetByteToInt(bin, pos);
                pos += 4;
            }
            for (int i = 0; i < game.charaData.Length; i++)
            {
                game.charaData[i].exp = SetByteToInt(bin, pos);
                pos += 4;
                game.charaData[i].map = SetByteToShort(bin, pos);
                pos += 2;
                game.charaData[i].day = SetByteToShort(bin, pos);
                pos += 2;
            }
            game.saveYear = SetByteToShort(bin, pos);
            pos += 2;
            game.saveMonth = bin[pos++];
            game.saveDay = bin[pos++];
            game.saveTime = bin[pos++];
            game.saveMin = bin[pos++];
            game.saveSec = bin[pos++];
        }
        // Logs how many bytes were consumed, for comparison with the size logged at the start.
        Debug.Log("SaveDataSize:" + pos.ToString());
        return data;
    }

    /// <summary>
    /// One play state. The array lengths are fixed and part of the save layout. Paired arrays
    /// (questId/questDay, itemId/itemNum, storageItemId/storageItemNum,
    /// alchemyItemId/alchemyItemNum) share one index per entry.
    /// </summary>
    public class GameData
    {
        /// <summary>
        /// 20 bytes give 160 flag bits for the FLAG_ID values.
        /// </summary>
        public byte[] flag = new byte[20];
        /// <summary>
        /// 8 bytes give 64 library flag bits.
        /// </summary>
        public byte[] libraryFlag = new byte[8];
        public int exp = 0;
        /// <summary>
        /// These starting values are set again in ResetSaveData, which the constructor calls, so
        /// the two places must agree.
        /// </summary>
        public int storageMax = 10;
        public int money = 1100;
        public short day=0;
        public short stamina=0;
        public short contribution=0;
        /// <summary>
        /// An id of 0 marks an empty quest slot.
        /// </summary>
        public int[] questId = new int[3];
        public int[] questDay = new int[3];
        public int[] itemId= new int[64];
        public int[] itemNum= new int[64];

        public int[] storageItemId = new int[80];
        public int[] storageItemNum = new int[80];

        public int[] presentBoxItemId = new int[100];
        public int[] alchemyItemId = new int[100];
        public int[] alchemyItemNum = new int[100];
        public int[] synthesisItemId= new int[6];

        /// <summary>
        /// Holds nulls until ResetSaveData, run from the constructor, creates each CharaData.
        /// </summary>
        public CharaData[] charaData = new CharaData[6];

        public short saveYear=0;
        public byte saveMonth=0;
        public byte saveDay=0;
        public byte saveTime=0;
        public byte saveMin=0;
        public byte saveSec=0;

        
        public GameData()
        {
            // Ensures every array element and CharaData has its default value before use.
            ResetSaveData();
        }
        // 保存の年月日セット
        public void SetSaveYMD()
        {
            // Uses local time. The hour goes into saveTime, and the year fits in a short.
            System.DateTime now = System.DateTime.Now;
            saveYear =(short) now.Year;
            saveMonth = (byte)now.Month;
            saveDay = (byte)now.Day;
            saveTime= (byte)now.Hour;
            saveMin=(byte)now.Minute;
            saveSec=(byte)now.Second;
        }
        // セーブデータのコピー
        public void Copy(GameData data)
        {
            // Copies element by element into this object's own arrays, so the two GameData objects
            // keep separate arrays. The source arrays must be at least as long as these.
            for (int i = 0; i < flag.Length; i++)
            {
                flag[i] = data.flag[i];
            }
            for (int i = 0; i < libraryFlag.Length; i++)
            {
                libraryFlag[i] = data.libraryFlag[i];
            }
            storageMax = data.storageMax;
            day = data.day;
            exp = data.exp;
            money = data.money;
            stamina = data.stamina;
            contribution = data.contribution;
            for (int i=0;i<questId.Length;i++)
            {
                questId[i]=data.questId[i];
                questDay[i] = data.questDay[i];
            }
            for (int i = 0; i < itemId.Length; i++)
            {
                itemId[i] = data.itemId[i];
                itemNum[i] = data.itemNum[i];
            }
            for (int i = 0; i < storageItemId.Length; i++)
            {
                storageItemId[i] = data.storageItemId[i];
                storageItemNum[i] = data.storageItemNum[i];
            }
            for (int i = 0; i < presentBoxItemId.Length; i++)
            {
                presentBoxItemId[i] = data.presentBoxItemId[i];
            }
            for (int i = 0; i < alchemyItemId.Length; i++)
            {
                alchemyItemId[i] = data.alchemyItemId[i];
                alchemyItemNum[i] = data.alchemyItemNum[i];
            }
            for (int i = 0; i < synthesisItemId.Length; i++)
            {
                synthesisItemId[i] = data.synthesisItemId[i];
            }
            for (int i = 0; i < charaData.Length; i++)
            {
                // Characters are copied through CharaData.Copy, not by reference, so each slot
                // keeps its own character objects. The save timestamp fields are not copied at
                // all.
                charaData[i].Copy(data.charaData[i]);
            }
            

        }
        // 初期化
        public void ResetSaveData()
        {
            // Restores new-game defaults: zeroed flags, items, quests and timestamp, a storage
            // limit of 10 and money of 1100.
            for (int i = 0; i < flag.Length; i++)
            {
                flag[i] = 0;
            }
            for (int i = 0; i < libraryFlag.Length; i++)
            {
                libraryFlag[i] = 0;
            }
            storageMax = 10;
            day = 0;
            exp = 0;
            money = 1100;
            stamina = 0;
            contribution = 0;
            for (int i = 0; i < questId.Length; i++)
            {
                questId[i] =0;
                questDay[i] = 0;
            }
            for (int i = 0; i < itemId.Length; i++)
            {
                itemId[i]=0;
                itemNum[i] = 0;
            }
            for (int i = 0; i < storageItemId.Length; i++)
            {
                storageItemId[i]=0;
                storageItemNum[i] = 0;
            }
            for (int i = 0; i < presentBoxItemId.Length; i++)
            {
                presentBoxItemId[i] = 0;
            }
            for (int i = 0; i < alchemyItemId.Length; i++)
            {
                alchemyItemId[i] = 0;
                alchemyItemNum[i] = 0;
            }
            for (int i = 0; i < synthesisItemId.Length; i++)
            {
                synthesisItemId[i] = 0;
            }
            for (int i = 0; i < charaData.Length; i++)
            {
                // New CharaData objects replace the old ones, so a reference kept to a previous
                // character object no longer reaches this GameData.
                charaData[i] = new CharaData();
            }
            saveYear = 0;
            saveMonth = 0;
            saveDay = 0;
            saveTime = 0;
            saveMin = 0;
            saveSec = 0;

        }

        public class CharaData
        {
            /// <summary>
            /// Capped at 9999 by GlobalData.AddCharaExp, while day is the countdown that
            /// GlobalData.AddDay lowers.
            /// </summary>
            public int exp;
            public short map;
            public short day;
            public CharaData()
            {
                exp = 0;
                map = 0;
                day = 0;
            }
            /// <summary>
            /// Copies the values, not the reference, and is called by GameData.Copy.
            /// </summary>
            public void Copy(CharaData data)
            {
                exp = data.exp;
                map = data.map;
                day= data.day;
            }


        }
    }
   
}
