using System;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BlunderTimeCrossPlatform.Tests
{
    /// <summary>
    /// the game itself, started for one frame (it needs a display), after saving the options file that LoadContent reads back
    /// </summary>
    public class GameFixture : IDisposable
    {
        public readonly BlunderTime game = new BlunderTime();

        public GameFixture()
        {
            // written before the first frame so LoadContent finds it; the music value is above its
            // limit so the clamping can be tested
            File.WriteAllText("SoundOptions.txt", "SFX: 0.3\nMusic: 7");
            // one frame is enough for LoadContent to run
            game.RunOneFrame();
        }

        public void Dispose()
        {
            game.Dispose();
        }
    }

    /// <summary>
    /// every test class in this collection uses the same single game instance
    /// </summary>
    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }

    /// <summary>
    /// reaches the game's own board, rules and moves as the game itself does
    /// </summary>
    static class Play
    {
        internal static Chessboard Board(this BlunderTime game)
        {
            return (Chessboard)Field("chessboard").GetValue(game);
        }

        internal static GameLogicHelper Logic(this BlunderTime game)
        {
            return (GameLogicHelper)Field("gameLogicHelper").GetValue(game);
        }

        /// <summary>
        /// the two clicks of a move: selects the piece on from, then moves it with MovePiece if to is among its moves
        /// </summary>
        internal static bool Move(this BlunderTime game, int from, int to)
        {
            bool checkCanBeStopped = false;
            game.Logic().SelectPiece(from);
            game.Logic().TestForCheckmate(ref checkCanBeStopped);
            if (!game.Logic().currentPiece.legalSquares.Contains(to))
            {
                return false;
            }
            Field("chosenSquare").SetValue(game, to);
            typeof(BlunderTime).GetMethod("MovePiece", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(game, null);
            return true;
        }

        /// <summary>
        /// each call is one frame with the given elapsed time
        /// </summary>
        internal static void Update(this BlunderTime game, double milliseconds)
        {
            typeof(BlunderTime).GetMethod("Update", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(game, new object[] { new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(milliseconds)) });
        }

        /// <summary>
        /// a new game whose board holds only the given pieces, white to move
        /// </summary>
        internal static Chessboard Place(this BlunderTime game, params Piece[] pieces)
        {
            game.NewBoard();
            Chessboard board = game.Board();
            Array.Clear(board.pieceIDs);
            Array.Clear(board.piecesOnBoard);
            foreach (Piece piece in pieces)
            {
                board.pieceIDs[piece.currentSquare] = piece.ID;
                board.piecesOnBoard[piece.currentSquare] = piece;
            }
            return board;
        }

        private static FieldInfo Field(string name)
        {
            // the name must match a private instance field of BlunderTime, or GetField returns
            // null
            return typeof(BlunderTime).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
        }
    }
}
