/*
 * Plays each menu job in a fresh Player process started on the DRM scene, typing commands and
 * reading what was printed. The assertions slice the output between command echoes ("> command").
 * PlayerDriver.After enforces the order of events and fails when a line is missing. Tests that
 * check what a first run saves pass one shared home to two runs. Tests that need the server start
 * one and pass its Url as webRoot. Otherwise the closed default address means no version check or
 * activation succeeds.
 */
using System;
using System.IO;
using WebServer;
using Xunit;

namespace Game.Tests
{
    /// <summary>The menu's jobs, played from "DRM" as a user starts the game (the first start plays the intro, 2 s).</summary>
    public class MenuTests
    {
        /// <summary>
        /// Three seconds covers the first start's intro, so the commands that follow reach the
        /// menu.
        /// </summary>
        private const string Menu = "wait 3;";

        private static Server StartServer()
        {
            // The received log goes in a home of its own, and callers dispose the server with
            // using.
            return Server.Start(0, null, Path.Combine(PlayerDriver.NewHome(), "received.log"));
        }

        /// <summary>The printed text between the echo of command from and the next echo starting with to (or the end).</summary>
        private static string Between(string output, string from, string to = null)
        {
            // The slice starts after the whole echo line. "to" matches by prefix, so "click" ends
            // at the next click command of any kind.
            int start = PlayerDriver.After(output, "> " + from + "\n");
            // If "to" never appears, IndexOf gives -1 and Substring throws.
            int end = to == null ? output.Length : output.IndexOf("> " + to, start, StringComparison.Ordinal);
            return output.Substring(start, end - start);
        }

        [Fact]
        public void FirstStartPlaysTheIntroOnceThenTheMenu()
        {
            string home = PlayerDriver.NewHome();
            string first = PlayerDriver.Play("DRM", Menu + "tree", home: home);
            // Each search starts where the last one ended, so the order is Interface, Movie, the
            // intro video, Interface again, then the first chapter entry.
            int at = PlayerDriver.After(first, "[scene] Interface");
            at = PlayerDriver.After(first, "[scene] Movie", at);
            at = PlayerDriver.After(first, "[video] play intro.mp4", at);
            at = PlayerDriver.After(first, "[scene] Interface", at);
            PlayerDriver.After(first, "cap1_1 (-7, 1)", at);
            // Without a server, no version indicator is shown.
            Assert.DoesNotContain("versionIndicator (", first);

            // The same home remembers that the intro was played, so the second start goes straight
            // to the menu and one second is enough.
            string second = PlayerDriver.Play("DRM", "wait 1;tree", home: home);
            PlayerDriver.After(second, "cap1_1 (-7, 1)", PlayerDriver.After(second, "[scene] Interface"));
            Assert.DoesNotContain("[scene] Movie", second);
        }

        /// <summary>The Intro shows GameSettings: picture and narration "c1" + Intro, back to PreviousScene, skip to Game.</summary>
        [Fact]
        public void ChapterOneEntryOpensItsIntroWithTheGameSettings()
        {
            string output = PlayerDriver.Play("DRM", Menu + "click cap1_3;tree;click back;wait 0.5;click cap1_1;click skip");
            string intro = Between(output, "click cap1_3", "click back");
            // The Intro scene is asked for first, then its narration plays.
            PlayerDriver.After(intro, "[audio] play \"c1c1i3\"", PlayerDriver.After(intro, "[scene] Intro"));
            // The tree shows the picture as the chosen child of the c1 ObjectSequence.
            Assert.Contains("  c1 (0, 0) [ObjectSequence]\n    c1i3 (0, 0)", intro);
            Assert.Contains("[scene] Interface", Between(output, "click back", "click cap1_1"));
            Assert.Contains("[audio] play \"c1c1i1\"", Between(output, "click cap1_1", "click skip"));
            Assert.Contains("[scene] c1cap1_1", Between(output, "click skip"));
        }

