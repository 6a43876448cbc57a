/*
 * Reads a PDF from bytes into a document whose objects load on demand. read_pdf finds the last
 * startxref, walks the cross-reference tables and streams newest first, and registers a loader for
 * each in-use object; the lexer and parse then turn bytes at an object's offset, or inside a
 * decoded object stream, into pdfobject values. Indirect stream lengths are looked up through a
 * resolve callback into the same document. pdf_of_file runs every loader at once, while
 * pdf_of_channel_lazy leaves them pending.
 */
using System.Linq;
using System.Text;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using O = Pdf.pdfobject;
using Entries = System.Collections.Generic.Dictionary<int, (int type, int a, int b)>;

public static class Pdfread
{
    /// <summary>
    /// Every reader advances pos in place, so callers save and restore it to look ahead.
    /// </summary>
    public sealed class lexer
    {
        public readonly byte[] b; public int pos;
        public lexer(byte[] b, int pos) { this.b = b; this.pos = pos; }
        public static bool white(int c) => c == 0 || c == 9 || c == 10 || c == 12 || c == 13 || c == 32;
        public static bool delim(int c) => "()<>[]{}/%".IndexOf((char)c) >= 0;
        /// <summary>
        /// Returns -1 past the end.
        /// </summary>
        public int peek => pos < b.Length ? b[pos] : -1;
        /// <summary>
        /// Skips whitespace and % comments, which run to the next CR or LF.
        /// </summary>
        public void skip()
        {
            while (pos < b.Length)
                if (white(b[pos])) pos++;
                else if (b[pos] == '%') while (pos < b.Length && b[pos] != 10 && b[pos] != 13) pos++;
                else break;
        }
        /// <summary>
        /// If the run starts on a delimiter, that one byte is the word; at end of input the result
        /// is empty.
        /// </summary>
        public string word()
        {
            skip();
            int s = pos;
            while (pos < b.Length && !white(b[pos]) && !delim(b[pos])) pos++;
            if (pos == s && pos < b.Length) pos++;
            return Encoding.Latin1.GetString(b, s, pos - s);
        }
    }

    static bool isint(string w) => w.Length > 0 && w.All(c => c >= '0' && c <= '9');

    /// <summary>
    /// Starts just after the opening parenthesis and stops at the matching close, counting
    /// unescaped nested parentheses.
    /// </summary>
    static string read_string(lexer l)
    {
        var sb = new StringBuilder();
        int depth = 1;
        while (true)
        {
            int c = l.b[l.pos++];
            if (c == '(') depth++;
            else if (c == ')' && --depth == 0) return sb.ToString();
            else if (c == '\\')
            {
                c = l.b[l.pos++];
                int k = "nrtbf".IndexOf((char)c);
                // An escaped parenthesis or backslash falls through and appends the character
                // itself.
                if (k >= 0) { sb.Append("\n\r\t\b\f"[k]); continue; }
                // Up to three octal digits, e.g. a backslash then 101 gives A.
                if (c >= '0' && c <= '7')
                {
                    int v = c - '0';
                    for (int i = 0; i < 2 && l.b[l.pos] >= '0' && l.b[l.pos] <= '7'; i++) v = v * 8 + l.b[l.pos++] - '0';
                    sb.Append((char)(v & 255)); continue;
                }
                // A backslash before CR, LF or CRLF joins the lines.
                if (c == 13) { if (l.b[l.pos] == 10) l.pos++; continue; }
                if (c == 10) continue;
            }
            sb.Append((char)c);
        }
    }

    static string read_hex(lexer l)
    {
        var hex = new StringBuilder();
        // Whitespace and other non-hex characters inside the brackets are ignored.
        for (int c; (c = l.b[l.pos++]) != '>';) if (System.Uri.IsHexDigit((char)c)) hex.Append((char)c);
        // An odd digit count is padded, so <414> reads as hex bytes 41 and 40.
        if (hex.Length % 2 == 1) hex.Append('0');
        var sb = new StringBuilder();
        for (int i = 0; i < hex.Length; i += 2) sb.Append((char)System.Convert.ToInt32(hex.ToString(i, 2), 16));
        return sb.ToString();
    }

