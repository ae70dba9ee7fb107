namespace Show.Network
{
	/// <summary>
	/// An opponent to choose: the player and how hard they are to beat, 1 to 3 stars (0 while not
	/// known).
	/// </summary>
	public class TVShowTarget
	{
		public Player playerInfo { get; private set; }
		public int stars { get; set; }

		public TVShowTarget(Player a_player, int a_stars)
		{
			playerInfo = a_player;
			stars = a_stars;
		}
	}
}
