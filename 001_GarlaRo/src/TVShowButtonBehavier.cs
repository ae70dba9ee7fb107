using UnityEngine;

/// <summary>
/// The TV show scenes' buttons: the show type, a new show and the way back to the city. Its object
/// carries the tag "ButtonBehavier", where the win window sends Exit.
/// </summary>
public class TVShowButtonBehavier : MonoBehaviour
{
	private const string TAG = "ButtonBehavier";

	private void Awake()
	{
		gameObject.tag = TAG;
	}

	/// <summary>
	/// The type is the skill the show is judged on: 1, 2 or 3.
	/// </summary>
	public void SelectShowType(int a_type)
	{
		Singleton<ShowLogic.TVShow>.instance.SetShowType(a_type);
		Singleton<SceneTeleporter>.instance.GoByShortcut("Show");
	}

	public void StartNewShow()
	{
		Singleton<SceneTeleporter>.instance.GoByShortcut("ShowTypeSelect");
	}

	public void Exit()
	{
		Singleton<SceneTeleporter>.instance.GoByShortcut("City");
	}
}
