/// <summary>
/// Shows or hides a new-items badge for the configured item types. Start counts once and then
/// recounts on every viewed-items or new-level notification from the user's newItemsInfo. OnDestroy
/// removes those handlers.
/// </summary>
public class NewSignWrapper : UnityEngine.MonoBehaviour
{
    public NewSign signPrefab;
    public UserNewItemsInfo.E_Type[] itemTypes;
    private NewSign mSignInstance;
    
    private void Start()
    {
        this.UpdateData();
        Singleton<User>.instance.newItemsInfo.OnNewItemsViewed += this.UpdateData;
        Singleton<User>.instance.newItemsInfo.OnReceiveNewLevel += this.UpdateData;
    }
    
    private void OnDestroy()
    {
        Singleton<User>.instance.newItemsInfo.OnNewItemsViewed -= this.UpdateData;
        Singleton<User>.instance.newItemsInfo.OnReceiveNewLevel -= this.UpdateData;
    }

    protected virtual int CalculateItems()
    {
        int count = 0;
        for (int i = 0; i < this.itemTypes.Length; i++)
        {
            count += Singleton<User>.instance.newItemsInfo.GetItemsCount(this.itemTypes[i]);
        }
        return count;
    }
    
    public void UpdateData()
    {
        // A positive count activates this object, creates the badge child from the prefab only the
        // first time, and shows the count. Zero hides the object, but the handlers stay attached,
        // so a later recount can show it again.
        int count = this.CalculateItems();
        if (count > 0)
        {
            this.gameObject.SetActive(true);
            if (this.mSignInstance == null)
            {
                this.mSignInstance = GameObjectUtils.AddChild<NewSign>(this.gameObject, this.signPrefab, true, true);
            }
            this.mSignInstance.ShowData(count);
            return;
        }
        this.gameObject.SetActive(false);
    }
}
