/*
 * Builds and drives the crossword grid. ShowCrossBoard or ShowEditorCrossBoard takes cell widgets
 * from the pool, lays them out in a row-major index space and fits the grid to the screen. Every
 * later lookup finds a cell through the crossboards list by that index. Answer entries are
 * comma-separated strings of row, column, direction and word, parsed the same way by placement,
 * lookup and coin methods. CheckAnswer starts a coroutine that reveals a word's cells one by one,
 * credits special coins, resolves mole and butterfly hits, then starts hint display and calls the
 * caller's callback. boardWidth and scale are shared state, so a board must be shown before any
 * method that computes indices or coin sizes.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class CrossBoard : MonoBehaviour
{
	public GameObject boardlist;
	public GameObject specialcoinlist;
	public Camera cam;
	public tk2dCamera tk2dcam;
	public MyCoin mycoin;
	public PickLetterList pickLetterList;
	public Transform pickLetterTransform;

	private int boardWidth;
	private int boardHeight;
	private int butterflyIdx;
	/// <summary>
	/// Spacing between cell centers in boardlist local units, before scaling; positions and grid
	/// size are all multiples of it.
	/// </summary>
	private float BoxWidth = 2.253521f;
	/// <summary>
	/// Last value from CrossBoardScale; coin placement and coin display reuse it so coins match the
	/// current cell size.
	/// </summary>
	private float scale = 1;
	/// <summary>
	/// Every live cell widget, in creation order; a cell's Index is row * boardWidth + column, and
	/// searches by Index return the first match.
	/// </summary>
	private List<CrossBoardWidget> crossboards = new List<CrossBoardWidget>();
	/// <summary>
	/// Answer strings are split on commas into row, column, direction ("H" or anything else for
	/// vertical) and word.
	/// </summary>
	private char[] separators = new [] { ',' };

	public int BoardWidth
	{
		get{ return boardWidth;}
	}

	public int BoardHeight
	{
		get{ return boardHeight; }
	}

	void Start () 
	{
		AlignCrossBoard();
	}

	public void ShowCrossBoard( string[] answers , string[] specials )
	{
		// Each new board restarts the butterfly numbering used by CoShowButterfly.
		butterflyIdx = 0;
		boardWidth = CrossWordGameData.GetBoardWidth ();
		boardHeight = CrossWordGameData.GetBoardHeight ();
		// Old cells drop their special coins before the list is cleared and the pooled widgets are
		// recycled.
		for (int i = 0; i < crossboards.Count; i++) {
			crossboards [i].ResetSpecialCoin (true);
		}
		crossboards.Clear ();
		CommonFun.ClearRecycleWidget ("crossboard");

		for (int i = 0; i < answers.Length; i++) 
		{
			// Example with boardWidth 10: "2,3,H,CAT" gives x = 3 * 2.2535 = 6.76, y = -4.507, idx
			// 23, and the letters go to cells 23, 24 and 25.
			string[] ansinfo = answers [i].Split(separators);

			float x = Convert.ToSingle (ansinfo [1]) * BoxWidth;
			float y = -(Convert.ToSingle (ansinfo [0]) * BoxWidth);
			int updatex = Convert.ToInt32( ansinfo[1]);
			int updatey = Convert.ToInt32( ansinfo[0]);
			int idx = Convert.ToInt32( ansinfo[0])*boardWidth + Convert.ToInt32( ansinfo[1]);

			for( int j = 0 ; j < ansinfo[3].Length ; j++)
			{
				CrossBoardWidget cb = null;
				bool isShow = false;
				// Crossing words share a cell, so a cell is created only once; the first answer to
				// reach an index sets its letter and grid coordinates.
				for( int k = 0 ; k < crossboards.Count ; k++)
				{
					if( crossboards[k].Index == idx)
					{
						isShow = true;
						break;
					}
				}

				if( !isShow)
				{
					
					cb = BMPool.GetItem<CrossBoardWidget>("crossboard", boardlist.transform);
					cb.transform.localPosition =new Vector3(x,y,-0.1f);
						
					cb.Init(idx, ansinfo[3][j].ToString(), updatex, updatey );
					crossboards.Add (cb);
				}

				// Horizontal words step one column right (idx + 1); any other direction steps one
				// row down (idx + boardWidth, y one cell lower).
				if (ansinfo [2] == "H") {
					x += BoxWidth;
					idx++;
					updatex++;
				} else {
					updatey++;
					y -= BoxWidth;
					idx += boardWidth;
				}
			}
		}

		// Special entries are laid out the same way after the answers, so they only add cells that
		// no answer has already created.
		if (specials != null) {
			for (int i = 0; i < specials.Length; i++) {
				
				string[] ansinfo = specials [i].Split (separators);
				
				float x = Convert.ToSingle (ansinfo [1]) * BoxWidth;
				float y = -(Convert.ToSingle (ansinfo [0]) * BoxWidth);
				int idx = Convert.ToInt32 (ansinfo [0]) * boardWidth + Convert.ToInt32 (ansinfo [1]);
				int updatex = Convert.ToInt32( ansinfo[1]);
				int updatey = Convert.ToInt32( ansinfo[0]);
				
				for (int j = 0; j < ansinfo[3].Length; j++) {
					CrossBoardWidget cb = null;
					bool isShow = false;
					for (int k = 0; k < crossboards.Count; k++) {
						if (crossboards [k].Index == idx) {
							isShow = true;
							break;
						}
					}
					
					if (!isShow) {
						
						cb = BMPool.GetItem<CrossBoardWidget> ("crossboard", boardlist.transform);
						cb.transform.localPosition = new Vector3 (x, y, -0.1f);

						cb.Init (idx, ansinfo [3] [j].ToString (), updatex, updatey);
						crossboards.Add (cb);
					}
					
					if (ansinfo [2] == "H") {
						x += BoxWidth;
						idx++;
						updatex++;
					} else {
						y -= BoxWidth;
						idx += boardWidth;
						updatey++;
					}
				}
			}
		}

		// Scaling and centering run last, once the full cell set is in place.
		SetScalePosition(boardWidth,boardHeight);		
	}

	public void AnimationCrossBoard( string[] answers , string[] specials )
	{
		StartCoroutine (CoAnimationCrossBoard (answers));
	}

	IEnumerator CoAnimationCrossBoard( string[] answers  )
	{
		// The cell list is copied so the sweep keeps a fixed set of cells while it waits between
		// steps.
		List<CrossBoardWidget> crb = new List<CrossBoardWidget> (crossboards.ToArray ());
		
		int xInit = 0;
		int yInit = 0;
		bool isShow=false;

		// Reveals cells as a ring growing from grid coordinate (0,0): at step i, every cell closer
		// than i that has not started its intro is shown. Example: maxBoard 10 gives maxDis 14.14,
		// steps 0 to 15, and 0.03 s per step.
		int maxBoard = Mathf.Max (boardWidth, boardHeight);
		float maxDis = Mathf.Sqrt ((maxBoard - xInit) * (maxBoard - xInit) + (maxBoard - yInit) * (maxBoard - yInit));
		int maxDisInt = Mathf.CeilToInt (maxDis);
		float dur = 0.3f / maxBoard;

		for( int i = 0 ; i <= maxDisInt ; i++ )
		{
			for( int j = 0 ; j < crb.Count ; j++ )
			{
				float xc = crb[j].X;
				float yc = crb[j].Y;
				float dis = Mathf.Sqrt( (xc-xInit)*(xc-xInit) + (yc-yInit)*(yc-yInit) );

				if( dis < i && !crb[j].IsInitAni )
				{
					isShow = true;
					crb[j].ShowCrossBoard();
				}
			}
			// Steps before the first revealed cell pass without waiting; after that, each step
			// waits dur.
			if( isShow )
			{
				yield return new WaitForSeconds(dur);
			}
		}
		yield return null;

	}

	public void ShowClearCrossboard()
	{
		StartCoroutine (CoShowClearCrossBoard ());
	}

	IEnumerator CoShowClearCrossBoard()
	{
		List<CrossBoardWidget> crb = new List<CrossBoardWidget> (crossboards.ToArray ());
		
		bool isShow=false;

		// Same sweep as the intro, but it starts at the far corner (maxBoard, maxBoard) and closes
		// cells toward (0,0), skipping those already closing.
		int maxBoard = Mathf.Max (boardWidth, boardHeight);
		int xInit = maxBoard;
		int yInit = maxBoard;
		float maxDis = Mathf.Sqrt ((0-xInit) * -xInit + (0-yInit) * -yInit);
		int maxDisInt = Mathf.CeilToInt (maxDis);
		float dur = 0.3f / maxBoard;

		for( int i = 0 ; i <= maxDisInt ; i++ )
		{
			for( int j = 0 ; j < crb.Count ; j++ )
			{
				float xc = crb[j].X;
				float yc = crb[j].Y;
				float dis = Mathf.Sqrt( (xc-xInit)*(xc-xInit) + (yc-yInit)*(yc-yInit) );

				if( dis < i && !crb[j].IsCloseAni )
				{
					isShow = true;
					crb[j].ShowClearCrossBoard();
				}
			}
			if( isShow )
			{
				yield return new WaitForSeconds(dur);
			}
		}
		yield return null;
	}

	/// <summary>
	/// Places a coin on each cell of every special word that has not been played, skipping the
	/// special board cell. A special counts as played when some played answer has the same word
	/// text, whatever its position.
	/// </summary>
	public void ShowSpecialCoin( string []playedAnswer, int[] savedHint, string[] specials)
	{
		if (specials != null) {
			for (int i = 0; i < specials.Length; i++) {
				
				string[] ansinfo = specials [i].Split (separators);
				int idx = Convert.ToInt32 (ansinfo [0]) * boardWidth + Convert.ToInt32 (ansinfo [1]);
				
				bool isPr = false;
				for( int j = 0 ; j < playedAnswer.Length ; j++ )
				{
					string[] pr = playedAnswer[j].Split(separators);
					if(pr[3].Equals(ansinfo[3])) {
						isPr = true;
						break;
					}
				}
				
				if( !isPr) {
					
					for (int j = 0; j < ansinfo[3].Length; j++) {
						if( !CrossWordGameData.IsAnswerSpecialBoardIdx(idx))
						{
							CrossBoardWidget cb = GetCrossBaordByIndex( idx );
							MoveCoin mc = mycoin.PutCoinBoard( specialcoinlist.transform ,cb.transform.position, scale  );
							cb.SetSpecialCoin( mc, true );
							
						}
						if (ansinfo [2] == "H") {
							idx++;
						} else {
							idx += boardWidth;
						}
						
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Fills a full width by height grid with editor cells whose indices run 0 to width*height-1
	/// row by row, with no answers involved.
	/// </summary>
	public void ShowEditorCrossBoard( int width , int height )
	{
		boardWidth = width;
		boardHeight = height;

		crossboards.Clear ();
		CommonFun.ClearRecycleWidget ("crossboard");

		float x = 0;
		float y = 0;
		int idx = 0;

		for( int i = 0 ; i < height ; i++)
		{
			y = -(i*BoxWidth);

			for( int j = 0 ; j < width ; j++)
			{				
				x = j*BoxWidth;
	
				CrossBoardWidget cb = BMPool.GetItem<CrossBoardWidget>("crossboard", boardlist.transform);

				cb.transform.localPosition =new Vector3(x,y,-0.1f);

				cb.InitEditor(idx);
				crossboards.Add (cb);
				idx++;				
			}
		}

		SetScalePosition(width,height);
		
	}

	/// <summary>
	/// Fits the grid inside a 10 by 7.8 area, takes the smaller ratio and never enlarges. Example:
	/// a 5 by 5 grid is 11.27 wide, sW = 0.887, sH = 0.692, so scale is 0.692. A 3 by 3 grid gives
	/// 1.479 and 1.154, which is capped to 1.
	/// </summary>
	public float CrossBoardScale( int width , int height )
	{
		float maxW = 10;
		float maxH = 7.8f;

		float boardW = width * BoxWidth;
		float boardH = height * BoxWidth;

		float sW = maxW / boardW;
		float sH = maxH / boardH;

		scale = sW; 

		if( sW > sH )
		{
			scale = sH;
		}

		if (scale > 1) scale = 1;

		return scale;
	}

	private void SetScalePosition( int width , int height )
	{
		scale = CrossBoardScale (width, height);

		// Cell positions mark cell centers, so the half-cell offset centers the grid on the
		// parent. Example: width 4 and scale 1 put column 0 at -3.38 and column 3 at +3.38.
		float centerx = (width * BoxWidth * scale) / 2;
		float centery = (height * BoxWidth * scale) / 2;
		
		boardlist.transform.localScale = Vector3.one * scale;
		boardlist.transform.localPosition = new Vector3( -centerx + (BoxWidth * scale)/2, centery - (BoxWidth * scale)/2, -0.1f );
	}

	/// <summary>
	/// Returns a copy so callers cannot add to or remove from the board's own list.
	/// </summary>
	public List<CrossBoardWidget> GetCrossBoardList()
	{
		return new List<CrossBoardWidget> (crossboards.ToArray ());

	}

	/// <summary>
	/// Collects the cells under one answer entry by walking from its start index. Indices without a
	/// widget are skipped, so the list can be shorter than the word.
	/// </summary>
	public List<CrossBoardWidget> GetCrossBoard( string[] answerinfo )
	{
		List<CrossBoardWidget> clist = new List<CrossBoardWidget> ();

		int y = Convert.ToInt32 (answerinfo [0]);
		int x = Convert.ToInt32 (answerinfo [1]);
		int idx = y * boardWidth + x;

		if (answerinfo [2] == "H") {
			for( int i = 0 ; i < answerinfo[3].Length ; i++)
			{
				CrossBoardWidget cw = GetCrossBaordByIndex( idx );
				if( cw != null) clist.Add (cw);
				idx ++;
			}
		} else {
			for( int i = 0 ; i < answerinfo[3].Length ; i++)
			{
				CrossBoardWidget cw = GetCrossBaordByIndex( idx );
				if( cw != null) clist.Add (cw);
				idx += boardWidth;
			}

		}
		return clist;
	}

	

	/// <summary>
	/// Linear search over crossboards; returns null when no cell has that index.
	/// </summary>
	public CrossBoardWidget GetCrossBaordByIndex( int idx)
	{
		for( int i = 0 ; i < crossboards.Count; i++)
		{
			if( crossboards[i].Index == idx)
			{
				return crossboards[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Waits 0.4 s when a picked keyword is animating, then triggers the mole or butterfly hit. A
	/// butterfly hit also credits a coin. Nothing happens unless specialHit is true.
	/// </summary>
	IEnumerator ShowAnswerSpecialBoard( CrossBoardWidget cb, string pickKeyword, string mode, int spBoardIdx, List<int> coinBoardIdx , bool specialHit, int nextSpBoardIdx  )
	{
		if (pickKeyword != string.Empty) {
			yield return new WaitForSeconds (0.4f);		
		}
		
		if (mode == "mole") 
		{
			if(specialHit )
			{
				cb.MoleHit( true );
			}
		} 
		else if (mode == "butterfly") 
		{
			if(specialHit )
			{
				cb.ButterflyHit( true );
				GetButterFlySpecialCoin( cb );
			}
		}
	}

	public void CheckAnswer( string pickKeyword, List<string[]> answerinfoList, string mode, int spBoardIdx, List<int> coinBoardIdx, bool isClear, int specialIdx, List<int> hintIdxs, bool isRandom, Action<string,int,bool> callback )
	{		
		
		StartCoroutine (CoCheckAnswer(pickKeyword, answerinfoList, mode, spBoardIdx, coinBoardIdx, isClear, specialIdx, hintIdxs , isRandom, callback));
		
	}	

	/// <summary>
	/// Runs the whole answer reveal. Cells are revealed in answer order with 0.05 s between them.
	/// The callback runs at the end with the longest word, specialIdx and isClear.
	/// </summary>
	IEnumerator CoCheckAnswer( string pickKeyword, List<string[]> answerinfoList, string mode, int spBoardIdx, List<int> coinBoardIdx, bool isClear, int specialIdx, List<int> hintIdxs, bool isRandom, Action<string,int,bool> callback )
	{

		List<PickLetterWidget> pls = new List<PickLetterWidget> ();
		// Pick letters are created, one frame passes, and only then are they positioned, followed
		// by a 0.3 s pause before the reveal.
		if (pickKeyword != string.Empty) {
			pls = pickLetterList.GetCreatePickLetter( pickKeyword );
			yield return null;
			pickLetterList.SetPosition( pls );
			yield return new WaitForSeconds(0.3f);
		}

		string maxLenKeyword = string.Empty;
		// Keeps the first of equally long words, and stays empty when answerinfoList is empty.
		for (int i = 0; i < answerinfoList.Count; i++) {
			if( maxLenKeyword.Length < answerinfoList[i][3].Length)
			{
				maxLenKeyword = answerinfoList[i][3];
			}
		}
		
		bool specialHit = false;
		if (answerinfoList.Count > 0) {

			for( int k = 0 ; k < answerinfoList.Count ; k++)
			{
				List<CrossBoardWidget> cbs = GetCrossBoard( answerinfoList [k]);

				for (int i = 0; i < cbs.Count; i++) {
					BMSoundHelper.Play( "clearPoint", false);
					// Only the word that was picked uses the pick letters, and the i-th letter
					// goes to the i-th cell. Other words revealed by the same check go through the
					// hint-aware overload.
					if (pickKeyword == answerinfoList [k] [3]) {

						pls [i].transform.parent = pickLetterTransform;
						cbs [i].CheckAnswer( pls[i], scale );
					
					} else {

						cbs [i].CheckAnswer( hintIdxs, isRandom, spBoardIdx );
					}
					
					// A cell still holding a special coin pays one coin, labelled "MOLE" in mole
					// mode.
					if (cbs [i].GetSpecialCoin () != null) {
						string stat = "SPECIAL_COIN";
						if( mode == "mole")
							stat = "MOLE";
						GetSpecialCoin( stat, cbs [i]);
					}
					// Only the first cell matching spBoardIdx starts the special effect; the flag
					// then also selects the post-loop branches.
					if( !specialHit )
					if (cbs[ i ].Index == spBoardIdx) {
						specialHit = true;
						StartCoroutine (ShowAnswerSpecialBoard (cbs [i], pickKeyword, mode, spBoardIdx, coinBoardIdx, specialHit , specialIdx));
					}
					
					yield return new WaitForSeconds(0.05f);
				}

			}
		}

		if(specialHit && mode == "mole" ) {

			MolePutCoinBoard( spBoardIdx , coinBoardIdx , specialHit  );
		}
		
		// With no hit, a mole still sitting on a board other than specialIdx is sent away. A
		// butterfly on a hinted cell is counted as hit.
		if (!specialHit && spBoardIdx > -1) {
			if( mode == "mole" )
			{
				if (spBoardIdx != specialIdx ) {
					GetCrossBaordByIndex( spBoardIdx ).MoleHit( false );
				}
			}
			else if( mode == "butterfly" )
			{
				for( int i = 0; i < hintIdxs.Count ; i++){		
					if( hintIdxs[i] == spBoardIdx)
					{
						GetCrossBaordByIndex( hintIdxs[i] ).ButterflyHit( true );
						break;
					}
				}
			}
		}
		
		// Hint display runs in its own coroutine, so the callback below fires while hints are
		// still appearing.
		if (hintIdxs.Count > 0) {
			
			if( isRandom )
			{
				ShowRandom( hintIdxs );
			}
			else
			{
				ShowHint( hintIdxs );
			}			
			
		}
		

		
		if (callback != null ) callback( maxLenKeyword, specialIdx, isClear );
	}

	public void ShowRandom( List<int> hintIdxs )
	{
		StartCoroutine (CoShowRandom(hintIdxs));
	}

	/// <summary>
	/// Reveals hinted cells 0.1 s apart and collects any coin on a cell before its wait. CoShowHint
	/// collects after the wait.
	/// </summary>
	IEnumerator CoShowRandom( List<int> hintIdxs )
	{
		for (int i = 0; i < hintIdxs.Count; i++) {
			CrossBoardWidget cbw = GetCrossBaordByIndex (hintIdxs[i]);
			cbw.ShowRandom ();
			if (cbw.GetSpecialCoin () != null)
			{
				GetSpecialCoin("SPECIAL_COIN", cbw);	
			}
			yield return new WaitForSeconds (0.1f);		
		}				
	}


	public void ShowHint( List<int> hintIdxs )
	{
		StartCoroutine (CoShowHint(hintIdxs));
	}

	IEnumerator CoShowHint( List<int> hintIdxs )
	{
		for (int i = 0; i < hintIdxs.Count; i++) {
			CrossBoardWidget cbw = GetCrossBaordByIndex (hintIdxs[i]);
			cbw.ShowHint (false);
			yield return new WaitForSeconds (0.1f);		
			if (cbw.GetSpecialCoin () != null)
			{
				GetSpecialCoin("SPECIAL_COIN", cbw);	
			}
		}		
	}

	/// <summary>
	/// Restores a saved board without animation delays: hinted cells come first, then every cell of
	/// each played answer.
	/// </summary>
	public void InitCheckAnswer( string[] playedAnswerInfo, int[] hintIdx)
	{
		int packIdx = CrossWordGameData.GetCurrentPackIdx();
		if (hintIdx != null) {
			for (int i = 0; i < hintIdx.Length; i++) {
				CrossBoardWidget cw = GetCrossBaordByIndex (hintIdx [i]);
				cw.ShowHint (true);
			}		
		}

		if ( playedAnswerInfo != null) {
			for (int j = 0; j < playedAnswerInfo.Length; j++) {

				string []anwsInfo = playedAnswerInfo [j].Split(separators);
				List<CrossBoardWidget> cwl = GetCrossBoard (anwsInfo);

				for (int i = 0; i < cwl.Count; i++) {
					cwl[i].InitCheckAnswer ();
				}
			}
		}
	}

	public void ShowSpecialLevel( bool isInit, int idx )
	{
		if (idx > -1) {
			if( CrossWordGameData.GetSpeicalMode() == "mole")
			{
				ShowMoleMode( idx );
			}
			else if(CrossWordGameData.GetSpeicalMode() == "butterfly")
			{
				ShowButterflyMode( isInit, idx );
			}
		}
	}

	/// <summary>
	/// On first entry, the special's starting letter is revealed as a hint and saved, so a restored
	/// game does not reveal it again.
	/// </summary>
	public void ShowButterflyMode( bool isInit, int idx )
	{
		
		if (idx < 0) {
			return;
		}

		if (isInit) {
			int initLetterIdx = CrossWordGameData.GetSpecialInitLetterIndex ();
			ShowHint (new List<int> (new int[] {initLetterIdx}));
			CrossWordGameData.SaveHintIdx( initLetterIdx );
		}
		StartCoroutine (CoShowButterfly( idx ));
	}
	
	/// <summary>
	/// The butterfly appears 0.6 s later with the next number from butterflyIdx, which grows by one
	/// per butterfly on this board.
	/// </summary>
	IEnumerator CoShowButterfly( int idx )
	{		
		
		yield return new WaitForSeconds (0.6f);		
		CrossBoardWidget cb = GetCrossBaordByIndex (idx);
		cb.SetButterfly( butterflyIdx );
		butterflyIdx++;
	}

	public void ShowMoleMode(int idx)
	{
		if (idx < 0) {
			return;
		}
		StartCoroutine (CoShowMole( idx ));
	}

	IEnumerator CoShowMole(int idx)
	{		
		yield return new WaitForSeconds (0.6f);		
		CrossBoardWidget cb = GetCrossBaordByIndex (idx);
		cb.SetMoleWidget ();
	}
	
	/// <summary>
	/// Credits one coin, saves the wallet, and shows the coin one unit up and right of the cell.
	/// </summary>
	public void GetButterFlySpecialCoin( CrossBoardWidget cb )
	{
		PriveLio.Wallet.Gain("coin", 1, "BUTTERFLY");
		PriveLio.Wallet.Save ();
		Vector3 pos = cb.transform.position;
		Vector3 dispos = new Vector3 (pos.x + 1, pos.y + 1, pos.z);
		mycoin.DisplayCoin ( cb.gameObject  , dispos, 1, scale);
	}

	/// <summary>
	/// Used when restoring a level: a coin is placed on each listed cell except the special board
	/// cell, and is credited only later when that cell is revealed.
	/// </summary>
	public void InitPutCoinBoard( List<int> coinBoardIdx )
	{
		if (coinBoardIdx.Count > 0) {
			for( int i = 0 ; i < coinBoardIdx.Count ; i++)
			{
				if( !CrossWordGameData.IsAnswerSpecialBoardIdx( coinBoardIdx[i] ))
				{
					
					CrossBoardWidget cb = GetCrossBaordByIndex( coinBoardIdx[i] );
				
					MoveCoin mc = mycoin.PutCoinBoard( specialcoinlist.transform ,cb.transform.position, scale);
					cb.SetSpecialCoin( mc, true );
				}
			}
		}
	}

	/// <summary>
	/// When coin cells exist, each coin flies from 1.24 scaled units above the mole's cell to its
	/// target cell and is credited only when that cell is later collected. With no coin cells, a
	/// hit credits 2 coins at once.
	/// </summary>
	public void MolePutCoinBoard(int spBoardIdx, List<int> coinBoardIdx, bool moleHit  )
	{
		if (coinBoardIdx.Count > 0) {
			for (int i = 0; i < coinBoardIdx.Count; i++) {
				CrossBoardWidget cb = GetCrossBaordByIndex( spBoardIdx );
				Vector3 spCoinPosition = cb.transform.position;
				spCoinPosition.y += (1.24f * scale);
				
				CrossBoardWidget cbc = GetCrossBaordByIndex( coinBoardIdx[i] );

				Vector3 dispos = new Vector3 (spCoinPosition.x + 1, spCoinPosition.y + 1, spCoinPosition.z);

				MoveCoin moveCoin=mycoin.PutItemAnimation(specialcoinlist.transform , spCoinPosition, dispos, cbc.transform.position, "img_coin_ms", 0, scale, 1);
				cbc.SetSpecialCoin( moveCoin, false);
			}
		} else if (moleHit) {
			CrossBoardWidget cb = GetCrossBaordByIndex( spBoardIdx );
			int allCoin = 2;
			PriveLio.Wallet.Gain("coin", allCoin, "MOLE");
			PriveLio.Wallet.Save ();
			Vector3 pos = cb.transform.position;
			Vector3 dispos = new Vector3 (pos.x + 1, pos.y + 1, pos.z);
			mycoin.DisplayCoin ( cb.gameObject  , dispos, allCoin, scale);			
		}
	}

	/// <summary>
	/// Lists cells that are neither answered nor hinted, in creation order.
	/// </summary>
	public List<CrossBoardWidget> GetEmptyCrossBoard()
	{
		List<CrossBoardWidget> cwl = new List<CrossBoardWidget> ();

		for (int i = 0; i < crossboards.Count; i++) {
			if( !crossboards[i].IsAnswer && !crossboards[i].IsUsingHint)
			{
				cwl.Add (crossboards[i]);
			}
		}

		return cwl;
	}

	/// <summary>
	/// Shakes each cell of the word along its direction. The relative moves +0.3, -0.3, +0.3, -0.3
	/// and 0 sum to zero, so each cell returns to where it started after 0.5 s.
	/// </summary>
	public void MultiPleBoard( string[] answerinfo )
	{		
		List<CrossBoardWidget> cwlist = GetCrossBoard (answerinfo);

		for (int i = 0; i < cwlist.Count; i++) {

			Vector2 mpv1 = new Vector2( 0,0);
			Vector2 mpv2 = new Vector2( 0,0);

			if( answerinfo[2] == "H")
			{
				mpv1 = new Vector2( 0.3f, 0 );
				mpv2 = new Vector2( -0.3f, 0);
			}else{
				mpv1 = new Vector2( 0, 0.3f );
				mpv2 = new Vector2( 0, -0.3f);
			}

			// Any running tween on the cell is finished first, so repeated shakes start from the
			// resting position and do not drift.
			Holoville.HOTween.HOTween.Complete (cwlist[i].transform);

			Holoville.HOTween.Sequence seq = new Holoville.HOTween.Sequence ();

			seq.Append (Holoville.HOTween.HOTween.To (cwlist [i].transform, 0.1f,
			                                          new Holoville.HOTween.TweenParms ().Prop ("localPosition", new Vector3 (mpv1.x, mpv1.y, 0), true)));

			seq.Append (Holoville.HOTween.HOTween.To (cwlist [i].transform, 0.1f,
			                                          new Holoville.HOTween.TweenParms ().Prop ("localPosition", new Vector3 (mpv2.x, mpv2.y, 0), true)));					                                
			
			seq.Append (Holoville.HOTween.HOTween.To (cwlist [i].transform, 0.1f,
			                                          new Holoville.HOTween.TweenParms ().Prop ("localPosition", new Vector3 (mpv1.x, mpv1.y, 0), true)));
			
			seq.Append (Holoville.HOTween.HOTween.To (cwlist [i].transform, 0.1f,
			                                          new Holoville.HOTween.TweenParms ().Prop ("localPosition", new Vector3 (mpv2.x, mpv2.y, 0), true)));
			
			seq.Append (Holoville.HOTween.HOTween.To (cwlist [i].transform, 0.1f,
			                                          new Holoville.HOTween.TweenParms ().Prop ("localPosition", new Vector3 (0, 0, 0), true)));
			
			seq.Play ();			
		}
	}

	/// <summary>
	/// Credits one coin under the given label, saves, animates the cell's coin away, then clears it
	/// from the cell.
	/// </summary>
	void GetSpecialCoin( string stat, CrossBoardWidget cbw ) {
		
		PriveLio.Wallet.Gain("coin", 1, stat );
		PriveLio.Wallet.Save ();

		Vector3 pos = cbw.transform.position;
		Vector3 dispos = new Vector3 (pos.x + 1, pos.y + 1, pos.z);
		mycoin.DisplaySpecialCoin( cbw.GetSpecialCoin() , dispos);	
		cbw.ResetSpecialCoin (false);
	}

	/// <summary>
	/// On screens narrower than the 640:1136 base, the board is pushed further from the origin in
	/// proportion. Example: a 750 by 1624 target gives 0.5634 / 0.4618 - 1 = 0.22, so y grows by
	/// 22%. Equal or wider screens leave the position unchanged.
	/// </summary>
	private void AlignCrossBoard()
	{	
		float targetW = tk2dcam.TargetResolution.x;		
		float targetH = tk2dcam.TargetResolution.y;
		
		float baseW = 640;
		float baseH = 1136;
		
		float orgRSS = baseW / baseH;
		float targetRSS = targetW / targetH;

		if (orgRSS > targetRSS)
		{
			float baseMannualMOve = orgRSS / targetRSS - 1;
			
			Vector3 bmv = transform.localPosition;
			
			float updateY = bmv.y + bmv.y * baseMannualMOve;
			
			transform.localPosition = new Vector3 (bmv.x, updateY, bmv.z);
		}
	}
}
