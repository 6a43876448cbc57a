/*
 * Checks that encryption and decryption round-trip against qpdf. The library encrypts with each
 * method and qpdf verifies the result, and qpdf encrypts files that the library then reads and
 * decrypts. A wrong user or owner password must raise Cpdflib_errorException.
 */
using System.Linq;
using Xunit;
using static Helpers;

public class EncryptionTests
{
    static string Source()
    {
        var pdf = Cpdflib.FromFile(Data("three_os.pdf"));
        // The title contains parentheses, which must be escaped inside a PDF string, so it also
        // tests string handling through encryption.
        pdf.trailerdict = Pdf.add_dict_entry(pdf.trailerdict, "/Info", new Pdf.pdfobject._Indirect(Pdf.addobj(pdf, Pdf.mkdict(("/Title", new Pdf.pdfobject._String("Secret (1)"))))));
        var f = Tmp(".pdf");
        Cpdflib.ToFile(pdf, f, false, false);
        return f;
    }

    static void PagesBack(Pdf.pdfdoc pdf)
    {
        Assert.Equal("Secret (1)", ((Pdf.pdfobject._String)Pdf.find(pdf, "/Title", Pdf.trailer_find(pdf, "/Info")))._String1);
        Assert.False(Cpdflib.IsEncrypted(pdf));
        Assert.Equal(3, Cpdflib.Pages(pdf));
        Assert.Contains("(Page 1) Tj", Content(pdf, 1));
    }

    [Fact]
    public void EncryptEachMethodThenDecrypt()
    {
        var methods = new[] { Pdfwrite.encryption_method.PDF40bit, Pdfwrite.encryption_method.PDF128bit, Pdfwrite.encryption_method.AES128bit };
        foreach (var m in methods)
        {
            var f = Tmp(".pdf");
            // Only the AES run is linearised, which the qpdf check below confirms. NoCopy and
            // NoEdit restrict extraction but leave printing allowed.
            Cpdflib.ToFileEncrypted(Cpdflib.FromFile(Source()), m, new[] { Pdfcrypt.permission.NoCopy, Pdfcrypt.permission.NoEdit }, "owner", "user", m == methods[2], false, f);
            var (code, output) = Run("qpdf", "--password=user", "--check", f);
            Assert.True(code == 0, output);
            Assert.Equal(m == methods[2], output.Contains("is linearized"));
            var show = Run("qpdf", "--password=user", "--show-encryption", f).output;
            Assert.Contains("extract for any purpose: not allowed", show);
            Assert.Contains("print high resolution: allowed", show);
            var back = Cpdflib.FromFile(f);
            Assert.True(Cpdflib.IsEncrypted(back));
            // The same encrypted document must decrypt with the user password and also with the
            // owner password.
            PagesBack(Cpdflib.DecryptPdf(back, "user"));
            PagesBack(Cpdflib.DecryptPdfOwner(back, "owner"));
        }
    }

    [Fact]
    public void ReadFilesQpdfEncrypted()
    {
        foreach (var how in new[] { "40", "128 --use-aes=n", "128 --use-aes=y" })
        {
            var f = Tmp(".pdf");
            // Each option string is split into separate qpdf arguments. Object streams are also
            // generated, so the reader has to handle those as well.
            Assert.Equal(0, Run("qpdf", new[] { "--allow-weak-crypto", "--object-streams=generate", "--encrypt", "user", "owner" }.Concat(how.Split(' ')).Concat(new[] { "--", Source(), f }).ToArray()).code);
            var pdf = Cpdflib.FromFileDecrypt("user", f);
            Assert.True(Cpdflib.IsEncrypted(pdf));
            PagesBack(Cpdflib.DecryptPdf(pdf, "user"));
            PagesBack(Cpdflib.DecryptPdfOwner(pdf, "owner"));
        }
    }

    [Fact]
    public void WrongPasswordsAreErrors()
    {
        var f = Tmp(".pdf");
        Run("qpdf", "--encrypt", "user", "owner", "128", "--use-aes=y", "--", Data("three_os.pdf"), f);
        Assert.Throws<Cpdflib.Cpdflib_errorException>(() => Cpdflib.FromFileDecrypt("bad", f));
        var pdf = Cpdflib.FromFileDecrypt("user", f);
        // Each password is rejected where the other kind is required.
        Assert.Throws<Cpdflib.Cpdflib_errorException>(() => Cpdflib.DecryptPdf(pdf, "owner"));
        Assert.Throws<Cpdflib.Cpdflib_errorException>(() => Cpdflib.DecryptPdfOwner(pdf, "user"));
    }
}
