/*
 * Draws one screen from layout lists whose positions are text expressions, re-evaluated against
 * the current window size on every frame. Draw reads the viewport and derives a square unit and a
 * scale from its smaller side. It replaces the tokens vw, vh, scale and boxSize in each expression
 * and evaluates the result with DataTable.Compute. Lists are drawn in a fixed order (textures,
 * then buttons, then text), so with deferred sorting later entries land on top. Drawing goes
 * through the shared BlunderTime sprite batch, which the caller must have begun before Draw and
 * must end afterwards.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using System.Data;
using System.Globalization;

namespace BlunderTimeCrossPlatform
{
    class GameState
    {
        /// <summary>
        /// Side of one layout square in pixels, a tenth of the smaller viewport side; Draw
        /// recomputes it before any use, so the initial 1 is never read there.
        /// </summary>
        int boxSize = 1;
        /// <summary>
        /// Viewport width and height, refreshed at the start of every Draw and substituted for the
        /// vw and vh tokens.
        /// </summary>
        int vw;
        int vh;
        List<Button> buttonList;
        /// <summary>
        /// Each tuple list pairs something to draw with expression strings for its position: two
        /// strings give a top-left point, left/right bound a span to center in horizontally, and
        /// left/right/top/bottom bound a box to center in both ways.
        /// </summary>
        List<(SpriteFont sf, string message, string xCoord, string yCoord)> fontMessageWidthHeightList;
        List<(SpriteFont sf, string message, string left, string right, string y)> fontHorizontallyCenterWidthHeightList;
        List<(SpriteFont sf, string message, string left, string right, string top, string bottom)> fontFullCenterList;
        List<(Texture2D texture, string x, string y, Color color, float scale)> textureWidthHeightList;
        List<(Texture2D texture, string left, string right, string top, string bottom, Color color)> textureFullCenterWidthHeightList;
        List<(Button button, string left, string right, float scale)> horizontallyCenteredButtonList;
        List<(Button button, string left, string right, string top, string bottom)> fullyCenteredButtonList;

        /// <summary>
        /// Stores each list reference as given, so later changes the caller makes to these lists
        /// show up on the next Draw; any list may be null, and Draw skips null lists.
        /// </summary>
        public GameState(
                            List<Button> buttonList,
                            List<(SpriteFont sf, string message, string xCoord, string yCoord)> twoCoordString,
                            List<(SpriteFont sf, string message, string left, string right, string y)> threeCordString,
                            List<(Texture2D texture, string x, string y, Color color, float scale)> twoCoordTexture,
                            List<(Texture2D texture, string left, string right, string top, string bottom, Color color)> fourCoordTexture,
                            List<(Button button, string left, string right, float scale)> twoCoordButton,
                            List<(Button button, string left, string right, string top, string bottom)> fourCoordButton,
                            List<(SpriteFont sf, string message, string left, string right, string top, string bottom)> fourCoordString
                        )
        {
            this.buttonList = buttonList;
            this.fontMessageWidthHeightList = twoCoordString;
            this.fontHorizontallyCenterWidthHeightList = threeCordString;
            this.textureWidthHeightList = twoCoordTexture;
            this.textureFullCenterWidthHeightList = fourCoordTexture;
            this.horizontallyCenteredButtonList = twoCoordButton;
            this.fullyCenteredButtonList = fourCoordButton;
            this.fontFullCenterList = fourCoordString;

        }

        public void Draw(GraphicsDevice graphicsdevice)
        {
            SpriteBatch _spriteBatch = BlunderTime._spriteBatch;
            vw = graphicsdevice.Viewport.Width;
            vh = graphicsdevice.Viewport.Height;
            Vector2 position;
            SpriteFont font;
            string message;
            Texture2D texture;
            string temp;

            int x;
            int y;
            int left;
            int right;
            int top;
            int bottom;

            // A fresh DataTable is made on each call only for its Compute expression evaluator; it
            // never gets rows or columns.
            DataTable evaluator = new DataTable();


            // Example: a 1280x720 viewport gives boxSize = 720 / 10 = 72 by integer division and
            // scale = 0.85 * 72 / 100 = 0.612, so anything 100 pixels wide drawn at this scale
            // fills 85% of a box.
            boxSize = Math.Min(vw, vh) / 10;
            float scale = (0.85f * (boxSize)) / 100;

            if (textureWidthHeightList != null)
            {
                foreach (var texItem in textureWidthHeightList)
                {
                    // Tokens are swapped by plain substring replacement in the order vw, vh,
                    // scale, boxSize, so any other text containing these letters is replaced too;
                    // scale uses the invariant culture so a decimal-comma machine culture cannot
                    // put a comma into the expression. Example at 1280x720: "vw/2-boxSize" becomes
                    // "1280/2-72".
                    temp = texItem.x.Replace("vw", vw.ToString()).Replace("vh", vh.ToString()).Replace("scale", scale.ToString(CultureInfo.InvariantCulture)).Replace("boxSize", boxSize.ToString());
                    // Convert.ToInt32 rounds a fractional result to the nearest integer, halves to
                    // even, rather than truncating it.
                    x = Convert.ToInt32(evaluator.Compute(temp, null));
                    temp = texItem.y.Replace("vw", vw.ToString()).Replace("vh", vh.ToString()).Replace("scale", scale.ToString(CultureInfo.InvariantCulture)).Replace("boxSize", boxSize.ToString());
                    y = Convert.ToInt32(evaluator.Compute(temp, null));

                    texture = texItem.texture;
                    position = new Vector2(x, y);
                    var color = texItem.color;
                    // Drawn from the texture's top-left corner (origin 0,0) at the shared scale
                    // times the entry's own scale, so an entry scale of 1 keeps the shared size.
                    _spriteBatch.Draw(texture, position, null, color, 0, new Vector2(0, 0), scale * texItem.scale, SpriteEffects.None, 0);
                }
            }

            if (textureFullCenterWidthHeightList != null)
            {
                foreach (var texItem in textureFullCenterWidthHeightList)
                {
                    texture = texItem.texture;
                    temp = texItem.left.Replace("vw", vw.ToString()).Replace("vh", vh.ToString()).Replace("scale", scale.ToString(CultureInfo.InvariantCulture)).Replace("boxSize", boxSize.ToString());
                    left = Convert.ToInt32(evaluator.Compute(temp, null));
                    temp = texItem.right.Replace("vw", vw.ToString()).Replace("vh", vh.ToString()).Replace("scale", scale.ToString(CultureInfo.InvariantCulture)).Replace("boxSize", boxSize.ToString());
                    right = Convert.ToInt32(evaluator.Compute(temp, null));
                    temp = texItem.top.Replace("vw", vw.ToString()).Replace("vh", vh.ToString()).Replace("scale", scale.ToString(CultureInfo.InvariantCulture)).Replace("boxSize", boxSize.ToString());
                    top = Convert.ToInt32(evaluator.Compute(temp, null));
                    temp = texItem.bottom.Replace("vw", vw.ToString()).Replace("vh", vh.ToString()).Replace("scale", scale.ToString(CultureInfo.InvariantCulture)).Replace("boxSize", boxSize.ToString());
                    bottom = Convert.ToInt32(evaluator.Compute(temp, null));


                    // GameLogicHelper.FullCenterTexture turns the evaluated box, the texture and
                    // the scale into a draw position; unlike point-placed textures, these entries
                    // have no per-entry scale factor.
                    position = GameLogicHelper.FullCenterTexture(left, right, top, bottom, texture, scale);
                    var color = texItem.color;
                    _spriteBatch.Draw(texture, position, null, color, 0, new Vector2(0, 0), scale, SpriteEffects.None, 0);
                }
            }

            if (buttonList != null)
            {
                foreach (var button in buttonList)
                {
                    // Plain buttons get no bounds from this class; only the shared scale and box
                    // size are passed in.
                    button.DrawButton(_spriteBatch, scale, boxSize);
                }
            }

            if (horizontallyCenteredButtonList != null)
            {
                foreach (var buttonPositionScale in horizontallyCenteredButtonList)
                {
                    var button = buttonPositionScale.button;
                    temp = buttonPositionScale.left.Replace("vw", vw.ToString()).Replace("vh", vh.ToString()).Replace("scale", scale.ToString(CultureInfo.InvariantCulture)).Replace("boxSize", boxSize.ToString());
                    left = Convert.ToInt32(evaluator.Compute(temp, null));
                    temp = buttonPositionScale.right.Replace("vw", vw.ToString()).Replace("vh", vh.ToString()).Replace("scale", scale.ToString(CultureInfo.InvariantCulture)).Replace("boxSize", boxSize.ToString());
                    right = Convert.ToInt32(evaluator.Compute(temp, null));
                    // CenterHorizontally gets freshly evaluated bounds on every frame before
                    // DrawButton, so it sees the current window size; the button is then drawn at
                    // the shared scale times the entry's own factor.
                    button.CenterHorizontally(left, right, boxSize);
                    button.DrawButton(_spriteBatch, scale * buttonPositionScale.scale, boxSize);
                }
            }

            if (fullyCenteredButtonList != null)
            {
                foreach (var buttonPositionScale in fullyCenteredButtonList)
                {
                    var button = buttonPositionScale.button;
                    temp = buttonPositionScale.left.Replace("vw", vw.ToString()).Replace("vh", vh.ToString()).Replace("scale", scale.ToString(CultureInfo.InvariantCulture)).Replace("boxSize", boxSize.ToString());
                    left = Convert.ToInt32(evaluator.Compute(temp, null));
                    temp = buttonPositionScale.right.Replace("vw", vw.ToString()).Replace("vh", vh.ToString()).Replace("scale", scale.ToString(CultureInfo.InvariantCulture)).Replace("boxSize", boxSize.ToString());
                    right = Convert.ToInt32(evaluator.Compute(temp, null));
                    temp = buttonPositionScale.top.Replace("vw", vw.ToString()).Replace("vh", vh.ToString()).Replace("scale", scale.ToString(CultureInfo.InvariantCulture)).Replace("boxSize", boxSize.ToString());
                    top = Convert.ToInt32(evaluator.Compute(temp, null));
                    temp = buttonPositionScale.bottom.Replace("vw", vw.ToString()).Replace("vh", vh.ToString()).Replace("scale", scale.ToString(CultureInfo.InvariantCulture)).Replace("boxSize", boxSize.ToString());
                    bottom = Convert.ToInt32(evaluator.Compute(temp, null));
                    // Both centering calls run before DrawButton with the current bounds; these
                    // entries carry no scale factor of their own.
                    button.CenterHorizontally(left, right, boxSize);
                    button.CenterVertically(top, bottom, boxSize);
                    button.DrawButton(_spriteBatch, scale, boxSize);
                }
            }

            if (fontMessageWidthHeightList != null)
            {
                foreach (var mWH in fontMessageWidthHeightList)
                {
                    font = mWH.sf;
                    message = mWH.message;
                    // Text placed at a top-left point, drawn in white at the shared scale.
                    temp = mWH.xCoord.Replace("vw", vw.ToString()).Replace("vh", vh.ToString()).Replace("scale", scale.ToString(CultureInfo.InvariantCulture)).Replace("boxSize", boxSize.ToString());
                    int xxx = Convert.ToInt32(evaluator.Compute(temp, null));
                    temp = mWH.yCoord.Replace("vw", vw.ToString()).Replace("vh", vh.ToString()).Replace("scale", scale.ToString(CultureInfo.InvariantCulture)).Replace("boxSize", boxSize.ToString());
                    int yyy = Convert.ToInt32(evaluator.Compute(temp, null));
                    position = new Vector2(xxx, yyy);
                    _spriteBatch.DrawString(font, message, position, Color.White, 0, new Vector2(0, 0), scale, SpriteEffects.None, 0);

                }
            }

            if (fontHorizontallyCenterWidthHeightList != null)
            {
                foreach (var mWH in fontHorizontallyCenterWidthHeightList)
                {
                    font = mWH.sf;
                    message = mWH.message;
                    // Here xxx and yyy hold the evaluated left and right bounds, not a point;
                    // GameLogicHelper.CenterHorizontally turns them into the x coordinate.
                    temp = mWH.left.Replace("vw", vw.ToString()).Replace("vh", vh.ToString()).Replace("scale", scale.ToString(CultureInfo.InvariantCulture)).Replace("boxSize", boxSize.ToString());
                    int xxx = Convert.ToInt32(evaluator.Compute(temp, null));
                    temp = mWH.right.Replace("vw", vw.ToString()).Replace("vh", vh.ToString()).Replace("scale", scale.ToString(CultureInfo.InvariantCulture)).Replace("boxSize", boxSize.ToString());
                    int yyy = Convert.ToInt32(evaluator.Compute(temp, null));
                    temp = mWH.y.Replace("vw", vw.ToString()).Replace("vh", vh.ToString()).Replace("scale", scale.ToString(CultureInfo.InvariantCulture)).Replace("boxSize", boxSize.ToString());
                    position = new Vector2(GameLogicHelper.CenterHorizontally(xxx, yyy, message, font, scale), (float)Convert.ToDouble(evaluator.Compute(temp, null)));
                    _spriteBatch.DrawString(font, message, position, Color.White, 0, new Vector2(0, 0), scale, SpriteEffects.None, 0);

                }
            }

            if (fontFullCenterList != null)
            {
                foreach (var item in fontFullCenterList)
                {
                    font = item.sf;
                    // Only the message may hold the sfxVolume and gameVolume tokens, which are
                    // replaced by the current BlunderTime values.
                    temp = item.message.Replace("sfxVolume", BlunderTime.sfxVolume.ToString(CultureInfo.InvariantCulture)).Replace("gameVolume", BlunderTime.gameVolume.ToString(CultureInfo.InvariantCulture));
                    // A changed string means a token was present, so the message is evaluated and
                    // shown as a whole number; e.g. with sfxVolume at 0.5, "sfxVolume*100" becomes
                    // "0.5*100" and shows "50". An unchanged message is drawn literally.
                    if (item.message != temp)
                    {
                        message = Convert.ToInt32(evaluator.Compute(temp, null)).ToString();
                    }
                    else
                    {
                        message = item.message;
                    }
                    temp = item.left.Replace("vw", vw.ToString()).Replace("vh", vh.ToString()).Replace("scale", scale.ToString(CultureInfo.InvariantCulture)).Replace("boxSize", boxSize.ToString());
                    left = Convert.ToInt32(evaluator.Compute(temp, null));
                    temp = item.right.Replace("vw", vw.ToString()).Replace("vh", vh.ToString()).Replace("scale", scale.ToString(CultureInfo.InvariantCulture)).Replace("boxSize", boxSize.ToString());
                    right = Convert.ToInt32(evaluator.Compute(temp, null));
                    temp = item.bottom.Replace("vw", vw.ToString()).Replace("vh", vh.ToString()).Replace("scale", scale.ToString(CultureInfo.InvariantCulture)).Replace("boxSize", boxSize.ToString());
                    bottom = (int)Convert.ToDouble(evaluator.Compute(temp, null));
                    temp = item.top.Replace("vw", vw.ToString()).Replace("vh", vh.ToString()).Replace("scale", scale.ToString(CultureInfo.InvariantCulture)).Replace("boxSize", boxSize.ToString());
                    top = (int)Convert.ToDouble(evaluator.Compute(temp, null));
                    position = GameLogicHelper.FullCenter(left, right, top, bottom, message, font, scale);
                    _spriteBatch.DrawString(font, message, position, Color.White, 0, new Vector2(0, 0), scale, SpriteEffects.None, 0);

                }
            }
        }
    }
}
