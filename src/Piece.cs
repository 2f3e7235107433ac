using System.Collections.Generic;
using System.Linq;

namespace BlunderTimeCrossPlatform
{
    //superclass for all chess pieces
    //currentSquare starts out as -1 
    public abstract class Piece
    {
        /// <summary>
        /// IDs under 10 are one color and IDs over 10 are the other. EmptyOrOppositeColor depends
        /// on this split.
        /// </summary>
        public int ID = -1;
        private int _currentSquare = -1;
        public int currentSquare { get { return _currentSquare; } set { _currentSquare = value; } }
        /// <summary>
        /// FindLegalSquares fills this list. The Find helpers only append, so it must be cleared
        /// before each recalculation.
        /// </summary>
        public List<int> legalSquares = new List<int>();
        protected bool isSelected;
        public bool hasMoved;
        /// <summary>
        /// Squares run from 0 to 63, with row = square / 8 and column = square % 8.
        /// </summary>
        protected const int MAX_SQUARE = 63; //Highest square on the board

        /// <summary>
        /// currentBoard is indexed by square and holds a piece ID, or 0 for an empty square. It
        /// needs at least 64 entries.
        /// </summary>
        public abstract List<int> FindLegalSquares(int[] currentBoard);

        public int GetCoordinates()
        {
            return currentSquare;
        }

        public void ClearLegalSquares()
        {
            legalSquares.Clear();
        }

