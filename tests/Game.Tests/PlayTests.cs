/*
 * Starts a level in a TestGame and sets up the field directly by clearing the blocks and placing
 * chosen block types in chosen columns. Paddles and bonus shots are fired with pad buttons and
 * triggers, and the test steps until the outcome shows. Game fields without public access are read
 * and written by name through TestGame, and one private method is called by reflection. A green
 * block is often placed in column 0 so the field does not empty when the target breaks, since the
 * level test shows that clearing the lower half ends the level.
 */
using System.Linq;
using System.Reflection;
using IceCrush;
using Microsoft.Xna.Framework.Input;
using Xunit;
using EBlockType = IceCrush.Game1.EBlockType;

namespace Game.Tests
{
    public class PlayTests
    {
        private static TestGame StartLevel()
        {
            TestGame game = new TestGame();
            game.GoToMenu();
            game.StartLevel();
            return game;
        }

        private static bool PaddlesInFlight(TestGame game)
        {
            return game.Blocks.Any(b => b.isThere && b.isShoot);
        }

        [Fact]
        public void PaddlesMatchTheirColourBreakOnAnotherAndSpecialsClearTheirColour()
        {
            using (TestGame game = StartLevel())
            {
                // The starting pile falls to the ground.
                game.Step(100);
                Assert.True(game.Blocks.Count(b => b.isThere) >= 21);
                Assert.Contains(game.Blocks, b => b.isThere && b.realpos.Y == 942f);

                // A new block may start over any of the seven columns.
                bool[] started = new bool[7];
                // With emittSpeed at 0 on an empty field, exactly one block appears in the next
                // step, and its column is recorded. If the seven columns were equally likely, the
                // chance that 150 draws miss one of them would be about 7 × (6/7)^150, below one
                // in a billion.
                for (int i = 0; i < 150; i++)
                {
                    game.ClearBlocks();
                    game.Set("emittSpeed", 0f);
                    game.Step();
                    started[game.Blocks.Single(b => b.isThere).column] = true;
                }
                Assert.All(started, Assert.True);

                game.ClearBlocks();
                game.Place(EBlockType.EBLOCKTYPE_GREEN, 0);
                Game1.CBlocks red = game.Place(EBlockType.EBLOCKTYPE_RED, 6);
                int score = game.Score;
                // B fires a red paddle, which breaks the matching red block and adds 10 points.
                game.Press(Buttons.B);
                Assert.Contains(game.Blocks, b => b.isThere && b.isShoot && b.type == EBlockType.EBLOCKTYPE_RED);
                game.StepUntil(() => red.isThere == false, 100);
                Assert.Equal(score + 10, game.Score);
                Assert.False(PaddlesInFlight(game));

                // A wrong colour breaks the paddle and drops one more block.
                Game1.CBlocks blue = game.Place(EBlockType.EBLOCKTYPE_BLUE, 6);
                int count = game.Get<int>("blocksCount");
                // Y's paddle does not match blue: the blue block stays, and blocksCount goes up by
                // one.
                game.Press(Buttons.Y);
                game.StepUntil(() => PaddlesInFlight(game) == false, 100);
                Assert.True(blue.isThere);
                Assert.Equal(count + 1, game.Get<int>("blocksCount"));

                game.ClearBlocks();
                Game1.CBlocks[] colours = new Game1.CBlocks[4];
                for (int i = 0; i < 4; i++)
                {
                    colours[i] = game.Place((EBlockType)i, i + 1);
                }
                Game1.CBlocks special = game.Place(EBlockType.EBLOCKTYPE_SPECIAL, 6);
                game.Press(Buttons.X);
                game.StepUntil(() => special.isThere == false, 100);
                foreach (Game1.CBlocks block in colours)
                {
                    // Only blocks of the special's bombtype are gone; every other block is still
                    // there.
                    Assert.Equal(block.type != special.bombtype, block.isThere);
                }
            }
        }

