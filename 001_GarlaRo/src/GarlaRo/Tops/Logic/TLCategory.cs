using System.Collections.Generic;

namespace GarlaRo.Tops.Logic
{
	/// <summary>
	/// <para>Класс, описывающий категорию игроков</para>
	/// </summary>

	public class TLCategory {
		public readonly TLCategoryDesc		description;
		readonly List<TLPlayer>			mPlayers;

		public TLCategory(TLCategoryDesc description) {
			this.description = description;
			mPlayers = new List<TLPlayer>();
		}

	#region Accessors

		/// <summary>
		/// Returns true if all pages belonging to this category have been downloaded.
		/// </summary>
		public bool loaded { get; private set; }
		public bool hasPlayers { get { return mPlayers.Count > 0; } }

		/// <summary>
		/// Forcefully marks the category as loaded.
		/// </summary>
		public void MarkAsLoaded() {
			loaded = true;
			// Players added after this call stay unsorted until it is called again.
			SortPlayers();
		}

	#endregion

	#region Players

		public void AddPlayer(TLPlayer player) {
			mPlayers.Add(player);
		}

		public IEnumerable<TLPlayer> allPlayers {
			get
			{
				// Adding or sorting players during enumeration throws.
				foreach(TLPlayer player in mPlayers) {
					yield return player;
				}
			}
		}

		/// <summary>
		/// Sorts the list of players.
		/// </summary>
		void SortPlayers() {
			// List.Sort uses the default comparer, so TLPlayer must be comparable or this throws;
			// the sort is unstable.
			mPlayers.Sort();
		}

	#endregion // Players
	}
}
