/*
 * Drawing passes over page content. draw_pages feeds a per-page function to process_pages,
 * draw_ops places new operators above or below the old content, and draw_resource registers a font
 * or XObject under a free name. Stamping, text, draft boxes, colour and line-width rewrites, and
 * presentation transitions are all built on these, the rewrites working on parsed operator lists
 * through map_ops.
 */
using System.Linq;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using O = Pdf.pdfobject;
using Op = System.ValueTuple<Pdf.pdfobject[], string>;
using Ops = System.Collections.Generic.IEnumerable<System.ValueTuple<Pdf.pdfobject[], string>>;

public static partial class Cpdf
{
    public sealed class orientation
    {
        orientation() { }
        public static readonly orientation Horizontal = new orientation();
    }

    static O content_stream(byte[] b) => new O._Stream(Pdf.mkdict(), b);
    static O content_stream(string s) => content_stream(System.Text.Encoding.Latin1.GetBytes(s));

    static Pdf.pdfdoc draw_pages(Pdf.pdfdoc pdf, List<int> range, System.Func<int, Pdfdoc.page, Pdfdoc.page> f) => process_pages(new page_fn(f), pdf, range);

    static Pdfdoc.page draw_page(Pdfdoc.page pg, System.Collections.Generic.IEnumerable<O> content, O res, O rest = null) =>
        new Pdfdoc.page(ListModule.of_seq(content), pg._mediabox, res, pg._rotate, rest ?? pg._rest);

    /// <summary>
    /// With over, the old content is wrapped in q and Q and the new operators follow in their own
    /// q/Q, so they draw on top from a restored state; otherwise they come first, in one stream,
    /// and end up underneath.
    /// </summary>
    static Pdfdoc.page draw_ops(Pdfdoc.page pg, O res, string ops, bool over) =>
        draw_page(pg, over ? pg._content.Prepend(content_stream("q")).Append(content_stream("Q q " + ops + " Q")) : pg._content.Prepend(content_stream("q " + ops + " Q")), res);

    /// <summary>
    /// Picks the lowest free name counting up from 1: with /F1 and /F2 present it returns /F3,
    /// together with a resources dictionary holding the new entry, which the caller must store on
    /// the page.
    /// </summary>
    static (string, O) draw_resource(Pdf.pdfdoc pdf, O res, string kind, string prefix, O v)
    {
        res = Pdf.direct(pdf, res);
        var d = Pdf.find(pdf, kind, res) ?? Pdf.mkdict();
        int i = 1;
        while (Pdf.find(pdf, prefix + i, d) != null) i++;
        return (prefix + i, Pdf.add_dict_entry(res, kind, Pdf.add_dict_entry(d, prefix + i, v)));
    }

    /// <summary>
    /// The page's content streams are joined, parsed, passed to f and written back as one
    /// unfiltered stream.
    /// </summary>
    static Pdf.pdfdoc map_ops(List<int> range, Pdf.pdfdoc pdf, System.Func<Ops, Ops> f) =>
        draw_pages(pdf, range, (n, pg) => draw_page(pg, new[] { content_stream(Pdfops.write(f(Pdfops.parse(Pdfops.content(pdf, pg._content))))) }, pg._resources));

    static Pdf.pdfdoc stamp_pages(bool over, List<int> range, Pdf.pdfdoc source, Pdf.pdfdoc pdf, System.Func<int, int> which)
    {
        var p = Pdf.copy(pdf);
        // Source objects are renumbered above the target's highest object number so that none
        // clash: with maxnum 40, source object 3 becomes 43.
        int k = p._objects.maxnum();
        var map = source._objects.numbers().ToDictionary(n => n, n => n + k);
        foreach (var n in map.Keys) Pdf.setobj(p, n + k, Pdfwrite.renumber(Pdf.lookup_obj(source, n), map));
        var spages = Pdfdoc.pages_of_pagetree(source).ToArray();
        var forms = new System.Collections.Generic.Dictionary<int, O>();
        return draw_pages(p, range, (n, pg) =>
        {
            var s = spages[which(n)];
            // Each source page becomes a Form XObject only once, cached by its zero-based index,
            // so every page stamped from it shares one object.
            if (!forms.TryGetValue(which(n), out var form))
                forms[which(n)] = form = new O._Indirect(Pdf.addobj(p, new O._Stream(Pdf.mkdict(("/Type", new O._Name("/XObject")), ("/Subtype", new O._Name("/Form")),
                    ("/BBox", Pdf.mkarray(Pdf.numbers(source, s._mediabox).Select(Pdf.mkreal))), ("/Resources", Pdfwrite.renumber(s._resources, map))), Pdfops.content(source, s._content))));
            var (name, res) = draw_resource(p, pg._resources, "/XObject", "/Stamp", form);
            return draw_ops(pg, res, name + " Do", over);
        });
    }