        [Fact]
        public void FiveMatchesWithinTwoSecondsMakeAComboWorthTenBonusSeconds()
        {
            using (TestGame game = StartLevel())
            {
                game.ClearBlocks();
                game.Place(EBlockType.EBLOCKTYPE_GREEN, 0);
                for (int column = 1; column <= 6; column++)
                {
                    game.Place(EBlockType.EBLOCKTYPE_RED, column);
                }
                float bonus = game.Get<float>("bonusTime");
                float played = game.Get<float>("gameTime");

                // The first match after a pause starts a new count.
                game.Set("comboTime", 3f);
                // Five B paddles, eight steps apart, hit five of the six reds in turn, so that all
                // five matches fall inside the window.
                for (int i = 0; i < 5; i++)
                {
                    game.Press(Buttons.B);
                    game.Step(8);
                }
                game.StepUntil(() => PaddlesInFlight(game) == false, 100);
                game.Step(60);

                // The gain is the combined change of bonusTime and gameTime, and it is accepted
                // within half a second of ten.
                float gained = game.Get<float>("bonusTime") - bonus + game.Get<float>("gameTime") - played;
                Assert.InRange(gained, 9.5f, 10.5f);
            }
        }

        [Fact]
        public void TheBonusBarGivesBombsPastFourHundredAndTheSuperShotPastNineHundred()
        {
            using (TestGame game = StartLevel())
            {
                game.ClearBlocks();
                game.Place(EBlockType.EBLOCKTYPE_GREEN, 0);
                Game1.CBlocks red = game.Place(EBlockType.EBLOCKTYPE_RED, 6);
                // Starting from 390, one red match lifts the bar past 400, and bonusShot 2 marks
                // the bomb stage.
                game.Set("barWidth", 390f);
                game.Press(Buttons.B);
                game.StepUntil(() => red.isThere == false, 100);
                Assert.Equal(2, game.Get<int>("bonusShot"));

                // A trigger drops a bomb for each 400 of the bar; it blows up after 5 s and clears
                // the blocks around it.
                game.ClearBlocks();
                Game1.CBlocks[] row = new Game1.CBlocks[7];
                for (int column = 0; column < 7; column++)
                {
                    row[column] = game.Place(EBlockType.EBLOCKTYPE_YELLOW, column);
                }
                // A bar of 820 covers two bombs: after the first trigger bonusShot is still 2, and
                // after the second it drops to 0.
                game.Set("barWidth", 820f);
                game.Press(Buttons.RightTrigger);
                Game1.CBlocks bomb = game.Blocks.Single(b => b.isThere && b.type == EBlockType.EBLOCKTYPE_BOMB);
                Assert.Equal(2, game.Get<int>("bonusShot"));
                // After 200 steps the bomb is still waiting out its five seconds, and up to 60
                // more steps are allowed for it to go off.
                game.Step(200);
                Assert.True(bomb.isThere);
                game.StepUntil(() => bomb.isThere == false, 60);
                for (int column = 0; column < 7; column++)
                {
                    // Blocks one column or less from the bomb are cleared, and blocks two or more
                    // columns away stay.
                    Assert.Equal(System.Math.Abs(column - bomb.column) >= 2, row[column].isThere);
                }
                game.Press(Buttons.RightTrigger);
                Assert.Contains(game.Blocks, b => b.isThere && b.type == EBlockType.EBLOCKTYPE_BOMB);
                Assert.Equal(0, game.Get<int>("bonusShot"));

                // A paddle sets a bomb off at once.
                game.ClearBlocks();
                game.Place(EBlockType.EBLOCKTYPE_GREEN, 0);
                Game1.CBlocks near = game.Place(EBlockType.EBLOCKTYPE_BLUE, 5);
                bomb = game.Place(EBlockType.EBLOCKTYPE_BOMB, 6);
                game.Press(Buttons.Y);
                game.StepUntil(() => bomb.isThere == false, 30);
                // The blue block next to the bomb is gone as soon as Y's paddle sets the bomb off,
                // without the five-second wait.
                Assert.False(near.isThere);

                // Past 900 a trigger throws the super shot, which breaks every block it passes.
                game.ClearBlocks();
                game.Place(EBlockType.EBLOCKTYPE_GREEN, 0);
                red = game.Place(EBlockType.EBLOCKTYPE_RED, 6);
                // Starting from 850, the red match lifts the bar past 900, and bonusShot 1 marks
                // the super-shot stage.
                game.Set("barWidth", 850f);
                game.Press(Buttons.B);
                game.StepUntil(() => red.isThere == false, 100);
                Assert.Equal(1, game.Get<int>("bonusShot"));
                // column % 4 gives the wall the types 1, 2, 3, 0 and 1 in columns 1 to 5. Only a
                // shot that breaks every block it passes can clear them all.
                Game1.CBlocks[] wall = Enumerable.Range(1, 5).Select(column => game.Place((EBlockType)(column % 4), column)).ToArray();
                game.Press(Buttons.LeftTrigger);
                Assert.Contains(game.Blocks, b => b.isThere && b.isShoot && b.type == EBlockType.EBLOCKTYPE_SHOT);
                game.StepUntil(() => wall.All(block => block.isThere == false), 100);
            }
        }

