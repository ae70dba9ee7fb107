namespace Scene.History
{
	/// <summary>
	/// A scene's saved state, as its history object writes and reads it.
	/// </summary>
	public class SHData
	{
		public readonly string data;

		public SHData(string a_data)
		{
			data = a_data;
		}
	}

	/// <summary>
	/// The object of a scene that saves the scene's state when the scene is left and applies it
	/// when the scene is opened again (or opened with arguments).
	/// </summary>
	public interface ISHObject
	{
		SHData GetCurrentState();

		void ApplyState(SHData a_state, bool a_sceneStart);
	}
}
