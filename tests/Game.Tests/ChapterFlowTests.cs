/*
 * Drives the game through PlayerDriver.Play, which runs a scene with a semicolon-separated command
 * script and returns everything printed. The local Play splits that text at each "\n> " prompt, so
 * a test checks what one command printed by its position in the script. Die instead boots a
 * registered game scene in this process, calls MainGameScript.die directly and captures the
 * console, then restores the console, UNITY_WEB_ROOT and the ActionList statics in its finally
 * block. Tests in the "Engine" collection do not run in parallel with each other, and these tests
 * share engine state.
 */
using System;
using System.IO;
using System.Linq;
using SelbeRio.Interface;
using SelbeRio.Interface.InterfacePlayList;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Game.Tests.PlayerDriver;

namespace Game.Tests
{
    /// <summary>
    /// The jobs around the games: Intro, Outro, the chapter screen's play list, its movies, MainGameScript.die and the
    /// debug scene, played from the Player ("wait 3" at "DRM" lets the first-start intro movie end on the menu).
    /// </summary>
    [Collection("Engine")]
    public class ChapterFlowTests
    {
        /// <summary>
        /// Menu is one command and Chapter is two, so the first added command prints into s[2]
        /// after Menu and into s[3] after Chapter.
        /// </summary>
        private const string Menu = "wait 3;";
        private const string Chapter = Menu + "click capitol1;";

        /// <summary>Item k is what the k-th command printed (item 0: the start).</summary>
        private static string[] Play(string scene, string commands) => PlayerDriver.Play(scene, commands).Split("\n> ");

        /// <summary>
        /// Splitting on text gives one more piece than there are matches: "a[scene]b[scene]" splits
        /// into three pieces, so the count is 2.
        /// </summary>
        private static int Count(string output, string text) => output.Split(text).Length - 1;

        [Fact]
        public void IntroShowsTheEntrysPictureAndNarrationThenGoesOnOnceAtItsEndOnSkipOrBack()
        {
            // Outputs: s[2] click cap1_3, s[3] tree, s[4] wait 1, s[7] click skip, s[8] wait 1,
            // s[10] click cap1_5, s[11] click back, s[12] the last wait.
            string[] s = Play("DRM", Menu + "click cap1_3;tree;wait 1;load Interface;click cap1_2;click skip;wait 1;" +
                "load Interface;click cap1_5;click back;wait 1");
            Assert.Contains("[scene] Intro\n[audio] play \"c1c1i3\"", s[2]);
            // The tree holds c1i3 at the origin and no c1i1 or c2 lines, so only the chosen
            // entry's picture is on screen.
            Assert.Contains("c1i3 (0, 0) [SpriteRenderer(sprite=c1i3", Line(s[3], "c1i3"));
            Assert.True(Line(s[3], "c1i1") == "" && Line(s[3], "c2") == "");
            Assert.Contains("[scene] c1cap1_3", s[4]);
            Assert.Contains("[audio] stop \"c1c1i2\"\n[scene] c1cap1_2", s[7]);
            // Counting over the skip's output and the following wait's output together shows that
            // skipping loads the game once, and that the narration ending afterwards does not load
            // it a second time.
            Assert.Equal(1, Count(string.Concat(s[7], s[8]), "[scene]"));
            Assert.Contains("[audio] play \"c1c1i5\"", s[10]);
            Assert.Contains("[audio] stop \"c1c1i5\"\n[scene] Interface", s[11]);
            Assert.DoesNotContain("[scene]", s[12]);
        }

        [Fact]
        public void OutroPlaysTheEntrysNarrationReplayReloadsTheGameContinueReturnsToThePreviousScene()
        {
            // Outputs: s[4] play loads game c1cap1_1, s[5] Outro with its narration, s[6] replay
            // reloads the same game, s[8] continua returns to the chapter screen and s[9] is its
            // tree.
            string[] s = Play("DRM", Chapter + "click capitol1/2;click play;load Outro;click replay;load Outro;click continua;tree");
            Assert.Contains("[scene] c1cap1_1", s[4]);
            Assert.Contains("[scene] Outro\n[audio] play \"c1c1o1\"", s[5]);
            Assert.Contains("[scene] c1cap1_1", s[6]);
            Assert.Contains("[scene] Interface_Capitol", s[8]);
            // The indicator sits at (-5, 1), not at the (-7, 1) a freshly opened chapter screen
            // shows, so the screen keeps the earlier selection when the player comes back.
            Assert.StartsWith("indicator (-5, 1)", Line(s[9], "indicator"));
        }

