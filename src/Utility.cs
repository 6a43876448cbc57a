using System.Runtime.CompilerServices;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

// Summary:
//     Miscellaneous list utility functions.
[Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Module)]
public static partial class Utility
{
    // Summary:
    //     Flag that enables debug printing.
    [Microsoft.FSharp.Core.CompilationMappingAttribute(Microsoft.FSharp.Core.SourceConstructFlags.Value)]
    public static Microsoft.FSharp.Core.Ref<bool> dp_print { get { return App.Functions.CachedFunctions.EnabledFlag; } }

    // Summary:
    //     Sorts a list with a comparison function, returns the sorted output.
    public static FastFunc<FastFunc<T, FastFunc<T, int>>, FastFunc<Microsoft.FSharp.Collections.List<T>, Microsoft.FSharp.Collections.List<T>>> Sort<T>()
    { 
        // Each call returns a new function object. Apply it first to a comparer, then to a list.
        return new ListSorter<T>(); 
    }

    // Summary:
    //     Returns the first element of a list.
    public static FastFunc<Microsoft.FSharp.Collections.List<T>,T> Head<T>()
    { 
        return new HeadFunc<T>();
    }

    // Summary:
    //     Returns a list minus its first item.
    public static FastFunc<Microsoft.FSharp.Collections.List<T>,Microsoft.FSharp.Collections.List<T>> Tail<T>() 
    { 
        return new ListTail<T>();
    }

    // Summary:
    //     Returns a reversed copy of the input list.
    public static FastFunc<Microsoft.FSharp.Collections.List<T>,Microsoft.FSharp.Collections.List<T>> Reverse<T>()
    {
        return new ListReverser<T>();
    }

    // Summary:
    //     Iterates a function over the items of a list.
    public static FastFunc<FastFunc<T,Unit>,FastFunc<Microsoft.FSharp.Collections.List<T>,Unit>> Iterate<T>() 
    { 
        return new IterFunc<T>();
    }

    // Summary:
    //     Iterates a function over a pair of lists.
    public static FastFunc<FastFunc<T, FastFunc<U, Unit>>, FastFunc<Microsoft.FSharp.Collections.List<T>, FastFunc<Microsoft.FSharp.Collections.List<U>, Unit>>> iter2<T,U>() 
    { 
        return new Iter2Func<T,U>();
    }

    // Summary:
    //     Iterates a function over three lists.
    public static void iter3<T, U, V>(FastFunc<T, FastFunc<U, FastFunc<V, Unit>>> f, Microsoft.FSharp.Collections.List<T> a, Microsoft.FSharp.Collections.List<U> b, Microsoft.FSharp.Collections.List<V> c) 
    { 
        // Walks the three lists in lockstep. Any length mismatch raises
        // ArgumentException("iter3"), which is how combine3 detects unequal lengths.
        for (;;) {
            if (a.IsCons) {
                if (b.IsCons && c.IsCons)
                {
                    FastFunc<T, U>.InvokeFast3<V, Unit>(f, a.Head, b.Head, c.Head);
                    c = c.Tail;
                    b = b.Tail;
                    a = a.Tail;
                    continue;
                }
                // Here b or c ran out before a, so the lists differ in length. raise always
                // throws, so the return below never runs and only satisfies the compiler.
                Operators.raise<Unit>(new System.ArgumentException("iter3"));
                return;
            }
            // a is exhausted, and finishing is valid only if b and c are too, so a longer b or c
            // is rejected here. By then f has already run on every earlier triple, and nothing
            // undoes that.
            if (b.IsEmpty && c.IsEmpty) { 
                return;
            }
            Operators.raise<Unit>(new System.ArgumentException("iter3"));
            return;
        }
    }

    // Summary:
    //     Appends two lists.
    [SpecialName]
    public static FastFunc<Microsoft.FSharp.Collections.List<T>,FastFunc<Microsoft.FSharp.Collections.List<T>,Microsoft.FSharp.Collections.List<T>>> op_Append<T>() 
    { 
        return new AppendFunc<T>();
    }
    
