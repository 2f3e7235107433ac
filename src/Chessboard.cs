using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;

namespace BlunderTimeCrossPlatform
{
    //the board of one game: the pieces on its 64 squares, where the squares are on screen, and its drawing
    //square 0 is the top left corner, black starts on squares 0 to 15 and white on 48 to 63
    class Chessboard
    {
        /// <summary>
        /// 0 is empty, 1 to 6 are black and 11 to 16 white, the kind given by ID % 10; must stay in
        /// step with piecesOnBoard, as FindAttackedSquares skips a piece whose square holds another
        /// ID
        /// </summary>
        public int[] pieceIDs = new int[64];
        public Piece[] piecesOnBoard = new Piece[64];
        public bool whiteToMove = true;
        /// <summary>
        /// computed once in the constructor while BoxSize follows the viewport on every call, so
        /// these must be recalculated after a resize
        /// </summary>
        public int[,] positions;
        private readonly ContentManager content;
        private readonly SpriteBatch spriteBatch;
        private readonly GraphicsDevice graphicsDevice;
        /// <summary>
        /// one texture per size, reused every frame instead of being rebuilt
        /// </summary>
        private readonly Dictionary<(int, int), Texture2D> boxes = new Dictionary<(int, int), Texture2D>();
        private static readonly string[] pieceNames = { "", "Pawn", "Rook", "Bishop", "Knight", "Queen", "King" }; //by ID % 10
        /// <summary>
        /// files a to h: rook, knight, bishop, queen, king, bishop, knight, rook; white adds 10 at
        /// the same index, so both queens stand on the d file
        /// </summary>
        private static readonly int[] backRankIDs = { 2, 4, 3, 5, 6, 3, 4, 2 };
        /// <summary>
        /// the order of the promotion choices, top to bottom
        /// </summary>
        private static readonly int[] promotionIDs = { 5, 2, 3, 4 };

        public Chessboard(ContentManager content, SpriteBatch spriteBatch, GraphicsDevice graphicsDevice)
        {
            this.content = content;
            this.spriteBatch = spriteBatch;
            this.graphicsDevice = graphicsDevice;
            positions = CalculateSquarePositions();
        }

        /// <summary>
        /// e.g. a 1280 by 720 viewport gives 72; the board then covers squares 5 to 13 across and 1
        /// to 9 down
        /// </summary>
        private int BoxSize { get { return Math.Min(graphicsDevice.Viewport.Width, graphicsDevice.Viewport.Height) / 10; } }

        /// <summary>
        /// top left corner of the lamp, which is 2 squares wide and 3 high, right of the board
        /// </summary>
        public Vector2 lightbulbPosition { get { return new Vector2(13.5f * BoxSize, 3.5f * BoxSize); } }

        /// <summary>
        /// puts the pieces on their starting squares and records the starting position in the game's history
        /// </summary>
        public void SetupPieces()
        {
            for (int i = 0; i < 8; i++)
            {
                pieceIDs[i] = backRankIDs[i];
                pieceIDs[i + 8] = 1;
                pieceIDs[i + 48] = 11;
                pieceIDs[i + 56] = backRankIDs[i] + 10;
            }
            for (int square = 0; square < 64; square++)
            {
                // rebuilt from pieceIDs so both arrays agree
                piecesOnBoard[square] = pieceIDs[square] == 0 ? null : CreatePiece(square, pieceIDs[square]);
            }
            // shallow copies: the history keeps its own arrays but shares the Piece objects
            BlunderTime.gameStates.Add(GameLogicHelper.CloneArray(pieceIDs));
            BlunderTime.pieceStates.Add(GameLogicHelper.CloneArray(piecesOnBoard));
        }

        private static Piece CreatePiece(int square, int ID)
        {
            // any kind other than 1 to 5 becomes a King
            switch (ID % 10)
            {
                case 1: return new Pawn(square, ID);
                case 2: return new Rook(square, ID);
                case 3: return new Bishop(square, ID);
                case 4: return new Knight(square, ID);
                case 5: return new Queen(square, ID);
                default: return new King(square, ID);
            }
        }

        /// <summary>
        /// returns the top left pixel of each square, [square, 0] = x and [square, 1] = y; the board starts 5 squares from the left and 1 from the top
        /// </summary>
        public int[,] CalculateSquarePositions()
        {
            int boxSize = BoxSize;
            int[,] squarePositions = new int[64, 2];
            for (int square = 0; square < 64; square++)
            {
                // e.g. square 10 is column 2, row 1, so its corner is at (7 * boxSize, 2 *
                // boxSize)
                squarePositions[square, 0] = (5 + square % 8) * boxSize;
                squarePositions[square, 1] = (1 + square / 8) * boxSize;
            }
            return squarePositions;
        }