        [Fact]
        public void ChapterScreenFollowsTheSelectionPlaysLessonsAndGamesAndGoesBackToTheMenuOrTheDemosBuyBox()
        {
            // Outputs: s[3] first tree, s[5] tree after selecting capitol1/4, s[7] lesson play,
            // s[8] its end after 2.5 seconds, s[11] game play, s[13] and s[14] two clicks on
            // capitol1/8, s[16] back, s[17] capitol2, s[18] play there, s[19] final tree.
            string[] s = Play("DRM", Chapter + "tree;click capitol1/4;tree;click capitol1/3;click play;wait 2.5;" +
                "load Interface_Capitol;click capitol1/2;click play;load Interface_Capitol;click capitol1/8;click capitol1/8;" +
                "load Interface_Capitol;click back;click capitol2;click play;tree");
            Assert.StartsWith("indicator (-7, 1)", Line(s[3], "indicator"));
            Assert.Contains("lessonLook (-7, 1)", s[3]);
            Assert.StartsWith("indicator (-5, -1)", Line(s[5], "indicator"));
            Assert.True(Line(s[5], "gameLook") != "" && Line(s[5], "lessonLook") == "");
            Assert.Contains("[scene] Movie\n[video] play c1l2.mp4", s[7]);
            // When the lesson movie ends, the next list item's game, c1cap1_2, loads without
            // another click.
            Assert.Contains("[scene] c1cap1_2", s[8]);
            Assert.Contains("[scene] c1cap1_1", s[11]);
            // The first click on an unselected item only moves the selection. A second click on
            // the same item plays it.
            Assert.DoesNotContain("[scene]", s[13]);
            Assert.Contains("[scene] c1cap1_4", s[14]);
            // The (\n|$) tail keeps "[scene] Interface_Capitol" from passing as a return to
            // Interface.
            Assert.Matches(@"\[scene\] Interface(\n|$)", s[16]);
            Assert.Contains("[scene] Interface_Capitol", s[17]);
            Assert.Matches(@"\[scene\] Interface(\n|$)", s[18]);
            Assert.Contains("questionPanel (", s[19]);
        }

        [Fact]
        public void MoviePlayerSkipsAndGoesBack()
        {
            // Outputs: s[4] play of c1l3, s[5] skip, s[8] play of c1l4, s[9] back. Skip moves on
            // to the next item's game, while back returns to the chapter screen.
            string[] s = Play("DRM", Chapter + "click capitol1/5;click play;click skip;load Interface_Capitol;click capitol1/7;click play;click back");
            Assert.Contains("[video] play c1l3.mp4", s[4]);
            Assert.Contains("[scene] c1cap1_3", s[5]);
            Assert.Contains("[video] play c1l4.mp4", s[8]);
            Assert.Contains("[scene] Interface_Capitol", s[9]);
        }

        /// <summary>
        /// In-process: a play-list game "cap1game&lt;n&gt;" holding a MainGameScript dies with chapter 0 under way at action
        /// next, then the movie's button is clicked and the debug scene loaded. Returns what was printed.
        /// </summary>
        private static string Die(int game, int next, int state, string button)
        {
            // The caller's UNITY_WEB_ROOT and console writer are saved first, so the finally block
            // can put them back even if a step throws.
            string webRoot = Environment.GetEnvironmentVariable("UNITY_WEB_ROOT");
            TextWriter console = Console.Out;
            StringWriter printed = new StringWriter();
            try
            {
                Environment.SetEnvironmentVariable("UNITY_WEB_ROOT", "http://127.0.0.1:9");
                DataHome.Fresh();
                Console.SetOut(printed);
                Player.Program.RegisterScenes();
                Engine.RegisterScene("cap1game" + game, () => new GameObject("game").AddComponent<MainGameScript>());
                // The chapter statics are set before Boot, so the game starts as item next of
                // chapter 0's play list. The finally block resets them to 0 and -1, not to any
                // earlier values.
                ActionList.currentChapterIndex = 0;
                ActionList.currentChapter.currentIndex = next;
                Engine.Boot("cap1game" + game);
                Engine.Step();
                MainGameScript script = UnityEngine.Object.FindAnyObjectByType<MainGameScript>();
                // die is called twice on purpose: the second call should only print the one-time
                // warning.
                script.die(state);
                script.die(state);
                // 2.5 seconds let the outcome movie start, and Dump prints the tree so its restart
                // and continue buttons show in the output before the named button is clicked.
                Engine.Run(2.5f);
                Engine.Dump();
                Engine.Click(Engine.Find(button));
                Engine.Run(0.1f);
                // Loading Debug and dumping again prints the debug indicator that reflects the
                // game's outcome.
                SceneManager.LoadScene("Debug");
                Engine.Run(0.1f);
                Engine.Dump();
                return printed.ToString();
            }
            finally
            {
                Console.SetOut(console);
                Environment.SetEnvironmentVariable("UNITY_WEB_ROOT", webRoot);
                ActionList.currentChapter.currentIndex = 0;
                ActionList.currentChapterIndex = -1;
                Engine.Reset();
            }
        }

