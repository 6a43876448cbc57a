/*
 * Converts page content between bytes and a list of (operands, operator) pairs. parse collects
 * operands until it reads a word starting with a letter (other than true, false or null) or a
 * quote, and that word ends one operation.
 */
using System.Linq;
using System.Collections.Generic;
using O = Pdf.pdfobject;
using Op = System.ValueTuple<Pdf.pdfobject[], string>;

public static class Pdfops
{
    /// <summary>
    /// A newline after each decoded stream keeps tokens at stream boundaries apart.
    /// </summary>
    public static byte[] content(Pdf.pdfdoc pdf, IEnumerable<O> streams) =>
        streams.SelectMany(c => Pdfcodec.decode_data(pdf, Pdf.direct(pdf, c)).Append((byte)'\n')).ToArray();

    public static List<Op> parse(byte[] b)
    {
        var l = new Pdfread.lexer(b, 0);
        var ops = new List<Op>();
        var args = new List<O>();
        for (l.skip(); l.peek >= 0; l.skip())
        {
            int s = l.pos;
            var w = l.word();
            if (!(char.IsLetter(w[0]) && w is not ("true" or "false" or "null") || w[0] is '\'' or '"')) { l.pos = s; args.Add(Pdfread.parse(l, null)); continue; }
            // An inline image is kept whole: its dictionary is skipped up to ID, then the scan
            // looks for EI with whitespace before it and whitespace or the end after it. The raw
            // BI to EI text becomes the operator.
            if (w == "BI")
            {
                for (l.skip(); !(l.peek == 'I' && b[l.pos + 1] == 'D'); l.skip()) Pdfread.parse(l, null);
                int e = l.pos + 3;
                while (!(Pdfread.lexer.white(b[e - 1]) && b[e] == 'E' && b[e + 1] == 'I' && (e + 2 == b.Length || Pdfread.lexer.white(b[e + 2])))) e++;
                l.pos = e + 2;
                w = System.Text.Encoding.Latin1.GetString(b, s, l.pos - s);
            }
            ops.Add((args.ToArray(), w));
            args.Clear();
        }
        return ops;
    }

    /// <summary>
    /// Each operand is followed by a space, and operations are joined by newlines.
    /// </summary>
    public static byte[] write(IEnumerable<Op> ops) =>
        System.Text.Encoding.Latin1.GetBytes(string.Join("\n", ops.Select(o => string.Concat(o.Item1.Select(a => Pdfwrite.string_of_pdf(a) + " ")) + o.Item2)));
}
