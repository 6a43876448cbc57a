using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

public static partial class Cpdf
{
    public static FastFunc<string, string> get_info(bool raw, Pdf.pdfdoc pdf) => throw new System.NotImplementedException("#G");
    public static Pdf.pdfdoc set_pdf_info(Tuple<string, Pdf.pdfobject, int> entry, Pdf.pdfdoc pdf) => throw new System.NotImplementedException("#G");
    public static string expand_date(string date) => throw new System.NotImplementedException("#G");
    public static Pdf.pdfdoc set_page_layout(Pdf.pdfdoc pdf, string layout) => throw new System.NotImplementedException("#G");
    public static Pdf.pdfdoc set_page_mode(Pdf.pdfdoc pdf, string mode) => throw new System.NotImplementedException("#G");
    public static Pdf.pdfdoc set_viewer_preference(Tuple<string, Pdf.pdfobject, int> entry, Pdf.pdfdoc pdf) => throw new System.NotImplementedException("#G");
    public static Pdf.pdfdoc set_metadata(bool keepversion, string filename, Pdf.pdfdoc pdf) => throw new System.NotImplementedException("#G");
    public static Pdf.pdfdoc set_metadata_from_bytestream(bool keepversion, byte[] data, Pdf.pdfdoc pdf) => throw new System.NotImplementedException("#G");
    public static byte[] get_metadata(Pdf.pdfdoc pdf) => throw new System.NotImplementedException("#G");
    public static Pdf.pdfdoc remove_metadata(Pdf.pdfdoc pdf) => throw new System.NotImplementedException("#G");
    public static Pdf.pdfdoc attach_file(bool keepversion, Pdf.pdfdoc pdf, string filename) => throw new System.NotImplementedException("#G");
    public static Pdf.pdfdoc remove_attached_files(Pdf.pdfdoc pdf) => throw new System.NotImplementedException("#G");
    public static List<Tuple<int, string>> get_annotations(Pdf.pdfdoc pdf) => throw new System.NotImplementedException("#G");
    public static Pdf.pdfdoc copy_annotations(List<int> range, Pdf.pdfdoc from, Pdf.pdfdoc to) => throw new System.NotImplementedException("#G");
    public static Pdf.pdfdoc remove_annotations(List<int> range, Pdf.pdfdoc pdf) => throw new System.NotImplementedException("#G");
    public static List<Tuple<int, string, string, string, string>> list_fonts(Pdf.pdfdoc pdf) => throw new System.NotImplementedException("#G");
    public static Pdf.pdfdoc copy_id(bool keepversion, Pdf.pdfdoc from, Pdf.pdfdoc to) => throw new System.NotImplementedException("#G");
}
