using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Game
{
    /// <summary>
    /// A shell: starts at the front edge of the fighter that fired it, mid-height, flies 8 px a
    /// frame its way, wraps across the 700-px arena and dies after 340 px, the sight band's length.
    /// </summary>
    class shot
    {
        public static Texture2D sprite;
        public SpriteEffects turnEffect;
        Rectangle rect;
        body owner;
        int distance = 0;
        bool life = true;

        public shot(body owner)
        {
            this.owner = owner;
            turnEffect = owner.turnEffect;
            Rectangle a = owner.RectangleIntersects();
            rect = new Rectangle(turnEffect == SpriteEffects.None ? a.Right : a.X - 10, a.Y + a.Height / 2 - 2, 10, 4);
        }
        public void Update(GameTime gameTime)
        {
            rect.X += turnEffect == SpriteEffects.None ? 8 : -8;
            if (rect.X >= 700) rect.X -= 700;
            if (rect.X < 0) rect.X += 700;
            distance += 8;
            if (distance >= 340) life = false;
        }
        /// <summary>
        /// A hit (hit true) also ends the shell and counts one hit for its fighter; a look (hit
        /// false) changes nothing.
        /// </summary>
        public bool RectangleIntersects(Rectangle rect, bool hit)
        {
            if (!life || !this.rect.Intersects(rect)) return false;
            if (hit)
            {
                life = false;
                owner.countShell_hit++;
            }
            return true;
        }
        public int selfKoordinat() { return rect.X; }
        public bool isLife() { return life; }
        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(sprite, rect, null, Color.White, 0, Vector2.Zero, turnEffect, 0);
        }
    }
}