        [Fact]
        public void EntriesSwapOnHoverAndChapterTwoIsLockedInTheDemo()
        {
            string output = PlayerDriver.Play("DRM", Menu + "hover cap1_2;tree;hover none;frames 2;tree;click cap2_3;tree");
            // Hover swaps the entry's child from normal to over, and it swaps back two frames
            // after the pointer leaves.
            Assert.Contains("cap1_2 (-5, 1) [BoxCollider2D, CustomInterfaceButton, MouseEventSystem]\n  over (-5, 1)", Between(output, "hover cap1_2", "hover none"));
            Assert.Contains("cap1_2 (-5, 1) [BoxCollider2D, CustomInterfaceButton, MouseEventSystem]\n  normal (-5, 1)", Between(output, "hover none", "click"));
            string menu = Between(output, "frames 2", "click");
            // In the demo, chapter two entries carry EDUGrayScaleUI at full effect and keep their
            // Button interactable. The check below is case-sensitive and rules out any component
            // spelled "EDUGrayscale".
            Assert.Contains("cap2_3 (-2, -1) [Image(color=(1.00,1.00,1.00,1.00) _EffectAmount=1.00), Button(interactable=true), CustomInterfaceButton, EDUGrayScaleUI]", menu);
            Assert.Contains("  icon (-2, -1) [Image(color=(1.00,1.00,1.00,1.00) _EffectAmount=1.00), EDUGrayScaleUI]", menu);
            Assert.DoesNotContain("EDUGrayscale", menu);
            // Clicking a locked entry opens the BuyBox over the menu without asking for a scene.
            string box = Between(output, "click cap2_3");
            Assert.Contains("BuyBox (0, 0)", box);
            Assert.Contains("  questionPanel (0, 0)", box);
            Assert.DoesNotContain("[scene]", box);
        }

        [Fact]
        public void SettingsKeepQualityInRangeAndSaveTheVolumes()
        {
            string home = PlayerDriver.NewHome();
            string output = PlayerDriver.Play("DRM", Menu + "click settingsButton;click qualityUp;tree;"
                + "click qualityDown;click qualityDown;click qualityDown;tree;click settingsApply;wait 0.5;"
                + "click settingsButton;slide sfxSlider 0.3;slide voiceSlider 0.4;click settingsClose;frames 3;hover titlu", home: home);
            // The first step up from the default shows High. Three steps down from High show
            // Medium, then Low, then Low again, so quality stops at Low.
            Assert.Contains("qualityText (0, 0) [Text(\"High\")]", Between(output, "click qualityUp", "click qualityDown"));
            Assert.Contains("qualityText (0, 0) [Text(\"Low\")]", Between(output, "click qualityDown", "click settingsApply"));
            // The name sayer plays "titlu" at the saved voice volume, 0.40, instead of the 1.00
            // seen with defaults.
            PlayerDriver.After(output, "[audio] play \"titlu\" (0.40)", PlayerDriver.After(output, "> hover titlu"));

            // A second run with the same home shows the applied quality and both slider values
            // kept. One step up from Low gives Medium.
            string again = PlayerDriver.Play("DRM", "wait 1;click settingsButton;tree;click qualityUp;tree", home: home);
            string canvas = Between(again, "tree", "click qualityUp");
            Assert.Contains("qualityText (0, 0) [Text(\"Low\")]", canvas);
            Assert.Contains("sfxSlider (0, 0) [Slider(value=0.30)]", canvas);
            Assert.Contains("voiceSlider (0, 0) [Slider(value=0.40)]", canvas);
            Assert.Contains("qualityText (0, 0) [Text(\"Medium\")]", Between(again, "click qualityUp"));
        }

        [Fact]
        public void ContentsTurnsMouseCaptureOffWhileOpen()
        {
            string output = PlayerDriver.Play("DRM", Menu + "click cuprinsButton;tree;hover titlu;hover none;click cuprinsClose;wait 0.3;hover titlu;tree");
            Assert.Contains("cuprins (0, 0) [Canvas(order=0), CuprinsCanvas]", Between(output, "click cuprinsButton", "hover titlu"));
            // While the contents canvas is open, hovering the title plays nothing. After it
            // closes, hovering plays the title again.
            Assert.DoesNotContain("[audio]", Between(output, "hover titlu", "click cuprinsClose"));
            string after = Between(output, "wait 0.3");
            Assert.Contains("[audio] play \"titlu\"", after);
            Assert.DoesNotContain("cuprins (", after);
        }

