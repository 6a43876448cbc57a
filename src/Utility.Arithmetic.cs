using Microsoft.FSharp.Core;
using static Microsoft.FSharp.Core.OptimizedClosures;

public static partial class Utility
{
    internal sealed class anf : FastFunc<int, int> { public override int Invoke(int a) => a + 1; }
    internal sealed class ane : FastFunc<int, int> { public override int Invoke(int a) => a - 1; }
    internal sealed class anc : FastFunc<int, double> { public override double Invoke(int a) => a; }
    internal sealed class anb : FastFunc2<int, int, int> { public override int Invoke(int a, int b) => a + b; }
    internal sealed class ana : FastFunc2<int, int, int> { public override int Invoke(int a, int b) => a - b; }
    internal sealed class amz : FastFunc2<int, int, int> { public override int Invoke(int a, int b) => a * b; }
    internal sealed class amy : FastFunc2<int, int, int> { public override int Invoke(int a, int b) => a / b; }
    internal sealed class amx : FastFunc2<int, int, int> { public override int Invoke(int a, int b) => a % b; }
    internal sealed class amw : FastFunc2<int, int, int> { public override int Invoke(int a, int b) => a & b; }
    internal sealed class amv : FastFunc2<int, int, int> { public override int Invoke(int a, int b) => a | b; }
    internal sealed class amu : FastFunc2<int, int, int> { public override int Invoke(int a, int b) => a ^ b; }
    internal sealed class amt : FastFunc2<int, int, int> { public override int Invoke(int a, int b) => a << b; }
    internal sealed class ams : FastFunc<int, int> { public override int Invoke(int a) => -a; }
    internal sealed class amr : FastFunc<int, int> { public override int Invoke(int a) => ~a; }
    internal sealed class amo : FastFunc<int, long> { public override long Invoke(int a) => a; }
    internal sealed class amn : FastFunc<long, int> { public override int Invoke(long a) => (int)a; }
    internal sealed class amm : FastFunc2<long, long, long> { public override long Invoke(long a, long b) => a + b; }
    internal sealed class aml : FastFunc2<long, long, long> { public override long Invoke(long a, long b) => a - b; }
    internal sealed class amk : FastFunc2<long, long, long> { public override long Invoke(long a, long b) => a * b; }
    internal sealed class amj : FastFunc2<long, long, long> { public override long Invoke(long a, long b) => a / b; }
    internal sealed class ami : FastFunc2<long, int, long> { public override long Invoke(long a, int b) => a << b; }
    internal sealed class amh : FastFunc2<long, int, long> { public override long Invoke(long a, int b) => a >> b; }
    internal sealed class amg : FastFunc2<long, long, long> { public override long Invoke(long a, long b) => a % b; }
    internal sealed class amf : FastFunc<long, long> { public override long Invoke(long a) => -a; }
    internal sealed class ame : FastFunc<long, long> { public override long Invoke(long a) => ~a; }
    internal sealed class amb : FastFunc<int, byte[]> { public override byte[] Invoke(int n) => new byte[n]; }
    internal sealed class aiq : FastFunc<int, bool> { public override bool Invoke(int n) => even(n); }
    internal sealed class aip : FastFunc<int, bool>
    {
        public FastFunc<int, bool> Predicate;
        public aip(FastFunc<int, bool> predicate) { Predicate = predicate; }
        public override bool Invoke(int n) => notpred(Predicate, n);
    }
}