        /// <summary>
        /// returns true if square being tested is on the board
        /// </summary>
        /// <param name="currentSquareID">square being tested</param>
        public static bool TestOnBoard(int currentSquareID)
        {
            // Every square is tested here before currentBoard is indexed. The -1 starting square
            // fails this test.
            if (currentSquareID >= 0 && currentSquareID <= MAX_SQUARE)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// returns true if the square is empty or holds a piece of the opposite color
        /// </summary>
        /// <param name="pieceID">Piece ID</param>
        /// <param name="pieceIDonSquare">Piece ID from CurrentBoard</param>
        /// <returns>true if pieceIDonSquare is 0 or if pieceID and pieceIDonSquare are of opposite colors based on the ID convention (below 10 and above 10)</returns>
        public static bool EmptyOrOppositeColor(int pieceID, int pieceIDonSquare)
        {
            // 0 means empty. An ID of exactly 10 counts as neither color, so for it only an empty
            // square returns true.
            if (pieceIDonSquare == 0 || ((pieceID > 10 && pieceIDonSquare < 10 && pieceIDonSquare > 0) || (pieceID < 10 && pieceIDonSquare > 10)))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// finds all squares attacked between -1 and -8 & +1 and +8 on the diagonal
        /// </summary>
        /// <param name="currentBoard"></param>
        protected void FindDiagonals(int[] currentBoard)
        {
            // The flags are passed by ref so they persist across loop iterations. Once a ray meets
            // any piece, the farther squares on it are skipped.
            bool tempBlockedFirst = false, tempBlockedSecond = false;

            // The loop moves outward from 0 so each ray meets its nearest square first. i = 0 is
            // skipped as the piece's own square. Negative i walks the +9 and -7 rays.
            for (int i = 0; i > -9; i--)
            {
                CalcDiagonals(i, currentBoard, ref tempBlockedFirst, ref tempBlockedSecond);
            }
            // The flags are reset because the next loop walks two different rays.
            tempBlockedFirst = false;
            tempBlockedSecond = false;
            // Positive i walks the -9 and +7 rays.
            for (int i = 0; i < 8; i++)
            {
                CalcDiagonals(i, currentBoard, ref tempBlockedFirst, ref tempBlockedSecond);
            }
        }

        /// <summary>
        /// find all squares attacked between -1 to -8 & +1 to +8 on the row and column
        /// </summary>
        /// <param name="currentBoard"></param>
        protected void FindStraights(int[] currentBoard)
        {
            bool tempBlockedFirst = false, tempBlockedSecond = false;

            // This loop walks the +1 and +8 rays, nearest square first.
            for (int i = 0; i < 8; i++)
            {
                CalcStraights(i, currentBoard, ref tempBlockedFirst, ref tempBlockedSecond);
            }
            // The flags are reset before walking the -1 and -8 rays.
            tempBlockedFirst = false;
            tempBlockedSecond = false;
            for (int i = -1; i > -9; i--)
            {
                CalcStraights(i, currentBoard, ref tempBlockedFirst, ref tempBlockedSecond);
            }
        }

        /// <summary>
        /// private function that finds the next two squares on the diagonal and tests each one to see if we are blocked by a like or opposite color piece, of if they are on the board and not blocked.
        /// </summary>
        /// <param name="loopIndex"></param>
        /// <param name="currentBoard"></param>
        /// <param name="blockedFirst"></param>
        /// <param name="blockedSecond"></param>
        private void CalcDiagonals(int loopIndex, int[] currentBoard, ref bool blockedFirst, ref bool blockedSecond)
        {
            //remainders of currentSquare and 8 and the two squares labeled testSquare1 and testSquare2
            //these variables are needed to make sure we don't run off the side of the board as we calculate
            int column = (this.currentSquare % 8);
            // Both rays shift the column by -loopIndex, so one column check serves both. For
            // example, square 10 (column 2) with loopIndex 3 gives testSquare2 = 31, which is
            // column 7 instead of -1, so the wrap across the edge is rejected. testSquare1 = -17
            // fails TestOnBoard, which runs before the modulo and the array access.
            int testSquare1 = this.currentSquare - (9) * loopIndex;
            int testSquare2 = this.currentSquare + (7) * loopIndex;
            //if we aren't blocked in the direction of the currentSquare - -9, not the same square, etc...
            if (!blockedFirst && testSquare1 != this.currentSquare && TestOnBoard(testSquare1) && testSquare1 % 8 == column - loopIndex)
            {
                //if the test square is 0, it is open
                if (currentBoard[testSquare1] == 0)
                {
                    legalSquares.Add(testSquare1);
                } //blockedFirst not set to true as we can go further
                else //square is occupied, so either attack or blocked
                {
                    if (EmptyOrOppositeColor(this.ID, currentBoard[testSquare1]))
                    {
                        legalSquares.Add(testSquare1);//still a legal move as we need to see if piece is defended
                        blockedFirst = true; //though a legal square, we can't go past this square
                    }
                    else //occupied by a piece of our own color
                    {
                        blockedFirst = true;
                    }
                }
            }
            //if we aren't blocked in the direction of the currentSquare - +7, not the same square, etc...
            if (!blockedSecond && testSquare2 != this.currentSquare && TestOnBoard(testSquare2) && testSquare2 % 8 == column - loopIndex)
            {
                //if the test square is 0, it is open
                if (currentBoard[testSquare2] == 0)
                {
                    legalSquares.Add(testSquare2);
                } //blockedSecond not set to true as we can go further
                else //square is occupied, so either attack or blocked
                {
                    if (EmptyOrOppositeColor(this.ID, currentBoard[testSquare2]))
                    {
                        legalSquares.Add(testSquare2);//still a legal move as we need to see if piece is defended
                        blockedSecond = true; //though a legal square, we can't go past this square
                    }
                    else //occupied by a piece of our own color
                    {
                        blockedSecond = true;
                    }
                }
            }
        }

        /// <summary>
        /// This uses the same scheme as CalcDiagonals, with loopIndex for the horizontal ray and 8
        /// * loopIndex for the vertical ray.
        /// </summary>
        private void CalcStraights(int loopIndex, int[] currentBoard, ref bool blockedFirst, ref bool blockedSecond)
        {
            //row and column used to keep from running off squares horizontally or vertically
            int row = this.currentSquare / 8;
            int column = (this.currentSquare % 8);

            //test squares one and two analyze horizontal and vertical
            int testSquare1 = this.currentSquare + (loopIndex);
            // A horizontal step must stay on the same row. For example, square 7 + 1 = 8 lands on
            // row 1 and is rejected. A vertical step keeps the column whenever it is on the board.
            int testSquare2 = this.currentSquare + (8) * loopIndex;

            //if we aren't blocked in the direction of the currentSquare - +1, not the same square, etc...
            if (!blockedFirst && testSquare1 != this.currentSquare && TestOnBoard(testSquare1) && testSquare1 / 8 == row)
            {
                //if the test square is 0, it is open
                if (currentBoard[testSquare1] == 0)
                {
                    legalSquares.Add(testSquare1);
                } //blockedFirst not set to true as we can go further
                else //square is occupied, so either attack or blocked
                {
                    if (EmptyOrOppositeColor(this.ID, currentBoard[testSquare1]))
                    {
                        legalSquares.Add(testSquare1);//still a legal move as we need to see if piece is defended
                        blockedFirst = true; //though a legal square, we can't go past this square
                    }
                    else //occupied by a piece of our own color
                    {
                        blockedFirst = true;
                    }
                }
            }

            //if we aren't blocked in the direction of the currentSquare - +8, not the same square, etc...
            if (!blockedSecond && testSquare2 != this.currentSquare && TestOnBoard(testSquare2) && testSquare2 % 8 == column)
            {
                //if the test square is 0, it is open
                if (currentBoard[testSquare2] == 0)
                {
                    legalSquares.Add(testSquare2);
                } //blockedSecond not set to true as we can go further
                else //square is occupied, so either attack or blocked
                {
                    if (EmptyOrOppositeColor(this.ID, currentBoard[testSquare2]))
                    {
                        legalSquares.Add(testSquare2);//still a legal move as we need to see if piece is defended
                        blockedSecond = true; //though a legal square, we can't go past this square
                    }
                    else //occupied by a piece of our own color
                    {
                        blockedSecond = true;
                    }
                }
            }
        }
    }         
}
