/*
 * Shared test helpers. They convert between arrays and F# lists, locate the data files, and create
 * unique temporary files in one directory, which is deleted when the process exits. They run
 * external tools such as qpdf, do checked write-and-reload round trips, read decoded page content,
 * and wrap C# lambdas as FastFunc closures.
 */
using System.Linq;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;

static class Helpers
{
    public static List<T> ListOf<T>(params T[] xs) => ArrayModule.to_list(xs);
    public static T[] ArrayOf<T>(List<T> l) => ArrayModule.of_list(l);
    public static string Data(string name) => System.IO.Path.Combine(System.AppContext.BaseDirectory, "data", name);
    /// <summary>
    /// The directory is created once per test run, and every Tmp path lives inside it.
    /// </summary>
    static readonly string dir = System.IO.Directory.CreateTempSubdirectory("cpdflib-").FullName;
    static Helpers() => System.AppDomain.CurrentDomain.ProcessExit += (_, _) => System.IO.Directory.Delete(dir, true);
    /// <summary>
    /// A fresh GUID prefix keeps names unique, so the name argument acts only as a suffix or
    /// extension.
    /// </summary>
    public static string Tmp(string name) => System.IO.Path.Combine(dir, System.Guid.NewGuid().ToString("N") + name);
    public static (int code, string output) Run(string cmd, params string[] args)
    {
        var psi = new System.Diagnostics.ProcessStartInfo(cmd) { RedirectStandardOutput = true, RedirectStandardError = true };
        foreach (var a in args) psi.ArgumentList.Add(a);
        var p = System.Diagnostics.Process.Start(psi);
        // The output combines stdout followed by stderr, so an assertion message shows both.
        var output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
        p.WaitForExit();
        return (p.ExitCode, output);
    }
    public static Pdf.pdfdoc Three() => Cpdflib.FromFile(Data("three.pdf"));
    public static string Written(Pdf.pdfdoc pdf, bool linearize = false, bool make_id = false)
    {
        var f = Tmp(".pdf");
        // Any file written here must pass qpdf --check before the caller gets its path.
        Cpdflib.ToFile(pdf, f, linearize, make_id);
        var (code, output) = Run("qpdf", "--check", f);
        Xunit.Assert.True(code == 0, output);
        return f;
    }
    public static Pdf.pdfdoc Back(Pdf.pdfdoc pdf) => Cpdflib.FromFile(Written(pdf));
    public static Pdfdoc.page Page(Pdf.pdfdoc pdf, int n) => Pdfdoc.pages_of_pagetree(pdf).ElementAt(n - 1);
    public static string Content(Pdf.pdfdoc pdf, int n) =>
        string.Concat(Page(pdf, n)._content.Select(c => System.Text.Encoding.Latin1.GetString(Pdfcodec.decode_data(pdf, Pdf.direct(pdf, c))) + "\n"));
    public sealed class Fun<T, U> : FastFunc<T, U>
    {
        readonly System.Func<T, U> f;
        public Fun(System.Func<T, U> f) { this.f = f; }
        public override U Invoke(T a) => f(a);
    }
    /// <summary>
    /// Curries a two-argument lambda into the nested FastFunc form that the list functions expect.
    /// </summary>
    public static FastFunc<T, FastFunc<U, V>> Fun2<T, U, V>(System.Func<T, U, V> f) => new Fun<T, FastFunc<U, V>>(a => new Fun<U, V>(b => f(a, b)));
}
