/*
 * Hosts a mini farm round. On entry it plays the mini farm music, shows coins, reads the chosen
 * mini farm from CrossWordData, sets the matching background and starts MiniFarmManager with it.
 * Settings pause the manager and mark a popup as open, and closing settings either returns to
 * MainScene or resumes.
 */
using PriveLio;
using PriveLio.Common;
using UnityEngine;


public class MiniFarmSceneHandler : MonoBehaviour, IGameScene, IHandlerBase {
	// attriubutes of main variable.

	// attriubutes of sub variable.
	public MyCoin mycoin;
	public MiniFarmManager mfm;

    public tk2dSprite bg;

	#region Monobehaviour functions, you can write your code here.
	#endregion

	MINI_FARM status = MINI_FARM.MOLE;
	#region Abstract functions, these functions are called by cross engine automatically.
	public void DoDataExchange()
	{
	}

	public void OnEnterScene(object param)
	{
        BMSoundHelper.PlayBGM("bgmMini", 0, true, true);
        DisplayMyCoin ();

		status = CrossWordData.GetMiniFarmStat ();
        SetBg(status);

		mfm.StartGame (status);
	}

	public void OnLeaveScene()
	{
	}

	public void OnClickSetting(){
		BMSoundHelper.Play ("btn_click");
		Scene.ShowPopup ("SettingPopup", SETTING.MINI_FARM, OnCloseSetting);
		mfm.SetPause (true);
		mfm.IsPopupOpen = true;
	}

	void OnCloseSetting(object result){
		mfm.IsPopupOpen = false;

		// Choosing MAIN changes scene without unpausing; any other close resumes play.
		if ((SETTING_CLOSE)result == SETTING_CLOSE.MAIN) {
			BMSoundHelper.Play ("changeScene");
			Scene.ChangeTo ("MainScene");
		} else {
			mfm.SetPause (false);
		}
	}

	public void OnEscape() {
		OnClickSetting ();
	}

	void DisplayMyCoin(){
		mycoin.DisplayCoin();
	}

    void SetBg(MINI_FARM status) {
        // Only MOLE, EGG and HARVEST have backgrounds; any other value leaves the sprite as set in
        // the scene.
        if (status == MINI_FARM.MOLE)
        {
            bg.SetSprite("bg_whackamole");
        }
        else if (status == MINI_FARM.EGG)
        {
            bg.SetSprite("bg_minigame_egg");
        }
        else if (status == MINI_FARM.HARVEST)
        {
            bg.SetSprite("bg_minigame_harvest");
        }

    }

	void ShowShop(){
		mfm.SetPause (true);
	}

	void CloseShop(){
		mfm.SetPause (false);

		DisplayMyCoin ();
	}
	#endregion
}