    public static Pdf.pdfdoc stamp(bool over, List<int> range, Pdf.pdfdoc source, Pdf.pdfdoc pdf) => stamp_pages(over, range, source, pdf, n => 0);

    public static Pdf.pdfdoc combine_pages(Pdf.pdfdoc under, Pdf.pdfdoc over)
    {
        int n = Pdfdoc.pages_of_pagetree(under).Length;
        if (n != Pdfdoc.pages_of_pagetree(over).Length) throw new Pdfcodec.PdfException("combine_pages: the documents have different numbers of pages");
        // which maps a 1-based target page number to a zero-based source page, so over's page i
        // lands on top of under's page i.
        return stamp_pages(true, Utility.ilist(1, n), over, under, i => i - 1);
    }

    public static Pdf.pdfdoc addtexts(double linewidth, bool outline, bool fast, string fontname, Option<Pdftext.standard_font> font, int bates,
        double r, double g, double b, position pos, double linespacing, double fontsize, bool shorterside, bool underneath, string text,
        List<int> range, orientation orientation, bool cropbox, Pdf.pdfdoc pdf)
    {
        var p = Pdf.copy(pdf);
        var f = font._Some1;
        var fd = Pdf.mkdict(("/Type", new O._Name("/Font")), ("/Subtype", new O._Name("/Type1")), ("/BaseFont", new O._Name(fontname)));
        // Fonts whose tag is below 12 get /WinAnsiEncoding; the font object is added once and
        // shared by every page.
        var fo = new O._Indirect(Pdf.addobj(p, f.Tag < 12 ? Pdf.add_dict_entry(fd, "/Encoding", new O._Name("/WinAnsiEncoding")) : fd));
        int endpage = Pdfdoc.pages_of_pagetree(p).Length, nth = 0, t = pos.Tag;
        return draw_pages(p, range, (n, pg) =>
        {
            var box = Pdf.numbers(p, (cropbox ? Pdf.find(p, "/CropBox", pg._rest) : null) ?? pg._mediabox);
            double x0 = System.Math.Min(box[0], box[2]), y0 = System.Math.Min(box[1], box[3]), x1 = System.Math.Max(box[0], box[2]), y1 = System.Math.Max(box[1], box[3]);
            var sb = new System.Text.StringBuilder();
            // On a landscape box the coordinates turn by 90 degrees so text runs along the shorter
            // side: box 0 0 842 595 gets translation 842 0 and is then treated as 0 0 595 842.
            if (shorterside && x1 - x0 > y1 - y0) { sb.Append($"0 1 -1 0 {nums(x1)} {nums(y0)} cm "); (x0, y0, x1, y1) = (0, 0, y1 - y0, x1 - x0); }
            // For the diagonals, a is the angle of the box's diagonal: on a 600 by 800 box, its
            // cosine is 0.6 and its sine 0.8.
            double w = x1 - x0, h = y1 - y0, d = pos.x, a = t == position.tag_Diagonal ? System.Math.Atan2(h, w) : t == position.tag_ReverseDiagonal ? -System.Math.Atan2(h, w) : 0;
            double c = System.Math.Cos(a), s = System.Math.Sin(a), top = y1 - d - fontsize, lead = fontsize * linespacing;
            // up is the share of the text block above the anchor: 1 for the bottom positions, 0
            // for tags up to TopRight, which include the three absolute ones, and 0.5 for the
            // rest.
            double up = t is position.tag_BottomLeft or position.tag_Bottom or position.tag_BottomRight ? 1 : t <= position.tag_TopRight ? 0 : 0.5;
            // %Bates is bates on the first page drawn and rises by one for each later page.
            var lines = text.Replace("%Page", n.ToString()).Replace("%EndPage", endpage.ToString()).Replace("%Bates", (bates + nth++).ToString()).Split('\n');
            var (name, res) = draw_resource(p, pg._resources, "/Font", "/F", fo);
            sb.Append($"BT {name} {nums(fontsize)} Tf {nums(r)} {nums(g)} {nums(b)} rg\n");
            for (int i = 0; i < lines.Length; i++)
            {
                // dy is the line's offset from the anchor: three lines at the bottom with 12-point
                // leading get 24, 12 and 0, so the last line sits on the anchor.
                double lw = Pdftext.textwidth(f, lines[i]) * fontsize / 1000, dy = (up * (lines.Length - 1) - i) * lead;
                // For Centre and the diagonals, the line's midpoint goes to the box centre,
                // stepping back half its width along the text direction (c, s).
                var (x, y) = t switch
                {
                    position.tag_PosCentre => (pos.x - lw / 2, pos.y), position.tag_PosLeft => (pos.x, pos.y), position.tag_PosRight => (pos.x - lw, pos.y),
                    position.tag_Top => (x0 + (w - lw) / 2, top), position.tag_TopLeft => (x0 + d, top), position.tag_TopRight => (x1 - d - lw, top),
                    position.tag_Left => (x0 + d, y0 + h / 2), position.tag_Right => (x1 - d - lw, y0 + h / 2), position.tag_BottomLeft => (x0 + d, y0 + d),
                    position.tag_Bottom => (x0 + (w - lw) / 2, y0 + d), position.tag_BottomRight => (x1 - d - lw, y0 + d),
                    _ => (x0 + w / 2 - c * lw / 2, y0 + h / 2 - s * lw / 2)
                };
                sb.Append($"{nums(c)} {nums(s)} {nums(-s)} {nums(c)} {nums(x - s * dy)} {nums(y + c * dy)} Tm {Pdfwrite.string_of_string(lines[i])} Tj\n");
            }
            return draw_ops(pg, res, sb.Append("ET").ToString(), !underneath);
        });
    }

