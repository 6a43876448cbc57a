/*
 * Supplies OCaml-style helpers over immutable F# cons lists, plus closure and type-function
 * classes that the rest of the program passes around as first-class functions. Lists are walked by
 * matching on _Cons and rebuilt by consing. Several helpers build their result reversed and then
 * reverse it again or prepend it with rev_append, so the final element order depends on that
 * pairing. The generic helpers call Specialize<T> on a factory to get a function for that type,
 * then invoke it with an empty list as the starting accumulator. The collector closures share a
 * Ref cell with their caller, which reads the gathered list after the calls.
 */
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using static Microsoft.FSharp.Core.OptimizedClosures;

public static partial class Utility
{
    internal partial class EqualToPredicate<T>
    {
        /// <summary>
        /// A curried comparison that gives an int, read together with Target.
        /// </summary>
        public FastFunc<T, FastFunc<T, int>> Comparer;
        public T Target;
    }

    /// <summary>
    /// Inverts a predicate for one value.
    /// </summary>
    public static bool notpred<T>(FastFunc<T, bool> p, T x) => !p.Invoke(x);

    /// <summary>
    /// rev_append prepends prev in reverse before the filtered l. For example, prev [1;2] and a
    /// filtered list [5] give [2;1;5].
    /// </summary>
    public static List<T> lose_inner<T>(List<T> prev, FastFunc<T, bool> p, List<T> l) =>
        Microsoft.FSharp.Compatibility.List.rev_append(prev, ListModule.filter(new NotPredicate<T>(p), l));

    /// <summary>
    /// Reversing a and then rev_append-ing it restores a's order in front of b, giving a @ b. The
    /// cells of a are copied, and b is shared as the tail.
    /// </summary>
    public static List<T> append<T>(List<T> a, List<T> b) => Microsoft.FSharp.Compatibility.List.rev_append(ListModule.rev(a), b);

    public static T select<T>(int n, List<T> l)
    {
        // Positions are 1-based: select(2, [a;b;c]) gives b. If n is zero or less, or larger than
        // the length, the loop runs out and the method throws ArgumentException.
        for (int i = 1; l is List<T>._Cons c; i++, l = c.__Tail) if (i == n) return c.__Head;
        throw new System.ArgumentException("Utility.select");
    }

    /// <summary>
    /// Testing for zero, not one, keeps negative odd numbers correct, because -3 % 2 is -1.
    /// </summary>
    public static bool even(int n) => n % 2 == 0;

    public static FastFunc<int, bool> odd => App.Functions.CachedFunctions.IntPredicate;

    /// <summary>
    /// Builds the range from y down to x by consing, so it ends up ascending and inclusive:
    /// ilist(2,4) gives [2;3;4]. When x &gt; y the result is empty.
    /// </summary>
    public static List<int> ilist(int x, int y)
    {
        List<int> r = List<int>.Empty;
        for (int i = y; i >= x; i--) r = new List<int>._Cons(i, r);
        return r;
    }

    /// <summary>
    /// The specialised function takes an accumulator, seeded empty, followed by the input list.
    /// setminus, heads and tails below follow the same pattern.
    /// </summary>
    public static List<T> setify<T>(List<T> l) => FastFunc<List<T>, List<T>>.InvokeFast2((FastFunc<List<T>, FastFunc<List<T>, List<T>>>)new DistinctKeepLastFactory().Specialize<T>(), List<T>.Empty, l);

    public static List<T> setminus<T>(List<T> a, List<T> b) =>
        FastFunc<List<T>, List<T>>.InvokeFast3((FastFunc<List<T>, FastFunc<List<T>, FastFunc<List<T>, List<T>>>>)new WithoutMembersFactory().Specialize<T>(), List<T>.Empty, a, b);

    public static List<T> heads<T>(List<List<T>> l) => FastFunc<List<T>, List<List<T>>>.InvokeFast2((FastFunc<List<T>, FastFunc<List<List<T>>, List<T>>>)new HeadsOfEachFactory().Specialize<T>(), List<T>.Empty, l);

