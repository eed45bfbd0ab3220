using UnityEngine;

/// <summary>
/// The language L looks texts up in. The language dropdowns list English first and Russian
/// second: MenuScript picks index 1 for a Russian system language.
/// </summary>
public static class Locale
{
	/// <summary>
	/// Sets the language from a dropdown index and stores the index under the PlayerPrefs key
	/// MenuScript and SettingsManager read it back from.
	/// </summary>
	public static void SetLanguage(int _index)
	{
		Locale.currentLanguage = Locale.dropdownLanguages[_index];
		PlayerPrefs.SetInt("HammerAndHandLanguageInt", _index);
	}

	public const Language DefaultLanguage = Language.ENGLISH;

	public static Language currentLanguage = Locale.DefaultLanguage;

	private static readonly Language[] dropdownLanguages = new Language[]
	{
		Language.ENGLISH,
		Language.RUSSIAN
	};
}
