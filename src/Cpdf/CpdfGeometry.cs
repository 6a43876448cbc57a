/*
 * Page geometry: scaling, shifting, rotating, flipping, cropping, padding and two-up sheets. Most
 * operations build a six-number matrix [a b c d e f], mapping (x, y) to (a·x + c·y + e, b·x + d·y
 * + f), from the page's visible box and hand it to transform. transform wraps the content in q, cm
 * and Q and can move the page boxes too. map_pages and set_pages run per-page functions over a
 * 1-based range through draw_pages.
 */
using System.Linq;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using O = Pdf.pdfobject;
using P = Pdfdoc.page;

public static partial class Cpdf
{
    /// <summary>
    /// Tag values are ordered so code can test ranges: 0 to 2 carry absolute x and y, 3 to 10 hold
    /// a margin in x, and 11 to 13 carry nothing; point and addtexts depend on this order.
    /// </summary>
    public sealed class position
    {
        public const int tag_PosCentre = 0, tag_PosLeft = 1, tag_PosRight = 2, tag_Top = 3, tag_TopLeft = 4, tag_TopRight = 5, tag_Left = 6,
            tag_BottomLeft = 7, tag_Bottom = 8, tag_BottomRight = 9, tag_Right = 10, tag_Diagonal = 11, tag_ReverseDiagonal = 12, tag_Centre = 13;
        public readonly int Tag; public readonly double x, y;
        position(int tag, double x, double y) { Tag = tag; this.x = x; this.y = y; }
        public static position PosCentre(double x, double y) => new position(tag_PosCentre, x, y);
        public static position PosLeft(double x, double y) => new position(tag_PosLeft, x, y);
        public static position PosRight(double x, double y) => new position(tag_PosRight, x, y);
        public static position Top(double d) => new position(tag_Top, d, 0);
        public static position TopLeft(double d) => new position(tag_TopLeft, d, 0);
        public static position TopRight(double d) => new position(tag_TopRight, d, 0);
        public static position Left(double d) => new position(tag_Left, d, 0);
        public static position BottomLeft(double d) => new position(tag_BottomLeft, d, 0);
        public static position Bottom(double d) => new position(tag_Bottom, d, 0);
        public static position BottomRight(double d) => new position(tag_BottomRight, d, 0);
        public static position Right(double d) => new position(tag_Right, d, 0);
        public static readonly position Diagonal = new position(tag_Diagonal, 0, 0), ReverseDiagonal = new position(tag_ReverseDiagonal, 0, 0), Centre = new position(tag_Centre, 0, 0);
    }

    /// <summary>
    /// Wraps a delegate as a two-argument F# closure so process_pages can call it through
    /// InvokeFast2.
    /// </summary>
    sealed class page_fn : OptimizedClosures.FastFunc2<int, P, P>
    {
        readonly System.Func<int, P, P> f;
        public page_fn(System.Func<int, P, P> f) { this.f = f; }
        public override P Invoke(int n, P p) => f(n, p);
    }

    static Pdf.pdfdoc map_pages(Pdf.pdfdoc pdf, List<int> range, System.Func<P, P> f) => draw_pages(pdf, range, (n, p) => f(p));

    /// <summary>
    /// The page record is copied before f runs, so f's field changes never reach the input page.
    /// </summary>
    static Pdf.pdfdoc set_pages(Pdf.pdfdoc pdf, List<int> range, System.Action<P> f) =>
        map_pages(pdf, range, p => { var q = new P(p._content, p._mediabox, p._resources, p._rotate, p._rest); f(q); return q; });

    static string nums(params double[] xs) => string.Join(" ", xs.Select(x => Pdfwrite.string_of_pdf(Pdf.mkreal(x))));

    static double[] visible(Pdf.pdfdoc pdf, P p) => Pdf.numbers(pdf, Pdf.find(pdf, "/CropBox", p._rest) ?? p._mediabox);

