using System;
using System.Collections.Generic;

/// <summary>
/// Localisation lookup. Each Language has a table of key and text pairs in
/// Resources/Localization/&lt;Language&gt;.json; a key the table does not hold is given back as it is.
/// </summary>
public static class L
{
	/// <summary>
	/// Reads the tables of every language; a language without a file gets an empty table.
	/// </summary>
	public static void Init()
	{
		L.tables = new Dictionary<Language, Dictionary<string, string>>();
		foreach (Language language in Enum.GetValues(typeof(Language)))
		{
			Dictionary<string, string> table = new Dictionary<string, string>();
			L.Entry[] entries = TypeArrayDeserializer.LoadResourceFromJson<L.Entry>("Localization/" + language.ToString());
			if (entries != null)
			{
				foreach (L.Entry entry in entries)
				{
					table[entry.key] = entry.value;
				}
			}
			L.tables.Add(language, table);
		}
	}

	/// <summary>
	/// The text of the key in the current language.
	/// </summary>
	public static string G(string key)
	{
		return L.Find(Locale.currentLanguage, key);
	}

	/// <summary>
	/// A name (of a worker, a speaker or a quest text built around one) in the current language.
	/// </summary>
	public static string N(string key)
	{
		return L.Find(Locale.currentLanguage, key);
	}

	/// <summary>
	/// The English text of the key, whatever the current language; DialogueManager compares it with
	/// the portrait names and the "#" placeholders.
	/// </summary>
	public static string E(string key)
	{
		return L.Find(Language.ENGLISH, key);
	}

	private static string Find(Language language, string key)
	{
		// Scenes started without the menu have not called Init.
		if (L.tables == null)
		{
			L.Init();
		}
		string text;
		if (key != null && L.tables[language].TryGetValue(key, out text))
		{
			return text;
		}
		return key;
	}

	private static Dictionary<Language, Dictionary<string, string>> tables;

	[Serializable]
	public class Entry
	{
		public string key;

		public string value;
	}
}
