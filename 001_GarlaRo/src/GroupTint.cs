using UnityEngine;

/// <summary>
/// The T components below a container, tinted together: each shows the colour it had when the
/// group was made times the tint.
/// </summary>
public abstract class ColorGroup<T> where T : Component
{
	private readonly T[] mWidgets;
	private readonly Color[] mColors;

	protected ColorGroup(GameObject a_container)
	{
		mWidgets = a_container.GetComponentsInChildren<T>(true);
		mColors = new Color[mWidgets.Length];
		for (int i = 0; i < mWidgets.Length; i++)
		{
			mColors[i] = getColor(mWidgets[i]);
		}
	}

	public void Tint(Color a_tint)
	{
		for (int i = 0; i < mWidgets.Length; i++)
		{
			setColor(mWidgets[i], mColors[i] * a_tint);
		}
	}

	protected abstract void setColor(T a_widget, Color a_color);

	protected abstract Color getColor(T a_widget);
}

/// <summary>
/// Tints the group that createGroup gives with color, which may be animated: a change shows on the
/// next frame.
/// </summary>
public abstract class GroupTint<T> : MonoBehaviour where T : Component
{
	public Color color = Color.white;

	private ColorGroup<T> mGroup;
	private Color mApplied;

	private void Start()
	{
		mGroup = createGroup();
		mApplied = color;
		mGroup.Tint(color);
	}

	private void Update()
	{
		if (color != mApplied)
		{
			mApplied = color;
			mGroup.Tint(color);
		}
	}

	protected abstract ColorGroup<T> createGroup();
}
