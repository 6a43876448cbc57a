/*
 * Implements password-based encryption of PDF documents with RC4 or AES-CBC. It checks a user or
 * owner password against the /Encrypt dictionary, derives the file key, and decrypts or encrypts
 * each object's strings and stream data. Reading goes rn, then auth (file_key, then u_of compared
 * with /U), then crypt on each object. The owner path first recovers the padded user password from
 * /O by running rounds backwards. Writing computes /O, the file key and /U the same way and
 * returns a trailer carrying a new /Encrypt dictionary.
 */
using System.Linq;
using System.Security.Cryptography;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using O = Pdf.pdfobject;

public static class Pdfcrypt
{
    /// <summary>
    /// Tag indexes bits, which gives the permission's 1-based position in the /P flags.
    /// </summary>
    public sealed class permission
    {
        public readonly int Tag;
        permission(int tag) { Tag = tag; }
        public static readonly permission NoEdit = new permission(0), NoPrint = new permission(1), NoCopy = new permission(2), NoAnnot = new permission(3),
            NoForms = new permission(4), NoExtract = new permission(5), NoAssemble = new permission(6), NoHqPrint = new permission(7);
    }

    static readonly permission[] all = { permission.NoEdit, permission.NoPrint, permission.NoCopy, permission.NoAnnot, permission.NoForms, permission.NoExtract, permission.NoAssemble, permission.NoHqPrint };
    /// <summary>
    /// These are used as 1 &lt;&lt; bits[tag] - 1, and subtraction binds first, so NoPrint at bit 3
    /// is mask 4.
    /// </summary>
    static readonly int[] bits = { 4, 3, 5, 6, 9, 10, 11, 12 };
    static readonly byte[] padding = System.Convert.FromHexString("28BF4E5E4E758A4164004E56FFFA01082E2E00B6D0683E802F0CA9FE6453697A");
    /// <summary>
    /// A weakly keyed set of objects that decrypt must leave untouched; an entry vanishes when its
    /// object does.
    /// </summary>
    static readonly System.Runtime.CompilerServices.ConditionalWeakTable<O, O> plains = new();

    static byte[] B(string s) => System.Text.Encoding.Latin1.GetBytes(s);
    static string S(byte[] b) => System.Text.Encoding.Latin1.GetString(b);
    /// <summary>
    /// Takes the Latin-1 bytes of the password, follows them with the padding table and cuts the
    /// result to 32 bytes. Long passwords are therefore truncated, and an empty password gives the
    /// table itself.
    /// </summary>
    static byte[] pad(string pw) => B(pw).Concat(padding).Take(32).ToArray();

    /// <summary>
    /// Plain RC4: a key schedule over the repeated key bytes, then a keystream XORed with the data.
    /// The same call both encrypts and decrypts.
    /// </summary>
    static byte[] rc4(byte[] k, byte[] d)
    {
        var s = Enumerable.Range(0, 256).Select(i => (byte)i).ToArray();
        for (int i = 0, j = 0; i < 256; i++) { j = (j + s[i] + k[i % k.Length]) & 255; (s[i], s[j]) = (s[j], s[i]); }
        var r = new byte[d.Length];
        for (int n = 0, i = 0, j = 0; n < d.Length; n++)
        {
            i = (i + 1) & 255; j = (j + s[i]) & 255; (s[i], s[j]) = (s[j], s[i]);
            r[n] = (byte)(d[n] ^ s[(s[i] + s[j]) & 255]);
        }
        return r;
    }

    static byte[] rounds(byte[] k, byte[] d, int r, bool down)
    {
        // Revision 2 makes one pass and later revisions make 20, each XORing every key byte with
        // the pass index. With down set, the indices run from 19 to 0, which undoes an upward run.
        for (int i = 0, c = r == 2 ? 1 : 20; i < c; i++) d = rc4(k.Select(b => (byte)(b ^ (down ? c - 1 - i : i))).ToArray(), d);
        return d;
    }

    static byte[] owner_key(string opw, int r, int n)
    {
        var h = MD5.HashData(pad(opw));
        // From revision 3 on, the digest is rehashed 50 times before being cut to n bytes.
        if (r >= 3) for (int i = 0; i < 50; i++) h = MD5.HashData(h);
        return h[..n];
    }

    static byte[] file_key(byte[] upad, byte[] o, int p, byte[] id, int r, int n)
    {
        // The hash input is the padded password, the /O string, the four bytes BitConverter gives
        // for P, and the first ID string.
        var h = MD5.HashData(upad.Concat(o).Concat(System.BitConverter.GetBytes(p)).Concat(id).ToArray());
        // Unlike owner_key, each rehash here takes only the first n bytes of the previous digest.
        if (r >= 3) for (int i = 0; i < 50; i++) h = MD5.HashData(h[..n]);
        return h[..n];
    }

