using UnityEngine;

public class AliLanguage
{
	/// <summary>
	/// Values index the name array, so order must match it entry for entry.
	/// </summary>
	public enum ALI_LANGUAGE
	{
		//必ず0が先頭
		ALI_LANGUAGE_JA,
		ALI_LANGUAGE_AF,
		ALI_LANGUAGE_AM,
		ALI_LANGUAGE_IT,
		ALI_LANGUAGE_ID_IN,
		ALI_LANGUAGE_UK,
		ALI_LANGUAGE_ET,
		ALI_LANGUAGE_NL,
		ALI_LANGUAGE_CA,
		ALI_LANGUAGE_EL,
		ALI_LANGUAGE_HR,
		ALI_LANGUAGE_SV,
		ALI_LANGUAGE_ZU,
		ALI_LANGUAGE_ES,
		ALI_LANGUAGE_SK,
		ALI_LANGUAGE_SL,
		ALI_LANGUAGE_SW,
		ALI_LANGUAGE_SR,
		ALI_LANGUAGE_TH,
		ALI_LANGUAGE_CS,
		ALI_LANGUAGE_DA,
		ALI_LANGUAGE_DE,
		ALI_LANGUAGE_TR,
		ALI_LANGUAGE_NO,
		ALI_LANGUAGE_HU,
		ALI_LANGUAGE_HI,
		ALI_LANGUAGE_FIL,
		ALI_LANGUAGE_FI,
		ALI_LANGUAGE_FR,
		ALI_LANGUAGE_BG,
		ALI_LANGUAGE_PL,
		ALI_LANGUAGE_PT,
		ALI_LANGUAGE_MS,
		ALI_LANGUAGE_LV,
		ALI_LANGUAGE_LT,
		ALI_LANGUAGE_RO,
		ALI_LANGUAGE_RU,
		ALI_LANGUAGE_EN,
		ALI_LANGUAGE_KO,
		ALI_LANGUAGE_ZH1,
		ALI_LANGUAGE_ZH2,
		ALI_LANGUAGE_AR,

		/// <summary>
		/// Means no override is set; GetLang then uses the device language.
		/// </summary>
		ALI_LANGUAGE_NON = -1,
	};

	public static void ChangeLang(ALI_LANGUAGE lang)
	{
		g_changeLang = lang;
	}
	public static ALI_LANGUAGE GetChangeLang()
	{
		return g_changeLang;
	}
	public static ALI_LANGUAGE GetOriginalLang()
	{
		return g_lang;
	}

	public static ALI_LANGUAGE GetLang()
	{
		if (g_changeLang != ALI_LANGUAGE.ALI_LANGUAGE_NON)
		{
			return g_changeLang;
		}
		else
		{
			return g_lang;
		}
	}

	public static string GetLanguageName()
	{
		if (g_changeLang != ALI_LANGUAGE.ALI_LANGUAGE_NON)
		{
			// The override is used without a range check, unlike g_lang below.
			return name[(int)g_changeLang];
		}
		else
		{
			// Out-of-range values fall back to "EN".
			if (g_lang < 0 || g_lang >= (ALI_LANGUAGE)name.Length)
			{
				return "EN";
			}
			else
			{
				return name[(int)g_lang];
			}
		}
	}

	/// <summary>
	/// These strings select column headers in the text tables, so each must match its column
	/// exactly, trailing spaces included.
	/// </summary>
	public static readonly string[] name = {
		//ASCIIその他
		"JA",      //		: "JA" , // Japanese
		"AF",      //		: "AF" , // Afrikaans
		"AM",      //		: "AM" , // Amharic
		"IT",		//		: "IT" , // Italian
		"ID_IN",   //		: "ID_IN" , // INDONESIAN
		"UK",      //		: "UK" , //ウクライナ語
		"ET",      //		: "ET" , // ESTONIAN
		"NL ",      //		: "NL " , // DUTTCH
		"CA",      //		: "CA" , // Catala
		"EL",      //		: "EL" , // GREEK
		"HR",      //		: "HR" , // CROATIAN
		"SV",      //		: "SV" , // SWEDISH
		"ZU",      //		: "ZU" , // ZULU
		"ES",      //		: "ES" , // Spanish
		"SK",      //		: "SK" , // SLOVAK
		"SL",      //		: "SL" , // SLOVENIAN
		"SW",      //		: "SW" , // SWAHILI
		"SR",      //		: "SR" , // SERBIAN
		"TH",      //		: "TH" , // THAI
		"CS",      //		: "CS" , // CZECH
		"DA",      //		: "DA" , // DANISH
		"DE",      //		: "DE" , // GERMAN
		"TR",      //		: "TR" , // TURKISH
		"NO",      //		: "NO" , // NORWEGIAN
		"HU",      //		: "HU" , // HUNGARIAN
		"HI",      //		: "HI" , // Hindi
		"FIL",      //		: "FIL" , // Filipino
		"FI",      //		: "FI" , // FINNISH
		"FR",      //		: "FR" , // French
		"BG",      //		: "BG" , // BULGARIAN
		"PL",      //		: "PL" , // POLISH
		"PT",      //		: "PT" , // PORTUGUESE
		"MS",      //		: "MS" , // MALAY
		"LV",      //		: "LV" , // LATVIAN
		"LT",      //		: "LT" , // LITHUANIAN
		"RO",      //		: "RO" , // ROMANIAN
		"RU",      //		: "RU" , // RUSSIAN
		"EN",      //		: "EN" , // English
		"KO",      //		: "KO" , // KOREAN
		"ZH1",      //		: "ZH1" , // TRADITIONAL CHINESE
		"ZH2",      //		: "ZH2" , // SIMPLIFIED CHINESE
		"AR",      //		: "AR" , // ARABIC
	};

	//システム言語から引いてくる
	public static ALI_LANGUAGE g_lang = SetLanguage();
	/// <summary>
	/// Declared after g_lang; SetLanguage does not read it, so static initialisation order has no
	/// effect here.
	/// </summary>
	private static ALI_LANGUAGE g_changeLang = ALI_LANGUAGE.ALI_LANGUAGE_NON;

	public static ALI_LANGUAGE SetLanguage()
	{
		switch (Application.systemLanguage)
		{
			// Any system language without a case below falls back to English.
			default: return ALI_LANGUAGE.ALI_LANGUAGE_EN;

			case SystemLanguage.Japanese: return ALI_LANGUAGE.ALI_LANGUAGE_JA;

			case SystemLanguage.English: return ALI_LANGUAGE.ALI_LANGUAGE_EN;

			case SystemLanguage.French: return ALI_LANGUAGE.ALI_LANGUAGE_FR;

			case SystemLanguage.Dutch: return ALI_LANGUAGE.ALI_LANGUAGE_NL;

			case SystemLanguage.German: return ALI_LANGUAGE.ALI_LANGUAGE_DE;

			case SystemLanguage.Italian: return ALI_LANGUAGE.ALI_LANGUAGE_IT;

			case SystemLanguage.Portuguese: return ALI_LANGUAGE.ALI_LANGUAGE_PT;

			case SystemLanguage.Russian: return ALI_LANGUAGE.ALI_LANGUAGE_RU;

			case SystemLanguage.Spanish: return ALI_LANGUAGE.ALI_LANGUAGE_ES;
		}
	}
}
