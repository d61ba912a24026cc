// Stand-in for the Unity engine's drawing parts: Renderer, SpriteRenderer, Sprite, Material, Texture2D, ParticleSystem, Animator.
// Nothing is drawn; they hold what the game sets.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material instance;

		public bool enabled { get; set; } = true;

		public Material material { get { return instance ?? (instance = new Material()); } set { instance = value; } }

		// World box: centred on the transform, one unit per unit of lossy scale.
		public virtual Bounds bounds
		{
			get
			{
				var s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public class Sprite : Object { }

	public class Material : Object
	{
		internal readonly Dictionary<string, float> floats = new Dictionary<string, float>();

		public Color color { get; set; } = Color.white;

		public void SetFloat(string name, float value) { floats[name] = value; }

	}

	public class Texture2D : Object
	{
		Color[] pixels;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public int width { get; }
		public int height { get; }

		public Color[] GetPixels() { return (Color[])pixels.Clone(); }

		public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }

		// Uploading to the graphics card: nothing to do here.
		public void Apply() { }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }

		public void Stop() { isPlaying = false; }
	}

	public class Animator : Behaviour
	{
		// Triggers set and not yet reset (no state machine consumes them here).
		internal readonly HashSet<string> triggers = new HashSet<string>();

		public void SetTrigger(string name) { triggers.Add(name); }

		public void ResetTrigger(string name) { triggers.Remove(name); }
	}
}