    // Summary:
    //     Flatten a list of lists into a single list.
    public static Microsoft.FSharp.Collections.List<T> flatten<T>(Microsoft.FSharp.Collections.List<Microsoft.FSharp.Collections.List<T>> lists) 
    {
        TypeFunc concat = new ConcatReversedFactory();
        var folder = (FastFunc<List<T>, FastFunc<List<List<T>>, List<T>>>)concat.Specialize<T>();
        // The outer list is reversed before the fold, and the fold starts from an empty list. The
        // folder is specialized to T on every call.
        return FastFunc<List<T>, List<List<T>>>.InvokeFast2<List<T>>(folder, List<T>.Empty, ListModule.rev<List<T>>(lists));
    }

    // Summary:
    //     Reverse-map a function over a list - avoids generating the list output in
    //     order, thus avoids creating temporaries that are then reversed again
    public static FastFunc<FastFunc<T,U>,FastFunc<Microsoft.FSharp.Collections.List<T>,Microsoft.FSharp.Collections.List<U>>> rev_map<T,U>() { return new ListReverseMapper<T,U>(); }

    // Summary:
    //     Converts an input of pairs into a pair of lists.
    public static Microsoft.FSharp.Core.Tuple<Microsoft.FSharp.Collections.List<T>,Microsoft.FSharp.Collections.List<U>> split<T,U>(Microsoft.FSharp.Collections.List<Microsoft.FSharp.Core.Tuple<T,U>> l)
    {
        TypeFunc splitter = new ListSplitter();
        // Specialize is applied in type-parameter order, T then U, and the cast on this line
        // assumes that order.
        var folder = (FastFunc<Tuple<List<T>, List<U>>, FastFunc<List<Tuple<T, U>>, Tuple<List<T>, List<U>>>>)((TypeFunc)splitter.Specialize<T>()).Specialize<U>();
        Tuple<List<T>, List<U>> empty = new Tuple<List<T>, List<U>>(List<T>.Empty, List<U>.Empty);
        return FastFunc<Tuple<List<T>, List<U>>, List<Tuple<T, U>>>.InvokeFast2<Tuple<List<T>, List<U>>>(folder, empty, l);
    }

    // Summary:
    //     Converts an input of 3 tuples into a 3 tuple of lists.
    public static Microsoft.FSharp.Core.Tuple<Microsoft.FSharp.Collections.List<T>,Microsoft.FSharp.Collections.List<U>,Microsoft.FSharp.Collections.List<V>> split3<T,U,V>(Microsoft.FSharp.Collections.List<Microsoft.FSharp.Core.Tuple<T,U,V>> l)
    {
        TypeFunc splitter = new ListSplitter3();
        var folder = (FastFunc<Tuple<List<T>, List<U>, List<V>>, FastFunc<List<Tuple<T, U, V>>, Tuple<List<T>, List<U>, List<V>>>>)((TypeFunc)((TypeFunc)splitter.Specialize<T>()).Specialize<U>()).Specialize<V>();
        Tuple<List<T>, List<U>, List<V>> empty = new Tuple<List<T>, List<U>, List<V>>(List<T>.Empty, List<U>.Empty, List<V>.Empty);
        return FastFunc<Tuple<List<T>, List<U>, List<V>>, List<Tuple<T, U, V>>>.InvokeFast2<Tuple<List<T>, List<U>, List<V>>>(folder, empty, l);
    }

