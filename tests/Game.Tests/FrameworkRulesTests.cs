/*
 * Checks engine-level rules in-process: the Randomizer's draw-without-repeat behaviour,
 * ObjectSequence keeping exactly one child active, including after Instantiate, and how
 * MouseEventProccessor routes clicks and moves to MouseEventSystem components. The mouse tests
 * share BootMouseScene, which boots a small scene, hooks a logger onto three sprites and returns
 * the shared log list. Click then drives one press-and-release through two frames. Every test
 * class in the "Engine" collection shares the static Engine, so each test resets it before
 * building its own objects.
 */
using System;
using System.Collections.Generic;
using SelbeRio.Events;
using SelbeRio.GameUtil;
using SelbeRio.Visual;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Engine")]
    public class FrameworkRulesTests
    {
        [Fact]
        public void RandomizerDrawsEachNumberOnceWithMaxIncluded()
        {
            // The seed makes the draw order repeatable, but every assertion sorts or searches the
            // draws, so only which numbers appear is checked.
            UnityEngine.Random.InitState(3);
            // Both bounds are included, so 4 to 8 gives five numbers, as the sorted list below
            // shows.
            Randomizer range = new Randomizer(4, 8);
            List<int> drawn = new List<int>();
            // Each draw becomes the rule's last block, so it cannot come up again until Reset.
            while (range.randomRule.hasNumbersLeft())
            {
                drawn.Add(range.getRandom());
                Assert.Equal(drawn[drawn.Count - 1], range.randomRule.getLastBlock());
            }
            drawn.Sort();
            Assert.Equal(new[] { 4, 5, 6, 7, 8 }, drawn);
            // Without auto-reset, an exhausted range throws instead of repeating a number.
            Assert.Throws<InvalidOperationException>(() => range.getRandom());
            range.randomRule.Reset();
            Assert.True(range.randomRule.hasNumbersLeft());
            Assert.InRange(range.getRandom(), 4, 8);

            // An array-built Randomizer draws indices 0 to 2, not the item values 10, 20 and 30.
            Randomizer items = new Randomizer(new[] { 10, 20, 30 });
            // A manual block counts like a draw, so only indices 0 and 2 remain and two draws
            // exhaust the rule.
            items.randomRule.addBlock(1);
            Assert.Equal(1, items.randomRule.getLastBlock());
            List<int> rest = new List<int> { items.getRandom(), items.getRandom() };
            rest.Sort();
            Assert.Equal(new[] { 0, 2 }, rest);
            Assert.False(items.randomRule.hasNumbersLeft());

            // The third argument turns on auto-reset. The first two draws must be 0 and 1, and the
            // third draw resets the rule and takes one of them.
            Randomizer auto = new Randomizer(0, 1, true);
            List<int> three = new List<int> { auto.getRandom(), auto.getRandom(), auto.getRandom() };
            Assert.Contains(0, three);
            Assert.Contains(1, three);
            auto.getRandom();
            // The fourth draw took the last free number, so passing false here suppresses the
            // reset and the call throws.
            Assert.Throws<InvalidOperationException>(() => auto.getRandom(false));
        }

        [Fact]
        public void ObjectSequenceShowsOnlyTheCurrentChildAndClonesKeepIt()
        {
            Engine.Reset();
            GameObject root = new GameObject("seq");
            for (int i = 0; i < 3; i++)
            {
                new GameObject("c" + i).transform.SetParent(root.transform);
            }
            // On being added, the component collects the existing children and leaves only index 0
            // active.
            ObjectSequence sequence = root.AddComponent<ObjectSequence>();
            Assert.Equal(new[] { true, false, false }, Array.ConvertAll(sequence.children, c => c.activeSelf));
            sequence.setCurrentChildIndex(2);
            Assert.Equal(new[] { false, false, true }, Array.ConvertAll(sequence.children, c => c.activeSelf));
            Assert.Equal("c2", sequence.CurrentChild.name);

            // Child 0 is switched on behind the sequence's back. The clone still ends with only
            // child 2 active and holds its own children, not the source's.
            sequence.children[0].SetActive(true);
            ObjectSequence clone = UnityEngine.Object.Instantiate(sequence);
            Assert.Equal(2, (int)clone.CurrentChildIndex);
            Assert.Same(clone.transform.GetChild(2).gameObject, clone.CurrentChild);
            Assert.All(clone.children, c => Assert.Same(clone.transform, c.transform.parent));
            Assert.Equal(new[] { false, false, true }, Array.ConvertAll(clone.children, c => c.activeSelf));
        }

        /// <summary>
        /// "top" sits exactly over "low" with a higher last argument, and "side" sits apart.
        /// "plain" has a collider but no MouseEventSystem, so it can be hit but never logs.
        /// </summary>
        private static List<string> BootMouseScene()
        {
            Engine.Reset();
            Engine.RegisterScene("MouseRules", () =>
            {
                SceneKit.MainCamera();
                SceneKit.Sprite("low", null, 0, 0, 1);
                SceneKit.Sprite("top", null, 0, 0, 2);
                SceneKit.Sprite("side", null, 3, 0, 0);
                new GameObject("plain").AddComponent<BoxCollider2D>().transform.position = new Vector3(-3, 0, 0);
            });
            Engine.Boot("MouseRules");
            List<string> log = new List<string>();
            foreach (string name in new[] { "low", "top", "side" })
            {
                Engine.Find(name).AddComponent<MouseEventSystem>().MouseEvent += (target, type) => log.Add(target.name + " " + type);
            }
            // Move events are off so the log holds only DOWN, UP and the click types.
            MouseEventProccessor.Instance.captureEvents = true;
            MouseEventProccessor.Instance.captureMouseMouveEvents = false;
            return log;
        }

        private static void Click(string name)
        {
            // Presses and releases over the object. The two steps let DOWN, UP and CLICK all reach
            // the log before the caller asserts.
            Engine.Click(Engine.Find(name));
            Engine.Step();
            Engine.Step();
        }

        [Fact]
        public void ClickGoesToTheTopmostObjectPressedAndReleasedOn()
        {
            List<string> log = BootMouseScene();
            // "low" is covered by "top", so only the topmost object under the pointer receives the
            // events.
            Click("low");
            Assert.Equal(new[] { "top DOWN", "top UP", "top CLICK" }, log);

            log.Clear();
            // Pressing on "side" and releasing over "top" gives DOWN and UP to different objects
            // and no CLICK to either.
            Engine.Click(Engine.Find("side"));
            Engine.Step();
            Engine.Hover(Engine.Find("top"));
            Engine.Step();
            Assert.Equal(new[] { "side DOWN", "top UP" }, log);

            log.Clear();
            Click("plain");
            Assert.Empty(log);

            // With hasDoubleClick set, a second quick click is reported as CLICK followed by
            // DOUBLE_CLICK.
            Engine.Find("top").GetComponent<MouseEventSystem>().hasDoubleClick = true;
            Engine.Run(0.5f);
            Click("top");
            Click("top");
            Assert.Equal(new[] { "top CLICK", "top CLICK", "top DOUBLE_CLICK" }, log.FindAll(e => e.EndsWith("CLICK")));

            log.Clear();
            // With captureEvents off, no mouse event reaches any listener.
            MouseEventProccessor.Instance.captureEvents = false;
            Click("side");
            Assert.Empty(log);
        }

        [Fact]
        public void MoveEventsComeOnlyWhileMoveCaptureIsOn()
        {
            List<string> log = BootMouseScene();
            // The pointer rests on "side" while move capture is off, so nothing is logged yet.
            Engine.Hover(Engine.Find("side"));
            Engine.Step();
            Assert.Empty(log);

            MouseEventProccessor.Instance.captureMouseMouveEvents = true;
            Engine.Step();
            Engine.Step();
            Engine.Hover(Engine.Find("top"));
            Engine.Step();
            Engine.Hover(null);
            Engine.Step();
            Engine.Step();
            // "side" gets its ENTER only once capture turns on. Each object's EXIT comes before
            // the next object's ENTER, and hovering nothing ends with EXIT.
            Assert.Equal(new[] { "side ENTER", "side OVER", "side OVER", "side EXIT", "top ENTER", "top OVER", "top EXIT" }, log);
        }
    }
}
