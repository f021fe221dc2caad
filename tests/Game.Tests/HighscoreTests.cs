/*
 * Plays levels to chosen scores, answers the Guide's name prompt from the keyboard, and then reads
 * the highscore table out of the game by reflection and checks the save file. An entry is found by
 * its rank in the table's score array, and its name and points are read from that entry's fields.
 * PlayTo and Answer are called in turn: PlayTo leaves the level through the pause menu, and Answer
 * expects the prompt to be showing.
 */
using System;
using System.IO;
using System.Text;
using IceCrush;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Game.Tests
{
    public class HighscoreTests
    {
        private static object Entry(TestGame game, int rank)
        {
            return ((Array)TestGame.Field(game.Get<object>("Highscore"), "score")).GetValue(rank);
        }

        private static string Name(TestGame game, int rank)
        {
            return (string)TestGame.Field(Entry(game, rank), "name");
        }

        private static uint Points(TestGame game, int rank)
        {
            return (uint)TestGame.Field(Entry(game, rank), "score");
        }

        /// <summary>
        /// Plays a level to the given score and leaves it through the pause menu, which asks for
        /// the highscore entry back in the menu.
        /// </summary>
        private static void PlayTo(TestGame game, int score)
        {
            game.StartLevel();
            game.Set("score", score);
            // Start pauses, the stick moves down to the pause menu's second entry, and A chooses
            // it, which leads back to the main menu.
            game.Press(Buttons.Start);
            game.Press(Buttons.LeftThumbstickDown);
            game.Press(Buttons.A);
            game.StepUntil(() => game.Mode == Game1.EGMODE.GMODE_MENU);
            game.Step();
        }

        private static void Answer(TestGame game, string typed, int closingKey)
        {
            Assert.True(Guide.IsVisible);
            if (typed != null)
            {
                // Forty backspaces clear a default text of up to forty characters, because the
                // Guide shortens the text by one on each Back while the text is not empty.
                for (int i = 0; i < 40; i++)
                {
                    game.Key(TestGame.SDLK_BACKSPACE);
                }
                game.Type(typed);
            }
            // The Guide answers on the release of Enter or Escape: Enter hands back the typed
            // text, and Escape hands back null.
            game.Key(closingKey);
            game.WaitForMenu();
        }

        [Fact]
        public void NewHighscoreTakesTheGamersNameIsSavedAtOnceAndKeptForTheNextStart()
        {
            string folder;
            using (TestGame game = new TestGame())
            {
                folder = game.SaveFolder;
                game.GoToMenu();
                PlayTo(game, 500);
                // With no typing, the default text is kept, and the entry is expected under the OS
                // user name that the offline profile took as its gamertag.
                Answer(game, null, TestGame.SDLK_RETURN);

                Assert.Equal(Environment.UserName, Name(game, 0));
                Assert.Equal(500u, Points(game, 0));
                Assert.Equal("TorleRio", Name(game, 1));
                Assert.Contains(Environment.UserName, File.ReadAllText(game.SaveFile, Encoding.UTF8));

                // The table is written again when the game is left from the menu.
                File.Delete(game.SaveFile);
                // The file is deleted first, so finding the name in it again shows that leaving
                // from the menu writes the table anew.
                game.Press(Buttons.Back);
                Assert.True(game.ExitRequested);
                game.Leave();
                Assert.Contains(Environment.UserName, File.ReadAllText(game.SaveFile, Encoding.UTF8));
            }

            // The second game reads the same save folder, so the entry has to come back from disk.
            using (TestGame game = new TestGame(folder))
            {
                game.GoToMenu();
                Assert.Equal(Environment.UserName, Name(game, 0));
                Assert.Equal(500u, Points(game, 0));
            }
        }

        [Fact]
        public void TypedNameKeepsFifteenCharactersTheFontHasAndEscapeGivesAnEmptyName()
        {
            using (TestGame game = new TestGame())
            {
                game.GoToMenu();
                PlayTo(game, 500);
                Answer(game, "Zoë Abcdefghijklmnop", TestGame.SDLK_RETURN);
                // The first fifteen characters are "Zoë Abcdefghijk". Dropping the ë, which the
                // font lacks, leaves the fourteen characters that are expected.
                Assert.Equal("Zo Abcdefghijk", Name(game, 0));

                PlayTo(game, 400);
                Answer(game, "Ignored", TestGame.SDLK_ESCAPE);
                // Escape makes EndShowKeyboardInput return null. The entry is still expected, with
                // an empty name and its 400 points.
                Assert.Equal("", Name(game, 1));
                Assert.Equal(400u, Points(game, 1));
                Assert.False(game.ExitRequested);

                // A score that only ties the lowest entry asks for no name.
                PlayTo(game, 102);
                Assert.False(Guide.IsVisible);
            }
        }

        [Fact]
        public void EachHighscoreOfARunIsRecordedUnderItsOwnPromptsName()
        {
            using (TestGame game = new TestGame())
            {
                game.GoToMenu();
                PlayTo(game, 500);
                Answer(game, "FIRST", TestGame.SDLK_RETURN);
                PlayTo(game, 400);
                Answer(game, "SECOND", TestGame.SDLK_RETURN);

                // Each prompt's text goes with its own score: FIRST with 500 at rank 0, and SECOND
                // with 400 at rank 1.
                Assert.Equal("FIRST", Name(game, 0));
                Assert.Equal("SECOND", Name(game, 1));
                string saved = File.ReadAllText(game.SaveFile, Encoding.UTF8);
                Assert.Contains("FIRST", saved);
                Assert.Contains("SECOND", saved);
            }
        }

        [Fact]
        public void AShortSaveFileLeavesTheDefaultTableAndIsWrittenOverLater()
        {
            using (TestGame game = new TestGame())
            {
                Directory.CreateDirectory(Path.GetDirectoryName(game.SaveFile));
                // Three bytes are too few for a table, so loading keeps the default one. The test
                // checks its top name and its lowest score, 100 at rank 9.
                File.WriteAllBytes(game.SaveFile, new byte[] { 8, 84, 111 });
                game.GoToMenu();
                Assert.Equal("TorleRio", Name(game, 0));
                Assert.Equal(100u, Points(game, 9));

                PlayTo(game, 500);
                Answer(game, "NEW", TestGame.SDLK_RETURN);
                Assert.Contains("NEW", File.ReadAllText(game.SaveFile, Encoding.UTF8));
            }
        }
    }
}
