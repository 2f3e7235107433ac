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
        int boxSize = 1;
        int vw;
        int vh;
        List<Button> buttonList;
        List<(SpriteFont sf, string message, string xCoord, string yCoord)> fontMessageWidthHeightList;
        List<(SpriteFont sf, string message, string xCoord, string yCoord, string maxBoundaryWidth)> fontHorizontallyCenterWidthHeightList;
        List<(SpriteFont sf, string message, string xCoord, string yCoord, string maxBoundaryWidth, string maxBoundaryHeight)> fontFullCenterList;
        List<(Texture2D texture, string x, string y, Color color, float scale)> textureWidthHeightList;
        List<(Texture2D texture, string x, string y, string maxWidth, string maxHeight, Color color)> textureFullCenterWidthHeightList;
        List<(Button button, string xCoord, string yCoord, float scale)> horizontallyCenteredButtonList;
        List<(Button button, string xCoord, string yCoord, string maxBoundaryWidth, string maxBoundaryHeight)> fullyCenteredButtonList;

        public GameState(
                            List<Button> buttonList,
                            List<(SpriteFont sf, string message, string xCoord, string yCoord)> twoCoordString,
                            List<(SpriteFont sf, string message, string xCoord, string yCoord, string maxBoundaryWidth)> threeCordString,
                            List<(Texture2D texture, string x, string y, Color color, float scale)> twoCoordTexture,
                            List<(Texture2D texture, string x, string y, string maxWidth, string maxHeight, Color color)> fourCoordTexture,
                            List<(Button button, string xCoord, string yCoord, float scale)> twoCoordButton,
                            List<(Button button, string xCoord, string yCoord, string maxBoundaryWidth, string maxBoundaryHeight)> fourCoordButton,
                            List<(SpriteFont sf, string message, string xCoord, string yCoord, string maxBoundaryWidth, string maxBoundaryHeight)> fourCoordString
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
            int maxWidth;
            int maxHeight;

            DataTable evaluator = new DataTable();


            boxSize = Math.Min(vw, vh) / 10;
            float scale = (0.85f * (boxSize)) / 100;

            if (textureWidthHeightList != null)
            {
                foreach (var texItem in textureWidthHeightList)
                {
                    temp = texItem.x.Replace("vw", vw.ToString()).Replace("vh", vh.ToString()).Replace("scale", scale.ToString(CultureInfo.InvariantCulture)).Replace("boxSize", boxSize.ToString());
                    x = Convert.ToInt32(evaluator.Compute(temp, null));
                    temp = texItem.y.Replace("vw", vw.ToString()).Replace("vh", vh.ToString()).Replace("scale", scale.ToString(CultureInfo.InvariantCulture)).Replace("boxSize", boxSize.ToString());
                    y = Convert.ToInt32(evaluator.Compute(temp, null));

                    texture = texItem.texture;
                    position = new Vector2(x, y);
                    var color = texItem.color;
                    _spriteBatch.Draw(texture, position, null, color, 0, new Vector2(0, 0), scale * texItem.scale, SpriteEffects.None, 0);
                }
            }

            if (textureFullCenterWidthHeightList != null)
            {
                foreach (var texItem in textureFullCenterWidthHeightList)
                {
                    texture = texItem.texture;
                    temp = texItem.x.Replace("vw", vw.ToString()).Replace("vh", vh.ToString()).Replace("scale", scale.ToString(CultureInfo.InvariantCulture)).Replace("boxSize", boxSize.ToString());
                    x = Convert.ToInt32(evaluator.Compute(temp, null));
                    temp = texItem.y.Replace("vw", vw.ToString()).Replace("vh", vh.ToString()).Replace("scale", scale.ToString(CultureInfo.InvariantCulture)).Replace("boxSize", boxSize.ToString());
                    y = Convert.ToInt32(evaluator.Compute(temp, null));
                    temp = texItem.maxWidth.Replace("vw", vw.ToString()).Replace("vh", vh.ToString()).Replace("scale", scale.ToString(CultureInfo.InvariantCulture)).Replace("boxSize", boxSize.ToString());
                    maxWidth = Convert.ToInt32(evaluator.Compute(temp, null));
                    temp = texItem.maxHeight.Replace("vw", vw.ToString()).Replace("vh", vh.ToString()).Replace("scale", scale.ToString(CultureInfo.InvariantCulture)).Replace("boxSize", boxSize.ToString());
                    maxHeight = Convert.ToInt32(evaluator.Compute(temp, null));


                    position = GameLogicHelper.FullCenterTexture(x, y, maxWidth, maxHeight, texture, scale);
                    var color = texItem.color;
                    _spriteBatch.Draw(texture, position, null, color, 0, new Vector2(0, 0), scale, SpriteEffects.None, 0);
                }
            }

            if (buttonList != null)
            {
                foreach (var button in buttonList)
                {
                    button.DrawButton(_spriteBatch, scale, boxSize);
                }
            }

            if (horizontallyCenteredButtonList != null)
            {
                foreach (var buttonPositionScale in horizontallyCenteredButtonList)
                {
                    var button = buttonPositionScale.button;
                    temp = buttonPositionScale.xCoord.Replace("vw", vw.ToString()).Replace("vh", vh.ToString()).Replace("scale", scale.ToString(CultureInfo.InvariantCulture)).Replace("boxSize", boxSize.ToString());
                    int maxBoundaryWidth = Convert.ToInt32(evaluator.Compute(temp, null));
                    temp = buttonPositionScale.yCoord.Replace("vw", vw.ToString()).Replace("vh", vh.ToString()).Replace("scale", scale.ToString(CultureInfo.InvariantCulture)).Replace("boxSize", boxSize.ToString());
                    int yyy = Convert.ToInt32(evaluator.Compute(temp, null));
                    button.CenterHorizontally(maxBoundaryWidth, yyy, boxSize);
                    button.DrawButton(_spriteBatch, scale * buttonPositionScale.scale, boxSize);
                }
            }

            if (fullyCenteredButtonList != null)
            {
                foreach (var buttonPositionScale in fullyCenteredButtonList)
                {
                    var button = buttonPositionScale.button;
                    temp = buttonPositionScale.xCoord.Replace("vw", vw.ToString()).Replace("vh", vh.ToString()).Replace("scale", scale.ToString(CultureInfo.InvariantCulture)).Replace("boxSize", boxSize.ToString());
                    x = Convert.ToInt32(evaluator.Compute(temp, null));
                    temp = buttonPositionScale.yCoord.Replace("vw", vw.ToString()).Replace("vh", vh.ToString()).Replace("scale", scale.ToString(CultureInfo.InvariantCulture)).Replace("boxSize", boxSize.ToString());
                    y = Convert.ToInt32(evaluator.Compute(temp, null));
                    temp = buttonPositionScale.maxBoundaryWidth.Replace("vw", vw.ToString()).Replace("vh", vh.ToString()).Replace("scale", scale.ToString(CultureInfo.InvariantCulture)).Replace("boxSize", boxSize.ToString());
                    maxWidth = Convert.ToInt32(evaluator.Compute(temp, null));
                    temp = buttonPositionScale.maxBoundaryHeight.Replace("vw", vw.ToString()).Replace("vh", vh.ToString()).Replace("scale", scale.ToString(CultureInfo.InvariantCulture)).Replace("boxSize", boxSize.ToString());
                    maxHeight = Convert.ToInt32(evaluator.Compute(temp, null));
                    button.CenterHorizontally(x, y, boxSize);
                    button.CenterVertically(maxWidth, maxHeight, boxSize);
                    button.DrawButton(_spriteBatch, scale, boxSize);
                }
            }

            if (fontMessageWidthHeightList != null)
            {
                foreach (var mWH in fontMessageWidthHeightList)
                {
                    font = mWH.sf;
                    message = mWH.message;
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
                    temp = mWH.xCoord.Replace("vw", vw.ToString()).Replace("vh", vh.ToString()).Replace("scale", scale.ToString(CultureInfo.InvariantCulture)).Replace("boxSize", boxSize.ToString());
                    int xxx = Convert.ToInt32(evaluator.Compute(temp, null));
                    temp = mWH.yCoord.Replace("vw", vw.ToString()).Replace("vh", vh.ToString()).Replace("scale", scale.ToString(CultureInfo.InvariantCulture)).Replace("boxSize", boxSize.ToString());
                    int yyy = Convert.ToInt32(evaluator.Compute(temp, null));
                    temp = mWH.maxBoundaryWidth.Replace("vw", vw.ToString()).Replace("vh", vh.ToString()).Replace("scale", scale.ToString(CultureInfo.InvariantCulture)).Replace("boxSize", boxSize.ToString());
                    float maxBoundaryWidth = (float)Convert.ToDouble(evaluator.Compute(temp, null));
                    position = new Vector2(GameLogicHelper.CenterHorizontally(xxx, yyy, message, font, scale), maxBoundaryWidth);
                    _spriteBatch.DrawString(font, message, position, Color.White, 0, new Vector2(0, 0), scale, SpriteEffects.None, 0);

                }
            }

            if (fontFullCenterList != null)
            {
                foreach (var item in fontFullCenterList)
                {
                    font = item.sf;
                    temp = item.message.Replace("sfxVolume", BlunderTime.sfxVolume.ToString(CultureInfo.InvariantCulture)).Replace("gameVolume", BlunderTime.gameVolume.ToString(CultureInfo.InvariantCulture));
                    if (item.message != temp)
                    {
                        message = Convert.ToInt32(evaluator.Compute(temp, null)).ToString();
                    }
                    else
                    {
                        message = item.message;
                    }
                    temp = item.xCoord.Replace("vw", vw.ToString()).Replace("vh", vh.ToString()).Replace("scale", scale.ToString(CultureInfo.InvariantCulture)).Replace("boxSize", boxSize.ToString());
                    x = Convert.ToInt32(evaluator.Compute(temp, null));
                    temp = item.yCoord.Replace("vw", vw.ToString()).Replace("vh", vh.ToString()).Replace("scale", scale.ToString(CultureInfo.InvariantCulture)).Replace("boxSize", boxSize.ToString());
                    y = Convert.ToInt32(evaluator.Compute(temp, null));
                    temp = item.maxBoundaryHeight.Replace("vw", vw.ToString()).Replace("vh", vh.ToString()).Replace("scale", scale.ToString(CultureInfo.InvariantCulture)).Replace("boxSize", boxSize.ToString());
                    maxHeight = (int)Convert.ToDouble(evaluator.Compute(temp, null));
                    temp = item.maxBoundaryWidth.Replace("vw", vw.ToString()).Replace("vh", vh.ToString()).Replace("scale", scale.ToString(CultureInfo.InvariantCulture)).Replace("boxSize", boxSize.ToString());
                    maxWidth = (int)Convert.ToDouble(evaluator.Compute(temp, null));
                    position = GameLogicHelper.FullCenter(x, y, maxWidth, maxHeight, message, font, scale);
                    _spriteBatch.DrawString(font, message, position, Color.White, 0, new Vector2(0, 0), scale, SpriteEffects.None, 0);

                }
            }
        }
    }
}
