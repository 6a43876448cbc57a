/*
 * Page and stream rewrites on a parsed PDF document. process_pages runs a page-number-aware
 * function over the pages in a 1-based range and rebuilds the page tree. map_streams replaces
 * stream objects in a copy of the document, which the compress and decompress entry points use.
 * nobble_page lays grey DEMO text over a page.
 */
using System.Linq;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using O = Pdf.pdfobject;

public static partial class Cpdf
{
    public static Pdf.pdfdoc process_pages(FastFunc<int, FastFunc<Pdfdoc.page, Pdfdoc.page>> f, Pdf.pdfdoc pdf, List<int> range)
    {
        // Select's index is zero-based, so page i + 1 is matched against the 1-based range; pages
        // outside it are kept as they are.
        var mapped = Pdfdoc.pages_of_pagetree(pdf).Select((p, i) => range.Contains(i + 1) ? FastFunc<int, Pdfdoc.page>.InvokeFast2(f, i + 1, p) : p);
        return Pdfdoc.change_pages(pdf, ListModule.of_seq(mapped));
    }

    public static Pdf.pdfdoc pdf_of_pages(List<int> range, List<Pdfdoc.page> pages, Pdf.pdfdoc pdf) => Pdfdoc.change_pages(pdf, pages);

    static Pdf.pdfdoc map_streams(Pdf.pdfdoc pdf, System.Func<O, O> f)
    {
        var p = Pdf.copy(pdf);
        // ToArray fixes the list of object numbers before setobj starts replacing objects in the
        // copy.
        foreach (var n in p._objects.numbers().ToArray())
            if (Pdf.lookup_obj(p, n) is O._Stream s && Pdf.find(p, "/Type", s) is not O._Name { _Name1: "/XRef" or "/ObjStm" }) Pdf.setobj(p, n, f(s));
        return p;
    }

    /// <summary>
    /// Only streams without a /Filter are encoded, so running this twice does not add a second
    /// filter.
    /// </summary>
    public static Pdf.pdfdoc recompress_pdf(Pdf.pdfdoc pdf) =>
        map_streams(pdf, s => Pdf.find(pdf, "/Filter", s) == null ? Pdfcodec.encode_pdfstream(s) : s);

    public static Pdf.pdfdoc decompress_pdf(Pdf.pdfdoc pdf) =>
        map_streams(pdf, s => Pdf.find(pdf, "/Filter", s) != null && Pdfcodec.can_decode(pdf, s) ? Pdfcodec.decode_pdfstream(pdf, s) : s);

    public static Pdfdoc.page nobble_page<T>(Pdf.pdfdoc pdf, T pnum, Pdfdoc.page page)
    {
        var box = Pdf.numbers(pdf, Pdf.find(pdf, "/CropBox", page._rest) ?? page._mediabox);
        double minx = System.Math.Min(box[0], box[2]), w = System.Math.Abs(box[2] - box[0]), miny = System.Math.Min(box[1], box[3]), h = System.Math.Abs(box[3] - box[1]);
        // Dividing textwidth by 1000 gives the width per unit of font size, and size makes DEMO
        // span the box: 2500 units in a 600-wide box gives size 240.
        double size = w / (Pdftext.textwidth(Pdftext.standard_font.Helvetica, "DEMO") / 1000.0);
        var font = Pdf.mkdict(("/Type", new O._Name("/Font")), ("/Subtype", new O._Name("/Type1")), ("/BaseFont", new O._Name("/Helvetica")));
        var res = Pdf.direct(pdf, page._resources);
        var fonts = Pdf.add_dict_entry(Pdf.find(pdf, "/Font", res) ?? Pdf.mkdict(), "/FDemo", font);
        // The leading Q closes the q placed before the page content, so the overlay starts from
        // the page's initial graphics state; the baseline is set so a band 0.7 × size high sits
        // centred in the box.
        var ops = $"Q q BT /FDemo {Pdfwrite.string_of_pdf(Pdf.mkreal(size))} Tf 0.5 g {Pdfwrite.string_of_pdf(Pdf.mkreal(minx))} {Pdfwrite.string_of_pdf(Pdf.mkreal(miny + (h - size * 0.7) / 2))} Td (DEMO) Tj ET Q";
        var content = page._content.Prepend(new O._Stream(Pdf.mkdict(), System.Text.Encoding.Latin1.GetBytes("q"))).Append(new O._Stream(Pdf.mkdict(), System.Text.Encoding.Latin1.GetBytes(ops)));
        return new Pdfdoc.page(ListModule.of_seq(content), page._mediabox, Pdf.add_dict_entry(res, "/Font", fonts), page._rotate, page._rest);
    }
}
