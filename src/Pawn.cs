/*
 * Pawn piece: ID 1 moves toward higher squares and ID 11 toward lower ones; pushes, captures,
 * attack squares and en passant squares are found by rank arithmetic on the 0-63 board.
 */
using System.Collections.Generic;
using System;

namespace BlunderTimeCrossPlatform
{
	class Pawn : Piece
	{
		public List<int> attackingSquares = new List<int>();
		public Pawn(int currentSquare, int ID)
		{
			this.currentSquare = currentSquare;
			this.ID = ID;
		}

		public List<int> FindAttackingSquares()
		{
			int rank = currentSquare / 8;
			attackingSquares.Clear();
			if (ID == 1)
			{
				// The rank test drops diagonals that wrap around an edge: for ID 1, a pawn on 15
				// (rank 1, file 7) keeps 22 but not 24, which lands on rank 3.
				if ((currentSquare + 7) / 8 == rank + 1)
				{
					attackingSquares.Add(currentSquare + 7);
				}
				if ((currentSquare + 9) / 8 == rank + 1)
				{
					attackingSquares.Add(currentSquare + 9);
				}
			}
			else
			{
				// Any ID other than 1 takes this downward branch.
				if ((currentSquare - 7) / 8 == rank - 1)
				{
					attackingSquares.Add(currentSquare - 7);
				}
				if ((currentSquare - 9) / 8 == rank - 1)
				{
					attackingSquares.Add(currentSquare - 9);
				}
			}
			return attackingSquares;
		}

		/// <summary>
		/// Appends to legalSquares without clearing, so call it after FindLegalSquares; it adds the
		/// square beyond lastMovedSquare in this pawn's direction when that square is beside this
		/// pawn on the same rank.
		/// </summary>
		public void EnPassant(int lastMovedSquare)
		{
			if((Math.Abs((lastMovedSquare - currentSquare)) == 1) && ((lastMovedSquare / 8) == (currentSquare / 8)))
			{
				if(ID == 1)
				{
					legalSquares.Add(lastMovedSquare + 8);
				}
				else
				{
					legalSquares.Add(lastMovedSquare - 8);
				}
			}
		}

		public override List<int> FindLegalSquares(int[] currentBoard)
		{
			legalSquares.Clear();
			int row = currentSquare / 8;
			if (ID == 1 && currentSquare + 8 <= MAX_SQUARE)
			{
				if (currentBoard[currentSquare + 8] == 0)
				{
					legalSquares.Add(currentSquare + 8);
					// The two-step push is considered only when the one-step square is empty and
					// the pawn has not moved.
					if (!hasMoved && currentBoard[currentSquare + 16] == 0)
					{
						legalSquares.Add(currentSquare + 16);
					}
				}
				// ID 1 captures only values above 10, ID 11 only values 1 to 9; the rank test
				// again stops wrap-around.
				if (currentSquare + 7 <= MAX_SQUARE && currentBoard[currentSquare + 7] > 10 && ((currentSquare + 7) / 8) == (row + 1))
				{
					legalSquares.Add(currentSquare + 7);
				}
				if (currentSquare + 9 <= MAX_SQUARE && currentBoard[currentSquare + 9] > 10 && ((currentSquare + 9) / 8) == (row + 1))
				{
					legalSquares.Add(currentSquare + 9);
				}
			}
			else if (ID == 11 && currentSquare - 8 >= 0)
			{
				if (currentBoard[currentSquare - 8] == 0)
				{
					legalSquares.Add(currentSquare - 8);
					if (!hasMoved && currentBoard[currentSquare - 16] == 0)
					{
						legalSquares.Add(currentSquare - 16);
					}
				}
				if (currentSquare - 7 >= 0 && currentBoard[currentSquare - 7] < 10 && currentBoard[currentSquare - 7] > 0 && ((currentSquare - 7) / 8) == (row - 1))
				{
					legalSquares.Add(currentSquare - 7);
				}
				if (currentSquare - 9 >= 0 && currentBoard[currentSquare - 9] < 10 && currentBoard[currentSquare - 9] > 0 && ((currentSquare - 9) / 8) == (row - 1))
				{
					legalSquares.Add(currentSquare - 9);
				}
			}
			return legalSquares;
		}
	}
}
