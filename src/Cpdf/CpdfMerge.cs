/*
 * Merges several documents into one and splits one document at its bookmarks, carrying bookmarks
 * and page labels across. merge_pdfs copies each distinct input's objects into one shared object
 * table under shifted numbers, then builds a new page tree, catalog and bookmark list from the
 * chosen page ranges. list_bookmarks_parsed flattens an outline into levelled bookmarks with
 * 1-based page targets, which merge and split then move onto new page numbers.
 */
using System.Linq;
using Microsoft.FSharp.Collections;
using O = Pdf.pdfobject;
using G = System.Collections.Generic;

public static partial class Cpdf
{
    /// <summary>
    /// Yields the key/value pairs of a name or number tree node, then of its /Kids depth first;
    /// keys are resolved, values left as stored. An odd final item is skipped, and recursion stops
    /// below 32 levels so a cyclic /Kids chain cannot recurse forever.
    /// </summary>
    static G.IEnumerable<(O, O)> tree_items(Pdf.pdfdoc pdf, O node, string key, int depth = 0)
    {
        var a = Pdf.array_items(pdf, Pdf.find(pdf, key, node)).ToArray();
        for (int i = 0; i + 1 < a.Length; i += 2) yield return (Pdf.direct(pdf, a[i]), a[i + 1]);
        if (depth < 32) foreach (var k in Pdf.array_items(pdf, Pdf.find(pdf, "/Kids", node))) foreach (var x in tree_items(pdf, k, key, depth + 1)) yield return x;
    }

    /// <summary>
    /// Repeats until a pass merges nothing, because joining identical objects can make the objects
    /// that refer to them identical too, which only the next pass can see.
    /// </summary>
    static Pdf.pdfdoc remove_duplicate_fonts(Pdf.pdfdoc p)
    {
        while (true)
        {
            var set = new G.SortedSet<int>();
            void visit(int n) { if (set.Add(n)) Pdfwrite.refs(Pdf.lookup_obj(p, n), visit); }
            // Starts from every object whose /Type is /Font and collects it plus everything it
            // references; set.Add stops reference cycles.
            foreach (var n in p._objects.numbers()) if (Pdf.find(p, "/Type", Pdf.lookup_obj(p, n)) is O._Name { _Name1: "/Font" }) visit(n);
            var first = new G.Dictionary<string, int>();
            var map = p._objects.numbers().ToDictionary(n => n, n => n);
            // SortedSet order keeps the lowest-numbered copy of each serialized form and maps
            // later copies onto it.
            foreach (var n in set) { var s = Pdfwrite.string_of_pdf(Pdf.lookup_obj(p, n)); if (!first.TryAdd(s, n)) map[n] = first[s]; }
            if (map.All(kv => kv.Key == kv.Value)) return p;
            // The map covers every object number, so other references survive renumbering;
            // duplicates are deleted once their referrers point at the survivor.
            foreach (var (n, m) in map) if (n == m) Pdf.setobj(p, n, Pdfwrite.renumber(Pdf.lookup_obj(p, n), map)); else p._objects.parsed.Remove(n);
        }
    }