    /// <summary>
    /// Maps all four corners and takes their bounds, so a rotated box stays an upright rectangle:
    /// under a 90-degree rotation, 0 0 100 200 becomes 0 -100 200 0.
    /// </summary>
    static O tbox(Pdf.pdfdoc pdf, double[] m, O box)
    {
        var b = Pdf.numbers(pdf, box);
        var xs = new[] { b[0], b[2] }.SelectMany(x => new[] { b[1], b[3] }.Select(y => (x: m[0] * x + m[2] * y + m[4], y: m[1] * x + m[3] * y + m[5]))).ToArray();
        return Pdf.mkrect(xs.Min(p => p.x), xs.Min(p => p.y), xs.Max(p => p.x), xs.Max(p => p.y));
    }

    static P transform(Pdf.pdfdoc pdf, P p, double[] m, bool boxes)
    {
        var rest = p._rest;
        // Only boxes that are present are moved, and the media box follows when boxes is set, so
        // the page changes size along with its content.
        if (boxes) foreach (var k in new[] { "/CropBox", "/BleedBox", "/TrimBox", "/ArtBox" }) if (Pdf.find(pdf, k, rest) is O b) rest = Pdf.add_dict_entry(rest, k, tbox(pdf, m, b));
        var content = p._content.Prepend(content_stream("q " + nums(m) + " cm")).Append(content_stream("Q"));
        return new P(ListModule.of_seq(content), boxes ? tbox(pdf, m, p._mediabox) : p._mediabox, p._resources, p._rotate, rest);
    }

    static Pdf.pdfdoc transform_pages(Pdf.pdfdoc pdf, List<int> range, bool boxes, System.Func<double[], double[]> m) =>
        map_pages(pdf, range, p => transform(pdf, p, m(visible(pdf, p)), boxes));

    static double[] rotation(double deg, double cx, double cy)
    {
        // Rounding to 12 places makes multiples of 90 give exact 0 and ±1. The translation keeps
        // (cx, cy) fixed, and positive angles turn clockwise: at 90, (1, 0) goes to (0, -1).
        double r = deg * System.Math.PI / 180, c = System.Math.Round(System.Math.Cos(r), 12), s = System.Math.Round(System.Math.Sin(r), 12);
        return new[] { c, -s, s, c, cx - c * cx - s * cy, cy + s * cx - c * cy };
    }

    static double[] point(position pos, double[] b)
    {
        int t = pos.Tag;
        if (t <= position.tag_PosRight) return new[] { pos.x, pos.y };
        // Edge positions are inset by the margin d held in x; Centre and the diagonals fall to the
        // box centre.
        double d = pos.x, l = b[0] + d, r = b[2] - d, top = b[3] - d, bot = b[1] + d, cx = (b[0] + b[2]) / 2, cy = (b[1] + b[3]) / 2;
        return t switch
        {
            position.tag_Top => new[] { cx, top }, position.tag_TopLeft => new[] { l, top }, position.tag_TopRight => new[] { r, top },
            position.tag_Left => new[] { l, cy }, position.tag_Right => new[] { r, cy }, position.tag_Bottom => new[] { cx, bot },
            position.tag_BottomLeft => new[] { l, bot }, position.tag_BottomRight => new[] { r, bot }, _ => new[] { cx, cy }
        };
    }

    static P fit(Pdf.pdfdoc pdf, P p, double scale, double w, double h)
    {
        var b = Pdf.numbers(pdf, p._mediabox);
        // Fits the page within w by h, keeping its aspect, and centres it: a 612 by 792 page into
        // 842 by 595 gets s ≈ 0.751, about 460 by 595, moved right by about 191.
        double pw = b[2] - b[0], ph = b[3] - b[1], s = scale * System.Math.Min(w / pw, h / ph);
        var q = transform(pdf, p, new[] { s, 0, 0, s, (w - pw * s) / 2 - b[0] * s, (h - ph * s) / 2 - b[1] * s }, true);
        q._mediabox = Pdf.mkrect(0, 0, w, h);
        return q;
    }

    static int check90(int angle) => angle % 90 == 0 ? angle : throw new Pdfcodec.PdfException("rotation must be a multiple of 90");

