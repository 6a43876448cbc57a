/*
 * Defines small sealed integer function objects on the FSharp closure base classes: identity,
 * negation, addition, subtraction, multiplication, doubling, low-byte masking and conversions
 * between int and long.
 */
using Microsoft.FSharp.Core;
using static Microsoft.FSharp.Core.OptimizedClosures;

public static class Pdfio
{
    internal sealed class IntMapper : FastFunc<int, int> { public override int Invoke(int a) => a; }
    internal sealed class IntTransform : FastFunc<int, int> { public override int Invoke(int a) => -a; }
    internal sealed class CurriedIntCombiner : FastFunc2<int, int, int> { public override int Invoke(int a, int b) => a + b; }
    internal sealed class CurriedIntOperation : FastFunc2<int, int, int> { public override int Invoke(int a, int b) => a - b; }
    internal sealed class CurriedIntBinder : FastFunc2<int, int, int> { public override int Invoke(int a, int b) => a * b; }
    internal sealed class IntScaler : FastFunc<int, int> { public override int Invoke(int a) => a * 2; }
    /// <summary>
    /// Keeps the low eight bits, e.g. 300 gives 44.
    /// </summary>
    internal sealed class IntSelector : FastFunc<int, int> { public override int Invoke(int a) => a & 0xff; }
    internal sealed class IntToLongConverter : FastFunc<int, long> { public override long Invoke(int a) => a; }
    /// <summary>
    /// The narrowing cast keeps the low 32 bits unless run in a checked context.
    /// </summary>
    internal sealed class LongToIntConverter : FastFunc<long, int> { public override int Invoke(long a) => (int)a; }
}
