/*
 * Provides generic helpers over F# immutable lists: spanning and splitting a prefix, taking
 * elements, generating values, and mapping over adjacent pairs. Each algorithm is a closure class
 * deriving from a FastFunc type. A matching TypeFunc factory builds that closure for a concrete
 * element type when Specialize is called. Every loop walks cons cells iteratively and prepends its
 * output to an accumulator, then reverses it once at the end, so stack depth does not grow with
 * list length. The predicate wrappers adapt a comparer or an existing predicate into a FastFunc<T,
 * bool> that list functions can take.
 */
using System;
using Microsoft.FSharp.Core;
using static Microsoft.FSharp.Core.OptimizedClosures;
using Microsoft.FSharp.Collections; 

/// <summary>
/// Utility.SpanTakePairwise.cs
///
/// Contains utility functions.
/// </summary>
public static partial class Utility
{ 
    internal partial class EqualToPredicate<T> : FastFunc<T, bool>
    {
        /// <summary>
        /// Builds a predicate that is true for values the supplied curried comparer ranks equal to
        /// the fixed target.
        /// </summary>
        public EqualToPredicate(FastFunc<T, FastFunc<T, int>> comparer, T target)
        {
            this.Comparer = comparer;
            this.Target = target;
        }

        public override bool Invoke(T value)
        {
            // The comparer receives Target first and the tested value second, so an asymmetric
            // comparer sees its arguments in that order. Only a result of exactly zero counts as a
            // match.
            return FastFunc<T, T>.InvokeFast2<int>(Comparer, Target, value) == 0;
        }
    }

    /// <summary>
    /// Wraps a stored predicate as a one-argument closure. Invoke forwards the predicate and the
    /// value to Utility.notpred.
    /// </summary>
    [Serializable]
    internal class NotPredicate<T> : FastFunc<T, bool>
    {
        public FastFunc<T, bool> Predicate;

        public NotPredicate(FastFunc<T, bool> predicate)
        {
            Predicate = predicate;
        }

        public override bool Invoke(T value)
        {
            return Utility.notpred<T>(Predicate, value);
        }
    }

    /// <summary>
    /// Has the same field and the same Invoke body as NotPredicate, so the two return identical
    /// results for the same predicate.
    /// </summary>
    [Serializable]
    internal class InvertedPredicate<T> : FastFunc<T, bool>
    {
        public FastFunc<T, bool> Predicate;

        public InvertedPredicate(FastFunc<T, bool> predicate)
        {
            Predicate = predicate;
        }

        public override bool Invoke(T value)
        {
            return Utility.notpred<T>(Predicate, value);
        }
    }

    /// <summary>
    /// Each factory in this file is a TypeFunc whose Specialize creates a fresh closure for the
    /// requested element type. It hands itself to that closure, which keeps it in its Factory
    /// field.
    /// </summary>
    [Serializable]
    internal class SpanWhileUnorderedFactory : TypeFunc
    {
        public SpanWhileUnorderedFactory()
        {
        }

        public override object Specialize<U>()
        {
            return new SpanWhileUnordered<U>(this);
        }
    }

    /// <summary>
    /// Splits l at the first element failing p. With p = (x &lt; 3), l = [1; 2; 5; 1] and elts =
    /// [], 1 and 2 are pushed, giving elts = [2; 1]. Then 5 fails, so the result is ([2; 1], [5;
    /// 1]). The prefix comes back reversed, in front of whatever elts held on entry.
    /// </summary>
    [Serializable]
    internal class SpanWhileUnordered<U> : FastFunc3<FastFunc<U, bool>, List<U>, List<U>, Microsoft.FSharp.Core.Tuple<List<U>, List<U>>>
    {
        public TypeFunc Factory;

        public SpanWhileUnordered(TypeFunc factory)
        {
            this.Factory = factory;
        }

        public override Microsoft.FSharp.Core.Tuple<List<U>, List<U>> Invoke(FastFunc<U, bool> p, List<U> l, List<U> elts)
        {
            while (true)
            {
                // The cast tells a cons cell from the empty list; null means the input is
                // exhausted.
                List<U>._Cons cell = l as List<U>._Cons;
                if (cell == null)
                {
                    // Every element passed p, so the remainder is the shared empty list.
                    return new Microsoft.FSharp.Core.Tuple<List<U>, List<U>>(elts, List<U>.uniq_Empty);
                }
                U head = cell.__Head;
                if (!p.Invoke(head))
                {
                    // Returns l itself, still holding the failing element, so the remainder shares
                    // cells with the input rather than copying them.
                    return new Microsoft.FSharp.Core.Tuple<List<U>, List<U>>(elts, l);
                }
                elts = new List<U>._Cons(head, elts);
                l = cell.__Tail;
            }
        }
    }

