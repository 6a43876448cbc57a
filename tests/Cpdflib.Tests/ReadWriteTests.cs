/*
 * Checks loading and saving: plain, lazily loaded and object-stream files, hand-written
 * incremental updates, load errors, and what writing adds to a file. Files are read and rewritten
 * as Latin-1 so each byte maps to one char. String lengths then equal byte offsets, and the
 * hand-built xref entries and startxref values depend on that.
 */
using System.Linq;
using Xunit;
using static Helpers;

public class ReadWriteTests
{
    [Fact]
    public void LoadPlainLazyAndCompressedFiles()
    {
        Assert.Equal(3, Cpdflib.Pages(Cpdflib.FromFile(Data("three.pdf"))));
        var lazy = Cpdflib.FromFileLazy(Data("three_os.pdf"));
        // A lazy load leaves objects pending, so counting pages has to resolve them on demand.
        Assert.NotEmpty(lazy.objects.pending);
        Assert.Equal(3, Cpdflib.Pages(lazy));
        Assert.Equal(new[] { 1, 2, 3 }, Cpdflib.All(Cpdflib.FromFileDecrypt("", Data("three_os.pdf"))));
    }

    [Fact]
    public void IncrementalUpdateReplacesObject()
    {
        var old = System.IO.File.ReadAllText(Data("three.pdf"), System.Text.Encoding.Latin1);
        // Skips "startxref" and its newline, 10 chars, and reads the old xref offset so the
        // update's trailer can chain to it with /Prev.
        var prev = old.Substring(old.LastIndexOf("startxref") + 10).Split('\n')[0];
        // A replacement object 4 whose stream "(Updated) Tj" is exactly the 12 bytes that /Length
        // declares.
        var obj = "4 0 obj\n<< /Length 12 >>\nstream\n(Updated) Tj\nendstream\nendobj\n";
        // The new xref section starts right after the appended object.
        var xref = old.Length + obj.Length;
        var f = Tmp(".pdf");
        // A single-entry subsection points object 4 at offset old.Length, zero-padded to the ten
        // digits an xref entry uses.
        System.IO.File.WriteAllText(f, old + obj + $"xref\n4 1\n{old.Length:D10} 00000 n \ntrailer\n<< /Size 9 /Root 1 0 R /Prev {prev} >>\nstartxref\n{xref}\n%%EOF\n", System.Text.Encoding.Latin1);
        var pdf = Cpdflib.FromFile(f);
        // Page 1's content comes from the newer object, so the latest xref section wins over the
        // /Prev one.
        Assert.Equal("(Updated) Tj\n", Content(pdf, 1));
        // Header "2 0 " is 4 chars, which matches /First 4: object 2 starts at offset 0 after the
        // header. It is a page tree with two kids.
        var stm = "2 0 << /Type /Pages /Kids [3 0 R 5 0 R] /Count 2 >>";
        var o9 = $"9 0 obj\n<< /Type /ObjStm /N 1 /First 4 /Length {stm.Length} >>\nstream\n{stm}\nendstream\nendobj\n";
        // /W [1 2 1] makes each entry 4 bytes, and /Index [2 1] says the stream holds only object
        // 2's entry.
        var o10 = "10 0 obj\n<< /Type /XRef /W [1 2 1] /Index [2 1] /Size 11 /Length 4 >>\nstream\n\x02\x00\x09\x00\nendstream\nendobj\n";
        int p10 = old.Length + o9.Length;
        // A hybrid update: the classic table frees object 2 and adds object 9, and /XRefStm points
        // at the stream that places object 2 in the object stream. A page count of 2 shows that
        // the reader followed it.
        System.IO.File.WriteAllText(f, old + o9 + o10 + $"xref\n2 1\n0000000000 65535 f \n9 1\n{old.Length:D10} 00000 n \ntrailer\n<< /Size 11 /Root 1 0 R /Prev {prev} /XRefStm {p10} >>\nstartxref\n{p10 + o10.Length}\n%%EOF\n", System.Text.Encoding.Latin1);
        Assert.Equal(2, Cpdflib.Pages(Cpdflib.FromFile(f)));
    }

