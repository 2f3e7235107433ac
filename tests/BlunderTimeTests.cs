/*
 * checks the game class through the single game the fixture starts: the sound volumes it reads
 * back from the options file the fixture writes, and how the computer plays. Moves go through the
 * Move helper and frames through Update, and each test switches againstAI off again before it
 * asserts, because that flag is static and other tests share it.
 */
using System.Linq;
using Xunit;

namespace BlunderTimeCrossPlatform.Tests
{
    [Collection("game")]
    public class BlunderTimeTests
    {
        private readonly BlunderTime game;

        public BlunderTimeTests(GameFixture fixture)
        {
            game = fixture.game;
        }

        [Fact]
        public void TheSavedVolumesAreReadBackAtTheStartWithinTheirLimits()
        {
            // the fixture saves SFX 0.3 and Music 7, yet 2 is expected for the music, so the value
            // read back is held within a limit.
            Assert.Equal(0.3f, BlunderTime.sfxVolume);
            Assert.Equal(2f, BlunderTime.gameVolume);
        }

        [Fact]
        public void TheComputerAnswersWhitesMoveWithABlackMove()
        {
            game.NewBoard();
            BlunderTime.currentScreen = BlunderTime.Screens.game;
            BlunderTime.againstAI = true;
            // white's pawn goes from 52 to 36; MovePiece then makes it turn 2, the computer's
            // turn, which the loop below waits on.
            Assert.True(game.Move(52, 36));
            int[] beforeAnswer = (int[])game.Board().pieceIDs.Clone();

            // up to 1000 frames of 16 ms, stopping as soon as the turn leaves 2; the cap keeps the
            // test finite if no answer comes.
            for (int frame = 0; frame < 1000 && BlunderTime.turn == 2; frame++)
            {
                game.Update(16);
            }
            BlunderTime.againstAI = false;

            Assert.Equal(3, BlunderTime.turn);
            Assert.True(game.Board().whiteToMove);
            // a plain move changes exactly two squares: the emptied one reads 0 and the reached
            // one a black ID, and both pass the check for IDs below 10.
            int[] changed = Enumerable.Range(0, 64).Where(square => game.Board().pieceIDs[square] != beforeAnswer[square]).ToArray();
            Assert.Equal(2, changed.Length);
            Assert.All(changed, square => Assert.True(game.Board().pieceIDs[square] < 10));
        }

        [Fact]
        public void TheComputerWaitsWhileItsPawnsPromotionIsChosen()
        {
            // the black pawn on 48 is one step from square 56, the last rank for black in
            // PawnPromotion.
            Chessboard board = game.Place(new King(60, 16), new Pawn(48, 1) { hasMoved = true }, new King(7, 6));
            BlunderTime.currentScreen = BlunderTime.Screens.game;
            BlunderTime.againstAI = true;
            BlunderTime.turn = 2;
            board.whiteToMove = false;
            // reaching 56 starts the promotion choice instead of ending the turn.
            Assert.True(game.Move(48, 56));
            int[] waiting = (int[])board.pieceIDs.Clone();

            // 200 frames with no click on a piece: the board and the turn must stay as they were.
            for (int frame = 0; frame < 200; frame++)
            {
                game.Update(16);
            }
            BlunderTime.againstAI = false;

            Assert.Equal(waiting, board.pieceIDs);
            Assert.Equal(2, BlunderTime.turn);
        }
    }
}
