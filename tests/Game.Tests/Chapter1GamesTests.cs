/*
 * Plays each chapter-1 game through PlayToEnd, which takes a scene name and a script of
 * semicolon-separated commands (wait seconds, hover or click an object by name, tree) and returns
 * the printed output as an array. Every assert indexes it so that s[0] is what loading the scene
 * prints and s[k] what follows the k-th command, so adding or removing a command shifts every
 * later index. Most games repeat one pattern: a wrong click prints Bad, the next tree shows
 * EDUGrayscale on that object, a second click on it prints no audio line, and the right click
 * prints Good.
 */
using Xunit;
using static Game.Tests.PlayerDriver;

namespace Game.Tests
{
    /// <summary>
    /// The chapter-1 games played to their end from their Player scenes with seed 1 (the clicks are the right
    /// answers that seed gives), each with one wrong answer first.
    /// </summary>
    public class Chapter1GamesTests
    {
        [Fact]
        public void CircleShapeGame()
        {
            string[] s = PlayToEnd("c1cap1_1", "wait 1;hover cerc3;tree;hover none;tree;click patrat3;tree;click patrat3;click cerc3;tree;" +
                "wait 1.5;tree;click cerc1;wait 1.5;click cerc2;wait 1.5");
            // s[3] is the tree taken while the pointer rests on cerc3: a cerc3(Clone) is listed
            // with black color, full alpha and order -1. s[5], after hover none, has no line for
            // it, since the tests read an empty Line result as the object being gone.
            Assert.Contains("color=(0.00,0.00,0.00,1.00) order=-1", Line(s[3], "cerc3(Clone)"));
            Assert.Equal("", Line(s[5], "cerc3(Clone)"));
            // s[6] to s[9] are the wrong click on patrat3, the tree that shows it grayed, the
            // repeat click that prints no audio line, and the right click on cerc3.
            Assert.Contains(Bad, s[6]);
            Assert.Contains("EDUGrayscale", Line(s[7], "patrat3"));
            Assert.DoesNotContain("[audio]", s[8]);
            Assert.Contains(Good, s[9]);
            // s[10] is the tree right after the right answer: the other choice triunghi2 is
            // grayed, cerc3 is not, and an EfectBine clone has been spawned.
            Assert.Contains("EDUGrayscale", Line(s[10], "triunghi2"));
            Assert.DoesNotContain("EDUGrayscale", Line(s[10], "cerc3"));
            Assert.Contains("EfectBine(Clone)", s[10]);
            // s[12] is the tree after a 1.5 s wait: the next round's cerc1 carries
            // MouseEventSystem and no object is grayed any more.
            Assert.Contains("MouseEventSystem", Line(s[12], "cerc1"));
            Assert.DoesNotContain("EDUGrayscale", s[12]);
        }

        [Fact]
        public void ShapeTypeGame()
        {
            string[] s = PlayToEnd("c1cap1_2", "wait 1;click patrat1;tree;click Reasculta;click cerc2;wait 1;click triunghi2;wait 1;click patrat1;wait 1");
            // s[0] holds the voice asking for cerc. s[4], the click on Reasculta, plays it again,
            // and s[6], 1 s after the right answer, asks for triunghi. Three right answers match
            // _toAsk 3 in the scene.
            Assert.Contains("[audio] play \"cerc\"", s[0]);
            Assert.Contains(Bad, s[2]);
            // Here the wrongly clicked patrat1 is absent from the tree in s[3], unlike most games
            // in this class, where it stays listed and grayed.
            Assert.Equal("", Line(s[3], "patrat1"));
            Assert.Contains("[audio] play \"cerc\"", s[4]);
            Assert.Contains(Good, s[5]);
            Assert.Contains("[audio] play \"triunghi\"", s[6]);
        }

        [Fact]
        public void JarPuzzleGame()
        {
            // Piece names are piesa{jar}_{place} from the scene. The wrong piesa0_1 and the right
            // piesa0_0 both belong to jar 0, and each later round takes a piece of the next jar.
            string[] s = PlayToEnd("c1cap1_3", "wait 1;click piesa0_1;tree;click piesa0_1;click piesa0_0;wait 2;click piesa1_1;wait 2;click piesa2_2;wait 2");
            Assert.Contains(Bad, s[2]);
            Assert.Contains("EDUGrayscale", Line(s[3], "piesa0_1"));
            // Besides the grayed piesa0_1, the tree after the wrong answer lists the pink mark
            // roz0.
            Assert.Contains("roz0", s[3]);
            Assert.DoesNotContain("[audio]", s[4]);
            Assert.Contains(Good, s[5]);
        }

