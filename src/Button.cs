/*
 * Draws a clickable, colored box with centered text and handles clicks on it in the same per-frame
 * call. Position and size are stored in board-box units and multiplied by boxSize on every draw,
 * so bounds reflects the layout only after DrawButton has run. A click either switches screens
 * through BlunderTime's shared static state or, for stateButton actions, changes an option and
 * rewrites the sound settings file. The centering methods read the last computed bounds, so a
 * DrawButton call must come first for them to use the real size.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using System.IO;

namespace BlunderTimeCrossPlatform
{
    class Button
    {
        Chessboard chessboard;
        string text;
        /// <summary>
        /// Target screen for a click; the value stateButton routes the click to ButtonClicked
        /// instead of changing screens.
        /// </summary>
        BlunderTime.Screens action;
        BlunderTime.OptionButtons option;
        Color buttonColor;
        Color textColor;
        SpriteFont font;

        public float X;
        float Y;
        float Width;
        float Height;
        SoundEffect sound;
        /// <summary>
        /// Pixel rectangle for hit-testing and drawing, rebuilt on every DrawButton; this
        /// placeholder holds until the first draw.
        /// </summary>
        public Rectangle bounds = new Rectangle(1,1,1,1);

        // Constructor for screen transitions
        public Button(float X, float Y, float Width, float Height, Chessboard chessboard, string text, Color buttonColor, Color textColor, SpriteFont font, BlunderTime.Screens action, SoundEffect sound)
        {
            this.chessboard = chessboard;
            this.text = text;
            this.buttonColor = buttonColor;
            this.textColor = textColor;
            this.font = font;
            this.X = X; 
            this.Y = Y; 
            this.Width = Width; 
            this.Height = Height; 
            this.action = action;
            this.sound = sound;
        }

        // Constructor for options
        public Button(float X, float Y, float Width, float Height, Chessboard chessboard, string text, Color buttonColor, Color textColor, SpriteFont font, BlunderTime.OptionButtons option, SoundEffect sound)
        {
            this.chessboard = chessboard;
            this.text = text;
            this.buttonColor = buttonColor;
            this.textColor = textColor;
            this.font = font;
            this.X = X;
            this.Y = Y;
            this.Width = Width;
            this.Height = Height;
            this.option = option;
            this.sound = sound;
        }

        // Method to draw a button onto the spritebatch
        public void DrawButton(SpriteBatch _spriteBatch, float fontScale, int boxSize)
        {
            MouseState mouseState = Mouse.GetState();
            // Converts box units to pixels with truncating casts, e.g. X=2, Width=3, boxSize=50
            // gives x=100 and width 150.
            bounds = new Rectangle((int)(this.X * boxSize), (int)(this.Y * boxSize), (int)(this.Width * boxSize), (int)(this.Height * boxSize));
            Vector2 stringCenter = GameLogicHelper.FullCenter(bounds.X, bounds.X + bounds.Width, bounds.Y, bounds.Y + bounds.Height, text, font, fontScale);
            Color localButtonColor = buttonColor;

            Texture2D box = chessboard.CreateBox(bounds.Width, bounds.Height);

            if (bounds.Contains(mouseState.Position))
            {
                // Every screen-change button gets the hover color, but among option buttons only
                // toggleAi and openMenu do.
                if (action != BlunderTime.Screens.stateButton || option == BlunderTime.OptionButtons.toggleAi || option == BlunderTime.OptionButtons.openMenu)
                {
                    localButtonColor.R = 155;
                    localButtonColor.G = 5;
                    localButtonColor.B = 51;
                }
                if (BlunderTime.leftMousePressed)
                {
                    // Clears the shared flag so one press is handled once and cannot also trigger
                    // a later button.
                    BlunderTime.leftMousePressed = false;
                    SoundEffectInstance instance = sound.CreateInstance();
                    // Click volume follows the effects setting, e.g. sfxVolume 0.5 plays at 0.05.
                    instance.Volume = .1f * BlunderTime.sfxVolume;
                    instance.Play();
                    if (action == BlunderTime.Screens.stateButton)
                    {
                        ButtonClicked(this.option);
                    }
                    else if (text == "Resume" && action != BlunderTime.Screens.game)
                    {
                        // A Resume button returns to whichever screen was recorded before, unless
                        // its action is the game screen.
                        BlunderTime.currentScreen = BlunderTime.lastScreen;
                    }
                    else
                    {
                        // Remembering the screen being left is what lets a Resume button return to
                        // it.
                        BlunderTime.lastScreen = BlunderTime.currentScreen;
                        BlunderTime.currentScreen = action;
                        if (action == BlunderTime.Screens.game && text == "Play")
                        {
                            // Only the Play button into the game asks for a fresh board; other
                            // routes to the game keep the current one.
                            BlunderTime.needsNewBoard = true;
                        }
                    }
                }
            }

            _spriteBatch.Draw(box, bounds, localButtonColor);
            _spriteBatch.DrawString(font, text, stringCenter, textColor, 0, new Vector2(0, 0), fontScale, SpriteEffects.None, 0);
        }

        // Method that is called when an option button is clicked.
        private void ButtonClicked(BlunderTime.OptionButtons option)
        {
            switch (option)
            {
                case BlunderTime.OptionButtons.sfxPlus:
                    // Steps of 0.1 capped at 1.0; rounding to one decimal stops float error piling
                    // up, e.g. 0.9 becomes 1.0 and 1.0 stays.
                    BlunderTime.sfxVolume = BlunderTime.sfxVolume <= 0.9f ? (float)Math.Round(BlunderTime.sfxVolume + .1f, 1) : BlunderTime.sfxVolume;
                    break;
                case BlunderTime.OptionButtons.sfxMinus:
                    // Floor of 0.0, e.g. 0.1 becomes 0.0 and 0.0 stays.
                    BlunderTime.sfxVolume = BlunderTime.sfxVolume >= .1f ? (float)Math.Round(BlunderTime.sfxVolume - .1f, 1) : BlunderTime.sfxVolume;
                    break;
                case BlunderTime.OptionButtons.soundPlus:
                    // Music steps by 0.2 within 0 to 2, e.g. 1.8 becomes 2.0, so the background
                    // volume tops out at 0.4.
                    BlunderTime.gameVolume = BlunderTime.gameVolume <= 1.8f ? (float)Math.Round(BlunderTime.gameVolume + .2f, 1) : BlunderTime.gameVolume;
                    BlunderTime.backgroundSound.Volume = 0.2f * BlunderTime.gameVolume;
                    break;
                case BlunderTime.OptionButtons.soundMinus:
                    BlunderTime.gameVolume = BlunderTime.gameVolume >= 0.2f ? (float)Math.Round(BlunderTime.gameVolume - .2f, 1) : BlunderTime.gameVolume;
                    BlunderTime.backgroundSound.Volume = 0.2f * BlunderTime.gameVolume;
                    break;
                case BlunderTime.OptionButtons.toggleAi:
                    BlunderTime.againstAI = !BlunderTime.againstAI;
                    // The label is swapped so the button shows the newly selected mode.
                    this.text = BlunderTime.againstAI ? " AI " : "Coop";
                    break;
                case BlunderTime.OptionButtons.openMenu:
                    BlunderTime.goingIntoMenu = true;
                    break;
            }
            // Each option click, including toggleAi and openMenu, overwrites SoundOptions.txt in
            // the working directory with both volumes.
            using (StreamWriter outputFile = new StreamWriter("SoundOptions.txt"))
            {
                outputFile.WriteLine("SFX: " + BlunderTime.sfxVolume.ToString());
                outputFile.Write("Music: " + BlunderTime.gameVolume.ToString());
            }
        }

        // Method to center button
        public void CenterHorizontally(int left, int right, int boxSize)
        {
            // Centers on the midpoint of left and right using the last drawn width, then converts
            // back to box units, e.g. left 0, right 400, width 100, boxSize 50 gives X = 3.
            this.X = (right - (right - left) / 2f - this.bounds.Width / 2f) / boxSize;
        }

        // Method to center button vertically
        public void CenterVertically(int top, int bottom, int boxSize)
        {
            // Same as horizontal centering, using the last drawn height and the span from top to
            // bottom.
            this.Y = (bottom - (bottom - top) / 2f - this.bounds.Height / 2f) / boxSize;
        }
    }
}
