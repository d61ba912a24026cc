using UnityEngine;
using TMPro;

public class SettingPopupHandler : MonoBehaviour, IPopupWnd
{
	public CustomPopupAnimation	customPopup;

	public TextMeshPro	title;
	public GameObject	mainBtn;
	public GameObject	packBtn;
	public GameObject	resumeBtn;

	private SETTING		stat = SETTING.MAIN;

	//===============================================================
	#region IPopupWnd member method

	public void DoDataExchange()
	{
	}

	public void OnEnterPopup(System.Object param)
	{
		if( param != null )
		{
			stat = (SETTING)param;
		}

		title.text = "Settings";

		// the main menu needs no way back to itself; the pack list is offered only from a level
		mainBtn.SetActive(stat != SETTING.MAIN);
		packBtn.SetActive(stat == SETTING.PLAY);
		resumeBtn.SetActive(true);

		customPopup.ShowPopup();
	}

	public void OnLeavePopup()
	{
	}

	#endregion IPopupWnd member method

	//===============================================================
	#region
	private void OnClickMain()
	{
		BMSoundHelper.Play ("btn_click", false, 1.0f);
		ClosePopup(SETTING_CLOSE.MAIN);
	}

	private void OnClickPack()
	{
		BMSoundHelper.Play ("btn_click", false, 1.0f);
		ClosePopup(SETTING_CLOSE.PACK);
	}

	private void OnClickResume()
	{
		BMSoundHelper.Play ("btn_click", false, 1.0f);
		ClosePopup(SETTING_CLOSE.RESUME);
	}

	void OnEscape ()
	{
		OnClickResume();
	}

	void ClosePopup( SETTING_CLOSE result )
	{
		customPopup.ClosePopup("SettingPopup", result);
	}
	#endregion
}
