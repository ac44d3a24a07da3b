using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Game
{
    /// <summary>
    /// One 70x10 arena block; its top is the floor strip that lvlKonstruktor makes.
    /// </summary>
    class blok
    {
        Texture2D sprite;
        Rectangle rect;

        public blok(Texture2D sprite, int x, int y)
        {
            this.sprite = sprite;
            rect = new Rectangle(x, y, 70, 10);
        }
        public void Draw(SpriteBatch spriteBatch) { spriteBatch.Draw(sprite, rect, Color.White); }
    }
}
