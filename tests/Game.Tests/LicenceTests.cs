/*
 * Tests the licence jobs two ways: the DRM start runs the built Player through PlayerDriver, and
 * activation, online logging, version checks and result signatures run in-process against the
 * static Engine and a local WebServer.Server whose Url goes into UNITY_WEB_ROOT. xUnit builds a
 * new instance for each test, so each test gets its own HOME and data path and its own capture of
 * Console output. Dispose resets the engine, restores the console, stops any server and puts the
 * environment back. Boot must run before anything that talks to the server, and Until is how tests
 * wait for network answers.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using SelbeRio.Common.Logging;
using SelbeRio.Data;
using SelbeRio.Interface;
using SelbeRio.Interface.DRM.Code.Activation;
using SelbeRio.Interface.Standalone;
using UnityEngine;
using WebServer;
using Xunit;
using Activator = SelbeRio.Interface.DRM.Code.Activation.Activator;

namespace Game.Tests
{
    /// <summary>The licence check's jobs: the DRM start in the Player, activation, online logging and the version check in-process.</summary>
    [Collection("Engine")]
    public class LicenceTests : IDisposable
    {
        /// <summary>
        /// This is well formed, three groups of three, so it reaches the server, which refuses it.
        /// </summary>
        private const string Key = "ABC-DEF-GHJ";
        /// <summary>
        /// The variables the tests overwrite. saved keeps the same order so Dispose can restore
        /// each one by index.
        /// </summary>
        private static readonly string[] Names = { "UNITY_WEB_ROOT", "HOME", "UNITY_DATA_PATH" };
        /// <summary>
        /// Field initializers run before the constructor body, so these are the values from before
        /// this test changed them.
        /// </summary>
        private readonly string[] saved = Array.ConvertAll(Names, Environment.GetEnvironmentVariable);
        private readonly string home = PlayerDriver.NewHome();
        private readonly TextWriter console = Console.Out;
        /// <summary>
        /// Collects everything printed so tests can wait for log lines such as the message that
        /// online logging is disabled.
        /// </summary>
        private readonly StringWriter printed = new StringWriter();
        private Server server;

        /// <summary>
        /// An empty component that gives VersionCheck an object to run on.
        /// </summary>
        private class Host : MonoBehaviour
        {
        }

        public LicenceTests()
        {
            Environment.SetEnvironmentVariable("HOME", home);
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Path.Combine(home, "data"));
            Console.SetOut(printed);
        }

        public void Dispose()
        {
            // The engine is reset before the environment is restored so nothing still running
            // reads the test's paths.
            Engine.Reset();
            Console.SetOut(console);
            server?.Dispose();
            for (int i = 0; i < Names.Length; i++)
                Environment.SetEnvironmentVariable(Names[i], saved[i]);
        }

        /// <summary>
        /// The server writes what it receives to this file, and the logger tests read it back.
        /// </summary>
        private string Received => Path.Combine(home, "received.log");

        /// <summary>Boots an empty scene against the server stand-in (www root given or its own), or a closed port when withServer is false.</summary>
        private void Boot(bool withServer, string root = null)
        {
            server = withServer ? Server.Start(0, root, Received) : null;
            // The web root is set before the engine boots so every request made during this test
            // goes to this address.
            Environment.SetEnvironmentVariable("UNITY_WEB_ROOT", withServer ? server.Url : "http://127.0.0.1:9");
            Engine.Reset();
            Engine.RegisterScene("Licence", () => { });
            Engine.Boot("Licence");
            // One frame lets the scene's start code run before the test acts.
            Engine.Step();
        }

        /// <summary>Steps frames at real pace until done or the seconds pass; returns done().</summary>
        private static bool Until(Func<bool> done, double seconds = 20)
        {
            // Real time is used because server answers arrive on the wall clock. The 16 ms sleep
            // is about 60 frames a second.
            Stopwatch clock = Stopwatch.StartNew();
            while (!done() && clock.Elapsed.TotalSeconds < seconds)
            {
                Engine.Step();
                Thread.Sleep(16);
            }
            // Checked again after the loop so a result that lands on the final frame still counts.
            return done();
        }

        private static ActivationResult Activate(Activator activator, string key)
        {
            ActivationResult result = null;
            // The handler is attached before Activate because a local rejection answers at once,
            // inside the call.
            activator.ActivationResultRecived += r => result = r;
            activator.Activate(key);
            Until(() => result != null);
            return result;
        }

        private static string Answer(bool activated, string expires)
        {
            // Signs key, auth, activation ID, "false", "true", metadata and expiry in that order.
            // The signed activated value is always "false", so Answer(true, ...) carries a
            // signature that does not match its own activated field.
            string signature = new Crypto().SignActivation(string.Join("|", Key, "machine", "7", "false", "true", "AUTH_FAIL_0", expires),
                ProductConfig.getInstance().ACTIVATION_SECRET);
            return "{\"activated\":" + (activated ? "true" : "false") + ",\"error\":true,\"metadata\":\"AUTH_FAIL_0\",\"key\":\"" + Key
                + "\",\"auth\":\"machine\",\"activationID\":7,\"expires\":\"" + expires + "\",\"signature\":\"" + signature + "\"}";
        }

        [Fact]
        public void DrmStartShowsTheCaptionThenAsksForTheMenuInDemo()
        {
            // No activation is stored in the fresh home, so the start runs in demo.
            string output = PlayerDriver.Play("DRM", "tree;wait 3;tree");
            // The Interface scene must be asked for after the DRM scene.
            PlayerDriver.After(output, "[scene] Interface", PlayerDriver.After(output, "[scene] DRM"));
            int at = PlayerDriver.After(output, "> tree");
            int menu = PlayerDriver.After(output, "> wait 3", at);
            // The text printed by the first tree, before the wait, shows the DRM object and the
            // loading caption.
            string before = output.Substring(at, menu - at);
            Assert.Contains("DRM (0, 0) [DRM]", before);
            Assert.Contains("LoadingScreen (0, -3.5) [TextMeshPro(\"Vă rugăm să așteptați!", before);
            // After three seconds the caption is gone, and the demo never quits the app.
            string after = output.Substring(PlayerDriver.After(output, "> tree", menu));
            Assert.DoesNotContain("LoadingScreen", after);
            Assert.DoesNotContain("[quit]", output);
        }

        [Fact]
        public void TheServerRefusesAWellFormedKeyAndTheRefusalIsSaved()
        {
            Boot(true);
            Activator activator = new Activator(ProductConfig.getInstance().PACKAGE_NAME);
            ActivationResult result = Activate(activator, Key);
            // A refusal from the server leaves the activator in DEMO. A failed connection gives
            // ERROR instead, as the next test shows.
            Assert.True(result.Error && !result.Activated);
            Assert.Equal(ActivationResultMetadata.AUTH_FAIL_0, result.Metadata);
            Assert.Equal(ActivatorStatus.DEMO, activator.Status);
            Assert.Equal(Key, Activator.LastRequestMetadata["KEY"]);
            // The refusal is written to the data path, and a new Activator reads it and asks for
            // neither verification nor reactivation.
            Assert.Equal(ActivationResultMetadata.AUTH_FAIL_0, ActivationResult.ReadFromFile().Metadata);
            Activator next = new Activator(ProductConfig.getInstance().PACKAGE_NAME);
            Assert.False(next.ShouldVerify || next.ShouldReactivate);
            Assert.Equal(ActivatorStatus.DEMO, next.Status);
        }

        [Fact]
        public void NoServerGivesAConnectionErrorAndAMalformedKeySendsNothing()
        {
            Boot(false);
            Activator activator = new Activator(ProductConfig.getInstance().PACKAGE_NAME);
            // Port 9 on loopback gives no answer, so the result is a local connection error.
            Assert.Equal(ActivationResultMetadata.CONNECTION_ERROR_LOCAL, Activate(activator, Key).Metadata);
            Assert.Equal(ActivatorStatus.ERROR, activator.Status);

            ActivationResult result = null;
            Activator local = new Activator(ProductConfig.getInstance().PACKAGE_NAME);
            local.ActivationResultRecived += r => result = r;
            // The '#' breaks the key format, so the result is delivered during the call with no
            // frame stepped and no request metadata left behind.
            local.Activate("AB#-DEF-GHJ");
            Assert.Equal(ActivationResultMetadata.KEY_FORMAT_FAIL_LOCAL, result.Metadata);
            Assert.Null(Activator.LastRequestMetadata);
            Assert.Equal(ActivatorStatus.ERROR, local.Status);
        }

        [Fact]
        public void OnlineLoggerUploadsWhenTheServerAllowsIt()
        {
            Boot(true);
            OnlineLogger.Log("licence test entry", OnlineLogger.DRM_TAG);
            // Waiting for the trailing newline ensures the server has written a whole line.
            Assert.True(Until(() => File.Exists(Received) && File.ReadAllText(Received).EndsWith("\n")));
            string line = File.ReadAllLines(Received)[0];
            // The line is an escaped ciphertext, a semicolon and 64 hex digits, and the plain
            // entry text does not appear in it.
            Assert.Matches("^[A-Za-z0-9%]+;[0-9a-fA-F]{64}$", line);
            Assert.DoesNotContain("licence test entry", line);
            // Unescaping and decrypting the first field gives back JSON holding the entry and the
            // product ID.
            string sent = new Crypto().DRMDecrypt(Uri.UnescapeDataString(line.Split(';')[0]));
            Assert.Contains("licence test entry", sent);
            Assert.Contains("\"productID\":\"" + ProductConfig.getInstance().PRODUCT_ID + "\"", sent);
        }

        [Fact]
        public void OnlineLoggerSendsNothingWhenTheServerSaysZero()
        {
            string root = Directory.CreateDirectory(Path.Combine(home, "www")).FullName;
            // The served LOGGER file holds "0", which the logger reads as logging turned off.
            File.WriteAllText(Path.Combine(root, "LOGGER"), "0");
            Boot(true, root);
            OnlineLogger.Log("licence test entry", OnlineLogger.DRM_TAG);
            Assert.True(Until(() => printed.ToString().Contains("[log] Online logging is disabled")));
            // Waiting 2.5 s with no file showing up confirms nothing was uploaded. Until returns
            // false when the file never appears.
            Assert.False(Until(() => File.Exists(Received), 2.5));
        }

        [Fact]
        public void VersionCheckComparesWithTheServerFile()
        {
            Boot(true);
            string file = ProductConfig.getInstance().VERSION_FILE_NAME;
            // Against the default served file, 1.0.0 counts as older and 1.1.0 does not. A file
            // the server lacks gives ERROR.
            Assert.Equal(VersionCheckState.NEWER_ON_SERVER, Check("1.0.0", file));
            Assert.Equal(VersionCheckState.OK, Check("1.1.0", file));
            Assert.Equal(VersionCheckState.ERROR, Check("1.0.0", "missing_version.txt"));

            string root = Directory.CreateDirectory(Path.Combine(home, "www", "VERSIONS")).Parent.FullName;
            // A version string that cannot be compared also gives ERROR.
            File.WriteAllText(Path.Combine(root, "VERSIONS", "bad_version.txt"), "1.x beta");
            // The old server is stopped before Boot replaces the field with one serving this root.
            server.Dispose();
            Boot(true, root);
            Assert.Equal(VersionCheckState.ERROR, Check("1.0.0", "bad_version.txt"));

            string url = ProductConfig.getInstance().UPDATE_URL;
            // With no update URL the check still finishes, reporting ERROR through the static
            // State. The URL is put back before the asserts so a failure leaves the shared config
            // intact.
            ProductConfig.getInstance().UPDATE_URL = "UNDEFINED";
            VersionCheck unset = new VersionCheck(new Version("1.1.0"), file, new GameObject("check").AddComponent<Host>());
            bool done = Until(() => unset.IsDone, 2);
            ProductConfig.getInstance().UPDATE_URL = url;
            Assert.True(done);
            Assert.Equal(VersionCheckState.ERROR, VersionCheck.State);
        }

        private static VersionCheckState? Check(string version, string file)
        {
            VersionCheckState? state = null;
            VersionCheck check = new VersionCheck(new Version(version), file, new GameObject("check").AddComponent<Host>());
            check.VersionCheckComplete += s => state = s;
            // Returns null when no result arrives within the default 20 seconds.
            Until(() => state != null);
            return state;
        }

        [Fact]
        public void ActivationResultVerifyCatchesChangesAndIsExpiredFollowsTheDate()
        {
            // activated=false matches the signed fields, so this verifies, and a far-future expiry
            // is not expired.
            ActivationResult signed = ActivationResult.Parse(Answer(false, "2100-01-01T00:00:00Z"));
            Assert.True(signed.Verify());
            Assert.False(signed.IsExpired());
            Assert.False(ActivationResult.Parse(Answer(true, "2100-01-01T00:00:00Z")).Verify());
            // Changing a signed field after parsing makes Verify fail.
            signed.AuthString = "another machine";
            Assert.False(signed.Verify());
            Assert.True(ActivationResult.Parse(Answer(false, "2000-01-01T00:00:00Z")).IsExpired());
        }
    }
}
