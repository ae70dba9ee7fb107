using System.Collections.Generic;

namespace guidance
{
	/// <summary>
	/// What a guide view shows: the widgets it lifts above its mask.
	/// </summary>
	public class GuideViewData
	{
		public readonly List<UIWidget> widgets = new List<UIWidget>();

		public virtual void AddWidgetDataFrom(GuideViewData otherData)
		{
			widgets.AddRange(otherData.widgets);
		}
	}
}
