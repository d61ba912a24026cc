// Stand-in for the Unity engine's AnimationCurve and Keyframe: keys evaluated by linear interpolation.
using System;
using System.Linq;

namespace UnityEngine
{
	public struct Keyframe
	{
		public float time { get; set; }
		public float value { get; set; }

		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	public class AnimationCurve
	{
		Keyframe[] sorted = new Keyframe[0];

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public Keyframe[] keys
		{
			get { return (Keyframe[])sorted.Clone(); }
			set { sorted = (value ?? new Keyframe[0]).OrderBy(k => k.time).ToArray(); }
		}

		// Tangents are not kept: evaluation is linear between keys.
		public void SmoothTangents(int index, float weight) { }

		public float Evaluate(float time)
		{
			if (sorted.Length == 0) return 0f;
			if (time <= sorted[0].time) return sorted[0].value;
			for (int i = 1; i < sorted.Length; i++)
			{
				if (time > sorted[i].time) continue;
				var a = sorted[i - 1];
				var b = sorted[i];
				float span = b.time - a.time;
				return span <= 0f ? b.value : a.value + (b.value - a.value) * (time - a.time) / span;
			}
			return sorted[sorted.Length - 1].value;
		}
	}
}
