/*
 * Holds the range and the blocked numbers that Randomizer draws from; it picks no numbers itself.
 */
using System.Collections.Generic;

namespace SelbeRio.GameUtil
{
    /// <summary>
    /// The numbers min..max (inclusive) and which of them are blocked.
    /// </summary>
    public class RandomRule
    {
        private readonly int min;
        private readonly int max;
        private readonly List<int> blocks = new List<int>();

        public RandomRule(int min, int max)
        {
            this.min = min;
            this.max = max;
        }

        public void addBlock(int number)
        {
            // Neither the range nor duplicates are checked; a number outside min..max never
            // changes what is left.
            blocks.Add(number);
        }

        /// <summary>
        /// The number blocked last.
        /// </summary>
        public int getLastBlock()
        {
            // Throws when nothing is blocked, as right after Reset.
            return blocks[blocks.Count - 1];
        }

        public bool hasNumbersLeft()
        {
            return getNumbersLeft().Count > 0;
        }

        public void Reset()
        {
            blocks.Clear();
        }

        internal List<int> getNumbersLeft()
        {
            // Rebuilt on each call: min 1, max 3 and blocks [2] give [1, 3]; min above max gives
            // an empty list.
            List<int> left = new List<int>();
            for (int i = min; i <= max; i++)
            {
                if (!blocks.Contains(i))
                {
                    left.Add(i);
                }
            }
            return left;
        }
    }
}
