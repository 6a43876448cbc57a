using System;
using System.Collections.Generic;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Compatibility.OCaml;

public static partial class Utility
{
  internal partial class EverySecondPending<U> : OptimizedClosures.FastFunc2<FSharpList<U>, FSharpList<U>, FSharpList<U>> {
    override public FSharpList<U> Invoke(FSharpList<U> r, FSharpList<U> list) {
      for (;;) {
      if (list.TailOrNull != null) {
      if (list.TailOrNull.TailOrNull != null) {
        FSharpList<U> tl = list.TailOrNull.TailOrNull;
        U h2 = list.HeadOrDefault;
        FSharpList<U> acc = new FSharpList<U>(h2, r); FSharpList<U> rest = tl; r = acc; list = rest; // tailcall
      }
      else {
        U h = list.HeadOrDefault;
        FSharpList<U> acc = new FSharpList<U>(h, r); FSharpList<U> rest = FSharpList<U>.Empty; r = acc; list = rest; // tailcall
      }
      }
      else {
      return ListModule.rev<U>(r);
      }
      }}}

  [Serializable]
  internal class TakeOddPositionsFactory : TypeFunc {
    override public object Specialize<U>() {
      return new Utility.TakeOddPositionsKeepLast<U>(this);}}

  [Serializable]
  internal class TakeOddPositionsKeepLast<U> : OptimizedClosures.FastFunc2<FSharpList<U>, FSharpList<U>, FSharpList<U>> {
    public TypeFunc _self0;
    public TakeOddPositionsKeepLast(TypeFunc _self0) {
    this._self0 = _self0;
    }
    override public FSharpList<U> Invoke(FSharpList<U> r, FSharpList<U> list) {
      for (;;) {
      if (list.TailOrNull != null) {
      if (list.TailOrNull.TailOrNull == null) {
        U x = list.HeadOrDefault;
        return ListModule.rev<U>(new FSharpList<U>(x, r));
      }
      else {
        if (list.TailOrNull.TailOrNull.TailOrNull == null) {
          U x = list.TailOrNull.HeadOrDefault;
          U y = list.HeadOrDefault;
          return ListModule.rev<U>(new FSharpList<U>(x, new FSharpList<U>(y, r)));
        }
        else {
          FSharpList<U> tl = list.TailOrNull.TailOrNull.TailOrNull;
          U x = list.TailOrNull.TailOrNull.HeadOrDefault;
          U y = list.HeadOrDefault;
          FSharpList<U> acc = new FSharpList<U>(y, r); FSharpList<U> rest = new FSharpList<U>(x, tl); r = acc; list = rest; // tailcall
        }
      }
      }
      else {
      return ListModule.rev<U>(r);
      }
      }}}

  [Serializable]
  internal class TakeOddPositionsKeepLastFactory : TypeFunc {
    override public object Specialize<U>() {
      return new Utility.Transpose<U>(this);}}

  [Serializable]
  internal class Transpose<U> : OptimizedClosures.FastFunc2<FSharpList<FSharpList<U>>, FSharpList<FSharpList<U>>, FSharpList<FSharpList<U>>> {
    public TypeFunc _self0;
    public Transpose(TypeFunc _self0) {
    this._self0 = _self0;
    }
    override public FSharpList<FSharpList<U>> Invoke(FSharpList<FSharpList<U>> r, FSharpList<FSharpList<U>> list) {
      for (;;) {
      if (!(list.TailOrNull != null && !list.HeadOrDefault.IsEmpty)) {
      return ListModule.rev<FSharpList<U>>(r);
      }
      else {
        FSharpList<FSharpList<U>> acc = new FSharpList<FSharpList<U>>(Utility.heads<U>(list), r); FSharpList<FSharpList<U>> rest = Utility.tails<U>(list); r = acc; list = rest; // tailcall
      }
      }}}

  [Serializable]
  internal class TransposeFactory : TypeFunc {
    override public object Specialize<U>() {
      return new Utility.TailsOfEach<U>(this);}}

