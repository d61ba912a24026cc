/*
 * Draws a mini-game entry as locked or unlocked. Locked shows the unlock note, dims the title,
 * icon and button, swaps the button text for an icon and disables the collider so taps do not
 * reach it. Unlocked reverses each of these at full opacity.
 */
using UnityEngine;

public class MiniFarmUnlock : MonoBehaviour
{

    public TMPro.TextMeshPro title;
    public TMPro.TextMeshPro unlockText;
    public GameObject unlock;
    public tk2dSlicedSprite btnbg;
    public tk2dSprite icon;
    public tk2dSprite btnicon;
    public BoxCollider boxcol;
    public GameObject btnText;

    public void UnLockMiniFarm(bool isUnlock, int level)
    {

        if (!isUnlock)
        {
            this.unlock.SetActive(true);
            // Shows the next level as two digits, so level 4 gives "Unlock at", a line break, then
            // "05 Level".
            this.unlockText.text = string.Format("Unlock at\n{0:D2} Level", level + 1);
            this.title.color = new Color(67 / 255f, 33 / 255f, 23 / 255f, 50 / 255f);
            this.icon.color = new Color(1, 1, 1, 120 / 255f);
            this.btnText.SetActive(false);
            this.btnicon.gameObject.SetActive(true);
            btnicon.color = new Color(1, 1, 1, 120 / 255f);
            this.boxcol.enabled = false;
            this.btnbg.color = new Color(1, 1, 1, 120 / 255f);
        }
        else
        {
            this.unlock.SetActive(false);
            this.title.color = new Color(67 / 255f, 33 / 255f, 23 / 255f, 1);
            this.icon.color = new Color(1, 1, 1, 255 / 255f);
            this.btnText.SetActive(true);
            this.btnicon.gameObject.SetActive(false);
            this.boxcol.enabled = true;
            this.btnbg.color = new Color(1, 1, 1, 255 / 255f);

        }
    }

}
