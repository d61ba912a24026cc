using UnityEngine;
using TMPro;

public class CrossBlockWidget : BMRecycler
{
	public tk2dSprite bg;
	public TextMeshPro letterText;

	private Color dragClr = new Color(154, 175, 255, 200) / 255f;
	private Color putClr = new Color(85, 163, 47, 255) / 255f;

	// one letter block of an editor word
	public void init(int order, string letter, float scale)
	{
		transform.localScale = Vector3.one * scale;
		bg.transform.localPosition = Vector3.zero;
		letterText.transform.localPosition = new Vector3(0f, 0f, -0.05f);
		letterText.text = letter;
		letterText.color = Color.white;
		SetDragColor();
	}

	public void SetDragColor()
	{
		bg.color = dragClr;
	}

	public void SetPutColor()
	{
		bg.color = putClr;
	}
}
