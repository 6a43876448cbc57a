/*
 * Stores length units as points per unit, and convert multiplies by from.Points / to.Points. One
 * inch is 72 points, so 8.5 inches gives 612. Paper sizes keep their unit and report their width
 * and height in points, and landscape swaps the two sides.
 */
using Microsoft.FSharp.Core;

public static class Units
{
    public sealed class unit
    {
        public readonly int Tag; readonly double points;
        unit(int tag, double points) { Tag = tag; this.points = points; }
        /// <summary>
        /// A centimetre is 72/2.54, about 28.35 points.
        /// </summary>
        public static readonly unit PdfPoint = new unit(0, 1.0), Inch = new unit(1, 72.0), Centimetre = new unit(2, 72.0 / 2.54), Millimetre = new unit(3, 72.0 / 25.4);
        internal double Points => points;
    }

    sealed class Converter : FastFunc<double, double>
    {
        readonly double factor;
        public Converter(double factor) { this.factor = factor; }
        public override double Invoke(double x) => x * factor;
    }

    public static FastFunc<double, double> convert(double dpi, unit from, unit to) => new Converter(from.Points / to.Points);
}

public static class Paper
{
    public sealed class papersize
    {
        public readonly Units.unit unit; public readonly double w, h;
        public papersize(Units.unit unit, double w, double h) { this.unit = unit; this.w = w; this.h = h; }
    }

    public static papersize landscape(papersize p) => new papersize(p.unit, p.h, p.w);
    public static double width(papersize p) => Units.convert(0.0, p.unit, Units.unit.PdfPoint).Invoke(p.w);
    public static double height(papersize p) => Units.convert(0.0, p.unit, Units.unit.PdfPoint).Invoke(p.h);
}
