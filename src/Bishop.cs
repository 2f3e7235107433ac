/*
 * Bishop piece: FindLegalSquares clears the shared list and has the inherited FindDiagonals call
 * fill it.
 */
using System.Collections.Generic;

namespace BlunderTimeCrossPlatform
{
	class Bishop : Piece
    {
		public Bishop(int currentSquare, int ID)
		{
			this.currentSquare = currentSquare;
			this.ID = ID;
		}

		public override List<int> FindLegalSquares(int[] currentBoard)
		{
			legalSquares.Clear();
			FindDiagonals(currentBoard);
			return legalSquares;
		}
	}
}
