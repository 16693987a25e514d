/*
 * Loads a JSON text asset whose top level is an array of rows and lets callers query it as a
 * table. Row 0 is a header whose entries from index 1 on name the columns, and each later row
 * holds its ID at index 0 followed by values in header order. The first constructor loads
 * asynchronously through Addressables, and IsReadEnd turns true once the completion handler has
 * run; the second parses a TextAsset at once. If the load or parse fails, or the top level is not
 * an array, m_data stays null and most queries return an empty string, null or zero.
 */
using System.Collections;
using System.IO;
using MiniJSON;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
public class AliJsonFile
{
    /// <summary>
    /// Turns true after the parse attempt, whether it succeeded or failed.
    /// </summary>
    private bool m_end;
    protected IList m_data;

    public IList GetData()
    {
        return m_data;
    }

    //コールバック付きはタイムオーバーが発生する場合があるため、このままでは使わない
    public delegate void AliJsonFileLoadEndFunc();

    public AliJsonFile(string fileName, AliJsonFileLoadEndFunc func = null)
    {
        m_end = false;
        // The handler runs later, so the fields are filled only after the constructor has
        // returned. A failed load or a non-array result ends with m_data null.
        Addressables.LoadAssetAsync<TextAsset>(fileName).Completed += (AsyncOperationHandle<TextAsset> op) =>
        {
            try
            {
                var text = op.Result.text;
                m_data = Json.Deserialize(text) as IList;
            }
            catch (System.Exception)
            {
                m_data = null;
            }
            // This is set before the callback runs, so the callback already sees IsReadEnd as
            // true.
            m_end = true;

            if (func != null)
            {
                func();
            }
        };
    }

    //コンストラクタ
    public AliJsonFile(TextAsset RawTextFile)
    {
        m_end = false;

        {
            StringReader reader = new StringReader(RawTextFile.text);
            string text = reader.ReadToEnd();
            try
            {
                m_data = Json.Deserialize(text) as IList;
            }
            catch (System.Exception)
            {
                m_data = null;
            }
        }

        m_end = true;
    }

    public bool IsReadEnd()
    {
        return m_end;
    }

    //指定IDの指定keyのデータを返す
    public string GetDataOne(string key, string id)
    {
        if (m_data != null)
        {
            // Header row. The loop starts at index 1 because index 0 is the ID column.
            IList head = (IList)m_data[0];

            //keyからインデックスを取得
            for (int j = 1; j < head.Count; j++)
            {
                //指定keyと(key)名の同じデータをデータ配列から取得
                if ((string)head[j] == key)
                {
                    // 配列内のリストかどうか
                    for (int i = 1; i < m_data.Count; i++)
                    {
                        // head is reused for each data row, and j picks the column. Example:
                        // header ["id","name","hp"] with key "hp" gives j=2, and row
                        // ["5","Slime","10"] with id "5" returns "10".
                        head = (IList)m_data[i];

                        if ((string)head[0] == id)
                        {
                            return (string)head[j];
                        }
                    }
                    //見つからなかったらループを抜ける
                    break;
                }
            }
        }
        //みつからなかったら空文字を返す
        return "";
    }

    //Mainでのキー名一覧を返す
    public string[] GetKeyArray()
    {
        if (m_data != null)
        {
            IList head = (IList)m_data[0];
            // The length is one less than the header because the ID column is excluded.
            string[] ret = new string[head.Count - 1];

            for (int i = 1; i < head.Count; i++)
            {
                ret[i - 1] = (string)head[i];
            }

            return ret;
        }
        return null;
    }

    //Mainでの項目番号配列を返す
    public string[] GetIdArray()
    {
        if (m_data != null)
        {
            // There is one entry per data row, which leaves out the header row.
            string[] ret = new string[m_data.Count - 1];

            for (int i = 1; i < m_data.Count; i++)
            {
                IList head = (IList)m_data[i];
                ret[i - 1] = (string)head[0];
            }

            return ret;
        }
        return null;
    }

    //Mainでの指定キー名データ配列を返す
    public string[] GetDataArray(string key)
    {
        if (m_data != null)
        {
            IList head = (IList)m_data[0];

            //keyからインデックスを取得
            for (int j = 1; j < head.Count; j++)
            {
                //指定keyと(key)名の同じデータをデータ配列から取得
                if ((string)head[j] == key)
                {
                    string[] ret = new string[m_data.Count - 1];

                    for (int i = 1; i < m_data.Count; i++)
                    {
                        head = (IList)m_data[i];
                        // Assumes every data row has at least j+1 entries.
                        ret[i - 1] = (string)head[j];
                    }

                    return ret;
                }
            }
        }

        //みつからなかったらnullを返す
        return null;
    }

    //読み終わったデータの数を返す
    public int GetCount()
    {
        if (m_data != null)
        {
            // The header row is not counted.
            return m_data.Count - 1;
        }
        return 0;
    }

    public IList GetOneList(int no)
    {
        // no is a zero-based data-row index, and +1 skips the header. There is no null check, so
        // call this only after a successful load.
        return (IList)m_data[no + 1];
    }
}
