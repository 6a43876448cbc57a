public static class Pdftext
{
    public sealed class standard_font
    {
        public readonly int Tag;
        standard_font(int tag) { Tag = tag; }
        public static readonly standard_font TimesRoman = new(0), TimesBold = new(1), TimesItalic = new(2), TimesBoldItalic = new(3),
            Helvetica = new(4), HelveticaBold = new(5), HelveticaOblique = new(6), HelveticaBoldOblique = new(7),
            Courier = new(8), CourierBold = new(9), CourierOblique = new(10), CourierBoldOblique = new(11), Symbol = new(12), ZapfDingbats = new(13);
    }

    static readonly string[] names = { "Times-Roman", "Times-Bold", "Times-Italic", "Times-BoldItalic", "Helvetica", "Helvetica-Bold", "Helvetica-Oblique",
        "Helvetica-BoldOblique", "Courier", "Courier-Bold", "Courier-Oblique", "Courier-BoldOblique", "Symbol", "ZapfDingbats" };

    static readonly int[][] widths = { null, null, null, null,
        new[] { 278,278,355,556,556,889,667,222,333,333,389,584,278,333,278,278,556,556,556,556,556,556,556,556,556,556,278,278,584,584,584,556,1015,667,667,722,722,667,611,778,722,278,500,667,556,833,722,778,667,778,722,667,611,722,667,944,667,667,611,278,278,278,469,556,222,556,556,500,556,556,278,556,556,222,222,500,222,833,556,556,556,556,333,500,278,556,500,722,500,500,500,334,260,334,584 } };

    public static int textwidth(standard_font f, string s) => System.Linq.Enumerable.Sum(s, c => c >= 32 && c < 127 ? widths[f.Tag][c - 32] : 0);

    public static string string_of_standard_font(standard_font f) => "/" + names[f.Tag];
}