    static string read_name(lexer l)
    {
        var sb = new StringBuilder("/");
        while (l.pos < l.b.Length && !lexer.white(l.b[l.pos]) && !lexer.delim(l.b[l.pos]))
        {
            int c = l.b[l.pos++];
            // E.g. /A#20B reads as /A B.
            if (c == '#' && l.pos + 1 < l.b.Length) { c = System.Convert.ToInt32(Encoding.Latin1.GetString(l.b, l.pos, 2), 16); l.pos += 2; }
            sb.Append((char)c);
        }
        return sb.ToString();
    }

    public static O parse(lexer l, System.Func<O, O> resolve)
    {
        l.skip();
        int c = l.peek;
        if (c == '/') { l.pos++; return new O._Name(read_name(l)); }
        if (c == '(') { l.pos++; return new O._String(read_string(l)); }
        if (c == '[')
        {
            l.pos++;
            var items = new System.Collections.Generic.List<O>();
            // A missing ] at end of input is an error rather than an endless loop.
            while (true) { l.skip(); if (l.peek == ']') { l.pos++; break; } if (l.peek < 0) throw new Pdfcodec.PdfException("unterminated array"); items.Add(parse(l, resolve)); }
            return Pdf.mkarray(items);
        }
        if (c == '<' && l.pos + 1 < l.b.Length && l.b[l.pos + 1] == '<')
        {
            l.pos += 2;
            var entries = new System.Collections.Generic.List<Tuple<string, O>>();
            while (true)
            {
                l.skip();
                if (l.peek == '>') { l.pos += 2; break; }
                if (!(parse(l, resolve) is O._Name k)) throw new Pdfcodec.PdfException("bad dictionary key");
                entries.Add(new Tuple<string, O>(k._Name1, parse(l, resolve)));
            }
            // Entries whose value is null are dropped, as if absent.
            var d = new O._Dictionary(ListModule.of_seq(entries.Where(e => !(e.Item2 is O._Null))));
            int save = l.pos;
            if (l.word() != "stream") { l.pos = save; return d; }
            // Skips the one end-of-line (CR, LF or CRLF) after the stream keyword.
            if (l.peek == 13) l.pos++;
            if (l.peek == 10) l.pos++;
            int start = l.pos, len = -1;
            // A missing or unresolvable /Length leaves len at -1 and forces the search below.
            try { len = (int)Pdf.getnum(resolve(Pdf.dict_of(d).First(e => e.Item1 == "/Length").Item2)); } catch (System.Exception) { }
            // The declared length is used only when in bounds and endstream appears within the
            // next 20 bytes; otherwise the data runs to the next endstream, minus trailing CR and
            // LF bytes.
            if (len < 0 || start + len > l.b.Length || !Encoding.Latin1.GetString(l.b, start + len, System.Math.Min(20, l.b.Length - start - len)).Contains("endstream"))
            {
                int e = Encoding.Latin1.GetString(l.b).IndexOf("endstream", start);
                if (e < 0) throw new Pdfcodec.PdfException("no endstream");
                len = e - start;
                while (len > 0 && (l.b[start + len - 1] == 10 || l.b[start + len - 1] == 13)) len--;
            }
            l.pos = start + len;
            // Consumes the endstream keyword.
            l.word();
            return new O._Stream(d, System.MemoryExtensions.AsSpan(l.b, start, len).ToArray());
        }
        if (c == '<') { l.pos++; return new O._String(read_hex(l)); }
        var w = l.word();
        if (w == "true" || w == "false") return new O._Boolean(w == "true");
        if (w == "null") return O.Null;
        // Under 10 digits so int.Parse cannot overflow. An integer, another integer and R form a
        // reference whose generation is ignored; otherwise the cursor is rewound.
        if (isint(w) && w.Length < 10)
        {
            int save = l.pos;
            var g = l.word();
            if (isint(g) && l.word() == "R") return new O._Indirect(int.Parse(w));
            l.pos = save;
        }
        if (double.TryParse(w, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var x))
            return w.Contains('.') || System.Math.Abs(x) > int.MaxValue ? new O._Real(x) : new O._Integer((int)x);
        throw new Pdfcodec.PdfException("cannot parse '" + w + "' at " + l.pos);
    }

