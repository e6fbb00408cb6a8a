/*
 * Wraps one shared Random whose seed can be set, so a seeded run repeats the same sequence of
 * Range results.
 */
using System;

namespace Ixberex
{
    /// <summary>
    /// 可设置种子的随机数
    /// </summary>
    public static class RandomHelper
    {
        private static Random s_Random = new Random();
        private static int s_Seed;

        /// <summary>
        /// Setting the seed replaces the generator. The getter reads 0 until a seed is set, while
        /// the first generator uses Random's default seed.
        /// </summary>
        public static int seed
        {
            get { return s_Seed; }
            set
            {
                s_Seed = value;
                s_Random = new Random(value);
            }
        }

        /// <summary>
        /// From min up to, not including, max.
        /// </summary>
        public static int Range(int min, int max)
        {
            // An empty or reversed range returns min, e.g. Range(5, 5) and Range(5, 2) both give
            // 5.
            if (max <= min)
            {
                return min;
            }
            return s_Random.Next(min, max);
        }
    }
}
