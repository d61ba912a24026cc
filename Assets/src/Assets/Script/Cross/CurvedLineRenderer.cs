using UnityEngine;

public class CurvedLineRenderer : MonoBehaviour
{
	private float segmentSize = 0.15f;

	private Vector3[] linePoints = new Vector3[0];
	private Color lineColor = Color.white;

	// the drag line through the picked tiles, smoothed, drawn at depth z
	public void SetPointsToLine(Vector3[] points, Color clr, float z)
	{
		Vector3[] pts = new Vector3[points.Length];
		for(int i = 0; i < points.Length; ++i)
		{
			pts[i] = points[i];
			pts[i].z = z;
		}
		linePoints = LineSmoother.SmoothLine(pts, segmentSize);
		lineColor = clr;
		gameObject.SetActive(true);
	}

	public void ResetPointsToLine()
	{
		linePoints = new Vector3[0];
	}

	public void DisableLine()
	{
		ResetPointsToLine();
		gameObject.SetActive(false);
	}
}