    static O parse_at(byte[] b, int offset, System.Func<O, O> resolve)
    {
        var l = new lexer(b, offset);
        // The bytes at an offset must begin with object number, generation and obj.
        if (!isint(l.word()) || !isint(l.word()) || l.word() != "obj") throw new Pdfcodec.PdfException("no object at " + offset);
        return parse(l, resolve);
    }

    static int[] ints(Pdf.pdfdoc pdf, O arr) => Pdf.numbers(pdf, arr).Select(x => (int)x).ToArray();

    /// <summary>
    /// Adds one section's entries without overwriting existing ones, since sections are read newest
    /// first, and returns its trailer. Entries are (type, a, b): type 1 is in use at offset a, type
    /// 2 is item b of object stream a, type 0 is free.
    /// </summary>
    static O read_xref(byte[] b, int offset, Entries entries, Pdf.pdfdoc tmp)
    {
        var l = new lexer(b, offset);
        if (l.word() == "xref")
        {
            while (true)
            {
                int save = l.pos;
                var w = l.word();
                if (w == "trailer") return parse(l, o => o);
                if (!isint(w)) throw new Pdfcodec.PdfException("bad xref table");
                int first = int.Parse(w), count = int.Parse(l.word());
                for (int i = 0; i < count; i++)
                {
                    // Each entry is offset, generation and n or f.
                    int off = int.Parse(l.word()); l.word(); var t = l.word();
                    if (!entries.ContainsKey(first + i)) entries[first + i] = t == "n" ? (1, off, 0) : (0, 0, 0);
                }
            }
        }
        var xs = parse_at(b, offset, o => o);
        var w3 = ints(tmp, Pdf.find(tmp, "/W", xs));
        var data = Pdfcodec.decode_data(tmp, xs);
        // Without /Index the stream covers objects 0 to /Size - 1.
        var index = Pdf.find(tmp, "/Index", xs) is O ix ? ints(tmp, ix) : new[] { 0, (int)Pdf.getnum(Pdf.find(tmp, "/Size", xs)) };
        int p = 0;
        // Reads a big-endian field; a zero width yields the default, so an absent type column
        // means type 1. /W [1 2 1] with bytes 01 00 10 00 gives type 1, offset 16, index 0.
        long field(int width, long dflt) { if (width == 0) return dflt; long v = 0; for (int i = 0; i < width; i++) v = v * 256 + data[p++]; return v; }
        for (int s = 0; s < index.Length; s += 2)
            for (int i = 0; i < index[s + 1] && p < data.Length; i++)
            {
                int t = (int)field(w3[0], 1), a = (int)field(w3[1], 0), c = (int)field(w3[2], 0);
                if (!entries.ContainsKey(index[s] + i)) entries[index[s] + i] = (t, a, c);
            }
        // Strips keys describing the stream itself so the result can act as a trailer.
        foreach (var k in new[] { "/W", "/Index", "/Filter", "/DecodeParms", "/Length" }) xs = Pdf.remove_dict_entry(xs, k);
        return new O._Dictionary(Pdf.dict_of(xs));
    }

