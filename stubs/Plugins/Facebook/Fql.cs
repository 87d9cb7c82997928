// Stand-in for Facebook's FQL endpoint: evaluates SELECT cols FROM table [WHERE col IN (query) | col = value, AND, OR, (...)] [ORDER BY col [DESC]] on the stand-in's tables.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Row = System.Collections.Generic.Dictionary<string, object>;

internal sealed class Fql
{
    readonly Dictionary<string, List<Row>> tables;
    List<string> t;
    int p;

    public Fql(Dictionary<string, List<Row>> tables) { this.tables = tables; }

    public List<Row> Run(string q)
    {
        t = Regex.Matches(q, "[A-Za-z0-9_#]+|\\S").Cast<Match>().Select(m => m.Value).ToList();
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

    List<Row> Query()
    {
        Expect("SELECT");
        var cols = new List<string>();
        do cols.Add(Next()); while (Accept(","));
        Expect("FROM");
        string name = Next();
        List<Row> table;
        if (!tables.TryGetValue(name, out table)) throw new FormatException("Unknown table " + name);
        IEnumerable<Row> rows = table;
        // A query with no WHERE returns the whole table here, while FQL rejects a statement whose
        // WHERE has no indexable column.
        if (Accept("WHERE")) rows = rows.Where(Or());
        if (Accept("ORDER"))
        {
            Expect("BY");
            string col = Next();
            var cmp = Comparer<object>.Create(Compare);
            rows = Accept("DESC") ? rows.OrderByDescending(r => Get(r, col), cmp) : rows.OrderBy(r => Get(r, col), cmp);
        }
        // A selected column the table lacks comes back as null here, while FQL answers with an
        // error that it is not a member of the table.
        return rows.Select(r => cols.ToDictionary(c => c, c => Get(r, c))).ToList();
    }

    static object Get(Row r, string col) { object v; return r.TryGetValue(col, out v) ? v : null; }

    static string Str(object o) { return o == null ? null : Convert.ToString(o, CultureInfo.InvariantCulture); }

    static int Compare(object a, object b)
    {
        double x, y;
        if (double.TryParse(Str(a), NumberStyles.Float, CultureInfo.InvariantCulture, out x) &&
            double.TryParse(Str(b), NumberStyles.Float, CultureInfo.InvariantCulture, out y)) return x.CompareTo(y);
        return string.CompareOrdinal(Str(a), Str(b));
    }

    Func<Row, bool> Or()
    {
        var a = And();
        while (Accept("OR")) { var l = a; var r = And(); a = x => l(x) || r(x); }
        return a;
    }

    Func<Row, bool> And()
    {
        var a = Cmp();
        while (Accept("AND")) { var l = a; var r = Cmp(); a = x => l(x) && r(x); }
        return a;
    }

    // (conditions), col IN (query of one column), or col = a number, me() or app().
    Func<Row, bool> Cmp()
    {
        if (Accept("(")) { var g = Or(); Expect(")"); return g; }
        string col = Next();
        if (Accept("IN"))
        {
            Expect("(");
            var set = new HashSet<string>(Query().Select(r => Str(r.Values.First())));
            Expect(")");
            return x => set.Contains(Str(Get(x, col)));
        }
        Expect("=");
        string v = Next();
        if (Accept("("))
        {
            Expect(")");
            v = v == "me" ? FBGraph.Me : v == "app" ? FBGraph.App : throw new FormatException("Unknown function " + v);
        }
        else if (!char.IsDigit(v[0])) throw new FormatException("Expected a value, not " + v);
        return x => Str(Get(x, col)) == v;
    }
}