    [Serializable]
    internal class SpanWhileFactory : TypeFunc
    {
        public SpanWhileFactory()
        {
        }

        public override object Specialize<U>()
        {
            return new SpanWhile<U>(this);
        }
    }

    /// <summary>
    /// Same walk as SpanWhileUnordered, but the accumulator is reversed before returning, so the
    /// same input gives ([1; 2], [5; 1]). Elements already in elts end up ahead of the prefix in
    /// reversed order: elts = [9] with prefix 1, 2 gives [9; 1; 2].
    /// </summary>
    [Serializable]
    internal class SpanWhile<U> : FastFunc3<FastFunc<U, bool>, List<U>, List<U>, Microsoft.FSharp.Core.Tuple<List<U>, List<U>>>
    {
        public TypeFunc Factory;

        public SpanWhile(TypeFunc factory)
        {
            this.Factory = factory;
        }

        public override Microsoft.FSharp.Core.Tuple<List<U>, List<U>> Invoke(FastFunc<U, bool> p, List<U> l, List<U> elts)
        {
            while (true)
            {
                List<U>._Cons cell = l as List<U>._Cons;
                if (cell == null)
                {
                    return new Microsoft.FSharp.Core.Tuple<List<U>, List<U>>(ListModule.rev<U>(elts), List<U>.uniq_Empty);
                }
                U head = cell.__Head;
                if (!p.Invoke(head))
                {
                    return new Microsoft.FSharp.Core.Tuple<List<U>, List<U>>(ListModule.rev<U>(elts), l);
                }
                elts = new List<U>._Cons(head, elts);
                l = cell.__Tail;
            }
        }
    }

    [Serializable]
    internal class SplitFirstFactory : TypeFunc
    {
        public SplitFirstFactory()
        {
        }

        public override object Specialize<U>()
        {
            return new SplitFirst<U>(this);
        }
    }

    /// <summary>
    /// Moves exactly n elements from the front of l onto left and returns (rev left, rest). For
    /// example, l = [a; b; c] with n = 2 gives ([a; b], [c]).
    /// </summary>
    [Serializable]
    internal class SplitFirst<U> : FastFunc3<List<U>, List<U>, int, Microsoft.FSharp.Core.Tuple<List<U>, List<U>>>
    {
        public TypeFunc Factory;

        public SplitFirst(TypeFunc factory)
        {
            this.Factory = factory;
        }

        public override Microsoft.FSharp.Core.Tuple<List<U>, List<U>> Invoke(List<U> l, List<U> left, int n)
        {
            while (true)
            {
                // n is checked before emptiness, so n = 0 succeeds even on an empty list, and n
                // equal to the length returns an empty remainder.
                if (n == 0)
                {
                    return new Microsoft.FSharp.Core.Tuple<List<U>, List<U>>(ListModule.rev<U>(left), l);
                }
                if (l is List<U>._Empty)
                {
                    // A list shorter than n throws here. A negative n never reaches zero, so it
                    // consumes the whole list and also ends here.
                    throw new ArgumentException("cleave: not enough elements");
                }
                // The head is pushed onto left in reverse and is put back in order by the single
                // reversal when n reaches zero.
                List<U> rest = ListModule.tl<U>(l);
                left = new List<U>._Cons(ListModule.hd<U>(l), left);
                n = n - 1;
                l = rest;
            }
        }
    }

    [Serializable]
    internal class TakeWhileFactory : TypeFunc
    {
        public TakeWhileFactory()
        {
        }

        public override object Specialize<U>()
        {
            return new TakeWhile<U>(this);
        }
    }

    /// <summary>
    /// Returns the longest prefix of l whose elements all satisfy p, in original order, and drops
    /// the remainder. With p = (x &lt; 3) and l = [1; 2; 5; 1] the result is [1; 2]. The arguments
    /// come as accumulator, predicate, list, unlike SpanWhile.
    /// </summary>
    [Serializable]
    internal class TakeWhile<U> : FastFunc3<List<U>, FastFunc<U, bool>, List<U>, List<U>>
    {
        public TypeFunc Factory;

        public TakeWhile(TypeFunc factory)
        {
            this.Factory = factory;
        }

