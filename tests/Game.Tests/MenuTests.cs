/*
 * Walks the main menu with the arrow keys, the virtual stick and pad buttons, and reads the
 * selected index from the menu object by reflection. Entries are reached by index: 0 starts a
 * level, 1 opens the highscores and 2 opens the how-to-play slides. After each screen, the test
 * returns to the menu with B or through the pause menu.
 */
using IceCrush;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Game.Tests
{
    public class MenuTests
    {
        private static int Selected(TestGame game)
        {
            return (int)TestGame.Field(game.Menu, "selectedItem");
        }

        [Fact]
        public void ArrowsAndStickMoveTheSelectionAndEachEntryLeadsWhereTheCodeSendsIt()
        {
            using (TestGame game = new TestGame())
            {
                game.GoToMenu();
                game.Key(TestGame.SDLK_DOWN);
                Assert.Equal(1, Selected(game));
                game.Press(Buttons.LeftThumbstickDown);
                Assert.Equal(2, Selected(game));
                game.Press(Buttons.LeftThumbstickUp);
                Assert.Equal(1, Selected(game));

                // Enter chooses Highscores; B returns to the menu.
                game.Key(TestGame.SDLK_RETURN);
                game.StepUntil(() => game.Mode == Game1.EGMODE.GMODE_HIGHSCORE);
                game.Step(30);
                game.Press(Buttons.B);
                Assert.Equal(Game1.EGMODE.GMODE_MENU, game.Mode);
                game.WaitForMenu();

                // A chooses Start Game.
                Assert.Equal(0, Selected(game));
                // After coming back from the highscores, the selection is expected on entry 0, and
                // starting a level from there gives level 1.
                game.StartLevel();
                Assert.Equal(1, game.Get<int>("level"));

                game.Press(Buttons.Start);
                game.Press(Buttons.LeftThumbstickDown);
                game.Press(Buttons.A);
                game.WaitForMenu();
                game.Press(Buttons.Back);
                Assert.True(game.ExitRequested);
            }
        }

        [Fact]
        public void HowToPlayShowsFiveSlidesInTurnAndBReturns()
        {
            using (TestGame game = new TestGame())
            {
                game.GoToMenu();
                game.Key(TestGame.SDLK_DOWN);
                game.Key(TestGame.SDLK_DOWN);
                game.Press(Buttons.A);
                game.StepUntil(() => game.Mode == Game1.EGMODE.GMODE_HOWTOPLAY);
                // A moves one slide on from slide 0, and after slide 4 it wraps back to 0. Five
                // presses therefore show all five slides and end on the first.
                int[] slides = { 1, 2, 3, 4, 0 };
                foreach (int slide in slides)
                {
                    game.Press(Buttons.A);
                    game.Step(10);
                    Assert.Equal(slide, game.Get<int>("currentHowToPlayScreenIndex"));
                }
                game.Press(Buttons.B);
                Assert.Equal(Game1.EGMODE.GMODE_MENU, game.Mode);
            }
        }
    }
}
