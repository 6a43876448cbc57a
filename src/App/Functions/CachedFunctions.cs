/*
 * Builds one shared instance of each F# function object and numeric constant, so callers reuse it
 * instead of allocating a new closure on each use. Every field is assigned only in the static
 * constructor, which the runtime runs before the first access to any member. After that no field
 * can be pointed elsewhere, though the contents of the EnabledFlag cell can still change.
 */
using System;
using Microsoft.FSharp.Core;

namespace App.Functions
{
	internal static class CachedFunctions
	{
		/// <summary>
		/// Mutable F# reference cell that starts as false. The readonly modifier fixes only which
		/// cell the field refers to, so code can still set its contents, and every reader sees that
		/// change.
		/// </summary>
		internal static readonly Ref<bool> EnabledFlag;

		internal static readonly FastFunc<int, int> IntUnary1;

		internal static readonly FastFunc<int, int> IntUnary2;

		internal static readonly FastFunc<int, double> IntToDouble;

		internal static readonly FastFunc<int, FastFunc<int, int>> IntBinary1;

		internal static readonly FastFunc<int, FastFunc<int, int>> IntBinary2;

		internal static readonly FastFunc<int, FastFunc<int, int>> IntBinary3;

		internal static readonly FastFunc<int, FastFunc<int, int>> IntBinary4;

		internal static readonly FastFunc<int, FastFunc<int, int>> IntBinary5;

		internal static readonly FastFunc<int, FastFunc<int, int>> IntBinary6;

		internal static readonly FastFunc<int, FastFunc<int, int>> IntBinary7;

		internal static readonly FastFunc<int, FastFunc<int, int>> IntBinary8;

		internal static readonly FastFunc<int, FastFunc<int, int>> IntBinary9;

		internal static readonly FastFunc<int, int> IntUnary3;

		internal static readonly FastFunc<int, int> IntUnary4;

		internal static readonly FastFunc<int, long> IntToLong;

		internal static readonly FastFunc<long, int> LongToInt;

		internal static readonly FastFunc<long, FastFunc<long, long>> LongBinary1;

		internal static readonly FastFunc<long, FastFunc<long, long>> LongBinary2;

		internal static readonly FastFunc<long, FastFunc<long, long>> LongBinary3;

		internal static readonly FastFunc<long, FastFunc<long, long>> LongBinary4;

		internal static readonly FastFunc<long, FastFunc<int, long>> LongIntToLong1;

		internal static readonly FastFunc<long, FastFunc<int, long>> LongIntToLong2;

		internal static readonly FastFunc<long, FastFunc<long, long>> LongBinary5;

		internal static readonly FastFunc<long, long> LongUnary1;

		internal static readonly FastFunc<long, long> LongUnary2;

		internal static readonly FastFunc<int, byte[]> IntToBytes;

		internal static readonly FastFunc<int, bool> IntPredicate;

		internal static readonly double Pi;

		internal static readonly double SqrtTwo;

		internal static readonly string Backslash;

		/// <summary>
		/// No assignment here depends on another, so their order does not matter. Each closure is
		/// built with a parameterless constructor.
		/// </summary>
		static CachedFunctions()
		{
			EnabledFlag = new Ref<bool>(false);
			IntUnary1 = new Utility.IntIncrement();
			IntUnary2 = new Utility.IntDecrement();
			IntToDouble = new Utility.IntToFloat();
			IntBinary1 = new Utility.IntAdd();
			IntBinary2 = new Utility.IntSubtract();
			IntBinary3 = new Utility.IntMultiply();
			IntBinary4 = new Utility.IntDivide();
			IntBinary5 = new Utility.IntModulo();
			IntBinary6 = new Utility.IntAnd();
			IntBinary7 = new Utility.IntOr();
			IntBinary8 = new Utility.IntXor();
			IntBinary9 = new Utility.IntShiftLeft();
			IntUnary3 = new Utility.IntNegate();
			IntUnary4 = new Utility.IntNot();
			IntToLong = new Utility.IntToLong();
			LongToInt = new Utility.LongToInt();
			LongBinary1 = new Utility.LongAdd();
			LongBinary2 = new Utility.LongSubtract();
			LongBinary3 = new Utility.LongMultiply();
			LongBinary4 = new Utility.LongDivide();
			LongIntToLong1 = new Utility.LongShiftLeft();
			LongIntToLong2 = new Utility.LongShiftRight();
			LongBinary5 = new Utility.LongRemainder();
			LongUnary1 = new Utility.LongNegate();
			LongUnary2 = new Utility.LongNot();
			IntToBytes = new Utility.ByteArrayOfLength();
			// A NotPredicate<int> wrapping an EvenPredicate instance, so its answer is whatever
			// NotPredicate makes of EvenPredicate's result for the same int.
			IntPredicate = new Utility.NotPredicate<int>(new Utility.EvenPredicate());
			Pi = Math.PI;
			// Computed once at type initialization, about 1.4142135623730951, so callers read a
			// stored double rather than calling Math.Sqrt each time.
			SqrtTwo = Math.Sqrt(2.0);
			// The C# escape "\\" yields a one-character string holding a single backslash.
			Backslash = "\\";
		}
	}
}
