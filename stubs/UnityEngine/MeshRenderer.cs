// Stand-in for the Unity engine's MeshRenderer: the renderer of a mesh-made visual (a 2D Toolkit sprite, a TextMeshPro text);
// its world box is the mesh's local box placed by the transform.
namespace UnityEngine
{
	// What builds the mesh on the same object tells its local box.
	internal interface IMeshBounds
	{
		Bounds LocalBounds { get; }
	}

	public class MeshRenderer : Renderer
	{
		public override Bounds bounds
		{
			get
			{
				var meshes = GetComponents<IMeshBounds>();
				if (meshes.Length == 0) return base.bounds;
				Bounds local = meshes[0].LocalBounds;
				Vector3 size = Vector3.Scale(local.size, transform.lossyScale);
				return new Bounds(transform.TransformPoint(local.center), new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z)));
			}
		}
	}
}
