/*
 * Turns the loaded table into an ID-to-text lookup for the current language. Once the asynchronous
 * load has finished, IsInit pairs the ID column with the column named by
 * AliLanguage.GetLanguageName. Callers poll IsInit until it returns true before GetStringData can
 * find anything.
 */
using System.Collections.Generic;

public class AliJsonString : AliJsonFile
{
	//言語毎のIndex取得用
	public delegate bool AliJsonStringIndexCheck(string[] id, string[] str, int pos);

	protected List<StringData> m_stringData = new List<StringData>();

	private bool m_initEnd;
	private AliJsonStringIndexCheck m_func;

	public AliJsonString(string fileName, AliJsonStringIndexCheck func = null) : base(fileName)
	{
		m_func = func;
	}

	public bool IsInit()
	{
		if (!m_initEnd)
		{
			//初期化終了判定
			if (IsReadEnd())
			{
				var id = GetIdArray();
				var lang = AliLanguage.GetLanguageName();

				// If the language column is absent, or the load failed, this is null and the table
				// stays empty.
				var name = GetDataArray(lang);

				for (int i = 0; name != null && i < id.Length; ++i)
				{
					// An entry is kept unless the optional check returns true for index i. The
					// check receives the full ID and text arrays.
					if (m_func == null || !m_func(id, name, i))
					{
						m_stringData.Add(new StringData(id[i], name[i]));
					}
				}
				// This is set even when no column matched, so later calls do not rebuild the
				// table.
				m_initEnd = true;
			}
			else
			{
				return false;
			}
		}

		return true;
	}

	public string GetStringData(string id)
	{
		// Linear search in which the first matching ID wins. An unknown ID returns an empty
		// string.
		for (int i = 0; i < m_stringData.Count; i++)
		{
			if ((string)m_stringData[i].id == id)
			{
				return m_stringData[i].data;
			}
		}
		return "";
	}

	public class StringData
	{
		public object id;
		public string data;

		public StringData(object _id, string _data)
		{
			id = _id;
			data = _data;
		}
	}
}
