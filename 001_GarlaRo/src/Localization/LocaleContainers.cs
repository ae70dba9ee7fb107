using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A locale of the config: its id as the server names it and its language.
/// </summary>
[Serializable]
public class LocaleObject
{
	public string id;
	public SystemLanguage language;
}

/// <summary>
/// The locales that the game has (the config asset, built in and in a bundle).
/// </summary>
public class LocaleConfigContainer : MonoBehaviour
{
	public LocaleObject[] locales;
}

/// <summary>
/// One locale's text files (the locale asset, built in and in a bundle).
/// </summary>
public class LocaleAssetsContainer : MonoBehaviour
{
	public SystemLanguage language;
	public TextAsset main;
	public TextAsset tutorial;
	public TextAsset tutorialIcons;
	public TextAsset hints;
	public TextAsset social;
}

/// <summary>
/// The localized icon textures (the icons asset, built in and in a bundle).
/// </summary>
public class LocaleIconsContainer : MonoBehaviour
{
	public List<Texture2D> icons;
}
