/*
 * Queen piece whose legal squares are the straight and diagonal lines computed by Piece.
 */
using System.Collections.Generic;

namespace BlunderTimeCrossPlatform
{
    class Queen : Piece
    {
        public Queen(int currentSquare, int ID)
        {
            this.currentSquare = currentSquare;
            this.ID = ID;
        }
        public override List<int> FindLegalSquares(int[] currentBoard)
        {
            // Both finders only append, so old squares must be cleared first.
            legalSquares.Clear();
            FindStraights(currentBoard);
            FindDiagonals(currentBoard);
            return legalSquares;
        }
    }
}
