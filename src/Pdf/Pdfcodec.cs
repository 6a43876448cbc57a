/*
 * Decodes and encodes stream data with Flate only, including PNG predictors on decode. decode_data
 * applies a stream's filters in order, each with its matching parameters, and decode_pdfstream and
 * encode_pdfstream rebuild the dictionary so /Filter, /DecodeParms and /Length match the new
 * bytes.
 */
using System.IO;
using Microsoft.FSharp.Collections;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip.Compression;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using O = Pdf.pdfobject;

public static partial class Pdfcodec
{
    public partial class PdfException
    {
        public string data0;
        public PdfException(string data0) { this.data0 = data0; }
        public override string Message => data0;
        public int CompareTo(object obj) => CompareTo((System.Exception)obj);
        public override int GetHashCode() { int n = 18; return GetStructuralHashCode(ref n); }
        public int GetStructuralHashCode(ref int nodesRemaining) { --nodesRemaining; return data0 == null ? 0 : data0.GetHashCode(); }
    }

    public static byte[] flate_decode(byte[] data)
    {
        var o = new MemoryStream();
        // If inflating fails after some output was produced, that partial data is returned; only a
        // failure with no output at all is an error.
        try { using var z = new InflaterInputStream(new MemoryStream(data)); z.CopyTo(o); }
        catch (System.Exception e) when (o.Length == 0) { throw new PdfException("flate: " + e.Message); }
        catch (System.Exception) { }
        return o.ToArray();
    }

    public static byte[] flate_encode(byte[] data)
    {
        var o = new MemoryStream();
        // The deflater must be disposed before ToArray so its final block is written.
        using (var z = new DeflaterOutputStream(o, new Deflater(Deflater.BEST_COMPRESSION))) z.Write(data, 0, data.Length);
        return o.ToArray();
    }

    /// <summary>
    /// Reverses PNG row filters: each row is a filter-type byte plus columns bytes, bpp is bytes
    /// per pixel, a trailing partial row is dropped and sums wrap modulo 256 through the byte cast.
    /// Paeth with a=10, b=20, c=15 gives p=15 and distances 5, 5, 0, so c is chosen.
    /// </summary>
    static byte[] png_unpredict(byte[] d, int columns, int bpp)
    {
        int row = columns, n = d.Length / (row + 1);
        var o = new byte[n * row];
        for (int r = 0; r < n; r++)
        {
            int t = d[r * (row + 1)], src = r * (row + 1) + 1, dst = r * row;
            for (int i = 0; i < row; i++)
            {
                int a = i >= bpp ? o[dst + i - bpp] : 0, b = r > 0 ? o[dst + i - row] : 0, c = i >= bpp && r > 0 ? o[dst + i - row - bpp] : 0, x = d[src + i];
                int p = a + b - c, pa = System.Math.Abs(p - a), pb = System.Math.Abs(p - b), pc = System.Math.Abs(p - c);
                o[dst + i] = (byte)(t switch { 0 => x, 1 => x + a, 2 => x + b, 3 => x + (a + b) / 2, 4 => x + (pa <= pb && pa <= pc ? a : pb <= pc ? b : c), _ => throw new PdfException("bad PNG predictor") });
            }
        }
        return o;
    }

    /// <summary>
    /// Absent gives no items, an array gives its resolved items, anything else one item.
    /// </summary>
    static O[] items(Pdf.pdfdoc pdf, O o) => o == null ? new O[0] : o is O._Array ? Pdf.array_items(pdf, o).Select(x => Pdf.direct(pdf, x)).ToArray() : new[] { o };

    /// <summary>
    /// A stream with no /Filter counts as decodable.
    /// </summary>
    public static bool can_decode(Pdf.pdfdoc pdf, O s) =>
        items(pdf, Pdf.find(pdf, "/Filter", s)).All(f => f is O._Name n && (n._Name1 == "/FlateDecode" || n._Name1 == "/Fl"));

    public static byte[] decode_data(Pdf.pdfdoc pdf, O s)
    {
        var st = (O._Stream)s;
        var data = st._Stream2;
        var filters = items(pdf, Pdf.find(pdf, "/Filter", s));
        // Parameters are matched to filters by position; /DP is the abbreviated key.
        var parms = items(pdf, Pdf.find(pdf, "/DecodeParms", s) ?? Pdf.find(pdf, "/DP", s));
        for (int i = 0; i < filters.Length; i++)
        {
            if (!(filters[i] is O._Name n && (n._Name1 == "/FlateDecode" || n._Name1 == "/Fl"))) throw new PdfException("unsupported filter");
            data = flate_decode(data);
            var p = i < parms.Length ? parms[i] : null;
            int num(string k, int dflt) => p != null && Pdf.find(pdf, k, p) is O v ? (int)Pdf.getnum(v) : dflt;
            int pred = num("/Predictor", 1);
            // Row and pixel sizes are rounded up from bits, e.g. /Columns 5, /Colors 3 and 8 bits
            // give 15-byte rows and 3 bytes per pixel. Predictor 1 means none; any other value
            // below 10 is rejected.
            if (pred >= 10) data = png_unpredict(data, (num("/Columns", 1) * num("/Colors", 1) * num("/BitsPerComponent", 8) + 7) / 8, (num("/Colors", 1) * num("/BitsPerComponent", 8) + 7) / 8);
            else if (pred != 1) throw new PdfException("unsupported predictor");
        }
        return data;
    }

    static O without(O d, params string[] keys) { foreach (var k in keys) d = Pdf.remove_dict_entry(d, k); return d; }

    public static O decode_pdfstream(Pdf.pdfdoc pdf, O s)
    {
        var data = decode_data(pdf, s);
        return new O._Stream(Pdf.add_dict_entry(without(((O._Stream)s)._Stream1, "/Filter", "/DecodeParms", "/DP"), "/Length", new O._Integer(data.Length)), data);
    }

    public static O encode_pdfstream(O s)
    {
        var st = (O._Stream)s;
        var data = flate_encode(st._Stream2);
        // Builds an array with the new item in front of the existing value, or null when the key
        // is absent.
        O before(string k, O first) => Pdf.dict_of(st._Stream1).FirstOrDefault(e => e.Item1 == k)?.Item2 is O o ? new O._Array(new List<O>._Cons(first, o is O._Array a ? a._Array1 : new List<O>._Cons(o, List<O>.Empty))) : null;
        var d = Pdf.add_dict_entry(st._Stream1, "/Filter", before("/Filter", new O._Name("/FlateDecode")) ?? new O._Name("/FlateDecode"));
        // A null is prepended to existing /DecodeParms so each set stays aligned with its filter,
        // e.g. /DCTDecode becomes [/FlateDecode /DCTDecode].
        if (before("/DecodeParms", O.Null) is O p) d = Pdf.add_dict_entry(d, "/DecodeParms", p);
        return new O._Stream(Pdf.add_dict_entry(d, "/Length", new O._Integer(data.Length)), data);
    }
}
