/*
 * Exercises document-level operations end to end: document info and version, viewer preferences,
 * XMP metadata, attachments, annotations, font listing and trailer IDs. Most tests change a copy
 * of three.pdf, write it out through Back (which also checks the file with qpdf), load it again,
 * and inspect the raw objects or the library's getters.
 */
using System.Linq;
using Xunit;
using static Helpers;
using O = Pdf.pdfobject;

public class DocumentTests
{
    /// <summary>
    /// Looks up a key directly in the document catalog and gives the raw PDF object.
    /// </summary>
    static O Cat(Pdf.pdfdoc pdf, string key) => Pdf.find(pdf, key, Pdf.catalog(pdf));

    [Fact]
    public void InfoRoundTrips()
    {
        var pdf = Three();
        Cpdflib.SetTitle(pdf, "My (title)");
        // "now" is not stored as given. It is replaced by a current timestamp, which the pattern
        // below checks.
        Cpdflib.SetCreationDate(pdf, "now");
        Cpdflib.SetModificationDate(pdf, "D:20200102030405Z");
        Cpdflib.MarkTrapped(pdf);
        var back = Back(pdf);
        Assert.Equal("My (title)", Cpdflib.GetTitle(back));
        Assert.Matches(@"^D:\d{14}(Z|[+-]\d\d'\d\d')$", Cpdflib.GetCreationDate(back));
        Assert.Equal("D:20200102030405Z", Cpdflib.GetModificationDate(back));
        // /Trapped is read back through the info reader as the text "True".
        Assert.Equal("True", Cpdf.get_info(true, back).Invoke("/Trapped"));
        // An author that was never set reads back as an empty string, not as an error.
        Assert.Equal("", Cpdflib.GetAuthor(back));
        // Setting these info entries has raised the file to PDF 1.4.
        Assert.Equal(4, back.minor);
    }

    [Fact]
    public void SettingInfoRaisesVersion()
    {
        var pdf = Three();
        // The version starts at 1.0 so that each increase can be seen.
        pdf.minor = 0;
        Cpdflib.SetTitle(pdf, "T");
        Assert.Equal(1, pdf.minor);
        Cpdflib.MarkUntrapped(pdf);
        Assert.Equal(3, pdf.minor);
        Cpdflib.SetAuthor(pdf, "A");
        // Setting the author afterwards keeps 1.3, so the version is only ever raised, never
        // lowered.
        Assert.Equal((1, 3), (pdf.major, pdf.minor));
    }

    [Fact]
    public void ViewerSettings()
    {
        var pdf = Three();
        Cpdflib.SetPageLayout(pdf, Cpdflib.layout.TwoColumnLeft);
        Cpdflib.SetPageMode(pdf, Cpdflib.pagemode.UseOutlines);
        Cpdflib.HideToolbar(pdf, true);
        var back = Back(pdf);
        Assert.Equal("/TwoColumnLeft", ((O._Name)Cat(back, "/PageLayout"))._Name1);
        Assert.Equal("/UseOutlines", ((O._Name)Cat(back, "/PageMode"))._Name1);
        Assert.True(((O._Boolean)Pdf.find(back, "/HideToolbar", Cat(back, "/ViewerPreferences")))._Boolean1);
    }

    [Fact]
    public void Metadata()
    {
        var pdf = Cpdflib.FromFile(Data("three_os.pdf"));
        // three_os.pdf has no metadata stream, so the getter gives an empty byte array.
        Assert.Empty(Cpdflib.GetMetadata(pdf));
        var xml = Tmp(".xml");
        System.IO.File.WriteAllText(xml, "<x:xmpmeta xmlns:x='adobe:ns:meta/'/>");
        Cpdflib.SetMetadataFromFile(pdf, xml);
        var back = Back(pdf);
        // The metadata bytes must come back exactly, with no re-encoding.
        Assert.Equal(System.IO.File.ReadAllBytes(xml), Cpdflib.GetMetadata(back));
        Cpdflib.RemoveMetadata(back);
        Assert.Empty(Cpdflib.GetMetadata(Back(back)));
    }

    [Fact]
    public void AttachAndRemoveFiles()
    {
        var pdf = Three();
        var file = Tmp("note.txt");
        System.IO.File.WriteAllText(file, "hello");
        Cpdflib.AttachFile(file, pdf);
        var f = Tmp(".pdf");
        Cpdflib.ToFile(pdf, f, false, false);
        // qpdf must see the attachment under the file's base name.
        Assert.Contains(System.IO.Path.GetFileName(file), Run("qpdf", "--list-attachments", f).output);
        var back = Cpdflib.FromFile(f);
        Cpdflib.RemoveAttachedFiles(back);
        Assert.Null(Pdf.find(back, "/EmbeddedFiles", Cat(Back(back), "/Names")));
    }

    [Fact]
    public void Annotations()
    {
        var from = Three();
        Assert.Empty(Cpdflib.ListAnnotations(from));
        // The index is 0-based, so this is the object number of page 2.
        var n = Pdfdoc.page_object_numbers(from)[1];
        var a = Pdf.addobj(from, Pdf.mkdict(("/Type", new O._Name("/Annot")), ("/Subtype", new O._Name("/Text")),
            ("/Rect", Pdf.mkrect(10, 10, 30, 30)), ("/Contents", new O._String("Hi")), ("/P", new O._Indirect(n))));
        Pdf.setobj(from, n, Pdf.add_dict_entry(Pdf.lookup_obj(from, n), "/Annots", Pdf.mkarray(new O[] { new O._Indirect(a) })));
        var to = Three();
        Cpdflib.CopyAnnotations(from, to, new[] { 1, 2 });
        var back = Back(to);
        // Only pages 1 and 2 are copied, so exactly one annotation must exist: the one on page 2.
        Assert.Equal((2, "Hi"), Cpdflib.ListAnnotations(back).Select(x => (x.annotation_page, x.annotation_content)).Single());
        Cpdflib.RemoveAnnotations(back, new[] { 2 });
        Assert.Empty(Cpdflib.ListAnnotations(Back(back)));
    }

    [Fact]
    public void ListFonts()
    {
        var fonts = Cpdflib.ListFonts(Cpdflib.FromFile(Data("three_os.pdf")));
        // Each of the three pages reports its own font entry.
        Assert.Equal(new[] { 1, 2, 3 }, fonts.Select(x => x.font_pagenumber));
        Assert.Equal(("/F1", "/Type1", "/Helvetica", ""), (fonts[0].font_name, fonts[0].font_subtype, fonts[0].font_basename, fonts[0].font_encoding));
    }

    [Fact]
    public void CopyId()
    {
        var f = Tmp(".pdf");
        // make_id is true, so the written file has an /ID for CopyId to take.
        Cpdflib.ToFile(Three(), f, false, true);
        var from = Cpdflib.FromFile(f);
        var to = Three();
        Cpdflib.CopyId(from, to);
        // The IDs are compared in their serialised form.
        Assert.Equal(Pdfwrite.string_of_pdf(Pdf.trailer_find(from, "/ID")), Pdfwrite.string_of_pdf(Pdf.trailer_find(Back(to), "/ID")));
    }
}
