/*
 * drives the rules in GameLogicHelper on boards made by NewBoard or Place: what the side to move
 * sees, the lamp, moves that are dropped for leaving the own king attacked, castling, en passant,
 * promotion, and checkmate against stalemate. A move is offered only if it survives SelectPiece
 * followed by TestForCheckmate, as in the Move helper.
 */
using System.Linq;
using Xunit;

namespace BlunderTimeCrossPlatform.Tests
{
    [Collection("game")]
    public class GameLogicHelperTests
    {
        private readonly BlunderTime game;

        public GameLogicHelperTests(GameFixture fixture)
        {
            game = fixture.game;
            // FindLegalSquares shows white's view whenever againstAI is set, so it is switched off
            // here.
            BlunderTime.againstAI = false;
        }

        [Fact]
        public void TheSideToMoveSeesOnlyItsPiecesAndTheSquaresTheyReach()
        {
            game.NewBoard();
            GameLogicHelper logic = game.Logic();

            logic.FindLegalSquares();
            // white sees its pieces on 48 to 63; its pawns reach 40 to 47 and 32 to 39, its
            // knights 40, 42, 45 and 47, which gives 32 to 63 after Distinct removes the repeated
            // squares.
            Assert.Equal(Enumerable.Range(32, 32), logic.legalSquares.Distinct().OrderBy(square => square));

            game.Board().whiteToMove = false;
            logic.FindLegalSquares();
            Assert.Equal(Enumerable.Range(0, 32), logic.legalSquares.Distinct().OrderBy(square => square));
        }

        [Fact]
        public void TheLampShowsTheWholeBoardThenPassesTheTurn()
        {
            game.NewBoard();
            BlunderTime.currentScreen = BlunderTime.Screens.game;
            // isLightRound makes FindLegalSquares return all 64 squares.
            game.Logic().LightRound();

            game.Logic().FindLegalSquares();
            Assert.Equal(64, game.Logic().legalSquares.Count);

            // one 4000 ms frame outlasts the 3000 ms of LIGHT_TIME; the lamp goes out, black is to
            // move and it is turn 2.
            game.Update(4000);
            Assert.False(GameLogicHelper.isLightRound);
            Assert.False(game.Board().whiteToMove);
            Assert.Equal(2, BlunderTime.turn);
        }

        [Fact]
        public void AMoveThatLeavesTheOwnKingAttackedIsNotOffered()
        {
            // the white rook on 52 stands between the white king on 60 and the black rook on 4,
            // and the black rook on 3 covers file 3, which holds 51 and 59.
            game.Place(new King(60, 16), new Rook(52, 12), new Rook(4, 2), new Rook(3, 2), new King(7, 6));
            bool checkCanBeStopped = false;

            game.Logic().SelectPiece(52);
            game.Logic().TestForCheckmate(ref checkCanBeStopped);
            // the pinned rook keeps only its file moves, the capture on 4 included; a sideways
            // move would expose 60.
            Assert.Equal(new[] { 4, 12, 20, 28, 36, 44 }, game.Logic().currentPiece.legalSquares.OrderBy(square => square));

            game.Logic().SelectPiece(60);
            game.Logic().TestForCheckmate(ref checkCanBeStopped);
            // of the king's neighbours, 52 holds its own rook and the rook on 3 attacks 51 and 59,
            // which leaves 53 and 61.
            Assert.Equal(new[] { 53, 61 }, game.Logic().currentPiece.legalSquares.OrderBy(square => square));
        }

