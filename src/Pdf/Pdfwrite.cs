/*
 * Serializes a document to a PDF file. pdf_to_file_options builds a minimal trailer, keeps only
 * objects reachable from it, renumbers them densely from 1 in breadth-first order, optionally
 * encrypts, then writes the objects, a classic cross-reference table and the trailer, with
 * write_obj and its helpers producing each object's text. Linearization is handed to the external
 * qpdf program.
 */
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using O = Pdf.pdfobject;

public static class Pdfwrite
{
    /// <summary>
    /// The constructor is private, so the three static instances are the only values.
    /// </summary>
    public sealed class encryption_method
    {
        public readonly int Tag;
        encryption_method(int tag) { Tag = tag; }
        public static readonly encryption_method PDF40bit = new(0), PDF128bit = new(1), AES128bit = new(2);
    }

    public sealed class encryption
    {
        internal encryption_method _encryption_method; internal string _owner_password, _user_password; internal List<Pdfcrypt.permission> _permissions;
        public encryption(encryption_method m, string owner_password, string user_password, List<Pdfcrypt.permission> permissions)
        {
            _encryption_method = m; _owner_password = owner_password; _user_password = user_password; _permissions = permissions;
        }
    }

    /// <summary>
    /// Whole numbers below 1e15 have no point; others get up to six decimals in invariant culture,
    /// e.g. 2.0 gives 2 and 0.1234567 gives 0.123457.
    /// </summary>
    static string num(double d) => d == System.Math.Floor(d) && System.Math.Abs(d) < 1e15 ? ((long)d).ToString() : d.ToString("0.######", System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>
    /// Skips the stored leading slash and writes characters outside printable ASCII, delimiters and
    /// # as #XX, e.g. /A B becomes /A#20B.
    /// </summary>
    static string name(string n) =>
        "/" + string.Concat(n.Skip(1).Select(c => c < 33 || c > 126 || "()<>[]{}/%#".IndexOf(c) >= 0 ? "#" + ((int)c).ToString("X2") : c.ToString()));

    /// <summary>
    /// Escapes parentheses and backslashes and writes other non-printable characters as three octal
    /// digits of their low byte, e.g. a line feed as backslash 012.
    /// </summary>
    public static string string_of_string(string s) =>
        "(" + string.Concat(s.Select(c => c == '(' || c == ')' || c == '\\' ? "\\" + c : c < 32 || c > 126 ? "\\" + System.Convert.ToString(c & 255, 8).PadLeft(3, '0') : c.ToString())) + ")";

    public static void write_obj(StringBuilder sb, O o)
    {
        switch (o)
        {
            case O._Null: sb.Append("null"); break;
            case O._Boolean b: sb.Append(b._Boolean1 ? "true" : "false"); break;
            case O._Integer i: sb.Append(i._Integer1); break;
            case O._Real r: sb.Append(num(r._Real1)); break;
            case O._String s: sb.Append(string_of_string(s._String1)); break;
            case O._Name n: sb.Append(name(n._Name1)); break;
            case O._Indirect r: sb.Append(r._Indirect1).Append(" 0 R"); break;
            case O._Array a:
                sb.Append('[');
                foreach (var x in a._Array1) { write_obj(sb, x); sb.Append(' '); }
                sb.Append(']'); break;
            case O._Dictionary d:
                sb.Append("<<");
                // Each dictionary entry ends with a newline and each array item with a space.
                foreach (var kv in d._Dictionary1) { sb.Append(name(kv.Item1)).Append(' '); write_obj(sb, kv.Item2); sb.Append('\n'); }
                sb.Append(">>"); break;
            case O._Stream st:
                // /Length is rewritten from the actual data length.
                write_obj(sb, Pdf.add_dict_entry(st._Stream1, "/Length", new O._Integer(st._Stream2.Length)));
                // Data goes through Latin-1, one char per byte.
                sb.Append("\nstream\n").Append(Encoding.Latin1.GetString(st._Stream2)).Append("\nendstream"); break;
        }
    }

    public static string string_of_pdf(O o) { var sb = new StringBuilder(); write_obj(sb, o); return sb.ToString(); }

    /// <summary>
    /// A reference with no map entry becomes null.
    /// </summary>
    internal static O renumber(O o, System.Collections.Generic.Dictionary<int, int> map) => o switch
    {
        O._Indirect i => map.TryGetValue(i._Indirect1, out var n) ? new O._Indirect(n) : O.Null,
        O._Array a => Pdf.mkarray(a._Array1.Select(x => renumber(x, map))),
        O._Dictionary d => new O._Dictionary(ListModule.of_seq(d._Dictionary1.Select(kv => new Tuple<string, O>(kv.Item1, renumber(kv.Item2, map))))),
        O._Stream s => new O._Stream(renumber(s._Stream1, map), s._Stream2),
        _ => o
    };

    /// <summary>
    /// Reports each reference held directly, without following it.
    /// </summary>
    internal static void refs(O o, System.Action<int> f)
    {
        switch (o)
        {
            case O._Indirect i: f(i._Indirect1); break;
            case O._Array a: foreach (var x in a._Array1) refs(x, f); break;
            case O._Dictionary d: foreach (var kv in d._Dictionary1) refs(kv.Item2, f); break;
            case O._Stream s: refs(s._Stream1, f); break;
        }
    }

    public static string random_id()
    {
        var b = new byte[16];
        System.Security.Cryptography.RandomNumberGenerator.Fill(b);
        return Encoding.Latin1.GetString(b);
    }

    public static void pdf_to_file_options(bool linearize, Option<encryption> enc, bool make_id, Pdf.pdfdoc pdf, string filename)
    {
        var trailer = Pdf.mkdict(Pdf.dict_of(pdf._trailerdict).Where(kv => kv.Item1 == "/Info" || kv.Item1 == "/ID" || kv.Item1 == "/Encrypt")
            .Select(kv => (kv.Item1, kv.Item2)).Prepend(("/Root", new O._Indirect(pdf._root))).ToArray());
        // An /ID is added when requested or when encrypting a document without one; both halves
        // use the same random string.
        if (make_id || (enc != null && Pdf.find(pdf, "/ID", trailer) == null))
        {
            var id = new O._String(random_id());
            trailer = Pdf.add_dict_entry(trailer, "/ID", Pdf.mkarray(new O[] { id, id }));
        }
        var map = new System.Collections.Generic.Dictionary<int, int>();
        var order = new System.Collections.Generic.List<int>();
        var todo = new System.Collections.Generic.Queue<int>();
        // Numbers each object present in the document in first-visit order, so unreachable objects
        // are dropped and references to absent ones later become null.
        void visit(int n) { if (!map.ContainsKey(n) && (pdf._objects.parsed.ContainsKey(n) || pdf._objects.pending.ContainsKey(n))) { map[n] = order.Count + 1; order.Add(n); todo.Enqueue(n); } }
        refs(trailer, visit);
        while (todo.Count > 0) refs(Pdf.lookup_obj(pdf, todo.Dequeue()), visit);
        // Slot 0 stays null so an object's index equals its new number.
        var objs = order.Select(n => renumber(Pdf.lookup_obj(pdf, n), map)).Prepend(null).ToArray();
        trailer = renumber(trailer, map);
        // Encryption runs after renumbering, on the final object numbers.
        if (enc != null) trailer = Pdfcrypt.encrypt_objects(enc._Some1, objs, trailer);
        // /Size counts object 0, so it equals the array length.
        trailer = Pdf.add_dict_entry(trailer, "/Size", new O._Integer(objs.Length));
        // Every char written is below 256, so sb.Length equals the byte offset after Latin-1
        // encoding, even with the high characters of the binary comment line.
        var sb = new StringBuilder($"%PDF-{pdf._major}.{pdf._minor}\n%\u00e2\u00e3\u00cf\u00d3\n");
        var offsets = new long[objs.Length];
        for (int i = 1; i < objs.Length; i++)
        {
            offsets[i] = sb.Length;
            sb.Append(i).Append(" 0 obj\n");
            write_obj(sb, objs[i]);
            sb.Append("\nendobj\n");
        }
        long xref = sb.Length;
        // Each entry is exactly 20 bytes; object 0 heads the free list.
        sb.Append("xref\n0 ").Append(objs.Length).Append("\n0000000000 65535 f \n");
        for (int i = 1; i < objs.Length; i++) sb.Append(offsets[i].ToString("D10")).Append(" 00000 n \n");
        sb.Append("trailer\n");
        write_obj(sb, trailer);
        sb.Append("\nstartxref\n").Append(xref).Append("\n%%EOF\n");
        var bytes = Encoding.Latin1.GetBytes(sb.ToString());
        if (!linearize) { File.WriteAllBytes(filename, bytes); return; }
        var tmp = Path.GetTempFileName();
        try
        {
            File.WriteAllBytes(tmp, bytes);
            // Exit code 3, qpdf's warning status, is accepted; the temporary file is deleted
            // whatever the outcome.
            using var q = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("qpdf") { ArgumentList = { "--linearize", "--password=" + enc?._Some1._user_password, tmp, filename }, RedirectStandardError = true });
            q.StandardError.ReadToEnd();
            q.WaitForExit();
            if (q.ExitCode != 0 && q.ExitCode != 3) throw new Pdfcodec.PdfException("qpdf --linearize failed");
        }
        finally { File.Delete(tmp); }
    }
}
