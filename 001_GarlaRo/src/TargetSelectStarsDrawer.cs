using UnityEngine;

public class TargetSelectStarsDrawer : MonoBehaviour 
{
	public GameObject oneStar;
	public GameObject twoStars;
	public GameObject threeStars;

	/// <summary>
	/// Count 3 turns on oneStar and threeStars, 2 only twoStars, 1 only oneStar; other counts none.
	/// </summary>
	public void DrawStars(int a_count)
	{
		oneStar.SetActive(a_count == 1 || a_count == 3);
		twoStars.SetActive(a_count == 2);
		threeStars.SetActive(a_count == 3);
	}
}
