/// <summary>
/// Counts new items of each configured type at every level from minLevel to maxLevel inclusive.
/// With min 2 and max 4 it adds levels 2, 3 and 4, and a max below the min gives 0.
/// </summary>
public class NewSignWrapperWithLevel : NewSignWrapper
{
    public int minLevel;
    public int maxLevel;
    
    protected override int CalculateItems()
    {
        int count = 0;
        for (int i = 0; i < this.itemTypes.Length; i++)
        {
            for (int j = this.minLevel; j < this.maxLevel + 1; j++)
            {
                count += Singleton<User>.instance.newItemsInfo.GetItemsCount(this.itemTypes[i], j);
            }
        }
        return count;
    }
}