    public static Pdf.pdfdoc read_pdf(Option<string> upw, byte[] b)
    {
        var text = Encoding.Latin1.GetString(b);
        // Every offset is shifted by the header position h, so bytes before the header are
        // tolerated.
        int h = text.IndexOf("%PDF-"), sx = text.LastIndexOf("startxref");
        if (h < 0 || sx < 0) throw new Pdfcodec.PdfException("not a PDF file");
        // E.g. %PDF-1.7 gives version 1 and 7.
        var pdf = new Pdf.pdfdoc(text[h + 5] - '0', text[h + 7] - '0', 0, new Pdf.pdfobjects(), null);
        var entries = new Entries();
        var seen = new System.Collections.Generic.HashSet<int>();
        var l = new lexer(b, sx + 9);
        // Follows /Prev links; seen stops at any offset already read.
        for (int? off = int.Parse(l.word()); off is int o && seen.Add(o);)
        {
            var known = entries.Keys.ToHashSet();
            var t = read_xref(b, o + h, entries, pdf);
            // The newest trailer is the one kept.
            pdf._trailerdict ??= t;
            if (Pdf.find(pdf, "/XRefStm", t) is O xs && seen.Add((int)Pdf.getnum(xs)))
            {
                // In a hybrid file, free entries just added by the table are set aside so the
                // /XRefStm stream can supply those objects, then restored where it did not.
                var free = entries.Where(e => e.Value.type == 0 && !known.Contains(e.Key)).Select(e => e.Key).ToArray();
                foreach (var k in free) entries.Remove(k);
                read_xref(b, (int)Pdf.getnum(xs) + h, entries, pdf);
                foreach (var k in free) entries.TryAdd(k, (0, 0, 0));
            }
            off = Pdf.find(pdf, "/Prev", t) is O prev ? (int)Pdf.getnum(prev) : null;
        }
        var objstms = new System.Collections.Generic.Dictionary<int, (int[] offs, byte[] data, int first)>();
        O resolve(O x) => Pdf.direct(pdf, x);
        // Object 0 is skipped among direct entries.
        foreach (var e in entries.Where(e => e.Value.type == 1 && e.Key > 0))
        {
            int off = e.Value.a + h;
            pdf._objects.pending[e.Key] = () => parse_at(b, off, resolve);
        }
        foreach (var e in entries.Where(e => e.Value.type == 2))
        {
            var (_, stm, idx) = e.Value;
            pdf._objects.pending[e.Key] = () =>
            {
                // Each object stream is decrypted and decoded once and cached; its header holds /N
                // pairs of object number and offset, offsets counting from /First.
                if (!objstms.TryGetValue(stm, out var os))
                {
                    var s = Pdf.lookup_obj(pdf, stm);
                    var data = Pdfcodec.decode_data(pdf, Pdfcrypt.decrypt_objstm(pdf, upw, stm, s));
                    int n = (int)Pdf.getnum(Pdf.find(pdf, "/N", s));
                    var hl = new lexer(data, 0);
                    var offs = Enumerable.Range(0, 2 * n).Select(_ => int.Parse(hl.word())).ToArray();
                    objstms[stm] = os = (offs, data, (int)Pdf.getnum(Pdf.find(pdf, "/First", s)));
                }
                return Pdfcrypt.plain(parse(new lexer(os.data, os.first + os.offs[2 * idx + 1]), resolve));
            };
        }
        // /Root must be an indirect reference.
        pdf._root = Pdf.dict_of(pdf._trailerdict).FirstOrDefault(e => e.Item1 == "/Root")?.Item2 is O._Indirect r ? r._Indirect1 : throw new Pdfcodec.PdfException("no /Root");
        // Removes entries that only describe the cross-reference structure.
        pdf._trailerdict = Pdf.remove_dict_entry(Pdf.remove_dict_entry(Pdf.remove_dict_entry(pdf._trailerdict, "/Prev"), "/XRefStm"), "/Type");
        return pdf;
    }

    public static Pdf.pdfdoc pdf_of_file(Option<string> upw, string filename)
    {
        var pdf = read_pdf(upw, System.IO.File.ReadAllBytes(filename));
        // Looks up every pending object so all are parsed before returning.
        foreach (var n in pdf._objects.pending.Keys.ToArray()) Pdf.lookup_obj(pdf, n);
        return pdf;
    }

    public static Pdf.pdfdoc pdf_of_channel_lazy(Option<string> upw, System.IO.Stream ch)
    {
        var m = new System.IO.MemoryStream();
        // Reads the whole stream into memory and disposes it; objects stay pending.
        using (ch) ch.CopyTo(m);
        return read_pdf(upw, m.ToArray());
    }
}
