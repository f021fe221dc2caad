/*
 * Plays a TestGame through the start screen, the logo screens and the main menu to check what the
 * Guide gives the game: a signed-in profile, a message box for Buy, and a Buy entry that is listed
 * only in trial mode. Trial mode is the static Guide.SimulateTrialMode, so any test that turns it
 * off does so through Bought. Bought puts it back even when an assertion throws, so later tests in
 * the same process still start in trial.
 */
using System;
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
                // Gamer's signed-in list is static and nothing in Gamer removes entries, so a
                // profile signed in by an earlier test in the same process also passes this check.
                Assert.Contains(Gamer.SignedInGamers, gamer => gamer.PlayerIndex == Microsoft.Xna.Framework.PlayerIndex.One);

                // Each logo screen ends after 5 s; A skips the second one.
                game.StepUntil(() => game.Mode == Game1.EGMODE.GMODE_IXMETIX, 300);
                game.Press(Buttons.A);
                Assert.Equal(Game1.EGMODE.GMODE_MENU, game.Mode);
            }
        }

        private static int MenuEntries(TestGame game)
        {
            return (int)TestGame.Field(game.Menu, "count");
        }

        private static void Bought(Action action)
        {
            try
            {
                Guide.SimulateTrialMode = false;
                action();
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
        }

        [Fact]
        public void BuyInTrialShowsTheErrorBoxAndOnlyATestSwitchingTrialOffDropsTheEntry()
        {
            using (TestGame game = new TestGame())
            {
                game.GoToMenu();
                Assert.Equal(4, MenuEntries(game));

                // Choosing Buy, the last entry, or Y on the pad shows the message box and the
                // menu goes on.
                for (int i = 0; i < 3; i++)
                {
                    game.Key(TestGame.SDLK_DOWN);
                }
                Assert.Equal((int)Game1.EMenuItems.EMENUITEM_BUY, (int)TestGame.Field(game.Menu, "selectedItem"));
                // Buy is chosen two ways in turn: with Return held on the keyboard, and with Y
                // held on the virtual pad.
                Action[] buys = { () => game.KeyDown(TestGame.SDLK_RETURN), () => VirtualGamePad.Press(Buttons.Y) };
                foreach (Action buy in buys)
                {
                    buy();
                    game.Step();
                    // The Guide keeps IsVisible true until the update after the one that ran the
                    // box's callback, so the box can still be seen one step after the choice.
                    Assert.True(Guide.IsVisible);
                    game.KeyUp(TestGame.SDLK_RETURN);
                    VirtualGamePad.Release(Buttons.Y);
                    game.WaitForMenu();
                    Assert.Equal(4, MenuEntries(game));
                }

                Bought(() =>
                {
                    game.Step();
                    // Once trial mode is off, the menu drops from 4 entries to 3 on the next step,
                    // without leaving the menu.
                    Assert.Equal(3, MenuEntries(game));
                });
            }

            // Bought before the start screen is left: the menu never shows Buy.
            using (TestGame game = new TestGame())
            {
                Bought(() =>
                {
                    game.GoToMenu();
                    Assert.Equal(3, MenuEntries(game));
                });
            }
        }
    }
}
