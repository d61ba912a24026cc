using UnityEngine;
using System.Collections.Generic;

public class MiniLetterBoard : MonoBehaviour
{
	private List<LetterWidget> letterList = new List<LetterWidget>();
	private float radius = 0.55f;
	private float letterScale = 0.3f;

	// a small copy of the level's wheel; the level list clears the "miniletter" pool before it is rebuilt
	public void ShowLetter(string[] letters, Color font, bool isSolve, float alpha)
	{
		letterList.Clear();

		// a solved level shows light letters on dark tiles, an open one dark letters on light tiles
		Color bgClr = isSolve ? new Color(0f, 0f, 0f, alpha) : new Color(1f, 1f, 1f, alpha);

		for(int i = 0; i < letters.Length; ++i)
		{
			LetterWidget lw = BMPool.GetItem<LetterWidget>("miniletter", transform);
			lw.Init(i, letters[i], false);
			lw.SetColor(font, bgClr);

			float angle = Mathf.PI / 2f - i * 2f * Mathf.PI / letters.Length;
			lw.transform.localPosition = new Vector3(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius, -0.1f);
			lw.transform.localScale = Vector3.one * letterScale;
			letterList.Add(lw);
		}
	}
}
