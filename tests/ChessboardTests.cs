/*
 * checks the board that NewBoard sets up and the history lists that record a position per turn.
 * IDs 1 to 6 are black and the same plus 10 are white.
 */
using System.Linq;
using Xunit;

namespace BlunderTimeCrossPlatform.Tests
{
    [Collection("game")]
    public class ChessboardTests
    {
        private readonly BlunderTime game;

        public ChessboardTests(GameFixture fixture)
        {
            game = fixture.game;
        }

        [Fact]
        public void ANewGameStartsFromTheStartingPositionWithWhiteToMove()
        {
            game.NewBoard();
            Chessboard board = game.Board();

            // row 0 is black's back rank, 8 to 15 its pawns, 16 to 47 are empty, 48 to 55 hold
            // white pawns and 56 to 63 white's back rank.
            Assert.Equal(new[] { 2, 4, 3, 5, 6, 3, 4, 2 }, board.pieceIDs.Take(8));
            Assert.All(board.pieceIDs.Skip(8).Take(8), id => Assert.Equal(1, id));
            Assert.All(board.pieceIDs.Skip(16).Take(32), id => Assert.Equal(0, id));
            Assert.All(board.pieceIDs.Skip(48).Take(8), id => Assert.Equal(11, id));
            Assert.Equal(new[] { 12, 14, 13, 15, 16, 13, 14, 12 }, board.pieceIDs.Skip(56));
            for (int square = 0; square < 64; square++)
            {
                // the two arrays agree: each piece carries the ID in pieceIDs and its own square,
                // while an empty square gives 0 and passes the square check through the fallback.
                Assert.Equal(board.pieceIDs[square], board.piecesOnBoard[square]?.ID ?? 0);
                Assert.Equal(square, board.piecesOnBoard[square]?.currentSquare ?? square);
            }
            // backRankIDs[4] is 6, so 60 holds the white king (16) and square 1 a black knight
            // (4).
            Assert.IsType<King>(board.piecesOnBoard[60]);
            Assert.IsType<Knight>(board.piecesOnBoard[1]);
            Assert.True(board.whiteToMove);
        }

        [Fact]
        public void TheHistoryHoldsThePositionOfEachTurnForTheAnalysis()
        {
            game.NewBoard();
            int[] start = (int[])game.Board().pieceIDs.Clone();

            Assert.True(game.Move(52, 36));
            Assert.True(game.Move(12, 28));

            // after two moves the list holds 4 positions, so the index of the current one equals
            // the turn number, 3.
            Assert.Equal(3, BlunderTime.turn);
            Assert.Equal(4, BlunderTime.gameStates.Count);
            Assert.Equal(start, BlunderTime.gameStates[0]);
            // the starting position sits at both index 0 and index 1; index 2 is the board after
            // white's move.
            Assert.Equal(start, BlunderTime.gameStates[1]);
            Assert.Equal(11, BlunderTime.gameStates[2][36]);
            Assert.Equal(1, BlunderTime.gameStates[2][12]);
            Assert.Equal(game.Board().pieceIDs, BlunderTime.gameStates[3]);
            Assert.Equal(game.Board().piecesOnBoard, BlunderTime.pieceStates[3]);
        }
    }
}
