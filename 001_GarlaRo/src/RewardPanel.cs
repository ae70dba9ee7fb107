using UnityEngine;

/// <summary>
/// A reward: each resource's icon and amount, in a table.
/// </summary>
public class RewardPanel : MonoBehaviour
{
	public UITable table;
	public ResourceIconDrawer iconPrefab;
	public UILabel valuePrefab;

	public void ShowData(UserResource[] a_reward)
	{
		GameObjectUtils.ClearChildren(table.gameObject);
		foreach (UserResource resource in a_reward)
		{
			table.gameObject.AddChild(iconPrefab, false, true).ShowData(resource, valuePrefab.depth);
			table.gameObject.AddChild(valuePrefab, false, true).text = resource.value;
		}
		table.Reposition();
	}
}
