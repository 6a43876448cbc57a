// Stand-in for the F# 1.9 runtime's lists, list and array modules and OCaml compatibility library: only the members this project calls.
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.FSharp.Core;

namespace Microsoft.FSharp.Collections
{
    public abstract class List<T> : IEnumerable<T>
    {
        public sealed class _Cons : List<T>
        {
            public T __Head; public List<T> __Tail;
            public _Cons(T head, List<T> tail) { __Head = head; __Tail = tail; }
        }
        public sealed class _Empty : List<T> { }
        public static readonly List<T> uniq_Empty = new _Empty();
        public static List<T> Empty => uniq_Empty;
        public static List<T> Cons(T h, List<T> t) => new _Cons(h, t);
        public bool IsCons => this is _Cons;
        public bool IsEmpty => this is _Empty;
        public T Head => ListModule.hd(this);
        public List<T> Tail => ListModule.tl(this);
        public T HeadOrDefault => this is _Cons c ? c.__Head : default;
        public List<T> TailOrNull => (this as _Cons)?.__Tail;
        public int Length { get { int n = 0; for (var l = this; l is _Cons c; l = c.__Tail) n++; return n; } }
        public IEnumerator<T> GetEnumerator() { for (var l = this; l is _Cons c; l = c.__Tail) yield return c.__Head; }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public static class ListModule
    {
        public static List<T> of_seq<T>(IEnumerable<T> s) { List<T> r = List<T>.Empty; foreach (var x in s) r = new List<T>._Cons(x, r); return rev(r); }
        public static List<T> rev<T>(List<T> l) { List<T> r = List<T>.Empty; foreach (var x in l) r = new List<T>._Cons(x, r); return r; }
        public static T hd<T>(List<T> l) => l is List<T>._Cons c ? c.__Head : throw new ArgumentException("hd");
        public static List<T> tl<T>(List<T> l) => l is List<T>._Cons c ? c.__Tail : throw new ArgumentException("tl");
        public static int length<T>(List<T> l) => l.Length;
        public static List<T> filter<T>(FastFunc<T, bool> p, List<T> l)
        {
            List<T> r = List<T>.Empty;
            foreach (var x in l) if (p.Invoke(x)) r = new List<T>._Cons(x, r);
            return rev(r);
        }
        public static void iter<T>(FastFunc<T, Unit> f, List<T> l) { foreach (var x in l) f.Invoke(x); }
        public static void iter2<T, U>(FastFunc<T, FastFunc<U, Unit>> f, List<T> a, List<U> b)
        {
            if (a.Length != b.Length) throw new ArgumentException("iter2");
            for (; a is List<T>._Cons x && b is List<U>._Cons y; a = x.__Tail, b = y.__Tail) FastFunc<T, U>.InvokeFast2(f, x.__Head, y.__Head);
        }
        public static U fold_left<U, T>(FastFunc<U, FastFunc<T, U>> f, U acc, List<T> l)
        {
            foreach (var x in l) acc = FastFunc<U, T>.InvokeFast2(f, acc, x);
            return acc;
        }
        public static List<T> sort<T>(FastFunc<T, FastFunc<T, int>> cmp, List<T> l)
        {
            var a = new System.Collections.Generic.List<T>(l);
            var sorted = System.Linq.Enumerable.OrderBy(a, x => x, Comparer<T>.Create((x, y) => FastFunc<T, T>.InvokeFast2(cmp, x, y)));
            return of_seq(sorted);
        }
    }

    public static class ArrayModule
    {
        public static T[] of_list<T>(List<T> l) => System.Linq.Enumerable.ToArray(l);
        public static List<T> to_list<T>(T[] a) => ListModule.of_seq(a);
    }

    /// <summary>
    /// HashMultiMap is an empty class here with no members, unlike the F# library type, which is a
    /// hash table that can hold several values per key.
    /// </summary>
    public sealed class HashMultiMap<K, V> { }
}


namespace Microsoft.FSharp.Compatibility
{
    using Microsoft.FSharp.Collections;

    public static class List
    {
        public static List<U> rev_map<T, U>(FastFunc<T, U> f, List<T> l)
        {
            List<U> r = List<U>.Empty;
            foreach (var x in l) r = new List<U>._Cons(f.Invoke(x), r);
            return r;
        }
        public static List<T> rev_append<T>(List<T> a, List<T> b)
        {
            foreach (var x in a) b = new List<T>._Cons(x, b);
            return b;
        }
        public static bool mem<T>(T x, List<T> l)
        {
            foreach (var y in l) if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic(x, y)) return true;
            return false;
        }
    }
}

namespace Microsoft.FSharp.Compatibility.OCaml
{
    public static class Pervasives
    {
        public static string string_of_int(int i) => i.ToString(System.Globalization.CultureInfo.InvariantCulture);
        public static System.IO.Stream open_in_bin(string f) => System.IO.File.OpenRead(f);
        public static void flush(System.IO.TextWriter w) => w.Flush();
        public static Exception Not_found<T>() => new System.Collections.Generic.KeyNotFoundException("Not_found");
    }
}
