/*
 * Checks parsing and validation helpers in-process: intro and scene names that carry two numbers,
 * the licence key format, and ArrayUtils replaying one permutation on a second array.
 * GetIntsFromString is private, so GetInts reaches it through reflection. GameSettings.Intro is
 * static and shared, so the test that changes it puts the old value back.
 */
using System;
using System.Reflection;
using SelbeRio.Common;
using SelbeRio.Interface.Scorekeeping;
using Xunit;
using Activator = SelbeRio.Interface.DRM.Code.Activation.Activator;

namespace Game.Tests
{
    [Collection("Engine")]
    public class RulesTests
    {
        private static int[] GetInts(string value)
        {
            MethodInfo method = typeof(GameSettings).GetMethod("GetIntsFromString", BindingFlags.NonPublic | BindingFlags.Static);
            try
            {
                // Reflection wraps any exception in TargetInvocationException, so the inner one is
                // rethrown for ThrowsAny to see.
                return (int[])method.Invoke(null, new object[] { value });
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        [Fact]
        public void IntroAndGameNamesGiveTwoNumbers()
        {
            string intro = GameSettings.Intro;
            GameSettings.Intro = "c2i13";
            // "c2i13" gives 2 and 13. "c2" carries only one number and throws an ArgumentException
            // or a subclass.
            Assert.Equal(new[] { 2, 13 }, GameSettings.ParseIntro());
            GameSettings.Intro = "c2";
            Assert.ThrowsAny<ArgumentException>(() => GameSettings.ParseIntro());
            GameSettings.Intro = intro;

            Assert.Equal(new[] { 1, 12 }, GetInts("cap1game12"));
            Assert.ThrowsAny<ArgumentException>(() => GetInts("game"));
        }

        [Fact]
        public void SceneNamesParse()
        {
            DefaultSceneNameHandler handler = new DefaultSceneNameHandler();
            Assert.Equal(new[] { 2, 5 }, handler.parse("cap2game5"));
            // A non-digit chapter parses as 0 instead of throwing, and contruct output parses back
            // to the same pair.
            Assert.Equal(new[] { 0, 5 }, handler.parse("capXgame5"));
            Assert.Equal("cap3game4", handler.contruct(3, 4));
            Assert.Equal(new[] { 3, 4 }, handler.parse(handler.contruct(3, 4)));
        }

        [Fact]
        public void KeysAreThreeGroupsOfThree()
        {
            // Three groups of three letters or digits joined by hyphens, in either case. A missing
            // group, a four-character group, an underscore, no hyphens and a blank are all
            // rejected.
            Assert.True(Activator.IsValidKey("ab1-C2d-999"));
            Assert.False(Activator.IsValidKey("ab1-c2d"));
            Assert.False(Activator.IsValidKey("ab1-c2d-9999"));
            Assert.False(Activator.IsValidKey("ab1-c_d-999"));
            Assert.False(Activator.IsValidKey("ab1c2d999"));
            Assert.False(Activator.IsValidKey(" "));
        }

        [Fact]
        public void SameOrderReplaysThePermutation()
        {
            UnityEngine.Random.InitState(7);
            int[] numbers = { 0, 1, 2, 3, 4, 5, 6, 7 };
            string[] names = { "a", "b", "c", "d", "e", "f", "g", "h" };
            ArrayUtils.randomize(ref numbers);
            // Applies the permutation randomize just made to numbers. If numbers[0] became 5,
            // names[0] becomes "f".
            ArrayUtils.randomizeSameOrder(ref names);
            for (int i = 0; i < numbers.Length; i++)
            {
                Assert.Equal(((char)('a' + numbers[i])).ToString(), names[i]);
            }
            string[] shorter = { "a", "b" };
            // A two-item array cannot take the eight-item permutation, so the call throws.
            Assert.ThrowsAny<Exception>(() => ArrayUtils.randomizeSameOrder(ref shorter));
        }
    }
}
