using System.Collections.Generic;

namespace BlunderTimeCrossPlatform
{
    class Rook : Piece
    {
        /// <summary>
        /// Constructor for rook, accepts the starting square and ID.
        /// </summary>
        /// <param name="currentSquare"></param>
        /// <param name="ID"></param>
        public Rook(int currentSquare, int ID)
        {
            this.currentSquare = currentSquare;
            this.ID = ID;
        }

        /// <summary>
        /// find the legal squares of our rook. Rooks can only attack straight, either vertically or horizontally.
        /// </summary>
        public override List<int> FindLegalSquares(int[] currentBoard)
        {
            // Clearing first keeps squares from an earlier position out of the result, because
            // FindStraights only appends.
            legalSquares.Clear();
            FindStraights( currentBoard);
            // This returns the shared field rather than a copy, so a later call rewrites it.
            return legalSquares;
        }
    }
}
