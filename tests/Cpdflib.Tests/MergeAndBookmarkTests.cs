/*
 * Round-trips merged, bookmarked and split documents through Cpdflib and checks them after writing
 * and re-reading. Labelled builds a three-page input with a lowercase-roman page-label range and
 * its font moved into a separate object, so that merging several copies can show font sharing and
 * label ranges. Marks flattens bookmarks into tuples of level, text, target page and open flag.
 * Tests change documents in place with AddBookmarks before merging or splitting them, so the order
 * of calls in each test matters.
 */
using System.Linq;
using Xunit;
using static Helpers;
using B = Pdfmarks.bookmark;

public class MergeAndBookmarkTests
{
    /// <summary>
    /// Tuple equality lets a whole bookmark list be checked with one Assert.Equal, in the order
    /// GetBookmarks returns.
    /// </summary>
    static (int, string, int, bool)[] Marks(Pdf.pdfdoc pdf) => Cpdflib.GetBookmarks(pdf).Select(b => (b.level, b.text, b.target, b.isopen)).ToArray();

    static Pdf.pdfdoc Labelled()
    {
        // The edits move the inline Helvetica dictionary into a new object 9 and add a roman
        // /PageLabels range from page index 0. The object is inserted before the xref, which
        // leaves the old offsets stale, so the file goes through qpdf before it is loaded.
        var text = System.IO.File.ReadAllText(Data("three.pdf")).Replace("/F1 << /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>", "/F1 9 0 R")
            .Replace("/Type /Catalog", "/Type /Catalog /PageLabels << /Nums [0 << /S /r >>] >>").Replace("xref", "9 0 obj << /Type /Font /Subtype /Type1 /BaseFont /Helvetica >> endobj\nxref");
        string src = Tmp(".pdf"), dst = Tmp(".pdf");
        System.IO.File.WriteAllText(src, text);
        Run("qpdf", src, dst);
        return Cpdflib.FromFile(dst);
    }

    [Fact]
    public void MergeKeepsBookmarksLabelsAndSharesFonts()
    {
        var a = Labelled();
        Cpdflib.AddBookmarks(a, new[] { new B(0, "A", 2, false) });
        var b = Cpdflib.FromFile(Data("three_os.pdf"));
        Cpdflib.AddBookmarks(b, new[] { new B(0, "B", 1, true), new B(1, "C", 3, false) });
        // The same document a is passed twice, so the output has 3 + 3 + 3 pages.
        var m = Cpdflib.Merge(new[] { a, b, a }, true, true);
        // Only one /Font object remains even though a is merged twice.
        Assert.Single(m.objects.parsed.Values, o => Pdf.find(m, "/Type", o) is Pdf.pdfobject._Name { _Name1: "/Font" });
        var f = Written(m);
        var back = Cpdflib.FromFile(f);
        Assert.Equal(9, Cpdflib.Pages(back));
        // Targets shift by the pages merged before each input: b's 1 and 3 become 4 and 6, and the
        // second copy of a's 2 becomes 8.
        Assert.Equal(new[] { (0, "A", 2, false), (0, "B", 4, true), (1, "C", 6, false), (0, "A", 8, false) }, Marks(back));
        var labels = System.Text.Json.JsonDocument.Parse(Run("qpdf", "--json", "--json-key=pagelabels", f).output).RootElement.GetProperty("pagelabels");
        // Each label range prints as its start index followed by its style: roman for a at 0,
        // decimal for b at 3, and roman again for the second a at 6.
        Assert.Equal("0/r 3/D 6/r", string.Join(" ", labels.EnumerateArray().Select(e => e.GetProperty("index").GetInt32() + e.GetProperty("label").GetProperty("/S").GetString())));
        // Merging must not change the input a itself.
        Assert.Equal(3, Cpdflib.Pages(a));
        // With both flags false, a's labels do not reach the merged catalog.
        var plain = Cpdflib.Merge(new[] { a }, false, false);
        Assert.Null(Pdf.find(plain, "/PageLabels", Pdf.catalog(plain)));
    }

    [Fact]
    public void MergeSameTakesObjectsOnce()
    {
        var p = Cpdflib.FromFile(Data("three.pdf"));
        // The last argument gives one name per input, so its length must equal the number of
        // documents.
        var m = Cpdflib.MergeSame(new[] { p, p }, false, false, new[] { "x", "x" });
        var pages = Pdfdoc.pages_of_pagetree(m).ToArray();
        Assert.Equal(6, pages.Length);
        // Page 4 is the first page of the second copy and has the same content as page 1.
        Assert.Equal(Pdfwrite.string_of_pdf(Pdf.mkarray(pages[0]._content)), Pdfwrite.string_of_pdf(Pdf.mkarray(pages[3]._content)));
        // Each of the six pages is still a separate page object.
        Assert.Equal(6, Pdfdoc.page_object_numbers(m).Distinct().Count());
        Assert.Equal(6, Cpdflib.Pages(Cpdflib.FromFile(Written(m))));
    }

    [Fact]
    public void MergeErrors()
    {
        var p = Cpdflib.FromFile(Data("three.pdf"));
        // An empty input list is rejected.
        Assert.Throws<Cpdflib.Cpdflib_errorException>(() => Cpdflib.Merge(new Pdf.pdfdoc[0], true, false));
        // One name for two inputs is rejected.
        Assert.Throws<Cpdflib.Cpdflib_errorException>(() => Cpdflib.MergeSame(new[] { p, p }, true, false, new[] { "x" }));
    }

    [Fact]
    public void AddGetAndRemoveBookmarks()
    {
        var p = Cpdflib.FromFile(Data("three.pdf"));
        // Levels rise by at most one from entry to entry, and some texts are non-ASCII, so the
        // round trip tests both nesting and text encoding.
        var marks = new[] { (0, "One", 1, true), (1, "Two", 2, false), (2, "Snow \u2603", 3, false), (1, "Caf\u00e9", 3, true), (2, "x", 2, false), (0, "Three", 3, false) };
        Cpdflib.AddBookmarks(p, marks.Select(m => new B(m.Item1, m.Item2, m.Item3, m.Item4)).ToArray());
        var back = Cpdflib.FromFile(Written(p));
        Assert.Equal(marks, Marks(back));
        // RemoveBookmarks changes the re-read document in place.
        Cpdflib.RemoveBookmarks(back);
        Assert.Empty(Marks(back));
    }

    [Fact]
    public void SplitOnBookmarksOfALevel()
    {
        var p = Cpdflib.FromFile(Data("three_os.pdf"));
        // a (page 2) and c (page 3) are at level 0, and b (page 3) is at level 1.
        Cpdflib.AddBookmarks(p, new[] { new B(0, "a", 2, true), new B(1, "b", 3, false), new B(0, "c", 3, false) });
        var parts = Cpdflib.SplitOnBookmarks(p, 0);
        // Cuts fall before pages 2 and 3, giving the parts [1], [2] and [3].
        Assert.Equal(new[] { 1, 1, 1 }, parts.Select(Cpdflib.Pages));
        // The last part keeps the marks on its page, renumbered: b drops from level 1 to 0, and
        // both now point at page 1.
        Assert.Equal(new[] { (0, "b", 1, false), (0, "c", 1, false) }, Marks(Cpdflib.FromFile(Written(parts[2]))));
        // Only b is at level 1, so the only cut is before page 3, giving parts of 2 and 1 pages.
        Assert.Equal(new[] { 2, 1 }, Cpdflib.SplitOnBookmarks(p, 1).Select(Cpdflib.Pages));
    }
}
