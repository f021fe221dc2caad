// Stand-in for the refresh rate of XNA's DisplayMode, which MonoGame's DisplayMode lacks: it reads
// the current mode of the first display from SDL.
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework.Graphics
{
    public static class DisplayModeExtensions
    {
        extension(DisplayMode mode)
        {
            public int RefreshRate
            {
                get
                {
                    Sdl.SDL_GetCurrentDisplayMode(0, out Sdl.SDL_DisplayMode current);
                    return current.refresh_rate;
                }
            }
        }
    }
}
