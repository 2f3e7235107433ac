/*
 * draws screens of the running game inside a sprite batch: the menu and options under a culture
 * that writes decimals with a comma, and a lone button whose bounds are checked after drawing.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace BlunderTimeCrossPlatform.Tests
{
    [Collection("game")]
    public class GameStateTests
    {
        private readonly BlunderTime game;

        public GameStateTests(GameFixture fixture)
        {
            game = fixture.game;
        }

        [Fact]
        public void TheMenuAndOptionsAreDrawnWhereTheCultureWritesDecimalsWithAComma()
        {
            var screens = (Dictionary<string, GameState>)typeof(BlunderTime).GetField("screensDict", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
            CultureInfo culture = CultureInfo.CurrentCulture;
            // de-DE writes 0.3 as 0,3; the test passes if drawing these screens throws nothing.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                BlunderTime._spriteBatch.Begin();
                screens["menu"].Draw(game.GraphicsDevice);
                screens["options"].Draw(game.GraphicsDevice);
                BlunderTime._spriteBatch.End();
            }
            finally
            {
                // CurrentCulture is restored even on failure, because the tests that follow run on
                // the same thread.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void AFullyCenteredButtonIsDrawnInTheMiddleOfItsBoundaries()
        {
            Button button = new Button(0, 0, 2, 1, game.Board(), "Test", Color.Red, Color.White, game.Content.Load<SpriteFont>("SmallButtonFont"), BlunderTime.Screens.menu, game.Content.Load<SoundEffect>("Button_In"));
            var buttons = new List<(Button, string, string, string, string)> { (button, "0", "vw", "0", "vh") };
            GameState state = new GameState(null, null, null, null, null, null, buttons, null);

            for (int frame = 0; frame < 2; frame++)
            {
                BlunderTime._spriteBatch.Begin();
                state.Draw(game.GraphicsDevice);
                BlunderTime._spriteBatch.End();
            }

            Viewport viewport = game.GraphicsDevice.Viewport;
            // the centre must lie within one pixel of the viewport's middle, which allows for
            // integer halving of odd sizes.
            Assert.InRange(button.bounds.Center.X, viewport.Width / 2 - 1, viewport.Width / 2 + 1);
            Assert.InRange(button.bounds.Center.Y, viewport.Height / 2 - 1, viewport.Height / 2 + 1);
        }
    }
}
