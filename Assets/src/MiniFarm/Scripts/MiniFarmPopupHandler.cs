/*
 * Lets the player pick one of the mini farm games. Each choice stores its mode string through
 * CrossWordData.SaveMiniFarmStat and closes the popup, while closing or escaping stores "none"
 * instead. On entry the egg and mole entries are shown locked or unlocked from level progress, and
 * harvest is always unlocked.
 */
using UnityEngine;
using PriveLio;

public class MiniFarmPopupHandler : MonoBehaviour, IPopupWnd
{
    public CustomPopupAnimation customPopup;
    public MiniFarmUnlock moleunlock;
    public MiniFarmUnlock eggunlock;
    public MiniFarmUnlock harvestlock;

    public void DoDataExchange()
    {

    }

    public void OnEnterPopup(object param)
    {
        customPopup.ShowPopup();
        ShowUnLockMiniFarm();
    }

    public void OnLeavePopup()
    {

    }

    /// <summary>
    /// Stores "none" so no mode stays selected when the popup closes without a choice.
    /// </summary>
    public void OnClickClose()
    {
        BMSoundHelper.Play("btn_click");
        CrossWordData.SaveMiniFarmStat("none");
        ClosePoopup();
    }

    void ClosePoopup()
    {
        customPopup.ClosePopup("MiniFarmPopup", null);
    }

    public void OnEscape()
    {
        OnClickClose();
    }

    public void OnClickMole()
    {
        BMSoundHelper.Play("btn_click");
        CrossWordData.SaveMiniFarmStat("mole");
        ClosePoopup();
    }

    public void OnClickEgg()
    {
        BMSoundHelper.Play("btn_click");
        CrossWordData.SaveMiniFarmStat("egg");
        ClosePoopup();
    }

    public void OnClickHarvest()
    {
        BMSoundHelper.Play("btn_click");
        CrossWordData.SaveMiniFarmStat("harvest");
        ClosePoopup();
    }

    /// <summary>
    /// Egg checks the pair (2, 2) and mole the pair (4, 10). The level is read before the clear
    /// test, so a locked entry still receives its level along with the lock state.
    /// </summary>
    public void ShowUnLockMiniFarm()
    {
        int level = CrossWordData.GetTotalLevel(2, 2);
        if (CrossWordData.IsLevelClear(2, 2))
        {
            eggunlock.UnLockMiniFarm(true, level);
        }
        else
        {
            eggunlock.UnLockMiniFarm(false, level);
        }

        level = CrossWordData.GetTotalLevel(4, 10);
        if (CrossWordData.IsLevelClear(4, 10))
        {
            moleunlock.UnLockMiniFarm(true, level);
        }
        else
        {
            moleunlock.UnLockMiniFarm(false, level);
        }

        harvestlock.UnLockMiniFarm(true, 0);
    }
}
