/*
 * Exercises content-stream rewriting: stamping over and under, combining pages, adding text, draft
 * mode, colour and line-width changes, and page transitions. Drawn builds the shared fixture: page
 * 1 of three.pdf becomes one stream that mixes fills, strokes, text, an image XObject, an inline
 * image and line widths under a scaling matrix, so each operation has something to rewrite. Ops
 * parses and re-serialises a page's content with newlines turned into spaces, so expected text is
 * one line. Several tests apply operations in sequence to one document, and later assertions see
 * the combined result.
 */
using System.Linq;
using Xunit;
using static Helpers;
using O = Pdf.pdfobject;

public class StampAndDrawTests
{
    static readonly int[] all = { 1, 2, 3 };

    static Pdf.pdfdoc Drawn()
    {
        var pdf = Cpdflib.FromFile(Data("three.pdf"));
        // A 1x1, 8-bit grey image with one sample, added as its own object so the page can name it
        // /Im1.
        var img = Pdf.addobj(pdf, new O._Stream(Pdf.mkdict(("/Subtype", new O._Name("/Image")), ("/Width", new O._Integer(1)), ("/Height", new O._Integer(1)),
            ("/ColorSpace", new O._Name("/DeviceGray")), ("/BitsPerComponent", new O._Integer(8))), new byte[] { 99 }));
        var pages = Pdfdoc.pages_of_pagetree(pdf).ToArray();
        // The last group scales by 0.1, so its widths of 40 and 5 are 4 and 0.5 in page units,
        // which ThinLines has to take into account.
        var c = "1 0 0 rg 0 0 40 30 re f 0 0 1 RG 0.2 w 0 0 m 200 100 l S BT /F1 24 Tf 0 1 0 rg 10 40 Td (Page 1) Tj ET q 40 0 0 20 150 70 cm /Im1 Do Q BI /W 1 /H 1 /CS /G /BPC 8 ID x EI q 0.1 0 0 0.1 0 0 cm 40 w 5 w Q";
        // The page keeps its media box and other entries, and /Im1 is added to its resources.
        pages[0] = new Pdfdoc.page(ListOf<O>(new O._Stream(Pdf.mkdict(), System.Text.Encoding.Latin1.GetBytes(c))), pages[0]._mediabox,
            Pdf.add_dict_entry(pages[0]._resources, "/XObject", Pdf.mkdict(("/Im1", new O._Indirect(img)))), 0, pages[0]._rest);
        return Pdfdoc.change_pages(pdf, ListOf(pages));
    }

    static string Ops(Pdf.pdfdoc pdf, int n) =>
        System.Text.Encoding.Latin1.GetString(Pdfops.write(Pdfops.parse(Pdfops.content(pdf, Page(pdf, n)._content)))).Replace('\n', ' ');

    [Fact]
    public void StampOnUnderAndCombine()
    {
        var pdf = Cpdflib.FromFile(Data("three_os.pdf"));
        // StampOn draws the fixture's page over page 2, and StampUnder draws it under page 3. Each
        // stamp becomes form /Stamp1.
        Cpdflib.StampOn(Drawn(), pdf, new[] { 2 });
        Cpdflib.StampUnder(Drawn(), pdf, new[] { 3 });
        pdf = Back(pdf);
        // Over: the original content is wrapped in q...Q and the form is drawn after it. Under:
        // the form is drawn first.
        Assert.Contains("(Page 2) Tj ET Q q /Stamp1 Do Q", Ops(pdf, 2));
        Assert.StartsWith("q q /Stamp1 Do Q BT", Ops(pdf, 3));
        var form = Pdf.find(pdf, "/Stamp1", Pdf.find(pdf, "/XObject", Page(pdf, 2)._resources));
        Assert.Contains("(Page 1) Tj", System.Text.Encoding.Latin1.GetString(Pdfcodec.decode_data(pdf, form)));
        // The form holds the fixture's page 1 content, its /BBox is the 200 by 100 media box, and
        // its own resources carry /Im1.
        Assert.Equal(new[] { 0.0, 0, 200, 100 }, Pdf.numbers(pdf, Pdf.find(pdf, "/BBox", form)));
        Assert.NotNull(Pdf.find(pdf, "/Im1", Pdf.find(pdf, "/XObject", Pdf.find(pdf, "/Resources", form))));
        var both = Back(Cpdflib.CombinePages(Cpdflib.FromFile(Data("three.pdf")), Drawn()));
        // The second argument's content comes first, wrapped in q...Q, and the first argument's
        // page is drawn on top as /Stamp1.
        Assert.Contains("/Im1 Do Q BI /W 1 /H 1 /CS /G /BPC 8 ID x EI q 0.1 0 0 0.1 0 0 cm 40 w 5 w Q Q q /Stamp1 Do Q", Ops(both, 1));
    }

    [Fact]
    public void CombinePagesNeedsEqualPageCounts() =>
        Assert.Throws<Cpdflib.Cpdflib_errorException>(() => Cpdflib.CombinePages(Cpdflib.SelectPages(Drawn(), new[] { 1 }), Drawn()));

