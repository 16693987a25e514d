/*
 * Reveals dialogue one character at a time across a fixed set of UI Text rows, with annotations in
 * parallel ruby rows. SetText wraps the string into display rows in m_text by measured width,
 * pulls <ruby=...> markup into RubyData with pixel offsets, and repeats open rich-text tags on
 * every row they span. Update then advances m_drawLine and m_drawCount on a timer, writing each
 * row's visible prefix into m_mainText[m_writeLine]. OnClick hurries the reveal, or scrolls rows
 * up when every Text row is full.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AliText : MonoBehaviour
{
	List<RubyData> m_rubyData = new List<RubyData>();
	public Text[] m_mainText;
	public Text[] m_rubyText;
	float m_textTimer = 0.05f;

	RectTransform m_rect;
	RectTransform m_rubyRect;
	float m_width;

	List<string> m_text;		// 表示するテキストのデータ
	List<string> m_richText;	// 表示済みリッチテキストのメモリー
	float m_rubySpaceWidth;		// ルビに設定するスペース１文字のピクセル

	float m_timer;
	/// <summary>
	/// Index into m_text of the row being revealed; m_writeLine is the Text row it goes into, and
	/// the two differ once OnClick has scrolled.
	/// </summary>
	int m_drawLine;		// 表示する行
	int m_writeLine;	// 表示する行
	int m_drawCount;	// 表示する文字数
	int m_drawRuby;		// 表示するルビ

	/**
	 * 文字を表示する時間の変更
	 *
	 * 表示時間制以外の時は使われません
	 *
	 * @param	t	文字を表示する時間
	 */
	public void SetTextTime(float t)
	{
		m_textTimer = t;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	void Start()
	{
		Init();
	}

	/// <summary>
	/// ルビ用にスペースの初期化
	/// </summary>
	public void Init()
	{

		if (m_rect == null)
		{
			m_rect = m_mainText[0].GetComponent<RectTransform>();
			m_rubyRect = m_rubyText[0].GetComponent<RectTransform>();

			m_width = m_rect.rect.width;


			// ルビスペースの計算
			var t = new TextGenerator();
			t.Populate("  ", m_rubyText[0].GetGenerationSettings(m_rubyRect.sizeDelta));
			var ch = t.GetCharactersArray();

			// Distance between the cursors of two consecutive spaces in the ruby font, which is
			// one space's width; DrawRuby uses it to pad.
			m_rubySpaceWidth = ch[1].cursorPos.x - ch[0].cursorPos.x;

		}
	}

	// テキストの設定
	public void SetText(string text)
	{
		Init();

		var t = new TextGenerator();
		// 段落区切り
		if (AliLanguage.GetLang() != AliLanguage.ALI_LANGUAGE.ALI_LANGUAGE_JA)
		{

			// For languages other than Japanese, the last ASCII or ideographic space before an
			// overflowing character becomes a newline; an existing newline ends the paragraph and
			// scanning resumes after it.
			int start = 0;     // ひとつの段落の開始文字
			int hit = 0;
			while (start < text.Length)
			{
				hit = start;
				t.Populate(text.Substring(start), m_mainText[0].GetGenerationSettings(m_rect.sizeDelta));//テキストを入れる
				var ch = t.GetCharactersArray();
				if (ch.Length == 0)
				{
					break;
				}
				bool bHit = false;
				for (int i = 0; i < ch.Length; i++)
				{
					// Adding half the width turns the generator's x, which the code treats as
					// centred, into an offset from the left edge running from 0 to m_width.
					float x = ch[i].cursorPos.x + ch[i].charWidth + m_width / 2;
					if (start + i >= text.Length)
					{
						break;
					}
					if (text[start + i] == 0x20 || text[start + i] == 0x3000)
					{
						hit = start + i;
					}
					else if (text[start + i] == 0xa)
					{
						start = start + i + 1;
						bHit = true;
						break;
					}
					else if (x > m_width)
					{
						// If no space has been seen since start, the word is not broken here and
						// scanning goes on.
						if (hit != start)
						{
							text = text.Remove(hit, 1).Insert(hit, "\n");
							start = hit + 1;
							bHit = true;
							break;
						}
					}

				}

				if (!bHit)
				{
					break;
				}
			}
		}

		// Splits on newlines; a string without one gives a single entry, and a trailing newline
		// gives a final empty entry.
		var textAll = new List<string>();		// 改行で区切ったテキストデータ
		int now = 0;
		while (true)
		{
			int next = text.IndexOf('\n', now);
			if (next < 0)
			{
				textAll.Add(text.Substring(now));
				break;
			}
			else
			{
				textAll.Add(text.Substring(now, next - now));
				now = next + 1;
			}
		}


		// ルビを分離
		m_rubyData = new List<RubyData>();  // ルビ情報のリスト
		for (int i = 0; i < textAll.Count; i++)
		{
			now = 0;
			while (true)
			{
				// Example: "a<ruby=xy>bc</ruby>d" becomes "abcd" with ruby text "xy", start 1 and
				// end 3; a ruby with no closing tag runs to the end of the line.
				int startHit = textAll[i].IndexOf("<ruby=");
				if (startHit < 0)
				{
					break;
				}

				int nameHit = textAll[i].IndexOf('>', startHit);
				if (nameHit < 0)
				{
					break;
				}

				var data = new RubyData();
				data.line = i;
				data.text = textAll[i].Substring(startHit + 6, nameHit - startHit - 6);
				textAll[i] = textAll[i].Remove(startHit, nameHit - startHit + 1);
				data.start = startHit;

				nameHit = textAll[i].IndexOf("</ruby>");
				if (nameHit < 0)
				{
					data.end = textAll[i].Length;
				}
				else
				{
					data.end = nameHit;
					textAll[i] = textAll[i].Remove(nameHit, 7);
				}

				m_rubyData.Add(data);
			}
		}

		// 折り返し分解
		m_text = new List<string>();
		int rubyHit = 0;
		for (int i = 0; i < textAll.Count; i++)
		{
			m_mainText[0].text = textAll[i];//テキストを入れる
			t.Populate(textAll[i], m_mainText[0].GetGenerationSettings(m_rect.sizeDelta));//テキストを入れる
			var ch = t.GetCharactersArray();
			float wstart = 0f;
			int start = 0;
			for (int j = 0; j < ch.Length; j++)
			{
				if (ch[j].cursorPos.x + ch[j].charWidth + m_width / 2 - wstart > m_width)
				{
					if (j < textAll[i].Length)
					{
						// Closing punctuation that would start a new row stays at the end of the
						// previous row.
						if (textAll[i][j] == '。' || textAll[i][j] == '、' || textAll[i][j] == '，' || textAll[i][j] == ',')
						{
							j++;
						}
					}
					m_text.Add(textAll[i].Substring(start, j - start));
					// wstart is the left edge of the new row's first character; subtracting it
					// makes later x values relative to the row.
					wstart = ch[j].cursorPos.x + m_width / 2;
					start = j;
				}

				if (m_rubyData.Count > rubyHit && m_rubyData[rubyHit].line == i && m_rubyData[rubyHit].start == j)
				{
					// m_text.Count is the index the current row will get once it is added, so the
					// ruby's line now names a display row.
					m_rubyData[rubyHit].line = m_text.Count;
					m_rubyData[rubyHit].startX = ch[j].cursorPos.x + m_width / 2 - wstart;

					int iEndCharcter = m_rubyData[rubyHit].end;
					if (iEndCharcter >= ch.Length - 1)
					{
						iEndCharcter = ch.Length - 1;
					}
					// Width of the base text from its first character to its end character,
					// clamped to the last character and to the row width.
					float dword = ch[iEndCharcter].cursorPos.x - ch[j].cursorPos.x;

					if (m_rubyData[rubyHit].startX + dword > m_width)
					{
						dword = m_width - m_rubyData[rubyHit].startX;
					}
					m_rubyData[rubyHit].start -= start;
					m_rubyData[rubyHit].end -= start;

					var tr = new TextGenerator();
					string buff = m_rubyData[rubyHit].text;
					tr.Populate(buff, m_rubyText[0].GetGenerationSettings(m_rubyRect.sizeDelta));//テキストを入れる
					var cr = tr.GetCharactersArray();
					float l = cr[cr.Length - 1].cursorPos.x + cr[cr.Length - 1].charWidth - cr[0].cursorPos.x;

					// Centres the ruby over its base: a base at 40 px that is 60 px wide, with a
					// ruby 30 px wide, gives startX 40 + 30 - 15 = 55.
					m_rubyData[rubyHit].startX = m_rubyData[rubyHit].startX + (dword / 2) - (l / 2);

					rubyHit++;
				}
			}
			m_text.Add(textAll[i].Substring(start));
		}

		// リッチテキストの差文字


		var rich = new List<string>();
		// Open tags form a stack carried between rows, so "<color=red>ab" followed by "cd</color>"
		// become "<color=red>ab</color>" and "<color=red>cd</color>".
		for (int i = 0; i < m_text.Count; i++)
		{
			// 前の行のリッチテキスト
			int start = 0;
			for (int j = rich.Count - 1; j >= 0; j--)
			{
				m_text[i] = rich[j] + m_text[i];
				start += rich[j].Length;
			}

			// リッチテキストの検索
			while (true)
			{
				int nameHit = m_text[i].IndexOf('<', start);
				if (nameHit < 0)
				{
					break;
				}
				int endHit = m_text[i].IndexOf('/', nameHit);
				// A '/' directly after '<' marks a closing tag, which pops the innermost open tag.
				if (endHit == nameHit + 1)
				{
					if (rich.Count > 0)
					{
						rich.RemoveAt(rich.Count - 1);
					}
					start = nameHit + 1;
				}
				else
				{
					endHit = m_text[i].IndexOf('>', nameHit);
					if (endHit < 0)
					{
						break;
					}
					rich.Add(m_text[i].Substring(nameHit, endHit - nameHit + 1));
					start = endHit;
				}
			}

			// リッチテキストの終了の位置を検索する。
			for (int j = rich.Count - 1; j >= 0; j--)
			{
				m_text[i] += GetRichEndString(rich[j]);
			}
		}

		ClearText();
		m_richText = new List<string>();
		m_drawLine = 0;
		m_writeLine = 0;
		m_timer = 0;
		m_drawRuby = 0;
		m_drawCount = 0;
	}

	/// <summary>
	/// テキストを消す
	/// </summary>
	public void ClearText()
	{
		for (int i = 0; i < m_mainText.Length; i++)
		{
			m_mainText[i].text = "";//テキストを入れる
			m_rubyText[i].text = "";
		}
	}

	/// <summary>
	/// Builds the closing tag by dropping any "=value": "&lt;color=red&gt;" gives "&lt;/color&gt;"
	/// and "&lt;b&gt;" gives "&lt;/b&gt;".
	/// </summary>
	public string GetRichEndString(string rich)
	{
		int hit = rich.IndexOf('=');
		if (hit >= 0)
		{
			rich = rich.Remove(hit, rich.Length - hit - 1);
		}
		return "</" + rich.Substring(1);
	}

	public bool IsEnd()
	{
		if (m_drawLine >= m_text.Count)
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// マウスクリック
	/// </summary>
	/// <returns></returns>
	public bool OnClick()
	{
		// Returns true only when every row has been revealed; SetText must have run first so that
		// m_text exists.
		if (m_drawLine >= m_text.Count)
		{
			return true;
		}

		// 一括表示中
		if (m_writeLine >= m_mainText.Length)
		{
			// １行上に破棄する
			for (int i = 0; i < m_mainText.Length - 1; i++)
			{
				m_mainText[i].text = m_mainText[i + 1].text;
				m_rubyText[i].text = m_rubyText[i + 1].text;
			}
			m_mainText[m_mainText.Length - 1].text = "";//テキストを入れる
			m_rubyText[m_rubyText.Length - 1].text = "";

			m_timer = 0;
			m_drawCount = 0;
			m_writeLine--; // 最終行は破棄しない
		}
		else
		{
			// The large timer lets the next Update reveal the rest at once, until the rows fill or
			// the text ends.
			m_timer = 10000;
		}

		return false;
	}

	// ルビ描画
	public void DrawRuby(int no)
	{
		// A row's ruby Text holds all its rubies in one string, placed by padding with spaces:
		// startX 55, an existing width of 20 and a space width of 5 give 7 spaces; a negative
		// count adds none.
		string t = m_rubyText[m_writeLine].text;

		// ルビを空白で位置決め
		var tr = new TextGenerator();

		tr.Populate(t, m_rubyText[0].GetGenerationSettings(m_rubyRect.sizeDelta));//テキスト本体を入れる
		var cr = tr.GetCharactersArray();
		float l = cr[cr.Length - 1].cursorPos.x + cr[cr.Length - 1].charWidth - cr[0].cursorPos.x;

		int spcCount = (int)((m_rubyData[no].startX - l) / m_rubySpaceWidth);
		for (int i = 0; i < spcCount; i++)
		{
			t += " ";
		}

		t += m_rubyData[no].text;

		m_rubyText[m_writeLine].text = t;
	}

	/// <summary>
	/// テキスト表示のタイミングを作る
	/// </summary>
	void Update()
	{
		if (m_text == null)
		{
			return;
		}
		if (m_drawLine < m_text.Count && m_writeLine < m_mainText.Length)
		{
			m_timer += Time.deltaTime;
			bool bHit = false;
			// Each m_textTimer interval reveals one character; tags are consumed without using up
			// time, so they never show partly typed.
			while (m_timer > m_textTimer)
			{
				if (m_drawCount >= m_text[m_drawLine].Length)
				{
					// リッチテキスト読み込みで次の行になっている
					m_mainText[m_writeLine].text = m_text[m_drawLine];
					m_richText.Clear();

					// Cleared so the tail write below skips a finished row, since m_drawLine may
					// then be past the last row.
					bHit = false;

					// ルビ表示
					while (m_drawRuby < m_rubyData.Count)
					{
						if (m_rubyData[m_drawRuby].line != m_drawLine)
						{
							break;
						}

						DrawRuby(m_drawRuby);
						m_drawRuby++;
					}

					m_drawLine++;
					m_writeLine++;
					if (m_drawLine >= m_text.Count || m_writeLine >= m_mainText.Length)
					{
						break;
					}
					m_drawCount = 0;
				}
				else
				{
					// リッチテキストの読み飛ばし
					if (m_text[m_drawLine][m_drawCount] == '<')
					{
						int nameHit = m_text[m_drawLine].IndexOf('>', m_drawCount);
						if (nameHit >= 0)
						{
							// リッチテキスト終了読み取り
							if (m_text[m_drawLine][m_drawCount + 1] == '/')
							{
								if (m_richText.Count > 0)
								{
									m_richText.RemoveAt(m_richText.Count - 1);
									m_drawCount = nameHit + 1;
									continue;
								}
							}
							else
							{
								m_richText.Add(m_text[m_drawLine].Substring(m_drawCount, nameHit - m_drawCount + 1));
								m_drawCount = nameHit + 1;
								continue;
							}
						}
					}

					// 通常の表示
					m_drawCount++;

					// ルビ表示
					while (m_drawRuby < m_rubyData.Count)
					{
						if (m_rubyData[m_drawRuby].line != m_drawLine)
						{
							break;
						}
						if (m_rubyData[m_drawRuby].end > m_drawCount)
						{
							break;
						}
						DrawRuby(m_drawRuby);
						m_drawRuby++;
					}
					bHit = true;
					m_timer -= m_textTimer;
				}
			}

			// リッチテキスト格納
			if (bHit)
			{
				// Writes the visible prefix plus closing tags for every still-open tag, so the
				// markup stays balanced.
				string t = m_text[m_drawLine].Substring(0, m_drawCount);
				for (int i = m_richText.Count - 1; i >= 0; i--)
				{
					t += GetRichEndString(m_richText[i]);
				}

				m_mainText[m_writeLine].text = t;
			}
		}
	}

	// ルビ用データ
	class RubyData
	{
		public string text;

		/// <summary>
		/// Holds the source line index while parsing and the display row index after wrapping.
		/// </summary>
		public int line;

		/// <summary>
		/// Character offsets of the base text, made relative to the row after wrapping; startX is
		/// the ruby's pixel offset from the row's left edge.
		/// </summary>
		public int start;
		public int end;
		public float startX;
	}

}
