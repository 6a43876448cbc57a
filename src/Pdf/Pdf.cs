/*
 * A small in-memory model of a PDF document, made of a tagged object hierarchy, an object table
 * keyed by number whose entries may be parsed lazily, and a document record holding the version,
 * the catalog number, the objects and the trailer. Readers go through lookup_obj and direct, which
 * run a pending entry's thunk once and cache the result, so even a lookup changes the table.
 * Dictionaries are lists of key/value pairs, and add_dict_entry and remove_dict_entry build new
 * ones rather than editing them. Edits to a document are made on a copy from copy, whose new
 * tables share the original's objects and thunks.
 */
using System.Linq;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using Dict = Microsoft.FSharp.Collections.List<Microsoft.FSharp.Core.Tuple<string, Pdf.pdfobject>>;

public static class Pdf
{
    /// <summary>
    /// Each subclass is one object kind, and its numbered fields hold the payload. _Indirect holds
    /// only an object number, which must be resolved through the document's table.
    /// </summary>
    public abstract class pdfobject
    {
        public sealed class _Null : pdfobject { }
        public sealed class _Boolean : pdfobject { public bool _Boolean1; public _Boolean(bool b) { _Boolean1 = b; } }
        public sealed class _Integer : pdfobject { public int _Integer1; public _Integer(int i) { _Integer1 = i; } }
        public sealed class _Real : pdfobject { public double _Real1; public _Real(double d) { _Real1 = d; } }
        public sealed class _String : pdfobject { public string _String1; public _String(string s) { _String1 = s; } }
        public sealed class _Name : pdfobject { public string _Name1; public _Name(string s) { _Name1 = s; } }
        public sealed class _Array : pdfobject { public List<pdfobject> _Array1; public _Array(List<pdfobject> l) { _Array1 = l; } }
        public sealed class _Dictionary : pdfobject { public Dict _Dictionary1; public _Dictionary(Dict d) { _Dictionary1 = d; } }
        /// <summary>
        /// _Stream1 is the stream's dictionary and _Stream2 is its raw bytes.
        /// </summary>
        public sealed class _Stream : pdfobject
        {
            public pdfobject _Stream1; public byte[] _Stream2;
            public _Stream(pdfobject dict, byte[] data) { _Stream1 = dict; _Stream2 = data; }
        }
        public sealed class _Indirect : pdfobject { public int _Indirect1; public _Indirect(int i) { _Indirect1 = i; } }
        /// <summary>
        /// This shared instance is returned for missing objects, and lookup_direct treats it the
        /// same as an absent key.
        /// </summary>
        public static readonly pdfobject Null = new _Null();
    }

    public sealed class pdfobjects
    {
        public System.Collections.Generic.Dictionary<int, pdfobject> parsed = new();
        /// <summary>
        /// Entries here are thunks that produce an object on first lookup. lookup_obj and setobj
        /// remove a number from this table when it moves to parsed.
        /// </summary>
        public System.Collections.Generic.Dictionary<int, System.Func<pdfobject>> pending = new();
        /// <summary>
        /// The copy is shallow: the two dictionaries are new, so adding or replacing numbers in the
        /// copy leaves the original's table alone, but the objects and thunks are shared.
        /// </summary>
        public pdfobjects copy()
        {
            var c = new pdfobjects();
            foreach (var kv in parsed) c.parsed[kv.Key] = kv.Value;
            foreach (var kv in pending) c.pending[kv.Key] = kv.Value;
            return c;
        }
        /// <summary>
        /// Returns a sorted snapshot of the numbers in both tables. ToArray lets callers such as
        /// decrypt call setobj while looping over it.
        /// </summary>
        public System.Collections.Generic.IEnumerable<int> numbers() => parsed.Keys.Concat(pending.Keys).OrderBy(n => n).ToArray();
        /// <summary>
        /// An empty table gives 0, so the first addobj returns 1.
        /// </summary>
        public int maxnum() => parsed.Keys.Concat(pending.Keys).DefaultIfEmpty(0).Max();
    }

    public sealed class pdfdoc
    {
        internal int _major, _minor, _root;
        internal pdfobjects _objects;
        internal pdfobject _trailerdict;
        public pdfdoc(int major, int minor, int root, pdfobjects objects, pdfobject trailerdict)
        {
            _major = major; _minor = minor; _root = root; _objects = objects; _trailerdict = trailerdict;
        }
        public int major { get => _major; set => _major = value; }
        public int minor { get => _minor; set => _minor = value; }
        public int root { get => _root; set => _root = value; }
        public pdfobjects objects { get => _objects; set => _objects = value; }
        public pdfobject trailerdict { get => _trailerdict; set => _trailerdict = value; }
    }

    public static pdfdoc copy(pdfdoc pdf) => new pdfdoc(pdf._major, pdf._minor, pdf._root, pdf._objects.copy(), pdf._trailerdict);

    /// <summary>
    /// A pending number is resolved by calling its thunk once, then stored in parsed and removed
    /// from pending. A number found in neither table gives Null rather than throwing.
    /// </summary>
    public static pdfobject lookup_obj(pdfdoc pdf, int n)
    {
        var o = pdf._objects;
        if (o.parsed.TryGetValue(n, out var v)) return v;
        if (o.pending.TryGetValue(n, out var f)) { v = f(); o.parsed[n] = v; o.pending.Remove(n); return v; }
        return pdfobject.Null;
    }

