using UnityEngine;

public class EditorLetterBoard : MonoBehaviour
{
	public LetterBoard letterboard;

	// the level's board string as the game's letter wheel
	public void ShowLetter(string board)
	{
		string[] letters = new string[board.Length];
		for(int i = 0; i < board.Length; ++i)
		{
			letters[i] = board[i].ToString();
		}
		letterboard.ShowLetter(letters, 2.5f);
	}
}
