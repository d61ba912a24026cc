/*
 * Shows a how-to-play popup for the current mini farm game. On entry it plays the show animation
 * and fills the title, description and picture for the mole, egg or harvest status. Closing by
 * button or escape plays a click and closes through the popup animation.
 */
using TMPro;
using UnityEngine;

public class MiniFarmHowtoPopupHandler : MonoBehaviour, IPopupWnd {

    public CustomPopupAnimation customPopup;

    

    public TextMeshPro title;
    public TextMeshPro description;
    public tk2dSprite image;


    public void DoDataExchange() {

    }

    public void OnEnterPopup(object param) {
        customPopup.ShowPopup();

        // Any other status leaves the title, text and picture as they were.
        if (MiniFarmData.Status == MINI_FARM.MOLE) {
            title.text = "Whack-A-Mole";
            description.text = "Hit the mole with wrong word to protect your farm!";
            image.SetSprite("img_howto_mole");
        } else if (MiniFarmData.Status == MINI_FARM.EGG) {
            title.text = "Where’s Eggs?";
            description.text = "Find the eggs with correct word in your chicken farm!";
            image.SetSprite("img_howto_egg");
        } else if (MiniFarmData.Status == MINI_FARM.HARVEST) {
            title.text = "Harvest Festival";
            description.text = "Push the right or wrong button to harvest pumpkins";
            image.SetSprite("img_howto_pumpkin");
        }       
    }

    public void OnLeavePopup() {

    }

    public void OnClickClose() {
        BMSoundHelper.Play("btn_click", false, 1);
        ClosePoopup();
    }

    private void ClosePoopup(object stat = null) {
        customPopup.ClosePopup("MiniFarmHowtoPopup", stat);
    }

    public void OnEscape() {
        this.OnClickClose();
    }
}
