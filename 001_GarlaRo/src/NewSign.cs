/// <summary>
/// Badge that shows a count of new items as text in its label.
/// </summary>
public class NewSign : UnityEngine.MonoBehaviour
{
    public UILabel ammoLabel;
    
    public void ShowData(int ammo)
    {
        this.ammoLabel.text = ammo.ToString();
    }
}
