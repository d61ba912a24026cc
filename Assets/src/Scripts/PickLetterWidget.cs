/*
 * Holds one letter. Init stores and shows it at the local origin in opaque white.
 */
using UnityEngine;

using TMPro;

public class PickLetterWidget : BMRecycler
{
	public TextMeshPro letterText;

	private string letter;
	public string Letter
	{
		get { return letter; }
	}

	// Use this for initialization
	public void Init( string _letter )
	{
		letter = _letter;

		transform.localPosition = Vector3.zero;
		transform.localScale = Vector3.one;
		letterText.color = new Color (1, 1, 1, 1);

		letterText.text = letter;
	}

	public void ResetLetter()
	{
		// Only the stored letter is cleared; the displayed text stays as it was.
		letter = string.Empty;
	}
}
