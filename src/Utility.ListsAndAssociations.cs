/*
 * Helpers for F# lists and association lists of pairs, each written as a closure class inside the
 * partial Utility class. Every Invoke takes an accumulator r plus the input list and walks the
 * input with a for(;;) loop that stands in for self-recursion, so stack depth stays constant
 * however long the list is. Most loops cons results onto r and reverse it once at the end; a few
 * return r unreversed. Generic closures are created through TypeFunc factories whose Specialize
 * builds the instance for the element type; association closures take two Specialize steps, one
 * for the key type and one for the value type. Element and key comparisons use F# generic
 * structural equality.
 */
using Serializable = System.SerializableAttribute;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Compatibility.OCaml;

public static partial class Utility
{
  internal partial class TakeOddPositions<U> : OptimizedClosures.FastFunc2<List<U>, List<U>, List<U>> {
    /// <summary>
    /// Keeps the 1st, 3rd, 5th and so on elements by taking a head and then skipping two cells.
    /// Example: [a;b;c;d;e] gives r=[a], then [c;a], then [e;c;a], which reverses to [a;c;e].
    /// Callers normally pass r empty; anything already in r comes out reversed, ahead of the
    /// result.
    /// </summary>
    override public List<U> Invoke(List<U> r, List<U> list) {
      for (;;) {
      // TailOrNull is null only for the empty list, so this is the non-empty test; the nested
      // check asks whether a second element exists.
      if (list.TailOrNull != null) {
      if (list.TailOrNull.TailOrNull != null) {
        List<U> tl = list.TailOrNull.TailOrNull;
        U h2 = list.HeadOrDefault;
        r = new List<U>._Cons(h2, r); list = tl; // tailcall
      }
      else {
        // A lone last element sits at an odd position, so it is kept and the list is set to empty,
        // which ends the loop on the next pass.
        U h = list.HeadOrDefault;
        r = new List<U>._Cons(h, r); list = List<U>.Empty; // tailcall
      }
      }
      else {
      // r was built in reverse, so one reversal restores the input order.
      return ListModule.rev<U>(r);
      }
      }}}

  [Serializable]
  internal class TakeOddPositionsKeepLastFactory : TypeFunc {
    /// <summary>
    /// Builds the closure for element type U and hands over the factory itself, which the closure
    /// stores in _self0.
    /// </summary>
    override public object Specialize<U>() {
      return new Utility.TakeOddPositionsKeepLast<U>(this);}}

  [Serializable]
  internal class TakeOddPositionsKeepLast<U> : OptimizedClosures.FastFunc2<List<U>, List<U>, List<U>> {
    public TypeFunc _self0;
    public TakeOddPositionsKeepLast(TypeFunc _self0) {
    this._self0 = _self0;
    }
    /// <summary>
    /// Like taking the odd positions, but the final element is always kept, even when it sits at an
    /// even position. Example: [a;b;c;d] gives r=[a] and list=[c;d]; two elements then remain, so
    /// both are kept and the result is [a;c;d]. An empty input returns rev r.
    /// </summary>
    override public List<U> Invoke(List<U> r, List<U> list) {
      for (;;) {
      if (list.TailOrNull != null) {
      // Exactly one element is left; it is kept, and the loop returns.
      if (list.TailOrNull.TailOrNull == null) {
        U x = list.HeadOrDefault;
        return ListModule.rev<U>(new List<U>._Cons(x, r));
      }
      else {
        // Exactly two elements are left; both are kept, and consing the first before the second
        // keeps them in order after the reversal.
        if (list.TailOrNull.TailOrNull.TailOrNull == null) {
          U x = list.TailOrNull.HeadOrDefault;
          U y = list.HeadOrDefault;
          return ListModule.rev<U>(new List<U>._Cons(x, new List<U>._Cons(y, r)));
        }
        else {
          // Three or more elements: keep the head, drop the second, and rebuild the list from the
          // third element onward, so that the third becomes the next head.
          List<U> tl = list.TailOrNull.TailOrNull.TailOrNull;
          U x = list.TailOrNull.TailOrNull.HeadOrDefault;
          U y = list.HeadOrDefault;
          r = new List<U>._Cons(y, r); list = new List<U>._Cons(x, tl); // tailcall
        }
      }
      }
      else {
      return ListModule.rev<U>(r);
      }
      }}}

