using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using IceCrush;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// The game as Program creates it, stepped frame by frame with a fixed frame time. Each step
    /// first runs MonoGame's SDL event loop, as Run does, so the pad and the keys reach the game.
    /// </summary>
    public sealed class TestGame : Game1
    {
        private const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        private readonly object platform;
        private readonly MethodInfo sdlRunLoop;
        private readonly GameTime time = new GameTime();

        public readonly string SaveFolder;

        public TestGame(string saveFolder = null)
        {
            SaveFolder = saveFolder ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", SaveFolder);
            platform = typeof(Microsoft.Xna.Framework.Game).GetField("Platform", all).GetValue(this);
            sdlRunLoop = platform.GetType().GetMethod("SdlRunLoop", all);
            // MonoGame shuts its sound system down with a game and starts it only once a process.
            FieldInfo soundState = typeof(Microsoft.Xna.Framework.Audio.SoundEffect).GetField("_systemState", all);
            soundState.SetValue(null, Enum.ToObject(soundState.FieldType, 0));
            // A new game starts with the Guide closed, whatever an earlier test left open.
            typeof(Guide).GetField("pending", all).SetValue(null, null);
            typeof(Guide).GetField("typedText", all).SetValue(null, null);
            typeof(Guide).GetProperty("IsVisible").SetValue(null, false);
            RunOneFrame();
        }

        public string SaveFile
        {
            get { return Path.Combine(SaveFolder, "SavedGames", "Game", "IceCrushHighscore", "highscore.sav"); }
        }

        public void Step(int frames = 1, int milliseconds = 20)
        {
            for (int i = 0; i < frames; i++)
            {
                sdlRunLoop.Invoke(platform, null);
                time.ElapsedGameTime = TimeSpan.FromMilliseconds(milliseconds);
                time.TotalGameTime += time.ElapsedGameTime;
                Update(time);
                Draw(time);
            }
        }

        /// <summary>
        /// Steps until the condition holds, failing after the given number of frames.
        /// </summary>
        public void StepUntil(Func<bool> condition, int maxFrames = 1000, int milliseconds = 20)
        {
            for (int i = 0; condition() == false; i++)
            {
                if (i >= maxFrames)
                {
                    throw new TimeoutException("condition not reached in " + maxFrames + " frames; mode " + Mode);
                }
                Step(1, milliseconds);
            }
        }

        public void Press(Buttons button)
        {
            VirtualGamePad.Press(button);
            Step();
            VirtualGamePad.Release(button);
            Step();
        }

        public EGMODE Mode
        {
            get { return Get<EGMODE>("GameMode"); }
        }

        public T Get<T>(string name)
        {
            return (T)typeof(Game1).GetField(name, all).GetValue(this);
        }

        public void Set(string name, object value)
        {
            typeof(Game1).GetField(name, all).SetValue(this, value);
        }

        public static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, all).GetValue(owner);
        }

        /// <summary>
        /// Start on the pad, then A through both logo screens to the main menu, faded in.
        /// </summary>
        public void GoToMenu()
        {
            Press(Buttons.Start);
            StepUntil(() => Mode == EGMODE.GMODE_TORLERIO);
            Press(Buttons.A);
            Press(Buttons.A);
            WaitForMenu();
        }

        public object Menu
        {
            get { return Get<object>("menu"); }
        }

        public void WaitForMenu()
        {
            StepUntil(() => Mode == EGMODE.GMODE_MENU && Guide.IsVisible == false && (bool)Field(Menu, "fullOpaqueness"));
        }

        /// <summary>
        /// What MonoGame's run loop does once the game has asked to exit.
        /// </summary>
        public void Leave()
        {
            UnloadContent();
        }

        public bool ExitRequested
        {
            get { return (bool)typeof(Microsoft.Xna.Framework.Game).GetField("_shouldExit", all).GetValue(this); }
        }

        /// <summary>
        /// From the menu, Start Game: the level runs once the menu has faded out.
        /// </summary>
        public void StartLevel()
        {
            Press(Buttons.A);
            StepUntil(() => Mode == EGMODE.GMODE_GAME);
        }

        public CBlocks[] Blocks
        {
            get { return Get<CBlocks[]>("Blocks"); }
        }

        /// <summary>
        /// Empties the pile and holds back new blocks, so a test places its own.
        /// </summary>
        public void ClearBlocks()
        {
            foreach (CBlocks block in Blocks)
            {
                block.isThere = false;
            }
            Array.Clear(Get<int[]>("blockArray"));
            Set("blocksCount", 0);
            Set("emittBlock", 0f);
            Set("emittSpeed", 1000000f);
        }

        /// <summary>
        /// Rests a block of the given type on the ground in the given column.
        /// </summary>
        public CBlocks Place(EBlockType type, int column, int row = 0)
        {
            CBlocks block = Array.Find(Blocks, b => b.isThere == false);
            block.init(type, new Vector2(column * 128, 942 - row * 127), Vector2.Zero);
            block.column = column;
            Get<int[]>("blockArray")[column]++;
            Set("blocksCount", Get<int>("blocksCount") + 1);
            return block;
        }

        public int Score
        {
            get { return Get<int>("score"); }
        }

        // Keys and text reach the game window as SDL events, as they do from a keyboard.
        [DllImport("libSDL2-2.0.so.0")]
        private static extern int SDL_PushEvent(byte[] sdlEvent);

        public void KeyDown(int sdlKey)
        {
            PushKey(0x300, sdlKey);
        }

        public void KeyUp(int sdlKey)
        {
            PushKey(0x301, sdlKey);
        }

        public void Key(int sdlKey)
        {
            KeyDown(sdlKey);
            Step();
            KeyUp(sdlKey);
            Step();
        }

        private static void PushKey(int type, int sdlKey)
        {
            byte[] e = new byte[56];
            BitConverter.GetBytes(type).CopyTo(e, 0);
            e[12] = (byte)(type == 0x300 ? 1 : 0);
            BitConverter.GetBytes(sdlKey).CopyTo(e, 20);
            SDL_PushEvent(e);
        }

        public void Type(string text)
        {
            byte[] e = new byte[56];
            BitConverter.GetBytes(0x303).CopyTo(e, 0);
            Encoding.UTF8.GetBytes(text).CopyTo(e, 12);
            SDL_PushEvent(e);
            Step();
        }

        public const int SDLK_RETURN = 13;
        public const int SDLK_ESCAPE = 27;
        public const int SDLK_BACKSPACE = 8;
        public const int SDLK_DOWN = 0x40000051;
        public const int SDLK_P = 'p';
    }
}
