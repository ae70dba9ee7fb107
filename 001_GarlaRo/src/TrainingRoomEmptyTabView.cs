/*
 * Placeholder shown when a skill tab has no current training, with a localized message and a
 * character chosen by tab index. Awake creates the character drawer once. Show redraws only when
 * the index differs from the last one shown.
 */
using UnityEngine;

public class TrainingRoomEmptyTabView : MonoBehaviour {

	public GameObject dialogue;
	public GameObject charContainer;
	public CharacterDrawer charDrawerPrefab;
	public UILabel label;
    private CharacterDrawer _characterDrawer;
    private int _trainingID;

    private void Awake()
    {
        // -1 matches no tab, so the first Show call always draws.
        _trainingID = -1;
        _characterDrawer = GameObjectUtils.AddChild<CharacterDrawer>(charContainer, charDrawerPrefab, true, false);
    }

	public void Show(int a_trainingId)
	{
        gameObject.SetActive(true);
        if (a_trainingId != _trainingID)
        {
            _trainingID = a_trainingId;
            // Indexes other than 0 to 2 are stored but change nothing, so the previous label and
            // character stay on screen.
            switch (_trainingID)
            {
            case 0:
		        label.text = Singleton<FCLocalization>.instance.GetStr("ET_NO_ACTIVE_TRAINING_LOOK");
                _characterDrawer.ShowCharacter("pers_coach_fun_big", string.Empty, string.Empty);					
                // The -0.9 X scale mirrors the character horizontally while shrinking it.
                TransformUtils.SetScaleXY(charContainer.transform, -0.9f, 0.9f);
                break;
            case 1:
		        label.text = Singleton<FCLocalization>.instance.GetStr("ET_NO_ACTIVE_TRAINING_IQ");
                _characterDrawer.ShowCharacter("pers_businesswomen_fun_big", string.Empty, string.Empty);					
                TransformUtils.SetScaleXY(charContainer.transform, -0.9f, 0.9f);
                break;
            case 2:
                _characterDrawer.ShowCharacter("pers_stylist_fun_big", string.Empty, string.Empty);					
                TransformUtils.SetScaleXY(charContainer.transform, -0.9f, 0.9f);
		        label.text = Singleton<FCLocalization>.instance.GetStr("ET_NO_ACTIVE_TRAINING_STYLE");
                break;
            }
        }
	}	
    
	public void Hide()
	{
        gameObject.SetActive(false);
	}
}
