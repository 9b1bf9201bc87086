/*
 * Drives the chapter-2 scenes the same way as the chapter-1 tests: one PlayToEnd script per game,
 * with s[0] the output of loading the scene and s[k] that of the k-th command. Besides click, wait
 * and tree, the runner and skier scripts use key commands such as key Space. The positions checked
 * are world positions, as the TablePiecesGame numbers show, so they can be traced to the
 * placements in the Player scene files.
 */
using Xunit;
using static Game.Tests.PlayerDriver;

namespace Game.Tests
{
    /// <summary>
    /// The chapter-2 games played to their end from their Player scenes with seed 1 (the clicks are the right
    /// answers that seed gives), with one wrong answer where the game has one.
    /// </summary>
    public class Chapter2GamesTests
    {
        [Fact]
        public void TablePiecesGame()
        {
            string[] s = PlayToEnd("c1cap2_1", "wait 1;click bigplate;click bigplate;click smallplate;wait 1.5;tree;click smallspoon;" +
                "wait 1.5;click smallknife;wait 1.5;click smallfork;wait 1.5;click bigcup;wait 1.5;click bigplate;wait 1.5;" +
                "click bigspoon;wait 1.5;click bigknife;wait 1.5;click bigfork;wait 1.5;click smallcup;wait 1.5");
            // The first ask is farfuria mica. The first click on bigplate is wrong (s[2]), the
            // repeat prints no audio line, and smallplate is right (s[4]). After the 1.5 s wait,
            // the next ask is lingura mica.
            Assert.Contains("[audio] play \"farfuria mica\"", s[0]);
            Assert.Contains(Bad, s[2]);
            Assert.DoesNotContain("[audio]", s[3]);
            Assert.Contains(Good, s[4]);
            Assert.Contains("[audio] play \"lingura mica\"", s[5]);
            // The small plate is now laid on the table. Table sits at (0, 3) and the plate slot is
            // at local x 0 * 1.5 - 3, giving (-3, 3), listed with two leading spaces as a child of
            // Table. The next pair is offered at the spawn points, bigspoon at PlateSpawn1 (-3,
            // -2).
            Assert.StartsWith("  smallplate (-3, 3)", Line(s[6], "smallplate"));
            Assert.Contains("bigspoon (-3, -2)", s[6]);
        }

        [Fact]
        public void GoodTeethGame()
        {
            string[] s = PlayToEnd("c1cap2_2", "wait 1;tree;click GoodTeeth;click GoodTeeth;click BadTeeth;wait 2;click BadTeeth;wait 2;" +
                "click GoodTeeth;wait 2;click BadTeeth;wait 2");
            // The first tree, before any click, shows candy at (0, 2). The wrong click, the silent
            // repeat and the right click follow in s[3] to s[5].
            Assert.Contains("candy (0, 2)", s[2]);
            Assert.Contains(Bad, s[3]);
            Assert.DoesNotContain("[audio]", s[4]);
            Assert.Contains(Good, s[5]);
        }

        [Fact]
        public void DressBubuGame()
        {
            string[] s = PlayToEnd("c1cap2_3", "wait 0.5;click redhat;tree;click greenhat;wait 2;tree;click purplescarf;wait 2;" +
                "click blueglove;wait 2;click redboots;wait 2;click greenjacket;wait 2;click greypants;wait 2");
            // The first ask is caciula verde. The wrong redhat is not listed in the tree that
            // follows, while in s[6] both hats are shown, greenhat at (4, 3) and redhat at (-4,
            // 3).
            Assert.Contains("[audio] play \"caciula verde\"", s[0]);
            Assert.Contains(Bad, s[2]);
            Assert.Equal("", Line(s[3], "redhat"));
            // Good lands in s[5], the 2 s wait after greenhat, together with the next ask, esarfa
            // mov. s[10], the wait after blueglove, asks for cizme rosii.
            Assert.Contains(Good, s[5]);
            Assert.Contains("[audio] play \"esarfa mov\"", s[5]);
            Assert.Contains("  greenhat (4, 3)", s[6]);
            Assert.Contains("redhat (-4, 3)", s[6]);
            Assert.Contains("[audio] play \"cizme rosii\"", s[10]);
        }

