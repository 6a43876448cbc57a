using System;
using System.Runtime.CompilerServices;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Control;
namespace App.Functions
{
    internal static partial class Lookups
    {
        internal static readonly FSharpList<Tuple<string, int>> NameCodesFirst;
        internal static readonly FSharpList<Tuple<string, int>> NameCodesSecond;
        internal static readonly FSharpList<Tuple<string, int>> NameCodesThird;
        internal static readonly FSharpList<Tuple<string, int>> NameCodesFourth;
        internal static readonly HashMultiMap<string, FSharpList<int>> CodeIndexMap;
    }
}
