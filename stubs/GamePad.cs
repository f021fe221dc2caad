// Stand-in for the Xbox game pad: one SDL virtual game controller that MonoGame's GamePad reports
// as the pad on PlayerIndex.One, played from the keyboard of the game window. The
// GamerServicesComponent stand-in plugs it in.
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Xna.Framework.Input
{
    public static class VirtualGamePad
    {
        // The buttons in SDL's game-controller order.
        private static readonly Buttons[] sdlButtons = { Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.Back, Buttons.BigButton, Buttons.Start, Buttons.LeftStick, Buttons.RightStick, Buttons.LeftShoulder, Buttons.RightShoulder, Buttons.DPadUp, Buttons.DPadDown, Buttons.DPadLeft, Buttons.DPadRight };

        private static readonly Keys[] keys = { Keys.A, Keys.B, Keys.X, Keys.Y, Keys.Enter, Keys.Escape, Keys.Space, Keys.LeftShift, Keys.W, Keys.S };
        private static readonly Buttons[] keyButtons = { Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.Start, Buttons.Back, Buttons.RightTrigger, Buttons.LeftTrigger, Buttons.LeftThumbstickUp, Buttons.LeftThumbstickDown };

        // The stick directions and triggers as SDL axes (LeftY down is positive), fully pressed and
        // at rest. SDL maps a trigger's whole range to 0..32767, so a released trigger rests at the
        // bottom of it.
        private static readonly Buttons[] axisButtons = { Buttons.LeftThumbstickUp, Buttons.LeftThumbstickDown, Buttons.LeftTrigger, Buttons.RightTrigger };
        private static readonly int[] axes = { 1, 1, 4, 5 };
        private static readonly short[] axisValues = { short.MinValue, short.MaxValue, short.MaxValue, short.MaxValue };
        private static readonly short[] restValues = { 0, 0, short.MinValue, short.MinValue };

        private static IntPtr joystick;

        /// <summary>
        /// Attaches the virtual pad and lets the keys of the game window press its buttons.
        /// </summary>
        internal static void Attach(GameWindow window)
        {
            int index = Sdl.SDL_JoystickAttachVirtual(1, 6, sdlButtons.Length, 0);
            joystick = Sdl.SDL_JoystickOpen(index);
            window.KeyDown += (sender, e) => SetFromKey(e.Key, true);
            window.KeyUp += (sender, e) => SetFromKey(e.Key, false);
        }

        private static void SetFromKey(Keys key, bool down)
        {
            int i = Array.IndexOf(keys, key);
            if (i >= 0)
            {
                Set(keyButtons[i], down);
            }
        }

        public static void Press(Buttons button)
        {
            Set(button, true);
        }

        public static void Release(Buttons button)
        {
            Set(button, false);
        }

        private static void Set(Buttons button, bool down)
        {
            int a = Array.IndexOf(axisButtons, button);
            if (a >= 0)
            {
                Sdl.SDL_JoystickSetVirtualAxis(joystick, axes[a], down ? axisValues[a] : restValues[a]);
            }
            else
            {
                Sdl.SDL_JoystickSetVirtualButton(joystick, Array.IndexOf(sdlButtons, button), down ? (byte)1 : (byte)0);
            }
        }
    }

    // The SDL library that MonoGame loaded: the copy in the output's runtimes folder on x64,
    // Debian's on arm64; both answer to this name.
    internal static class Sdl
    {
        private const string lib = "libSDL2-2.0.so.0";

        [DllImport(lib)]
        public static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);

        [DllImport(lib)]
        public static extern IntPtr SDL_JoystickOpen(int deviceIndex);

        [DllImport(lib)]
        public static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

        [DllImport(lib)]
        public static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        [StructLayout(LayoutKind.Sequential)]
        public struct SDL_DisplayMode
        {
            public uint format;
            public int w;
            public int h;
            public int refresh_rate;
            public IntPtr driverdata;
        }

        [DllImport(lib)]
        public static extern int SDL_GetCurrentDisplayMode(int displayIndex, out SDL_DisplayMode mode);
    }
}
