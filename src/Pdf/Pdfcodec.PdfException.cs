/*
 * Gives PdfException value equality and ordering based on its data0 string. Comparison with any
 * other exception type falls back to comparing type names.
 */
using Microsoft.FSharp.Core;

public static partial class Pdfcodec
{
    public partial class PdfException : System.Exception, IStructuralHash, System.IComparable
    {
        public int CompareTo(System.Exception obj)
        {
            // Different exception types sort by full type name, compared ordinally.
            if (!Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.TypeTestGeneric<Pdfcodec.PdfException>(obj))
                return string.CompareOrdinal(this.GetType().ToString(), obj.GetType().ToString());
            // Same type: data0 decides by ordinal comparison, so "B" sorts before "a".
            return string.CompareOrdinal(this.data0, ((PdfException)obj).data0);
        }

        internal bool Equals(System.Exception obj)
        {
            if (!Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.TypeTestGeneric<Pdfcodec.PdfException>(obj))
                return false;
            return string.Equals(this.data0, ((PdfException)obj).data0);
        }

        public override bool Equals(object obj)
        {
            // Anything that is not an exception is unequal; exceptions go to the typed overload,
            // which needs PdfException with equal data0.
            if (!Microsoft.FSharp.Core.LanguagePrimitives.IntrinsicFunctions.TypeTestGeneric<System.Exception>(obj))
                return false;
            return Equals((System.Exception)obj);
        }
    }
}
