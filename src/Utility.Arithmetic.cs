/*
 * Wraps single int, long and byte-array operations as stateless FastFunc or FastFunc2 closure
 * objects, so they can be passed wherever F#-style first-class functions are expected. Each Invoke
 * applies one C# operator or conversion, so the usual C# rules for overflow, division and shift
 * counts apply unchanged.
 */
using Microsoft.FSharp.Core;
using static Microsoft.FSharp.Core.OptimizedClosures;

public static partial class Utility
{
    internal sealed class IntIncrement : FastFunc<int, int> { public override int Invoke(int a) => a + 1; }
    internal sealed class IntDecrement : FastFunc<int, int> { public override int Invoke(int a) => a - 1; }
    /// <summary>
    /// The conversion from int to double is exact for every int, because a double holds a 53-bit
    /// mantissa.
    /// </summary>
    internal sealed class IntToFloat : FastFunc<int, double> { public override double Invoke(int a) => a; }
    internal sealed class IntAdd : FastFunc2<int, int, int> { public override int Invoke(int a, int b) => a + b; }
    internal sealed class IntSubtract : FastFunc2<int, int, int> { public override int Invoke(int a, int b) => a - b; }
    internal sealed class IntMultiply : FastFunc2<int, int, int> { public override int Invoke(int a, int b) => a * b; }
    /// <summary>
    /// Division truncates toward zero, so -7 / 2 gives -3. A zero divisor throws
    /// DivideByZeroException.
    /// </summary>
    internal sealed class IntDivide : FastFunc2<int, int, int> { public override int Invoke(int a, int b) => a / b; }
    /// <summary>
    /// The remainder takes the sign of the dividend, so -7 % 2 gives -1 rather than 1.
    /// </summary>
    internal sealed class IntModulo : FastFunc2<int, int, int> { public override int Invoke(int a, int b) => a % b; }
    internal sealed class IntAnd : FastFunc2<int, int, int> { public override int Invoke(int a, int b) => a & b; }
    internal sealed class IntOr : FastFunc2<int, int, int> { public override int Invoke(int a, int b) => a | b; }
    internal sealed class IntXor : FastFunc2<int, int, int> { public override int Invoke(int a, int b) => a ^ b; }
    /// <summary>
    /// C# uses only the low five bits of an int shift count, so a shift by 33 acts as a shift by 1:
    /// 1 &lt;&lt; 33 gives 2.
    /// </summary>
    internal sealed class IntShiftLeft : FastFunc2<int, int, int> { public override int Invoke(int a, int b) => a << b; }
    internal sealed class IntNegate : FastFunc<int, int> { public override int Invoke(int a) => -a; }
    internal sealed class IntNot : FastFunc<int, int> { public override int Invoke(int a) => ~a; }
    internal sealed class IntToLong : FastFunc<int, long> { public override long Invoke(int a) => a; }
    /// <summary>
    /// In an unchecked context the cast drops the upper 32 bits, so 4294967297L becomes 1.
    /// </summary>
    internal sealed class LongToInt : FastFunc<long, int> { public override int Invoke(long a) => (int)a; }
    internal sealed class LongAdd : FastFunc2<long, long, long> { public override long Invoke(long a, long b) => a + b; }
    internal sealed class LongSubtract : FastFunc2<long, long, long> { public override long Invoke(long a, long b) => a - b; }
    internal sealed class LongMultiply : FastFunc2<long, long, long> { public override long Invoke(long a, long b) => a * b; }
    internal sealed class LongDivide : FastFunc2<long, long, long> { public override long Invoke(long a, long b) => a / b; }
    /// <summary>
    /// For long, the shift count is masked to six bits, so a shift by 64 leaves the value
    /// unchanged.
    /// </summary>
    internal sealed class LongShiftLeft : FastFunc2<long, int, long> { public override long Invoke(long a, int b) => a << b; }
    /// <summary>
    /// The shift is arithmetic on a signed long, so the sign bit is copied in: -8 &gt;&gt; 1 gives
    /// -4.
    /// </summary>
    internal sealed class LongShiftRight : FastFunc2<long, int, long> { public override long Invoke(long a, int b) => a >> b; }
    internal sealed class LongRemainder : FastFunc2<long, long, long> { public override long Invoke(long a, long b) => a % b; }
    internal sealed class LongNegate : FastFunc<long, long> { public override long Invoke(long a) => -a; }
    internal sealed class LongNot : FastFunc<long, long> { public override long Invoke(long a) => ~a; }
    /// <summary>
    /// A negative length makes the array allocation throw OverflowException.
    /// </summary>
    internal sealed class ByteArrayOfLength : FastFunc<int, byte[]> { public override byte[] Invoke(int n) => new byte[n]; }
    /// <summary>
    /// Delegates to Utility.even, which also handles negative input: -4 gives true and -3 gives
    /// false.
    /// </summary>
    internal sealed class EvenPredicate : FastFunc<int, bool> { public override bool Invoke(int n) => even(n); }
}
