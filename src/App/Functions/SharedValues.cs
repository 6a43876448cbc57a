/*
 * Holds shared read-only defaults: a demo flag, standard paper sizes in portrait and landscape,
 * and five basic colors. The landscape sizes are computed from the portrait ones when the class is
 * first initialized.
 */
using Microsoft.FSharp.Core;
using unit = Units.unit;

namespace App.Functions
{
    internal static class SharedValues
    {
        /// <summary>
        /// A Ref cell, so the readonly field fixes which cell is shared while callers can still
        /// change its contents; it starts as true.
        /// </summary>
        internal static readonly Ref<bool> Demo = new Ref<bool>(true);
        /// <summary>
        /// Each portrait size gives the shorter side first, then the longer one, in the stated
        /// unit.
        /// </summary>
        internal static readonly Paper.papersize A0Portrait = new Paper.papersize(unit.Millimetre, 841, 1189);
        internal static readonly Paper.papersize A1Portrait = new Paper.papersize(unit.Millimetre, 594, 841);
        internal static readonly Paper.papersize A2Portrait = new Paper.papersize(unit.Millimetre, 420, 594);
        internal static readonly Paper.papersize A3Portrait = new Paper.papersize(unit.Millimetre, 297, 420);
        internal static readonly Paper.papersize A4Portrait = new Paper.papersize(unit.Millimetre, 210, 297);
        internal static readonly Paper.papersize A5Portrait = new Paper.papersize(unit.Millimetre, 148, 210);
        internal static readonly Paper.papersize UsLetterPortrait = new Paper.papersize(unit.Inch, 8.5, 11);
        internal static readonly Paper.papersize UsLegalPortrait = new Paper.papersize(unit.Inch, 8.5, 14);
        /// <summary>
        /// These must stay below the portrait fields: static initializers run in textual order, so
        /// moving them up would hand Paper.landscape unset values.
        /// </summary>
        internal static readonly Paper.papersize A0Landscape = Paper.landscape(A0Portrait);
        internal static readonly Paper.papersize A1Landscape = Paper.landscape(A1Portrait);
        internal static readonly Paper.papersize A2Landscape = Paper.landscape(A2Portrait);
        internal static readonly Paper.papersize A3Landscape = Paper.landscape(A3Portrait);
        internal static readonly Paper.papersize A4Landscape = Paper.landscape(A4Portrait);
        internal static readonly Paper.papersize A5Landscape = Paper.landscape(A5Portrait);
        internal static readonly Paper.papersize UsLetterLandscape = Paper.landscape(UsLetterPortrait);
        internal static readonly Paper.papersize UsLegalLandscape = Paper.landscape(UsLegalPortrait);
        /// <summary>
        /// Each channel is 0 or 1 here, White being all ones and Black all zeros.
        /// </summary>
        internal static readonly Cpdflib.color White = new Cpdflib.color(1, 1, 1), Black = new Cpdflib.color(0, 0, 0),
            Red = new Cpdflib.color(1, 0, 0), Green = new Cpdflib.color(0, 1, 0), Blue = new Cpdflib.color(0, 0, 1);
    }
}
