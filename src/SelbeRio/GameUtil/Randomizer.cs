using System;
using System.Collections;
using System.Collections.Generic;

namespace SelbeRio.GameUtil
{
    /// <summary>
    /// Draws random numbers without repeating them until its rule is reset.
    /// </summary>
    public class Randomizer
    {
        public readonly RandomRule randomRule;
        private readonly bool autoReset;

        /// <summary>
        /// Numbers min..max, max included.
        /// </summary>
        public Randomizer(int min, int max, bool autoReset = false)
        {
            randomRule = new RandomRule(min, max);
            this.autoReset = autoReset;
        }

        /// <summary>
        /// The indices of items: 0..Count-1.
        /// </summary>
        public Randomizer(ICollection items, bool autoReset = false) : this(0, items.Count - 1, autoReset)
        {
        }

        public int getRandom()
        {
            return getRandom(autoReset);
        }

        /// <summary>
        /// Draws an unblocked number and blocks it. With none left the rule is reset first when
        /// autoReset is set; otherwise it throws.
        /// </summary>
        public int getRandom(bool autoReset)
        {
            List<int> left = randomRule.getNumbersLeft();
            if (left.Count == 0)
            {
                if (!autoReset)
                {
                    throw new InvalidOperationException("No random numbers left.");
                }
                randomRule.Reset();
                left = randomRule.getNumbersLeft();
            }
            int number = left[UnityEngine.Random.Range(0, left.Count)];
            randomRule.addBlock(number);
            return number;
        }
    }
}
