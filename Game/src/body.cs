using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Game
{
    /// <summary>
    /// A 40x80 fighter. The slot comes from the colour (white 0, red 1, blue 2, green 3) and sets
    /// the start, x 60 + 175 x slot, the facing (even slots right) and the sheet row. The base
    /// fighter is the trainer's, played from the keyboard.
    /// </summary>
    class body
    {
        public delegate void delegatEndRound(int countShot, int countShell_hit, int countWounds);
        public delegate void delegatAddShot(shot obdgect);
        public delegate void delegatRequestDistance(body obdgect);

        public delegatEndRound endRoundDelegat = null;
        public delegatAddShot addShot = null;
        public delegatRequestDistance requestDistance = null;
        public ABC rezultRoundABC;
        public Color color;
        public SpriteEffects turnEffect;

        Texture2D sprite;
        Rectangle rectSprite;
        protected Rectangle rect;
        List<Rectangle> floor = new List<Rectangle>();
        int slot = 0, damagTime = 0, countShot = 0;
        internal int countShell_hit = 0;
        protected int countWounds = 0, closestRival = 0, nearestShell = 0;
        float y = 0, speedY = 0;
        protected bool isFloor = false;
        bool isRezult = false, spaceDown = false;

        public body(Texture2D sprite, Color color)
        {
            this.sprite = sprite;
            this.color = color;
            if (color == Color.Red) slot = 1;
            if (color == Color.Blue) slot = 2;
            if (color == Color.Green) slot = 3;
            rect = new Rectangle(60 + 175 * slot, 0, 40, 80);
            rectSprite = new Rectangle(0, 125 * slot, 85, 111);
            turnEffect = slot % 2 == 0 ? SpriteEffects.None : SpriteEffects.FlipHorizontally;
        }
        public void setFloor(List<Rectangle> floor) { this.floor = floor; }
        public void setClosestRival(int x) { closestRival = x; }
        public void setNearestShell(int x) { nearestShell = x; }

        /// <summary>
        /// Left and Right face that way and run, Up jumps, and Space fires once a press.
        /// </summary>
        protected virtual string command()
        {
            KeyboardState state = Keyboard.GetState();
            bool fire = state.IsKeyDown(Keys.Space) && !spaceDown;
            spaceDown = state.IsKeyDown(Keys.Space);
            if (fire) return "fire";
            if (state.IsKeyDown(Keys.Up)) return "jump";
            if (state.IsKeyDown(Keys.Left)) { turnEffect = SpriteEffects.FlipHorizontally; return "run"; }
            if (state.IsKeyDown(Keys.Right)) { turnEffect = SpriteEffects.None; return "run"; }
            return "";
        }

        /// <summary>
        /// One command a frame, then gravity. It lands only while falling onto a strip's top, so
        /// it jumps up through the floor above; it wraps across x 0-700 and comes back at the top
        /// once it falls below 500.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (damagTime > 0) damagTime -= gameTime.ElapsedGameTime.Milliseconds;
            if (requestDistance != null) requestDistance(this);
            switch (command())
            {
                case "run":
                    rect.X += turnEffect == SpriteEffects.None ? 3 : -3;
                    break;
                case "jump":
                    if (isFloor) speedY = -11;
                    break;
                case "fire":
                    if (addShot != null) addShot(new shot(this));
                    countShot++;
                    break;
            }
            speedY += 0.5f;
            y += speedY;
            isFloor = false;
            if (speedY > 0)
                foreach (Rectangle i in floor)
                    if (rect.Right > i.X && rect.X < i.Right && rect.Bottom <= i.Y && y + rect.Height >= i.Y)
                    {
                        y = i.Y - rect.Height;
                        speedY = 0;
                        isFloor = true;
                        break;
                    }
            if (rect.X < 0) rect.X += 700;
            if (rect.X >= 700) rect.X -= 700;
            if (y > 500) y = -rect.Height;
            rect.Y = (int)y;
        }
        public void setDamag()
        {
            countWounds++;
            damagTime = 1000;
        }
        public bool isDamaged() { return damagTime > 0; }
        public Rectangle RectangleIntersects() { return rect; }
        public int selfKoordinat() { return rect.X; }
        public void endRound()
        {
            if (endRoundDelegat != null) endRoundDelegat(countShot, countShell_hit, countWounds);
        }
        /// <summary>
        /// The fighter's column of the results table, beside gameRound's labels.
        /// </summary>
        public void rezultRound()
        {
            rezultRoundABC.setText("\n\n" + countShot + "\n\n" + countShell_hit + "\n\n" + countWounds);
            rezultRoundABC.setColor(color);
            rezultRoundABC.setSize(18);
            rezultRoundABC.rect.X = 200 + 100 * slot;
            rezultRoundABC.rect.Y = 250;
            isRezult = true;
        }
        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(sprite, rect, rectSprite, Color.White, 0, Vector2.Zero, turnEffect, 0);
            if (isRezult) rezultRoundABC.Draw(spriteBatch);
        }
    }

    /// <summary>
    /// A contestant's fighter: each frame the command is the answer of the contestant's
    /// ai(X, Y, closest rival, nearest shell, wounds so far, wounded now, standing).
    /// </summary>
    class body2 : body
    {
        object player;
        MethodInfo ai;

        public body2(Type player, Texture2D sprite, Color color)
            : base(sprite, color)
        {
            this.player = Activator.CreateInstance(player);
            ai = player.GetMethod("ai");
        }
        protected override string command()
        {
            return (string)ai.Invoke(player, new object[] { rect.X, rect.Y, closestRival, nearestShell, countWounds, isDamaged(), isFloor });
        }
    }
}
