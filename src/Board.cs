/*
 * Holds a 6-row by 7-column grid of coin colors and a per-column count of coins, and scores a
 * position for one color. ApplyMove drops a coin by writing to row 5 minus the column's count, so
 * row 5 is the bottom and the count also gives the next free slot. clone copies all three arrays,
 * so a move can be tried on the copy without touching the source. SetValidMoves turns the counts
 * into per-column playable flags, and inside this class only the constructor calls it. ScoreBoard
 * walks each coin of one color through seven directions, and EvaluateBoards subtracts the
 * opponent's score from the side to move.
 */
using UnityEngine;
using System.Collections.Generic;

class Board : System.Object {
    
    	/// <summary>
    	/// Indexed [row, column], with row 5 the bottom because ApplyMove fills each column from
    	/// row 5 toward row 0. The field is public, so callers can change cells directly.
    	/// </summary>
    	public DefinedVars.CoinColor[,] board = new DefinedVars.CoinColor[6, 7];
        /// <summary>
        /// Number of coins already in each column. SetValidMoves tests it to mark a column
        /// playable, and ApplyMove uses it as the offset to the landing row.
        /// </summary>
        private int[] Validcolumms= new int[7];
        /// <summary>
        /// Per-column playable flags derived from Validcolumms. They are recomputed only when
        /// SetValidMoves runs, not by ApplyMove.
        /// </summary>
        private bool[] ValidMoves = new bool[7];
    	/// <summary>
    	/// Copies the grid cell by cell and the first seven counts, so later edits to the caller's
    	/// array or list do not reach this board. currentBoard must be at least 6 by 7 and
    	/// validColumns must hold at least seven entries, or indexing throws.
    	/// </summary>
    	public Board(DefinedVars.CoinColor[,] currentBoard, List<int> validColumns)
    	{
    		for (int i = 0; i < 6; i ++)
    				for (int k = 0; k < 7; k++)
    					board[i,k]  = currentBoard[i,k];
    		for (int k = 0; k < 7; k++)
    			Validcolumms[k] = validColumns[k];
    		ValidMoves=SetValidMoves();
    	}
    	/// <summary>
    	/// Leaves the grid and both arrays at their default values; clone uses it and then
    	/// overwrites every cell, count and flag.
    	/// </summary>
    	public Board() {

    	}
    	
    	/// <summary>
    	/// Deep copy into fresh arrays, so ApplyMove on the clone leaves this board unchanged.
    	/// </summary>
    	public Board clone(){
    		Board newBoard = new Board();
    		for (int i = 0; i < 6; i ++)
    				for (int k = 0; k < 7; k++)
    					newBoard.board[i,k]  = board[i,k];
    		for (int k = 0; k < 7; k++)
    		{
    			newBoard.Validcolumms[k] = Validcolumms[k];
    			newBoard.ValidMoves[k] = ValidMoves[k];
    		}
    		return newBoard;
    	}
    	/// <summary>
    	/// Returns the live array rather than a copy, so writes through it change this board.
    	/// </summary>
    	public DefinedVars.CoinColor[,] getBoard()
    	{
    		return board;
    	}
    	/// <summary>
    	/// A column is playable while its count is below 6, the number of rows. Example: counts
    	/// {0,6,3,...} give {true,false,true,...}. It returns the stored array itself.
    	/// </summary>
    	public bool[] SetValidMoves() {
            for (int i=0; i < Validcolumms.Length;i++) {
                if (Validcolumms[i] < 6) {
                    ValidMoves[i] = true;
                } else {
                    ValidMoves[i] = false;
                }
            }
            return ValidMoves;
        }
    	//Drop a coin of the given color into the column
      	public Board ApplyMove(int index, DefinedVars.CoinColor currentTurn) {
            // The landing row is 5 minus the count: an empty column (count 0) lands in row 5, and
            // a column holding two coins lands in row 3. The column's count must be below 6, since
            // at 6 the row would be -1 and the array access throws. The board is changed in place
            // and returned, and ValidMoves is not refreshed here.
            board[5-Validcolumms[index],index]= currentTurn;
            // Raising the count after the write keeps it equal to the number of coins, so the next
            // drop lands one row higher.
            Validcolumms[index] += 1;
    		return this;
        }
    	public bool[] GetValidMoves(){
    		return ValidMoves;
    	}
    	public int[] GetValidColumns()
    	{
    		return Validcolumms;
    	}
    	/// <summary>
    	/// Scores CurrentGame, not this instance, from currenTurn's side as its own ScoreBoard
    	/// minus the opponent's. Example: red 32 and yellow 7 give 25 for red and -25 for yellow. A
    	/// 10000 from either side outweighs the other side's total.
    	/// </summary>
    	public int EvaluateBoards(Board CurrentGame,DefinedVars.CoinColor currenTurn){
    		int configurationForRed = CurrentGame.ScoreBoard(DefinedVars.CoinColor.RedCoin);
    		int configurationForYellow = CurrentGame.ScoreBoard(DefinedVars.CoinColor.YellowCoin);
    		if (currenTurn == DefinedVars.CoinColor.RedCoin)
    		   return configurationForRed - configurationForYellow;
    		else
    			return configurationForYellow - configurationForRed;
    	}

