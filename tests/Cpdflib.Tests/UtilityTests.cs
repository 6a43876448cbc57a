/*
 * Calls the F# list helpers in Utility and several Cpdflib helpers from C#. Curried functions
 * appear as FastFunc values and are called through InvokeFast2 or InvokeFast3. Helpers' Fun, Fun2,
 * ListOf and ArrayOf convert between delegates, arrays and F# lists. The tests also check unit
 * conversions, page-range arithmetic, paper sizes and colour constants.
 */
using ArgumentException = System.ArgumentException;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Xunit;
using static Helpers;

public class UtilityTests
{
    [Fact]
    public void ListUtilities()
    {
        // The comparator a - b sorts in ascending order.
        var sorted = FastFunc<FastFunc<int, FastFunc<int, int>>, List<int>>.InvokeFast2(Utility.Sort<int>(), Fun2<int, int, int>((a, b) => a - b), ListOf(3, 1, 2));
        Assert.Equal(new[] { 1, 2, 3 }, ArrayOf(sorted));
        Assert.Equal(3, Utility.Head<int>().Invoke(ListOf(3, 4)));
        Assert.Equal(new[] { 4 }, ArrayOf(Utility.Tail<int>().Invoke(ListOf(3, 4))));
        Assert.Equal(new[] { 4, 3 }, ArrayOf(Utility.Reverse<int>().Invoke(ListOf(3, 4))));
        Assert.Equal(new[] { 1, 2, 3 }, ArrayOf(FastFunc<List<int>, List<int>>.InvokeFast2(Utility.op_Append<int>(), ListOf(1), ListOf(2, 3))));
        Assert.Equal(new[] { 1, 2, 3 }, ArrayOf(Utility.flatten(ListOf(ListOf(1), ListOf<int>(), ListOf(2, 3)))));
        // rev_map doubles [1, 2] to [2, 4] and returns it reversed.
        Assert.Equal(new[] { 4, 2 }, ArrayOf(FastFunc<FastFunc<int, int>, List<int>>.InvokeFast2(Utility.rev_map<int, int>(), new Fun<int, int>(x => 2 * x), ListOf(1, 2))));
        // combine zips two lists into pairs, and split unzips them.
        var s = Utility.split(Utility.combine(ListOf(1, 2), ListOf("a", "b")));
        Assert.Equal(new[] { "a", "b" }, ArrayOf(s.Item2));
        var s3 = Utility.split3(Utility.combine3(ListOf(1, 2), ListOf("a", "b"), ListOf(true, false)));
        Assert.Equal(new[] { 1, 2 }, ArrayOf(s3.Item1));
        Assert.Equal(new[] { true, false }, ArrayOf(s3.Item3));
        // An eight-part tuple nests its last two parts in TupleNested, and split8's result nests
        // the same way, so the strings are reached through Item7.Item1.Item2.
        var t = new Tuple<int, int, int, int, int, int, TupleNested<Tuple<int, string>>>(1, 2, 3, 4, 5, 6, new(new(7, "x")));
        var s8 = Utility.split8(ListOf(t, t));
        Assert.Equal(new[] { 6, 6 }, ArrayOf(s8.Item6));
        Assert.Equal(new[] { "x", "x" }, ArrayOf(s8.Item7.Item1.Item2));
        // fold_right works from the right: a + (b + (c + acc)).
        Assert.Equal("abc", Utility.fold_right(Fun2<string, string, string>((x, acc) => x + acc), ListOf("a", "b", "c"), ""));
        Assert.Equal(2, Utility.length<int>().Invoke(ListOf(5, 6)));
        var seen = new System.Collections.Generic.List<string>();
        // Callbacks return null as F# unit, and seen records the order of the calls.
        FastFunc<FastFunc<int, Unit>, List<int>>.InvokeFast2(Utility.Iterate<int>(), new Fun<int, Unit>(x => { seen.Add("i" + x); return null; }), ListOf(1, 2));
        FastFunc<FastFunc<int, FastFunc<string, Unit>>, List<int>>.InvokeFast3(Utility.iter2<int, string>(), Fun2<int, string, Unit>((x, y) => { seen.Add(y + x); return null; }), ListOf(1), ListOf("p"));
        Utility.iter3(new Fun<int, FastFunc<int, FastFunc<int, Unit>>>(a => Fun2<int, int, Unit>((b, c) => { seen.Add("" + a + b + c); return null; })), ListOf(1), ListOf(2), ListOf(3));
        Assert.Equal(new[] { "i1", "i2", "p1", "123" }, seen);
    }

