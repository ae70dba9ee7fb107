using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts: the locales the config lists, and each locale's files of "KEY=text" lines
/// ("\n" in a text is a line break). Texts come from the current locale's files.
/// </summary>
public class LocalizationManager
{
	private const string CONFIG_NAME = "LocalizationConfig";
	private const string PREFS_LOCALE = "LocalizationManager.locale";

	/// <summary>
	/// One file of a locale; a value type, so the caller may reuse one for several files.
	/// </summary>
	public struct SLocFile
	{
		public string name;
		public TextAsset file;
	}

	private class FileData
	{
		public string content;
		public Dictionary<string, string> phrases = new Dictionary<string, string>();
	}

	private LocaleObject[] mLocales = new LocaleObject[0];
	private Dictionary<SystemLanguage, Dictionary<string, FileData>> mFiles = new Dictionary<SystemLanguage, Dictionary<string, FileData>>();
	private string mDefaultFile = string.Empty;

	/// <summary>
	/// Starts with the built-in config, in the locale that the player chose last, else the device's
	/// language, else the first of the config.
	/// </summary>
	public LocalizationManager()
	{
		SetConfig(Resources.Load<GameObject>(CONFIG_NAME).GetComponent<LocaleConfigContainer>());
		LocaleObject locale = GetLocaleById(PlayerPrefs.GetString(PREFS_LOCALE, string.Empty)) ?? GetLocaleObject(Application.systemLanguage) ?? mLocales[0];
		currentLocale = locale.language;
		desiredLocale = locale.language;
	}

	/// <summary>
	/// The locale whose texts are in use.
	/// </summary>
	public SystemLanguage currentLocale { get; private set; }

	/// <summary>
	/// The locale that the player's data asks for.
	/// </summary>
	public SystemLanguage desiredLocale { get; private set; }

	public LocaleObject currentLocaleObject
	{
		get { return GetLocaleObject(currentLocale); }
	}

	/// <summary>
	/// A config without locales leaves the list as it is.
	/// </summary>
	public void SetConfig(LocaleConfigContainer a_config)
	{
		if (a_config != null && a_config.locales.Length > 0)
		{
			mLocales = a_config.locales;
		}
	}

	public void SetDefaultLocFile(string a_name)
	{
		mDefaultFile = a_name;
	}

	public LocaleObject GetLocaleById(string a_id)
	{
		return Array.Find(mLocales, l => l.id == a_id);
	}

	/// <summary>
	/// Null for a language that the config does not list.
	/// </summary>
	public string GetLocaleID(SystemLanguage a_language)
	{
		LocaleObject locale = GetLocaleObject(a_language);
		return locale == null ? null : locale.id;
	}

	public void Clear()
	{
		mFiles.Clear();
	}

	public void SetFile(SystemLanguage a_language, SLocFile a_file)
	{
		Dictionary<string, FileData> files;
		if (!mFiles.TryGetValue(a_language, out files))
		{
			files = new Dictionary<string, FileData>();
			mFiles[a_language] = files;
		}
		FileData data = new FileData { content = a_file.file == null ? string.Empty : a_file.file.text };
		foreach (string line in data.content.Split('\n'))
		{
			int eq = line.IndexOf('=');
			if (eq > 0)
			{
				data.phrases[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).TrimEnd('\r').Replace("\\n", "\n");
			}
		}
		files[a_file.name] = data;
	}

	/// <summary>
	/// Makes the locale current. It becomes the desired one too when asked to or when it is final
	/// (loaded from the server); a_save keeps the desired one for the next start.
	/// </summary>
	public void SwitchToLocale(SystemLanguage a_locale, bool a_setDesired, bool a_save, bool a_final)
	{
		currentLocale = a_locale;
		if (a_setDesired || a_final)
		{
			desiredLocale = a_locale;
		}
		if (a_save)
		{
			PlayerPrefs.SetString(PREFS_LOCALE, GetLocaleID(desiredLocale));
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// An empty file name means the default file; a key the file lacks gives the key itself.
	/// </summary>
	public string GetStr(string a_fileName, string a_key)
	{
		string phrase;
		FileData file = GetFile(a_fileName);
		return file != null && file.phrases.TryGetValue(a_key, out phrase) ? phrase : a_key;
	}

	public IDictionary<string, string> GetPhrases(string a_fileName)
	{
		FileData file = GetFile(a_fileName);
		return file == null ? new Dictionary<string, string>() : file.phrases;
	}

	public string GetFileContent(string a_fileName)
	{
		FileData file = GetFile(a_fileName);
		return file == null ? string.Empty : file.content;
	}

	private FileData GetFile(string a_fileName)
	{
		Dictionary<string, FileData> files;
		FileData file;
		if (!mFiles.TryGetValue(currentLocale, out files) || !files.TryGetValue(string.IsNullOrEmpty(a_fileName) ? mDefaultFile : a_fileName, out file))
		{
			return null;
		}
		return file;
	}

	private LocaleObject GetLocaleObject(SystemLanguage a_language)
	{
		return Array.Find(mLocales, l => l.language == a_language);
	}
}
