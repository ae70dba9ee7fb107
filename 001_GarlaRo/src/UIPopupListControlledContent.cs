using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A popup list of options. Choosing an option sets value and runs onChange; while it runs,
/// current is this list.
/// </summary>
public class UIPopupListControlledContent : MonoBehaviour
{
	public static UIPopupListControlledContent current;

	public bool isLocalized;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	private string mValue;

	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value;
			current = this;
			EventDelegate.Execute(onChange);
			current = null;
		}
	}
}
