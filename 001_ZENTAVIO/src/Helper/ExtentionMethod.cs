/*
 * Adds a substring test with a chosen StringComparison that returns false for a null source
 * instead of throwing.
 */
using System;

namespace ZENTAVIO.Helper
{
    public static class ExtentionMethod
    {
        public static bool Contains(this string source, string value, StringComparison comparisonType)
        {
            if (source == null)
                return false;

            return !(source.IndexOf(value, comparisonType) == -1);
        }
    }
}