    /// <summary>
    /// Brings any angle into 0 to 359: -90 gives 270, and 450 gives 90.
    /// </summary>
    static int norm(int angle) => (angle % 360 + 360) % 360;

    static P upright_page(Pdf.pdfdoc pdf, P p)
    {
        if (p._rotate == 0) return p;
        // Bakes /Rotate into the content: after rotating, the box is shifted back to the origin,
        // so 0 0 100 200 at 90 ends as 0 0 200 100, and /Rotate is cleared.
        var m = rotation(p._rotate, 0, 0);
        var b = Pdf.numbers(pdf, tbox(pdf, m, p._mediabox));
        m[4] = -b[0]; m[5] = -b[1];
        var q = transform(pdf, p, m, true);
        q._rotate = 0;
        return q;
    }

    static P sheet(Pdf.pdfdoc pdf, P[] pair, bool scaled)
    {
        double x = 0, h = 0;
        var ops = "";
        var xobjs = new System.Collections.Generic.List<(string, O)>();
        foreach (var p in pair)
        {
            var b = Pdf.numbers(pdf, p._mediabox);
            // A newline between streams keeps the last token of one from running into the first of
            // the next.
            var data = p._content.SelectMany(c => Pdfcodec.decode_data(pdf, Pdf.direct(pdf, c)).Append((byte)'\n')).ToArray();
            var form = new O._Stream(Pdf.mkdict(("/Type", new O._Name("/XObject")), ("/Subtype", new O._Name("/Form")), ("/BBox", Pdf.mkrect(b[0], b[1], b[2], b[3])), ("/Resources", p._resources)), data);
            var name = "/Up" + xobjs.Count;
            xobjs.Add((name, new O._Indirect(Pdf.addobj(pdf, form))));
            // Each form is shifted so its lower-left corner sits at the running x; the sheet is as
            // wide as its pages together and as tall as the tallest.
            ops += $"q 1 0 0 1 {nums(x - b[0], -b[1])} cm {name} Do Q ";
            x += b[2] - b[0]; h = System.Math.Max(h, b[3] - b[1]);
        }
        // A lone last page gets a sheet twice its width, leaving the right half empty.
        if (pair.Length == 1) x *= 2;
        var s = new P(ListModule.of_seq(new[] { content_stream(ops) }), Pdf.mkrect(0, 0, x, h), Pdf.mkdict(("/XObject", Pdf.mkdict(xobjs.ToArray()))), 0, Pdf.mkdict());
        var b0 = Pdf.numbers(pdf, pair[0]._mediabox);
        return scaled ? fit(pdf, s, 1, b0[2] - b0[0], b0[3] - b0[1]) : s;
    }

    static Pdf.pdfdoc twoup_pages(Pdf.pdfdoc pdf, bool scaled)
    {
        // Pages are made upright first, so each sits on the sheet as it would be seen.
        var d = upright(ListModule.of_seq(Enumerable.Range(1, Pdfdoc.pages_of_pagetree(pdf).Length)), pdf);
        var sheets = Pdfdoc.pages_of_pagetree(d).Chunk(2).Select(pair => sheet(d, pair, scaled)).ToArray();
        return Pdfdoc.change_pages(d, ListModule.of_seq(sheets));
    }

    /// <summary>
    /// Inserts a blank page, with the same media box and rotation but no content or resources,
    /// before or after each page in range.
    /// </summary>
    static Pdf.pdfdoc pad(List<int> range, Pdf.pdfdoc pdf, bool before) =>
        Pdfdoc.change_pages(pdf, ListModule.of_seq(Pdfdoc.pages_of_pagetree(pdf).SelectMany((p, i) =>
        {
            if (!range.Contains(i + 1)) return new[] { p };
            var blank = new P(List<O>.Empty, p._mediabox, Pdf.mkdict(), p._rotate, Pdf.mkdict());
            return before ? new[] { blank, p } : new[] { p, blank };
        })));