    /// <summary>
    /// Revision 2 gives 32 bytes of RC4 output. Later revisions give 16 bytes from the rounds plus
    /// 16 zero bytes, which is why auth compares only 16 bytes for them.
    /// </summary>
    static byte[] u_of(byte[] key, byte[] id, int r) =>
        r == 2 ? rc4(key, padding) : rounds(key, MD5.HashData(padding.Concat(id).ToArray()), r, false).Concat(new byte[16]).ToArray();

    static byte[] cipher(bool enc, byte[] k, bool aes, byte[] d)
    {
        if (!aes) return rc4(k, d);
        using var a = Aes.Create();
        a.Key = k;
        // Decryption reads the first 16 bytes as the IV. Input shorter than 32 bytes cannot hold
        // an IV and one block, so it gives an empty result.
        if (!enc) return d.Length < 32 ? new byte[0] : a.DecryptCbc(d[16..], d[..16]);
        var iv = RandomNumberGenerator.GetBytes(16);
        return iv.Concat(a.EncryptCbc(d, iv)).ToArray();
    }

    static O crypt(bool enc, byte[] key, bool aes, int num, O o)
    {
        // The object key hashes the file key, the first three BitConverter bytes of the object
        // number, two zero bytes and, for AES, the bytes of "sAlT". It keeps the key length plus 5
        // bytes, capped at 16: a 5-byte key gives 10 and a 16-byte key gives 16.
        var k = MD5.HashData(key.Concat(System.BitConverter.GetBytes(num).Take(3)).Concat(new byte[2]).Concat(aes ? B("sAlT") : new byte[0]).ToArray())[..System.Math.Min(key.Length + 5, 16)];
        // Only string values and stream data change, and a stream's dictionary is walked too.
        // Dictionary keys, names, numbers and references pass through unchanged.
        O f(O x) => x switch
        {
            O._String s => new O._String(S(cipher(enc, k, aes, B(s._String1)))),
            O._Array a => Pdf.mkarray(a._Array1.Select(f)),
            O._Dictionary d => new O._Dictionary(ListModule.of_seq(d._Dictionary1.Select(kv => new Tuple<string, O>(kv.Item1, f(kv.Item2))))),
            O._Stream s => new O._Stream(f(s._Stream1), cipher(enc, k, aes, s._Stream2)),
            _ => x
        };
        return f(o);
    }

    /// <summary>
    /// A missing key gives d, and a present value that is not a number throws from getnum.
    /// </summary>
    static int num(Pdf.pdfdoc pdf, O e, string k, int d) => Pdf.find(pdf, k, e) is O x ? (int)(long)Pdf.getnum(x) : d;
    static byte[] str(Pdf.pdfdoc pdf, O e, string k) => Pdf.find(pdf, k, e) is O._String s ? B(s._String1) : new byte[0];
    static byte[] id0(Pdf.pdfdoc pdf, O trailer) => Pdf.array_items(pdf, Pdf.find(pdf, "/ID", trailer)).FirstOrDefault() is O._String s ? B(s._String1) : new byte[0];

    static (O, int, int) rn(Pdf.pdfdoc pdf)
    {
        var e = Pdf.trailer_find(pdf, "/Encrypt");
        int r = num(pdf, e, "/R", 2);
        // Gives the key length in bytes: 5 for revision 2, /Length over 8 for revision 3 (a
        // default of 40 gives 5), and 16 otherwise.
        return (e, r, r == 2 ? 5 : r == 3 ? num(pdf, e, "/Length", 40) / 8 : 16);
    }

    static byte[] auth(Pdf.pdfdoc pdf, byte[] upad, out bool aes)
    {
        var (e, r, n) = rn(pdf);
        // AES is used only when /CF /StdCF /CFM names /AESV2; any other setup uses RC4.
        aes = Pdf.find(pdf, "/CFM", Pdf.find(pdf, "/StdCF", Pdf.find(pdf, "/CF", e))) is O._Name { _Name1: "/AESV2" };
        var id = id0(pdf, pdf._trailerdict);
        var key = file_key(upad, str(pdf, e, "/O"), num(pdf, e, "/P", 0), id, r, n);
        int m = r == 2 ? 32 : 16;
        // Returns the file key when the computed /U matches the stored one on the first m bytes,
        // and null otherwise.
        return u_of(key, id, r).Take(m).SequenceEqual(str(pdf, e, "/U").Take(m)) ? key : null;
    }

    internal static O plain(O o) { plains.AddOrUpdate(o, o); return o; }

    /// <summary>
    /// An unencrypted document returns s as it is. Otherwise a missing user password is tried as
    /// the empty string, and a failed check throws.
    /// </summary>
    internal static O decrypt_objstm(Pdf.pdfdoc pdf, Option<string> upw, int num, O s) =>
        Pdf.trailer_find(pdf, "/Encrypt") == null ? s
        : crypt(false, auth(pdf, pad(upw?._Some1 ?? ""), out var aes) ?? throw new Pdfcodec.PdfException("wrong password"), aes, num, s);