        [Fact]
        public void CastlePuzzleGame()
        {
            string[] s = PlayToEnd("c1cap1_4", "wait 1;click Bad Target;tree;click Bad Target;click Good Target;wait 1.5;" +
                "click Good Target;wait 1.5;tree;click Good Target;wait 1.5;click Good Target;wait 1.5");
            Assert.Contains(Bad, s[2]);
            // The search starts at the Bad Target entry, so the cerc line checked is the first one
            // from there on, not an earlier cerc elsewhere in the tree.
            Assert.Contains("EDUGrayscale", Line(s[3].Substring(s[3].IndexOf("Bad Target")), "cerc"));
            Assert.DoesNotContain("[audio]", s[4]);
            Assert.Contains(Good, s[5]);
            // Equal first and last positions mean "Good Target (" occurs at most once in the final
            // tree s[9].
            Assert.Equal(s[9].IndexOf("Good Target ("), s[9].LastIndexOf("Good Target ("));
        }

        [Fact]
        public void HalfPuzzleGame()
        {
            string[] s = PlayToEnd("c1cap1_5", "wait 1;hover 0_mar(Clone);tree;click 0_para(Clone);tree;click 0_para(Clone);click 0_mar(Clone);wait 2.5;" +
                "click 0_casa(Clone);wait 2.5;click 1_para(Clone);wait 2.5");
            // Hovering 0_mar(Clone) adds a further clone of it showing sprite contur0. After the
            // wrong click, no such further clone of 0_para(Clone) is listed.
            Assert.Contains("sprite=contur0", Line(s[3], "0_mar(Clone)(Clone)"));
            Assert.Contains(Bad, s[4]);
            Assert.Contains("EDUGrayscale", Line(s[5], "0_para(Clone)"));
            Assert.Equal("", Line(s[5], "0_para(Clone)(Clone)"));
            Assert.DoesNotContain("[audio]", s[6]);
            Assert.Contains(Good, s[7]);
        }

        [Fact]
        public void GoatGhostGame()
        {
            string[] s = PlayToEnd("c1cap1_6", "wait 1.5;click patrat;tree;click patrat;click cerc;wait 3;click triunghi;wait 3;click patrat;wait 2");
            Assert.Contains(Bad, s[2]);
            Assert.Contains("EDUGrayscale", Line(s[3], "patrat"));
            // The tree after the wrong answer also lists umbra_cerc.
            Assert.Contains("umbra_cerc", s[3]);
            Assert.DoesNotContain("[audio]", s[4]);
            Assert.Contains(Good, s[5]);
        }

        [Fact]
        public void HatzChildrenGame()
        {
            string[] s = PlayToEnd("c1cap1_7", "wait 1;click palarie0;tree;click palarie0;click palarie1;wait 3;click palarie2;wait 3;click palarie0;wait 3");
            Assert.Contains(Bad, s[2]);
            Assert.Contains("EDUGrayscale", Line(s[3], "palarie0"));
            Assert.DoesNotContain("[audio]", s[4]);
            Assert.Contains(Good, s[5]);
        }

        [Fact]
        public void LongAndShortObjectGame()
        {
            string[] s = PlayToEnd("c1cap1_8", "wait 1.5;click creion_lung;wait 0.6;click sfoara_scurt;click sfoara_scurt;click creion_scurt;wait 2;" +
                "click sfoara_lung;wait 0.6;click sfoara_scurt;wait 3;click tren_lung;wait 0.6;click tren_scurt;wait 2;click sarpe_scurt;wait 0.6;click sarpe_lung;wait 2");
            // Per pair the long object is clicked first and a short one 0.6 s later, with kinds
            // creion and sfoara in level 0 and tren and sarpe in level 1, as the scene builds
            // them. The wrong sfoara_scurt is command 4, so Bad is in s[4]. Good shows only in
            // s[7], the 2 s wait after creion_scurt.
            Assert.Contains(Bad, s[4]);
            Assert.DoesNotContain("[audio]", s[5]);
            Assert.Contains(Good, s[7]);
        }
    }
}
