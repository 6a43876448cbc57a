/*
 * Holds shared, assembly-internal lookup tables that pair strings with integer codes, plus a
 * string-keyed index of integer lists.
 */
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
namespace App.Functions
{
    internal static partial class Lookups
    {
        /// <summary>
        /// Readonly fixes only the field reference, so entries in these lists can still be added or
        /// removed.
        /// </summary>
        internal static readonly List<Tuple<string, int>> NameCodesFirst;
        internal static readonly List<Tuple<string, int>> NameCodesSecond;
        internal static readonly List<Tuple<string, int>> NameCodesThird;
        internal static readonly List<Tuple<string, int>> NameCodesFourth;
        internal static readonly HashMultiMap<string, List<int>> CodeIndexMap;
    }
}
