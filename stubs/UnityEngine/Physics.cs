// Stand-in for the Unity engine's Ray, RaycastHit and Physics.Raycast: a ray against the world boxes of active, enabled BoxColliders.
namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin { get; set; }
		public Vector3 direction { get; set; }

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }

		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity); }

		// Nearest box along the ray wins; on a tie the later-made object (a popup over its scene) wins.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default(RaycastHit);
			bool found = false;
			foreach (var go in Engine.Objects)
			{
				if (!go.activeInHierarchy) continue;
				foreach (var col in go.GetComponents<BoxCollider>())
				{
					if (!col.enabled || !Hits(ray, col.bounds, out float t) || t > maxDistance) continue;
					if (found && t > hitInfo.distance) continue;
					hitInfo = new RaycastHit { collider = col, distance = t, point = ray.GetPoint(t) };
					found = true;
				}
			}
			return found;
		}

		// Slab test; a box with no depth (size z 0) still counts.
		static bool Hits(Ray ray, Bounds b, out float t)
		{
			float near = 0f, far = Mathf.Infinity;
			float[] o = Xyz(ray.origin), d = Xyz(ray.direction), min = Xyz(b.min), max = Xyz(b.max);
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1e-6f)
				{
					if (o[i] < min[i] || o[i] > max[i]) { t = 0f; return false; }
					continue;
				}
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				near = Mathf.Max(near, Mathf.Min(t1, t2));
				far = Mathf.Min(far, Mathf.Max(t1, t2));
			}
			t = near;
			return near <= far;
		}

		static float[] Xyz(Vector3 v) { return new[] { v.x, v.y, v.z }; }
	}
}
