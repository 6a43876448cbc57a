/*
 * Keeps one shared instance of each F# function object, built once by the static initializer and
 * reused by every caller. Three are curried, so a two-int operation is applied in two calls.
 */
namespace App.Functions
{
    using Microsoft.FSharp.Core;

    internal static class FunctionTable
    {
        internal static readonly FastFunc<int, int> Mapper = new Pdfio.IntMapper();
        internal static readonly FastFunc<int, int> Transform = new Pdfio.IntTransform();
        /// <summary>
        /// Invoking with one int returns a further FastFunc that awaits the second int.
        /// </summary>
        internal static readonly FastFunc<int, FastFunc<int, int>> PairCombiner = new Pdfio.CurriedIntCombiner();
        internal static readonly FastFunc<int, FastFunc<int, int>> Operation = new Pdfio.CurriedIntOperation();
        internal static readonly FastFunc<int, FastFunc<int, int>> Binder = new Pdfio.CurriedIntBinder();
        internal static readonly FastFunc<int, int> Scaler = new Pdfio.IntScaler();
        internal static readonly FastFunc<int, int> Selector = new Pdfio.IntSelector();
        internal static readonly FastFunc<int, long> WideConverter = new Pdfio.IntToLongConverter();
        internal static readonly FastFunc<long, int> NarrowConverter = new Pdfio.LongToIntConverter();
        /// <summary>
        /// Being readonly rather than const, -1 is read at run time instead of being compiled into
        /// callers.
        /// </summary>
        internal static readonly int NoneValue = -1;
    }
}