    [Fact]
    public void AddTextReplacesPageAndBates()
    {
        var pdf = Cpdflib.FromFile(Data("three.pdf"));
        // Bates numbers start at 41, so page 2 gets 41 and page 3 gets 42.
        Cpdflib.AddText(pdf, new[] { 2, 3 }, "p%Page/%EndPage\nb%Bates", Cpdf.position.BottomLeft(10), 1.5, 41, Pdftext.standard_font.TimesBold, 10, Cpdflib.Red, false, true, false);
        pdf = Back(pdf);
        // Lines are 1.5 × 10 = 15 apart: the bottom line sits at y 10 and the one above at 25. The
        // new font is /F2 because /F1 is already used.
        Assert.Contains("q BT /F2 10 Tf 1 0 0 rg 1 0 0 1 10 25 Tm (p3/3) Tj 1 0 0 1 10 10 Tm (b42) Tj ET Q BT /F1 24 Tf", Ops(pdf, 3));
        var font = Pdf.find(pdf, "/F2", Pdf.find(pdf, "/Font", Page(pdf, 3)._resources));
        Assert.Equal("/Times-Bold", ((O._Name)Pdf.find(pdf, "/BaseFont", font))._Name1);
        Assert.Equal("/WinAnsiEncoding", ((O._Name)Pdf.find(pdf, "/Encoding", font))._Name1);
        // Page 1 was not selected and stays untouched.
        Assert.DoesNotContain("Tm", Ops(pdf, 1));
        Cpdflib.AddText(pdf, new[] { 1 }, "ab", Cpdf.position.Top(10), 1, 0, Pdftext.standard_font.Courier, 10, Cpdflib.Black, true, false, false);
        // The cm rotates the drawing. "ab" in 10-point Courier is 12 wide, centred on 50 at x 44,
        // and 200 less the 10 margin and the 10-point size gives y 180.
        Assert.EndsWith("Q q 0 1 -1 0 200 0 cm BT /F2 10 Tf 0 0 0 rg 1 0 0 1 44 180 Tm (ab) Tj ET Q", Ops(pdf, 1));
    }

    [Fact]
    public void DraftBoxesImages()
    {
        var pdf = Drawn();
        Cpdflib.Draft(pdf, all, true);
        var ops = Ops(Back(pdf), 1);
        // Only a Do of /FDemo may remain.
        Assert.DoesNotContain("Do", ops.Replace("/FDemo", ""));
        Assert.DoesNotContain("BI", ops);
        // Each image becomes a boxed cross in the unit square inside that image's cm, and /Im1
        // drops out of the resources.
        Assert.Contains("cm q 0 G 0 w 0 0 1 1 re 0 0 m 1 1 l 0 1 m 1 0 l S Q Q q 0 G", ops);
        Assert.Null(Pdf.find(pdf, "/Im1", Pdf.find(pdf, "/XObject", Page(pdf, 1)._resources)));
    }

    [Fact]
    public void BlackTextLinesFillsThinLines()
    {
        var pdf = Drawn();
        Cpdflib.BlackText(pdf, all);
        Assert.StartsWith("1 0 0 rg 0 0 40 30 re f", Ops(pdf, 1));
        // BlackText sets 0 g at BT and after each text colour change, and leaves non-text fills
        // red.
        Assert.Contains("BT 0 g /F1 24 Tf 0 g 10 40 Td (Page 1) Tj ET 1 0 0 rg", Ops(pdf, 1));
        Cpdflib.BlackFills(pdf, all);
        Cpdflib.BlackLines(pdf, all);
        Assert.DoesNotContain(" rg", Ops(pdf, 1));
        // Fills become 0 g and strokes 0 G.
        Assert.StartsWith("0 g 0 0 40 30 re f 0 G 0.2 w", Ops(pdf, 1));
        Cpdflib.ThinLines(pdf, all, 2);
        // Width 2 is set at the start, and 0.2 is raised to 2.
        Assert.StartsWith("2 w 0 g 0 0 40 30 re f 0 G 2 w", Ops(pdf, 1));
        // Under the 0.1 scale, 40 is 4 and stays, while 5 is 0.5 and becomes 20, which is 2 in
        // page units.
        Assert.EndsWith("q 0.1 0 0 0.1 0 0 cm 40 w 20 w Q", Ops(pdf, 1));
        Cpdflib.ThinLines(pdf, all, 20);
        // At minimum 20, both 4 and 0.5 are too thin, so both become 200.
        Assert.EndsWith("q 0.1 0 0 0.1 0 0 cm 200 w 200 w Q", Ops(pdf, 1));
    }

    [Fact]
    public void AddPresentationSetsAndRemovesTrans()
    {
        var pdf = Cpdflib.FromFile(Data("three.pdf"));
        Cpdflib.AddPresentation(pdf, new[] { 1, 2 }, Cpdflib.transition.Split, 5, true, true, 0, 1.5);
        Cpdflib.AddPresentation(pdf, new[] { 2 }, Cpdflib.transition.Wipe, -1, false, false, 90, 2);
        var p1 = Back(pdf);
        // The two true flags give /Dm /V and /M /O, and the last argument becomes /D.
        Assert.Equal("<</S /Split\n/D 1.5\n/Dm /V\n/M /O\n>>", Pdfwrite.string_of_pdf(Pdf.find(p1, "/Trans", Page(p1, 1)._rest)));
        Assert.Equal(5, Pdf.getnum(Pdf.find(p1, "/Dur", Page(p1, 1)._rest)));
        // The second call replaces page 2's entry, and the angle 90 becomes /Di.
        Assert.Equal("<</S /Wipe\n/D 2\n/Di 90\n>>", Pdfwrite.string_of_pdf(Pdf.find(p1, "/Trans", Page(p1, 2)._rest)));
        // A duration of -1 leaves no /Dur.
        Assert.Null(Pdf.find(p1, "/Dur", Page(p1, 2)._rest));
        Cpdflib.AddPresentation(pdf, new[] { 1 }, Cpdflib.transition.NoTransition, 1, false, false, 0, 1);
        // NoTransition removes /Trans.
        Assert.Null(Pdf.find(pdf, "/Trans", Page(pdf, 1)._rest));
    }
}