    internal static O encrypt_objects(Pdfwrite.encryption enc, O[] objs, O trailer)
    {
        // Method tag 0 maps to revision 2 with 5-byte keys. Tags 1 and 2 map to revisions 3 and 4
        // with 16-byte keys, and tag 2 uses AES.
        int m = enc._encryption_method.Tag, r = m + 2, n = m == 0 ? 5 : 16;
        // Starts from -4, which has bits 1 and 2 clear and every higher bit set, then clears one
        // bit per listed permission; NoPrint alone gives -4 & ~4 = -8.
        int p = enc._permissions.Aggregate(-4, (a, x) => a & ~(1 << bits[x.Tag] - 1));
        var id = id0(null, trailer);
        // /O is the padded user password encrypted under the key derived from the owner password.
        var o = rounds(owner_key(enc._owner_password, r, n), pad(enc._user_password), r, false);
        var key = file_key(pad(enc._user_password), o, p, id, r, n);
        // The array index serves as the object number, and slot 0 is left as it is. objs is
        // changed in place.
        for (int i = 1; i < objs.Length; i++) objs[i] = crypt(true, key, m == 2, i, objs[i]);
        var e = Pdf.mkdict(("/Filter", new O._Name("/Standard")), ("/V", new O._Integer(m == 2 ? 4 : m + 1)), ("/R", new O._Integer(r)), ("/Length", new O._Integer(n * 8)),
            ("/O", new O._String(S(o))), ("/U", new O._String(S(u_of(key, id, r)))), ("/P", new O._Integer(p)));
        if (m == 2)
            foreach (var (k, v) in new[] { ("/CF", Pdf.mkdict(("/StdCF", Pdf.mkdict(("/CFM", new O._Name("/AESV2")), ("/AuthEvent", new O._Name("/DocOpen")), ("/Length", new O._Integer(16)))))),
                ("/StmF", new O._Name("/StdCF")), ("/StrF", new O._Name("/StdCF")) })
                e = Pdf.add_dict_entry(e, k, v);
        return Pdf.add_dict_entry(trailer, "/Encrypt", e);
    }

    public static bool is_encrypted(Pdf.pdfdoc pdf) => Pdf.trailer_find(pdf, "/Encrypt") != null;

    static Tuple<Option<Pdf.pdfdoc>, List<permission>> decrypt(byte[] upad, Pdf.pdfdoc pdf)
    {
        var e = Pdf.trailer_find(pdf, "/Encrypt");
        if (e == null) return new(new Option<Pdf.pdfdoc>(pdf), List<permission>.Empty);
        var key = auth(pdf, upad, out var aes);
        if (key == null) return new(null, List<permission>.Empty);
        var c = Pdf.copy(pdf);
        // Finds the /Encrypt dictionary's own number so that object is not decrypted; a direct
        // /Encrypt gives 0.
        int en = Pdf.dict_of(pdf._trailerdict).First(kv => kv.Item1 == "/Encrypt").Item2 is O._Indirect i ? i._Indirect1 : 0, p = num(pdf, e, "/P", 0);
        foreach (var n in c._objects.numbers())
        {
            var o = Pdf.lookup_obj(c, n);
            // Skips the /Encrypt object, objects marked by plain, and objects typed /XRef. The
            // rest are decrypted into the copy only.
            if (n != en && !plains.TryGetValue(o, out _) && !(Pdf.find(c, "/Type", o) is O._Name { _Name1: "/XRef" })) Pdf.setobj(c, n, crypt(false, key, aes, n, o));
        }
        c._trailerdict = Pdf.remove_dict_entry(c._trailerdict, "/Encrypt");
        // Reports each permission whose /P bit is clear.
        return new(new Option<Pdf.pdfdoc>(c), ListModule.of_seq(all.Where(x => (p & 1 << bits[x.Tag] - 1) == 0)));
    }

    public static Tuple<Option<Pdf.pdfdoc>, List<permission>> decrypt_pdf(string user_pw, Pdf.pdfdoc pdf) => decrypt(pad(user_pw), pdf);

    public static Option<Pdf.pdfdoc> decrypt_pdf_owner(string owner_pw, Pdf.pdfdoc pdf)
    {
        var (e, r, n) = rn(pdf);
        // Running rounds backwards on /O recovers the padded user password, which then goes
        // through the normal user check. Only the document part of the result is returned.
        return e == null ? new Option<Pdf.pdfdoc>(pdf) : decrypt(rounds(owner_key(owner_pw, r, n), str(pdf, e, "/O"), r, true), pdf).Item1;
    }
}
