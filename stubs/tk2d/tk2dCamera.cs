// Stand-in for 2D Toolkit's tk2dCamera: reports the screen resolution it targets.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
	public Vector2 TargetResolution { get { return new Vector2(Screen.width, Screen.height); } }
}