    public static Pdf.pdfdoc merge_pdfs<T>(bool retain_numbering, bool remove_duplicate_fonts, List<T> names, List<Pdf.pdfdoc> pdfs, List<List<int>> ranges)
    {
        var p = new Pdf.pdfdoc(1, 0, 0, new Pdf.pdfobjects(), null);
        var roots = new G.Dictionary<T, int>();
        var views = new G.List<Pdf.pdfdoc>();
        foreach (var (name, doc) in names.Zip(pdfs))
        {
            // Inputs with the same name share one copy of the objects; only the first is copied.
            if (!roots.TryGetValue(name, out var root))
            {
                int off = p._objects.maxnum();
                // Shifts numbers past the largest in use, e.g. with 10 objects present an input's
                // objects 1 to 5 become 11 to 15.
                var map = doc._objects.numbers().ToDictionary(n => n, n => n + off);
                foreach (var n in map.Keys) p._objects.parsed[n + off] = Pdfwrite.renumber(Pdf.lookup_obj(doc, n), map);
                roots[name] = root = map[doc._root];
                // The first copied input supplies the trailer, with /Encrypt dropped.
                p._trailerdict ??= Pdf.remove_dict_entry(Pdfwrite.renumber(doc._trailerdict, map), "/Encrypt");
            }
            if (doc._major * 100 + doc._minor > p._major * 100 + p._minor) { p._major = doc._major; p._minor = doc._minor; }
            // Each view shares the merged object table but keeps its own root, so page and
            // bookmark lookups below read that input's catalog.
            views.Add(new Pdf.pdfdoc(1, 0, root, p._objects, p._trailerdict));
        }
        var pages = new G.List<Pdfdoc.page>();
        var kids = new G.List<O>();
        var used = new G.HashSet<int>();
        var marks = new G.List<Pdfmarks.bookmark>();
        var labels = new G.List<O>();
        int start = 0;
        foreach (var (v, range) in views.Zip(ranges))
        {
            var all = Pdfdoc.pages_of_pagetree(v).ToArray();
            var nums = Pdfdoc.page_object_numbers(v);
            var r = range.ToList();
            // Ranges are 1-based. A page object used a second time gets a new null object number
            // so every /Kids entry is distinct.
            foreach (var k in r) { pages.Add(all[k - 1]); kids.Add(new O._Indirect(used.Add(nums[k - 1]) ? nums[k - 1] : Pdf.addobj(p, O.Null))); }
            foreach (var b in list_bookmarks_parsed(false, range, v))
                marks.Add(new Pdfmarks.bookmark(b._level, b._text, r.Contains(b._target) ? start + r.IndexOf(b._target) + 1 : 0, b._isopen));
            var ls = tree_items(v, Pdf.find(v, "/PageLabels", Pdf.catalog(v)), "/Nums").ToList();
            // An input without page labels gets a decimal label from its first page, so the
            // previous input's labelling does not run on.
            foreach (var (k, d) in ls.Count > 0 ? ls : new G.List<(O, O)> { (new O._Integer(0), Pdf.mkdict(("/S", new O._Name("/D")))) })
            {
                // Label keys are 0-based page indices, shifted by the pages placed so far.
                labels.Add(new O._Integer((int)Pdf.getnum(k) + start));
                labels.Add(d);
            }
            start += r.Count;
        }
        var cat = Pdf.remove_dict_entry(Pdf.catalog(views[0]), "/PageLabels");
        if (retain_numbering) cat = Pdf.add_dict_entry(cat, "/PageLabels", Pdf.mkdict(("/Nums", Pdf.mkarray(labels))));
        int tree = Pdf.addobj(p, Pdf.mkdict(("/Type", new O._Name("/Pages")), ("/Kids", Pdf.mkarray(kids)), ("/Count", new O._Integer(kids.Count))));
        p._root = Pdf.addobj(p, Pdf.add_dict_entry(cat, "/Pages", new O._Indirect(tree)));
        p = Pdfdoc.change_pages(p, ListModule.of_seq(pages));
        return Pdfmarks.add_bookmarks(ListModule.of_seq(marks), remove_duplicate_fonts ? Cpdf.remove_duplicate_fonts(p) : p);
    }