    public static List<List<T>> tails<T>(List<List<T>> l) => FastFunc<List<List<T>>, List<List<T>>>.InvokeFast2((FastFunc<List<List<T>>, FastFunc<List<List<T>>, List<List<T>>>>)new TailsOfEachFactory().Specialize<T>(), List<List<T>>.Empty, l);

    public static void sset<T>(T[] a, int i, T v) { a[i] = v; }

    /// <summary>
    /// The flush makes the text appear at once, even without a newline.
    /// </summary>
    public static void flprint(string s) { System.Console.Write(s); System.Console.Out.Flush(); }

    [System.Serializable]
    internal sealed class PairCollector<T, U> : FastFunc2<T, U, Unit>
    {
        public Ref<List<Tuple<T, U>>> outputs;
        public PairCollector(Ref<List<Tuple<T, U>>> outputs) { this.outputs = outputs; }
        /// <summary>
        /// Each call prepends its pair, so the list in the shared Ref ends up in reverse call
        /// order. Returning null stands for F# unit.
        /// </summary>
        public override Unit Invoke(T a, U b) { outputs.contents = new List<Tuple<T, U>>._Cons(new Tuple<T, U>(a, b), outputs.contents); return null; }
    }

    [System.Serializable]
    internal sealed class TripleCollector<T, U, V> : FastFunc3<T, U, V, Unit>
    {
        public Ref<List<Tuple<T, U, V>>> outputs;
        public TripleCollector(Ref<List<Tuple<T, U, V>>> outputs) { this.outputs = outputs; }
        /// <summary>
        /// Like PairCollector, but with triples, so the newest triple comes first.
        /// </summary>
        public override Unit Invoke(T a, U b, V c) { outputs.contents = new List<Tuple<T, U, V>>._Cons(new Tuple<T, U, V>(a, b, c), outputs.contents); return null; }
    }

    [System.Serializable]
    internal sealed class FoldRightStep<U, T> : FastFunc2<U, T, U>
    {
        public FastFunc<T, FastFunc<U, U>> f;
        public FoldRightStep(FastFunc<T, FastFunc<U, U>> f) { this.f = f; }
        /// <summary>
        /// Swaps the argument order, so a curried f x acc can serve as a fold_left step that
        /// receives (acc, x).
        /// </summary>
        public override U Invoke(U acc, T x) => FastFunc<T, U>.InvokeFast2(f, x, acc);
    }

    [System.Serializable]
    internal sealed class ListLengthCounter<T> : FastFunc<List<T>, int>
    {
        public override int Invoke(List<T> l) => l.Length;
    }