        public override List<U> Invoke(List<U> r, FastFunc<U, bool> p, List<U> l)
        {
            while (true)
            {
                List<U>._Cons cell = l as List<U>._Cons;
                if (cell == null)
                {
                    break;
                }
                U head = cell.__Head;
                if (!p.Invoke(head))
                {
                    break;
                }
                r = new List<U>._Cons(head, r);
                l = cell.__Tail;
            }
            // Both stopping cases fall through to this one reversal, since the accumulator was
            // built back to front.
            return ListModule.rev<U>(r);
        }
    }

    [Serializable]
    internal class TakeFactory : TypeFunc
    {
        public TakeFactory()
        {
        }

        public override object Specialize<U>()
        {
            return new Take<U>(this);
        }
    }

    /// <summary>
    /// Returns the first n elements of l in order, with r as the reversed accumulator. n = 0
    /// returns rev r without touching l.
    /// </summary>
    [Serializable]
    internal class Take<U> : FastFunc3<List<U>, List<U>, int, List<U>>
    {
        public TypeFunc Factory;

        public Take(TypeFunc factory)
        {
            this.Factory = factory;
        }

        public override List<U> Invoke(List<U> r, List<U> l, int n)
        {
            while (n != 0)
            {
                List<U>._Cons cell = l as List<U>._Cons;
                if (cell == null)
                {
                    // Raised when l runs out before n reaches zero. A negative n likewise walks
                    // the whole list and ends here.
                    throw new ArgumentException("Utility.take");
                }
                r = new List<U>._Cons(cell.__Head, r);
                l = cell.__Tail;
                n = n - 1;
            }
            return ListModule.rev<U>(r);
        }
    }

    [Serializable]
    internal class GenerateFactory : TypeFunc
    {
        public GenerateFactory()
        {
        }

        public override object Specialize<U>()
        {
            return new Generate<U>(this);
        }
    }

    /// <summary>
    /// Calls f n times and returns the results in call order. Any side effects of f run in
    /// sequence, first call first, so n = 3 gives [first; second; third].
    /// </summary>
    [Serializable]
    internal class Generate<U> : FastFunc3<List<U>, FastFunc<Unit, U>, int, List<U>>
    {
        public TypeFunc Factory;

        public Generate(TypeFunc factory)
        {
            this.Factory = factory;
        }

        public override List<U> Invoke(List<U> r, FastFunc<Unit, U> f, int n)
        {
            while (n != 0)
            {
                // null is the runtime value of F# unit, so f receives no meaningful argument.
                r = new List<U>._Cons(f.Invoke(null), r);
                n = n - 1;
            }
            return ListModule.rev<U>(r);
        }
    }

    /// <summary>
    /// Fixes the first two arguments of Utility.lose_inner, the source list and the predicate.
    /// Invoke supplies its own list as the third.
    /// </summary>
    [Serializable]
    internal class RemoveInnerClosure<T> : FastFunc<List<T>, List<T>>
    {
        public List<T> Source;
        public FastFunc<T, bool> Predicate;

        public RemoveInnerClosure(List<T> source, FastFunc<T, bool> predicate)
        {
            Source = source;
            Predicate = predicate;
        }

        public override List<T> Invoke(List<T> list)
        {
            return Utility.lose_inner<T>(Source, Predicate, list);
        }
    }

    /// <summary>
    /// Exposes ListModule.filter as a two-argument closure that keeps the elements for which the
    /// predicate is true.
    /// </summary>
    [Serializable]
    internal class ListFilter<T> : FastFunc2<FastFunc<T, bool>, List<T>, List<T>>
    {
        public ListFilter()
        {
        }

        public override List<T> Invoke(FastFunc<T, bool> predicate, List<T> list)
        {
            return ListModule.filter<T>(predicate, list);
        }
    }

    /// <summary>
    /// The pairwise mapping helpers have two type parameters, so specialization takes two steps.
    /// This factory fixes V and returns a level object, whose Specialize fixes W and builds the
    /// closure.
    /// </summary>
    [Serializable]
    internal class PairwiseMapFactory : TypeFunc
    {
        public PairwiseMapFactory()
        {
        }

        public override object Specialize<V>()
        {
            return new PairwiseMapLevel<V>(this);
        }
    }

    [Serializable]
    internal class PairwiseMapLevel<V> : TypeFunc
    {
        public TypeFunc Factory;

        public PairwiseMapLevel(TypeFunc factory)
        {
            this.Factory = factory;
        }

