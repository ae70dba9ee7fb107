// Stand-in for the Unity engine's AnimationCurve and Keyframe (namespace UnityEngine), which
// NGUI's tweens carry. The curve is evaluated linearly between its keys; tangents are kept only.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Keyframe
	{
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}

		public float time { get; set; }

		public float value { get; set; }

		public float inTangent { get; set; }

		public float outTangent { get; set; }
	}

	[Serializable]
	public class AnimationCurve
	{
		public AnimationCurve()
		{
			keys = new Keyframe[0];
		}

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys ?? new Keyframe[0];
		}

		public Keyframe[] keys { get; set; }

		/// <summary>The value at a time: linear between the neighbouring keys, the end key's value
		/// outside them, 0 with no keys.</summary>
		public float Evaluate(float time)
		{
			Keyframe[] k = keys;
			if (k == null || k.Length == 0)
			{
				return 0f;
			}
			if (time <= k[0].time)
			{
				return k[0].value;
			}
			for (int i = 1; i < k.Length; i++)
			{
				if (time <= k[i].time)
				{
					float span = k[i].time - k[i - 1].time;
					float t = span > 0f ? (time - k[i - 1].time) / span : 1f;
					return k[i - 1].value + (k[i].value - k[i - 1].value) * t;
				}
			}
			return k[k.Length - 1].value;
		}
	}
}