    public static Pdf.pdfdoc scale_pdf(double sx, double sy, Pdf.pdfdoc pdf, List<int> range) => transform_pages(pdf, range, true, b => new[] { sx, 0, 0, sy, 0, 0 });
    public static Pdf.pdfdoc scale_to_fit_pdf<T>(double input_scale, double w, double h, T op, Pdf.pdfdoc pdf, List<int> range) => map_pages(pdf, range, p => fit(pdf, p, input_scale, w, h));
    /// <summary>
    /// The translation c·(1 − scale) keeps the anchor in place: anchor (300, 400) at 0.5 gives 150
    /// 200, and 0.5·300 + 150 = 300.
    /// </summary>
    public static Pdf.pdfdoc scale_contents(position pos, double scale, Pdf.pdfdoc pdf, List<int> range) =>
        transform_pages(pdf, range, false, b => { var c = point(pos, b); return new[] { scale, 0, 0, scale, c[0] * (1 - scale), c[1] * (1 - scale) }; });
    public static Pdf.pdfdoc shift_pdf(double dx, double dy, Pdf.pdfdoc pdf, List<int> range) => transform_pages(pdf, range, false, b => new[] { 1, 0, 0, 1, dx, dy });
    /// <summary>
    /// Sets an absolute, normalised rotation, so -90 is stored as 270; rotate_pdf_by adds to the
    /// current value instead.
    /// </summary>
    public static Pdf.pdfdoc rotate_pdf(int angle, Pdf.pdfdoc pdf, List<int> range) { var a = norm(check90(angle)); return set_pages(pdf, range, p => p._rotate = a); }
    public static Pdf.pdfdoc rotate_pdf_by(int angle, Pdf.pdfdoc pdf, List<int> range) { check90(angle); return set_pages(pdf, range, p => p._rotate = norm(p._rotate + angle)); }
    public static Pdf.pdfdoc rotate_contents(double angle, Pdf.pdfdoc pdf, List<int> range) => transform_pages(pdf, range, false, b => rotation(angle, (b[0] + b[2]) / 2, (b[1] + b[3]) / 2));
    public static Pdf.pdfdoc upright(List<int> range, Pdf.pdfdoc pdf) => map_pages(pdf, range, p => upright_page(pdf, p));
    /// <summary>
    /// x becomes x0 + x1 − x, mirroring the content within the visible box.
    /// </summary>
    public static Pdf.pdfdoc hflip_pdf(Pdf.pdfdoc pdf, List<int> range) => transform_pages(pdf, range, true, b => new[] { -1, 0, 0, 1, b[0] + b[2], 0 });
    public static Pdf.pdfdoc vflip_pdf(Pdf.pdfdoc pdf, List<int> range) => transform_pages(pdf, range, true, b => new[] { 1, 0, 0, -1, 0, b[1] + b[3] });
    /// <summary>
    /// The box is given by its lower-left corner, width and height.
    /// </summary>
    public static Pdf.pdfdoc crop_pdf(double x, double y, double w, double h, Pdf.pdfdoc pdf, List<int> range) => set_pages(pdf, range, p => p._rest = Pdf.add_dict_entry(p._rest, "/CropBox", Pdf.mkrect(x, y, x + w, y + h)));
    public static Pdf.pdfdoc remove_cropping_pdf(Pdf.pdfdoc pdf, List<int> range) => set_pages(pdf, range, p => p._rest = Pdf.remove_dict_entry(p._rest, "/CropBox"));
    public static Pdf.pdfdoc set_mediabox(double x, double y, double w, double h, Pdf.pdfdoc pdf, List<int> range) => set_pages(pdf, range, p => p._mediabox = Pdf.mkrect(x, y, x + w, y + h));
    public static Pdf.pdfdoc twoup(Pdf.pdfdoc pdf) => twoup_pages(pdf, true);
    public static Pdf.pdfdoc twoup_stack(Pdf.pdfdoc pdf) => twoup_pages(pdf, false);
    public static Pdf.pdfdoc padbefore(List<int> range, Pdf.pdfdoc pdf) => pad(range, pdf, true);
    public static Pdf.pdfdoc padafter(List<int> range, Pdf.pdfdoc pdf) => pad(range, pdf, false);
}
