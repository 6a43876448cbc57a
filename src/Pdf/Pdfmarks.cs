/*
 * Builds the document outline from a flat list of bookmarks whose levels give the nesting. A stack
 * turns the list into parent and sibling positions, and visible-descendant counts are summed in a
 * backward pass. Then one outline dictionary per bookmark, plus a root, is written into a copy of
 * the document.
 */
using System.Linq;
using Microsoft.FSharp.Collections;
using O = Pdf.pdfobject;

public static class Pdfmarks
{
    public sealed class bookmark
    {
        /// <summary>
        /// _target is a 1-based index into the page numbers from page_object_numbers.
        /// </summary>
        internal int _level, _target; internal string _text; internal bool _isopen;
        public bookmark(int level, string text, int target, bool isopen) { _level = level; _text = text; _target = target; _isopen = isopen; }
        public int level => _level;
        public string text => _text;
        public int target => _target;
        public bool isopen => _isopen;
    }

    public static Pdf.pdfdoc add_bookmarks(List<bookmark> marks, Pdf.pdfdoc pdf)
    {
        var ms = marks.ToArray();
        int n = ms.Length;
        if (n == 0) return remove_bookmarks(pdf);
        var p = Pdf.copy(pdf);
        var pages = Pdfdoc.page_object_numbers(p);
        // num[0] to num[n-1] are the bookmarks' objects, and num[n] is the outline root.
        var num = Enumerable.Range(0, n + 1).Select(_ => Pdf.addobj(p, O.Null)).ToArray();
        int[] parent = new int[n], pos = new int[n];
        var kids = Enumerable.Range(0, n + 1).Select(_ => new System.Collections.Generic.List<int>()).ToArray();
        var stack = new System.Collections.Generic.Stack<int>();
        for (int i = 0; i < n; i++)
        {
            while (stack.Count > 0 && ms[stack.Peek()]._level >= ms[i]._level) stack.Pop();
            // Popping leaves the nearest earlier bookmark with a lower level as the parent, or the
            // root n if there is none. Levels 0,1,1,0 give items 1 and 2 the parent 0, and give
            // items 0 and 3 the root.
            parent[i] = stack.Count > 0 ? stack.Peek() : n;
            pos[i] = kids[parent[i]].Count;
            kids[parent[i]].Add(i);
            stack.Push(i);
        }
        var visible = new int[n + 1];
        // Children come after their parent in the list, so a backward pass finishes them first;
        // each child counts once, plus its own count when it is open. With levels 0,1,1,0 and item
        // 0 open, visible[0] is 2 and the root's count is 4.
        for (int i = n - 1; i >= 0; i--) visible[parent[i]] += 1 + (ms[i]._isopen ? visible[i] : 0);
        O r(int i) => new O._Indirect(num[i]);
        for (int i = 0; i <= n; i++)
        {
            var d = Pdf.mkdict(("/Type", new O._Name("/Outlines")));
            if (i < n)
            {
                var t = ms[i]._text;
                var sibs = kids[parent[i]];
                int k = pos[i];
                // A title with any character above 127 becomes an FE FF marker followed by its
                // UTF-16BE bytes, packed one byte per char.
                d = Pdf.mkdict(("/Title", new O._String(t.Any(c => c > 127) ? "\u00fe\u00ff" + System.Text.Encoding.Latin1.GetString(System.Text.Encoding.BigEndianUnicode.GetBytes(t)) : t)), ("/Parent", r(parent[i])));
                if (k > 0) d = Pdf.add_dict_entry(d, "/Prev", r(sibs[k - 1]));
                if (k + 1 < sibs.Count) d = Pdf.add_dict_entry(d, "/Next", r(sibs[k + 1]));
                // A target outside 1 to the page count gets no /Dest.
                if (ms[i]._target >= 1 && ms[i]._target <= pages.Count)
                    d = Pdf.add_dict_entry(d, "/Dest", Pdf.mkarray(new O[] { new O._Indirect(pages[ms[i]._target - 1]), new O._Name("/XYZ"), O.Null, O.Null, O.Null }));
            }
            if (kids[i].Count > 0)
            {
                d = Pdf.add_dict_entry(Pdf.add_dict_entry(d, "/First", r(kids[i][0])), "/Last", r(kids[i][^1]));
                // A closed item's count is negative, and the root's count is always positive.
                d = Pdf.add_dict_entry(d, "/Count", new O._Integer(i == n || ms[i]._isopen ? visible[i] : -visible[i]));
            }
            Pdf.setobj(p, num[i], d);
        }
        Pdf.setobj(p, p._root, Pdf.add_dict_entry(Pdf.catalog(p), "/Outlines", r(n)));
        return p;
    }

    public static Pdf.pdfdoc remove_bookmarks(Pdf.pdfdoc pdf) => Pdf.set_catalog(pdf, Pdf.remove_dict_entry(Pdf.catalog(pdf), "/Outlines"));
}
