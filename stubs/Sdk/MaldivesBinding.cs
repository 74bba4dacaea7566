// Stand-in for the maker's native binding MaldivesBinding: the device language as a locale name.
// "en_US", "ko_KR"... for the language the engine reports (Application.systemLanguage); empty for a
// language not in the table.
using System.Collections.Generic;
using UnityEngine;

public class MaldivesBinding
{
	static readonly Dictionary<SystemLanguage, string> _locales = new Dictionary<SystemLanguage, string>
	{
		{ SystemLanguage.English, "en_US" }, { SystemLanguage.Korean, "ko_KR" }, { SystemLanguage.Japanese, "ja_JP" },
		{ SystemLanguage.Chinese, "zh_CN" }, { SystemLanguage.French, "fr_FR" }, { SystemLanguage.German, "de_DE" },
		{ SystemLanguage.Spanish, "es_ES" }
	};

	public static string systemLanguage
	{
		get
		{
			string locale;
			return _locales.TryGetValue(Application.systemLanguage, out locale) ? locale : string.Empty;
		}
	}
}