  [Serializable]
  internal class TransposeFactory : TypeFunc {
    /// <summary>
    /// Factory for the transpose closure for element type U.
    /// </summary>
    override public object Specialize<U>() {
      return new Utility.Transpose<U>(this);}}

  [Serializable]
  internal class Transpose<U> : OptimizedClosures.FastFunc2<List<List<U>>, List<List<U>>, List<List<U>>> {
    public TypeFunc _self0;
    public Transpose(TypeFunc _self0) {
    this._self0 = _self0;
    }
    /// <summary>
    /// Each round prepends heads(list) to r and replaces list with tails(list), then reverses the
    /// rows at the end. The loop ends when list is empty or its first row is empty, so only the
    /// first row decides how many rounds run.
    /// </summary>
    override public List<List<U>> Invoke(List<List<U>> r, List<List<U>> list) {
      for (;;) {
      // Stops on an empty outer list or an empty first row; a first row with elements keeps the
      // loop going.
      if (!(list.TailOrNull != null && !list.HeadOrDefault.IsEmpty)) {
      return ListModule.rev<List<U>>(r);
      }
      else {
        r = new List<List<U>>._Cons(Utility.heads<U>(list), r); list = Utility.tails<U>(list); // tailcall
      }
      }}}

  [Serializable]
  internal class TailsOfEachFactory : TypeFunc {
    /// <summary>
    /// Factory for the closure that drops the head of every inner list.
    /// </summary>
    override public object Specialize<U>() {
      return new Utility.TailsOfEach<U>(this);}}

  [Serializable]
  internal class TailsOfEach<U> : OptimizedClosures.FastFunc2<List<List<U>>, List<List<U>>, List<List<U>>> {
    public TypeFunc _self0;
    public TailsOfEach(TypeFunc _self0) {
    this._self0 = _self0;
    }
    /// <summary>
    /// Replaces every inner list with its tail and keeps the outer order. ListModule.tl raises on
    /// an empty inner list, so every row must be non-empty.
    /// </summary>
    override public List<List<U>> Invoke(List<List<U>> r, List<List<U>> list) {
      for (;;) {
      if (list.TailOrNull != null) {
        List<List<U>> tl = list.TailOrNull;
        List<U> h = list.HeadOrDefault;
        r = new List<List<U>>._Cons(ListModule.tl<U>(h), r); list = tl; // tailcall
      }
      else {
      return ListModule.rev<List<U>>(r);
      }
      }}}

  [Serializable]
  internal class HeadsOfEachFactory : TypeFunc {
    /// <summary>
    /// Factory for the closure that takes the head of every inner list.
    /// </summary>
    override public object Specialize<U>() {
      return new Utility.HeadsOfEach<U>(this);}}

  [Serializable]
  internal class HeadsOfEach<U> : OptimizedClosures.FastFunc2<List<U>, List<List<U>>, List<U>> {
    public TypeFunc _self0;
    public HeadsOfEach(TypeFunc _self0) {
    this._self0 = _self0;
    }
    /// <summary>
    /// Collects the first element of every inner list, in outer order. ListModule.hd raises on an
    /// empty inner list.
    /// </summary>
    override public List<U> Invoke(List<U> r, List<List<U>> list) {
      for (;;) {
      if (list.TailOrNull != null) {
        List<List<U>> tl = list.TailOrNull;
        List<U> h = list.HeadOrDefault;
        r = new List<U>._Cons(ListModule.hd<U>(h), r); list = tl; // tailcall
      }
      else {
      return ListModule.rev<U>(r);
      }
      }}}

  [Serializable]
  internal class WithoutMembersFactory : TypeFunc {
    /// <summary>
    /// Factory for the closure that filters out members of a second list.
    /// </summary>
    override public object Specialize<U>() {
      return new Utility.WithoutMembers<U>(this);}}

