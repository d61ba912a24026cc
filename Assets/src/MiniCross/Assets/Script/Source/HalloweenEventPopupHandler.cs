/*
 * Shows the Halloween event popup through its animation component and closes it, with a click
 * sound, from the close button or escape.
 */
using TMPro;
using UnityEngine;

public class HalloweenEventPopupHandler : MonoBehaviour, IPopupWnd {

    public CustomPopupAnimation customPopup;

    public void DoDataExchange() {

    }

    public void OnEnterPopup(object param) {
        customPopup.ShowPopup();
    }

    public void OnLeavePopup() {

    }

    public void OnClickClose() {
        BMSoundHelper.Play("btn_click", false, 1);
        ClosePoopup();
    }
      
    private void ClosePoopup(object stat = null) {
        customPopup.ClosePopup("HalloweenEventPopup", stat);
    }
    
    public void OnEscape() {
        this.OnClickClose();
    }
}
