// Stand-in for 2D Toolkit's tk2dUIScrollableArea: holds the scroll content and visible lengths the game sets.
using UnityEngine;

public class tk2dUIScrollableArea : MonoBehaviour
{
	public float ContentLength { get; set; }

	public float VisibleAreaLength { get; set; }
}
