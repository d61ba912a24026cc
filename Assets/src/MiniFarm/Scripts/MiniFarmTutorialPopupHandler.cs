/*
 * Shows the how-to-play screen for one mini farm game and records that game through
 * CrossWordData.SaveMiniFarmStat. Play closes with the selection kept, while close and escape
 * overwrite it with "none".
 */
using UnityEngine;
using PriveLio;

public class MiniFarmTutorialPopupHandler : MonoBehaviour, IPopupWnd
{
    public CustomPopupAnimation customPopup;
    public TMPro.TextMeshPro title;
    public TMPro.TextMeshPro description;
    public tk2dSprite image;

    public void DoDataExchange()
    {

    }

    public void OnEnterPopup(object param)
    {
        customPopup.ShowPopup();
        MINI_FARM mode = MINI_FARM.MOLE;
        // A null param defaults to MOLE. A value that cannot be unboxed to MINI_FARM makes the
        // cast throw InvalidCastException.
        if(param != null)
        {
            mode = (MINI_FARM)param;
        }

        if(mode == MINI_FARM.MOLE)
        {
            title.text = "Whack-A-Mole";
            description.text = "Oh no, it’s a mole!\nHit the moles with wrong word to chase away them.";
            CrossWordData.SaveMiniFarmStat("mole");
            image.SetSprite("img_howto_mole");
        }
        else if(mode == MINI_FARM.EGG)
        {
            title.text = "Where’s Eggs?";
            description.text = "Find the eggs with correct word\nin your chicken farm!";
            CrossWordData.SaveMiniFarmStat("egg");
            image.SetSprite("img_howto_egg");
        }
        else if(mode == MINI_FARM.HARVEST)
        {
            // HARVEST sets no sprite, so image keeps whatever it showed before.
            title.text = "Harvest Festival";
            description.text = "Harvest the pumpkins for the festival!";
            CrossWordData.SaveMiniFarmStat("harvest");
        }
    }

    public void OnLeavePopup()
    {

    }

    public void OnClickClose()
    {
        BMSoundHelper.Play("btn_click");
        CrossWordData.SaveMiniFarmStat("none");
        ClosePoopup();
    }

    public void OnClickPlay()
    {
        BMSoundHelper.Play("btn_click");
        ClosePoopup();
    }

    /// <summary>
    /// stat is passed to customPopup.ClosePopup; both callers leave it null.
    /// </summary>
    void ClosePoopup(object stat = null)
    {
        customPopup.ClosePopup("MiniFarmTutorialPopup", stat);
    }

    public void OnEscape()
    {
        OnClickClose();
    }
}