  [Serializable]
  internal class TailsOfEach<U> : OptimizedClosures.FastFunc2<FSharpList<FSharpList<U>>, FSharpList<FSharpList<U>>, FSharpList<FSharpList<U>>> {
    public TypeFunc _self0;
    public TailsOfEach(TypeFunc _self0) {
    this._self0 = _self0;
    }
    override public FSharpList<FSharpList<U>> Invoke(FSharpList<FSharpList<U>> r, FSharpList<FSharpList<U>> list) {
      for (;;) {
      if (list.TailOrNull != null) {
        FSharpList<FSharpList<U>> tl = list.TailOrNull;
        FSharpList<U> h = list.HeadOrDefault;
        FSharpList<FSharpList<U>> acc = new FSharpList<FSharpList<U>>(ListModule.tl<U>(h), r); FSharpList<FSharpList<U>> rest = tl; r = acc; list = rest; // tailcall
      }
      else {
      return ListModule.rev<FSharpList<U>>(r);
      }
      }}}

  [Serializable]
  internal class TailsOfEachFactory : TypeFunc {
    override public object Specialize<U>() {
      return new Utility.HeadsOfEach<U>(this);}}

  [Serializable]
  internal class HeadsOfEach<U> : OptimizedClosures.FastFunc2<FSharpList<U>, FSharpList<FSharpList<U>>, FSharpList<U>> {
    public TypeFunc _self0;
    public HeadsOfEach(TypeFunc _self0) {
    this._self0 = _self0;
    }
    override public FSharpList<U> Invoke(FSharpList<U> r, FSharpList<FSharpList<U>> list) {
      for (;;) {
      if (list.TailOrNull != null) {
        FSharpList<FSharpList<U>> tl = list.TailOrNull;
        FSharpList<U> h = list.HeadOrDefault;
        FSharpList<U> acc = new FSharpList<U>(ListModule.hd<U>(h), r); FSharpList<FSharpList<U>> rest = tl; r = acc; list = rest; // tailcall
      }
      else {
      return ListModule.rev<U>(r);
      }
      }}}

  [Serializable]
  internal class HeadsOfEachFactory : TypeFunc {
    override public object Specialize<U>() {
      return new Utility.WithoutMembers<U>(this);}}

  [Serializable]
  internal class WithoutMembers<U> : OptimizedClosures.FastFunc3<FSharpList<U>, FSharpList<U>, FSharpList<U>, FSharpList<U>> {
    public TypeFunc _self0;
    public WithoutMembers(TypeFunc _self0) {
    this._self0 = _self0;
    }
    override public FSharpList<U> Invoke(FSharpList<U> r, FSharpList<U> l, FSharpList<U> a) {
      for (;;) {
      if (l.TailOrNull != null) {
        FSharpList<U> tl = l.TailOrNull;
        U h = l.HeadOrDefault;
        if (Microsoft.FSharp.Compatibility.List.mem<U>(h, a)) {
          FSharpList<U> acc = r; FSharpList<U> rest = tl; r = acc; l = rest; a = a; // tailcall
        }
        else {
          FSharpList<U> acc = new FSharpList<U>(h, r); FSharpList<U> rest = tl; r = acc; l = rest; a = a; // tailcall
        }
      }
      else {
      return r;
      }
      }}}

  [Serializable]
  internal class WithoutMembersFactory : TypeFunc {
    override public object Specialize<U>() {
      return new Utility.DistinctKeepLast<U>(this);}}

  [Serializable]
  internal class DistinctKeepLast<U> : OptimizedClosures.FastFunc2<FSharpList<U>, FSharpList<U>, FSharpList<U>> {
    public TypeFunc _self0;
    public DistinctKeepLast(TypeFunc _self0) {
    this._self0 = _self0;
    }
    override public FSharpList<U> Invoke(FSharpList<U> r, FSharpList<U> list) {
      for (;;) {
      if (list.TailOrNull != null) {
        FSharpList<U> rs = list.TailOrNull;
        U s = list.HeadOrDefault;
        if (Microsoft.FSharp.Compatibility.List.mem<U>(s, rs)) {
          FSharpList<U> acc = r; FSharpList<U> rest = rs; r = acc; list = rest; // tailcall
        }
        else {
          FSharpList<U> acc = new FSharpList<U>(s, r); FSharpList<U> rest = rs; r = acc; list = rest; // tailcall
        }
      }
      else {
      return r;
      }
      }}}

