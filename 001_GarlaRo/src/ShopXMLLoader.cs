using System;
using UnityEngine;

/// <summary>
/// Loads the shop's catalogue, which ships with the game as Resources/shop.xml, into Shop.
/// </summary>
public class ShopXMLLoader
{
	private const string CATALOGUE_PATH = "shop";

	private static readonly ShopXMLLoader sInstance = new ShopXMLLoader();

	public static ShopXMLLoader Instance
	{
		get { return sInstance; }
	}

	public void Load(Action a_onLoaded)
	{
		Shop.Instance.Parse(Resources.Load<TextAsset>(CATALOGUE_PATH).text);
		SaveCalls.Call(a_onLoaded);
	}
}