        /// <summary>
        /// returns a plain white rectangle, to be tinted when drawn
        /// </summary>
        public Texture2D CreateBox(int width, int height)
        {
            if (!boxes.TryGetValue((width, height), out Texture2D box))
            {
                box = new Texture2D(graphicsDevice, width, height);
                Color[] pixels = new Color[width * height];
                Array.Fill(pixels, Color.White);
                box.SetData(pixels);
                boxes.Add((width, height), box);
            }
            return box;
        }

        /// <summary>
        /// draws the 8 by 8 board: the squares in legalSquares are shown, the rest is dark; marks the selected square, the selected piece's moves and a king in check
        /// </summary>
        public void DrawChessboard(Piece currentPiece, List<int> legalSquares, int selectedSquare, bool selectTurn, int someoneInCheck, bool checkCanBeStopped)
        {
            int boxSize = BoxSize;
            Texture2D box = CreateBox(boxSize, boxSize);
            for (int square = 0; square < 64; square++)
            {
                // square 0 counts as light
                bool lightSquare = (square / 8 + square % 8) % 2 == 0;
                Color color = lightSquare ? new Color(50, 50, 50) : new Color(35, 35, 35);
                // first match wins: the selection, the selected piece's moves, a king in check,
                // then the squares the side to move sees
                if (square == selectedSquare)
                {
                    color = Color.Gold;
                }
                else if (!selectTurn && currentPiece.legalSquares.Contains(square))
                {
                    color = Color.CornflowerBlue;
                }
                else if (square == someoneInCheck)
                {
                    color = Color.Red;
                }
                else if (legalSquares.Contains(square))
                {
                    color = lightSquare ? new Color(200, 170, 120) : new Color(140, 100, 60);
                }
                spriteBatch.Draw(box, new Rectangle(positions[square, 0], positions[square, 1], boxSize, boxSize), color);
            }
        }

        /// <summary>
        /// draws the pieces that stand on the shown squares
        /// </summary>
        public void DrawPiece(List<int> legalSquares, bool whiteToMove, Dictionary<string, Texture2D> textureDict)
        {
            int boxSize = BoxSize;
            for (int square = 0; square < 64; square++)
            {
                // pieces outside the visible squares stay hidden
                if (pieceIDs[square] != 0 && legalSquares.Contains(square))
                {
                    Texture2D texture = textureDict[(pieceIDs[square] > 10 ? "w" : "b") + pieceNames[pieceIDs[square] % 10]];
                    // inset by an eighth on each side and three quarters as big; boxSize 72 gives
                    // an offset of 9 and a size of 54
                    spriteBatch.Draw(texture, new Rectangle(positions[square, 0] + boxSize / 8, positions[square, 1] + boxSize / 8, 3 * boxSize / 4, 3 * boxSize / 4), Color.White);
                }
            }
        }

        public void DrawLightbulb()
        {
            int boxSize = BoxSize;
            spriteBatch.Draw(content.Load<Texture2D>("Lightbulb"), new Rectangle((int)lightbulbPosition.X, (int)lightbulbPosition.Y, 2 * boxSize, 3 * boxSize), Color.White);
        }

        /// <summary>
        /// shows queen, rook, bishop and knight in the colour of the pawn on square; the one clicked takes the pawn's place and the position is recorded
        /// </summary>
        public void DrawPawnPromotion(int square, bool whiteToMove, ref Piece currentPiece, ref bool drawPawnPromotion, ref int currentSquareForPromotion)
        {
            int boxSize = BoxSize;
            int colorOffset = pieceIDs[square] > 10 ? 10 : 0;
            for (int i = 0; i < promotionIDs.Length; i++)
            {
                // four choices, each 2 by 2 squares, stacked from row 1 down to row 7 in the
                // lamp's column
                Rectangle bounds = new Rectangle((int)lightbulbPosition.X, (1 + 2 * i) * boxSize, 2 * boxSize, 2 * boxSize);
                spriteBatch.Draw(CreateBox(boxSize, boxSize), bounds, Color.Gray);
                // the piece image and the clickable area are the inner part only; boxSize 72
                // shrinks 144 to 108
                bounds.Inflate(-boxSize / 4, -boxSize / 4);
                spriteBatch.Draw(content.Load<Texture2D>((colorOffset == 10 ? "White" : "Black") + pieceNames[promotionIDs[i]]), bounds, Color.White);
                if (BlunderTime.leftMousePressed && bounds.Contains(Mouse.GetState().Position))
                {
                    BlunderTime.leftMousePressed = false;
                    currentPiece = CreatePiece(square, promotionIDs[i] + colorOffset);
                    currentPiece.hasMoved = true;
                    pieceIDs[square] = currentPiece.ID;
                    piecesOnBoard[square] = currentPiece;
                    drawPawnPromotion = false;
                    currentSquareForPromotion = -1;
                    // the position is recorded and the turn counted only once a piece is chosen
                    BlunderTime.gameStates.Add(GameLogicHelper.CloneArray(pieceIDs));
                    BlunderTime.pieceStates.Add(GameLogicHelper.CloneArray(piecesOnBoard));
                    BlunderTime.turn++;
                }
            }
        }
    }
}
