/*
 * Creates a test game, steps it five frames and checks that it has reached the start mode.
 */
using IceCrush;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void GameLoadsItsContentAndReachesTheStartScreen()
        {
            using (TestGame game = new TestGame())
            {
                // Five default steps of 20 milliseconds each advance 100 milliseconds of game
                // time.
                game.Step(5);
                Assert.Equal(Game1.EGMODE.GMODE_START, game.Mode);
            }
        }
    }
}
