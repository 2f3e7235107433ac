/*
 * Knight piece that mirrors four offsets by sign into eight jumps, keeping jumps whose rank and
 * file change as expected.
 */
using System.Collections.Generic;

namespace BlunderTimeCrossPlatform
{
	class Knight : Piece
    {
		/// <summary>
		/// Rows hold offset, rank change, file change; with i = 1, row 0 means +17, rank + 2, file
		/// + 1, so from 7 the jump to 24 (rank 3, file 0) is rejected.
		/// </summary>
		int[,] movesCalculationArray = new int[,] {{-17,-2,-1},{-15,-2,1},{-10,-1,-2},{-6,-1,2}};
		public Knight(int currentSquare, int ID)
		{
			this.currentSquare = currentSquare;
			this.ID = ID;
		}

		public override List<int> FindLegalSquares(int[] currentBoard)
		{
			legalSquares.Clear();
			int row = currentSquare/8;
			int col = currentSquare%8;
			int square;
			for(int i=-1;i<=1;i+=2)
			{
				for(int j=0;j<movesCalculationArray.GetLength(0);j++)
				{
					square = currentSquare-movesCalculationArray[j,0]*i;
					if(TestOnBoard(square)&&EmptyOrOppositeColor(ID, currentBoard[square]))
					{
						if(square/8==row-movesCalculationArray[j,1]*i && square%8==col-movesCalculationArray[j,2]*i)
						{
							legalSquares.Add(square);
						}
					}
				}
			}
			return legalSquares;
		}
	}
}