    // Give each board a score
    	public int ScoreBoard(DefinedVars.CoinColor currentCoinColor) {
            // Running total over every own coin and direction. It is returned unless some
            // direction counts four or more, which ends the scan early.
            int ValueofBoard = 0;
    		// Holds the weight of one direction. It is zeroed before each direction is weighed and
    		// reset after being added, so nothing carries over between directions.
    		int evaluationMultiplier =1;
    		
    		
    		// Rows are scanned from bottom (5) to top (0) and columns left to right. The order
    		// only decides which coin triggers an early 10000 return.
    		for (int i = 5; i >= 0; i--)
    			for (int k = 0; k < 7; k++)
    			{
    			  // Only this color's coins start a scan; empty and opposing cells add nothing by
    			  // themselves.
    			  if (board[i,k]== currentCoinColor)
    			  {
    				evaluationMultiplier =0;
                    // Blocked flag shared by all seven direction scans. An opponent coin within
                    // four steps sets it false, and it is set back to true after each blocked
                    // direction so the next scan can run.
                    bool inLineDown = true;
    				int lengthDown = 1;
                    // Up Down
                    for (int p = 1; p <=  4 && inLineDown;p++ )
                    {
                        // Looks at up to four cells above the coin, toward row 0, and skips cells
                        // off the board. Empty cells neither stop the scan nor count. Example: if
                        // the three cells above a coin are own, empty, own, the length is 3.
                        if(i-p >= 0)
                        {
                            if (board[(i-p),k] != currentCoinColor && board[(i-p),k]!= DefinedVars.CoinColor.Default)
                                inLineDown = false;
                            else if (board[(i-p),k] == currentCoinColor)
                                lengthDown += 1;
                            
                        }
                    }
                    // A blocked direction adds nothing; resetting the flag lets the next direction
                    // be checked.
                    if (inLineDown == false)
                    {
                        evaluationMultiplier = 0;
                        inLineDown = true;
                    }   
                    else
                    {
                        // Weights grow tenfold per extra coin: length 1 adds 1, 2 adds 10 and 3
                        // adds 100. A length of 4 or 5 returns 10000 at once and skips all
                        // remaining coins.
                        if (lengthDown ==1)
                        evaluationMultiplier += 1;
                        else if (lengthDown == 2)
                            evaluationMultiplier += 10;
                        else if (lengthDown == 3)
                            evaluationMultiplier += 100;
                        else
                            return 10000;
                        ValueofBoard += evaluationMultiplier;
                    
                        evaluationMultiplier = 0; 
                    }



                    //Horizontal Right
					int lengthLine=1;
    				// Same scan rightward along the row, skipping cells past column 6, so a coin
    				// at the right edge still scores 1 here.
    				for (int p = 1; p <= 4 && inLineDown; p++)
    				{
    					if (k+p < 7 )
                        {
                        if (board[i,k+p] != currentCoinColor && board[i,k+p]!= DefinedVars.CoinColor.Default)
                            inLineDown = false;
                        else if (board[i,k+p] == currentCoinColor)
                            lengthLine ++ ;
                        }
    				}
                    if (inLineDown == false)
                    {
                        evaluationMultiplier = 0;
                        inLineDown = true;
                    }   
                    else
                    {
                        if (lengthLine ==1)
                        evaluationMultiplier += 1;
                        else if (lengthLine == 2)
                            evaluationMultiplier += 10;
                        else if (lengthLine == 3)
                            evaluationMultiplier += 100;
                        else
                            return 10000;
                        ValueofBoard += evaluationMultiplier;
                    
                        evaluationMultiplier = 0; 
                    }


                    //Horizontal Left
                    lengthLine=1;
                    // Leftward counterpart. A pair in one row is counted from both ends, because
                    // each coin sees the other, so two adjacent coins add 10 twice.
                    for (int p = 1; p <= 4 && inLineDown; p++)
                    {
                        if (k-p >= 0 )
                        {
                        if (board[i,k-p] != currentCoinColor && board[i,k-p]!= DefinedVars.CoinColor.Default)
                            inLineDown = false;
                        else if (board[i,k-p] == currentCoinColor)
                            lengthLine ++ ;
                        }
                    }
                    if (inLineDown == false)
                    {
                        evaluationMultiplier = 0;
                        inLineDown = true;
                    }   
                    else
                    {
                        if (lengthLine ==1)
                        evaluationMultiplier += 1;
                        else if (lengthLine == 2)
                            evaluationMultiplier += 10;
                        else if (lengthLine == 3)
                            evaluationMultiplier += 100;
                        else
                            return 10000;
                        ValueofBoard += evaluationMultiplier;
                    
                        evaluationMultiplier = 0; 
                    }


                    // Diagnol up left to down right
                    lengthLine=1;
                    // Up and to the left, toward row 0 and column 0. The vertical line is only
                    // scanned upward, but each diagonal is scanned in both directions.
                    for (int p = 1; p <=  4 && inLineDown;p++ )
                    {
                        if(k-p >= 0 && i-p >= 0)
                        {
                            if (board[(i-p),k-p]!= currentCoinColor && board[i-p,k-p]!= DefinedVars.CoinColor.Default)
                                inLineDown = false;
                            else if (board[(i-p),k-p] == currentCoinColor)
                                lengthLine += 1;
                            
                        }
                    }
                    if (inLineDown == false)
                    {
                        evaluationMultiplier = 0;
                        inLineDown = true;
                    }   
                    else
                    {
                        if (lengthLine ==1)
                        evaluationMultiplier += 1;
                        else if (lengthLine == 2)
                            evaluationMultiplier += 10;
                        else if (lengthLine == 3)
                            evaluationMultiplier += 100;
                        else
                            return 10000;
                        ValueofBoard += evaluationMultiplier;
                    
                        evaluationMultiplier = 0; 
                    }


                    // Diagnol down right to up left
                    lengthLine=1;
                    // Down and to the right. Near the bottom or right edge every step is off the
                    // board, and the direction still adds 1.
                    for (int p = 1; p <=  4 && inLineDown;p++ )
                    {
                        if(k+p < 7 && i+p < 6)
                        {
                            if (board[(i+p),k+p]!= currentCoinColor && board[i+p,k+p]!= DefinedVars.CoinColor.Default)
                                inLineDown = false;
                            else if (board[(i+p),k+p] == currentCoinColor)
                                lengthLine += 1;
                            
                        }
                    }
                    if (inLineDown == false)
                    {
                        evaluationMultiplier = 0;
                        inLineDown = true;
                    }   
                    else
                    {
                        if (lengthLine ==1)
                        evaluationMultiplier += 1;
                        else if (lengthLine == 2)
                            evaluationMultiplier += 10;
                        else if (lengthLine == 3)
                            evaluationMultiplier += 100;
                        else
                            return 10000;
                        ValueofBoard += evaluationMultiplier;
                    
                        evaluationMultiplier = 0; 
                    }



                    // Diagnol up right to down left
                    lengthLine=1;
                    // Up and to the right, toward row 0 and column 6.
                    for (int p = 1; p <=  4 && inLineDown;p++ )
                    {
                        if(k+p < 7 && i-p >= 0)
                        {
                            if (board[(i-p),k+p] != currentCoinColor && board[i-p,k+p]!= DefinedVars.CoinColor.Default)
                                inLineDown = false;
                            else if (board[(i-p),k+p] == currentCoinColor)
                                lengthLine += 1;
                            
                        }
                    }
                    if (inLineDown == false)
                    {
                        evaluationMultiplier = 0;
                        inLineDown = true;
                    }   
                    else
                    {
                        if (lengthLine ==1)
                        evaluationMultiplier += 1;
                        else if (lengthLine == 2)
                            evaluationMultiplier += 10;
                        else if (lengthLine == 3)
                            evaluationMultiplier += 100;
                        else
                            return 10000;
                        ValueofBoard += evaluationMultiplier;
                    
                        evaluationMultiplier = 0; 
                    }

                    // Diagnol down left to up right
                    lengthLine=1;
                    // Down and to the left, the last of the seven directions. The flag is not
                    // reset afterward because a fresh one is declared for the next coin.
                    for (int p = 1; p <=  4 && inLineDown;p++ )
                    {
                        if(k-p >= 0 && i+p < 6)
                        {
                            if (board[(i+p),k-p]!= currentCoinColor && board[i+p,k-p]!= DefinedVars.CoinColor.Default)
                                inLineDown = false;
                            else if (board[(i+p),k-p] == currentCoinColor)
                                lengthLine += 1;
                            
                        }
                    }
                    if (inLineDown == false)
                    {
                        evaluationMultiplier = 0;
                    }   
                    else
                    {
                        if (lengthLine ==1)
                        evaluationMultiplier += 1;
                        else if (lengthLine == 2)
                            evaluationMultiplier += 10;
                        else if (lengthLine == 3)
                            evaluationMultiplier += 100;
                        else
                            return 10000;
                        ValueofBoard += evaluationMultiplier;
        
                    }
    			}
    		}
    		// Example: a lone coin on an empty board scores 1 in each of the seven directions, 7
    		// in all. Two coins side by side in the bottom row score 16 each (10 toward the
    		// partner plus six 1s), 32 in all.
    		return ValueofBoard;
        }
    }