    [Fact]
    public void UnequalListsRaiseArgumentException()
    {
        Assert.Throws<ArgumentException>(() => Utility.combine(ListOf(1, 2), ListOf(1)));
        Assert.Throws<ArgumentException>(() => Utility.combine3(ListOf(1), ListOf(1), ListOf<int>()));
        // iter3 also throws when any list length differs.
        Assert.Throws<ArgumentException>(() => Utility.iter3(new Fun<int, FastFunc<int, FastFunc<int, Unit>>>(a => Fun2<int, int, Unit>((b, c) => null)), ListOf(1), ListOf(2, 3), ListOf(4)));
    }

    [Fact]
    public void Units()
    {
        // One inch is 2.54 cm, 25.4 mm and 72 points, checked to 9 decimal places.
        Assert.Equal(72.0, Cpdflib.PtOfCm(2.54), 9);
        Assert.Equal(72.0, Cpdflib.PtOfMm(25.4), 9);
        Assert.Equal(144.0, Cpdflib.PtOfIn(2.0), 9);
        Assert.Equal(2.54, Cpdflib.CmOfPt(72.0), 9);
        Assert.Equal(25.4, Cpdflib.MmOfPt(72.0), 9);
        Assert.Equal(0.5, Cpdflib.InOfPt(36.0), 9);
    }

    [Fact]
    public void PageRanges()
    {
        Assert.Equal(new[] { 2, 3, 4 }, Cpdflib.Range(2, 4));
        // Range counts down when start is greater than end.
        Assert.Equal(new[] { 4, 3, 2 }, Cpdflib.Range(4, 2));
        Assert.Equal(new[] { 2, 4 }, Cpdflib.Even(Cpdflib.Range(1, 5)));
        Assert.Equal(new[] { 1, 3, 5 }, Cpdflib.Odd(Cpdflib.Range(1, 5)));
        // Union returns the merged pages in descending order.
        Assert.Equal(new[] { 4, 3, 2, 1 }, Cpdflib.Union(new[] { 1, 2, 3 }, new[] { 3, 4 }));
        // Difference keeps the first list's order.
        Assert.Equal(new[] { 1, 3 }, Cpdflib.Difference(new[] { 1, 2, 3, 4 }, new[] { 4, 2 }));
        // The first occurrence of each page stays, in its original order.
        Assert.Equal(new[] { 1, 2, 3 }, Cpdflib.RemoveDuplicates(new[] { 1, 2, 2, 3, 1 }));
    }

    [Fact]
    public void PaperSizesAndColours()
    {
        // A4 is 595.28 by 841.89 points to two decimals. Landscape swaps width and height, and US
        // legal landscape is 14 × 72 = 1008 wide.
        Assert.Equal(595.28, Paper.width(Cpdflib.a4portrait), 2);
        Assert.Equal(841.89, Paper.height(Cpdflib.a4portrait), 2);
        Assert.Equal(841.89, Paper.width(Cpdflib.a4landscape), 2);
        Assert.Equal(612.0, Paper.width(Cpdflib.usletterportrait), 9);
        Assert.Equal(1008.0, Paper.width(Cpdflib.uslegallandscape), 9);
        // Colour components range from 0 to 1.
        Assert.Equal(new[] { 1.0, 0.0, 0.0 }, new[] { Cpdflib.Red.r, Cpdflib.Red.g, Cpdflib.Red.b });
        Assert.Equal(1.0, Cpdflib.Blue.b);
    }
}
