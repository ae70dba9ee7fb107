using UnityEngine;

/// <summary>
/// A behaviour that works out its derived values from its settings in editorUpdate, every frame
/// and in the editor too, so a changed setting shows at once.
/// </summary>
[ExecuteInEditMode]
public abstract class EditorUpdatable : MonoBehaviour
{
	protected abstract void editorUpdate();

	private void Update()
	{
		editorUpdate();
	}
}
