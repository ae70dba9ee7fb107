using UnityEngine;

namespace QuestHelp
{
	/// <summary>
	/// Quest help: the pointer that leads the player to what a quest needs; Stop takes it away.
	/// </summary>
	public class QHManager : ResourceSingletonBehaviour<QHManager>
	{
		public GameObject pointer;

		public void Stop()
		{
			pointer.SetActive(false);
		}
	}
}
