/*
 * Plays rounds through the menu, and checks fighters, shells and scores on objects built by hand.
 * The constructor first releases every key, because the keyboard state the fighters read is shared
 * by the whole process, then restores the sample contestant and restarts. The helpers read the
 * round's private fields on every use, so they see lists the round has replaced. Tests that build
 * their own gameRound and bodies call Update and checkHits directly, without frames of the
 * program.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;
using static Game.Tests.Parts;

namespace Game.Tests
{
    [Collection("game")]
    public class RoundTests
    {
        readonly GameFixture fx;

        public RoundTests(GameFixture fx)
        {
            this.fx = fx;
            fx.Players("player.dll");
            fx.Run(() => { Keys(); fx.game.Restart(); });
        }

        List<button> Menu => Buttons(fx.game.menu);
        List<jetton> Jettons => Field<List<jetton>>(fx.game.round, "jettons");
        List<body> Bodys => Field<List<body>>(fx.game.round, "bodys");
        int Clock => Field<int>(fx.game.round, "isGAMEtime");

        /// <summary>The 30 s clock runs out: 61 frames of half a second.</summary>
        void PlayOut() => fx.game.Frames(61, 500);

        void Pause()
        {
            // Escape is held for one frame only and then released, so later frames do not see it
            // still down.
            Keys(Microsoft.Xna.Framework.Input.Keys.Escape);
            fx.game.Frames(1);
            Keys();
        }

        [Fact]
        public void TrainerRoundRunsOutIntoResultsAndTokensAreFreed() => fx.Run(() =>
        {
            Click(Menu[0]);
            Assert.All(Jettons, j => Assert.True(j.selfActive()));
            Assert.Equal(2, Jettons.Select(j => j.selfColor()).Distinct().Count());
            // Only the contestant's fighter is a body2; the trainer's is a plain body played from
            // the keyboard, here with no keys down.
            var fighter = Assert.Single(Bodys.OfType<body2>());
            int x = fighter.selfKoordinat();
            PlayOut();
            Assert.NotEqual(x, fighter.selfKoordinat());
            Assert.Contains(fx.game.round.sights, t => t.vizible);
            Assert.True(Field<button>(fx.game.round, "buttonOK").visible);
            var player = Jettons.Single(j => j.selfName() == "player");
            Assert.Equal(5, player.selfCountShot());
            // The results column begins with two line breaks and then the shot count, so five
            // shots give this start.
            Assert.StartsWith("\n\n5\n\n", Text(fighter.rezultRoundABC));
            Click(Field<button>(fx.game.round, "buttonOK"));
            Assert.All(Jettons, j => Assert.False(j.selfActive()));
            Assert.Empty(Bodys);
            Assert.True(Menu[0].visible);
            player.klikJetton(player);
            Assert.True(player.selfActive());
            player.klikJetton(player);
            Assert.False(player.selfActive());
        });

        [Fact]
        public void TrainerAloneStartsARound() => fx.Run(() =>
        {
            fx.Players();
            // With players/ empty, the reload leaves only the trainer's token, and start still
            // makes a round with one fighter.
            fx.game.menu.loadPlaurs();
            Click(Menu[0]);
            Assert.True(Assert.Single(Jettons).selfActive());
            Assert.Single(Bodys);
        });

        [Fact]
        public void EscapeStopsClockAndProceedResumes() => fx.Run(() =>
        {
            Click(Menu[0]);
            fx.game.Frames(5);
            Pause();
            int time = Clock;
            fx.game.Frames(5);
            Assert.Equal(time, Clock);
            Assert.True(Menu[1].visible && Menu[9].visible && Menu[10].visible);
            Assert.False(Menu[0].visible);
            Click(Menu[1]);
            fx.game.Frames(5);
            // The clock counts down, so a lower value shows that Menu[1] has resumed it.
            Assert.True(Clock < time);
        });

        [Fact]
        public void BreakAsksAndYesEndsRoundAndFreesTokens() => fx.Run(() =>
        {
            Click(Menu[0]);
            fx.game.Frames(5);
            Pause();
            var ask = Field<formConfirm>(fx.game.menu, "confirmBreak");
            Click(Menu[9]);
            // No only closes the question and the round goes on; Yes frees the tokens, empties the
            // fighters and resets the clock to 30000.
            Answer(ask, false);
            Assert.False(ask.visible);
            Assert.All(Jettons, j => Assert.True(j.selfActive()));
            Click(Menu[9]);
            Answer(ask, true);
            Assert.All(Jettons, j => Assert.False(j.selfActive()));
            Assert.Empty(Bodys);
            Assert.Equal(30000, Clock);
            Assert.True(Menu[0].visible);
        });

        [Fact]
        public void FinishAsksAndYesEndsContestAndReloadsTokens() => fx.Run(() =>
        {
            Click(Menu[0]);
            PlayOut();
            Click(Field<button>(fx.game.round, "buttonOK"));
            Assert.Contains(Jettons, j => j.selfOchki() > 0);
            var played = Jettons.ToList();
            Click(Menu[0]);
            Pause();
            Click(Menu[10]);
            Answer(Field<formConfirm>(fx.game.menu, "confirmFinish"), true);
            Assert.Equal(new[] { "тренер", "player" }, Jettons.Select(j => j.selfName()));
            Assert.All(Jettons, j => Assert.True(j.selfOchki() == 0 && !j.selfActive() && !played.Contains(j)));
            Assert.Empty(Bodys);
            Assert.Equal(new[] { 0, 2, 3, 4 }, Menu.Where(b => b.visible).Select(b => b.idButton));
        });

        [Fact]
        public void TournamentPlaysGroupsRanksAndFinalToNamedWinner() => fx.Run(() =>
        {
            // Option, then the toggle to the mode without the trainer, then back: the player token
            // alone remains, and four bots bring the count to five.
            Click(Menu[2]);
            Click(Menu[5]);
            Click(Menu[8]);
            for (int i = 1; i <= 4; i++)
                fx.game.menu.addJetton(new jetton(fx.game.Content, typeof(bot), "bot" + i));
            var champion = Field<button>(fx.game.round, "buttonOKChempion");
            int rounds = 0;
            // Rounds go on until the champion button shows, and the counter caps them at 20 so a
            // stuck tournament fails instead of looping.
            while (!champion.visible && rounds++ < 20)
            {
                Click(Menu[0]);
                Assert.InRange(Jettons.Count(j => j.selfActive()), 2, 4);
                PlayOut();
                Click(Field<button>(fx.game.round, "buttonOK"));
            }
            Assert.True(champion.visible);
            Assert.Equal(4, Jettons.Count);
            Assert.All(Jettons, j => Assert.Equal(Field<int>(fx.game.round, "isCountRaound"), j.countRound));
            // Ordered by place, scores never rise and first place is strictly ahead; the champion
            // text is built from that token's shots, hits and wounds.
            var ranked = Jettons.OrderBy(j => j.selfNumder()).ToList();
            for (int i = 1; i < ranked.Count; i++)
                Assert.True(ranked[i - 1].selfOchki() >= ranked[i].selfOchki());
            Assert.True(ranked[0].selfOchki() > ranked[1].selfOchki());
            var best = ranked[0];
            Assert.Equal("ПОБЕДИТЕЛем является- " + best.selfName() + "\n   выстрелов: " + best.selfCountShot()
                + "\n   попаданий: " + best.selfCountShell_hit() + "\n   ранений: " + best.selfCountWounds(),
                Text(Field<ABC>(fx.game.round, "abcChempion")));
            Click(champion);
            Assert.False(champion.visible);
        });

        [Fact]
        public void ShellWoundsOnceAndCountsHitForShooter() => fx.Run(() =>
        {
            // Only the target is among the round's fighters, so the shooter cannot be hit. Neither
            // body is updated, so both stay at y 0: the white shooter at x 60 facing right, the
            // red target at x 235. The shell starts at x 100, y 38, moves 8 px per update, and on
            // the 16th spans 228-238 and meets the target.
            var round = new gameRound(fx.game.Content);
            var sheet = fx.game.Content.Load<Texture2D>("content/Soldier_shot");
            body shooter = new body(sheet, Color.White), target = new body(sheet, Color.Red);
            int hits = 0, wounds = 0;
            shooter.endRoundDelegat = (shots, hit, wound) => hits = hit;
            target.endRoundDelegat = (shots, hit, wound) => wounds = wound;
            Field<List<body>>(round, "bodys").Add(target);
            var shells = Field<List<shot>>(round, "shots");
            // The second shell arrives while the target is still wounded, because its 1000 ms
            // never run down without updates, and the test expects that shell to fly on with no
            // hit and no wound.
            for (int volley = 0; volley < 2; volley++)
            {
                shells.Add(new shot(shooter));
                for (int i = 0; i < 25; i++)
                {
                    shells.ForEach(s => s.Update(new GameTime()));
                    round.checkHits();
                }
            }
            shooter.endRound();
            target.endRound();
            Assert.Equal((1, 1), (hits, wounds));
            Assert.True(target.isDamaged());
            Assert.False(shells[0].isLife());
            Assert.True(shells[1].isLife());
            // 25 updates make 200 px; the 340-px limit falls on the 43rd update, within the 20
            // more.
            for (int i = 0; i < 20; i++) shells[1].Update(new GameTime());
            Assert.False(shells[1].isLife());
        });

        [Fact]
        public void FighterFallsThroughGapAndJumpsUpThroughFloorAbove() => fx.Run(() =>
        {
            // Strips lie at y 90 with a gap from x 210 to 280, plus a full row at y 190; the red
            // fighter starts at x 235-275, inside the gap.
            var floor = new List<Rectangle>();
            for (int i = 0; i < 10; i++)
            {
                if (i != 3) floor.Add(new Rectangle(i * 70, 90, 70, 2));
                floor.Add(new Rectangle(i * 70, 190, 70, 2));
            }
            var fighter = new body(fx.game.Content.Load<Texture2D>("content/Soldier_shot"), Color.Red);
            fighter.setFloor(floor);
            var time = new GameTime();
            // Falling from y 0 with the speed rising 0.5 per update, y after n updates is
            // 0.25·n(n+1); it first passes 110 on the 21st update (115.5) and lands at 190 - 80 =
            // 110.
            for (int i = 0; i < 40; i++) fighter.Update(time);
            Assert.Equal(110, fighter.RectangleIntersects().Y);
            Keys(Microsoft.Xna.Framework.Input.Keys.Right);
            // Right turns it to face right and runs it 3 px per update: 235 + 90 = 325.
            for (int i = 0; i < 30; i++) fighter.Update(time);
            Assert.Equal((325, 110), (fighter.selfKoordinat(), fighter.RectangleIntersects().Y));
            Keys(Microsoft.Xna.Framework.Input.Keys.Up);
            // The jump starts on the first update only, from the floor: speed -11, then +0.5 each
            // update, so ten moves of -10.5 through -6 sum to -82.5 and bring it to y 27.5, shown
            // as 27. It passes up through the strip at 90 because landing needs falling.
            for (int i = 0; i < 10; i++) fighter.Update(time);
            Assert.Equal(27, fighter.RectangleIntersects().Y);
            Keys();
            for (int i = 0; i < 60; i++) fighter.Update(time);
            // It rises a further 33 to -5.5, which is not wrapped because only y past 500 wraps,
            // then falls onto the strip at 90: 90 - 80 = 10.
            Assert.Equal(10, fighter.RectangleIntersects().Y);
        });

        [Fact]
        public void SampleFighterJumpsWhenShellComesTowardIt() => fx.Run(() =>
        {
            var round = new gameRound(fx.game.Content);
            var sheet = fx.game.Content.Load<Texture2D>("content/Soldier_shot");
            var floor = Enumerable.Range(0, 10).Select(i => new Rectangle(i * 70, 90, 70, 2)).ToList();
            body shooter = new body(sheet, Color.White), sample = new body2(typeof(player), sheet, Color.Red);
            // Bound by name to the round's own requestDistance, so the round, which holds both
            // fighters and the shell list, answers the sample's requests.
            sample.requestDistance = (body.delegatRequestDistance)Delegate.CreateDelegate(
                typeof(body.delegatRequestDistance), round, "requestDistance");
            sample.setFloor(floor);
            Field<List<body>>(round, "bodys").AddRange(new[] { shooter, sample });
            for (int i = 0; i < 20; i++) sample.Update(new GameTime());
            Assert.Equal(10, sample.RectangleIntersects().Y);
            // The shooter, never updated, fires from x 100 toward the sample; the shell is never
            // moved, yet within two updates the sample has jumped.
            Field<List<shot>>(round, "shots").Add(new shot(shooter));
            sample.Update(new GameTime());
            sample.Update(new GameTime());
            Assert.True(sample.RectangleIntersects().Y < 10);
        });

        [Fact]
        public void TokenScoreIsBaseLessWoundsNotBelowZeroPlusHits() => fx.Run(() =>
        {
            // A token with no contestant type; addBody keeps whichever fighter the token hands
            // over when made active, and deleteBody does nothing.
            var token = new jetton(fx.game.Content, null, "t");
            body fighter = null;
            token.addBody = b => fighter = b;
            token.deleteBody = b => { };
            // The score adds up across rounds: the second pair adds 265 to the first pair's 45.
            foreach (var (wounds, hits, total) in new[] { (16, 3, 45), (4, 3, 45 + 265) })
            {
                token.setActiveAndColor(true, Color.White);
                for (int i = 0; i < wounds; i++) fighter.setDamag();
                fighter.countShell_hit = hits;
                fighter.endRound();
                Assert.Equal(total, token.selfOchki());
            }
        });
    }
}
