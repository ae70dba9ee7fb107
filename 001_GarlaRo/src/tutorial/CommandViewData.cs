/*
 * Carries a guide step's view data plus an optional message and a list of hole regions, each a
 * world-space bounds with an expansion and an offset.
 */
using UnityEngine;
using System.Collections.Generic;
using SimpleJSON;

namespace tutorial
{
	public class CommandViewData : guidance.GuideViewData
	{
		public MessageData messageData = null;
		public bool updateCameras;

		public CommandViewData() : base() {}

		public bool hasMessage
		{
			get { return messageData != null; }
		}

		/// <summary>
		/// Stays null until AddHoleData or AddWidgetDataFrom first adds an entry.
		/// </summary>
		public List<HoleData> holeData
		{
			get;
			private set;
		}

		public void AddHoleData(HoleData data)
		{
			if (holeData == null)
			{
				holeData = new List<HoleData>();
			}
			holeData.Add(data);
		}

		public class HoleData
		{
			public Bounds globalBounds;
			public float expand;
			public RectOffset offset;
		}

		public override void AddWidgetDataFrom(guidance.GuideViewData otherData)
		{
			base.AddWidgetDataFrom(otherData);
			// The as-cast gives null for other GuideViewData types, so otherData must be a
			// CommandViewData.
			CommandViewData data = otherData as CommandViewData;
			if (data.holeData == null)
				return;
			if (holeData == null)
			{
				holeData = new List<HoleData>();
			}
			holeData.AddRange(data.holeData);
		}
	}
}
