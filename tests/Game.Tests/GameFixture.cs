using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The program, once per test process, on a thread of its own (the one that made its window),
    /// run from a folder of its own whose players/ holds the sample contestant.
    /// </summary>
    public class GameFixture : IDisposable
    {
        internal TestGame game;
        internal readonly string folder = Directory.CreateTempSubdirectory("game").FullName;
        readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        public GameFixture()
        {
            Environment.CurrentDirectory = folder;
            Players("player.dll");
            new Thread(() => { foreach (Action action in work.GetConsumingEnumerable()) action(); }).Start();
            Run(() => { game = new TestGame(); game.RunOneFrame(); });
        }

        /// <summary>Runs the action on the program's thread and rethrows what it throws.</summary>
        internal void Run(Action action)
        {
            ExceptionDispatchInfo error = null;
            using var done = new ManualResetEventSlim();
            work.Add(() =>
            {
                try { action(); }
                catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                done.Set();
            });
            done.Wait();
            error?.Throw();
        }

        /// <summary>Lays players/ anew with copies of these files from the test's folder.</summary>
        internal void Players(params string[] files)
        {
            string players = Path.Combine(folder, "players");
            if (Directory.Exists(players)) Directory.Delete(players, true);
            Directory.CreateDirectory(players);
            foreach (string file in files)
                File.Copy(Path.Combine(AppContext.BaseDirectory, file), Path.Combine(players, file));
            File.WriteAllText(Path.Combine(folder, "players.txt"), "");
        }

        public void Dispose()
        {
            work.CompleteAdding();
            Directory.Delete(folder, true);
        }
    }

    [CollectionDefinition("game")]
    public class GameCollection : ICollectionFixture<GameFixture> { }

    /// <summary>Game1 with its start and its frame reachable from the tests.</summary>
    class TestGame : Game1
    {
        /// <summary>The start again: a new round and menu, joined, with the contestants loaded.</summary>
        public void Restart() => LoadContent();
        /// <summary>Frames of Game1.Update, each the given milliseconds long.</summary>
        public void Frames(int count, int milliseconds = 16)
        {
            for (int i = 0; i < count; i++)
            {
                var time = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(milliseconds));
                Update(time);
                Draw(time);
            }
        }
    }

    static class Parts
    {
        internal static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);

        internal static List<button> Buttons(gameMenu menu) => Field<List<button>>(menu, "buttons");

        /// <summary>What a finished click on a shown button does.</summary>
        internal static void Click(button button)
        {
            Assert.True(button.visible, "the button is not shown");
            button.klikButton(button.idButton);
        }

        internal static void Answer(formConfirm form, bool yes) => Click(Field<button>(form, yes ? "buttonYes" : "buttonNo"));

        internal static string Text(ABC abc) => Field<string>(abc, "text");

        /// <summary>Holds these keys down (none: all up), as the window's keyboard state.</summary>
        internal static void Keys(params Keys[] keys)
        {
            var down = (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            down.Clear();
            down.AddRange(keys);
        }

        /// <summary>The pointer at (x, y) of the window with the wheel at this value.</summary>
        internal static void Wheel(GameWindow window, int x, int y, int wheel)
        {
            Mouse.SetPosition(x, y);
            typeof(Mouse).GetField("ScrollY", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, wheel);
            typeof(GameWindow).GetField("MouseState", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(window,
                new MouseState(x, y, wheel, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released));
        }
    }
}
