/*
 * Draws aiming marks while vizible is set: image over every rectangle in floor, and image2 at
 * xBody and xShot, all tinted with color. Every field is public and filled in from outside before
 * drawing.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Game
{
    class sight
    {
        public Texture2D image,image2;
        public Color color;

        public List<Rectangle> floor = new List<Rectangle>();
        public Rectangle xBody, xShot;

        public bool vizible = false;

        public void Draw(SpriteBatch spriteBatch)
        {
            if (vizible)
            {
            foreach(Rectangle x in floor)
                spriteBatch.Draw(image,x,color);
            spriteBatch.Draw(image2, xBody, color);
            spriteBatch.Draw(image2, xShot, color);
            }
        }
    }
}
