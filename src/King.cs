/*
 * King piece that lists its one-step moves, reports which castling moves are open, and moves king
 * and rook together when castling.
 */
using System.Collections.Generic;
using System;

namespace BlunderTimeCrossPlatform
{
	class King : Piece
    {
		/// <summary>
		/// Offsets to the eight neighbours plus 0, on a board where square = rank * 8 + file.
		/// </summary>
		int[] legalArray = new int[] {-9,-8,-7,-1,0,1,7,8,9};
		public King(int currentSquare, int ID)
		{
			this.currentSquare = currentSquare;
			this.ID = ID;
		}

		public override List<int> FindLegalSquares(int[] currentBoard)
		{
			legalSquares.Clear();
			int square;
			int rank = currentSquare/8;
			int file = currentSquare%8;
			
			for(int i=0;i<legalArray.Length;i++)
			{
				square = currentSquare+legalArray[i];
				// Rank and file bounds stop wrapping across an edge: a king on 7 (rank 0, file 7)
				// plus 1 gives 8, file 0, outside files 6 to 8, so it is rejected.
				if(TestOnBoard(square)&&EmptyOrOppositeColor(ID,currentBoard[square])&&square/8>=rank-1&&square/8<=rank+1&&square%8>=file-1&&square%8<=file+1)
				{
					legalSquares.Add(square);
				}
			}
			return legalSquares;
		}

		/// <summary>
		/// Precondition: castleTo must be 2, 6, 58 or 62; the switch picks the rook's corner and
		/// its new square from it.
		/// </summary>
		public void Castle(int castleTo, int oldSquare, int[]pieceIDs, Piece[]piecesOnBoard)
		{
            pieceIDs[oldSquare] = 0;
			pieceIDs[castleTo] = ID;

			piecesOnBoard[castleTo] = this;
            piecesOnBoard[oldSquare] = null;
			currentSquare = castleTo;
			hasMoved = true;

			int rookOldSquare = -1;
			int rookNewSquare = -1;

			switch(castleTo)
			{
				case 2: rookOldSquare = 0; rookNewSquare = 3; break;
				case 6: rookOldSquare = 7; rookNewSquare = 5; break;
				case 58: rookOldSquare = 56; rookNewSquare = 59; break;
				case 62: rookOldSquare = 63; rookNewSquare = 61; break;

			}
			int rookID = pieceIDs[rookOldSquare];
			Piece rookPiece = piecesOnBoard[rookOldSquare];
			pieceIDs[rookOldSquare] = 0;
			pieceIDs[rookNewSquare] = rookID;
		    piecesOnBoard[rookNewSquare] = rookPiece;
			piecesOnBoard[rookOldSquare] = null;
		    rookPiece.currentSquare = rookNewSquare;
			rookPiece.hasMoved = true;

		}

		/// <summary>
		/// Returns a bit mask: 1 for the side toward square 0 or 56, 2 toward 7 or 63, 3 for both.
		/// Each open side appends its target to legalSquares, so call this after FindLegalSquares,
		/// which clears that list.
		/// </summary>
		public int CastleAllowed(Piece[] pieces, int[] board, List<int> attackedSquares)
		{
			int castle = 0;

			if(!hasMoved && !attackedSquares.Contains(currentSquare))
			{
				if(ID == 6)
				{
					// Square 1 only has to be empty; just the squares the king crosses and lands
					// on must be unattacked.
					if(pieces[0] != null && !pieces[0].hasMoved && board[1]==0 && board[2]==0 && board[3]==0 && !attackedSquares.Contains(2) && !attackedSquares.Contains(3))
					{
						castle += 1;
						legalSquares.Add(2);

					}
					if(pieces[7] != null && !pieces[7].hasMoved && board[5]==0 && board[6]==0 && !attackedSquares.Contains(5) && !attackedSquares.Contains(6))
					{
						castle += 2;
						legalSquares.Add(6);
					}	
				}
				else
				{
					if(pieces[56] != null && !pieces[56].hasMoved && board[57]==0 && board[58]==0 && board[59]==0 && !attackedSquares.Contains(58) && !attackedSquares.Contains(59))
					{
						castle += 1;
						legalSquares.Add(58);

					}
					if(pieces[63] != null && !pieces[63].hasMoved && board[62]==0 && board[61]==0 && !attackedSquares.Contains(61) && !attackedSquares.Contains(62))
					{
						castle += 2;
						legalSquares.Add(62);
					}	
				}


				
			}
			return castle;
		}
	}
}
