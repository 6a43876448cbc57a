using Microsoft.FSharp.Collections;

public static partial class Cpdf
{
    public static Pdf.pdfdoc merge_pdfs<T>(bool retain_numbering, bool remove_duplicate_fonts, List<T> names, List<Pdf.pdfdoc> pdfs, List<List<int>> ranges) => throw new System.NotImplementedException("#D");
    public static List<Pdfmarks.bookmark> list_bookmarks_parsed(bool fast, List<int> range, Pdf.pdfdoc pdf) => throw new System.NotImplementedException("#D");
    public static List<Pdf.pdfdoc> split_on_bookmarks(Pdf.pdfdoc pdf, int level) => throw new System.NotImplementedException("#D");
}
