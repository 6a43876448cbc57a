using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

public static class Pdfcrypt
{
    public sealed class permission
    {
        public readonly int Tag;
        permission(int tag) { Tag = tag; }
        public static readonly permission NoEdit = new permission(0), NoPrint = new permission(1), NoCopy = new permission(2), NoAnnot = new permission(3),
            NoForms = new permission(4), NoExtract = new permission(5), NoAssemble = new permission(6), NoHqPrint = new permission(7);
    }

    internal static Pdf.pdfobject decrypt_objstm(Pdf.pdfdoc pdf, Option<string> upw, int num, Pdf.pdfobject s) => Pdf.trailer_find(pdf, "/Encrypt") == null ? s : throw new System.NotImplementedException("#C");

    internal static Pdf.pdfobject encrypt_objects(Pdfwrite.encryption enc, Pdf.pdfobject[] objs, Pdf.pdfobject trailer) => throw new System.NotImplementedException("#C");

    public static bool is_encrypted(Pdf.pdfdoc pdf) => throw new System.NotImplementedException("#C");
    public static Tuple<Option<Pdf.pdfdoc>, List<permission>> decrypt_pdf(string user_pw, Pdf.pdfdoc pdf) => throw new System.NotImplementedException("#C");
    public static Option<Pdf.pdfdoc> decrypt_pdf_owner(string owner_pw, Pdf.pdfdoc pdf) => throw new System.NotImplementedException("#C");
}
