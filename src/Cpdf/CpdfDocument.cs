/*
 * Document-level edits: the /Info dictionary, page layout and mode, viewer preferences, XMP
 * metadata, embedded files, annotations, font listing and the trailer /ID. Most edits work on a
 * Pdf.copy of the document, often through with_catalog, and return it. update writes into a
 * sub-dictionary in its own object when the entry is indirect, and inline otherwise. upto raises a
 * 1.x minor version when a feature needs it. copy_into and on_pages together move annotations
 * between documents.
 */
using System.Linq;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using O = Pdf.pdfobject;
using Map = System.Collections.Generic.Dictionary<int, Pdf.pdfobject>;

public static partial class Cpdf
{
    /// <summary>
    /// Looks a key up in the trailer's /Info dictionary and turns the value into text: strings as
    /// stored, booleans as True or False, names without their leading slash, and anything else,
    /// including a missing key, as an empty string.
    /// </summary>
    sealed class info_lookup : FastFunc<string, string>
    {
        readonly Pdf.pdfdoc pdf;
        public info_lookup(Pdf.pdfdoc pdf) { this.pdf = pdf; }
        public override string Invoke(string key) => Pdf.find(pdf, key, Pdf.trailer_find(pdf, "/Info")) switch
        {
            O._String s => s._String1,
            O._Boolean b => b._Boolean1 ? "True" : "False",
            O._Name n => n._Name1.Substring(1),
            _ => ""
        };
    }

    static string name_of(O o) => o is O._Name n ? n._Name1 : "";

    /// <summary>
    /// Raises only a 1.x minor version, and only upward, changing p in place: 1.3 with v 4 becomes
    /// 1.4, 1.6 stays 1.6, and 2.0 is left alone.
    /// </summary>
    static Pdf.pdfdoc upto(Pdf.pdfdoc p, int v) { if (p.major == 1 && p.minor < v) p.minor = v; return p; }

    /// <summary>
    /// Applies f to the dictionary under key k, starting from an empty one when k is absent. An
    /// indirect entry is rewritten in its own object and holder comes back unchanged; otherwise the
    /// result is stored in holder, so callers must keep the returned value.
    /// </summary>
    static O update(Pdf.pdfdoc p, O holder, string k, System.Func<O, O> f)
    {
        var e = Pdf.dict_of(holder).FirstOrDefault(kv => kv.Item1 == k)?.Item2;
        var d = f(Pdf.direct(p, e ?? Pdf.mkdict()));
        if (e is O._Indirect i) { Pdf.setobj(p, i._Indirect1, d); return holder; }
        return Pdf.add_dict_entry(holder, k, d);
    }

    /// <summary>
    /// f receives the copy itself, so objects it adds with addobj end up in the returned document.
    /// </summary>
    static Pdf.pdfdoc with_catalog(Pdf.pdfdoc pdf, System.Func<Pdf.pdfdoc, O, O> f)
    {
        var p = Pdf.copy(pdf);
        Pdf.setobj(p, p.root, f(p, Pdf.catalog(p)));
        return p;
    }

    public static FastFunc<string, string> get_info(bool raw, Pdf.pdfdoc pdf) => new info_lookup(pdf);

    public static Pdf.pdfdoc set_pdf_info(Tuple<string, O, int> entry, Pdf.pdfdoc pdf)
    {
        var p = Pdf.copy(pdf);
        // Without /Info, an empty dictionary is added as a new object and referenced, so update
        // then writes into that object rather than into the trailer.
        if (Pdf.trailer_find(p, "/Info") == null) p.trailerdict = Pdf.add_dict_entry(p.trailerdict, "/Info", new O._Indirect(Pdf.addobj(p, Pdf.mkdict())));
        p.trailerdict = update(p, p.trailerdict, "/Info", d => Pdf.add_dict_entry(d, entry.Item1, entry.Item2));
        return upto(p, entry.Item3);
    }

