/*
 * Lists the bonus words found so far in a scrollable text area. On entry it shows the popup, joins
 * the words from CrossWordGameData with ", ", and sets the scroll area's content length to the
 * measured height of the text. Closing passes a null result.
 */
using UnityEngine;
using TMPro;

public class BonusPopupHandler : MonoBehaviour, IPopupWnd
{
	public CustomPopupAnimation	custompopup;
	public TextMeshPro bonuswordlist;
	public tk2dUIScrollableArea scrollArea;

	#region IPopupWnd member method
	
	public void DoDataExchange()
	{ 
		
	}
	
	public void OnEnterPopup(System.Object param)
	{
		custompopup.ShowPopup();
		
		ShowFindBonusWord();
	}
	public void OnLeavePopup()
	{
		
	}
	#endregion
	
	public void OnClickClose()
	{
		BMSoundHelper.Play ("btn_click", false, 1.0f);
		ClosePopup();
	}
	
	void ClosePopup()
	{
		custompopup.ClosePopup("BonusPopup", null);
	}
	public void OnEscape ()
	{
		OnClickClose();
	}
	
	
	private void ShowFindBonusWord()
	{
		string[] bonuswords = CrossWordGameData.GetBonusWord();
		
		bonuswordlist.text = string.Join(", ", bonuswords);
		
		Bounds b = Scene.GetBound (bonuswordlist.gameObject);
		// Full height is twice the half-height extent; for example, extents.y 3 gives a content
		// length of 6.
		scrollArea.ContentLength = b.extents.y * 2;
	}
}