    // Summary:
    //     Converts an input of 8 tuples into a 8 tuple of lists.
    public static Microsoft.FSharp.Core.Tuple<Microsoft.FSharp.Collections.List<T>,Microsoft.FSharp.Collections.List<U>,Microsoft.FSharp.Collections.List<V>,Microsoft.FSharp.Collections.List<W>,Microsoft.FSharp.Collections.List<X>,Microsoft.FSharp.Collections.List<Y>,Microsoft.FSharp.Core.TupleNested<Microsoft.FSharp.Core.Tuple<Microsoft.FSharp.Collections.List<Z>,Microsoft.FSharp.Collections.List<T7>>>> split8<T,U,V,W,X,Y,Z,T7>(Microsoft.FSharp.Collections.List<Microsoft.FSharp.Core.Tuple<T,U,V,W,X,Y,Microsoft.FSharp.Core.TupleNested<Microsoft.FSharp.Core.Tuple<Z,T7>>>> l)
    {
        TypeFunc splitter = new ListSplitter8();
        // There are eight specializations, in type-parameter order. The seventh slot holds the
        // last two lists nested in TupleNested, and the empty seed below mirrors that shape.
        object specialized = ((TypeFunc)((TypeFunc)((TypeFunc)((TypeFunc)((TypeFunc)((TypeFunc)((TypeFunc)splitter.Specialize<T>()).Specialize<U>()).Specialize<V>()).Specialize<W>()).Specialize<X>()).Specialize<Y>()).Specialize<Z>()).Specialize<T7>();
        var folder = (FastFunc<Tuple<List<T>, List<U>, List<V>, List<W>, List<X>, List<Y>, TupleNested<Tuple<List<Z>, List<T7>>>>, FastFunc<List<Tuple<T, U, V, W, X, Y, TupleNested<Tuple<Z, T7>>>>, Tuple<List<T>, List<U>, List<V>, List<W>, List<X>, List<Y>, TupleNested<Tuple<List<Z>, List<T7>>>>>>)specialized;
        Tuple<List<T>, List<U>, List<V>, List<W>, List<X>, List<Y>, TupleNested<Tuple<List<Z>, List<T7>>>> empty = new Tuple<List<T>, List<U>, List<V>, List<W>, List<X>, List<Y>, TupleNested<Tuple<List<Z>, List<T7>>>>(List<T>.Empty, List<U>.Empty, List<V>.Empty, List<W>.Empty, List<X>.Empty, List<Y>.Empty, new TupleNested<Tuple<List<Z>, List<T7>>>(new Tuple<List<Z>, List<T7>>(List<Z>.Empty, List<T7>.Empty)));
        return FastFunc<Tuple<List<T>, List<U>, List<V>, List<W>, List<X>, List<Y>, TupleNested<Tuple<List<Z>, List<T7>>>>, List<Tuple<T, U, V, W, X, Y, TupleNested<Tuple<Z, T7>>>>>.InvokeFast2<Tuple<List<T>, List<U>, List<V>, List<W>, List<X>, List<Y>, TupleNested<Tuple<List<Z>, List<T7>>>>>(folder, empty, l);
    }

    // Summary:
    //     Takes two lists of equal length and produces a paired list. Throws ArgumentException
    //     if the lists are not the same length.
    public static Microsoft.FSharp.Collections.List<Microsoft.FSharp.Core.Tuple<T,U>> combine<T, U>(Microsoft.FSharp.Collections.List<T> a, Microsoft.FSharp.Collections.List<U> b)
    {
        Microsoft.FSharp.Core.Ref<Microsoft.FSharp.Collections.List<Microsoft.FSharp.Core.Tuple<T,U>>> _outputs = new Microsoft.FSharp.Core.Ref<Microsoft.FSharp.Collections.List<Microsoft.FSharp.Core.Tuple<T,U>>>(Microsoft.FSharp.Collections.List<Microsoft.FSharp.Core.Tuple<T,U>>.Empty); 
        try
        {
            ListModule.iter2<T, U>(new PairCollector<T, U>(_outputs), a, b); 
            // The list is reversed before returning, so the collector must build it last-first for
            // the pairs to come out in input order.
            return ListModule.rev<Tuple<T, U>>(_outputs.contents);
        } 
        catch (System.ArgumentException)
        {
            // Any ArgumentException escaping iter2 or the collector is replaced by one named for
            // this function. Callers therefore cannot tell a length mismatch from an argument
            // error raised inside the collector.
            return Operators.raise<List<Tuple<T, U>>>(new System.ArgumentException("Utility.combine"));
        }
    }

    // Summary:
    //     Takes 3 lists of equal length and produces a list of triples. Throws ArgumentException
    //     if the lists are not the same length.
    public static Microsoft.FSharp.Collections.List<Microsoft.FSharp.Core.Tuple<T,U,V>> combine3<T, U, V>(Microsoft.FSharp.Collections.List<T> a, Microsoft.FSharp.Collections.List<U> b, Microsoft.FSharp.Collections.List<V> c)
    {
        Microsoft.FSharp.Core.Ref<Microsoft.FSharp.Collections.List<Microsoft.FSharp.Core.Tuple<T,U,V>>> _outputs = new Microsoft.FSharp.Core.Ref<Microsoft.FSharp.Collections.List<Microsoft.FSharp.Core.Tuple<T,U,V>>>(Microsoft.FSharp.Collections.List<Microsoft.FSharp.Core.Tuple<T,U,V>>.Empty); 
        try 
        { 
            iter3<T, U, V>(new TripleCollector<T, U, V>(_outputs), a, b, c); 
            return ListModule.rev<Tuple<T, U, V>>(_outputs.contents);
        } 
        catch (System.ArgumentException)
        {
            // This is the same remapping as in combine: the "iter3" exception from the walk
            // becomes "Utility.combine3", and the partial results in _outputs are dropped.
            return Operators.raise<List<Tuple<T, U, V>>>(new System.ArgumentException("Utility.combine3"));
        }
    }

