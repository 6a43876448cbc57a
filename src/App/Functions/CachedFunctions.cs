using System;
using Microsoft.FSharp.Core;

namespace App.Functions
{
	internal static class CachedFunctions
	{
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

		static CachedFunctions()
		{
			EnabledFlag = new Ref<bool>(false);
			IntUnary1 = new Utility.anf();
			IntUnary2 = new Utility.ane();
			IntToDouble = new Utility.anc();
			IntBinary1 = new Utility.anb();
			IntBinary2 = new Utility.ana();
			IntBinary3 = new Utility.amz();
			IntBinary4 = new Utility.amy();
			IntBinary5 = new Utility.amx();
			IntBinary6 = new Utility.amw();
			IntBinary7 = new Utility.amv();
			IntBinary8 = new Utility.amu();
			IntBinary9 = new Utility.amt();
			IntUnary3 = new Utility.ams();
			IntUnary4 = new Utility.amr();
			IntToLong = new Utility.amo();
			LongToInt = new Utility.amn();
			LongBinary1 = new Utility.amm();
			LongBinary2 = new Utility.aml();
			LongBinary3 = new Utility.amk();
			LongBinary4 = new Utility.amj();
			LongIntToLong1 = new Utility.ami();
			LongIntToLong2 = new Utility.amh();
			LongBinary5 = new Utility.amg();
			LongUnary1 = new Utility.amf();
			LongUnary2 = new Utility.ame();
			IntToBytes = new Utility.amb();
			FastFunc<int, bool> predicate = new Utility.aiq();
			IntPredicate = new Utility.aip(predicate);
			Pi = 4.0 * Math.Atan(1.0);
			SqrtTwo = Math.Sqrt(2.0);
			Backslash = "\\";
		}
	}
}