  [Serializable]
  internal class WithoutMembers<U> : OptimizedClosures.FastFunc3<List<U>, List<U>, List<U>, List<U>> {
    public TypeFunc _self0;
    public WithoutMembers(TypeFunc _self0) {
    this._self0 = _self0;
    }
    /// <summary>
    /// Keeps the elements of l that are not members of a, as judged by List.mem. The result is not
    /// reversed, so the survivors come out in reverse order ahead of r's starting contents.
    /// Example: l=[1;2;3], a=[2], r=[] gives [3;1].
    /// </summary>
    override public List<U> Invoke(List<U> r, List<U> l, List<U> a) {
      for (;;) {
      if (l.TailOrNull != null) {
        List<U> tl = l.TailOrNull;
        U h = l.HeadOrDefault;
        if (Microsoft.FSharp.Compatibility.List.mem<U>(h, a)) {
          l = tl; // tailcall
        }
        else {
          r = new List<U>._Cons(h, r); l = tl; // tailcall
        }
      }
      else {
      // No reversal here, which is why the output order is backwards.
      return r;
      }
      }}}

  [Serializable]
  internal class DistinctKeepLastFactory : TypeFunc {
    /// <summary>
    /// Factory for the duplicate-removing closure.
    /// </summary>
    override public object Specialize<U>() {
      return new Utility.DistinctKeepLast<U>(this);}}

  [Serializable]
  internal class DistinctKeepLast<U> : OptimizedClosures.FastFunc2<List<U>, List<U>, List<U>> {
    public TypeFunc _self0;
    public DistinctKeepLast(TypeFunc _self0) {
    this._self0 = _self0;
    }
    /// <summary>
    /// An element is dropped if an equal one occurs later in the list, so only the last occurrence
    /// of each value survives. Example: [1;2;1;3] skips the first 1, then yields r=[2], [1;2],
    /// [3;1;2]. The result is returned unreversed, so the order is reversed.
    /// </summary>
    override public List<U> Invoke(List<U> r, List<U> list) {
      for (;;) {
      if (list.TailOrNull != null) {
        List<U> rs = list.TailOrNull;
        U s = list.HeadOrDefault;
        if (Microsoft.FSharp.Compatibility.List.mem<U>(s, rs)) {
          list = rs; // tailcall
        }
        else {
          r = new List<U>._Cons(s, r); list = rs; // tailcall
        }
      }
      else {
      return r;
      }
      }}}

  [Serializable]
  internal class MemberPredicate<T> : OptimizedClosures.FastFunc2<T, List<T>, bool> {
  /// <summary>
  /// Membership test using List.mem generic equality; true when a equals some element of b.
  /// </summary>
  override public bool Invoke(T a, List<T> b) {
  return Microsoft.FSharp.Compatibility.List.mem<T>(a, b);}}

  [Serializable]
  internal class PairConsecutiveFactory : TypeFunc {
    override public object Specialize<U>() {
      // Factory for the overlapping-pairs closure.
      return new Utility.PairConsecutive<U>(this);}}

  [Serializable]
  internal class PairConsecutive<U> : OptimizedClosures.FastFunc2<List<Tuple<U, U>>, List<U>, List<Tuple<U, U>>> {
    public TypeFunc _self0;
    public PairConsecutive(TypeFunc _self0) {
    this._self0 = _self0;
    }
    /// <summary>
    /// Pairs each element with its successor: [a;b;c] gives [(a,b);(b,c)]. A list with fewer than
    /// two elements gives rev r.
    /// </summary>
    override public List<Tuple<U, U>> Invoke(List<Tuple<U, U>> r, List<U> list) {
      for (;;) {
      if (list.TailOrNull != null && list.TailOrNull.TailOrNull != null) {
        List<U> l = list.TailOrNull.TailOrNull;
        U s = list.TailOrNull.HeadOrDefault;
        U t = list.HeadOrDefault;
        // The second element is pushed back as the new head, so it also starts the next pair; this
        // is what makes the pairs overlap.
        r = new List<Tuple<U, U>>._Cons(new Tuple<U, U>(t, s), r); list = new List<U>._Cons(s, l); // tailcall
      }
      else {
      return ListModule.rev<Tuple<U, U>>(r);
      }
      }}}