    public static string expand_date(string date)
    {
        if (date != "now") return date;
        var t = System.DateTimeOffset.Now;
        var o = t.Offset;
        // Custom TimeSpan formats leave out the sign, so it is added by hand: an offset of minus
        // five and a half hours becomes -05'30', and UTC becomes Z.
        return t.ToString("'D:'yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture) + (o == System.TimeSpan.Zero ? "Z" : (o < System.TimeSpan.Zero ? "-" : "+") + o.ToString(@"hh\'mm\'"));
    }

    public static Pdf.pdfdoc set_page_layout(Pdf.pdfdoc pdf, string layout) =>
        Pdf.set_catalog(pdf, Pdf.add_dict_entry(Pdf.catalog(pdf), "/PageLayout", new O._Name("/" + layout)));

    public static Pdf.pdfdoc set_page_mode(Pdf.pdfdoc pdf, string mode) =>
        Pdf.set_catalog(pdf, Pdf.add_dict_entry(Pdf.catalog(pdf), "/PageMode", new O._Name("/" + mode)));

    /// <summary>
    /// Goes through update, so an indirect /ViewerPreferences dictionary is edited in its own
    /// object.
    /// </summary>
    public static Pdf.pdfdoc set_viewer_preference(Tuple<string, O, int> entry, Pdf.pdfdoc pdf) =>
        upto(with_catalog(pdf, (p, c) => update(p, c, "/ViewerPreferences", d => Pdf.add_dict_entry(d, entry.Item1, entry.Item2))), entry.Item3);

    public static Pdf.pdfdoc set_metadata(bool keepversion, string filename, Pdf.pdfdoc pdf) =>
        set_metadata_from_bytestream(keepversion, System.IO.File.ReadAllBytes(filename), pdf);

    public static Pdf.pdfdoc set_metadata_from_bytestream(bool keepversion, byte[] data, Pdf.pdfdoc pdf)
    {
        var s = new O._Stream(Pdf.mkdict(("/Type", new O._Name("/Metadata")), ("/Subtype", new O._Name("/XML"))), data);
        // The metadata stream is always added as a new object and the catalog's /Metadata is
        // pointed at it; the version rises to 1.4 unless keepversion is set.
        var p = with_catalog(pdf, (p, c) => Pdf.add_dict_entry(c, "/Metadata", new O._Indirect(Pdf.addobj(p, s))));
        return keepversion ? p : upto(p, 4);
    }

    /// <summary>
    /// Yields the decoded bytes, or an empty array when the catalog's /Metadata is not a stream.
    /// </summary>
    public static byte[] get_metadata(Pdf.pdfdoc pdf) =>
        Pdf.find(pdf, "/Metadata", Pdf.catalog(pdf)) is O._Stream s ? Pdfcodec.decode_data(pdf, s) : new byte[0];

    public static Pdf.pdfdoc remove_metadata(Pdf.pdfdoc pdf) => Pdf.set_catalog(pdf, Pdf.remove_dict_entry(Pdf.catalog(pdf), "/Metadata"));

    /// <summary>
    /// Flattens a name tree depth-first, this node's /Names array first and then each /Kids node in
    /// order, giving alternating keys and values.
    /// </summary>
    static System.Collections.Generic.IEnumerable<O> leaves(Pdf.pdfdoc pdf, O node) =>
        Pdf.array_items(pdf, Pdf.find(pdf, "/Names", node)).Concat(Pdf.array_items(pdf, Pdf.find(pdf, "/Kids", node)).SelectMany(k => leaves(pdf, Pdf.direct(pdf, k))));

    public static Pdf.pdfdoc attach_file(bool keepversion, Pdf.pdfdoc pdf, string filename)
    {
        var data = System.IO.File.ReadAllBytes(filename);
        var name = new O._String(System.IO.Path.GetFileName(filename));
        var p = with_catalog(pdf, (p, c) => update(p, c, "/Names", names =>
        {
            var ef = new O._Stream(Pdf.mkdict(("/Type", new O._Name("/EmbeddedFile")), ("/Params", Pdf.mkdict(("/Size", new O._Integer(data.Length))))), data);
            var spec = Pdf.mkdict(("/Type", new O._Name("/Filespec")), ("/F", name), ("/UF", name), ("/EF", Pdf.mkdict(("/F", new O._Indirect(Pdf.addobj(p, ef))))));
            // Pairs whose key matches the new name are dropped, so attaching the same file name
            // again replaces its entry. The rest are sorted by key in ordinal order, as name tree
            // keys must be sorted, and written back as one flat /Names array with no /Kids.
            var pairs = leaves(p, Pdf.find(p, "/EmbeddedFiles", names)).Chunk(2).Where(kv => (Pdf.direct(p, kv[0]) as O._String)?._String1 != name._String1)
                .Append(new O[] { name, new O._Indirect(Pdf.addobj(p, spec)) }).OrderBy(kv => (Pdf.direct(p, kv[0]) as O._String)?._String1, System.StringComparer.Ordinal);
            return Pdf.add_dict_entry(names, "/EmbeddedFiles", Pdf.mkdict(("/Names", Pdf.mkarray(pairs.SelectMany(kv => kv)))));
        }));
        return keepversion ? p : upto(p, 4);
    }

    public static Pdf.pdfdoc remove_attached_files(Pdf.pdfdoc pdf) =>
        Pdf.find(pdf, "/Names", Pdf.catalog(pdf)) == null ? pdf : with_catalog(pdf, (p, c) => update(p, c, "/Names", d => Pdf.remove_dict_entry(d, "/EmbeddedFiles")));

    static System.Collections.Generic.IEnumerable<O> annots(Pdf.pdfdoc pdf, O page) => Pdf.array_items(pdf, Pdf.find(pdf, "/Annots", page));

    /// <summary>
    /// One entry per annotation: its 1-based page number and its /Contents string, or an empty
    /// string when /Contents is not a string.
    /// </summary>
    public static List<Tuple<int, string>> get_annotations(Pdf.pdfdoc pdf) =>
        ListModule.of_seq(Pdfdoc.page_object_numbers(pdf).SelectMany((n, i) => annots(pdf, Pdf.lookup_obj(pdf, n))
            .Select(a => new Tuple<int, string>(i + 1, Pdf.find(pdf, "/Contents", a) is O._String s ? s._String1 : ""))));

    /// <summary>
    /// Deep-copies an object into another document, recording in map the new reference each source
    /// object number became.
    /// </summary>
    static O copy_into(Pdf.pdfdoc from, Pdf.pdfdoc to, O o, Map map)
    {
        switch (o)
        {
            case O._Indirect i:
                if (map.TryGetValue(i._Indirect1, out var r)) return r;
                // A placeholder is reserved and mapped before recursing, so a cycle, such as an
                // annotation pointing back at its page, resolves to the new reference instead of
                // looping.
                int n = Pdf.addobj(to, O.Null);
                map[i._Indirect1] = new O._Indirect(n);
                Pdf.setobj(to, n, copy_into(from, to, Pdf.lookup_obj(from, i._Indirect1), map));
                return map[i._Indirect1];
            case O._Array a: return Pdf.mkarray(a._Array1.Select(x => copy_into(from, to, x, map)));
            case O._Dictionary d: return new O._Dictionary(ListModule.of_seq(d._Dictionary1.Select(kv => new Tuple<string, O>(kv.Item1, copy_into(from, to, kv.Item2, map)))));
            case O._Stream s: return new O._Stream(copy_into(from, to, s._Stream1, map), s._Stream2);
            default: return o;
        }
    }

    static Pdf.pdfdoc on_pages(List<int> range, Pdf.pdfdoc pdf, System.Func<Pdf.pdfdoc, int, O, O> f)
    {
        var p = Pdf.copy(pdf);
        var nums = Pdfdoc.page_object_numbers(p);
        // Page numbers are 1-based, and f runs once for each occurrence of a number in range.
        foreach (var n in range) Pdf.setobj(p, nums[n - 1], f(p, n, Pdf.lookup_obj(p, nums[n - 1])));
        return p;
    }

    public static Pdf.pdfdoc copy_annotations(List<int> range, Pdf.pdfdoc from, Pdf.pdfdoc to)
    {
        var fnums = Pdfdoc.page_object_numbers(from);
        var tnums = Pdfdoc.page_object_numbers(to);
        var map = new Map();
        // Seeding the map sends references to a source page to the target page at the same
        // position, or to null when the target has fewer pages, so copied annotations never pull
        // source pages in.
        for (int i = 0; i < fnums.Count; i++) map[fnums[i]] = i < tnums.Count ? new O._Indirect(tnums[i]) : O.Null;
        // Annotations copied from source page n are appended after those already on target page n.
        return on_pages(range, to, (p, n, page) =>
            Pdf.add_dict_entry(page, "/Annots", Pdf.mkarray(annots(p, page).Concat(annots(from, Pdf.lookup_obj(from, fnums[n - 1])).Select(a => copy_into(from, p, a, map)).ToArray()))));
    }

    public static Pdf.pdfdoc remove_annotations(List<int> range, Pdf.pdfdoc pdf) => on_pages(range, pdf, (p, n, page) => Pdf.remove_dict_entry(page, "/Annots"));

    /// <summary>
    /// One tuple per font resource on each page: page number, resource name, then /Subtype,
    /// /BaseFont and /Encoding, each an empty string when the value is not a name, such as an
    /// encoding dictionary.
    /// </summary>
    public static List<Tuple<int, string, string, string, string>> list_fonts(Pdf.pdfdoc pdf) =>
        ListModule.of_seq(Pdfdoc.pages_of_pagetree(pdf).SelectMany((pg, i) => Pdf.dict_of(Pdf.find(pdf, "/Font", pg._resources)).Select(kv =>
        {
            var f = Pdf.direct(pdf, kv.Item2);
            return new Tuple<int, string, string, string, string>(i + 1, kv.Item1, name_of(Pdf.find(pdf, "/Subtype", f)), name_of(Pdf.find(pdf, "/BaseFont", f)), name_of(Pdf.find(pdf, "/Encoding", f)));
        })));

    public static Pdf.pdfdoc copy_id(bool keepversion, Pdf.pdfdoc from, Pdf.pdfdoc to)
    {
        var p = Pdf.copy(to);
        var id = Pdf.trailer_find(from, "/ID");
        // The target's /ID becomes the source's, or is removed when the source has none.
        p.trailerdict = id == null ? Pdf.remove_dict_entry(p.trailerdict, "/ID") : Pdf.add_dict_entry(p.trailerdict, "/ID", id);
        return p;
    }
}
