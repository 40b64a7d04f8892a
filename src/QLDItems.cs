using System;
using System.Collections.Generic;

namespace ChartManager
{
    // <summary>
    // This class holds a collection of QLD items.
    // </summary>
    internal class QLDItems : SortedDictionary<string, QLDItem>
    {
        // QLD delimiter
        internal static Char[] delimiter = new Char[] { '\n' };

        /// <summary>
        /// Keys are ordered by NumericComparer, so every key must be integer fields. Otherwise
        /// inserts and lookups throw FormatException.
        /// </summary>
        internal QLDItems() : base(new NumericComparer())
        {
        }

        // <summary>
        // This predicate returns if a specified name matches an item's
        // name.
        // </summary>
        // <param name="itemName">
        // The name of the item
        // </param>
        internal static Predicate<QLDItem> MatchesName(String itemName)
        {
            // Exact, case-sensitive comparison. A null itemName throws when the predicate runs.
            return delegate(QLDItem item)
            {
                return (itemName.Equals(item.Name));
            };
        }

        // Numeric comparer to use when sensibly sorting IDs. This is
        // neccessary as a straight string comparison would sort 10\ longer
        // than 1\
        private sealed class NumericComparer : IComparer<String>
        {
            public int Compare(String x, String y)
            {
                if (x == null)
                {
                    throw new ArgumentNullException("x");
                }

                if (y == null)
                {
                    throw new ArgumentNullException("y");
                }

                int retVal = 0;

                String[] xSplit = x.Split(delimiter);
                String[] ySplit = y.Split(delimiter);

                // Only IDs with the same field count are compared field by field.
                if (xSplit.Length == ySplit.Length)
                {
                    for (int i = 0; i < xSplit.Length; i++)
                    {
                        int xVal = System.Convert.ToInt32(xSplit[i]);
                        int yVal = System.Convert.ToInt32(ySplit[i]);

                        if (xVal != yVal)
                        {
                            // Only the sign matters to SortedDictionary.
                            retVal = (xVal - yVal);

                            break;
                        }
                    }
                }
                else
                {
                    // Fewer fields sort first whatever their values, so "5" comes before "1\n1".
                    // Iterating Values therefore yields every parent level before its children.
                    retVal = (xSplit.Length - ySplit.Length);
                }
                             
                return (retVal);
            }
        }
    }
}