    [System.Serializable]
    internal sealed class AssocFunction<V, W> : FastFunc2<V, List<Tuple<V, W>>, W>
    {
        public TypeFunc _self0, _self1;
        public AssocFunction(TypeFunc _self0, TypeFunc _self1) { this._self0 = _self0; this._self1 = _self1; }
        /// <summary>
        /// A linear scan with F# generic structural equality returns the value of the first
        /// matching key. If no key matches, the method throws Not_found.
        /// </summary>
        public override W Invoke(V k, List<Tuple<V, W>> l)
        {
            foreach (var kv in l) if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic(kv.Item1, k)) return kv.Item2;
            throw Microsoft.FSharp.Compatibility.OCaml.Pervasives.Not_found<object>();
        }
    }

    [System.Serializable]
    internal sealed class ListSplitter3 : TypeFunc
    {
        /// <summary>
        /// Each Specialize call fixes one more type parameter (W, then X, then Y), and the root is
        /// passed along to the final function.
        /// </summary>
        public override object Specialize<W>() => new Split3Level<W>(this);
    }

    internal sealed class Split3Level<W> : TypeFunc
    {
        public TypeFunc root;
        public Split3Level(TypeFunc root) { this.root = root; }
        public override object Specialize<X>() => new Split3Level<W, X>(root);
    }

    internal sealed class Split3Level<W, X> : TypeFunc
    {
        public TypeFunc root;
        public Split3Level(TypeFunc root) { this.root = root; }
        public override object Specialize<Y>() => new Split3Func<W, X, Y>(root);
    }

    internal sealed class Split3Func<W, X, Y> : FastFunc<Tuple<List<W>, List<X>, List<Y>>, FastFunc<List<Tuple<W, X, Y>>, Tuple<List<W>, List<X>, List<Y>>>>
    {
        public TypeFunc root;
        public Split3Func(TypeFunc root) { this.root = root; }
        /// <summary>
        /// The accumulator's lists go to UnzipTriplesFunc in reverse order: Item3 first, then
        /// Item2, then Item1.
        /// </summary>
        public override FastFunc<List<Tuple<W, X, Y>>, Tuple<List<W>, List<X>, List<Y>>> Invoke(Tuple<List<W>, List<X>, List<Y>> a) => new UnzipTriplesFunc<W, X, Y>(root, a.Item3, a.Item2, a.Item1);
    }

    [System.Serializable]
    internal sealed class ListSplitter8 : TypeFunc
    {
        /// <summary>
        /// Seven nested levels each fix one type parameter before Split8 is built with all eight.
        /// </summary>
        public override object Specialize<T>() => new Split8Level<T>();
        internal sealed class Split8Level<T> : TypeFunc { public override object Specialize<U>() => new Split8Level<T, U>(); }
        internal sealed class Split8Level<T, U> : TypeFunc { public override object Specialize<V>() => new Split8Level<T, U, V>(); }
        internal sealed class Split8Level<T, U, V> : TypeFunc { public override object Specialize<W>() => new Split8Level<T, U, V, W>(); }
        internal sealed class Split8Level<T, U, V, W> : TypeFunc { public override object Specialize<X>() => new Split8Level<T, U, V, W, X>(); }
        internal sealed class Split8Level<T, U, V, W, X> : TypeFunc { public override object Specialize<Y>() => new Split8Level<T, U, V, W, X, Y>(); }
        internal sealed class Split8Level<T, U, V, W, X, Y> : TypeFunc { public override object Specialize<Z>() => new Split8Level<T, U, V, W, X, Y, Z>(); }
        internal sealed class Split8Level<T, U, V, W, X, Y, Z> : TypeFunc { public override object Specialize<T7>() => new Split8<T, U, V, W, X, Y, Z, T7>(); }
    }

    internal sealed class Split8<T, U, V, W, X, Y, Z, T7> : FastFunc2<Tuple<List<T>, List<U>, List<V>, List<W>, List<X>, List<Y>, TupleNested<Tuple<List<Z>, List<T7>>>>, List<Tuple<T, U, V, W, X, Y, TupleNested<Tuple<Z, T7>>>>, Tuple<List<T>, List<U>, List<V>, List<W>, List<X>, List<Y>, TupleNested<Tuple<List<Z>, List<T7>>>>>
    {
        public override Tuple<List<T>, List<U>, List<V>, List<W>, List<X>, List<Y>, TupleNested<Tuple<List<Z>, List<T7>>>> Invoke(Tuple<List<T>, List<U>, List<V>, List<W>, List<X>, List<Y>, TupleNested<Tuple<List<Z>, List<T7>>>> acc, List<Tuple<T, U, V, W, X, Y, TupleNested<Tuple<Z, T7>>>> l)
        {
            var a = acc;
            // Walking l from its end and consing each component keeps l's order in every output
            // list, with the accumulator's lists as the tails. For example, empty accumulators and
            // [(1,…);(2,…)] give a first list of [1;2]. The eighth pair sits in TupleNested
            // because a Tuple has only seven plain slots.
            foreach (var e in ListModule.rev(l))
                a = new(new List<T>._Cons(e.Item1, a.Item1), new List<U>._Cons(e.Item2, a.Item2), new List<V>._Cons(e.Item3, a.Item3), new List<W>._Cons(e.Item4, a.Item4),
                    new List<X>._Cons(e.Item5, a.Item5), new List<Y>._Cons(e.Item6, a.Item6),
                    new(new(new List<Z>._Cons(e.Item7.Item1.Item1, a.Item7.Item1.Item1), new List<T7>._Cons(e.Item7.Item1.Item2, a.Item7.Item1.Item2))));
            return a;
        }
    }
}
