/*
 * Exercises shared framework components one at a time in small scenes built by hand. Make places a
 * new GameObject and adds a component; Engine.Run, Step, Click and SetKeyHeld drive frames and
 * input; results come from component state or from console text captured by Printed. Most tests
 * start with Engine.Reset, and SetStatic clears private static fields such as master-instance
 * flags or a shared material so earlier tests cannot leak in. The checks cover a flappy and a
 * rocket character, camera boxing, the one-DRM rule, standalone coroutines, array helpers, a
 * grayscale effect, chapter button setup and loading-screen text settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using SelbeRio.Characters;
using SelbeRio.Common;
using SelbeRio.Interface;
using SelbeRio.Interface.CapitolInterface;
using SelbeRio.Interface.DRM;
using SelbeRio.Interface.InterfacePlayList;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Framework parts no game here uses directly, each driven through its own code on the stand-in.</summary>
    [Collection("Engine")]
    public class FrameworkPartsTests
    {
        /// <summary>
        /// Empty component. The flappy test puts one on a clicked object to show that such clicks
        /// do not make the bird jump, then removes it to show that they do again.
        /// </summary>
        private class GameCloseButton : MonoBehaviour
        {
        }

        /// <summary>
        /// Swaps Console.Out for a StringWriter while action runs and restores it in finally even
        /// if the action throws, then returns what was written.
        /// </summary>
        private static string Printed(Action action)
        {
            TextWriter old = Console.Out;
            StringWriter text = new StringWriter();
            Console.SetOut(text);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(old);
            }
            return text.ToString();
        }

        /// <summary>
        /// Finds the static field whether it is public or not. A wrong name makes GetField return
        /// null and SetValue throw.
        /// </summary>
        private static void SetStatic(Type type, string field, object value) =>
            type.GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static).SetValue(null, value);

        /// <summary>
        /// Creates the object at (x, y, 0) and returns the added T.
        /// </summary>
        private static T Make<T>(string name, float x, float y) where T : Component
        {
            GameObject go = new GameObject(name);
            go.transform.position = new Vector3(x, y, 0);
            return go.AddComponent<T>();
        }

        [Fact]
        public void FlappyCharIsKinematicWhileDeadThenJumpsOnClicksAndKeepsItsCourse()
        {
            Engine.Reset();
            // The bird needs a main camera, so this one carries EDUCam and the MainCamera tag.
            Make<Camera>("Main Camera", 0, 0).gameObject.AddComponent<EDUCam>().tag = "MainCamera";
            FlappyChar bird = Make<FlappyChar>("bird", 0, 0);
            bird.forceToAdd = 300;
            Rigidbody2D body = bird.GetComponent<Rigidbody2D>();
            // Before Init a click does nothing: the body stays kinematic and the bird stays at y
            // 0.
            Engine.Click(bird.gameObject);
            Engine.Run(0.5f);
            Assert.Equal((true, 0f), (body.isKinematic, bird.transform.position.y));
            // After Init gravity acts, so velocity.y turns negative. A click then gives an upward
            // velocity while x velocity stays at speed.
            bird.Init();
            Engine.Run(2 / 60f);
            Assert.True(!body.isKinematic && body.velocity.y < 0);
            Engine.Click(bird.gameObject);
            Engine.Run(3 / 60f);
            Assert.True(body.velocity.y > 0 && body.velocity.x == bird.speed);
            float x = bird.transform.position.x;
            Engine.Run(1f);
            // Over one second, x grows by exactly speed, to 3 decimals.
            Assert.Equal(x + bird.speed, bird.transform.position.x, 3);
            // Rotation is clamped to 45 degrees either way: 80 becomes 45 and -90 becomes -45.
            body.rotation = 80;
            Engine.Step();
            Assert.Equal(45f, body.rotation);
            body.rotation = -90;
            Engine.Step();
            Assert.Equal(-45f, body.rotation);
            // Clicking an object that carries GameCloseButton leaves the bird falling. Once the
            // component is gone, clicking the same object makes it jump.
            Make<GameCloseButton>("close", 3, 3).gameObject.AddComponent<BoxCollider2D>();
            body.velocity = Vector2.zero;
            Engine.Click(Engine.Find("close"));
            Engine.Run(3 / 60f);
            Assert.True(body.velocity.y < 0);
            UnityEngine.Object.DestroyImmediate(Engine.Find("close").GetComponent<GameCloseButton>());
            Engine.Click(Engine.Find("close"));
            Engine.Run(3 / 60f);
            Assert.True(body.velocity.y > 0);
        }

        /// <summary>
        /// Holds key for the given time, releases it and returns x, so successive calls run one
        /// after another.
        /// </summary>
        private static float Hold(KeyCode key, float seconds, Transform t)
        {
            Engine.SetKeyHeld(key, true);
            Engine.Run(seconds);
            Engine.SetKeyHeld(key, false);
            return t.position.x;
        }

        [Fact]
        public void RocketCharMovesWithinItsBoundsTopsUpItsJumpAndReportsContacts()
        {
            Engine.Reset();
            Rigidbody2D body = Make<Rigidbody2D>("rocket", 0, 0);
            body.gravityScale = 0;
            RocketChar rocket = body.gameObject.AddComponent<RocketChar>();
            rocket.minX = -0.95f;
            rocket.maxX = 0.75f;
            rocket.horizontalSpeed = 5;
            // At horizontalSpeed 5, A for 0.1 s moves to -0.5 and D for 0.1 s moves back to 0. The
            // right arrow for 1 s stops at 0.7 and the left arrow for 1 s at -0.9, short of the
            // 0.75 and -0.95 bounds.
            float[] xs = { Hold(KeyCode.A, 0.1f, rocket.transform), Hold(KeyCode.D, 0.1f, rocket.transform), Hold(KeyCode.RightArrow, 1f, rocket.transform), Hold(KeyCode.LeftArrow, 1f, rocket.transform) };
            Assert.Equal(new[] { -0.5f, 0f, 0.7f, -0.9f }, xs.Select(v => (float)Math.Round(v, 4)));
            foreach (float start in new[] { 2f, -3f, 10f })
            {
                body.velocity = new Vector2(0, start);
                rocket.addJump();
                Engine.Run(2 / 60f);
                // Whatever the start speed (2, -3 or 10), addJump leaves vertical velocity at
                // jumpMaxForce times fixedDeltaTime divided by mass.
                Assert.Equal(rocket.jumpMaxForce * Time.fixedDeltaTime / body.mass, body.velocity.y, 3);
            }
            body.velocity = Vector2.zero;
            rocket.transform.position = Vector3.zero;
            rocket.gameObject.AddComponent<BoxCollider2D>();
            List<string> seen = new List<string>();
            rocket.RocketCharTriggered += (r, c) => seen.Add("trigger " + c.name);
            rocket.RocketCharHit += (r, c, col) => seen.Add("hit " + c.name + " " + col.otherCollider.name);
            // A trigger over the rocket raises RocketCharTriggered. It is removed before the solid
            // wall is placed, so only the wall then raises RocketCharHit, whose collision names
            // the rocket as otherCollider.
            Make<BoxCollider2D>("coin", 0, 0).isTrigger = true;
            Engine.Run(2 / 60f);
            UnityEngine.Object.Destroy(Engine.Find("coin"));
            Make<BoxCollider2D>("wall", 0, -0.9f);
            Engine.Run(2 / 60f);
            Assert.Equal(new[] { "trigger coin", "hit wall rocket" }, seen);
        }

        /// <summary>
        /// 1440x1080 is narrower than 16:9, so a 1440x810 view fills 0.75 of the height with 0.125
        /// above and below. 2520x1080 is wider, so a 1920x1080 view fills 1920/2520 = 0.761905 of
        /// the width with 0.119048 at each side. 1920x1080 fills the whole screen.
        /// </summary>
        [Theory]
        [InlineData(1440, 1080, 0f, 0.125f, 1f, 0.75f)]
        [InlineData(2520, 1080, 0.119048f, 0f, 0.761905f, 1f)]
        [InlineData(1920, 1080, 0f, 0f, 1f, 1f)]
        public void EDUCamBoxesTheViewToSixteenByNine(int width, int height, float x, float y, float w, float h)
        {
            Engine.Reset();
            Screen.SetResolution(width, height, true);
            Camera cam = Make<Camera>("Main Camera", 0, 0);
            cam.gameObject.AddComponent<EDUCam>();
            Assert.Equal(new[] { x, y, w, h }, new[] { cam.rect.x, cam.rect.y, cam.rect.width, cam.rect.height }.Select(v => (float)Math.Round(v, 6)));
        }

        [Fact]
        public void DuplicateSafeComponentLetsOneDRMRunAtATime()
        {
            // The master flag and LastInitFrame are cleared so a DRM left from an earlier test
            // does not block the first one here.
            DataHome.Fresh();
            string webRoot = Environment.GetEnvironmentVariable("UNITY_WEB_ROOT");
            Environment.SetEnvironmentVariable("UNITY_WEB_ROOT", "http://127.0.0.1:9");
            SetStatic(typeof(DuplicateSafeComponent<DRM>), "masterInstanceFound", false);
            SetStatic(typeof(DRM), "LastInitFrame", -1);
            DRM first = null, second = null, third = null;
            Engine.RegisterScene("DRMParts", () => first = new GameObject("DRM").AddComponent<DRM>());
            string log = Printed(() =>
            {
                Engine.Boot("DRMParts");
                Engine.Step();
                second = new GameObject("DRM2").AddComponent<DRM>();
                Engine.Step();
                UnityEngine.Object.Destroy(first.gameObject);
                Engine.Step();
                third = new GameObject("DRM3").AddComponent<DRM>();
                Engine.Step();
            });
            // The scene's DRM becomes master. The second, added while the first lives, is disabled
            // with one error. Destroying the first logs the clearing of the master flag, so the
            // third becomes master, stays enabled and runs Init, which gives two Init lines in
            // all.
            Assert.True(first == null && !second.enabled && third.enabled);
            Assert.Single(log.Split('\n'), l => l.StartsWith("[error] A DRM has more then 1 instance active."));
            Assert.Contains("[log] Clearing masterInstanceFound for: DRM", log);
            Assert.Equal(2, log.Split('\n').Count(l => l.StartsWith("[log] CodeDROM Init")));
            Engine.Reset();
            Environment.SetEnvironmentVariable("UNITY_WEB_ROOT", webRoot);
        }

        /// <summary>
        /// Logs "name 1", waits one frame, then either throws or logs "name 2".
        /// </summary>
        private static IEnumerator Routine(List<string> log, string name, bool fail)
        {
            log.Add(name + " 1");
            yield return null;
            if (fail)
            {
                throw new InvalidOperationException("boom");
            }
            log.Add(name + " 2");
        }

        [Fact]
        public void StandaloneCoroutineHelperRunsOnItsOwnObjectAndCleansUp()
        {
            Engine.Reset();
            List<string> log = new List<string>();
            string[] names = { "DELAYED", "IMMIDIATE", "NONE" };
            string printed = Printed(() =>
            {
                foreach (string name in names)
                {
                    // Each helper object is named after its destroy mode, so Find with that name
                    // reaches it.
                    StandaloneCoroutineHelper.StartCoroutine(Routine(log, name, false), name, Enum.Parse<StandaloneCoroutineHelper.DestroyMode>(name));
                }
                // The FAIL routine uses the overload without a destroy mode.
                StandaloneCoroutineHelper.StartCoroutine(Routine(log, "FAIL", true), "FAIL");
                // The "1" entries are logged before any Step, so StartCoroutine runs each routine
                // up to its first yield at once.
                Assert.All(names, n => Assert.NotNull(Engine.Find(n).GetComponent<StandaloneCoroutineHelper>()));
                Engine.Step();
                // After one step the three finished routines still have their objects, while the
                // failed routine's object is gone. After the second step only the NONE object
                // remains.
                Assert.All(names, n => Assert.NotNull(Engine.Find(n)));
                Assert.Null(Engine.Find("FAIL"));
                Engine.Step();
            });
            Assert.Equal(new[] { "DELAYED 1", "IMMIDIATE 1", "NONE 1", "FAIL 1", "DELAYED 2", "IMMIDIATE 2", "NONE 2" }, log);
            Assert.Equal(new[] { false, false, true }, names.Select(n => Engine.Find(n) != null));
            // The failed routine's exception is printed as an error instead of escaping
            // StartCoroutine or Step.
            Assert.Contains("[error] InvalidOperationException: boom", printed);
        }

        [Fact]
        public void CommonHelpersReportBadIndexes()
        {
            // Three cells, all 0 until one is set. Reading index 5 throws with the index at the
            // end of the message.
            MultiDimensionalArray<int> cells = new MultiDimensionalArray<int>(3);
            cells[2] = 7;
            Assert.Equal(new object[] { 0, 0, 7 }, cells.Cast<object>());
            Assert.EndsWith("(5)", Assert.Throws<IndexOutOfRangeException>(() => cells[5]).Message);
            // compareArrays returns true for {1,1,2} and {1,2,2}, which hold the same values in
            // different counts. getCommonElements keeps the first array's duplicates.
            Assert.True(ArrayUtils.compareArrays(new[] { 1, 1, 2 }, new[] { 1, 2, 2 }));
            Assert.Equal(new[] { 1, 1 }, ArrayUtils.getCommonElements(new[] { 1, 1, 2 }, new[] { 1 }));
            Assert.True(ArrayUtils.hasDuplicates(new[] { 1, 2, 1 }));
            Assert.Equal("1;2;3", ArrayUtils.ArrayToString(ArrayUtils.Concat(new[] { 1 }, new[] { 2, 3 }), ";"));
        }

        [Fact]
        public void EDUGrayScaleUIGreysImagesThroughOneSharedMaterial()
        {
            Engine.Reset();
            // The shared material is cleared first, so the first EDUGrayScaleUI creates it and the
            // second reuses it.
            SetStatic(typeof(EDUGrayScaleUI), "grayScaleMaterial", null);
            EDUGrayScaleUI a = Make<EDUGrayScaleUI>("a", 0, 0), b = Make<EDUGrayScaleUI>("b", 1, 0);
            Material material = a.GetComponent<Image>().material;
            Assert.Same(material, b.GetComponent<Image>().material);
            Assert.Equal("Sprites/EDUGrayScale", material.shader.name);
            Action[] changes = { () => { }, a.SetColored, () => b.Intensity = 0.4f, () => a.Intensity = 3f, () => a.Intensity = -2f, a.SetGrayScale };
            // Reading the material after each change gives 1 at the start, 0 after SetColored, and
            // 0.4 after b's change because a and b share it. It then gives 1 for 3 and 0 for -2 as
            // values are clamped, and 1 after SetGrayScale.
            Assert.Equal(new[] { 1f, 0f, 0.4f, 1f, 0f, 1f }, changes.Select(change => { change(); return material.GetFloat("_EffectAmount"); }).ToArray());
            // Setting the private field skips the setter, yet the next Step still copies 0.25 into
            // the material.
            typeof(EDUGrayScaleUI).GetField("intensity", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(b, 0.25f);
            Engine.Step();
            Assert.Equal(0.25f, material.GetFloat("_EffectAmount"));
            // The effect leaves the image's alpha at 1.
            Assert.Equal(1f, a.GetComponent<Image>().color.a);
        }

        [Fact]
        public void CapButtonResolverTurnsNumberedChildrenIntoLessonsAndGames()
        {
            Engine.Reset();
            GameObject cap = new GameObject("cap");
            // Children are created out of numeric order, with one non-numeric name among them.
            foreach (string n in new[] { "3", "1", "title", "4", "2" })
            {
                new GameObject(n).transform.SetParent(cap.transform);
            }
            cap.AddComponent<CapButtonResolver>();
            // The resolver removes itself once it has set up the children.
            Assert.Null(cap.GetComponent<CapButtonResolver>());
            Element[] els = Array.ConvertAll(new[] { "1", "2", "3", "4", "title" }, n => cap.transform.Find(n).GetComponent<Element>());
            // Numbered children alternate: 1 and 3 become lessons 1 and 2 with box colliders, and
            // 2 and 4 become games 1 and 2 with circle colliders. The title child gets no Element.
            Assert.Equal(new[] { "LESSON 1 BoxCollider2D", "GAME 1 CircleCollider2D", "LESSON 2 BoxCollider2D", "GAME 2 CircleCollider2D" },
                els.Take(4).Select(e => e.getElementType() + " " + e.getElementID() + " " + e.GetComponent<Collider2D>().GetType().Name));
            Assert.Null(els[4]);
            Element copy = new GameObject("copy").AddComponent<Element>();
            copy.type = CapElementType.LESSON;
            copy.ElementID = 1;
            // Only an Element with the same type and ID matches; null does not.
            Assert.Equal(new[] { true, false, false, false },
                new[] { els[0].isSameElementMetadata(copy), els[1].isSameElementMetadata(copy), els[2].isSameElementMetadata(copy), els[0].isSameElementMetadata(null) });
        }

        [Fact]
        public void LoadingScreenTextConfigUsesDefaultsOrTheResourceWithCenterFallback()
        {
            Engine.Reset();
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            string file = Path.Combine(folder, "loadingScreenTextConfig.json");
            // With no resource file, the built-in defaults apply: size 11, y -3.5, sorting order 5
            // and centre alignment.
            LoadingScreenTextConfig config = LoadingScreenTextConfig.GetConfig();
            Assert.Equal("Vă rugăm să așteptați!\nSe verifică fișierele...", config.Text);
            Assert.Equal((11, -3.5f, 5, TextAlignmentOptions.Center), (config.FontSize, config.Position.y, config.SortingOrder, config.GetAlignment()));
            Directory.CreateDirectory(folder);
            // The file sets text, size, position and an alignment value of middle, which is not
            // accepted.
            File.WriteAllText(file, "{\"Text\":\"Încărcare\",\"FontSize\":20,\"Position\":{\"x\":1,\"y\":2,\"z\":0},\"TextAlignment\":\"middle\"}");
            try
            {
                string printed = Printed(() => config = LoadingScreenTextConfig.GetConfig());
                // Values from the file replace the defaults. The rejected alignment falls back to
                // Center, rewrites TextAlignment to "Center" and prints a warning.
                Assert.Equal(("Încărcare", 20, 2f), (config.Text, config.FontSize, config.Position.y));
                Assert.Equal((TextAlignmentOptions.Center, "Center"), (config.GetAlignment(), config.TextAlignment));
                Assert.Contains("[warning] Invalid TextAlignment value, defaulting to Center", printed);
            }
            finally
            {
                // The file is deleted so later tests see the defaults again.
                File.Delete(file);
            }
        }
    }
}
