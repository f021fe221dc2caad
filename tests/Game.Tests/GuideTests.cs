using IceCrush;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Game.Tests
{
    public class GuideTests
    {
        [Fact]
        public void StartSignsInAndTheLogoScreensLeadToTheMenu()
        {
            using (TestGame game = new TestGame())
            {
                game.Step(5);
                game.Press(Buttons.Start);
                game.StepUntil(() => game.Mode == Game1.EGMODE.GMODE_TORLERIO);
                Assert.Contains(Gamer.SignedInGamers, gamer => gamer.PlayerIndex == Microsoft.Xna.Framework.PlayerIndex.One);

                // Each logo screen ends after 5 s; A skips the second one.
                game.StepUntil(() => game.Mode == Game1.EGMODE.GMODE_IXMETIX, 300);
                game.Press(Buttons.A);
                Assert.Equal(Game1.EGMODE.GMODE_MENU, game.Mode);
            }
        }
    }
}
