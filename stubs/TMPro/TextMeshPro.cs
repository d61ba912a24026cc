// Stand-in for TextMeshPro (TMPro.TextMeshPro): holds the text, colour and font size the game sets; its box grows with the text.
using UnityEngine;

namespace TMPro
{
	[RequireComponent(typeof(MeshRenderer))]
	public class TextMeshPro : MonoBehaviour, IMeshBounds
	{
		public string text { get; set; } = "";

		public Color color { get; set; } = Color.white;

		public float alpha
		{
			get { return color.a; }
			set { var c = color; c.a = value; color = c; }
		}

		// One line is fontSize / 10 world units high; a character is 0.6 of that wide.
		public float fontSize { get; set; } = 5f;

		// Local box of the laid-out text, centred on the object.
		public Bounds bounds
		{
			get
			{
				string t = text ?? "";
				var lines = t.Split('\n');
				int longest = 0;
				foreach (var line in lines) longest = Mathf.Max(longest, line.Length);
				float em = fontSize / 10f;
				return new Bounds(Vector3.zero, new Vector3(longest * 0.6f * em, t == "" ? 0f : lines.Length * em, 0f));
			}
		}

		Bounds IMeshBounds.LocalBounds { get { return bounds; } }
	}
}
