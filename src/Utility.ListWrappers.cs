/*
 * Closure classes over immutable F# lists: unzipping lists of pairs and triples into separate
 * lists, plus thin function objects that forward to ListModule or compatibility list functions.
 * Unzipping prepends each element's components to accumulator lists, newest first, and reverses
 * them once the input runs out. For pairs, the step from one cell to the next runs through a chain
 * of type functions. ListSplitter, specialized to V and then W, gives a SplitPairsFunc that takes
 * the accumulators and returns a SplitPairsInnerFunc, which consumes one cell and goes round the
 * chain again with the tail.
 */
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

public static partial class Utility
{
	/// <summary>
	/// l1, l2 and l3 hold the first, second and third components seen so far, newest first.
	/// </summary>
	[System.Serializable]
	internal sealed class UnzipTriplesFunc<W, X, Y> : FastFunc<List<Tuple<W, X, Y>>, Tuple<List<W>, List<X>, List<Y>>>
	{
		public TypeFunc split3_inner;

		public List<Y> l3;

		public List<X> l2;

		public List<W> l1;

		public UnzipTriplesFunc(TypeFunc split3_inner, List<Y> l3, List<X> l2, List<W> l1)
		{
			this.split3_inner = split3_inner;
			this.l3 = l3;
			this.l2 = l2;
			this.l1 = l1;
		}

		public override Tuple<List<W>, List<X>, List<Y>> Invoke(List<Tuple<W, X, Y>> _arg1)
		{
			if (_arg1 is List<Tuple<W, X, Y>>._Cons cell)
			{
				Tuple<List<W>, List<X>, List<Y>> accumulated = new Tuple<List<W>, List<X>, List<Y>>(new List<W>._Cons(cell.__Head.Item1, this.l1), new List<X>._Cons(cell.__Head.Item2, this.l2), new List<Y>._Cons(cell.__Head.Item3, this.l3));
				// Specializing split3_inner to W, X and Y yields a curried function of
				// accumulators and then list. InvokeFast2 applies it to the new accumulators and
				// the tail, so each element is handled by a fresh call.
				return FastFunc<Tuple<List<W>, List<X>, List<Y>>, List<Tuple<W, X, Y>>>.InvokeFast2<Tuple<List<W>, List<X>, List<Y>>>((FastFunc<Tuple<List<W>, List<X>, List<Y>>, FastFunc<List<Tuple<W, X, Y>>, Tuple<List<W>, List<X>, List<Y>>>>)((TypeFunc)((TypeFunc)this.split3_inner.Specialize<W>()).Specialize<X>()).Specialize<Y>(), accumulated, cell.__Tail);
			}
			// Example: [(1,'a',x);(2,'b',y)] from empty accumulators leaves l1 = [2;1] here, and
			// rev restores [1;2], matching the input order.
			return new Tuple<List<W>, List<X>, List<Y>>(ListModule.rev<W>(this.l1), ListModule.rev<X>(this.l2), ListModule.rev<Y>(this.l3));
		}
	}

	/// <summary>
	/// Passes itself into the specializer so the finished function can specialize it again for each
	/// further list cell.
	/// </summary>
	[System.Serializable]
	internal sealed class ListSplitter : TypeFunc
	{
		public override object Specialize<V>()
		{
			return new Utility.SplitPairSpecializer<V>(this);
		}
	}

	[System.Serializable]
	internal sealed class SplitPairSpecializer<V> : TypeFunc
	{
		public TypeFunc _self0;

		public SplitPairSpecializer(TypeFunc _self0)
		{
			this._self0 = _self0;
		}

		public override object Specialize<W>()
		{
			// Hands on _self0, the root ListSplitter, as the type function that
			// SplitPairsInnerFunc specializes again.
			return new Utility.SplitPairsFunc<V, W>(this._self0, this);
		}
	}

	[System.Serializable]
	internal sealed class SplitPairsFunc<V, W> : FastFunc<Tuple<List<V>, List<W>>, FastFunc<List<Tuple<V, W>>, Tuple<List<V>, List<W>>>>
	{
		public TypeFunc _self0;

		public TypeFunc _self1;

		public SplitPairsFunc(TypeFunc _self0, TypeFunc _self1)
		{
			this._self0 = _self0;
			this._self1 = _self1;
		}

		public override FastFunc<List<Tuple<V, W>>, Tuple<List<V>, List<W>>> Invoke(Tuple<List<V>, List<W>> a)
		{
			// Item1 becomes the V accumulator and Item2 the W accumulator. Nothing is consumed
			// until the returned function receives a list.
			return new Utility.SplitPairsInnerFunc<V, W>(this._self0, a.Item2, a.Item1);
		}
	}

	[System.Serializable]
	internal sealed class SplitPairsInnerFunc<V, W> : FastFunc<List<Tuple<V, W>>, Tuple<List<V>, List<W>>>
	{
		public TypeFunc split_inner;

		public List<W> l2;

		public List<V> l1;

		public SplitPairsInnerFunc(TypeFunc split_inner, List<W> l2, List<V> l1)
		{
			this.split_inner = split_inner;
			this.l2 = l2;
			this.l1 = l1;
		}

