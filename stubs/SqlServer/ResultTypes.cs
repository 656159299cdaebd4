// Part of the stand-in for SQL Server (System.Data.OleDb with Provider=SQLOLEDB, System.Data.SqlClient): the type
// SQL Server gives each column of a query's result, read off the select list as SQL Server does, by the expression
// and not by the data: 0 is int, '' is varchar, CAST/CONVERT give their target type, GETDATE() datetime, COUNT(..)
// int, MAX(col)/ISNULL(col, ..) the type of the table column. So a query gives the same column types whether or not
// rows come back. A plain column is typed by SQLite's declared type; what is not known here is typed by the values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SqlServerOnSqlite
{
    internal sealed class ResultTypes
    {
        /// <summary>Per select-list item: a T-SQL type name, "=col" for the type of table column col, or null.</summary>
        public readonly List<string> Types = new List<string>();
        /// <summary>After a * or t.* (columns not known here): the items after the last one, the last columns of the result.</summary>
        public List<string> Tail;
        /// <summary>The tables the statement reads (after FROM and JOIN), where "=col" is looked up.</summary>
        public readonly List<string> Tables = new List<string>();

        /// <summary>The entry for column i of a result of count columns.</summary>
        public string At(int i, int count)
        {
            return i < Types.Count ? Types[i] : Tail != null && i >= count - Tail.Count ? Tail[i - count + Tail.Count] : null;
        }

        public static ResultTypes Of(List<Node> st)
        {
            int s = st.FindIndex(n => n.Is("SELECT"));
            if (s < 0 || !st[0].Is("SELECT") && !st[0].Is("WITH")) return null;
            var r = new ResultTypes();
            r.AddTables(st);
            int i = s + 1;
            while (i < st.Count && (st[i].Is("DISTINCT") || st[i].Is("ALL"))) i++;
            if (i < st.Count && st[i].Is("TOP")) { i += 2; while (i < st.Count && (st[i].Is("PERCENT") || st[i].Is("WITH") || st[i].Is("TIES"))) i++; }
            var item = new List<Node>();
            for (; ; i++)
            {
                bool end = i >= st.Count || st[i].Is("FROM") || st[i].Is("INTO") || st[i].Is("WHERE") || st[i].Is("UNION") || st[i].Is("GROUP") || st[i].Is("ORDER") || st[i].Is("EXCEPT") || st[i].Is("INTERSECT") || st[i].IsOp(";");
                if (end || st[i].IsOp(","))
                {
                    if (item.Count > 0 && item[item.Count - 1].IsOp("*")) r.Tail = new List<string>();
                    else (r.Tail ?? r.Types).Add(Type(Unaliased(item), true));
                    item = new List<Node>();
                    if (end) break;
                }
                else item.Add(st[i]);
            }
            return r;
        }

        void AddTables(List<Node> l)
        {
            for (int i = 0; i < l.Count; i++)
            {
                if (l[i].IsGroup) { AddTables(l[i].Items); continue; }
                if (!(l[i].Is("FROM") || l[i].Is("JOIN")) || i + 1 >= l.Count || l[i + 1].IsGroup) continue;
                int j = i + 1;
                while (j + 2 < l.Count && l[j + 1].IsOp(".") && !l[j + 2].IsGroup) j += 2;
                Tables.Add(l[j].Text);
            }
        }

        static bool IsName(Node n) { return !n.IsGroup && (n.Kind == TokKind.QId || n.Kind == TokKind.Word && !n.Text.StartsWith("@") && !Reserved.Contains(n.Text)); }

        static readonly HashSet<string> Reserved = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {
            "NULL", "CASE", "WHEN", "THEN", "ELSE", "END", "AND", "OR", "NOT", "IS", "IN", "LIKE", "BETWEEN", "AS", "EXISTS", "SELECT", "FROM" };

        // expr AS alias, expr alias, alias = expr -> expr
        static List<Node> Unaliased(List<Node> p)
        {
            int n = p.Count;
            if (n >= 3 && p[n - 2].Is("AS")) return p.GetRange(0, n - 2);
            if (n >= 3 && p[1].IsOp("=") && (IsName(p[0]) || p[0].Kind == TokKind.Str && !p[0].IsGroup)) return p.GetRange(2, n - 2);
            if (n >= 2 && (IsName(p[n - 1]) || p[n - 1].Kind == TokKind.Str && !p[n - 1].IsGroup)
                && (p[n - 2].IsGroup || p[n - 2].Is("END") || IsName(p[n - 2]) || p[n - 2].Kind == TokKind.Num || p[n - 2].Kind == TokKind.Str)) return p.GetRange(0, n - 1);
            return p;
        }

        // the type of one expression; a bare column at the top is left to SQLite's declared type (null)
        static string Type(List<Node> e, bool top = false)
        {
            while (e.Count == 1 && e[0].IsGroup && e[0].Items.Count > 0 && !e[0].Items[0].Is("SELECT")) e = e[0].Items;
            // a sign before a number or a column: the type of what it signs
            if ((e.Count == 2 || e.Count == 4 && e[2].IsOp(".")) && (e[0].IsOp("-") || e[0].IsOp("+")) && !e[1].IsGroup) { e = e.GetRange(1, e.Count - 1); top = false; }
            if (e.Count == 1 && !e[0].IsGroup)
            {
                var x = e[0];
                if (x.Kind == TokKind.Str) return "varchar";
                if (x.Kind == TokKind.Num)
                {
                    long v;
                    if (x.Text.IndexOfAny(new[] { 'e', 'E' }) >= 0) return "float";
                    return x.Text.Contains('.') || !long.TryParse(x.Text, out v) || v > int.MaxValue ? "decimal" : "int";
                }
                return !top && IsName(x) ? "=" + x.Text : null;
            }
            if (e.Count >= 3 && e.Count % 2 == 1 && IsName(e[e.Count - 1]) && Enumerable.Range(0, e.Count).All(k => k % 2 == 0 ? IsName(e[k]) : e[k].IsOp(".")))
                return top ? null : "=" + e[e.Count - 1].Text;                                   // t.col
            if (e.Count > 0 && e[0].Is("CASE")) return Highest(CaseResults(e));
            if (e.Any(n => n.IsOp("+")) && e.Any(n => !n.IsGroup && n.Kind == TokKind.Str)) return "varchar";   // 'a' + b
            if (e.Count != 2 || e[0].IsGroup || e[0].Kind != TokKind.Word || !e[1].IsGroup) return null;
            var args = Args(e[1].Items);
            switch (e[0].Text.ToUpperInvariant())
            {
                case "CAST":
                    {
                        int a = e[1].Items.FindLastIndex(n => n.Is("AS"));
                        return a >= 0 && a + 1 < e[1].Items.Count && !e[1].Items[a + 1].IsGroup ? e[1].Items[a + 1].Text : null;
                    }
                case "CONVERT": return args.Count > 1 && args[0].Count > 0 && !args[0][0].IsGroup ? args[0][0].Text : null;
                case "GETDATE": case "GETUTCDATE": case "SYSDATETIME": case "DATEADD": return "datetime";
                case "EOMONTH": return "date";
                case "COUNT": case "LEN": case "DATALENGTH": case "DATEDIFF": case "DATEPART": case "CHARINDEX": case "YEAR": case "MONTH": case "DAY": case "ISNUMERIC": return "int";
                case "COUNT_BIG": return "bigint";
                case "DATENAME": case "LEFT": case "RIGHT": case "SUBSTRING": case "UPPER": case "LOWER": case "LTRIM": case "RTRIM": case "REPLACE":
                case "STUFF": case "CONCAT": case "FORMAT": case "STR": case "SPACE": case "REPLICATE": case "DB_NAME": case "NEWID": return "varchar";
                case "MAX": case "MIN": case "SUM": case "AVG": case "ABS": case "ROUND": case "FLOOR": case "CEILING": case "ISNULL":
                    return args.Count > 0 ? Type(args[0]) : null;
                case "COALESCE": return Highest(args.Select(a => Type(a)));
            }
            return null;
        }

        static List<List<Node>> Args(List<Node> l)
        {
            var r = TSqlTranslator.SplitCommas(l);
            if (r[0].Count > 0 && r[0][0].Is("DISTINCT")) r[0].RemoveAt(0);
            return r;
        }

        // the THEN and ELSE results of CASE .. END (a nested CASE is one result)
        static IEnumerable<string> CaseResults(List<Node> e)
        {
            var r = new List<string>();
            List<Node> cur = null;
            int depth = 0;
            foreach (var x in e)
            {
                bool edge = depth == 1 && (x.Is("THEN") || x.Is("ELSE") || x.Is("WHEN") || x.Is("END"));
                if (x.Is("CASE")) depth++;
                else if (x.Is("END")) depth--;
                if (depth == 1 && x.Is("CASE")) continue;
                if (!edge) { if (cur != null) cur.Add(x); continue; }
                if (cur != null) r.Add(Type(cur));
                cur = x.Is("THEN") || x.Is("ELSE") ? new List<Node>() : null;
            }
            return r;
        }

        // SQL Server's data type precedence among the results of CASE and COALESCE
        static readonly string[] Precedence = { "datetime", "date", "float", "real", "decimal", "numeric", "money", "bigint", "int", "smallint", "tinyint", "bit" };

        static string Highest(IEnumerable<string> types)
        {
            var known = types.Where(t => t != null).ToList();
            if (known.Count == 0) return null;
            var ranked = known.Where(t => Array.IndexOf(Precedence, t.ToLowerInvariant()) >= 0).OrderBy(t => Array.IndexOf(Precedence, t.ToLowerInvariant())).FirstOrDefault();
            return ranked ?? known[0];
        }
    }
}