    // Summary:
    //     Folds a function over a list from the right. There is an intermediate
    //     reversed copy of the list so this is relatively inefficient. 
    public static U fold_right<T,U>(FastFunc<T,FastFunc<U,U>> f, Microsoft.FSharp.Collections.List<T> l, U e) 
    { 
        // l is reversed first so that fold_left meets the last element first. For [1;2;3], the
        // step for 3 runs first, against e. This costs one extra list of length n.
        return ListModule.fold_left<U, T>(new FoldRightStep<U, T>(f), e, ListModule.rev<T>(l));
    }

    // Summary:
    //     Computes the length of a list.
    public static FastFunc<Microsoft.FSharp.Collections.List<T>,int> length<T>()
    { 
        return new ListLengthCounter<T>();
    }

    // Summary:
    //     Maps a function over three lists, prepending each result to the outputs
    //     so the results come out in reverse order.
    internal static Microsoft.FSharp.Collections.List<W> rev_map3_inner<T, U, V, W>(FastFunc<T, FastFunc<U, FastFunc<V, W>>> f, Microsoft.FSharp.Collections.List<T> a, Microsoft.FSharp.Collections.List<U> b, Microsoft.FSharp.Collections.List<V> c, Microsoft.FSharp.Collections.List<W> outputs)
    {
        for (;;) 
        { 
            if (a.IsCons) { 
                if (b.IsCons && c.IsCons) { 
                    // Prepending reverses the results and stacks them on top of the given outputs.
                    // For example, a=[1;2] with outputs=[0] gives [f 2 ..; f 1 ..; 0]. Pass an
                    // empty list and reverse afterwards to get input order.
                    outputs = List<W>.Cons(FastFunc<T, U>.InvokeFast3<V, W>(f, a.Head, b.Head, c.Head), outputs); 
                    c = c.Tail; b = b.Tail; a = a.Tail;
                    continue; }  
                return Operators.raise<List<W>>(new System.ArgumentException("map3"));} 
            // The loop stops cleanly only when all three lists end together. A mismatch raises
            // ArgumentException("map3"), and the partial outputs are lost.
            if (b.IsEmpty && c.IsEmpty) { break; } 
            return Operators.raise<List<W>>(new System.ArgumentException("map3")); }
        return outputs;} 

    // Summary:
    //     Maps a function over four lists, prepending each result to the outputs
    //     so the results come out in reverse order.
    internal static Microsoft.FSharp.Collections.List<X> rev_map4_inner<T, U, V, W, X>(FastFunc<T, FastFunc<U, FastFunc<V, FastFunc<W, X>>>> f, Microsoft.FSharp.Collections.List<T> a, Microsoft.FSharp.Collections.List<U> b, Microsoft.FSharp.Collections.List<V> c, Microsoft.FSharp.Collections.List<W> d, Microsoft.FSharp.Collections.List<X> outputs)
    {
        for (;;) 
        { 
            if (a.IsCons) { 
                if (b.IsCons && c.IsCons && d.IsCons) { 
                    // The same ordering rule as rev_map3_inner applies: each result goes in front
                    // of outputs, so the last input element ends up first.
                    outputs = List<X>.Cons(FastFunc<T, U>.InvokeFast4<V, W, X>(f, a.Head, b.Head, c.Head, d.Head), outputs); 
                    d = d.Tail; c = c.Tail; b = b.Tail; a = a.Tail;
                    continue; }  
                return Operators.raise<List<X>>(new System.ArgumentException("map4"));} 
            // All four lists must end together; otherwise ArgumentException("map4") is raised and
            // the partial outputs are lost.
            if (b.IsEmpty && c.IsEmpty && d.IsEmpty) { break; } 
            return Operators.raise<List<X>>(new System.ArgumentException("map4")); }
        return outputs;} 
}
