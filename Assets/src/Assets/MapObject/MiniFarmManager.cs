/*
 * Turns pointer input into answers for MiniFarm. While the game runs, no popup is open and
 * MiniFarm accepts touches, a held button raycasts for the mole or chicken under the pointer, and
 * the release submits it. Harvest mode answers through the two button handlers instead. The result
 * comes back through OnCloseCheckAnswer, which animates the picked object and floats a result
 * text.
 */
using UnityEngine;

public class MiniFarmManager : MonoBehaviour
{

    public Camera cam;
    public MiniFarm mf;

    public GameObject wrongBtn;
    public GameObject correctBtn;

    private MiniFarmWidget farmobj;
    private ChickenWidget chickenObj;

    private GameObject checkbtn;

    private bool isPopupOpen;

    /// <summary>
    /// Must match the mode given to MiniFarm, since Begin, End and OnCloseCheckAnswer branch on it.
    /// </summary>
    private MINI_FARM status = MINI_FARM.MOLE;

    public bool IsPopupOpen
    {
        get { return isPopupOpen; }
        set { isPopupOpen = value; }
    }

    public void StartGame(MINI_FARM _status)
    {
        status = _status;
        mf.StartGame(status);
    }
    void Update()
    {
        if (mf.IsGameOver)
        {
            return;
        }

        if (isPopupOpen)
        {
            return;
        }

        if (!mf.IsTouch)
        {
            return;
        }

        if (Input.GetMouseButton(0))
        {
            Begin();
        }

        if (Input.GetMouseButtonUp(0))
        {
            End();
        }
    }


    /// <summary>
    /// Runs every frame the button is held, so the choice is the last widget under the pointer. A
    /// hit on a collider without the mode's component clears the choice; a frame with no hit keeps
    /// it.
    /// </summary>
    void Begin()
    {
        Vector3 mousePos = Input.mousePosition;
        Vector3 wPos = cam.ScreenToWorldPoint(mousePos);
        wPos.z = -5;

        RaycastHit hit;
        Ray ray = cam.ScreenPointToRay(mousePos);
        if (Physics.Raycast(ray, out hit))
        {
            if (status == MINI_FARM.MOLE)
            {
                farmobj = hit.collider.gameObject.GetComponent<MiniFarmWidget>();


                if (farmobj == null)
                {
                    return;
                }
            }
            else if (status == MINI_FARM.EGG)
            {
                chickenObj = hit.collider.gameObject.GetComponent<ChickenWidget>();
                if (chickenObj == null)
                {
                    return;
                }
            }
        }


    }

    /// <summary>
    /// Submits the chosen word on release; with no choice nothing happens.
    /// </summary>
    void End()
    {
        if (status == MINI_FARM.MOLE)
        {
            if (farmobj != null)
            {
                mf.CheckAnswer(farmobj.gameObject, farmobj.Word, OnCloseCheckAnswer);
            }
        }
        else if (status == MINI_FARM.EGG)
        {
            if (chickenObj != null)
            {
                mf.CheckAnswer(chickenObj.gameObject, chickenObj.Word, OnCloseCheckAnswer);
            }
        }


    }

    /// <summary>
    /// Marks a popup as open so Update ignores input, and pauses the countdown.
    /// </summary>
    public void SetPause(bool isPause)
    {
        this.isPopupOpen = isPause;
        this.mf.SetPause(isPause);
    }

    /// <summary>
    /// MiniFarm calls this synchronously inside CheckAnswer, so the chosen object is still set. It
    /// plays that object's reaction, places the result text and clears the choice so the next
    /// release does not submit it again. The text sits 2.485 units above a mole, 8 above a correct
    /// chicken, 5.66 above a wrong one, or at the pressed harvest button.
    /// </summary>
    void OnCloseCheckAnswer(bool isAnswer)
    {
        Vector3 pos = Vector3.zero;

        if (status == MINI_FARM.MOLE)
        {
            farmobj.Hit();
            farmobj.Check(isAnswer);
            pos = farmobj.transform.position;
            pos.y += 2.485f;
            farmobj = null;

            if (isAnswer)
            {
                BMSoundHelper.Play("miniMoleV", false);
            }
            else
            {
                BMSoundHelper.Play("miniMole", false);
            }
            
        }
        else if (status == MINI_FARM.EGG)
        {
            chickenObj.Check(isAnswer);
            pos = chickenObj.transform.position;
            if (isAnswer)
            {
                BMSoundHelper.Play("miniHenV", false);
                pos.y += 8f;
                
            }
            else
            {
                BMSoundHelper.Play("miniHen", false);
                pos.y += 5.66f;
            }
            chickenObj = null;
        }
        else if (status == MINI_FARM.HARVEST)
        {
            pos = checkbtn.transform.position;
            checkbtn = null;
        }


        var item = BMPool.GetItem<MiniFarmTextWidget>("minifarmtext", this.transform);

        // True only for a wrong answer; it is passed on to the text widget.
        bool isTime = false;

        if (!isAnswer)
        {
            isTime = true;
        }

        item.Init(isAnswer, isTime, pos);
        item.ShowTextInfo();
    }






    /// <summary>
    /// Submits "true" as the harvest answer; checkbtn is set first because the callback reads it.
    /// </summary>
    public void OnClickHarvestCorrect()
    {
        if (!mf.IsTouch)
        {
            return;
        }

        checkbtn = this.correctBtn;
        mf.CheckAnswer(null,"true", OnCloseCheckAnswer);
    }

    /// <summary>
    /// Submits "false", setting checkbtn first for the same reason.
    /// </summary>
    public void OnClickHarvestWrong()
    {
        if (!mf.IsTouch)
        {
            return;
        }

        checkbtn = this.wrongBtn;
        mf.CheckAnswer(null, "false", OnCloseCheckAnswer);
    }
}
