// Stand-in for the Unity engine's Camera: orthographic only, looking down +z; maps screen pixels to world units around its position.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		// Rays start this far behind the camera's plane, so objects on either side of it (the tutorial lifts some to z -52) are hit.
		const float RayBack = 1000f;

		public float orthographicSize { get; set; } = 10f;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		// The first enabled camera in an active object; one is made at (0,0,-10) when there is none.
		public static Camera main
		{
			get
			{
				foreach (var go in Engine.Objects)
				{
					if (!go.activeInHierarchy) continue;
					foreach (var cam in go.GetComponents<Camera>())
						if (cam.enabled) return cam;
				}
				var made = new GameObject("Main Camera").AddComponent<Camera>();
				made.transform.position = new Vector3(0f, 0f, -10f);
				return made;
			}
		}

		float HalfWidth { get { return orthographicSize * aspect; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width * 2f - 1f) * HalfWidth, c.y + (p.y / Screen.height * 2f - 1f) * orthographicSize, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(((p.x - c.x) / HalfWidth + 1f) * 0.5f * Screen.width, ((p.y - c.y) / orthographicSize + 1f) * 0.5f * Screen.height, p.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, -RayBack)), new Vector3(0f, 0f, 1f));
		}
	}
}