    /// <summary>
    /// Follows indirect references until it reaches a non-indirect object, so a reference to a
    /// reference resolves fully.
    /// </summary>
    public static pdfobject direct(pdfdoc pdf, pdfobject o)
    {
        while (o is pdfobject._Indirect i) o = lookup_obj(pdf, i._Indirect1);
        return o;
    }

    /// <summary>
    /// A stream gives its own dictionary, and every other non-dictionary gives the empty list, so
    /// lookups on them find nothing.
    /// </summary>
    public static Dict dict_of(pdfobject o) =>
        o is pdfobject._Dictionary d ? d._Dictionary1 : o is pdfobject._Stream s ? dict_of(s._Stream1) : Dict.Empty;

    /// <summary>
    /// Resolves dict first, then takes the first entry whose key matches. A value that resolves to
    /// Null counts as absent, so a missing key and a null value both give a null option.
    /// </summary>
    public static Option<pdfobject> lookup_direct(pdfdoc pdf, string key, pdfobject dict)
    {
        foreach (var kv in dict_of(direct(pdf, dict)))
            if (kv.Item1 == key) { var v = direct(pdf, kv.Item2); return v is pdfobject._Null ? null : new Option<pdfobject>(v); }
        return null;
    }

    /// <summary>
    /// Returns the resolved value or null, which callers test with ?? and pattern matches.
    /// </summary>
    public static pdfobject find(pdfdoc pdf, string key, pdfobject dict) => lookup_direct(pdf, key, dict)?._Some1;

    /// <summary>
    /// Drops every entry with the key and appends the new one at the end, so the key appears
    /// exactly once afterwards. A stream keeps its bytes, and any other non-dictionary input yields
    /// a one-entry dictionary.
    /// </summary>
    public static pdfobject add_dict_entry(pdfobject dict, string key, pdfobject value)
    {
        var d = ListModule.of_seq(dict_of(dict).Where(kv => kv.Item1 != key).Append(new Tuple<string, pdfobject>(key, value)));
        return dict is pdfobject._Stream s ? new pdfobject._Stream(new pdfobject._Dictionary(d), s._Stream2) : new pdfobject._Dictionary(d);
    }

    /// <summary>
    /// Follows the same shape rules as add_dict_entry but appends nothing.
    /// </summary>
    public static pdfobject remove_dict_entry(pdfobject dict, string key)
    {
        var d = ListModule.of_seq(dict_of(dict).Where(kv => kv.Item1 != key));
        return dict is pdfobject._Stream s ? new pdfobject._Stream(new pdfobject._Dictionary(d), s._Stream2) : new pdfobject._Dictionary(d);
    }

    public static pdfobject mkdict(params (string, pdfobject)[] entries) =>
        new pdfobject._Dictionary(ListModule.of_seq(entries.Select(e => new Tuple<string, pdfobject>(e.Item1, e.Item2))));

    public static pdfobject mkarray(System.Collections.Generic.IEnumerable<pdfobject> xs) => new pdfobject._Array(ListModule.of_seq(xs));

    /// <summary>
    /// Whole numbers below 1e9 in magnitude become integers, so 612.0 is stored as 612 while 0.5
    /// stays real.
    /// </summary>
    public static pdfobject mkreal(double d) => d == System.Math.Floor(d) && System.Math.Abs(d) < 1e9 ? new pdfobject._Integer((int)d) : new pdfobject._Real(d);

    /// <summary>
    /// Integers are widened to double. Any other kind throws, including an indirect reference that
    /// has not been resolved.
    /// </summary>
    public static double getnum(pdfobject o) =>
        o is pdfobject._Integer i ? i._Integer1 : o is pdfobject._Real r ? r._Real1 : throw new Pdfcodec.PdfException("getnum: not a number");

    /// <summary>
    /// Picks one above the highest number in either table; with parsed 1 to 3 and pending 7, the
    /// new object gets 8.
    /// </summary>
    public static int addobj(pdfdoc pdf, pdfobject o)
    {
        int n = pdf._objects.maxnum() + 1;
        pdf._objects.parsed[n] = o;
        return n;
    }

    /// <summary>
    /// Removing the pending entry keeps a later lookup_obj from replacing this value with the
    /// thunk's result.
    /// </summary>
    public static void setobj(pdfdoc pdf, int n, pdfobject o) { pdf._objects.pending.Remove(n); pdf._objects.parsed[n] = o; }

    public static pdfobject catalog(pdfdoc pdf) => lookup_obj(pdf, pdf._root);

    /// <summary>
    /// Works on a copy, so the document passed in keeps its old catalog.
    /// </summary>
    public static pdfdoc set_catalog(pdfdoc pdf, pdfobject cat) { var p = copy(pdf); setobj(p, p._root, cat); return p; }

    public static pdfobject trailer_find(pdfdoc pdf, string key) => find(pdf, key, pdf._trailerdict);

    /// <summary>
    /// Anything that is not an array after resolving gives an empty sequence.
    /// </summary>
    public static System.Collections.Generic.IEnumerable<pdfobject> array_items(pdfdoc pdf, pdfobject o) =>
        direct(pdf, o) is pdfobject._Array a ? a._Array1 : System.Linq.Enumerable.Empty<pdfobject>();

    /// <summary>
    /// Each item is resolved before getnum, and a non-numeric item throws.
    /// </summary>
    public static double[] numbers(pdfdoc pdf, pdfobject o) => array_items(pdf, o).Select(x => getnum(direct(pdf, x))).ToArray();

    public static pdfobject mkrect(double x0, double y0, double x1, double y1) => mkarray(new[] { x0, y0, x1, y1 }.Select(mkreal));

}
