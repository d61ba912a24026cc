/*
 * Shows the level list of the current pack. On entry it reads the current pack index, shows the
 * pack name, fills a four-column grid with pooled level widgets and then plays the popup's show
 * animation. The number of rows decides where the decorations and backgrounds sit. Closing by
 * button, back or escape all pass false to the popup close.
 */
using UnityEngine;
using TMPro;
using PriveLio;



public class LevelPopupHandler : MonoBehaviour, IPopupWnd {
    public CustomPopupAnimation customPopup;

    public GameObject levellist;

    public TextMeshPro packname;

    public GameObject content;
    public tk2dSlicedSprite bottombg;

    public GameObject middlebg;

    public GameObject hat;
    public GameObject pumkin;

    private int packIdx;

    public void DoDataExchange() {

    }

    public void OnEnterPopup(object param) {
        packIdx = CrossWordGameData.GetCurrentPackIdx();
        packname.text = CrossWordData.GetPackName(packIdx);

        CreateLevelWidget();

        customPopup.ShowPopup();
    }

    public void OnLeavePopup() {

    }

    public void OnClickClose() {
        BMSoundHelper.Play("btn_click", false, 1);
        ClosePopup(false);
    }

    private void ClosePopup(bool result) {
        customPopup.ClosePopup("LevelPopup", result);
    }

    public void OnEscape() {
        OnClickClose();
    }

    /// <summary>
    /// Rows are levels divided by four, rounded up, so 10 levels give 3. Columns sit at -3.25,
    /// -1.05, 1.15 and 3.35, and each row is 2.3 lower, so level 5 goes to (-1.05, -2.3).
    /// </summary>
    private void CreateLevelWidget() {
        Data.Pack[] packs = CrossWordData.GetPacks();
        CommonFun.ClearRecycleWidget("miniletter");
        CommonFun.ClearRecycleWidget("level");        
                      
        float xSpace = 2.2f;
        float ySpace = 2.3f;
        float startPosX = 3.25f;
        int spaceSize = 4;
        int lineCount = System.Convert.ToInt32(Mathf.Ceil((packs[packIdx].levels.Length / (float)spaceSize)));
        SetBg(lineCount);
        
        for (int i = 0; i < packs[packIdx].levels.Length; i++) {
            LevelWidget lw = BMPool.GetItem<LevelWidget>("level", levellist.transform);
            lw.Init(packIdx, i);

            float xpos = ((i % spaceSize) * xSpace) - startPosX;
            float ypos = (i / spaceSize) * ySpace;
            lw.transform.localPosition = new Vector3(xpos, -ypos, -0.1f);            
        }
    }

    /// <summary>
    /// Positions the hat, pumpkin, content and bottom background per row count. One row uses a
    /// shorter bottom piece, 140 high instead of 240, and four or more rows also show the middle
    /// background.
    /// </summary>
    private void SetBg(int line) {
        middlebg.SetActive(false);

        if(line == 1) {
            hat.transform.localPosition = new Vector3(-3.819f, 3.829998f, 0);
            pumkin.transform.localPosition = new Vector3(4.62f, -0.8f, 0);

            content.transform.localPosition = new Vector3(0, -2.63f, 0);
            bottombg.dimensions = new Vector3(370, 140);
            bottombg.transform.localPosition = new Vector3(0, 2.78f, -0.1f);

        } else if (line == 2) {
            this.hat.transform.localPosition = new Vector3(-3.819f, 4.41f, 0);
            pumkin.transform.localPosition = new Vector3(4.62f, -2.22f, 0);

            content.transform.localPosition = new Vector3(0, -2f, 0);
            bottombg.dimensions = new Vector3(370, 240);
            bottombg.transform.localPosition = new Vector3(0, 1.8f, +0.1f);

        } else if (line == 3) {
            hat.transform.localPosition = new Vector3(-3.819f, 5.25f, 0);
            pumkin.transform.localPosition = new Vector3(4.62f, -3.69f, 0);

            content.transform.localPosition = new Vector3(0, -1.13f, 0);
            bottombg.dimensions = new Vector3(370, 240);
            bottombg.transform.localPosition = new Vector3(0, -0.32f, +0.1f);

        } else {
            hat.transform.localPosition = new Vector3(-3.819f, 6.4f, 0);
            pumkin.transform.localPosition = new Vector3(4.62f, -4.9f, 0);

            content.transform.localPosition = new Vector3(0, 0, 0);
            bottombg.dimensions = new Vector3(370, 240);
            bottombg.transform.localPosition = new Vector3(0, -2.64f, +0.1f);
            middlebg.SetActive(true);
        }
    }
        
    public void OnClickSetting() {
        BMSoundHelper.Play("btn_click", false, 1);
        Scene.ShowPopup("SettingPopup", SETTING.MAIN);
    }

    public void OnClickBack() {
        OnClickClose();
    }
}