    /// <summary>
    /// Each inline image, and each Do of an image XObject, becomes a crossed unit square when boxes
    /// is set, drawn in the image's own space and so covering the image's area; without boxes it is
    /// dropped. Image entries also leave the page's /XObject dictionary, while form XObjects are
    /// kept as they are.
    /// </summary>
    public static Pdf.pdfdoc draft(bool boxes, List<int> range, Pdf.pdfdoc pdf) => draw_pages(pdf, range, (n, pg) =>
    {
        var xo = Pdf.find(pdf, "/XObject", pg._resources);
        bool image(O x) => Pdf.find(pdf, "/Subtype", x) is O._Name { _Name1: "/Image" };
        var box = boxes ? Pdfops.parse(System.Text.Encoding.Latin1.GetBytes("q 0 G 0 w 0 0 1 1 re 0 0 m 1 1 l 0 1 m 1 0 l S Q")) : new();
        var ops = Pdfops.parse(Pdfops.content(pdf, pg._content)).SelectMany(o =>
            o.Item2.StartsWith("BI") || o.Item2 == "Do" && o.Item1.FirstOrDefault() is O._Name nm && image(Pdf.find(pdf, nm._Name1, xo)) ? box : new() { o });
        var res = xo == null ? pg._resources : Pdf.add_dict_entry(Pdf.direct(pdf, pg._resources), "/XObject", new O._Dictionary(ListModule.of_seq(Pdf.dict_of(Pdf.direct(pdf, xo)).Where(e => !image(e.Item2)))));
        return draw_page(pg, new[] { content_stream(Pdfops.write(ops)) }, res);
    });

    /// <summary>
    /// The arrays run in parallel: index 0 sets a grey level, 1 and 2 set colours in their own
    /// spaces, 3 selects a colour space and 4 and 5 set values within it.
    /// </summary>
    static readonly string[] fills = { "g", "rg", "k", "cs", "sc", "scn" }, strokes = { "G", "RG", "K", "CS", "SC", "SCN" };

