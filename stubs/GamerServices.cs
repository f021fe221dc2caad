// Stand-in for the Xbox Guide and gamer services (Microsoft.Xna.Framework.GamerServices), which
// MonoGame does not have. It signs in one offline local profile, prints its prompts and message
// boxes to the console, takes the prompt's text from the game window, and answers every purchase
// as unpaid: no Xbox LIVE, marketplace or billing service is behind it. Only the members that the
// game calls are here.
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon
    {
        Alert
    }

    /// <summary>
    /// Runs the Guide's pending work on the game's thread and plugs in the game pad stand-in.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game)
        {
        }

        public override void Initialize()
        {
            Game.Window.TextInput += Guide.OnTextInput;
            Game.Window.KeyDown += Guide.OnKeyDown;
            Game.Window.KeyUp += Guide.OnKeyUp;
            // The game's own class is the one that derives from Game.
            Type gameType = Game.GetType();
            while (gameType.BaseType != typeof(Game))
            {
                gameType = gameType.BaseType;
            }
            StorageDevice.gameName = gameType.Assembly.GetName().Name;
            VirtualGamePad.Attach(Game.Window);
            base.Initialize();
        }

        public override void Update(GameTime gameTime)
        {
            Guide.Update();
        }
    }

    public abstract class Gamer
    {
        private static readonly List<SignedInGamer> signedInGamers = new List<SignedInGamer>();

        public static IEnumerable<SignedInGamer> SignedInGamers
        {
            get { return signedInGamers; }
        }

        public string Gamertag { get; internal set; }

        /// <summary>
        /// Signs the OS user in as an offline profile on the first player index that has none.
        /// </summary>
        internal static void SignInLocalProfile()
        {
            for (PlayerIndex index = PlayerIndex.One; index <= PlayerIndex.Four; index++)
            {
                if (signedInGamers.Exists(gamer => gamer.PlayerIndex == index) == false)
                {
                    signedInGamers.Add(new SignedInGamer { Gamertag = Environment.UserName, PlayerIndex = index });
                    return;
                }
            }
        }
    }

    public class SignedInGamer : Gamer
    {
        public PlayerIndex PlayerIndex { get; internal set; }

        // There is no Xbox LIVE here: every profile is an offline one.
        public bool IsSignedInToLive
        {
            get { return false; }
        }
    }

    internal class GuideResult : IAsyncResult
    {
        public GuideResult(object state)
        {
            AsyncState = state;
        }

        public object Value;
        public object AsyncState { get; }
        public bool IsCompleted { get; set; }
        public bool CompletedSynchronously { get; set; }
        public System.Threading.WaitHandle AsyncWaitHandle
        {
            get { return null; }
        }
    }

    public static class Guide
    {
        // The open Guide's work: it returns true once it is done and its callback has run.
        private static Func<bool> pending;
        private static bool closing;

        private static StringBuilder typedText;
        private static Keys closingKey = Keys.None;
        private static bool? accepted;

        /// <summary>
        /// True while a prompt is open, and on the frame after its callback has run.
        /// </summary>
        public static bool IsVisible { get; private set; }

        /// <summary>
        /// Nothing here can be bought, so the game is in trial. Only a test changes this.
        /// </summary>
        public static bool SimulateTrialMode { get; set; } = true;

        public static bool IsTrialMode
        {
            get { return SimulateTrialMode; }
        }

        private static void Open(Func<bool> work)
        {
            pending = work;
            closing = false;
            IsVisible = true;
        }

        internal static void Update()
        {
            if (closing)
            {
                closing = false;
                IsVisible = false;
            }
            else if (pending != null && pending())
            {
                pending = null;
                closing = true;
            }
        }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
            Open(() =>
            {
                Gamer.SignInLocalProfile();
                return true;
            });
        }

        public static IAsyncResult BeginShowKeyboardInput(PlayerIndex player, string title, string description, string defaultText, AsyncCallback callback, object state)
        {
            Console.WriteLine(title + ": " + description + " (type into the game window, Enter accepts, Escape cancels)");
            GuideResult result = new GuideResult(state);
            typedText = new StringBuilder(defaultText ?? "");
            closingKey = Keys.None;
            accepted = null;
            Open(() =>
            {
                if (accepted == null)
                {
                    return false;
                }
                result.Value = accepted == true ? typedText.ToString() : null;
                typedText = null;
                Complete(result, callback);
                return true;
            });
            return result;
        }

        public static string EndShowKeyboardInput(IAsyncResult result)
        {
            return (string)((GuideResult)result).Value;
        }

        internal static void OnTextInput(object sender, TextInputEventArgs e)
        {
            if (typedText != null && char.IsControl(e.Character) == false)
            {
                typedText.Append(e.Character);
            }
        }

        internal static void OnKeyDown(object sender, InputKeyEventArgs e)
        {
            if (typedText == null)
            {
                return;
            }
            if (e.Key == Keys.Back && typedText.Length > 0)
            {
                typedText.Length--;
            }
            else if (e.Key == Keys.Enter || e.Key == Keys.Escape)
            {
                closingKey = e.Key;
            }
        }

        // Enter and Escape act when released, so the game never sees the key that closed the prompt.
        internal static void OnKeyUp(object sender, InputKeyEventArgs e)
        {
            if (typedText != null && e.Key == closingKey)
            {
                accepted = e.Key == Keys.Enter;
            }
        }

        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons, int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            Console.WriteLine(title + ": " + text);
            GuideResult result = new GuideResult(state);
            result.Value = focusButton;
            Open(() =>
            {
                Complete(result, callback);
                return true;
            });
            return result;
        }

        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return (int?)((GuideResult)result).Value;
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
            Console.WriteLine("No marketplace is reachable here: nothing was bought and the game stays in trial.");
        }

        /// <summary>
        /// Completes at once with the one local storage device.
        /// </summary>
        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            GuideResult result = new GuideResult(state);
            result.Value = new StorageDevice();
            result.CompletedSynchronously = true;
            Complete(result, callback);
            return result;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            return (StorageDevice)((GuideResult)result).Value;
        }

        private static void Complete(GuideResult result, AsyncCallback callback)
        {
            result.IsCompleted = true;
            if (callback != null)
            {
                callback(result);
            }
        }
    }
}