    [Fact]
    public void LoadErrors()
    {
        Assert.Throws<Cpdflib.Cpdflib_errorException>(() => Cpdflib.FromFile(Tmp("missing.pdf")));
        var bad = Tmp(".pdf");
        // There is no xref table, and offset 9 lands on the "1 0 obj" header rather than on an
        // xref.
        System.IO.File.WriteAllText(bad, "%PDF-1.4\n1 0 obj << /Type /Catalog >> endobj\nstartxref\n9\n%%EOF");
        Assert.Throws<Cpdflib.Cpdflib_errorException>(() => Cpdflib.FromFile(bad));
    }

    [Fact]
    public void SaveStampsDemoAndWritesId()
    {
        // The re-read copy must keep three pages, gain a trailer /ID and carry a DEMO text next to
        // the page's own text.
        var f = Written(Cpdflib.FromFile(Data("three_os.pdf")), false, true);
        var back = Cpdflib.FromFile(f);
        Assert.Equal(3, Cpdflib.Pages(back));
        Assert.NotNull(Pdf.trailer_find(back, "/ID"));
        var content = Content(back, 1);
        Assert.Contains("(DEMO) Tj", content);
        Assert.Contains("(Page 1) Tj", content);
        // The replace makes both of qpdf's phrasings read as "Linearized", so either one passes.
        Assert.Contains("Linearized", Run("qpdf", "--check", Written(back, true)).output.Replace("File is linearized", "Linearized"));
    }

    [Fact]
    public void PageInfoInheritsMediaBoxAndReadsCropBox()
    {
        var pdf = Cpdflib.FromFile(Data("three.pdf"));
        var info = Cpdflib.GetPageInfo(pdf);
        // Page 1's media box is expected to be 200 wide, and the crop box is expected to equal it.
        Assert.Equal(200.0, info[0].mediabox.maxx);
        Assert.Equal(info[0].mediabox, info[0].cropbox);
    }

    [Fact]
    public void SelectPagesInOrder()
    {
        var pdf = Cpdflib.FromFile(Data("three.pdf"));
        // Pages come out in the requested order, so page 3 becomes page 1. The source still has
        // three pages, and page 4, past the end, throws.
        var sel = Cpdflib.FromFile(Written(Cpdflib.SelectPages(pdf, new[] { 3, 1 })));
        Assert.Equal(2, Cpdflib.Pages(sel));
        Assert.Contains("(Page 3)", Content(sel, 1));
        Assert.Equal(3, Cpdflib.Pages(pdf));
        Assert.Throws<Cpdflib.Cpdflib_errorException>(() => Cpdflib.SelectPages(pdf, new[] { 4 }));
    }

    [Fact]
    public void CompressAndDecompress()
    {
        var pdf = Cpdflib.FromFile(Data("three.pdf"));
        Cpdflib.Compress(pdf);
        var streams = pdf.objects.parsed.Values.OfType<Pdf.pdfobject._Stream>().ToArray();
        // After Compress, every stream has a /Filter.
        Assert.All(streams, s => Assert.NotNull(Pdf.find(pdf, "/Filter", s)));
        // Decoding the compressed stream gives the same bytes as decoding a freshly encoded copy
        // of it.
        Assert.Equal(Pdfcodec.decode_data(pdf, streams[0]), Pdfcodec.decode_data(pdf, Pdfcodec.encode_pdfstream(streams[0])));
        Cpdflib.Decompress(pdf);
        // Decompress removes every filter, and the result must still write.
        Assert.All(pdf.objects.parsed.Values.OfType<Pdf.pdfobject._Stream>(), s => Assert.Null(Pdf.find(pdf, "/Filter", s)));
        Written(pdf);
    }
}
