using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Game
{
    /// <summary>
    /// A block of text written at rect's top left; '\n' breaks lines. The font is 14 px, so a
    /// size of 28 draws it twice as large.
    /// </summary>
    class ABC
    {
        public Rectangle rect;
        SpriteFont font;
        string text = "";
        float scale = 1;
        Color color = Color.Black;

        public ABC(ContentManager content, Rectangle rect)
        {
            this.rect = rect;
            font = content.Load<SpriteFont>("content/abc");
        }
        public void setText(string text) { this.text = text; }
        public void setSize(int size) { scale = size / 14f; }
        public void setColor(Color color) { this.color = color; }
        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.DrawString(font, text, new Vector2(rect.X, rect.Y), color, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
        }
    }
}
