// Stand-in for the F# 1.9 runtime (FSharp.Core and its OCaml compatibility library): only the members this project calls.
using System;

namespace Microsoft.FSharp.Core
{
    public abstract class FastFunc<T, U>
    {
        public abstract U Invoke(T a);
        public static V InvokeFast2<V>(FastFunc<T, FastFunc<U, V>> f, T a, U b) =>
            f is OptimizedClosures.FastFunc2<T, U, V> f2 ? f2.Invoke(a, b) : f.Invoke(a).Invoke(b);
        public static W InvokeFast3<V, W>(FastFunc<T, FastFunc<U, FastFunc<V, W>>> f, T a, U b, V c) =>
            f is OptimizedClosures.FastFunc3<T, U, V, W> f3 ? f3.Invoke(a, b, c) : f.Invoke(a).Invoke(b).Invoke(c);
        public static X InvokeFast4<V, W, X>(FastFunc<T, FastFunc<U, FastFunc<V, FastFunc<W, X>>>> f, T a, U b, V c, W d) =>
            f is OptimizedClosures.FastFunc4<T, U, V, W, X> f4 ? f4.Invoke(a, b, c, d) : f.Invoke(a).Invoke(b).Invoke(c).Invoke(d);
    }

    public abstract class TypeFunc { public abstract object Specialize<T>(); }

    public static class OptimizedClosures
    {
        sealed class Fn<T, U> : FastFunc<T, U>
        {
            readonly Func<T, U> f;
            public Fn(Func<T, U> f) { this.f = f; }
            public override U Invoke(T a) => f(a);
        }
        public abstract class FastFunc2<T, U, V> : FastFunc<T, FastFunc<U, V>>
        {
            public abstract V Invoke(T a, U b);
            public override FastFunc<U, V> Invoke(T a) => new Fn<U, V>(b => Invoke(a, b));
        }
        public abstract class FastFunc3<T, U, V, W> : FastFunc<T, FastFunc<U, FastFunc<V, W>>>
        {
            public abstract W Invoke(T a, U b, V c);
            public override FastFunc<U, FastFunc<V, W>> Invoke(T a) => new Fn<U, FastFunc<V, W>>(b => new Fn<V, W>(c => Invoke(a, b, c)));
        }
        public abstract class FastFunc4<T, U, V, W, X> : FastFunc<T, FastFunc<U, FastFunc<V, FastFunc<W, X>>>>
        {
            public abstract X Invoke(T a, U b, V c, W d);
            public override FastFunc<U, FastFunc<V, FastFunc<W, X>>> Invoke(T a) =>
                new Fn<U, FastFunc<V, FastFunc<W, X>>>(b => new Fn<V, FastFunc<W, X>>(c => new Fn<W, X>(d => Invoke(a, b, c, d))));
        }
    }

    public sealed class Unit { }

    public sealed class Ref<T>
    {
        public T contents;
        public Ref(T contents) { this.contents = contents; }
    }

    public sealed class Option<T>
    {
        public T _Some1;
        public Option(T v) { _Some1 = v; }
    }

    public class Tuple<T1, T2>
    {
        public T1 Item1; public T2 Item2;
        public Tuple(T1 a, T2 b) { Item1 = a; Item2 = b; }
    }
    public class Tuple<T1, T2, T3>
    {
        public T1 Item1; public T2 Item2; public T3 Item3;
        public Tuple(T1 a, T2 b, T3 c) { Item1 = a; Item2 = b; Item3 = c; }
    }
    public class Tuple<T1, T2, T3, T4>
    {
        public T1 Item1; public T2 Item2; public T3 Item3; public T4 Item4;
        public Tuple(T1 a, T2 b, T3 c, T4 d) { Item1 = a; Item2 = b; Item3 = c; Item4 = d; }
    }
    public class Tuple<T1, T2, T3, T4, T5>
    {
        public T1 Item1; public T2 Item2; public T3 Item3; public T4 Item4; public T5 Item5;
        public Tuple(T1 a, T2 b, T3 c, T4 d, T5 e) { Item1 = a; Item2 = b; Item3 = c; Item4 = d; Item5 = e; }
    }
    public class Tuple<T1, T2, T3, T4, T5, T6, T7>
    {
        public T1 Item1; public T2 Item2; public T3 Item3; public T4 Item4; public T5 Item5; public T6 Item6; public T7 Item7;
        public Tuple(T1 a, T2 b, T3 c, T4 d, T5 e, T6 f, T7 g) { Item1 = a; Item2 = b; Item3 = c; Item4 = d; Item5 = e; Item6 = f; Item7 = g; }
    }
    public class TupleNested<T>
    {
        public T Item1;
        public TupleNested(T a) { Item1 = a; }
    }

    public interface IStructuralHash { int GetStructuralHashCode(ref int nodesRemaining); }

    public static class LanguagePrimitives
    {
        public static class HashCompare
        {
            public static bool GenericEqualityIntrinsic<T>(T a, T b) =>
                a is Array x && b is Array y ? System.Linq.Enumerable.SequenceEqual(System.Linq.Enumerable.Cast<object>(x), System.Linq.Enumerable.Cast<object>(y)) : Equals(a, b);
            public static int GenericComparisonIntrinsicBiModal<T>(T a, T b) => System.Collections.Generic.Comparer<T>.Default.Compare(a, b);
            /// <summary>
            /// FSharp.Core hashes values structurally and gives 0 for null. This stub instead calls
            /// GetHashCode, which throws on null, and lowers the node budget by one whatever the
            /// value.
            /// </summary>
            public static int GenericHashParamIntrinsic<T>(T a, ref int nodesRemaining) { nodesRemaining--; return a.GetHashCode(); }
        }
        public static class IntrinsicFunctions
        {
            public static bool TypeTestGeneric<T>(object o) => o is T;
        }
    }

    public static class Operators
    {
        public static T raise<T>(Exception e) => throw e;
        public static System.IO.TextWriter stdout => Console.Out;
    }

    public class FailureException : Exception { public FailureException(string s) : base(s) { } }

    public class MatchFailureException : Exception
    {
        public MatchFailureException(string file, int line, int col) : base($"match failure at {file}:{line}:{col}") { }
    }

    public enum SourceConstructFlags { Module, Value }

    /// <summary>
    /// This attribute drops its flag, while FSharp.Core's attribute keeps it as
    /// SourceConstructFlags. This enum also has only two members, and their values differ from
    /// FSharp.Core's.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class CompilationMappingAttribute : Attribute { public CompilationMappingAttribute(SourceConstructFlags f) { } }
}