        [Fact]
        public void ClearingTheLowerHalfCompletesTheLevelPaysTheBonusAndANextLevelFollows()
        {
            using (TestGame game = StartLevel())
            {
                game.ClearBlocks();
                Game1.CBlocks red = game.Place(EBlockType.EBLOCKTYPE_RED, 6);
                game.Press(Buttons.B);
                // With only the red block on a cleared field, breaking it empties the lower half
                // and completes the level.
                game.StepUntil(() => game.Get<bool>("levelDone"), 100);

                int score = game.Score;
                // The remaining bonus time, cut down to whole seconds, is paid at 500 points a
                // second while A drains the timer; for example, 85 seconds would add 42,500.
                int bonus = (int)game.Get<float>("bonusTime");
                Assert.InRange(bonus, 80, 90);
                game.Press(Buttons.A);
                game.StepUntil(() => game.Get<float>("bonusTime") < 1f, 200);
                Assert.Equal(score + bonus * 500, game.Score);

                game.Press(Buttons.A);
                // A second A press starts level 2, which begins with 22 blocks and keeps the score
                // unchanged.
                Assert.Equal(2, game.Get<int>("level"));
                Assert.False(game.Get<bool>("levelDone"));
                Assert.Equal(score + bonus * 500, game.Score);
                Assert.Equal(22, game.Get<int>("blocksCount"));

                // A thousand destroyed blocks also end a level.
                Game1.destroyedBlocks = 0;
                // destroyedBlocks is a static field of Game1. Setting it to 0 ends the level on
                // the very next step.
                game.Step();
                Assert.True(game.Get<bool>("levelDone"));
            }
        }

        [Fact]
        public void PauseHoldsTheLevelResumeGoesOnAndMainMenuLeaves()
        {
            using (TestGame game = StartLevel())
            {
                // A block high over an empty field falls for well over a second.
                game.ClearBlocks();
                // The third argument places the block high above an empty field, so it is still
                // falling after five steps.
                Game1.CBlocks falling = game.Place(EBlockType.EBLOCKTYPE_RED, 3, 6);
                game.Step(5);
                Assert.True(falling.velocity.Y > 0f);
                game.Press(Buttons.Start);
                Assert.True(game.Get<bool>("pause"));
                float y = falling.realpos.Y;
                game.Step(20);
                Assert.Equal(y, falling.realpos.Y);

                game.Press(Buttons.A);
                Assert.False(game.Get<bool>("pause"));
                game.Step(5);
                Assert.True(falling.realpos.Y > y);

                // The P key pauses the game just as Start does. Down and A then choose the pause
                // menu's second entry, which leads back to the main menu.
                game.Key(TestGame.SDLK_P);
                Assert.True(game.Get<bool>("pause"));
                game.Press(Buttons.LeftThumbstickDown);
                game.Press(Buttons.A);
                Assert.Equal(Game1.EGMODE.GMODE_MENU, game.Mode);
            }
        }

        [Fact]
        public void MoreThanFortyFiveBlocksStartTheCountdownToGameOver()
        {
            using (TestGame game = StartLevel())
            {
                // addBlock is private, so it is looked up by reflection as the overload that takes
                // one int. Adding 30 blocks to those already on the field passes the limit of 45.
                typeof(Game1).GetMethod("addBlock", BindingFlags.NonPublic | BindingFlags.Instance, new[] { typeof(int) }).Invoke(game, new object[] { 30 });
                game.Step(10);
                // endTimer below 10 after ten steps shows that the countdown to game over has
                // begun.
                Assert.True(game.Get<float>("endTimer") < 10f);
                game.StepUntil(() => game.Mode == Game1.EGMODE.GMODE_GAMEOVER, 300, 40);

                game.Step(20);
                game.Key(TestGame.SDLK_RETURN);
                Assert.Equal(Game1.EGMODE.GMODE_MENU, game.Mode);
            }
        }
    }
}
