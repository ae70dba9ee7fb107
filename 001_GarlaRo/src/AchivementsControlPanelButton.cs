/*
 * Keeps an achievements badge in sync: it shows the count of rewards ready to collect, is hidden
 * at zero and refreshes on each reward change.
 */
using UnityEngine;

public class AchivementsControlPanelButton : MonoBehaviour
{
    public GameObject ammountSection;
    public UILabel ammountLabel;

    void Start()
    {
        Singleton<User>.instance.playerData.achievements.OnRewardChange += UpdateData;
        UpdateData();
    }

    void UpdateData()
    {
        int ammount = Singleton<User>.instance.playerData.achievements.GetAchivementsToGetCount();
        ammountSection.SetActive(ammount > 0);
		ammountLabel.text = ammount.ToString();
    }

	void OnDestroy()
	{
		// Unsubscribing stops the shared achievements object from calling UpdateData on a
		// destroyed button.
		Singleton<User>.instance.playerData.achievements.OnRewardChange -= UpdateData;
	}
}