        public override object Specialize<W>()
        {
            // Passes the outer factory along with this level, so the closure keeps both steps of
            // its specialization.
            return new PairwiseMap<V, W>(Factory, this);
        }
    }

    /// <summary>
    /// Consumes the list in non-overlapping pairs: [a; b; c; d; e] gives [f a b; f c d; g e]. An
    /// even-length list never calls g, and an empty list returns rev r.
    /// </summary>
    [Serializable]
    internal class PairwiseMap<V, W> : FastFunc4<List<V>, FastFunc<W, FastFunc<W, V>>, FastFunc<W, V>, List<W>, List<V>>
    {
        public TypeFunc Factory;
        public TypeFunc Level;

        public PairwiseMap(TypeFunc factory, TypeFunc level)
        {
            this.Factory = factory;
            this.Level = level;
        }

        public override List<V> Invoke(List<V> r, FastFunc<W, FastFunc<W, V>> f, FastFunc<W, V> g, List<W> items)
        {
            while (true)
            {
                List<W>._Cons cell = items as List<W>._Cons;
                if (cell == null)
                {
                    break;
                }
                List<W>._Cons next = cell.__Tail as List<W>._Cons;
                if (next != null)
                {
                    r = new List<V>._Cons(FastFunc<W, W>.InvokeFast2<V>(f, cell.__Head, next.__Head), r);
                    // Skips both cells of the pair just combined.
                    items = next.__Tail;
                }
                else
                {
                    r = new List<V>._Cons(g.Invoke(cell.__Head), r);
                    // Setting items to empty ends the loop after the single leftover element.
                    items = List<W>.uniq_Empty;
                }
            }
            return ListModule.rev<V>(r);
        }
    }

    [Serializable]
    internal class PairwiseCombineFactory : TypeFunc
    {
        public PairwiseCombineFactory()
        {
        }

        public override object Specialize<U>()
        {
            return new PairwiseCombine<U>(this);
        }
    }

    /// <summary>
    /// Works like PairwiseMap, but the result type equals the element type and a leftover element
    /// is kept unchanged. With f = (+), [1; 2; 3; 4; 5] gives [3; 7; 5].
    /// </summary>
    [Serializable]
    internal class PairwiseCombine<U> : FastFunc3<List<U>, FastFunc<U, FastFunc<U, U>>, List<U>, List<U>>
    {
        public TypeFunc Factory;

        public PairwiseCombine(TypeFunc factory)
        {
            this.Factory = factory;
        }

        public override List<U> Invoke(List<U> r, FastFunc<U, FastFunc<U, U>> f, List<U> items)
        {
            while (true)
            {
                List<U>._Cons cell = items as List<U>._Cons;
                if (cell == null)
                {
                    break;
                }
                List<U>._Cons next = cell.__Tail as List<U>._Cons;
                if (next != null)
                {
                    r = new List<U>._Cons(FastFunc<U, U>.InvokeFast2<U>(f, cell.__Head, next.__Head), r);
                    items = next.__Tail;
                }
                else
                {
                    r = new List<U>._Cons(cell.__Head, r);
                    items = List<U>.uniq_Empty;
                }
            }
            return ListModule.rev<U>(r);
        }
    }

    [Serializable]
    internal class PairwiseMapLastFactory : TypeFunc
    {
        public PairwiseMapLastFactory()
        {
        }

        public override object Specialize<V>()
        {
            return new PairwiseMapLastLevel<V>(this);
        }
    }

    [Serializable]
    internal class PairwiseMapLastLevel<V> : TypeFunc
    {
        public TypeFunc Factory;

        public PairwiseMapLastLevel(TypeFunc factory)
        {
            this.Factory = factory;
        }

        public override object Specialize<W>()
        {
            return new PairwiseMapLast<V, W>(Factory, this);
        }
    }

    /// <summary>
    /// Uses overlapping pairs, moving one cell at a time, and applies g to the final element, so
    /// the output is as long as the input. [a; b; c] gives [f a b; f b c; g c], and [a] gives [g
    /// a].
    /// </summary>
    [Serializable]
    internal class PairwiseMapLast<V, W> : FastFunc4<List<V>, FastFunc<W, FastFunc<W, V>>, FastFunc<W, V>, List<W>, List<V>>
    {
        public TypeFunc Factory;
        public TypeFunc Level;

        public PairwiseMapLast(TypeFunc factory, TypeFunc level)
        {
            this.Factory = factory;
            this.Level = level;
        }

