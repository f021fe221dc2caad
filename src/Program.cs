 
/*
 * Entry point that creates the game and runs its loop.
 */
namespace IceCrush
{
    static class Program
    {
        static private void Main(string[] args)
        {
            using (var game = new Game1())
                game.Run();
        }
    }
}