		public override Tuple<List<V>, List<W>> Invoke(List<Tuple<V, W>> _arg1)
		{
			if (_arg1 is List<Tuple<V, W>>._Cons cell)
			{
				Tuple<List<V>, List<W>> accumulated = new Tuple<List<V>, List<W>>(new List<V>._Cons(cell.__Head.Item1, this.l1), new List<W>._Cons(cell.__Head.Item2, this.l2));
				// Goes round the whole chain again: split_inner specialized to V and W gives a
				// SplitPairsFunc, which takes the new accumulators and returns a new
				// SplitPairsInnerFunc applied to the tail.
				return FastFunc<Tuple<List<V>, List<W>>, List<Tuple<V, W>>>.InvokeFast2<Tuple<List<V>, List<W>>>((FastFunc<Tuple<List<V>, List<W>>, FastFunc<List<Tuple<V, W>>, Tuple<List<V>, List<W>>>>)((TypeFunc)this.split_inner.Specialize<V>()).Specialize<W>(), accumulated, cell.__Tail);
			}
			// Example: [(1,"a");(2,"b")] from ([],[]) gives ([2;1],["b";"a"]) here, reversed to
			// ([1;2],["a";"b"]).
			return new Tuple<List<V>, List<W>>(ListModule.rev<V>(this.l1), ListModule.rev<W>(this.l2));
		}
	}

	/// <summary>
	/// rev_map applies the function to every element and returns the results in reverse of the
	/// input order.
	/// </summary>
	[System.Serializable]
	internal sealed class ListReverseMapper<T, U> : OptimizedClosures.FastFunc2<FastFunc<T, U>, List<T>, List<U>>
	{
		public override List<U> Invoke(FastFunc<T, U> a, List<T> b)
		{
			return Microsoft.FSharp.Compatibility.List.rev_map<T, U>(a, b);
		}
	}

	[System.Serializable]
	internal sealed class ConcatReversedFactory : TypeFunc
	{
		public override object Specialize<U>()
		{
			return new Utility.ConcatReversedFunc<U>(this);
		}
	}

	[System.Serializable]
	internal sealed class ConcatReversedFunc<U> : OptimizedClosures.FastFunc2<List<U>, List<List<U>>, List<U>>
	{
		public TypeFunc _self0;

		public ConcatReversedFunc(TypeFunc _self0)
		{
			this._self0 = _self0;
		}

		public override List<U> Invoke(List<U> @out, List<List<U>> _arg1)
		{
			// Each sublist keeps its own order but goes in front of what came before, because
			// rev_append of rev(head) onto @out equals head followed by @out. Example: @out = []
			// with [[1;2];[3]] gives [1;2], then [3;1;2]. A loop is used, so a long outer list
			// adds no stack frames.
			while (_arg1 is List<List<U>>._Cons cell)
			{
				@out = Microsoft.FSharp.Compatibility.List.rev_append<U>(ListModule.rev<U>(cell.__Head), @out);
				_arg1 = cell.__Tail;
			}
			return @out;
		}
	}

	[System.Serializable]
	internal sealed class AppendFunc<T> : OptimizedClosures.FastFunc2<List<T>, List<T>, List<T>>
	{
		public override List<T> Invoke(List<T> a, List<T> b)
		{
			return Utility.append<T>(a, b);
		}
	}

	[System.Serializable]
	internal sealed class Iter2Func<T, U> : OptimizedClosures.FastFunc3<FastFunc<T, FastFunc<U, Unit>>, List<T>, List<U>, Unit>
	{
		public override Unit Invoke(FastFunc<T, FastFunc<U, Unit>> a, List<T> b, List<U> c)
		{
			ListModule.iter2<T, U>(a, b, c);
			// null is how the F# unit value is represented, so returning it just marks that iter2
			// has finished.
			return null;
		}
	}

	[System.Serializable]
	internal sealed class IterFunc<T> : OptimizedClosures.FastFunc2<FastFunc<T, Unit>, List<T>, Unit>
	{
		public override Unit Invoke(FastFunc<T, Unit> a, List<T> b)
		{
			ListModule.iter<T>(a, b);
			return null;
		}
	}

	[System.Serializable]
	internal sealed class ListReverser<T> : FastFunc<List<T>, List<T>>
	{
		public override List<T> Invoke(List<T> a)
		{
			return ListModule.rev<T>(a);
		}
	}

	[System.Serializable]
	internal sealed class ListTail<T> : FastFunc<List<T>, List<T>>
	{
		public override List<T> Invoke(List<T> a)
		{
			// F# tl fails on an empty list, so callers must pass a non-empty one.
			return ListModule.tl<T>(a);
		}
	}

	[System.Serializable]
	internal sealed class HeadFunc<T> : FastFunc<List<T>, T>
	{
		public override T Invoke(List<T> a)
		{
			// As with tl, hd fails on an empty list.
			return ListModule.hd<T>(a);
		}
	}

	/// <summary>
	/// The comparer is curried: it takes two elements one after the other and returns an int whose
	/// sign orders them.
	/// </summary>
	[System.Serializable]
	internal sealed class ListSorter<T> : OptimizedClosures.FastFunc2<FastFunc<T, FastFunc<T, int>>, List<T>, List<T>>
	{
		public override List<T> Invoke(FastFunc<T, FastFunc<T, int>> a, List<T> b)
		{
			return ListModule.sort<T>(a, b);
		}
	}
}
