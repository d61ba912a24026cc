// Stand-in for 2D Toolkit's sprites (tk2dBaseSprite, tk2dSprite, tk2dSlicedSprite): hold the sprite name, colour, scale and
// dimensions the game sets; the art is a blank placeholder whose box the MeshRenderer reports.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public abstract class tk2dBaseSprite : MonoBehaviour, IMeshBounds
{
	// The sprite last set by name ("" until the game sets one; the prefab's art is not known here).
	public string spriteName { get; set; } = "";

	public Color color { get; set; } = Color.white;

	public Vector3 scale { get; set; } = Vector3.one;

	public bool SetSprite(string name)
	{
		spriteName = name ?? "";
		return true;
	}

	// Local size of the art before scale.
	protected abstract Vector2 ArtSize { get; }

	Bounds IMeshBounds.LocalBounds
	{
		get
		{
			Vector2 s = ArtSize;
			return new Bounds(Vector3.zero, Vector3.Scale(new Vector3(s.x, s.y, 0f), scale));
		}
	}
}

public class tk2dSprite : tk2dBaseSprite
{
	// A blank placeholder one unit square.
	protected override Vector2 ArtSize { get { return Vector2.one; } }
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
	// The game's own measure: 640 pixels across 11.2 world units (PickLetterList).
	const float UnitsPerPixel = 11.2f / 640f;

	public Vector2 dimensions { get; set; } = new Vector2(50f, 50f);

	protected override Vector2 ArtSize { get { return dimensions * UnitsPerPixel; } }
}
