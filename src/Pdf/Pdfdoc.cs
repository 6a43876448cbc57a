/*
 * Converts between a document's page tree and a flat list of page records. pages_of_pagetree walks
 * the tree depth first and carries inherited /MediaBox, /Resources, /Rotate and /CropBox down to
 * each leaf. change_pages writes a list back as a single-level tree under the catalog's /Pages. It
 * reuses, in order, the leaf object numbers that page_object_numbers returns.
 */
using System.Linq;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using O = Pdf.pdfobject;

public static class Pdfdoc
{
    /// <summary>
    /// _rest holds the page dictionary's remaining entries, which page_dict writes back unchanged.
    /// </summary>
    public sealed class page
    {
        public List<O> _content; public O _mediabox, _resources, _rest; public int _rotate;
        public page(List<O> content, O mediabox, O resources, int rotate, O rest)
        {
            _content = content; _mediabox = mediabox; _resources = resources; _rotate = rotate; _rest = rest;
        }
    }

    /// <summary>
    /// These keys are kept in page fields or rebuilt by page_dict, so they are left out of _rest.
    /// </summary>
    static readonly string[] own = { "/Type", "/Parent", "/Contents", "/MediaBox", "/Resources", "/Rotate" };

    static void collect(Pdf.pdfdoc pdf, O node, O media, O res, O rot, O crop, System.Collections.Generic.List<page> acc, int depth)
    {
        if (depth > 64) throw new Pdfcodec.PdfException("page tree too deep");
        // A value on this node overrides the one inherited from its ancestors.
        O look(string k, O inherited) => Pdf.find(pdf, k, node) ?? inherited;
        media = look("/MediaBox", media); res = look("/Resources", res); rot = look("/Rotate", rot); crop = look("/CropBox", crop);
        var kids = Pdf.find(pdf, "/Kids", node);
        // A node with /Kids is an inner node unless its /Type is /Page, in which case it is read
        // as a leaf.
        if (kids != null && !(Pdf.find(pdf, "/Type", node) is O._Name t && t._Name1 == "/Page"))
        {
            foreach (var k in Pdf.array_items(pdf, kids)) collect(pdf, Pdf.direct(pdf, k), media, res, rot, crop, acc, depth + 1);
            return;
        }
        var contents = Pdf.dict_of(node).FirstOrDefault(kv => kv.Item1 == "/Contents")?.Item2;
        // An array gives its items, while a single stream or reference becomes a one-item list
        // holding the unresolved value.
        var content = contents == null ? List<O>.Empty : Pdf.direct(pdf, contents) is O._Array a ? a._Array1 : ListModule.of_seq(new[] { contents });
        var rest = new O._Dictionary(ListModule.of_seq(Pdf.dict_of(node).Where(kv => !own.Contains(kv.Item1))));
        // An inherited crop box is copied into rest only when the page has none of its own.
        var restd = crop != null && Pdf.find(pdf, "/CropBox", rest) == null ? Pdf.add_dict_entry(rest, "/CropBox", crop) : rest;
        // Defaults are a 612 by 792 media box and empty resources. Rotation is reduced into the
        // range 0 to 359, so -90 becomes 270.
        acc.Add(new page(content, media ?? Pdf.mkrect(0, 0, 612, 792), res ?? Pdf.mkdict(), rot == null ? 0 : ((int)Pdf.getnum(rot) % 360 + 360) % 360, restd));
    }

    public static List<page> pages_of_pagetree(Pdf.pdfdoc pdf)
    {
        var acc = new System.Collections.Generic.List<page>();
        collect(pdf, Pdf.find(pdf, "/Pages", Pdf.catalog(pdf)) ?? throw new Pdfcodec.PdfException("no page tree"), null, null, null, null, acc, 0);
        return ListModule.of_seq(acc);
    }

    public static System.Collections.Generic.List<int> page_object_numbers(Pdf.pdfdoc pdf)
    {
        var acc = new System.Collections.Generic.List<int>();
        void walk(O node, int depth)
        {
            // Kids that are not indirect are skipped, and recursion stops at depth 64 without an
            // error. A catalog with no /Pages gives an empty list.
            foreach (var k in Pdf.array_items(pdf, Pdf.find(pdf, "/Kids", node) ?? Pdf.mkarray(new O[0])))
                if (k is O._Indirect i && depth < 64)
                {
                    var d = Pdf.direct(pdf, k);
                    if (Pdf.find(pdf, "/Kids", d) != null && !(Pdf.find(pdf, "/Type", d) is O._Name t && t._Name1 == "/Page")) walk(d, depth + 1); else acc.Add(i._Indirect1);
                }
        }
        walk(Pdf.find(pdf, "/Pages", Pdf.catalog(pdf)), 0);
        return acc;
    }

    public static O page_dict(Pdf.pdfdoc pdf, page p, int parent)
    {
        // Inline streams become new objects through addobj, so this call changes pdf's table.
        var contents = p._content.Select(c => c is O._Stream ? new O._Indirect(Pdf.addobj(pdf, c)) : c);
        var d = p._rest;
        foreach (var (k, v) in new[] { ("/Type", (O)new O._Name("/Page")), ("/Parent", new O._Indirect(parent)), ("/Contents", Pdf.mkarray(contents)),
            ("/MediaBox", p._mediabox), ("/Resources", p._resources), ("/Rotate", new O._Integer(p._rotate)) })
            d = Pdf.add_dict_entry(d, k, v);
        return d;
    }

    public static Pdf.pdfdoc change_pages(Pdf.pdfdoc pdf, List<page> pages)
    {
        var old = page_object_numbers(pdf);
        var p = Pdf.copy(pdf);
        var cat = Pdf.catalog(p);
        // Reuses the existing /Pages number when it is a reference. Otherwise a Null placeholder
        // reserves a new number so later addobj calls don't take it.
        int root = Pdf.dict_of(cat).FirstOrDefault(kv => kv.Item1 == "/Pages")?.Item2 is O._Indirect r ? r._Indirect1 : Pdf.addobj(p, O.Null);
        var kids = new System.Collections.Generic.List<O>();
        int i = 0;
        foreach (var pg in pages)
        {
            // Pages take the old page numbers in order, and new numbers are reserved once those
            // run out.
            int n = i < old.Count ? old[i] : Pdf.addobj(p, O.Null);
            Pdf.setobj(p, n, page_dict(p, pg, root));
            kids.Add(new O._Indirect(n)); i++;
        }
        // The whole tree becomes one /Pages node whose /Kids lists every page.
        Pdf.setobj(p, root, Pdf.mkdict(("/Type", new O._Name("/Pages")), ("/Kids", Pdf.mkarray(kids)), ("/Count", new O._Integer(kids.Count))));
        Pdf.setobj(p, p._root, Pdf.add_dict_entry(cat, "/Pages", new O._Indirect(root)));
        return p;
    }
}
