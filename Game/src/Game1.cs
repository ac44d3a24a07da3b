/*
 * Opens a 900x500 window, and LoadContent makes the round and the menu and ties them together with
 * delegates in both directions. The menu's buttons call the round's token, break, level and start
 * methods and Exit, and the round calls back into the menu's pause and finish. Each frame the menu
 * updates before the round, and the round is drawn first so the menu lies on top of it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Game
{
    /// <summary>
    /// The start: a 900x500 window, the arena on the left 700 px and the token panel beside it.
    /// Joins the round to the menu and loads the contestants once.
    /// </summary>
    class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        internal gameMenu menu;
        internal gameRound round;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 900;
            graphics.PreferredBackBufferHeight = 500;
            IsMouseVisible = true;
            Content.RootDirectory = "Content";
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // The shell texture is static and shared by every shot, so it is set before any round
            // can fire.
            shot.sprite = Content.Load<Texture2D>("content/shot");
            round = new gameRound(Content);
            menu = new gameMenu(Content);
            menu.addJetton = round.addJetton;
            menu.deleteJetton = round.deleteJetton;
            menu.gameBreak = round.gameBreak;
            menu.lvlKonstruktorDelget = round.lvlKonstruktor;
            menu.gameStart = round.gameStart;
            menu.gameExit = Exit;
            round.pauseButton = menu.pause;
            round.finishButton = menu.finishNoArgument;
            // Contestants load last, once every delegate is set; the tests find the tokens this
            // makes in the round's list.
            menu.loadPlaurs();
        }

        protected override void Update(GameTime gameTime)
        {
            menu.Update(gameTime);
            round.Update(gameTime);
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);
            spriteBatch.Begin();
            round.Draw(spriteBatch);
            menu.Draw(spriteBatch);
            spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