  [Serializable]
  internal class MemberPredicate<T> : OptimizedClosures.FastFunc2<T, FSharpList<T>, bool> {
  override public bool Invoke(T a, FSharpList<T> b) {
  return Microsoft.FSharp.Compatibility.List.mem<T>(a, b);}}

  [Serializable]
  internal class PairConsecutiveFactory : TypeFunc {
    override public object Specialize<U>() {
      return new Utility.PairConsecutive<U>(this);}}

  [Serializable]
  internal class PairConsecutive<U> : OptimizedClosures.FastFunc2<FSharpList<Tuple<U, U>>, FSharpList<U>, FSharpList<Tuple<U, U>>> {
    public TypeFunc _self0;
    public PairConsecutive(TypeFunc _self0) {
    this._self0 = _self0;
    }
    override public FSharpList<Tuple<U, U>> Invoke(FSharpList<Tuple<U, U>> r, FSharpList<U> list) {
      for (;;) {
      if (list.TailOrNull != null && list.TailOrNull.TailOrNull != null) {
        FSharpList<U> l = list.TailOrNull.TailOrNull;
        U s = list.TailOrNull.HeadOrDefault;
        U t = list.HeadOrDefault;
        FSharpList<Tuple<U, U>> acc = new FSharpList<Tuple<U, U>>(new Tuple<U, U>(t, s), r); FSharpList<U> rest = new FSharpList<U>(s, l); r = acc; list = rest; // tailcall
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
  internal class ReplaceWhere<U> : OptimizedClosures.FastFunc4<FSharpList<U>, FSharpFunc<U, bool>, U, FSharpList<U>, FSharpList<U>> {
    public TypeFunc _self0;
    public ReplaceWhere(TypeFunc _self0) {
    this._self0 = _self0;
    }
    override public FSharpList<U> Invoke(FSharpList<U> r, FSharpFunc<U, bool> p, U o, FSharpList<U> list) {
      for (;;) {
      if (list.TailOrNull != null) {
        FSharpList<U> l = list.TailOrNull;
        U h = list.HeadOrDefault;
        if (p.Invoke(h)) {
          FSharpList<U> acc = new FSharpList<U>(o, r); FSharpFunc<U, bool> pred = p; U replacement = o; FSharpList<U> rest = l; r = acc; p = pred; o = replacement; list = rest; // tailcall
        }
        else {
          FSharpList<U> acc = new FSharpList<U>(h, r); FSharpFunc<U, bool> pred = p; U replacement = o; FSharpList<U> rest = l; r = acc; p = pred; o = replacement; list = rest; // tailcall
        }
      }
      else {
      return ListModule.rev<U>(r);
      }
      }}}

  [Serializable]
  internal class PairUpFactory : TypeFunc {
    override public object Specialize<U>() {
      return new Utility.PairUpElements<U>(this);}}

  [Serializable]
  internal class PairUpElements<U> : OptimizedClosures.FastFunc2<FSharpList<Tuple<U, U>>, FSharpList<U>, FSharpList<Tuple<U, U>>> {
    public TypeFunc _self0;
    public PairUpElements(TypeFunc _self0) {
    this._self0 = _self0;
    }
    override public FSharpList<Tuple<U, U>> Invoke(FSharpList<Tuple<U, U>> r, FSharpList<U> list) {
      for (;;) {
      if (list.TailOrNull != null) {
      if (list.TailOrNull.TailOrNull != null) {
        FSharpList<U> l = list.TailOrNull.TailOrNull;
        U s = list.TailOrNull.HeadOrDefault;
        U t = list.HeadOrDefault;
        FSharpList<Tuple<U, U>> acc = new FSharpList<Tuple<U, U>>(new Tuple<U, U>(t, s), r); FSharpList<U> rest = l; r = acc; list = rest; // tailcall
      }
      else {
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
    override public object Specialize<W>() {
      return new Utility.RemoveAssocKey<V, W>(_self0, this);}}

  [Serializable]
  internal class RemoveAssocKey<V, W> : OptimizedClosures.FastFunc3<FSharpList<Tuple<V, W>>, V, FSharpList<Tuple<V, W>>, FSharpList<Tuple<V, W>>> {
    public TypeFunc _self0;
    public TypeFunc _self1;
    public RemoveAssocKey(TypeFunc _self0, TypeFunc _self1) {
    this._self0 = _self0;
    this._self1 = _self1;
    }
    override public FSharpList<Tuple<V, W>> Invoke(FSharpList<Tuple<V, W>> r, V a, FSharpList<Tuple<V, W>> list) {
      for (;;) {
      if (list.TailOrNull != null) {
      if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<V>(list.HeadOrDefault.Item1, a)) {
        FSharpList<Tuple<V, W>> xs = list.TailOrNull;
        return Microsoft.FSharp.Compatibility.List.rev_append<Tuple<V, W>>(ListModule.rev<Tuple<V, W>>(r), xs);
      }
      else {
      if (list.TailOrNull != null) {
        FSharpList<Tuple<V, W>> rs = list.TailOrNull;
        Tuple<V, W> h = list.HeadOrDefault;
        FSharpList<Tuple<V, W>> acc = new FSharpList<Tuple<V, W>>(h, r); V key = a; FSharpList<Tuple<V, W>> rest = rs; r = acc; a = key; list = rest; // tailcall
      }
      else {
      throw new Microsoft.FSharp.Core.MatchFailureException("utility.ml", 580, 30);
      }
      }
      }
      else {
      return r;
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
  internal class UpsertAssocValue<V, W> : OptimizedClosures.FastFunc4<FSharpList<Tuple<V, W>>, V, W, FSharpList<Tuple<V, W>>, FSharpList<Tuple<V, W>>> {
    public TypeFunc _self0;
    public TypeFunc _self1;
    public UpsertAssocValue(TypeFunc _self0, TypeFunc _self1) {
    this._self0 = _self0;
    this._self1 = _self1;
    }
    override public FSharpList<Tuple<V, W>> Invoke(FSharpList<Tuple<V, W>> r, V a, W v, FSharpList<Tuple<V, W>> list) {
      for (;;) {
      if (list.TailOrNull != null) {
      if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<V>(list.HeadOrDefault.Item1, a)) {
        FSharpList<Tuple<V, W>> xs = list.TailOrNull;
        FSharpList<Tuple<V, W>> replaced = new FSharpList<Tuple<V, W>>(new Tuple<V, W>(a, v), xs);
        return Microsoft.FSharp.Compatibility.List.rev_append<Tuple<V, W>>(ListModule.rev<Tuple<V, W>>(r), replaced);
      }
      else {
      if (list.TailOrNull != null) {
        FSharpList<Tuple<V, W>> rs = list.TailOrNull;
        Tuple<V, W> h = list.HeadOrDefault;
        FSharpList<Tuple<V, W>> acc = new FSharpList<Tuple<V, W>>(h, r); V key = a; W value = v; FSharpList<Tuple<V, W>> rest = rs; r = acc; a = key; v = value; list = rest; // tailcall
      }
      else {
      throw new Microsoft.FSharp.Core.MatchFailureException("utility.ml", 571, 33);
      }
      }
      }
      else {
      if (dp_print.contents) {
        flprint("f");
      }
      return Operators.raise<FSharpList<Tuple<V, W>>>(Pervasives.Not_found<object>());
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
    override public object Specialize<W>() {
      return new Utility.AssocFunction<V, W>(_self0, this);}}

}