    public static List<Pdfmarks.bookmark> list_bookmarks_parsed(bool fast, List<int> range, Pdf.pdfdoc pdf)
    {
        var pages = Pdfdoc.page_object_numbers(pdf);
        var cat = Pdf.catalog(pdf);
        var named = new G.Dictionary<string, O>();
        // Named destinations from the name tree; the first entry for a name wins.
        foreach (var (k, v) in tree_items(pdf, Pdf.find(pdf, "/Dests", Pdf.find(pdf, "/Names", cat)), "/Names")) if (k is O._String s) named.TryAdd(s._String1, v);
        // Reads an entry without resolving it, so /Next and /First stay references the cycle check
        // can record.
        O raw(O d, string key) => Pdf.dict_of(Pdf.direct(pdf, d)).FirstOrDefault(kv => kv.Item1 == key)?.Item2;
        // Takes /Dest or a /GoTo action's /D, resolves names through /Dests or the name tree and
        // unwraps a /D dictionary, then gives the 1-based page of the first array item, or 0 if
        // that is no known page.
        int target(O d)
        {
            var a = Pdf.find(pdf, "/A", d);
            var dest = Pdf.find(pdf, "/Dest", d) ?? (Pdf.find(pdf, "/S", a) is O._Name { _Name1: "/GoTo" } ? Pdf.find(pdf, "/D", a) : null);
            dest = dest is O._Name n ? Pdf.find(pdf, n._Name1, Pdf.find(pdf, "/Dests", cat)) : dest is O._String s ? named.TryGetValue(s._String1, out var nd) ? nd : null : dest;
            dest = Pdf.find(pdf, "/D", dest) ?? dest;
            return Pdf.array_items(pdf, dest).FirstOrDefault() is O._Indirect i ? pages.IndexOf(i._Indirect1) + 1 : 0;
        }
        var acc = new G.List<Pdfmarks.bookmark>();
        var seen = new G.HashSet<int>();
        void walk(O item, int level)
        {
            // Follows /Next siblings; seen stops at any outline item already visited.
            for (; item is O._Indirect i && seen.Add(i._Indirect1); item = raw(item, "/Next"))
            {
                var d = Pdf.direct(pdf, item);
                int t = target(d);
                var title = Pdf.find(pdf, "/Title", d) is O._String s ? s._String1 : "";
                // UTF-16BE titles with a byte-order mark are held one char per byte, so they are
                // turned back into bytes and decoded.
                if (title.StartsWith("\u00fe\u00ff")) title = System.Text.Encoding.BigEndianUnicode.GetString(System.Text.Encoding.Latin1.GetBytes(title.Substring(2)));
                // Targetless bookmarks are kept whatever the range; a positive /Count marks one
                // open.
                if (t == 0 || range.Contains(t)) acc.Add(new Pdfmarks.bookmark(level, title, t, Pdf.find(pdf, "/Count", d) is O._Integer { _Integer1: > 0 }));
                walk(raw(d, "/First"), level + 1);
            }
        }
        walk(raw(Pdf.find(pdf, "/Outlines", cat), "/First"), 0);
        return ListModule.of_seq(acc);
    }

    public static List<Pdf.pdfdoc> split_on_bookmarks(Pdf.pdfdoc pdf, int level)
    {
        var pages = Pdfdoc.pages_of_pagetree(pdf).ToArray();
        var all = Utility.ilist(1, pages.Length);
        // Chunk starts are page 1 plus each page targeted at the given level, deduplicated and
        // sorted.
        var starts = list_bookmarks_parsed(false, all, pdf).Where(b => b._level == level && b._target > 0).Select(b => b._target).Prepend(1).Distinct().OrderBy(t => t).ToArray();
        return ListModule.of_seq(starts.Select((s, i) =>
        {
            // E.g. 10 pages with starts 1, 4, 8 give ranges 1-3, 4-7 and 8-10.
            var range = Utility.ilist(s, i + 1 < starts.Length ? starts[i + 1] - 1 : pages.Length);
            // Bookmarks are re-read per chunk and shifted so its first page is 1; targetless ones
            // are dropped.
            var marks = list_bookmarks_parsed(false, range, pdf).Where(b => b._target > 0).Select(b => new Pdfmarks.bookmark(b._level, b._text, b._target - s + 1, b._isopen));
            return Pdfmarks.add_bookmarks(ListModule.of_seq(marks), pdf_of_pages(range, ListModule.of_seq(range.Select(k => pages[k - 1])), pdf));
        }).ToArray());
    }
}
