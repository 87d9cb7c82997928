// Stand-in for Facebook's FQL endpoint: evaluates plain SELECT ... FROM ... [WHERE ...] [ORDER BY ...] queries on the stand-in's tables.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

internal sealed class Fql
{
    readonly Func<string, List<Dictionary<string, object>>> table;
    readonly string me, app;
    List<string> t;
    int p;

    public Fql(Func<string, List<Dictionary<string, object>>> table, string me, string app)
    {
        this.table = table; this.me = me; this.app = app;
    }

    public List<Dictionary<string, object>> Run(string q)
    {
        t = Regex.Matches(q, "\"[^\"]*\"|'[^']*'|[A-Za-z_#][A-Za-z0-9_#]*|\\d+|\\S").Cast<Match>().Select(m => m.Value).ToList();
        p = 0;
        var r = Query();
        if (p != t.Count) throw new FormatException("Unexpected " + t[p]);
        return r;
    }

    bool Accept(string s)
    {
        if (p < t.Count && string.Equals(t[p], s, StringComparison.OrdinalIgnoreCase)) { p++; return true; }
        return false;
    }

    void Expect(string s) { if (!Accept(s)) throw new FormatException("Expected " + s); }

    string Next() { if (p >= t.Count) throw new FormatException("Unexpected end"); return t[p++]; }

    List<Dictionary<string, object>> Query()
    {
        Expect("SELECT");
        var cols = new List<string>();
        do cols.Add(Next()); while (Accept(","));
        Expect("FROM");
        string name = Next();
        var rows = table(name);
        if (rows == null) throw new FormatException("Unknown table " + name);
        if (Accept("WHERE")) { var w = Or(); rows = rows.Where(w).ToList(); }
        if (Accept("ORDER"))
        {
            Expect("BY");
            string col = Next();
            bool desc = Accept("DESC");
            if (!desc) Accept("ASC");
            Comparison<Dictionary<string, object>> cmp = (a, b) => Compare(Get(a, col), Get(b, col));
            var sorted = rows.ToList();
            sorted.Sort(desc ? (a, b) => cmp(b, a) : cmp);
            rows = sorted;
        }
        return rows.Select(r => cols[0] == "*" ? new Dictionary<string, object>(r) : cols.ToDictionary(c => c, c => Get(r, c))).ToList();
    }

    static object Get(Dictionary<string, object> r, string col) { object v; return r.TryGetValue(col, out v) ? v : null; }

    static int Compare(object a, object b)
    {
        double x, y;
        if (double.TryParse(Str(a), NumberStyles.Float, CultureInfo.InvariantCulture, out x) &&
            double.TryParse(Str(b), NumberStyles.Float, CultureInfo.InvariantCulture, out y)) return x.CompareTo(y);
        return string.CompareOrdinal(Str(a), Str(b));
    }

    static string Str(object o)
    {
        if (o is bool) return (bool)o ? "1" : "0";
        return o == null ? null : Convert.ToString(o, CultureInfo.InvariantCulture);
    }

    Func<Dictionary<string, object>, bool> Or()
    {
        var a = And();
        while (Accept("OR")) { var l = a; var r = And(); a = x => l(x) || r(x); }
        return a;
    }

    Func<Dictionary<string, object>, bool> And()
    {
        var a = Cmp();
        while (Accept("AND")) { var l = a; var r = Cmp(); a = x => l(x) && r(x); }
        return a;
    }

    Func<Dictionary<string, object>, bool> Cmp()
    {
        if (Accept("(")) { var e = Or(); Expect(")"); return e; }
        var left = Operand();
        if (Accept("IN"))
        {
            Expect("(");
            var set = new HashSet<string>(Query().Select(r => Str(r.Values.FirstOrDefault())));
            Expect(")");
            return x => set.Contains(Str(left(x)));
        }
        Expect("=");
        var right = Operand();
        return x => Str(left(x)) == Str(right(x));
    }

    Func<Dictionary<string, object>, object> Operand()
    {
        string s = Next();
        if (s[0] == '"' || s[0] == '\'') { string v = s.Substring(1, s.Length - 2); return x => v; }
        if (char.IsDigit(s[0])) return x => s;
        if (Accept("("))
        {
            Expect(")");
            string v = s.ToLowerInvariant() == "me" ? me : s.ToLowerInvariant() == "app" ? app : null;
            if (v == null) throw new FormatException("Unknown function " + s);
            return x => v;
        }
        return x => Get(x, s);
    }
}