  [Serializable]
  internal class ReplaceWhereFactory : TypeFunc {
    override public object Specialize<U>() {
      return new Utility.ReplaceWhere<U>(this);}}

  [Serializable]
  internal class ReplaceWhere<U> : OptimizedClosures.FastFunc4<List<U>, FastFunc<U, bool>, U, List<U>, List<U>> {
    public TypeFunc _self0;
    public ReplaceWhere(TypeFunc _self0) {
    this._self0 = _self0;
    }
    /// <summary>
    /// Copies the list, putting o in place of every element for which p returns true, and keeps the
    /// order through the final reversal. p is called once per element, from front to back.
    /// </summary>
    override public List<U> Invoke(List<U> r, FastFunc<U, bool> p, U o, List<U> list) {
      for (;;) {
      if (list.TailOrNull != null) {
        List<U> l = list.TailOrNull;
        U h = list.HeadOrDefault;
        if (p.Invoke(h)) {
          r = new List<U>._Cons(o, r); list = l; // tailcall
        }
        else {
          r = new List<U>._Cons(h, r); list = l; // tailcall
        }
      }
      else {
      return ListModule.rev<U>(r);
      }
      }}}

  [Serializable]
  internal class PairUpFactory : TypeFunc {
    override public object Specialize<U>() {
      // The factory named for pairing up builds the PairUpElements closure.
      return new Utility.PairUpElements<U>(this);}}

  [Serializable]
  internal class PairUpElements<U> : OptimizedClosures.FastFunc2<List<Tuple<U, U>>, List<U>, List<Tuple<U, U>>> {
    public TypeFunc _self0;
    public PairUpElements(TypeFunc _self0) {
    this._self0 = _self0;
    }
    /// <summary>
    /// Splits the list into disjoint consecutive pairs: [a;b;c;d] gives [(a,b);(c,d)]. The list
    /// length must be even.
    /// </summary>
    override public List<Tuple<U, U>> Invoke(List<Tuple<U, U>> r, List<U> list) {
      for (;;) {
      if (list.TailOrNull != null) {
      if (list.TailOrNull.TailOrNull != null) {
        List<U> l = list.TailOrNull.TailOrNull;
        U s = list.TailOrNull.HeadOrDefault;
        U t = list.HeadOrDefault;
        r = new List<Tuple<U, U>>._Cons(new Tuple<U, U>(t, s), r); list = l; // tailcall
      }
      else {
      // An odd element count fails here once the last element is left unpaired, and the pairs
      // built so far are discarded.
      throw new System.ArgumentException("pairs_of_list");
      }
      }
      else {
      return ListModule.rev<Tuple<U, U>>(r);
      }
      }}}

  [Serializable]
  internal class RemoveAssocFactory : TypeFunc {
    override public object Specialize<V>() {
      return new Utility.RemoveAssocClosure<V>(this);}}

  [Serializable]
  internal class RemoveAssocClosure<V> : TypeFunc {
    public TypeFunc _self0;
    public RemoveAssocClosure(TypeFunc _self0) {
    this._self0 = _self0;
    }
    /// <summary>
    /// Second specialization step: the key type V is fixed by this closure's type, and W fixes the
    /// value type; the factory and this closure are both passed on.
    /// </summary>
    override public object Specialize<W>() {
      return new Utility.RemoveAssocKey<V, W>(_self0, this);}}

