using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

public static partial class Cpdf
{
    public sealed class orientation
    {
        orientation() { }
        public static readonly orientation Horizontal = new orientation();
    }

    public static Pdf.pdfdoc stamp(bool over, List<int> range, Pdf.pdfdoc source, Pdf.pdfdoc pdf) => throw new System.NotImplementedException("#F");
    public static Pdf.pdfdoc combine_pages(Pdf.pdfdoc under, Pdf.pdfdoc over) => throw new System.NotImplementedException("#F");
    public static Pdf.pdfdoc addtexts(double linewidth, bool outline, bool fast, string fontname, Option<Pdftext.standard_font> font, int bates,
        double r, double g, double b, position pos, double linespacing, double fontsize, bool shorterside, bool underneath, string text,
        List<int> range, orientation orientation, bool cropbox, Pdf.pdfdoc pdf) => throw new System.NotImplementedException("#F");
    public static Pdf.pdfdoc draft(bool boxes, List<int> range, Pdf.pdfdoc pdf) => throw new System.NotImplementedException("#F");
    public static Pdf.pdfdoc blackfills(List<int> range, Pdf.pdfdoc pdf) => throw new System.NotImplementedException("#F");
    public static Pdf.pdfdoc blacklines(List<int> range, Pdf.pdfdoc pdf) => throw new System.NotImplementedException("#F");
    public static Pdf.pdfdoc thinlines(List<int> range, double thickness, Pdf.pdfdoc pdf) => throw new System.NotImplementedException("#F");
    public static Pdf.pdfdoc presentation(List<int> range, Option<string> transition, Option<double> duration, bool vertical, bool outward, int direction, double effect_duration, Pdf.pdfdoc pdf) => throw new System.NotImplementedException("#F");
}
