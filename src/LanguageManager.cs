/*
 * Holds a table of translated strings and the current language, returns the string for a key in
 * that language, and raises LanguageChanged only when the language actually changes. One instance
 * persists across scenes. When no choice is stored under "Lang", Start picks a language from the
 * Inspector default or the device setting.
 */
using System;
using System.Linq;
using UnityEngine;

public class LanguageManager : MonoBehaviour
{
	public delegate void LanguageEvent();

	[Serializable]
	public class Text
	{
		public string key;

		public string english;

		public string french;

		public string german;

		public string portugese;

		public string spanish;

		/// <summary>
		/// Returns the key, so an entry is identified by it wherever it is printed.
		/// </summary>
		public override string ToString()
		{
			return key;
		}
	}

	private static LanguageManager instance;

	private static bool created;

	public Text[] texts;

	public Language DefaultLanguage;

	private Language language;

	public static LanguageManager Instance => instance;

	public Language Language
	{
		get
		{
			return language;
		}
		set
		{
			// Setting the same value raises no event, so listeners refresh only on a real change.
			if (value != language)
			{
				language = value;
				if (this.LanguageChanged != null)
				{
					this.LanguageChanged();
				}
			}
		}
	}

	public event LanguageEvent LanguageChanged;

	private void Awake()
	{
		// A second instance, as a reloaded scene brings, destroys itself and keeps the first.
		if (instance != null)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		instance = this;
		if (!created)
		{
			UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
			created = true;
		}
		else
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	private void Start()
	{
		int savedLanguage = SaveManager.GetInt("Lang", -1);
		// -1 marks that no choice is stored; with one stored, Start returns without touching
		// Language.
		if (savedLanguage != -1)
		{
			return;
		}
		// A nonzero Inspector default wins over the device language and returns before the
		// SaveManager write below.
		if (DefaultLanguage != 0)
		{
			savedLanguage = (int)DefaultLanguage;
			Language = DefaultLanguage;
			return;
		}
		// Device languages not listed here fall back to English.
		switch (Application.systemLanguage)
		{
		case SystemLanguage.French:
			Language = Language.French;
			savedLanguage = 1;
			break;
		case SystemLanguage.German:
			Language = Language.German;
			savedLanguage = 2;
			break;
		case SystemLanguage.English:
			Language = Language.English;
			savedLanguage = 0;
			break;
		case SystemLanguage.Portuguese:
			Language = Language.Portugese;
			savedLanguage = 4;
			break;
		case SystemLanguage.Spanish:
			Language = Language.Spanish;
			savedLanguage = 5;
			break;
		default:
			Language = Language.English;
			savedLanguage = 0;
			break;
		}
		SaveManager.SetInt("Lang", savedLanguage);
		SaveManager.Save();
	}

	public string GetTextByKey(string key)
	{
		// Linear search; with duplicate keys, the first entry in texts wins.
		Text text = texts.Where((Text text) => key == text.key).ToArray().FirstOrDefault();
		if (text != null)
		{
			// A language value with no arm of its own also yields the English string.
			return language switch
			{
				Language.German => text.german, 
				Language.French => text.french, 
				Language.Portugese => text.portugese, 
				Language.Spanish => text.spanish, 
				Language.English => text.english, 
				_ => text.english, 
			};
		}
		// A missing key throws rather than returning an empty string, so every key a screen asks
		// for must be present in texts.
		throw new Exception("No text for key '" + key + "' was found.");
	}
}
