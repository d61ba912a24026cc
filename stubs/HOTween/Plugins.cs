// Stand-in for HOTween's plugins (Holoville.HOTween.Plugins): a Vector3 path (run through from the current value
// along the given points, straight between them) and a rotation given as euler angles (Beyond360 lets it turn
// past a full circle).
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween.Plugins
{
	public abstract class ABSTweenPlugin
	{
		internal abstract void Startup(object start);
		internal abstract object Value(float p);
	}

	public class PlugVector3Path : ABSTweenPlugin
	{
		readonly Vector3[] points;
		Vector3[] path;
		float[] lengths;

		public PlugVector3Path(Vector3[] path, EaseType easeType, PathType pathType) { points = path; }

		internal override void Startup(object start)
		{
			path = new Vector3[points.Length + 1];
			path[0] = (Vector3)start;
			points.CopyTo(path, 1);
			lengths = new float[path.Length];
			for (int i = 1; i < path.Length; i++)
				lengths[i] = lengths[i - 1] + (float)Values.Distance(path[i - 1], path[i]);
		}

		internal override object Value(float p)
		{
			float total = lengths[lengths.Length - 1];
			if (p >= 1f || total <= 0f) return path[path.Length - 1];
			float d = p * total;
			int i = 1;
			while (i < path.Length - 1 && lengths[i] < d) i++;
			float seg = lengths[i] - lengths[i - 1];
			return Values.Lerp(path[i - 1], path[i], seg > 0f ? (d - lengths[i - 1]) / seg : 1f);
		}
	}

	public class PlugQuaternion : ABSTweenPlugin
	{
		readonly Vector3 endEuler;
		readonly bool relative;
		bool beyond360;
		Vector3 from, to;

		public PlugQuaternion(Vector3 endValue, EaseType easeType, bool isRelative) { endEuler = endValue; relative = isRelative; }

		public PlugQuaternion Beyond360() { beyond360 = true; return this; }

		internal override void Startup(object start)
		{
			from = ((Quaternion)start).eulerAngles;
			to = relative ? (Vector3)Values.Add(from, endEuler) : endEuler;
			if (!beyond360)
				to = new Vector3(Near(from.x, to.x), Near(from.y, to.y), Near(from.z, to.z));
		}

		// The end angle nearest the start one, so the turn takes the short way round.
		static float Near(float a, float b)
		{
			float d = ((b - a) % 360f + 540f) % 360f - 180f;
			return a + d;
		}

		internal override object Value(float p) { return Quaternion.Euler((Vector3)Values.Lerp(from, to, p)); }
	}
}

namespace Holoville.HOTween.Core
{
	// Arithmetic on the value types tweens move.
	internal static class Values
	{
		internal static object Lerp(object a, object b, float p)
		{
			switch (a) {
			case float f: return f + ((float)b - f) * p;
			case double d: return d + ((double)b - d) * p;
			case int n: return (int)System.Math.Round(n + ((int)b - n) * p);
			case Vector2 v: { Vector2 w = (Vector2)b; return new Vector2(v.x + (w.x - v.x) * p, v.y + (w.y - v.y) * p); }
			case Vector3 v: { Vector3 w = (Vector3)b; return new Vector3(v.x + (w.x - v.x) * p, v.y + (w.y - v.y) * p, v.z + (w.z - v.z) * p); }
			case Color c: { Color e = (Color)b; return new Color(c.r + (e.r - c.r) * p, c.g + (e.g - c.g) * p, c.b + (e.b - c.b) * p, c.a + (e.a - c.a) * p); }
			default: return p >= 1f ? b : a;
			}
		}

		internal static object Add(object a, object b)
		{
			switch (a) {
			case float f: return f + (float)b;
			case double d: return d + (double)b;
			case int n: return n + (int)b;
			case Vector2 v: { Vector2 w = (Vector2)b; return new Vector2(v.x + w.x, v.y + w.y); }
			case Vector3 v: { Vector3 w = (Vector3)b; return new Vector3(v.x + w.x, v.y + w.y, v.z + w.z); }
			case Color c: { Color e = (Color)b; return new Color(c.r + e.r, c.g + e.g, c.b + e.b, c.a + e.a); }
			default: return b;
			}
		}

		internal static double Distance(Vector3 a, Vector3 b)
		{
			return System.Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
		}
	}
}