    /// <summary>
    /// Replaces colour operators with a grey level of 0. Without textonly, every match is replaced
    /// from the start; with it, only those between BT and ET, while the colour in force outside
    /// text is tracked, saved on q, restored on Q and replayed after ET so later drawing keeps it.
    /// </summary>
    static Ops blacken(Ops ops, string[] cols, bool textonly)
    {
        Op black = (new O[] { new O._Integer(0) }, cols[0]);
        var cur = new Op[0];
        var saved = new System.Collections.Generic.Stack<Op[]>();
        bool on = !textonly;
        foreach (var o in ops)
        {
            int i = System.Array.IndexOf(cols, o.Item2);
            // Colour-space operators are dropped rather than replaced, as the grey operator sets
            // its own colour space.
            if (i >= 0 && on) { if (i != 3) yield return black; continue; }
            // g, rg, k or cs replace the tracked colour, while sc and scn keep the preceding cs:
            // after /CS0 cs 0.2 sc and then 0.5 sc, the state is cs followed by 0.5 sc.
            if (i >= 0) cur = i < 4 ? new[] { o } : cur.Where(x => x.Item2 == cols[3]).Append(o).ToArray();
            yield return o;
            if (o.Item2 == "q") saved.Push(cur);
            else if (o.Item2 == "Q" && saved.Count > 0) cur = saved.Pop();
            else if (o.Item2 == "BT" && textonly) { on = true; yield return black; }
            else if (o.Item2 == "ET" && textonly) { on = false; foreach (var x in cur) yield return x; }
        }
    }

    public static Pdf.pdfdoc blacktext(List<int> range, Pdf.pdfdoc pdf) => map_ops(range, pdf, ops => blacken(ops, fills, true));
    public static Pdf.pdfdoc blackfills(List<int> range, Pdf.pdfdoc pdf) => map_ops(range, pdf, ops => blacken(ops, fills, false));
    public static Pdf.pdfdoc blacklines(List<int> range, Pdf.pdfdoc pdf) => map_ops(range, pdf, ops => blacken(ops, strokes, false));

    public static Pdf.pdfdoc thinlines(List<int> range, double thickness, Pdf.pdfdoc pdf) => map_ops(range, pdf, ops =>
    {
        var saved = new System.Collections.Generic.Stack<double>();
        double scale = 1;
        // Opens the page with a width of thickness, at least 1, then tracks the scale of the
        // current matrix as the square root of its determinant, saved on q and restored on Q;
        // ToArray runs this stateful Select once, in order.
        return ops.Prepend((new[] { Pdf.mkreal(System.Math.Max(1, thickness)) }, "w")).Select(o =>
        {
            var m = o.Item2 is "cm" or "w" ? o.Item1.Select(Pdf.getnum).ToArray() : null;
            if (o.Item2 == "q") saved.Push(scale);
            if (o.Item2 == "Q") scale = saved.Pop();
            if (o.Item2 == "cm") scale *= System.Math.Sqrt(System.Math.Abs(m[0] * m[3] - m[1] * m[2]));
            // A width whose scaled size is below thickness becomes thickness / scale: under cm 0.5
            // 0 0 0.5 with thickness 1, 1 w turns into 2 w.
            return o.Item2 == "w" && m[0] * scale < thickness ? (new[] { Pdf.mkreal(thickness / scale) }, "w") : o;
        }).ToArray();
    });

    /// <summary>
    /// When duration is None, /Dur is removed, and when transition is None, /Trans is removed; the
    /// optional transition entries are added only for the styles that use them.
    /// </summary>
    public static Pdf.pdfdoc presentation(List<int> range, Option<string> transition, Option<double> duration, bool vertical, bool outward, int direction, double effect_duration, Pdf.pdfdoc pdf) =>
        draw_pages(pdf, range, (n, pg) =>
        {
            var rest = duration == null ? Pdf.remove_dict_entry(pg._rest, "/Dur") : Pdf.add_dict_entry(pg._rest, "/Dur", Pdf.mkreal(duration._Some1));
            if (transition == null) return draw_page(pg, pg._content, pg._resources, Pdf.remove_dict_entry(rest, "/Trans"));
            var t = transition._Some1;
            var e = new System.Collections.Generic.List<(string, O)> { ("/S", new O._Name("/" + t)), ("/D", Pdf.mkreal(effect_duration)) };
            if (t is "Split" or "Blinds") e.Add(("/Dm", new O._Name(vertical ? "/V" : "/H")));
            if (t is "Split" or "Box") e.Add(("/M", new O._Name(outward ? "/O" : "/I")));
            if (t is "Wipe" or "Glitter") e.Add(("/Di", new O._Integer(direction)));
            return draw_page(pg, pg._content, pg._resources, Pdf.add_dict_entry(rest, "/Trans", Pdf.mkdict(e.ToArray())));
        });
}