        [Fact]
        public void DieEndsAPlayListGameWithItsOutcomeMovieThenTheListGoesOnAndTheDebugIndicatorShowsIt()
        {
            // Each After gets the position the previous one returned, so the chain checks order as
            // well as presence. Game 2 at item 4 is won with state 1: gameOver analytics, the
            // repeated-die warning, the c1o2g movie and its buttons, then continue plays lesson
            // movie c1l3 and the state sprite is green.
            string won = Die(2, 4, 1, "continue");
            int at = PlayerDriver.After(won, "[analytics] gameOver {\"game\":\"cap1game2\",\"state\":1}");
            PlayerDriver.After(won, "[warning] Cannot call die more than 1 time!!!", at);
            at = PlayerDriver.After(won, "[video] play c1o2g.mp4", PlayerDriver.After(won, "[scene] Movie", at));
            at = PlayerDriver.After(won, "restart (", at);
            at = PlayerDriver.After(won, "continue (", at);
            at = PlayerDriver.After(won, "[video] play c1l3.mp4", PlayerDriver.After(won, "[scene] Movie", at));
            PlayerDriver.After(won, "state (7, 4) [SpriteRenderer(sprite=state color=(0.00,1.00,0.00,1.00)", at);

            // Lost with state 0: the c1o2b movie plays, restart reloads the same game c1cap1_2,
            // and the debug colour is red.
            string lost = Die(2, 4, 0, "restart");
            at = PlayerDriver.After(lost, "[video] play c1o2b.mp4");
            at = PlayerDriver.After(lost, "[scene] c1cap1_2", at);
            PlayerDriver.After(lost, "color=(1.00,0.00,0.00,1.00)", at);

            // Game 8 at item 16 gets its c1o8g movie, and continue then returns to the chapter
            // screen instead of playing another item.
            string last = Die(8, 16, 1, "continue");
            at = PlayerDriver.After(last, "[video] play c1o8g.mp4");
            PlayerDriver.After(last, "[scene] Interface_Capitol", at);
        }

        [Fact]
        public void DebugSceneButtonsLoadTheirScenes()
        {
            // Outputs: s[1] tree, s[2] click c1cap1_1, s[4] click Outro. The tree also lists a
            // c1cap2_7 button.
            string[] s = Play("Debug", "tree;click c1cap1_1;load Debug;click Outro");
            Assert.Contains("Text (0, 0) [Text(\"c1cap2_7\")]", s[1]);
            Assert.Contains("[scene] c1cap1_1", s[2]);
            Assert.Contains("[scene] Outro", s[4]);
        }

        [Fact]
        public void FullRoundFromTheMenuThroughIntroGameAndOutroBackToTheMenu()
        {
            // Each round clicks the three circles and then waits. Three rounds end the game with
            // "bine" played once per round, hence the count of 3.
            const string Round = "click cerc1;click cerc2;click cerc3;wait 1.5;";
            string output = PlayerDriver.Play("DRM", Menu + "click cap1_1;wait 1;" + Round + Round + Round + "click continua;tree");
            int at = PlayerDriver.After(output, "[scene] Interface");
            // Each needle includes the "> command" prompt, so every scene load is tied to the
            // command that caused it.
            at = PlayerDriver.After(output, "> click cap1_1\n[scene] Intro\n[audio] play \"c1c1i1\"", at);
            at = PlayerDriver.After(output, "> wait 1\n[scene] c1cap1_1", at);
            at = PlayerDriver.After(output, "[log] END GAME GOOD!\n[scene] Outro\n[audio] play \"c1c1o1\"", at);
            at = PlayerDriver.After(output, "> click continua\n[scene] Interface", at);
            PlayerDriver.After(output, "cap1_1 (-7, 1)", at);
            Assert.Equal(3, Count(output, "[audio] play \"bine\""));
        }
    }
}