        public override List<V> Invoke(List<V> r, FastFunc<W, FastFunc<W, V>> f, FastFunc<W, V> g, List<W> items)
        {
            while (true)
            {
                List<W>._Cons cell = items as List<W>._Cons;
                if (cell == null)
                {
                    return ListModule.rev<V>(r);
                }
                List<W>._Cons next = cell.__Tail as List<W>._Cons;
                if (next == null)
                {
                    r = new List<V>._Cons(g.Invoke(cell.__Head), r);
                    items = List<W>.uniq_Empty;
                }
                else
                {
                    r = new List<V>._Cons(FastFunc<W, W>.InvokeFast2<V>(f, cell.__Head, next.__Head), r);
                    // Builds a cell with next's head and tail, so the next round starts at the
                    // second element of this pair and that element is paired again.
                    items = new List<W>._Cons(next.__Head, next.__Tail);
                }
            }
        }
    }

    [Serializable]
    internal class PairwiseOnlyFactory : TypeFunc
    {
        public PairwiseOnlyFactory()
        {
        }

        public override object Specialize<V>()
        {
            return new PairwiseOnlyLevel<V>(this);
        }
    }

    [Serializable]
    internal class PairwiseOnlyLevel<V> : TypeFunc
    {
        public TypeFunc Factory;

        public PairwiseOnlyLevel(TypeFunc factory)
        {
            this.Factory = factory;
        }

        public override object Specialize<W>()
        {
            return new PairwiseOnly<V, W>(Factory, this);
        }
    }

    /// <summary>
    /// Uses overlapping pairs with no final g step, so the output has one element fewer than the
    /// input: [a; b; c] gives [f a b; f b c]. Lists with fewer than two elements give rev r.
    /// </summary>
    [Serializable]
    internal class PairwiseOnly<V, W> : FastFunc3<List<V>, FastFunc<W, FastFunc<W, V>>, List<W>, List<V>>
    {
        public TypeFunc Factory;
        public TypeFunc Level;

        public PairwiseOnly(TypeFunc factory, TypeFunc level)
        {
            this.Factory = factory;
            this.Level = level;
        }

        public override List<V> Invoke(List<V> r, FastFunc<W, FastFunc<W, V>> f, List<W> items)
        {
            while (true)
            {
                List<W>._Cons cell = items as List<W>._Cons;
                if (cell == null)
                {
                    break;
                }
                List<W>._Cons next = cell.__Tail as List<W>._Cons;
                if (next == null)
                {
                    break;
                }
                r = new List<V>._Cons(FastFunc<W, W>.InvokeFast2<V>(f, cell.__Head, next.__Head), r);
                items = new List<W>._Cons(next.__Head, next.__Tail);
            }
            return ListModule.rev<V>(r);
        }
    }

    [Serializable]
    internal class EverySecondFactory : TypeFunc
    {
        public EverySecondFactory()
        {
        }

        public override object Specialize<U>()
        {
            return new EverySecond<U>(this);
        }
    }

    /// <summary>
    /// Keeps the second element of each non-overlapping pair: [a; b; c; d; e] gives [b; d]. A
    /// trailing unpaired element is dropped, including the sole element of a one-element list.
    /// </summary>
    [Serializable]
    internal class EverySecond<U> : FastFunc2<List<U>, List<U>, List<U>>
    {
        public TypeFunc Factory;

        public EverySecond(TypeFunc factory)
        {
            this.Factory = factory;
        }

        public override List<U> Invoke(List<U> r, List<U> items)
        {
            while (true)
            {
                List<U>._Cons cell = items as List<U>._Cons;
                if (cell == null)
                {
                    break;
                }
                List<U>._Cons next = cell.__Tail as List<U>._Cons;
                if (next == null)
                {
                    break;
                }
                r = new List<U>._Cons(next.__Head, r);
                items = next.__Tail;
            }
            return ListModule.rev<U>(r);
        }
    }

    [Serializable]
    internal class TakeOddPositionsFactory : TypeFunc
    {
        public TakeOddPositionsFactory()
        {
        }

        public override object Specialize<U>()
        {
            return new TakeOddPositions<U>(this);
        }
    }

    [Serializable]
    internal partial class TakeOddPositions<U> : FastFunc2<List<U>, List<U>, List<U>>
    {
        /// <summary>
        /// Holds the TypeFunc that created this closure, as in the other specialized closures.
        /// </summary>
        public TypeFunc Factory;

        public TakeOddPositions(TypeFunc factory)
        {
            this.Factory = factory;
        }
    }
}
