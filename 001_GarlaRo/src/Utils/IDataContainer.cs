/// <summary>
/// Data the game holds for the logged-in player; Reset clears it when the game restarts.
/// </summary>
public interface IDataContainer
{
	void Reset();
}
