using Microsoft.FSharp.Collections;

public static partial class Cpdf
{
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

    public static Pdf.pdfdoc scale_pdf(double sx, double sy, Pdf.pdfdoc pdf, List<int> range) => throw new System.NotImplementedException("#E");
    public static Pdf.pdfdoc scale_to_fit_pdf<T>(double input_scale, double w, double h, T op, Pdf.pdfdoc pdf, List<int> range) => throw new System.NotImplementedException("#E");
    public static Pdf.pdfdoc scale_contents(position pos, double scale, Pdf.pdfdoc pdf, List<int> range) => throw new System.NotImplementedException("#E");
    public static Pdf.pdfdoc shift_pdf(double dx, double dy, Pdf.pdfdoc pdf, List<int> range) => throw new System.NotImplementedException("#E");
    public static Pdf.pdfdoc rotate_pdf(int angle, Pdf.pdfdoc pdf, List<int> range) => throw new System.NotImplementedException("#E");
    public static Pdf.pdfdoc rotate_pdf_by(int angle, Pdf.pdfdoc pdf, List<int> range) => throw new System.NotImplementedException("#E");
    public static Pdf.pdfdoc rotate_contents(double angle, Pdf.pdfdoc pdf, List<int> range) => throw new System.NotImplementedException("#E");
    public static Pdf.pdfdoc upright(List<int> range, Pdf.pdfdoc pdf) => throw new System.NotImplementedException("#E");
    public static Pdf.pdfdoc hflip_pdf(Pdf.pdfdoc pdf, List<int> range) => throw new System.NotImplementedException("#E");
    public static Pdf.pdfdoc vflip_pdf(Pdf.pdfdoc pdf, List<int> range) => throw new System.NotImplementedException("#E");
    public static Pdf.pdfdoc crop_pdf(double x, double y, double w, double h, Pdf.pdfdoc pdf, List<int> range) => throw new System.NotImplementedException("#E");
    public static Pdf.pdfdoc remove_cropping_pdf(Pdf.pdfdoc pdf, List<int> range) => throw new System.NotImplementedException("#E");
    public static Pdf.pdfdoc set_mediabox(double x, double y, double w, double h, Pdf.pdfdoc pdf, List<int> range) => throw new System.NotImplementedException("#E");
    public static Pdf.pdfdoc twoup(Pdf.pdfdoc pdf) => throw new System.NotImplementedException("#E");
    public static Pdf.pdfdoc twoup_stack(Pdf.pdfdoc pdf) => throw new System.NotImplementedException("#E");
    public static Pdf.pdfdoc padbefore(List<int> range, Pdf.pdfdoc pdf) => throw new System.NotImplementedException("#E");
    public static Pdf.pdfdoc padafter(List<int> range, Pdf.pdfdoc pdf) => throw new System.NotImplementedException("#E");
}
