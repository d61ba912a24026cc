/*
 * Lays out the mole-mode word widgets on a fixed 2x2 grid, taking them from the pool on the first
 * call and reusing them on later ones.
 */
using System.Collections.Generic;
using UnityEngine;

public class MiniFarmBoard : MonoBehaviour
{
    public GameObject boardlist;

    List<MiniFarmWidget> moleList = new List<MiniFarmWidget>();
    public void ShowMoleBoard(string[] words)
    {
        // Four slots at plus or minus 2.6 and 2.63: top-left, top-right, bottom-left,
        // bottom-right, so a board holds at most four words.
        List<Vector3> posList = new List<Vector3>(new Vector3[] { new Vector3(-2.6f, 2.63f, -0.1f), new Vector3(2.6f, 2.63f, -0.1f), new Vector3(-2.6f, -2.63f, -0.1f), new Vector3(2.6f, -2.63f, -0.1f) }); 

        if(moleList.Count == 0)
        {
            for(int i=0; i < words.Length; i++)
            {                
                var item = BMPool.GetItem<MiniFarmWidget>("minifarmwidget", this.boardlist.transform);
                item.Init(words[i], posList[i]);
                this.moleList.Add(item);
            }
        }
        else
        {
            // Later boards give each existing widget a new word in the same slot.
            for (int i =0; i < moleList.Count; i++)
            {
                moleList[i].Init(words[i], posList[i]);
            }
        }
    }

    public void Disable()
    {
        for (int i = 0; i < moleList.Count; i++)
        {
            moleList[i].Disable();
        }
    }

    public GameObject GetAnswerObject(int idx)
    {
        return this.moleList[idx].gameObject;
    }
}
