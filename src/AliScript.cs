/*
 * Plays a visual-novel style script. SetScript loads a binary script asset and a string table.
 * Update builds id lists from the strings, decodes the script's 32-bit words into command objects,
 * starts the background and character loads, and waits for every instance to exist. After
 * StartScript, ScriptMove runs commands until one waits for text, a choice, a fade or tweens,
 * while Update advances tweens and handles skip and choice input. Jumps target JUMP labels, flags
 * live in a caller's bit array, and callbacks serve script functions, sounds, voices and a
 * condition table.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Usual call order: SetScript, then the optional SetCharaData, SetBgNode, SetFunction and callback
/// setters, then poll IsScriptLoad until it is true, then StartScript. Update does all loading and
/// stepping, and IsStop turns true again once execution has run past the last command.
/// </summary>
public class AliScript : MonoBehaviour
{
    /// <summary>
    /// Fade target for BWOI commands. When it is null, a BWOI command still sets m_bwoiFlag, but
    /// Update clears the flag later in the same frame, so execution resumes on the next frame.
    /// </summary>
    BOMatScript m_bwoiNode = null;

    public Transform m_charaNode;
    public Transform m_bgNode;
    public Text m_nameText;
    public AliText m_windowText;

    /// <summary>
    /// Index of the chosen option. ScriptMove sets it to -1 when a choice opens,
    /// OnSelectButtonClick stores the clicked index, and Update reads it while m_selectWait is 1.
    /// </summary>
    int m_selectButtonNo = 0;
    public AliScriptSelectButton m_selectButton;

    /// <summary>
    /// Starts true, so Update loads and decodes but runs no command until StartScript clears it.
    /// ScriptMove sets it back to true after the last command.
    /// </summary>
    bool m_stop = true;
    /// <summary>
    /// True while a text line with a positive text id is shown. ScriptMove is not called again
    /// until the skip path in Update clears it.
    /// </summary>
    bool m_wait;
    /// <summary>
    /// Set by TouchFunc or by the choice path. For one Update it forces every tween to its end,
    /// calls TextSkip on each character and sends a click to the text window, and then it is
    /// cleared.
    /// </summary>
    bool m_textSkip;
    /// <summary>
    /// While true, the skip path plays no sound effect; it is reset to false after each skip and
    /// after each choice.
    /// </summary>
    bool m_selectSe;

    /// <summary>
    /// Index of the next command in m_scriptData; it is reset to 0 on each decode and moved by
    /// SetJumpNo.
    /// </summary>
    int m_scriptNo;
    /// <summary>
    /// Set to 1 while a choice is open. It blocks TouchFunc and the text-advance path, and Update
    /// drops it to 0 once an option has been picked.
    /// </summary>
    int m_selectWait;

    /// <summary>
    /// Bit flags read and written by SET_FLAG and CHECK_FLAG, 32 per int. The array reference comes
    /// from the caller, so changes are visible to whoever passed it in.
    /// </summary>
    int[] m_flag;

    /// <summary>
    /// True while a fade started by a BWOI command runs; it keeps ScriptMove from being called
    /// until Update sees the fade finish.
    /// </summary>
    bool m_bwoiFlag;

    /// <summary>
    /// Decoded commands in file order; m_scriptNo and SetJumpNo both index into this list.
    /// </summary>
    List<ADV_DATA_CLASS> m_scriptData;

    /// <summary>
    /// Set when a character entry is added or moved to the end of m_charaData; Update then realigns
    /// the child order once all characters have loaded.
    /// </summary>
    bool m_charaLoad;

    /// <summary>
    /// Shared callback shape. For script functions the first argument is the command's int argument
    /// array, and the return is a label id (0 or more) or an ALI_SCRIPT_FUNCTION_RETURN value. For
    /// conditions it is a ConditonFuncData, and 0 means the clause fails. For sound effects it is
    /// an int pair.
    /// </summary>
    public delegate int AliScriptFunc(object scriptData, object setData);
    /// <summary>
    /// Registered script functions keyed by id; SetFunction keeps each id to a single entry.
    /// </summary>
    List<AliScriptFuncData> m_function = new List<AliScriptFuncData>();
    public delegate void AliVoiceFunc(int no);
    /// <summary>
    /// Called for each text command with that command's voice field as stored.
    /// </summary>
    AliVoiceFunc m_voiceFunc;

    /// <summary>
    /// Non-null from SetScript until Update has copied its entries into the two lists below;
    /// IsScriptLoad treats null as meaning the strings are ready.
    /// </summary>
    AliJsonString m_stringDataFile;
    /// <summary>
    /// Name and text strings keyed by the numeric suffix of their key. Lookups are linear and
    /// return an empty string for an unknown id.
    /// </summary>
    List<StringIdData> m_nameString;
    List<StringIdData> m_textString;

    /// <summary>
    /// Characters and backgrounds. An entry's obj stays null while its asset is still
    /// instantiating, and Update runs no command while any obj is null. List order of characters is
    /// also the order Update asks them to take.
    /// </summary>
    List<ScriptCharaData> m_charaData = new List<ScriptCharaData>();
    List<ScriptBgData> m_bgData = new List<ScriptBgData>();

    #region condition
    public enum ADV_CONDITON
    {
        ADV_CONDITION_EQ = 1,
        ADV_CONDITION_NOT_EQ = 2,
        ADV_CONDITION_ABOVE = 3,
        ADV_CONDITION_ABOVE_EQ = 4,
        ADV_CONDITION_BELOW = 5,
        ADV_CONDITION_BELOW_EQ = 6,
    }

    /// <summary>
    /// Condition table of 32-bit words, set when its Addressables load completes. ConditionIsLoad
    /// reports whether that has happened, and OnDestroy releases it.
    /// </summary>
    TextAsset m_conditionDataFile;
    /// <summary>
    /// False until Update has decoded the current script asset; SetScript clears it so that a new
    /// asset is decoded again.
    /// </summary>
    bool m_scriptInit;

    /// <summary>
    /// Evaluates one condition clause; CheckCondition passes it m_conditionFunctionData as the
    /// second argument.
    /// </summary>
    AliScriptFunc m_conditionFunction = null;
    object m_conditionFunctionData;

    /// <summary>
    /// Holds the three words of one clause, passed to the condition callback exactly as read from
    /// the table.
    /// </summary>
    public class ConditonFuncData
    {
        public int f;
        public int c;
        public int n;

        public ConditonFuncData(int _f, int _c, int _n)
        {
            f = _f;
            c = _c;
            n = _n;
        }
    }
    #endregion

    #region data
    /// <summary>
    /// First element of the int pair sent to the sound callback. The skip path sends {TEXT_SKIP_SE,
    /// 0} when the text window reports the click advanced and {TEXT_SKIP_SE, BUTTON_SELECT_SE}
    /// otherwise. OnSelectButtonClick sends {BUTTON_SELECT_SE, option index}.
    /// </summary>
    public const int TEXT_SKIP_SE = 0;
    public const int BUTTON_SELECT_SE = 1;
    #endregion

    public enum ADV_LOAD_KIND
    {
        ADV_LOAD_THEMA = 0,
        ADV_LOAD_BACKGRAOUND = 1,
        ADV_LOAD_CHERACTER = 2,
        ADV_LOAD_NUM
    }

    /// <summary>
    /// Command codes, stored as the first word of each command. The decoder in Update fixes how
    /// many words follow each code, except TEXT and FUNCTION, which carry their own counts.
    /// </summary>
    public enum ADV_DATA_KIND
    {
        ADV_DATA_KIND_BG = 1,
        ADV_DATA_KIND_CHARA = 2,
        ADV_DATA_KIND_TEXT = 3,
        ADV_DATA_KIND_JUMP = 4,
        ADV_DATA_KIND_MOVE = 5,
        ADV_DATA_KIND_BWOI = 6,
        ADV_DATA_KIND_CHARA_MOVE = 7,
        ADV_DATA_KIND_CHARA_OFF = 8,
        ADV_DATA_KIND_CHARA_SET_FACE = 9,
        ADV_DATA_KIND_SET_FLAG = 10,
        ADV_DATA_KIND_CHECK_FLAG = 11,
        ADV_DATA_KIND_LOAD_BG = 12,
        ADV_DATA_KIND_LOAD_CHARA = 13,
        ADV_DATA_KIND_LOAD_WAIT = 14,
        ADV_DATA_KIND_FUNCTION = 15,
        ADV_DATA_KIND_CHARA_MOVE_WAIT = 16,
        ADV_DATA_KIND_CHARA_ROT = 17,
        ADV_DATA_KIND_CHARA_SCALE = 18,
    };

    /// <summary>
    /// Base of every decoded command. ScriptMove switches on kind and casts to the matching
    /// subclass, so kind and subclass must agree.
    /// </summary>
    private class ADV_DATA_CLASS
    {
        public ADV_DATA_KIND kind;

        public ADV_DATA_CLASS(ADV_DATA_KIND _kind)
        {
            kind = _kind;
        }
    }

    private class AliScriptFuncData
    {
        public int id;
        public AliScriptFunc func;
        public object setData;

        public AliScriptFuncData(int _id, AliScriptFunc _func, object _setData)
        {
            id = _id;
            func = _func;
            setData = _setData;
        }
    };

    private class StringIdData
    {
        public int id;
        public string text;

        public StringIdData(int _id, string _text)
        {
            id = _id;
            text = _text;
        }
    };

    /// <summary>
    /// One character slot. When loaded from a file, obj stays null until the Addressables instance
    /// completes, which Update uses as the loaded signal, and resLoadFlag marks it for
    /// ReleaseInstance on clear. A supplied GameObject is ready at once and is only dropped from
    /// the list on clear.
    /// </summary>
    public class ScriptCharaData
    {
        public int id;
        public GameObject obj;
        public AliScriptChara chara;
        public bool resLoadFlag;
        Transform parent;

        public ScriptCharaData(int _id, string fileName, Transform _parent)
        {
            id = _id;
            obj = null;
            parent = _parent;

            resLoadFlag = true;
            // The instance is parented and hidden inside the completion callback. obj is assigned
            // last, after chara is set, because code elsewhere treats a non-null obj as a ready
            // character.
            AsyncOperationHandle<GameObject> handle = Addressables.InstantiateAsync(fileName);
            handle.Completed += (op) =>
            {
                var data = op.Result;
                data.transform.SetParent(parent);
                chara = data.GetComponent<AliScriptChara>();
                chara.SetVisible(false);
                obj = data;
            };
        }

        public ScriptCharaData(int _id, GameObject _chara)
        {
            id = _id;
            obj = _chara;
            chara = obj.GetComponent<AliScriptChara>();
            resLoadFlag = false;
        }
    };

    /// <summary>
    /// Background slot built the same way as ScriptCharaData. Loaded instances are parented and
    /// deactivated before obj is set, and only those with resLoadFlag are released on clear.
    /// </summary>
    public class ScriptBgData
    {
        public int id;
        public GameObject obj;
        public bool resLoadFlag;
        Transform parent;

        public ScriptBgData(int _id, string fileName, Transform _parent)
        {
            id = _id;
            obj = null;
            parent = _parent;

            resLoadFlag = true;
            AsyncOperationHandle<GameObject> handle = Addressables.InstantiateAsync(fileName);
            handle.Completed += (op) =>
            {
                var data = op.Result;
                data.transform.SetParent(parent);
                data.SetActive(false);
                obj = data;
            };
        }

        public ScriptBgData(int _id, GameObject _bg)
        {
            id = _id;
            obj = _bg;
            resLoadFlag = false;
        }
    };

    /// <summary>
    /// Linear search of the name list; an id not in the table gives an empty string. Update must
    /// have built m_nameString before this is called.
    /// </summary>
    string GetNameString(int id)
    {
        for (int i = 0; i < m_nameString.Count; ++i)
        {
            if (m_nameString[i].id == id)
            {
                return m_nameString[i].text;
            }
        }
        return "";
    }

    /// <summary>
    /// Same lookup over the text strings, also used for choice button labels.
    /// </summary>
    string GetTextString(int id)
    {
        for (int i = 0; i < m_textString.Count; ++i)
        {
            if (m_textString[i].id == id)
            {
                return m_textString[i].text;
            }
        }
        return "";
    }

    AliScriptFunc m_seFunc;
    /// <summary>
    /// The sound callback receives an int[2] as its first argument and null as its second; its
    /// return value is ignored.
    /// </summary>
    public void SetSeFunc(AliScriptFunc func)
    {
        m_seFunc = func;
    }

    public void SetVoiceFunc(AliVoiceFunc func)
    {
        m_voiceFunc = func;
    }

	// Start is called before the first frame update
	void Start()
    {
        if (m_selectButton != null)
        {
            m_selectButton.SetScript(this);
        }
    }

    /// <summary>
    /// Releases the condition and script assets if they were loaded. A release that throws is
    /// caught, and the field is cleared either way.
    /// </summary>
    private void OnDestroy()
    {
        if (m_conditionDataFile != null)
        {
            try
            {
                Addressables.Release(m_conditionDataFile);
            }
            catch (System.Exception e)
            {

            }
            finally
            {
                m_conditionDataFile = null;
            }
        }
        
        if (m_scriptDataFile != null)
        {
            try
            {
                Addressables.Release(m_scriptDataFile);
            }
            catch (System.Exception e)
            {

            }
            finally
            {
                m_scriptDataFile = null;
            }
        }
    }

    /// <summary>
    /// Replaces the callback and data of an existing id, otherwise appends, so each id has at most
    /// one entry. ScriptMove only consults this list for function numbers below 100.
    /// </summary>
    public void SetFunction(AliScriptFunc func, int id, object setData)
    {
        for (int i = 0; i < m_function.Count; ++i)
        {
            if (m_function[i].id == id)
            {
                m_function[i].func = func;
                m_function[i].setData = setData;
                return;
            }
        }
        m_function.Add(new AliScriptFuncData(id, func, setData));
    }

    /// <summary>
    /// Input hook that requests a skip only while a text line is waiting and no choice is open. It
    /// does nothing before a script has been decoded, and Update handles the request on its next
    /// run.
    /// </summary>
    public void TouchFunc()
    {
        if (m_scriptData != null)
        {
            if (m_wait && m_selectWait < 1)
            {
                m_textSkip = true;
            }
        }
    }

    /// <summary>
    /// Starts the async load and stores the callback at once. CheckCondition needs ConditionIsLoad
    /// to be true first, because the asset field stays null until the load completes.
    /// </summary>
    public void SetCondition(string fileName, AliScriptFunc func, System.Object funcData)
    {
       AsyncOperationHandle<TextAsset> handle = Addressables.LoadAssetAsync<TextAsset>(fileName);
        handle.Completed += (op) =>
        {
            m_conditionDataFile = op.Result;
        };

        m_conditionFunction = func;
        m_conditionFunctionData = funcData;
    }

    public bool ConditionIsLoad()
    {
        if (m_conditionDataFile == null)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns the raw table bytes, so the load must have completed first.
    /// </summary>
    public byte[] GetConditionData()
    {
        return m_conditionDataFile.bytes;
    }

    /// <summary>
    /// The table is a series of records of 32-bit words: a clause count n, then n clauses of three
    /// words each, then one result word. Records are tried in order, and the result of the first
    /// record whose clauses all pass is returned; -1 means none passed. A record with count 0
    /// always passes.
    /// </summary>
    public int CheckCondition()
    {
        byte[] data = m_conditionDataFile.bytes;

        for (int i = 0; i < data.Length / 4; ++i)
        {
            int num = AliMain.GetByteToInt(data, i * 4);

            bool _return = true;
            // Evaluation of a record stops at the first clause the callback answers with 0.
            for (int j = 0; j < num; ++j)
            {
                int _f = AliMain.GetByteToInt(data, (i + 1 + j * 3) * 4);
                int _c = AliMain.GetByteToInt(data, (i + 2 + j * 3) * 4);
                int _n = AliMain.GetByteToInt(data, (i + 3 + j * 3) * 4);

                if (m_conditionFunction(new ConditonFuncData(_f, _c, _n), m_conditionFunctionData) == 0)
                {
                    _return = false;
                    break;
                }
            }
            // Moves i onto the result word. Example: for words [2, f,c,n, f,c,n, 7, 0, 9], the
            // first record reads its clauses from words 1 to 6 and i becomes 7. If a clause
            // failed, the loop's ++i makes i 8, that record has no clauses, i becomes 9, and 9 is
            // returned.
            i += num * 3 + 1;

            if (_return)
            {
                return AliMain.GetByteToInt(data, i * 4);
            }
        }
        return -1;
    }

    #region script
    TextAsset m_scriptDataFile = null;

    /// <summary>
    /// Drops the previous script asset and restarts loading. Clearing m_scriptInit makes Update
    /// decode the new asset, and a new AliJsonString makes Update rebuild the string lists first.
    /// Characters and backgrounds of the previous script stay until AllClear, and m_stop stays true
    /// until StartScript.
    /// </summary>
    public void SetScript(string scriptFileName, string textFileName, int[] flag = null)
    {
        if (m_scriptDataFile != null)
        {
            try
            {
                Addressables.Release(m_scriptDataFile);
            }
            catch (System.Exception e)
            {

            }
            finally
            {
                m_scriptDataFile = null;
            }
        }

        m_stop = true;
        m_scriptInit = false;

        // Update returns early every frame until this object reports IsInit, so nothing else in
        // Update runs before the strings are ready.
        m_stringDataFile = new AliJsonString(textFileName);
        m_scriptDataFile = null;

        // m_scriptDataFile stays null until this load completes, and Update returns early while it
        // is null.
        AsyncOperationHandle<TextAsset> handle = Addressables.LoadAssetAsync<TextAsset>(scriptFileName);
        handle.Completed += (op) =>
        {
            m_scriptDataFile = op.Result;
        };

        // A null array is allowed; SET_FLAG and CHECK_FLAG then only log a message.
        m_flag = flag;

        m_stop = true;

        m_nameText.text = "";
        m_windowText.SetText("");
    }

    /// <summary>
    /// Adds a character loaded by address without checking for an existing id; the decoder tries
    /// CharaDataRepos before calling this.
    /// </summary>
    public void SetCharaData(int id, string fileName)
    {
        m_charaLoad = true;
        m_charaData.Add(new ScriptCharaData(id, fileName, m_charaNode));
    }

    /// <summary>
    /// Takes an existing object, reparents it under m_charaNode and hides it. This overload does
    /// not set m_charaLoad, so child order is realigned only when a later load or reposition sets
    /// that flag.
    /// </summary>
    public void SetCharaData(int id,GameObject charaData)
    {
        charaData.transform.SetParent(m_charaNode);

        ScriptCharaData data = new ScriptCharaData(id, charaData);
        m_charaData.Add(data);
        data.chara.SetVisible(false);
    }

    /// <summary>
    /// If a character with this id exists, moves its entry to the end of m_charaData, flags a
    /// child-order realign and returns true. The decoder uses this so that a repeated LOAD_CHARA
    /// reuses the object. Example: ids [3, 5, 8] with id 5 become [3, 8, 5].
    /// </summary>
    bool CharaDataRepos(int id)
    {
        for (int i = 0; i < m_charaData.Count; ++i)
        {
            if (m_charaData[i].id == id)
            {
                ScriptCharaData data = m_charaData[i];
                m_charaData.Remove(data);
                m_charaData.Add(data);
                m_charaLoad = true;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the component of the first entry with this id, or null when there is none.
    /// </summary>
    public AliScriptChara GetCharaData(int id)
    {
        for (int i = 0; i < m_charaData.Count; ++i)
        {
            if (m_charaData[i].id == id)
            {
                return m_charaData[i].chara;
            }
        }
        return null;
    }

    /// <summary>
    /// Passes pos straight to the character's MovePos; m_charaData order is left unchanged.
    /// </summary>
    public void ChangeCharaOrder(int id, int pos)
    {
        GetCharaData(id).MovePos(pos);
    }

    public void AllClear()
    {
        ClearCharaNode();
        ClearBgNode();
    }

    /// <summary>
    /// Loaded instances go back through Addressables.ReleaseInstance, with Destroy used if that
    /// throws; supplied objects stay in the scene. The list is emptied either way, so later
    /// GetCharaData calls return null.
    /// </summary>
    public void ClearCharaNode()
    {
        for (int i = 0; i < m_charaData.Count; ++i)
        {
            if (m_charaData[i].resLoadFlag)
            {
                try
                {
                    Addressables.ReleaseInstance(m_charaData[i].obj);
                }
                catch(System.Exception e)
                {
                    Destroy(m_charaData[i].obj);
                }
            }
        }

        m_charaData.Clear();
    }

    /// <summary>
    /// Ignores an id that is already present, so a script listing the same background twice loads
    /// it once; the address is passed in by the caller.
    /// </summary>
    public void SetBgNode(int id, string fileName)
    {
        for (int i = 0; i < m_bgData.Count; ++i)
        {
            if (m_bgData[i].id == id)
            {
                return;
            }
        }

        m_bgData.Add(new ScriptBgData(id, fileName, m_bgNode));
    }

    /// <summary>
    /// Supplied backgrounds are reparented and deactivated; this overload makes no duplicate check.
    /// </summary>
    public void SetBgNode(int id, GameObject bgData)
    {
        bgData.transform.SetParent(m_bgNode);

        ScriptBgData data = new ScriptBgData(id, bgData);
        m_bgData.Add(data);
        bgData.SetActive(false);
    }

    /// <summary>
    /// Applies the same release rules as ClearCharaNode to the backgrounds.
    /// </summary>
    public void ClearBgNode()
    {
        for (int i = 0; i < m_bgData.Count; ++i)
        {
            if (m_bgData[i].resLoadFlag)
            {
                try
                {
                    Addressables.ReleaseInstance(m_bgData[i].obj);
                }
                catch (System.Exception e)
                {
                    Destroy(m_bgData[i].obj);
                }
            }
        }

        m_bgData.Clear();
    }

    /// <summary>
    /// Stores the reference rather than a copy, so SET_FLAG writes land in the caller's array.
    /// </summary>
    public void SetFlagArray(int[] flag)
    {
        m_flag = flag;
    }

    public void SetBwoiNode(BOMatScript node)
    {
        m_bwoiNode = node;
    }

    /// <summary>
    /// True only once the script asset has loaded, Update has consumed the string file and every
    /// background instance exists. Character loads are not checked here, though Update still waits
    /// for them before running commands.
    /// </summary>
    public bool IsScriptLoad()
    {
        if (m_scriptDataFile != null && m_stringDataFile == null)
        {
            for (int i = 0; i < m_bgData.Count; ++i)
            {
                if (m_bgData[i].obj == null)
                {
                    return false;
                }
            }

            return true;
        }
        return false;
    }

    /// <summary>
    /// Only clears m_stop. If loading is unfinished, Update keeps returning early, and commands
    /// start once loading is done.
    /// </summary>
    public void StartScript()
    {
        m_stop = false;
    }

    public bool IsStop()
    {
        return m_stop;
    }

    /// <summary>
    /// BG command: shows the background with this id and deactivates every other loaded background.
    /// </summary>
    class AliScriptBg : ADV_DATA_CLASS
    {
        public int id;

        public AliScriptBg(int _id)
            :base(ADV_DATA_KIND.ADV_DATA_KIND_BG)
        {
            id = _id;
        }
    }

    /// <summary>
    /// CHARA command: places a character at x, y with a face and makes it visible. The decoder
    /// stores y already negated.
    /// </summary>
    class AliScriptAdvChara : ADV_DATA_CLASS
    {
        public int id;
        public int face;
        public int x;
        public int y;

        public AliScriptAdvChara(int _id = 0)
            : base(ADV_DATA_KIND.ADV_DATA_KIND_CHARA)
        {
            id = _id;
        }
    }

    /// <summary>
    /// Tween target in script coordinates; time is in milliseconds, and y is negated at decode time
    /// as for CHARA.
    /// </summary>
    class AliScriptCharaMove : ADV_DATA_CLASS
    {
        public int id;
        public int time;
        public int x;
        public int y;
        public AliScriptCharaMove(int _id = 0)
            : base(ADV_DATA_KIND.ADV_DATA_KIND_CHARA_MOVE)
        {
            id = _id;
        }
    }

    /// <summary>
    /// Rotation tween: time is in milliseconds and r is the end rotation.
    /// </summary>
    class AliScriptCharaRot : ADV_DATA_CLASS
    {
        public int id;
        public int time;
        public int r;

        public AliScriptCharaRot(int _id = 0)
            : base(ADV_DATA_KIND.ADV_DATA_KIND_CHARA_ROT)
        {
            id = _id;
        }
    }

    /// <summary>
    /// Scale tween: time is in milliseconds, and x and y are end scales, used without negation.
    /// </summary>
    class AliScriptCharaScale : ADV_DATA_CLASS
    {
        public int id;
        public int time;
        public int x;
        public int y;

        public AliScriptCharaScale(int _id = 0)
            : base(ADV_DATA_KIND.ADV_DATA_KIND_CHARA_SCALE)
        {
            id = _id;
        }
    }

    /// <summary>
    /// Barrier: ScriptMove stays on this command while any position, rotation or scale tween is
    /// still running.
    /// </summary>
    class AliScriptCharaMoveWait : ADV_DATA_CLASS
    {
        public AliScriptCharaMoveWait()
            : base(ADV_DATA_KIND.ADV_DATA_KIND_CHARA_MOVE_WAIT)
        {
        }
    }

    class AliScriptCharaOff : ADV_DATA_CLASS
    {
        public int id;

        public AliScriptCharaOff(int _id = 0)
            : base(ADV_DATA_KIND.ADV_DATA_KIND_CHARA_OFF)
        {
            id = _id;
        }
    }

    class AliScriptCharaSetFace : ADV_DATA_CLASS
    {
        public int id;
        public int face;

        public AliScriptCharaSetFace(int _id = 0)
            : base(ADV_DATA_KIND.ADV_DATA_KIND_CHARA_SET_FACE)
        {
            id = _id;
        }
    }

    /// <summary>
    /// One choice option: text is the string id of its button label, and jump is the label id taken
    /// when it is picked.
    /// </summary>
    class AliScriptTextQ
    {
        public int text;
        public int jump;

        public AliScriptTextQ()
        {
        }
    }

    /// <summary>
    /// q is null when the command has no options.
    /// </summary>
    class AliScriptText : ADV_DATA_CLASS
    {
        public int name;
        public int text;
        public int voice;

        public List<AliScriptTextQ> q;

        public AliScriptText()
       : base(ADV_DATA_KIND.ADV_DATA_KIND_TEXT)
        {
        }
    }

    /// <summary>
    /// Label only; ScriptMove does nothing when it reaches one, and SetJumpNo searches these ids.
    /// </summary>
    class AliScriptJump : ADV_DATA_CLASS
    {
        public int id;

        public AliScriptJump(int _id = 0)
            : base(ADV_DATA_KIND.ADV_DATA_KIND_JUMP)
        {
            id = _id;
        }
    }

    /// <summary>
    /// Unconditional jump to the label with this id.
    /// </summary>
    class AliScriptMove : ADV_DATA_CLASS
    {
        public int id;

        public AliScriptMove(int _id = 0)
            : base(ADV_DATA_KIND.ADV_DATA_KIND_MOVE)
        {
            id = _id;
        }
    }

    /// <summary>
    /// Fade command: flag selects an ADV_BWOI effect, and time is in milliseconds.
    /// </summary>
    class AliScriptBwoi : ADV_DATA_CLASS
    {
        public int flag;
        public int time;

        public AliScriptBwoi()
            : base(ADV_DATA_KIND.ADV_DATA_KIND_BWOI)
        {
        }
    }

    enum ADV_BWOI
    {
        ADV_BLACK_OUT = 0,
        ADV_BLACK_IN = 1,
        ADV_WHITE_OUT = 2,
        ADV_WHITE_IN = 3,
    }

    /// <summary>
    /// Sets bit id when flag is non-zero and clears it when flag is zero.
    /// </summary>
    class AliScriptSetFlag : ADV_DATA_CLASS
    {
        public int id;
        public int flag;

        public AliScriptSetFlag(int _id = 0)
            : base(ADV_DATA_KIND.ADV_DATA_KIND_SET_FLAG)
        {
            id = _id;
        }
    }

    /// <summary>
    /// Jumps to the label jump only when bit id is set; otherwise execution falls through to the
    /// next command.
    /// </summary>
    class AliScriptCheckFlag : ADV_DATA_CLASS
    {
        public int id;
        public int jump;

        public AliScriptCheckFlag(int _id = 0)
            : base(ADV_DATA_KIND.ADV_DATA_KIND_CHECK_FLAG)
        {
            id = _id;
        }
    }

    /// <summary>
    /// Special results a script function can return; any value of 0 or more is a label id instead.
    /// </summary>
    public enum ALI_SCRIPT_FUNCTION_RETURN
    {
        ADV_FUNCTION_RETURN_STOP = -1,
        ADV_FUNCTION_RETURN_CONTINUE = -2,
    };

    /// <summary>
    /// A funcNo below 100 calls a registered function, and 100 is a built-in delayed move. Other
    /// values of 100 or more do nothing.
    /// </summary>
    class AliScriptFunction : ADV_DATA_CLASS
    {
        public int funcNo;
        public int[] argArray;
        public AliScriptFunction()
            : base(ADV_DATA_KIND.ADV_DATA_KIND_FUNCTION)
        {
        }
    }

    /// <summary>
    /// Running position tween: start and end positions plus a delay. time and waitTime are in
    /// milliseconds, and deltaTime accumulates seconds.
    /// </summary>
    class AliScriptMoveCharaPos
    {
        public int id;
        public int time;
        public int sx;
        public int sy;
        public int ex;
        public int ey;

        public int waitTime;

        public float deltaTime;

        public AliScriptMoveCharaPos(int _id,int t,int _sx, int _sy, int _ex,int _ey, int _waitTime=0)
        {
            id = _id;
            time = t;
            deltaTime = 0.0f;

            sx = _sx;
            sy = _sy;

            ex = _ex;
            ey = _ey;

            waitTime = _waitTime;
        }
    }

    class AliScriptMoveCharaRot
    {
        public int id;
        public int time;
        public int sr;
        public int er;

        public float deltaTime;

        public AliScriptMoveCharaRot(int _id, int t, int _sr, int _er)
        {
            id = _id;
            time = t;
            deltaTime = 0.0f;

            sr = _sr;
            er = _er;
        }
    }

    class AliScriptMoveCharaScale
    {
        public int id;
        public int time;
        public int sx;
        public int sy;
        public int ex;
        public int ey;

        public float deltaTime;

        public AliScriptMoveCharaScale(int _id, int t, int _sx, int _sy, int _ex, int _ey)
        {
            id = _id;
            time = t;
            deltaTime = 0.0f;

            sx = _sx;
            sy = _sy;

            ex = _ex;
            ey = _ey;
        }
    }

    /// <summary>
    /// Active tweens. Update advances each one every frame and removes it at its end, and
    /// CHARA_MOVE_WAIT waits for all three lists to empty.
    /// </summary>
    List<AliScriptMoveCharaPos> m_charaPos;
    List<AliScriptMoveCharaRot> m_charaRot;
    List<AliScriptMoveCharaScale> m_charaScale;

    /// <summary>
    /// Each frame goes through these stages in order and returns at the first one not ready: string
    /// table, script asset and decode, background and character instances, child order, then
    /// m_stop. Only after all of them are commands run, tweens advanced, fades checked and skip and
    /// choice input handled.
    /// </summary>
    private void Update()
    {
        float delta = Time.deltaTime;



        // 文字のロード
        if (m_stringDataFile != null)
        {
            if (m_stringDataFile.IsInit())
            {
                // Keys starting with ST_NAME or ST_TEXT go into the name or text list, keyed by
                // their last four characters read as an int, so a key ending in 0012 gets id 12.
                // Other keys are skipped, and int.Parse throws if those four characters are not a
                // number.
                string[] keyArray = m_stringDataFile.GetIdArray();
                int num = keyArray.Length;

                m_nameString = new List<StringIdData>();
                m_textString = new List<StringIdData>();
                for (int i = 0; i < num; ++i)
                {
                    string key = keyArray[i];

                    if (key.IndexOf("ST_NAME") == 0)
                    {
                        m_nameString.Add(new StringIdData(int.Parse(key.Substring(key.Length - 4)), m_stringDataFile.GetStringData(key)));
                    }
                    else if(key.IndexOf("ST_TEXT") == 0)
                    {
                        m_textString.Add(new StringIdData(int.Parse(key.Substring(key.Length - 4)), m_stringDataFile.GetStringData(key)));
                    }
                }

                // Clearing the reference marks the strings as built; both IsScriptLoad and the
                // check above depend on it.
                m_stringDataFile = null;
            }
            else
            {
                return;
            }
        }
        
        // スクリプトのロード
        if (m_scriptDataFile != null)
        {
            // Decoding happens once per asset. The tween lists are recreated and the fade flag is
            // cleared, but m_wait, m_textSkip and m_selectWait keep their values.
            if (m_scriptInit == false)
            {
                byte[] data = m_scriptDataFile.bytes;

                m_scriptData = new List<ADV_DATA_CLASS>();

                m_charaPos = new List<AliScriptMoveCharaPos>();
                m_charaRot = new List<AliScriptMoveCharaRot>();
                m_charaScale = new List<AliScriptMoveCharaScale>();

                m_bwoiFlag = false;

                // The asset is read as 32-bit words. Each command is its kind word followed by its
                // fields, and every branch advances i past the fields it reads, so the loop's ++i
                // lands on the next kind word. A kind without a branch here consumes only its own
                // word.
                for (int i = 0; i < data.Length / 4; ++i)
                {
                    ADV_DATA_KIND kind = (ADV_DATA_KIND)AliMain.GetByteToInt(data, i * 4);

                    if (kind == ADV_DATA_KIND.ADV_DATA_KIND_BG)
                    {
                        i++;
                        int id = AliMain.GetByteToInt(data, i * 4);

                        m_scriptData.Add(new AliScriptBg(id));
                    }
                    else if (kind == ADV_DATA_KIND.ADV_DATA_KIND_CHARA)
                    {
                        AliScriptAdvChara d = new AliScriptAdvChara();

                        i++;
                        d.id = AliMain.GetByteToInt(data, i * 4);

                        i++;
                        d.face = AliMain.GetByteToInt(data, i * 4);

                        i++;
                        d.x = AliMain.GetByteToInt(data, i * 4);

                        i++;
                        // y is negated when decoded, so script y values and the values later
                        // passed to SetY have opposite signs.
                        d.y = -AliMain.GetByteToInt(data, i * 4);

                        m_scriptData.Add(d);
                    }
                    else if (kind == ADV_DATA_KIND.ADV_DATA_KIND_CHARA_MOVE)
                    {
                        AliScriptCharaMove d = new AliScriptCharaMove();

                        i++;
                        d.id = AliMain.GetByteToInt(data, i * 4);

                        i++;
                        d.time = AliMain.GetByteToInt(data, i * 4);

                        i++;
                        d.x= AliMain.GetByteToInt(data, i * 4);

                        i++;
                        d.y = -AliMain.GetByteToInt(data, i * 4);
                        m_scriptData.Add(d);
                    }
                    else if (kind == ADV_DATA_KIND.ADV_DATA_KIND_CHARA_ROT)
                    {
                        AliScriptCharaRot d = new AliScriptCharaRot();

                        i++;
                        d.id = AliMain.GetByteToInt(data, i * 4);

                        i++;
                        d.time = AliMain.GetByteToInt(data, i * 4);

                        i++;
                        d.r = AliMain.GetByteToInt(data, i * 4);

                        m_scriptData.Add(d);
                    }
                    else if (kind == ADV_DATA_KIND.ADV_DATA_KIND_CHARA_SCALE)
                    {
                        AliScriptCharaScale d = new AliScriptCharaScale();

                        i++;
                        d.id = AliMain.GetByteToInt(data, i * 4);

                        i++;
                        d.time = AliMain.GetByteToInt(data, i * 4);

                        i++;
                        d.x = AliMain.GetByteToInt(data, i * 4);

                        i++;
                        d.y = AliMain.GetByteToInt(data, i * 4);

                        m_scriptData.Add(d);
                    }
                    else if (kind == ADV_DATA_KIND.ADV_DATA_KIND_CHARA_MOVE_WAIT)
                    {
                        AliScriptCharaMoveWait d = new AliScriptCharaMoveWait();
                       

                        m_scriptData.Add(d);
                    }
                    else if (kind == ADV_DATA_KIND.ADV_DATA_KIND_CHARA_OFF)
                    {
                        AliScriptCharaOff d = new AliScriptCharaOff();

                        i++;
                        d.id = AliMain.GetByteToInt(data, i * 4);
                        m_scriptData.Add(d);
                    }
                    else if (kind == ADV_DATA_KIND.ADV_DATA_KIND_CHARA_SET_FACE)
                    {
                        AliScriptCharaSetFace d = new AliScriptCharaSetFace();

                        i++;
                        d.id = AliMain.GetByteToInt(data, i * 4);

                        i++;
                        d.face = AliMain.GetByteToInt(data, i * 4);

                        m_scriptData.Add(d);
                    }
                    else if (kind == ADV_DATA_KIND.ADV_DATA_KIND_TEXT)
                    {
                        AliScriptText d = new AliScriptText();

                        i++;
                        d.name = AliMain.GetByteToInt(data, i * 4);

                        i++;
                        d.text = AliMain.GetByteToInt(data, i * 4);

                        i++;
                        d.voice = AliMain.GetByteToInt(data, i * 4);

                        i++;
                        // Number of options; each option is stored as a text id and a label id. A
                        // count of 0 leaves q null.
                        int num = AliMain.GetByteToInt(data, i * 4);
                        if (num > 0)
                        {
                            d.q = new List<AliScriptTextQ>();
                            for (int j = 0; j < num; ++j)
                            {
                                AliScriptTextQ q = new AliScriptTextQ();
                                

                                i++;
                                q.text = AliMain.GetByteToInt(data, i * 4);

                                i++;
                                q.jump = AliMain.GetByteToInt(data, i * 4);

                                d.q.Add(q);
                            }
                        }

                        m_scriptData.Add(d);
                    }
                    else if (kind == ADV_DATA_KIND.ADV_DATA_KIND_JUMP)
                    {
                        AliScriptJump d = new AliScriptJump();

                        i++;
                        d.id = AliMain.GetByteToInt(data, i * 4);

                        m_scriptData.Add(d);
                    }
                    else if (kind == ADV_DATA_KIND.ADV_DATA_KIND_MOVE)
                    {
                        AliScriptMove d = new AliScriptMove();

                        i++;
                        d.id = AliMain.GetByteToInt(data, i * 4);

                        m_scriptData.Add(d);
                    }
                    else if (kind == ADV_DATA_KIND.ADV_DATA_KIND_BWOI)
                    {
                        AliScriptBwoi d = new AliScriptBwoi();

                        i++;
                        d.flag = AliMain.GetByteToInt(data, i * 4);

                        i++;
                        d.time = AliMain.GetByteToInt(data, i * 4);

                        m_scriptData.Add(d);
                    }
                    else if (kind == ADV_DATA_KIND.ADV_DATA_KIND_SET_FLAG)
                    {
                        AliScriptSetFlag d = new AliScriptSetFlag();

                        i++;
                        d.id = AliMain.GetByteToInt(data, i * 4);

                        i++;
                        d.flag = AliMain.GetByteToInt(data, i * 4);

                        m_scriptData.Add(d);
                    }
                    else if (kind == ADV_DATA_KIND.ADV_DATA_KIND_CHECK_FLAG)
                    {
                        AliScriptCheckFlag d = new AliScriptCheckFlag();

                        i++;
                        d.id = AliMain.GetByteToInt(data, i * 4);

                        i++;
                        d.jump = AliMain.GetByteToInt(data, i * 4);

                        m_scriptData.Add(d);
                    }
                    else if (kind == ADV_DATA_KIND.ADV_DATA_KIND_LOAD_BG)
                    {
                        i++;
                        int id = AliMain.GetByteToInt(data, i * 4);

                        // Load commands act at decode time and add nothing to m_scriptData. The
                        // address is built from the id, so id 4 loads bg4.
                        SetBgNode(id, "bg" + id);
                    }
                    else if (kind == ADV_DATA_KIND.ADV_DATA_KIND_LOAD_CHARA)
                    {
                        i++;
                        int id = AliMain.GetByteToInt(data, i * 4);


                        // Reuses an existing character with this id by moving its entry to the end
                        // of the list; otherwise it loads chara plus the id.
                        if (CharaDataRepos(id) == false)
                        {
                            SetCharaData(id, "chara" + id);
                        }

                    }
                    else if (kind == ADV_DATA_KIND.ADV_DATA_KIND_FUNCTION)
                    {
                        AliScriptFunction d = new AliScriptFunction();

                        i++;
                        d.funcNo = AliMain.GetByteToInt(data, i * 4);

                        i++;
                        // Argument count, followed by that many argument words.
                        int num = AliMain.GetByteToInt(data, i * 4);

                        int[] arg = new int[num];
                        for (int j = 0; j < num; ++j)
                        {
                            i++;
                            arg[j] = AliMain.GetByteToInt(data, i * 4);
                        }

                        d.argArray = arg;

                        m_scriptData.Add(d);
                    }
                }

                m_scriptNo = 0;
                m_scriptInit = true;
            }
        }
        else
        {
            return;
        }


        // 背景読み込みの判定
        for (int i = 0; i < m_bgData.Count; ++i)
        {
            if (m_bgData[i].obj == null)
            {
                return;
            }
        }

        // キャラ読み込みの判定
        for (int i = 0; i < m_charaData.Count; ++i)
        {
            if (m_charaData[i].obj == null)
            {
                return;
            }
        }

        // Once every character exists, each one whose list position differs from its child index
        // is given MovePos with its list index. The flag is then cleared, so this runs once per
        // change.
        if (m_charaLoad)
        {
            for (int i = 0; i < m_charaData.Count; ++i)
            {
                if (m_charaNode.GetChild(i).gameObject != m_charaData[i].obj)
                {
                    m_charaData[i].chara.MovePos(i);
                }
            }
            m_charaLoad = false;
        }

        

        // Loading and decoding above also happen while stopped, so a script can be fully prepared
        // before StartScript.
        if (m_stop)
        {
            return;
        }

        // Commands run only when no text is waiting and no fade is active; tweens below still
        // advance while the script waits.
        if (m_wait == false && m_bwoiFlag == false)
        {
            ScriptMove();
        }

        // A skip calls TextSkip on every character, and the tween loops below then jump straight
        // to their end values.
        if (m_textSkip)
        {
            for (int i = 0; i < m_charaData.Count; ++i)
            {
                m_charaData[i].chara.TextSkip();
            }
        }

        // キャラの座標移動
        if (m_charaPos != null)
        {
            for (int i = 0; i < m_charaPos.Count; ++i)
            {
                m_charaPos[i].deltaTime += delta;

                // Times are in milliseconds, and a time of 0 or less becomes one second. Progress
                // is counted after waitTime, clamped to the time and turned into a fraction.
                // Example: time 500, waitTime 200 and deltaTime 0.45 give 0.25 of 0.5 seconds, so
                // the character sits halfway between start and end.
                float t = m_charaPos[i].time / 1000.0f;
                float w = m_charaPos[i].waitTime / 1000.0f;
                float d = m_charaPos[i].deltaTime - w;
                if (d <= 0.0f)
                {
                    d = 0.0f;
                }
                if (t <= 0.0f)
                {
                    t = 1.0f;
                }
                if (d >= t)
                {
                    d = t;
                }

                if (m_textSkip)
                {
                    d = t;
                }

                AliScriptChara c = GetCharaData(m_charaPos[i].id);

                d = d/t;
                c.SetX(m_charaPos[i].sx * (1 - d) + m_charaPos[i].ex * d);
                c.SetY(m_charaPos[i].sy * (1 - d) + m_charaPos[i].ey * d);

                // Removing at i and stepping i back keeps the following tween from being skipped.
                if (d >= 1.0f)
                {
                    m_charaPos.RemoveAt(i);
                    i--;
                }
            }
        }
        
        // キャラの回転
        if (m_charaRot != null)
        {
            for (int i = 0; i < m_charaRot.Count; ++i)
            {
                m_charaRot[i].deltaTime += delta;

                // Uses the same timing as the position tween but without a delay. A skip sets
                // deltaTime to the full time, so the end rotation is applied and the tween is
                // removed this frame.
                float t = m_charaRot[i].time / 1000.0f;
                if (t <= 0.0f)
                {
                    t = 1.0f;
                }
                if (m_charaRot[i].deltaTime >= t)
                {
                    m_charaRot[i].deltaTime = t;
                }

                if (m_textSkip)
                {
                    m_charaRot[i].deltaTime = t;
                }


                AliScriptChara c = GetCharaData(m_charaRot[i].id);

                float d = m_charaRot[i].deltaTime / t;
                c.SetRot(m_charaRot[i].sr * (1 - d) + m_charaRot[i].er * d);

                if (m_charaRot[i].deltaTime >= t)
                {
                    m_charaRot.RemoveAt(i);
                    i--;
                }
            }
        }

        // キャラの拡大
        if (m_charaScale != null)
        {
            for (int i = 0; i < m_charaScale.Count; ++i)
            {
                m_charaScale[i].deltaTime += delta;

                // Example: start x 1, end x 2, time 1000 and 0.25 seconds elapsed give a fraction
                // of 0.25 and a scale x of 1.25.
                float t = m_charaScale[i].time / 1000.0f;
                if (t <= 0.0f)
                {
                    t = 1.0f;
                }
                if (m_charaScale[i].deltaTime >= t)
                {
                    m_charaScale[i].deltaTime = t;
                }
                if (m_textSkip)
                {
                    m_charaScale[i].deltaTime = t;
                }


                AliScriptChara c = GetCharaData(m_charaScale[i].id);

                float d = m_charaScale[i].deltaTime / t;
                c.SetScale(
                    m_charaScale[i].sx * (1 - d) + m_charaScale[i].ex * d,
                    m_charaScale[i].sy * (1 - d) + m_charaScale[i].ey * d);


                if (m_charaScale[i].deltaTime >= t)
                {
                    m_charaScale.RemoveAt(i);
                    i--;
                }
            }
        }

        // A null fade node ends the wait at once; otherwise the wait ends when the node reports
        // IsEnd.
        if (m_bwoiFlag == true)
        {
            if (m_bwoiNode == null)
            {
                m_bwoiFlag = false;
            }
            else
            {
                if (m_bwoiNode.IsEnd())
                {
                    m_bwoiFlag = false;
                }
            }
        }

        // Skip handling runs only while no choice is open. If OnClick returns true, m_wait is
        // cleared and the script continues on the next frame; otherwise the text stays and only
        // the sound plays. The request is consumed either way.
        if (m_selectWait <= 0)
        {
            if (m_textSkip)
            {
                if (m_windowText.OnClick())
                {
                    if ((m_seFunc!=null) && (m_selectSe == false))
                    {
                        m_seFunc(new int[] { TEXT_SKIP_SE, 0 }, null);
                    }
                    m_wait = false;
                }
                else
                {
                    if ((m_seFunc != null) && (m_selectSe == false))
                    {
                        m_seFunc(new int[] { TEXT_SKIP_SE, BUTTON_SELECT_SE}, null);
                    }
                }

                m_selectSe = false;
                m_textSkip = false;
            }
        }

        // While a choice is open, nothing happens until OnSelectButtonClick has stored an index of
        // 0 or more.
        if (m_selectWait >= 1)
        {
            if (m_selectWait == 1)
            {
                if (m_selectButtonNo >= 0)
                {
                    m_selectWait = 0;

                    // SetJumpNo points m_scriptNo at the label itself, and the next ScriptMove
                    // passes over the label and continues after it. m_textSkip is raised so the
                    // following frame finishes tweens as a skip would, unless a new text line
                    // clears it first.
                    SetJumpNo(m_q[m_selectButtonNo].jump);

                    m_wait = false;
                    m_textSkip = true;
                    m_selectSe = false;
                }   
            }
        }
    }

    /// <summary>
    /// Plays the select sound with the option index and records the choice; Update acts on it only
    /// while m_selectWait is 1.
    /// </summary>
    public void OnSelectButtonClick(int no)
    {
        if (m_seFunc != null)
        {
            m_seFunc(new int[] { BUTTON_SELECT_SE,no },null);
        }

        m_selectButtonNo = no;
    }

    /// <summary>
    /// Options of the most recent text command, kept so Update can read the jump of the chosen
    /// index.
    /// </summary>
    List<AliScriptTextQ> m_q;

    /// <summary>
    /// Executes commands from m_scriptNo until one asks to wait or the list ends. Commands that
    /// wait set _wait and still advance m_scriptNo, so the next call starts after them.
    /// CHARA_MOVE_WAIT and a function returning STOP return without advancing, so the same command
    /// runs again on the next call.
    /// </summary>
    public void ScriptMove()
    {
        bool _wait = false;

        // Past the last command the script stops and releases every background and character,
        // with the tweens still running on them.
        if (m_scriptNo >= m_scriptData.Count)
        {
            m_stop = true;
            AllClear();
            m_charaPos.Clear();
            m_charaRot.Clear();
            m_charaScale.Clear();
        }

        while ((m_scriptNo < m_scriptData.Count) && _wait == false)
        {
            

            int no = m_scriptNo;
            ADV_DATA_KIND kind = m_scriptData[no].kind;

            if (kind == ADV_DATA_KIND.ADV_DATA_KIND_BG)
            {
                for (int i = 0; i < m_bgData.Count; ++i)
                {
                    if (m_bgData[i].id == ((AliScriptBg)m_scriptData[no]).id)
                    {
                        m_bgData[i].obj.SetActive(true);
                    }
                    else
                    {
                        m_bgData[i].obj.SetActive(false);
                    }
                }
            }
            else if (kind == ADV_DATA_KIND.ADV_DATA_KIND_CHARA)
            {
                AliScriptAdvChara d = (AliScriptAdvChara)m_scriptData[no];

                // Places the character immediately, with no tween.
                AliScriptChara c = GetCharaData(d.id);
                c.SetX(d.x);
                c.SetY(d.y);

                c.SetFace(d.face);
                c.SetVisible(true);
            }
            else if (kind == ADV_DATA_KIND.ADV_DATA_KIND_CHARA_MOVE)
            {
                AliScriptCharaMove d = (AliScriptCharaMove)m_scriptData[no];
                AliScriptChara c = GetCharaData(d.id);

                // Start values come from the character's current position truncated to int, so an
                // x of 12.7 starts the tween at 12; the tween then runs in Update.
                m_charaPos.Add(new AliScriptMoveCharaPos(d.id, d.time, (int)c.GetX(), (int)c.GetY(), d.x, d.y));
            }
            else if (kind == ADV_DATA_KIND.ADV_DATA_KIND_CHARA_ROT)
            {
                AliScriptCharaRot d = (AliScriptCharaRot)m_scriptData[no];
                AliScriptChara c = GetCharaData(d.id);

                m_charaRot.Add(new AliScriptMoveCharaRot(d.id, d.time, (int)c.GetRot(),d.r));
            }
            else if (kind == ADV_DATA_KIND.ADV_DATA_KIND_CHARA_SCALE)
            {
                AliScriptCharaScale d = (AliScriptCharaScale)m_scriptData[no];
                AliScriptChara c = GetCharaData(d.id);

                m_charaScale.Add(new AliScriptMoveCharaScale(d.id, d.time, (int)c.GetScaleX(), (int)c.GetScaleY(), d.x, d.y));
            }
            else if (kind == ADV_DATA_KIND.ADV_DATA_KIND_CHARA_MOVE_WAIT)
            {
                // Returning before m_scriptNo++ keeps this command current until all three tween
                // lists are empty.
                if (m_charaPos.Count > 0)
                {
                    return;
                }

                if (m_charaScale.Count > 0)
                {
                    return;
                }

                if (m_charaRot.Count > 0)
                {
                    return;
                }
            }
            else if (kind == ADV_DATA_KIND.ADV_DATA_KIND_CHARA_OFF)
            {
                AliScriptCharaOff d = (AliScriptCharaOff)m_scriptData[no];
                AliScriptChara c = GetCharaData(d.id);

                c.SetVisible(false);
            }
            else if (kind == ADV_DATA_KIND.ADV_DATA_KIND_CHARA_SET_FACE)
            {
                AliScriptCharaSetFace d = (AliScriptCharaSetFace)m_scriptData[no];
                AliScriptChara c = GetCharaData(d.id);

                c.SetFace(d.face);
            }
            else if (kind == ADV_DATA_KIND.ADV_DATA_KIND_TEXT)
            {
                AliScriptText d = (AliScriptText)m_scriptData[no];
                // An id of 0 or less clears the name; otherwise the lookup result is shown, which
                // is an empty string for an unknown id.
                if (d.name <= 0)
                {
                    m_nameText.text = "";
                }
                else
                {
                    m_nameText.text = GetNameString(d.name);
                }
                
                if (d.text <= 0)
                {
                    m_windowText.SetText("");
                }
                else
                {
                    m_windowText.SetText(GetTextString(d.text));
                }

                // ボイスを再生
                if (m_voiceFunc != null)
                {
                    m_voiceFunc(d.voice);
                }

                m_q = d.q;

                // 選択肢
                if (m_q != null)
                {
                    // Opens a choice: -1 marks that no option is picked yet, m_selectWait blocks
                    // normal skipping, and the button labels are resolved from the text table.
                    if (m_q.Count > 0)
                    {
                        m_selectButtonNo = -1;

                        m_selectWait = 1;

                        string[] de = new string[m_q.Count];
                        for (int j = 0; j < m_q.Count; j++)
                        {
                            de[j] = GetTextString(m_q[j].text);
                        }
                        m_selectButton.StartButton(de);

                        m_windowText.OnClick();
                    }
                }
               

                // テキストが空テキストでなかった場合は待ち
                if (d.text > 0)
                {
                    // _wait ends this call after m_scriptNo++. m_textSkip is reset so a skip
                    // already pending does not act on the new line.
                    m_wait = true;
                    m_textSkip = false;
                    _wait = true;
                }
            }
            else if (kind == ADV_DATA_KIND.ADV_DATA_KIND_MOVE)
            {
                AliScriptMove d = (AliScriptMove)m_scriptData[no];

                // SetJumpNo points at the label, and the m_scriptNo++ below moves past it. An
                // unknown id leaves the index unchanged, so execution continues after this
                // command.
                SetJumpNo(d.id);
            }
            else if (kind == ADV_DATA_KIND.ADV_DATA_KIND_BWOI)
            {
                AliScriptBwoi d = (AliScriptBwoi)m_scriptData[no];

                // 1秒
                float ti = d.time / 1000.0f;

                // Time is converted from milliseconds to seconds, so 1500 becomes 1.5. Both IN
                // kinds call In. A flag outside 0 to 3 starts no effect, but the script still
                // pauses until Update clears m_bwoiFlag.
                if (m_bwoiNode != null)
                {
                    Debug.Log(d.flag);
                    Debug.Log(ti);
                    switch ((ADV_BWOI)d.flag)
                    {
                        case ADV_BWOI.ADV_BLACK_OUT:
                            m_bwoiNode.BlackOut(ti);
                            break;

                        case ADV_BWOI.ADV_BLACK_IN:
                            m_bwoiNode.In(ti);
                            break;

                        case ADV_BWOI.ADV_WHITE_OUT:
                            m_bwoiNode.WhiteOut(ti);
                            break;

                        case ADV_BWOI.ADV_WHITE_IN:
                            m_bwoiNode.In(ti);
                            break;
                    }
                }
                m_bwoiFlag = true;
                _wait = true;
            }
            else if (kind == ADV_DATA_KIND.ADV_DATA_KIND_SET_FLAG)
            {
                // Without a flag array the command is logged and skipped.
                if (m_flag == null)
                {
                    Debug.Log("エラー FLAG USED");
                }
                else
                {
                    AliScriptSetFlag d = (AliScriptSetFlag)m_scriptData[no];
                    // d.idからどのFLAGを触っているか算出
                    int idx = d.id / 32;
                    // Example: id 37 gives index 1 and bit 1 << 5, value 32; the array must hold
                    // at least id / 32 + 1 ints.
                    int flag = 1 << (d.id % 32);

                    if (d.flag != 0)
                    {
                        m_flag[idx] = m_flag[idx] | (flag);
                    }
                    else
                    {
                        m_flag[idx] = m_flag[idx] & (~flag);
                    }
                }
            }
            else if (kind == ADV_DATA_KIND.ADV_DATA_KIND_CHECK_FLAG)
            {
                if (m_flag == null)
                {
                    Debug.Log("エラー FLAG USED");
                }
                else
                {
                    AliScriptCheckFlag d = (AliScriptCheckFlag)m_scriptData[no];

                    // Uses the same bit layout as SET_FLAG; when the bit is clear, execution falls
                    // through to the next command.
                    int idx = d.id / 32;
                    int flag = 1 << (d.id % 32);

                    if ((m_flag[idx] & flag) != 0)
                    {
                        SetJumpNo(d.jump);
                    }
                }
            }
            else if (kind == ADV_DATA_KIND.ADV_DATA_KIND_FUNCTION)
            {
                AliScriptFunction d = (AliScriptFunction)m_scriptData[no];
                
                // Function 100 is a built-in move with arguments id, time, end x, end y and delay,
                // all used as given. Unlike CHARA_MOVE, its y is not negated, and the move starts
                // after the delay in milliseconds.
                if (d.funcNo >= 100)
                {
                    if (d.funcNo == 100)
                    {
                        int[] args = d.argArray;

                        AliScriptChara c = GetCharaData(args[0]);
                        m_charaPos.Add(new AliScriptMoveCharaPos(args[0], args[1], (int)c.GetX(), (int)c.GetY(), args[2], args[3],args[4]));
                    }
                }
                else
                {
                    // Calls the registered function with this number, passing the argument array
                    // and its stored data. A result of 0 or more jumps to that label, and -1
                    // returns without advancing, so the function is called again on the next call.
                    // -2 or any other negative value goes on to the next command, and an
                    // unregistered number is skipped.
                    for (int i = 0; i < m_function.Count; ++i)
                    {
                        if (m_function[i].id == d.funcNo)
                        {
                            int ret = m_function[i].func(d.argArray, m_function[i].setData);

                            if (ret >= 0)
                            {
                                SetJumpNo(ret);
                            }
                            else
                            {
                                if (ret == (int)ALI_SCRIPT_FUNCTION_RETURN.ADV_FUNCTION_RETURN_STOP)
                                {
                                    return;
                                }
                                else if (ret == (int)ALI_SCRIPT_FUNCTION_RETURN.ADV_FUNCTION_RETURN_CONTINUE)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            m_scriptNo++;
        }
    }

    /// <summary>
    /// Finds the first JUMP command whose label id matches and sets m_scriptNo to its index,
    /// leaving the label for the caller or the next ScriptMove to pass over. If no label matches,
    /// m_scriptNo is left unchanged.
    /// </summary>
    public void SetJumpNo(int id)
    {
        for (int i = 0; i < m_scriptData.Count; ++i)
        {
            if (m_scriptData[i].kind == ADV_DATA_KIND.ADV_DATA_KIND_JUMP)
            {
                if (((AliScriptJump)m_scriptData[i]).id == id)
                {
                    m_scriptNo = i;
                    return;
                }
            }
        }
    }
    #endregion
}
