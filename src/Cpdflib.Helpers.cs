/*
 * Library glue: copies one document's fields onto another, rethrows any exception as
 * Cpdflib_errorException carrying only its message, and lists every page number from 1.
 */
using Microsoft.FSharp.Collections;

public static partial class Cpdflib
{
    public partial class Cpdflib_errorException
    {
        public int CompareTo(object obj) => CompareTo((System.Exception)obj);
    }

    internal static void update_pdf(Pdf.pdfdoc from, Pdf.pdfdoc to)
    {
        to.major = from.major; to.minor = from.minor; to.root = from.root; to.objects = from.objects; to.trailerdict = from.trailerdict;
    }

    internal static T error<T>(System.Exception e) => throw new Cpdflib_errorException(e.Message);

    internal static List<int> list_all(Pdf.pdfdoc pdf) => Utility.ilist(1, Pages(pdf));
}
