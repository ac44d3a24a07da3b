/*
 * Tests of the menu, run against the one program that GameFixture keeps. Each test body goes
 * through fx.Run onto the program's thread, and buttons are found by their index in the menu's
 * list and pressed by calling their click delegate, not through the mouse. The constructor puts
 * back a players/ holding only the sample contestant and restarts, so every test begins at the
 * main menu with the trainer's token and the player token, whatever earlier tests changed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;
using static Game.Tests.Parts;

namespace Game.Tests
{
    [Collection("game")]
    public class MenuTests
    {
        readonly GameFixture fx;

        public MenuTests(GameFixture fx)
        {
            this.fx = fx;
            fx.Players("player.dll");
            fx.Run(() => fx.game.Restart());
        }

        /// <summary>
        /// Ids of the shown buttons, in list order; a button's index and its id are separate
        /// things, since the toggle test shows an id changing while the index stays.
        /// </summary>
        static int[] Shown(gameMenu menu) => Buttons(menu).Where(b => b.visible).Select(b => b.idButton).ToArray();
        static string[] Tokens(gameRound round) => Field<List<jetton>>(round, "jettons").Select(j => j.selfName()).ToArray();

        [Fact]
        public void StartShowsArenaPanelMainMenuAndTokens() => fx.Run(() =>
        {
            var pp = fx.game.GraphicsDevice.PresentationParameters;
            Assert.Equal((900, 500), (pp.BackBufferWidth, pp.BackBufferHeight));
            Assert.NotEmpty(Field<List<blok>>(fx.game.round, "bloks"));
            Assert.Equal(new[] { 0, 2, 3, 4 }, Shown(fx.game.menu));
            Assert.Equal(new[] { "тренер", "player" }, Tokens(fx.game.round));
            fx.game.Frames(1);
        });

        [Fact]
        public void HelpShowsTextAndOkClosesIt() => fx.Run(() =>
        {
            Click(Buttons(fx.game.menu)[3]);
            var help = Field<infoForm>(fx.game.menu, "helpInformForm");
            Assert.True(help.visible);
            Assert.StartsWith("когда то", Text(Field<ABC>(help, "txt")));
            // One frame is drawn with the form open, so its drawing runs too.
            fx.game.Frames(1);
            Click(Field<button>(help, "ok"));
            Assert.False(help.visible);
        });

        [Fact]
        public void OptionShowsItsButtonsAndBackReturns() => fx.Run(() =>
        {
            Click(Buttons(fx.game.menu)[2]);
            Assert.Equal(new[] { 5, 7, 8, 9 }, Shown(fx.game.menu));
            Click(Buttons(fx.game.menu)[8]);
            Assert.Equal(new[] { 0, 2, 3, 4 }, Shown(fx.game.menu));
        });

        [Fact]
        public void GameTypeToggleReloadsWithTrainerOnlyInTrainerMode() => fx.Run(() =>
        {
            Click(Buttons(fx.game.menu)[2]);
            var toggle = Buttons(fx.game.menu)[5];
            Click(toggle);
            // The toggle keeps its list slot but swaps its id between 5 and 6; at 6 the reload
            // leaves out the trainer's token.
            Assert.Equal(6, toggle.idButton);
            Assert.Equal(new[] { "player" }, Tokens(fx.game.round));
            Click(toggle);
            Assert.Equal(5, toggle.idButton);
            Assert.Equal(new[] { "тренер", "player" }, Tokens(fx.game.round));
        });

        [Fact]
        public void LvlLaysNewArena() => fx.Run(() =>
        {
            var floor = Field<List<Rectangle>>(fx.game.round, "floor");
            var before = floor.ToList();
            Click(Buttons(fx.game.menu)[2]);
            Click(Buttons(fx.game.menu)[6]);
            // floor is the list read before the click, so this passes only if the round refills
            // that same list in place rather than assigning a new one; one block is laid for each
            // strip.
            Assert.NotEqual(before, floor);
            Assert.Equal(floor.Count, Field<List<blok>>(fx.game.round, "bloks").Count);
        });

        [Fact]
        public void LoadPlaursReportsFilesThatDoNotLoadOrHaveNoWorkingAi()
        {
            string players = Path.Combine(fx.folder, "players");
            File.WriteAllText(Path.Combine(players, "junk.dll"), "no assembly");
            // The test assembly copied under this name holds brokenAi, whose ai takes no
            // arguments, and also bot; no bot token appears below, so only the type named like the
            // file is taken.
            File.Copy(typeof(MenuTests).Assembly.Location, Path.Combine(players, "brokenAi.dll"));
            fx.Run(() =>
            {
                Click(Buttons(fx.game.menu)[2]);
                Click(Buttons(fx.game.menu)[7]);
                Assert.Equal(new[] { "тренер", "player" }, Tokens(fx.game.round));
                var error = Field<infoForm>(fx.game.menu, "errorInformForm");
                Assert.True(error.visible);
                string text = Text(Field<ABC>(error, "txt"));
                // Each bad file gets its own line in the error form, while the good file still
                // loads.
                Assert.Contains("ошибка компиляции junk\n", text);
                Assert.Contains("ошибка метода AI() у brokenAi\n", text);
                Click(Field<button>(error, "ok"));
                Assert.False(error.visible);
            });
        }

        [Fact]
        public void PlayersTxtLineWithAbsolutePathAddsItsContestant()
        {
            // With no files, players/ is left empty and players.txt blank, so the only contestant
            // comes from the absolute path written next.
            fx.Players();
            File.WriteAllText(Path.Combine(fx.folder, "players.txt"), Path.Combine(AppContext.BaseDirectory, "player.dll") + "\n");
            fx.Run(() =>
            {
                fx.game.menu.loadPlaurs();
                Assert.Equal(new[] { "тренер", "player" }, Tokens(fx.game.round));
                Assert.False(Field<infoForm>(fx.game.menu, "errorInformForm").visible);
            });
        }

        [Fact]
        public void ExitAsksAndYesClosesTheProgram() => fx.Run(() =>
        {
            bool exiting = false;
            // The handler cancels the exit so the shared program survives for later tests; an Exit
            // request is acted on in the next frame, hence RunOneFrame before each check.
            EventHandler<ExitingEventArgs> seen = (s, e) => { exiting = true; e.Cancel = true; };
            fx.game.Exiting += seen;
            var ask = Field<formConfirm>(fx.game.menu, "confirmExit");
            Click(Buttons(fx.game.menu)[4]);
            Assert.True(ask.visible);
            Answer(ask, false);
            Assert.False(ask.visible);
            fx.game.RunOneFrame();
            Assert.False(exiting);
            Click(Buttons(fx.game.menu)[4]);
            Answer(ask, true);
            fx.game.RunOneFrame();
            fx.game.Exiting -= seen;
            Assert.True(exiting);
        });

        [Fact]
        public void WheelOverPanelScrollsMoreThanEightTokens() => fx.Run(() =>
        {
            // Eight bots plus the two loaded tokens make ten tokens in all, more than eight.
            for (int i = 0; i < 8; i++)
                fx.game.menu.addJetton(new jetton(fx.game.Content, typeof(bot), "bot" + i));
            var first = Field<List<jetton>>(fx.game.round, "jettons")[0];
            // x 800 is over the panel, to the right of the 700-px arena; a wheel value of 120
            // moves the first token to y -10 and going back to 0 returns it to 0.
            Wheel(fx.game.Window, 800, 100, 120);
            fx.game.Frames(1);
            Assert.Equal(-10, first.selfRectangle().Y);
            Wheel(fx.game.Window, 800, 100, 0);
            fx.game.Frames(1);
            Assert.Equal(0, first.selfRectangle().Y);
        });

        [Fact]
        public void SampleContestantFiresOnEleventhCallAndJumpsFromShells()
        {
            fx.Run(() => Assert.Contains("player", Tokens(fx.game.round)));
            // A fresh instance, called directly off the program's thread, answers run ten times
            // and fire on the eleventh call, then jump on the twelfth once a shell is 50 away.
            var sample = new player();
            for (int i = 0; i < 10; i++)
                Assert.Equal("run", sample.ai(0, 0, 0, 0, 0, false, true));
            Assert.Equal("fire", sample.ai(0, 0, 0, 0, 0, false, true));
            Assert.Equal("jump", sample.ai(0, 0, 0, 50, 0, false, true));
        }
    }
}
