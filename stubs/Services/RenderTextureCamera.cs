// Stand-in for the screenshot camera: nothing is rendered, BuildTexture2D gives a blank texture of the asked size.
using UnityEngine;

public class RenderTextureCamera : MonoBehaviour
{
	public int width;
	public int height;

	public Texture2D BuildTexture2D()
	{
		return new Texture2D(width, height);
	}
}
