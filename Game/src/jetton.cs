/*
 * Represents one entry in the player list: a panel showing a name and a score, placed by its
 * position number and clicked with the same press-and-release logic as a menu button. Activating
 * it with a colour creates a body, or a body2 when a player type was loaded, and passes it to
 * addBody. The body reports each finished round to endRanund, which adds to the totals and the
 * score. Deactivating it passes that same body to deleteBody.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Game
{
    class jetton
    {

        public delegate void delegateKlicJetton(jetton obdgect);
        public delegate void delegetAddBody(body obdgect);
        Texture2D sprite, spriteBody;
        /// <summary>
        /// rectActiv sits 40 pixels left of the panel, and rectSpriteBody selects the frame of the
        /// soldier texture to draw there; its Y is set from the colour.
        /// </summary>
        Rectangle rect, rectActiv, rectSpriteBody;
        body soldier;
        string name;
        int numder;
        ABC spriteName, spriteOchki;
       

        public delegetAddBody addBody = null;
        public delegetAddBody deleteBody = null;
        public delegateKlicJetton klikJetton = null;
        public int countRound = 0;
        int ochki = 0, shiftY = 0;
        bool isActiv = false;
        /// <summary>
        /// Null for the trainer entry, which makes StartRaund create a plain body.
        /// </summary>
        Type player;

        ContentManager content;
        Color color = Color.White;

        int countShot = 0, countShell_hit = 0, countWounds = 0;
        
        int mousKlic = 0;
        public jetton(ContentManager content, Type player, string name)
        {
            this.content = content;
            this.player = player;
            this.name = name;
            sprite = content.Load<Texture2D>("content/jetton");
            spriteBody = content.Load<Texture2D>("content/Soldier_shot");
            rect = new Rectangle(750, 10, 150, 60);
            rectActiv = new Rectangle(rect.X - 40, rect.Y, 50, rect.Height);
            rectSpriteBody = new Rectangle(1110, 0, 85, 111);
            spriteName = new ABC(content, new Rectangle(rect.X + 18, rect.Y + 10, rect.Width - 50, rect.Height - 10));
            spriteName.setText(name);
            spriteOchki = new ABC(content, new Rectangle(rect.X + 18, rect.Y + 10, rect.Width - 50, rect.Height - 10));
            spriteOchki.setText(Convert.ToString(ochki));
        }
        public void setShiftY(int shiftY) { this.shiftY = shiftY; setNumder(numder); }
        /// <summary>
        /// Example: numder 3 with shiftY 20 puts the panel at Y 200, the name at 210 and the score
        /// at 239. setShiftY reapplies the stored number so a scroll offset moves every part
        /// together.
        /// </summary>
        public void setNumder(int numder)
        {
            this.numder = numder;
            numder *= 60;
            rect.Y = numder + shiftY;
            rectActiv.Y = rect.Y;
            spriteName.rect.Y = rect.Y + 10;
            spriteOchki.rect.Y = rect.Y + 39;

        }
        public int selfNumder() { return numder; }
        /// <summary>
        /// Unlike the menu button, this has no visibility check, so the panel reacts whenever the
        /// mouse is over it.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            var state = Mouse.GetState();
            if (rect.Intersects(new Rectangle(state.X, state.Y, 1, 1)))
            {
                if (state.LeftButton == ButtonState.Released && mousKlic == 2)
                {
                    mousKlic = 0;
                    if (klikJetton != null) klikJetton(this);
                }
                if (state.LeftButton == ButtonState.Pressed && mousKlic == 1)
                {
                    mousKlic = 2;
                }
                else
                    if (state.LeftButton == ButtonState.Released)
                        mousKlic = 1;
            }
            else mousKlic = 0;
        }
        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(sprite, rect, Color.White);
            spriteName.Draw(spriteBatch);
            spriteOchki.Draw(spriteBatch);
            if (isActiv)
                spriteBatch.Draw(spriteBody, rectActiv, rectSpriteBody, Color.White);
        }
        public int selfOchki() { return ochki; }
        public void clearBunus()
        {
            ochki = 0;
            spriteOchki.setText(Convert.ToString(ochki));
        }
        public int selfCountShot() { return countShot; }
        public int selfCountShell_hit() { return countShell_hit; }
        public int selfCountWounds() { return countWounds; }
        /// <summary>
        /// Example: 4 wounds and 3 shell hits give 300 - 80 = 220 plus 45, which adds 265 to the
        /// score. From 15 wounds onward the base part is 0. The totals add up across rounds, and
        /// clearBunus resets only the score.
        /// </summary>
        void endRanund(int countShot, int countShell_hit, int countWounds)
        {
            this.countShot += countShot;
            this.countShell_hit += countShell_hit;
            this.countWounds += countWounds;

            int a = 300;
            if (300 - countWounds * 20 < 0) a = 0;
            else a = 300 - countWounds * 20;

            ochki += a + countShell_hit * 15;
            spriteOchki.setText(Convert.ToString(ochki));

        }
        public string selfName() { return name; }
        public Rectangle selfRectangle() { return rect; }
        public Color selfColor() { return color; }
        /// <summary>
        /// Apart from storing the flag, this acts only when deleteBody is set. A colour other than
        /// the four listed keeps the previous frame row.
        /// </summary>
        public void setActiveAndColor(bool isActiv, Color color)
        {
            this.isActiv = isActiv;
            if (deleteBody != null)
            {
                if (isActiv)
                {
                    this.color = color;

                    if (color == Color.White) rectSpriteBody.Y = 0;
                    if (color == Color.Red) rectSpriteBody.Y = 125;
                    if (color == Color.Blue) rectSpriteBody.Y = 250;
                    if (color == Color.Green) rectSpriteBody.Y = 375;
                    StartRaund();
                }
                else deleteBody(soldier);
            }

        }
        public bool selfActive() { return isActiv; }

        /// <summary>
        /// Does nothing unless addBody is set. Each call builds a new body, connects its round-end
        /// report to this entry and gives it a 200×200 text area at the origin.
        /// </summary>
        public void StartRaund()
        {
            if (addBody != null)
            {
                if (player == null)
                    soldier = new body(spriteBody, color);
                else
                    soldier = new body2(player, spriteBody, color);
                soldier.endRoundDelegat = new body.delegatEndRound(endRanund);
                soldier.rezultRoundABC = new ABC(content, new Rectangle(0, 0, 200, 200));
                addBody(soldier);
            }
        }

    }

}
