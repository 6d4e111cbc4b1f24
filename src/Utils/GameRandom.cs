/*
 * Random picks from arrays and lists, built on Unity's Random.Range, which excludes the upper
 * bound when given ints.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Utils
{
    public static class GameRandom
    {
        public static T NextItem<T>(T[] items)
        {
            // Example: an array of 3 items gives an index of 0, 1 or 2.
            return items[Random.Range(0, items.Length)];
        }

        /// <summary>
        /// That many different items of the list, in random order.
        /// </summary>
        public static List<T> Take<T>(List<T> items, int count)
        {
            // Drawing from a copy leaves the caller's list as it was, and removing each drawn item
            // means none is taken twice, so count may be at most the list's length.
            var left = new List<T>(items);
            var taken = new List<T>();
            while (taken.Count < count)
            {
                var index = Random.Range(0, left.Count);
                taken.Add(left[index]);
                left.RemoveAt(index);
            }
            return taken;
        }
    }
}