        [Fact]
        public void GeometricSnowmenGame()
        {
            string[] s = PlayToEnd("c1cap2_4", "wait 1;tree;click circleShape;click circleShape;click squareShape;wait 1.5;tree;" +
                "click circleShape;wait 1.5;click squareShape;wait 1.5;tree;click circleShape;wait 2.5");
            // s[2] is a tree before any click, with blinkSquareBottom at (3, 0).
            Assert.Contains("blinkSquareBottom (3, 0)", s[2]);
            Assert.Contains(Bad, s[3]);
            Assert.DoesNotContain("[audio]", s[4]);
            Assert.Contains(Good, s[5]);
            // Once the square is placed, s[7] shows square at (3, 0) and the blink moved to
            // blinkCircleBottom at (-3, 0), with no rightHat yet. s[12], after two more
            // placements, has rightHat at (3, 3) and blinkCircleTop at (-3, 2), but no leftHat.
            Assert.Contains("square (3, 0)", s[7]);
            Assert.Contains("blinkCircleBottom (-3, 0)", s[7]);
            Assert.Equal("", Line(s[7], "rightHat"));
            Assert.Contains("rightHat (3, 3)", s[12]);
            Assert.Contains("blinkCircleTop (-3, 2)", s[12]);
            Assert.Equal("", Line(s[12], "leftHat"));
        }

        [Fact]
        public void ChristmasTreeGame()
        {
            string[] s = PlayToEnd("c1cap2_5", "wait 1;click bell(Clone);click star(Clone);wait 1.5;tree;click candy(Clone);wait 1.5;" +
                "click gift(Clone);wait 4");
            // This script has no wrong answer. The first click, on bell(Clone), prints Good, and
            // the click on star(Clone) straight after it, with no wait, prints no audio line.
            Assert.Contains(Good, s[2]);
            Assert.DoesNotContain("[audio]", s[3]);
            // In s[5] the tree bell is at (3, 0) and candy(Clone) waits at (-5, 3). The final 4 s
            // wait after the gift plays bells.
            Assert.Contains("tree bell (3, 0)", s[5]);
            Assert.Contains("candy(Clone) (-5, 3)", s[5]);
            Assert.Contains("[audio] play \"bells\"", s[9]);
        }

        [Fact]
        public void BrownieGiftCollectGame()
        {
            string[] s = PlayToEnd("c1cap2_6", "wait 1;key UpArrow;click LaneMiddle;key DownArrow;wait 3;key UpArrow;wait 0.5;tree;" +
                "click LaneMiddle;wait 6;tree;wait 9.6;tree;wait 1");
            // The first UpArrow, LaneMiddle and DownArrow lead to a hit within 3 s, and s[5] also
            // holds a [scene] c1cap2_6 line. By s[8] Brownie is at (-6, 3.5) after UpArrow, and
            // the progress fill is at x scale 0.
            Assert.Contains("[log] [Brownie] Brownie hit!", s[5]);
            Assert.Contains("[scene] c1cap2_6", s[5]);
            Assert.StartsWith("Brownie (-6, 3.5)", Line(s[8], "Brownie"));
            Assert.Contains("ProgressBarFill (-2, 4.6) scale=(0, 1)", s[8]);
            // After the click on LaneMiddle, 6 s bring a collected gift. s[11] shows Brownie at
            // (-6, 0) and the fill at x scale 0.83, and 9.6 s more end the game after three gifts.
            Assert.Contains("[log] [Brownie] Gift collected!", s[10]);
            Assert.StartsWith("Brownie (-6, 0)", Line(s[11], "Brownie"));
            Assert.Contains("ProgressBarFill (-2, 4.6) scale=(0.83, 1)", s[11]);
            Assert.Contains("Brownie collected 3 gifts! GAME DONE!", s[12]);
            // The closing tree shows Elf at (0, -0.33), FinalGift2 at (1, -2) and the fill at x
            // scale 2.49.
            Assert.Contains("Elf (0, -0.33)", s[13]);
            Assert.Contains("FinalGift2 (1, -2)", s[13]);
            Assert.Contains("scale=(2.49, 1)", Line(s[13], "ProgressBarFill"));
        }

        [Fact]
        public void SkierGame()
        {
            string[] s = PlayToEnd("c1cap2_7", "wait 10;tree;wait 3;tree;wait 6.8;key Space;tree;wait 8");
            // With no key pressed, the skier meets the rock within 10 s, so s[1] has Bad. s[2]
            // shows the fallen pose at x 29.28, short of the rock's holder, which the scene places
            // at x 30.
            Assert.Contains("[audio] play \"skiing\"", s[0]);
            Assert.Contains(Bad, s[1]);
            Assert.Contains("fallen (29.28, -2)", s[2]);
            // 3 s later the skier is back in the skiing pose at (8, -2), with the fill at x scale
            // 0.8. Space after 6.8 s more plays jump and shows the jumping pose, and the last 8 s
            // wait ends with END GAME and Good.
            Assert.StartsWith("Skier (8, -2)", Line(s[4], "Skier"));
            Assert.Contains("skiing (8, -2)", s[4]);
            Assert.Contains("scale=(0.8, 1)", Line(s[4], "ProgressBarFill"));
            Assert.Contains("[audio] play \"jump\"", s[6]);
            Assert.Contains("jumping (", s[7]);
            Assert.Contains("[log] END GAME!", s[8]);
            Assert.Contains(Good, s[8]);
        }
    }
}