  [Serializable]
  internal class RemoveAssocKey<V, W> : OptimizedClosures.FastFunc3<List<Tuple<V, W>>, V, List<Tuple<V, W>>, List<Tuple<V, W>>> {
    public TypeFunc _self0;
    public TypeFunc _self1;
    public RemoveAssocKey(TypeFunc _self0, TypeFunc _self1) {
    this._self0 = _self0;
    this._self1 = _self1;
    }
    /// <summary>
    /// Removes only the first pair whose key equals a and keeps every other pair in its original
    /// order. Example: removing key 2 from [(1,x);(2,y);(2,z)] gives [(1,x);(2,z)]. If no key
    /// matches, it returns an unchanged copy by reversing r.
    /// </summary>
    override public List<Tuple<V, W>> Invoke(List<Tuple<V, W>> r, V a, List<Tuple<V, W>> list) {
      for (;;) {
      if (list.TailOrNull != null) {
      if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<V>(list.HeadOrDefault.Item1, a)) {
        List<Tuple<V, W>> xs = list.TailOrNull;
        // rev_append puts the skipped pairs back in their order ahead of the rest of the list,
        // which stops the scan at the first match.
        return Microsoft.FSharp.Compatibility.List.rev_append<Tuple<V, W>>(r, xs);
      }
      else {
      if (list.TailOrNull != null) {
        List<Tuple<V, W>> rs = list.TailOrNull;
        Tuple<V, W> h = list.HeadOrDefault;
        r = new List<Tuple<V, W>>._Cons(h, r); list = rs; // tailcall
      }
      else {
      throw new Microsoft.FSharp.Core.MatchFailureException("utility.ml", 580, 30);
      }
      }
      }
      else {
      return ListModule.rev<Tuple<V, W>>(r);
      }
      }}}

  [Serializable]
  internal class UpsertAssocFactory : TypeFunc {
    override public object Specialize<V>() {
      return new Utility.UpsertAssocClosure<V>(this);}}

  [Serializable]
  internal class UpsertAssocClosure<V> : TypeFunc {
    public TypeFunc _self0;
    public UpsertAssocClosure(TypeFunc _self0) {
    this._self0 = _self0;
    }
    override public object Specialize<W>() {
      return new Utility.UpsertAssocValue<V, W>(_self0, this);}}

  [Serializable]
  internal class UpsertAssocValue<V, W> : OptimizedClosures.FastFunc4<List<Tuple<V, W>>, V, W, List<Tuple<V, W>>, List<Tuple<V, W>>> {
    public TypeFunc _self0;
    public TypeFunc _self1;
    public UpsertAssocValue(TypeFunc _self0, TypeFunc _self1) {
    this._self0 = _self0;
    this._self1 = _self1;
    }
    /// <summary>
    /// Replaces the value of the first pair whose key equals a with v, keeping the position and
    /// order of all pairs. A missing key does not add a pair; instead it raises Not_found.
    /// </summary>
    override public List<Tuple<V, W>> Invoke(List<Tuple<V, W>> r, V a, W v, List<Tuple<V, W>> list) {
      for (;;) {
      if (list.TailOrNull != null) {
      if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<V>(list.HeadOrDefault.Item1, a)) {
        List<Tuple<V, W>> xs = list.TailOrNull;
        // The new pair stores the argument a as its key; it is equal to the old key under generic
        // equality.
        List<Tuple<V, W>> replaced = new List<Tuple<V, W>>._Cons(new Tuple<V, W>(a, v), xs);
        return Microsoft.FSharp.Compatibility.List.rev_append<Tuple<V, W>>(r, replaced);
      }
      else {
      if (list.TailOrNull != null) {
        List<Tuple<V, W>> rs = list.TailOrNull;
        Tuple<V, W> h = list.HeadOrDefault;
        r = new List<Tuple<V, W>>._Cons(h, r); list = rs; // tailcall
      }
      else {
      throw new Microsoft.FSharp.Core.MatchFailureException("utility.ml", 571, 33);
      }
      }
      }
      else {
      // When the dp_print flag is set, "f" is printed before Not_found is raised for an absent
      // key.
      if (dp_print.contents) {
        flprint("f");
      }
      return Operators.raise<List<Tuple<V, W>>>(Pervasives.Not_found<object>());
      }
      }}}

  [Serializable]
  internal class AssocFunctionFactory : TypeFunc {
    override public object Specialize<V>() {
      return new Utility.AssocFunctionClosure<V>(this);}}

  [Serializable]
  internal class AssocFunctionClosure<V> : TypeFunc {
    public TypeFunc _self0;
    public AssocFunctionClosure(TypeFunc _self0) {
    this._self0 = _self0;
    }
    /// <summary>
    /// Second specialization step for the key and value types: it builds AssocFunction&lt;V, W&gt;
    /// from the original factory and this closure.
    /// </summary>
    override public object Specialize<W>() {
      return new Utility.AssocFunction<V, W>(_self0, this);}}

}
