using Microsoft.FSharp.Collections;

public static class Pdfmarks
{
    public sealed class bookmark
    {
        internal int _level, _target; internal string _text; internal bool _isopen;
        public bookmark(int level, string text, int target, bool isopen) { _level = level; _text = text; _target = target; _isopen = isopen; }
        public int level => _level;
        public string text => _text;
        public int target => _target;
        public bool isopen => _isopen;
    }

    public static Pdf.pdfdoc add_bookmarks(List<bookmark> marks, Pdf.pdfdoc pdf) => throw new System.NotImplementedException("#D");
    public static Pdf.pdfdoc remove_bookmarks(Pdf.pdfdoc pdf) => throw new System.NotImplementedException("#D");
}