        [Fact]
        public void BuyBoxChecksTheKeyAndTheServerRefusesIt()
        {
            using Server server = StartServer();
            // "no" dismisses the update prompt the server's newer version raises. The key is then
            // typed three ways: too short, with a bad character, and well formed.
            string output = PlayerDriver.Play("DRM", Menu + "click no;frames 3;click buyButton;click buy;click showActivate;"
                + "type codeField abc;click activate;tree;type codeField ab#defghjk;click activate;tree;"
                + "type codeField ABC-DEF-GHJ;click activate;wait 4;tree;click errorOk;tree", webRoot: server.Url);
            Assert.Contains("[url] https://publisher.example/soft.php?id=EDU-C1", Between(output, "click buy", "click showActivate"));
            // The two malformed inputs give different error codes, 0 and 1, before anything is
            // sent.
            Assert.Contains("errorText (0, 0) [TextMeshProUGUI(\"Cheie de licență invalidă. (cod eroare 0)\")]", Between(output, "type codeField abc", "type codeField ab#"));
            // The field shows the second input uppercased and grouped with hyphens.
            Assert.Contains("codeField (0, 0) [TMP_InputField(\"AB#-DEF-GHJ\"), CodeField]", output);
            Assert.Contains("errorText (0, 0) [TextMeshProUGUI(\"Cheie de licență invalidă. (cod eroare 1)\")]", Between(output, "type codeField ab#defghjk", "type codeField ABC"));
            string refused = Between(output, "wait 4", "click errorOk");
            // The refused key shows code 2 with the server's metadata and swaps the code panel for
            // the error panel. errorOk then closes the whole BuyBox.
            Assert.Contains("errorText (0, 0) [TextMeshProUGUI(\"Cheia de licență este invalidă sau a fost deja folosită. Cod eroare 2: AUTH_FAIL_0\")]", refused);
            Assert.Contains("  errorPanel (0, 0)", refused);
            Assert.DoesNotContain("codePanel", refused);
            Assert.DoesNotContain("BuyBox (", Between(output, "click errorOk"));
        }

        [Fact]
        public void NewerVersionPromptsNoTurnsThePromptOffYesOpensTheUpdatePage()
        {
            using Server server = StartServer();
            string home = PlayerDriver.NewHome();
            // The first run with a server shows the version indicator and a prompt offering the
            // update.
            string first = Between(PlayerDriver.Play("DRM", Menu + "tree;click no;frames 3", webRoot: server.Url, home: home), "tree", "click no");
            Assert.Contains("versionIndicator (-7, 4)", first);
            Assert.Contains("messageText (0, 0) [Text(\"Dorești să descarci ultima versiune? (Applicația se va închide.)\")]", first);
            // "no" was saved in the shared home, so the second run shows the indicator without the
            // prompt. Clicking it and answering yes opens the update page and then quits.
            string output = PlayerDriver.Play("DRM", "wait 1;tree;click versionIndicator;click yes;frames 3", webRoot: server.Url, home: home);
            string second = Between(output, "tree", "click versionIndicator");
            Assert.Contains("versionIndicator (-7, 4)", second);
            Assert.DoesNotContain("MessageBox (", second);
            int at = PlayerDriver.After(output, "> click yes");
            at = PlayerDriver.After(output, "[url] https://publisher.example/soft.php?id=EDU-C1", at);
            PlayerDriver.After(output, "[quit]", at);
        }

        [Fact]
        public void NameSayerStoreButtonAndSupportLink()
        {
            string output = PlayerDriver.Play("DRM", Menu + "hover titlu;hover none;click playStore;click supportText");
            // Hovering the title plays it at full volume, and leaving stops it.
            Assert.Contains("[audio] play \"titlu\" (1.00)", Between(output, "hover titlu", "hover none"));
            Assert.Contains("[audio] stop \"titlu\"", Between(output, "hover none", "click playStore"));
            Assert.Contains("[url] https://play.google.com/store/apps/developer?id=Example+Studio", Between(output, "click playStore", "click supportText"));
            Assert.Contains("[url] https://publisher.example/index.php?page=support#1", Between(output, "click supportText"));
        }
    }
}
