using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BlunderTimeCrossPlatform
{
    //the rules played on one chessboard: selecting a piece, its legal moves, check, mate, the lamp and promotion
    //and the helpers that place text and textures on screen
    class GameLogicHelper
    {
        public static bool isLightRound;
        public static double lightTime;
        private const int LIGHT_TIME = 3000; //milliseconds the lamp shows the whole board before it goes out
        private readonly Chessboard chessboard;
        public Piece currentPiece;
        public int currentPieceID;
        /// <summary>
        /// -1 when nothing is selected
        /// </summary>
        public int selectedSquare = -1;
        /// <summary>
        /// true while waiting for a piece to be picked, false while its moves are shown
        /// </summary>
        public bool selectTurn = true;
        public List<int> legalSquares = new List<int>(); //the squares the side to move sees
        public int someoneInCheck = -1;
        public int castleValue;
        public bool possibleEnPassant;
        /// <summary>
        /// the square emptied when a pawn captures en passant
        /// </summary>
        public int enPassantSquare;
        public bool drawPawnPromotion;
        public int currentSquareForPromotion = -1;

        public GameLogicHelper(Chessboard chessboard)
        {
            this.chessboard = chessboard;
        }

        /// <summary>
        /// returns where the scaled text sits centred in the box
        /// </summary>
        public static Vector2 FullCenter(int left, int right, int top, int bottom, string text, SpriteFont font, float scale)
        {
            Vector2 size = font.MeasureString(text) * scale;
            return new Vector2(left + (right - left - size.X) / 2, top + (bottom - top - size.Y) / 2);
        }

        /// <summary>
        /// returns where the scaled texture sits centred in the box
        /// </summary>
        public static Vector2 FullCenterTexture(int left, int right, int top, int bottom, Texture2D texture, float scale)
        {
            return new Vector2(left + (right - left - texture.Width * scale) / 2, top + (bottom - top - texture.Height * scale) / 2);
        }

        /// <summary>
        /// returns the x that centres the scaled text between left and right
        /// </summary>
        public static float CenterHorizontally(int left, int right, string text, SpriteFont font, float scale)
        {
            return left + (right - left - font.MeasureString(text).X * scale) / 2;
        }

        public static T[] CloneArray<T>(T[] array)
        {
            return (T[])array.Clone();
        }

        /// <summary>
        /// selects the piece on square and finds its moves, castling and en passant included
        /// </summary>
        public void SelectPiece(int square)
        {
            // square must hold a piece, else reading currentPiece.ID throws
            currentPiece = chessboard.piecesOnBoard[square];
            currentPieceID = currentPiece.ID;
            selectedSquare = square;
            selectTurn = false;
            currentPiece.FindLegalSquares(chessboard.pieceIDs);
            if (currentPiece is King king)
            {
                // king.ID < 10 is the black king, so the squares that matter are the ones white
                // attacks
                List<int> attackedSquares = FindAttackedSquares(chessboard.pieceIDs, king.ID < 10);
                castleValue = king.CastleAllowed(chessboard.piecesOnBoard, chessboard.pieceIDs, attackedSquares);
            }
            else if (currentPiece is Pawn pawn && possibleEnPassant)
            {
                pawn.EnPassant(enPassantSquare);
            }
        }

        /// <summary>
        /// removes each move of the selected piece that leaves its own king attacked
        /// </summary>
        /// <param name="checkCanBeStopped">set to whether any move is left</param>
        public void TestForCheckmate(ref bool checkCanBeStopped)
        {
            bool white = currentPieceID > 10;
            // iterates over a copy, since moves are removed from the list inside the loop
            foreach (int square in currentPiece.legalSquares.ToArray())
            {
                int[] board = CloneArray(chessboard.pieceIDs);
                // a pawn that moves to another file onto an empty square captures en passant, so
                // the taken pawn is removed as well
                if (currentPiece is Pawn && board[square] == 0 && square % 8 != selectedSquare % 8)
                {
                    board[enPassantSquare] = 0;
                }
                board[selectedSquare] = 0;
                board[square] = currentPieceID;
                // the king is looked up after the move, so a king move is tested on its new square
                if (FindAttackedSquares(board, !white).Contains(Array.IndexOf(board, white ? 16 : 6)))
                {
                    currentPiece.legalSquares.Remove(square);
                }
            }
            checkCanBeStopped = currentPiece.legalSquares.Count > 0;
        }

        /// <summary>
        /// returns the square of a king that the other side attacks, else -1
        /// </summary>
        public int TestForCheck()
        {
            // the black king is tested first, so when both are attacked its square is returned
            foreach (int kingID in new[] { 6, 16 })
            {
                int kingSquare = Array.IndexOf(chessboard.pieceIDs, kingID);
                if (FindAttackedSquares(chessboard.pieceIDs, kingID == 6).Contains(kingSquare))
                {
                    return kingSquare;
                }
            }
            return -1;
        }

        /// <summary>
        /// fills legalSquares with what the side to move sees: its own pieces and the squares they can move to; the whole board during the lamp and after the game
        /// </summary>
        public void FindLegalSquares()
        {
            legalSquares.Clear();
            if (isLightRound || BlunderTime.isCheckmate || BlunderTime.isStalemate)
            {
                legalSquares.AddRange(Enumerable.Range(0, 64));
                return;
            }
            bool white = chessboard.whiteToMove || BlunderTime.againstAI; //the computer's moves don't show its view
            for (int square = 0; square < 64; square++)
            {
                Piece piece = chessboard.piecesOnBoard[square];
                // reads as (piece.ID > 10) == white
                if (piece != null && piece.ID > 10 == white)
                {
                    legalSquares.Add(square);
                    // a square can be added more than once
                    legalSquares.AddRange(SquaresOf(piece, chessboard.pieceIDs, false));
                }
            }
        }

        /// <summary>
        /// the lamp: shows the whole board for LIGHT_TIME, then the turn passes
        /// </summary>
        public void LightRound()
        {
            isLightRound = true;
            lightTime = LIGHT_TIME;
            // the selection is dropped so no piece stays picked through the lamp
            currentPiece?.ClearLegalSquares();
            selectedSquare = -1;
            selectTurn = true;
            possibleEnPassant = false;
        }

        /// <summary>
        /// starts the choice of a piece when the selected pawn has reached the last rank
        /// </summary>
        public void PawnPromotion(int square)
        {
            // black pawns (1) promote on 56 to 63, white pawns (11) on 0 to 7
            if ((currentPieceID == 1 && square >= 56) || (currentPieceID == 11 && square <= 7))
            {
                drawPawnPromotion = true;
                currentSquareForPromotion = square;
            }
        }

        /// <summary>
        /// returns the squares that the white or the black pieces attack on board
        /// </summary>
        private List<int> FindAttackedSquares(int[] board, bool byWhite)
        {
            List<int> attackedSquares = new List<int>();
            for (int square = 0; square < 64; square++)
            {
                Piece piece = chessboard.piecesOnBoard[square];
                // the board[square] check skips pieces taken on a test board
                if (piece != null && board[square] == piece.ID && piece.ID > 10 == byWhite)
                {
                    attackedSquares.AddRange(SquaresOf(piece, board, true));
                }
            }
            return attackedSquares;
        }

        /// <summary>
        /// returns the squares a piece can move to on board, or that a pawn attacks, leaving its legalSquares as they were
        /// </summary>
        private static List<int> SquaresOf(Piece piece, int[] board, bool attacks)
        {
            // the piece's own list is swapped out so this call starts empty and the moves shown
            // for a selected piece stay as they were
            List<int> keptSquares = piece.legalSquares;
            piece.legalSquares = new List<int>();
            List<int> squares = attacks && piece is Pawn pawn ? pawn.FindAttackingSquares() : piece.FindLegalSquares(board);
            piece.legalSquares = keptSquares;
            return squares;
        }
    }
}
