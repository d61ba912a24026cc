/*
 * Builds a draggable word from pooled blocks, one per letter, centred on the widget's origin, with
 * the collider sized to cover them. ChangeDirection switches between a horizontal and a vertical
 * layout, SetBoardPosition places the word and records the cells it covers, and DelteCrossBoard
 * returns the blocks and the widget to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class CrossWordWidget : BMRecycler
{
	#region PROPERTIES
	public BoxCollider boxcol;

	private List<CrossBlockWidget> crossblocks = new List<CrossBlockWidget>();
	private List<CrossBoardWidget> crossboards = new List<CrossBoardWidget>();
	private bool isSpecial;

	private string dir = "H";
	private string word = string.Empty;
	/// <summary>
	/// Spacing of one block at scale 1; all positions and collider sizes multiply it by the scale.
	/// </summary>
	private float BoxWidth = 2.253521f;
	private float BoxScale;
	private float BoxOrder;

	public string Dir { get { return dir; } }
	public string Word { get { return word; } }
	public bool IsSpecial { get { return isSpecial; } }
	#endregion

	#region METHODS
	public void Init(int order, string _word, float scale, bool _isSpecial)
	{
		isSpecial = _isSpecial;
		dir = "H";

		crossblocks.Clear();
		crossboards.Clear();

		word = _word;
		BoxScale = scale;
		BoxOrder = order;

		this.transform.localPosition = Vector3.zero;

		// Equals half of (length - 1) blocks, so the row is centred. Example: 3 letters at scale 1
		// gives an offset of 2.2535 and blocks at -2.2535, 0 and 2.2535.
		float xOffset = (-(BoxWidth * scale) / 2f) + ((BoxWidth * scale * word.Length) / 2f);

		for(int i=0; i<word.Length; ++i)
		{
			CrossBlockWidget cbw = BMPool.GetItem<CrossBlockWidget>("crossblock", this.transform);
			cbw.init(order, word[i].ToString(), scale);

			float moveX = i * (scale * BoxWidth) - xOffset;

			// Each block's z is -0.1 times order, so widgets with different orders sit at
			// different depths.
			cbw.transform.localPosition = new Vector3(moveX, 0f, -0.1f * order);

			crossblocks.Add(cbw);
		}

		boxcol.size = new Vector3(BoxWidth * scale * word.Length, BoxWidth * scale, 0f);
	}

	public void SetWorldPosition(Vector3 pos)
	{
		this.transform.position = pos;
	}

	public List<CrossBlockWidget> GetCrossBlocks()
	{
		return crossblocks;
	}

	public void ChangeDirection()
	{
		if(dir == "H")
		{
			dir = "V";

			float yOffset = (-(BoxWidth * BoxScale) / 2f) + ((BoxWidth * BoxScale * word.Length) / 2f);

			for(int i=0; i<crossblocks.Count; ++i)
			{
				float moveY = i * (BoxScale * BoxWidth) - yOffset;

				// y is negated so the first letter ends up on top.
				crossblocks[i].transform.localPosition = new Vector3(0f, -moveY, -0.1f * BoxOrder);
			}

			boxcol.size = new Vector3(BoxWidth * BoxScale, BoxWidth * BoxScale * word.Length, 0f);
		}
		else
		{
			dir = "H";

			float xOffset = (-(BoxWidth * BoxScale) / 2f) + ((BoxWidth * BoxScale * word.Length) / 2f);

			for(int i=0; i<crossblocks.Count; ++i)
			{
				float moveX = i * (BoxScale * BoxWidth) - xOffset;

				crossblocks[i].transform.localPosition = new Vector3(moveX, 0f, -0.1f * BoxOrder);
			}

			boxcol.size = new Vector3(BoxWidth * BoxScale * word.Length, BoxWidth * BoxScale, 0f);
		}

		SetDragColor();
	}

	public void SetDragColor()
	{
		for(int i=0; i<crossblocks.Count; ++i)
		{
			crossblocks[i].SetDragColor();
		}
	}

	public void SetBoardPosition(List<CrossBoardWidget> _crossboards, float x, float y)
	{
		// Copies the list, so later changes to the caller's list do not affect this widget.
		crossboards = new List<CrossBoardWidget>(_crossboards.ToArray());

		this.transform.position = new Vector3(x, y, -1f);

		for(int i=0; i<crossblocks.Count; ++i)
		{
			crossblocks[i].SetPutColor();
		}
	}

	public List<CrossBoardWidget> GetCrossBoard()
	{
		return crossboards;
	}

	public void DelteCrossBoard()
	{
		for(int i=0; i<crossblocks.Count; ++i)
		{
			BMPool.Abandon(crossblocks[i].gameObject);
		}

		BMPool.Abandon(this.gameObject);
	}
	#endregion
}