        [Fact]
        public void CastlingMovesTheRookAndIsRefusedOnlyThroughAnAttackedSquareOrOutOfCheck()
        {
            // the black rook on 2 attacks 58, so castling to 58 is refused; castling to 62 brings
            // the rook from 63 to 61.
            Chessboard board = game.Place(new King(60, 16), new Rook(56, 12), new Rook(63, 12), new Rook(2, 2), new King(4, 6));

            Assert.False(game.Move(60, 58));
            Assert.True(game.Move(60, 62));
            Assert.Equal(16, board.pieceIDs[62]);
            Assert.Equal(12, board.pieceIDs[61]);
            Assert.Equal(0, board.pieceIDs[63]);
            Assert.Equal(61, board.piecesOnBoard[61].currentSquare);

            // the rook on 36 attacks 60, so the king may not castle out of check.
            game.Place(new King(60, 16), new Rook(63, 12), new Rook(36, 2), new King(0, 6));
            Assert.False(game.Move(60, 62));

            // the rook on 1 attacks only 57, which the king does not cross on its way from 60 to
            // 58, so castling is allowed and the rook lands on 59.
            board = game.Place(new King(60, 16), new Rook(56, 12), new Rook(1, 2), new King(7, 6));
            Assert.True(game.Move(60, 58));
            Assert.Equal(12, board.pieceIDs[59]);
        }

        [Fact]
        public void EnPassantTakesThePawnThatJustPassed()
        {
            // black's double step from 12 to 28 lands beside the white pawn on 27, which then
            // takes diagonally onto the empty square 20 and removes the pawn on 28.
            Chessboard board = game.Place(new King(60, 16), new Pawn(27, 11) { hasMoved = true }, new Pawn(12, 1), new King(7, 6));
            board.whiteToMove = false;

            Assert.True(game.Move(12, 28));
            Assert.True(game.Move(27, 20));
            Assert.Equal(0, board.pieceIDs[28]);
            Assert.Null(board.piecesOnBoard[28]);
            Assert.Equal(11, board.pieceIDs[20]);
        }

        [Fact]
        public void APawnOnTheLastRankStartsThePromotionBeforeTheTurnEndsAndStaysThereWhenTheGameEnds()
        {
            game.Place(new King(60, 16), new Pawn(12, 11) { hasMoved = true }, new King(7, 6));

            // the choice of a piece starts, but the turn stays 1 and no position is recorded until
            // a piece is clicked.
            Assert.True(game.Move(12, 4));
            Assert.True(game.Logic().drawPawnPromotion);
            Assert.Equal(4, game.Logic().currentSquareForPromotion);
            Assert.Equal(1, BlunderTime.turn);
            Assert.Equal(2, BlunderTime.gameStates.Count);

            // after 8 to 0, the black king on 7 has no move: the white king on 13 covers 6 and 14,
            // and the pawn on 22 covers 15, while nothing attacks 7.
            Chessboard board = game.Place(new King(13, 16), new Pawn(22, 11) { hasMoved = true }, new Pawn(8, 11) { hasMoved = true }, new King(7, 6));
            BlunderTime.currentScreen = BlunderTime.Screens.game;
            Assert.True(game.Move(8, 0));
            Assert.True(BlunderTime.isStalemate);
            // with the game over, a frame leaves the pawn unpromoted on 0.
            game.Update(16);
            Assert.Equal(11, board.pieceIDs[0]);
            Assert.Equal(0, board.pieceIDs[8]);
        }

        [Fact]
        public void CheckmateIsToldFromStalemate()
        {
            game.NewBoard();
            // f-pawn, e-pawn, g-pawn, then the black queen from 3 to 39 mates the white king on
            // 60.
            Assert.True(game.Move(53, 45));
            Assert.True(game.Move(12, 28));
            Assert.True(game.Move(54, 38));
            Assert.True(game.Move(3, 39));
            Assert.True(BlunderTime.isCheckmate);
            Assert.False(BlunderTime.isStalemate);
            Assert.Equal(60, game.Logic().someoneInCheck);
            int[] mate = (int[])game.Board().pieceIDs.Clone();
            game.Update(16);
            Assert.Equal(mate, game.Board().pieceIDs);

            // the queen on 10 covers 1, 8 and 9, every square next to the black king on 0, without
            // attacking 0.
            game.Place(new King(0, 6), new Queen(26, 15), new King(60, 16));
            Assert.True(game.Move(26, 10));
            Assert.True(BlunderTime.isStalemate);
            Assert.False(BlunderTime.isCheckmate);
        }
    }
}
