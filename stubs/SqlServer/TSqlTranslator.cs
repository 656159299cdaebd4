// Part of the stand-in for SQL Server (System.Data.OleDb with Provider=SQLOLEDB, System.Data.SqlClient):
// turns the T-SQL text the program sends into SQLite statements. A tokenizer splits the text, parentheses
// become nested groups, and the forms the program uses are rewritten on that tree: TOP n, ISNULL, GETDATE(),
// DATEDIFF/DATEADD/DATEPART/DATENAME, CONVERT/CAST, string + string, WITH (NOLOCK), FOR XML PATH(''),
// @@IDENTITY, nested JOIN .. ON .. ON, [brackets], N'..', dbo., several statements in one text, IF [NOT] EXISTS .. BEGIN .. END,
// CREATE TABLE/INDEX and ALTER TABLE with several columns, BACKUP DATABASE (a copy of the file), DBCC SHRINKFILE and
// SHRINKDATABASE (VACUUM of the file), a value compared with 'true'/'false' (as a bit with 1/0).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerOnSqlite
{
    internal enum TokKind { Word, QId, Str, Num, Op, Param }

    internal sealed class Node
    {
        public TokKind Kind;
        public string Text;          // word, identifier, string value, number, operator or parameter name
        public List<Node> Items;     // not null for a parenthesised group
        public bool IsGroup { get { return Items != null; } }
        public Node(TokKind k, string t) { Kind = k; Text = t; }
        public Node(List<Node> items) { Items = items; }
        public bool Is(string word) { return Items == null && Kind == TokKind.Word && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase); }
        public bool IsOp(string op) { return Items == null && Kind == TokKind.Op && Text == op; }
        public static Node W(string s) { return new Node(TokKind.Word, s); }
        public static Node S(string s) { return new Node(TokKind.Str, s); }
        public static Node O(string s) { return new Node(TokKind.Op, s); }
        public static Node G(params Node[] n) { return new Node(new List<Node>(n)); }
    }

    /// <summary>One unit to run: a plain statement, an IF with its branches, or a file copy (BACKUP).</summary>
    internal sealed class SqlStep
    {
        public string Sql;                 // SQLite text, or the condition query of an IF
        public List<SqlStep> Then, Else;   // set for an IF
        public string BackupTo;            // set for BACKUP DATABASE
        public string Shrink;              // set for DBCC SHRINKFILE/SHRINKDATABASE: the file or database named
        public bool NoOp;                  // server administration without meaning for a file database
        public string Procedure;           // EXEC of a stored procedure
        public List<string> Params;        // @names and ? in the order the statement uses them
        public ResultTypes Result;         // the types SQL Server gives the columns of a query's result
    }

    internal sealed class TSqlTranslator
    {
        readonly string databaseName;
        public readonly Dictionary<string, string> WrittenNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public readonly List<string> ParameterOrder = new List<string>();

        public TSqlTranslator(string databaseName) { this.databaseName = databaseName; }

        // ---------------------------------------------------------------- tokens
        static List<Node> Tokenize(string s)
        {
            var r = new List<Node>();
            int i = 0, n = s.Length;
            while (i < n)
            {
                char c = s[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '-' && i + 1 < n && s[i + 1] == '-') { while (i < n && s[i] != '\n') i++; continue; }
                if (c == '/' && i + 1 < n && s[i + 1] == '*') { int e = s.IndexOf("*/", i + 2, StringComparison.Ordinal); i = e < 0 ? n : e + 2; continue; }
                if ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\'') { i++; c = '\''; }
                if (c == '\'' || c == '"' || c == '[')
                {
                    char close = c == '[' ? ']' : c;
                    var sb = new StringBuilder();
                    int j = i + 1;
                    while (j < n)
                    {
                        if (s[j] == close) { if (j + 1 < n && s[j + 1] == close) { sb.Append(close); j += 2; continue; } break; }
                        sb.Append(s[j]); j++;
                    }
                    r.Add(new Node(c == '\'' ? TokKind.Str : TokKind.QId, sb.ToString()));
                    i = j + 1; continue;
                }
                if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(s[i + 1])))
                {
                    int j = i;
                    while (j < n && (char.IsDigit(s[j]) || s[j] == '.')) j++;
                    if (j < n && (s[j] == 'e' || s[j] == 'E') && j + 1 < n && (char.IsDigit(s[j + 1]) || s[j + 1] == '-' || s[j + 1] == '+')) { j += 2; while (j < n && char.IsDigit(s[j])) j++; }
                    r.Add(new Node(TokKind.Num, s.Substring(i, j - i))); i = j; continue;
                }
                if (char.IsLetter(c) || c == '_' || c == '@' || c == '#' && i + 1 < n && char.IsLetter(s[i + 1]))
                {
                    int j = i + 1;
                    while (j < n && (char.IsLetterOrDigit(s[j]) || s[j] == '_' || s[j] == '@' || s[j] == '$' || s[j] == '#')) j++;
                    string w = s.Substring(i, j - i);
                    r.Add(new Node(w.StartsWith("@") && !w.StartsWith("@@") ? TokKind.Param : TokKind.Word, w)); i = j; continue;
                }
                if (c == '?') { r.Add(new Node(TokKind.Param, "?")); i++; continue; }
                string two = i + 1 < n ? s.Substring(i, 2) : "";
                if (two == "<>" || two == "!=" || two == "<=" || two == ">=" || two == "||" || two == "!<" || two == "!>") { r.Add(Node.O(two)); i += 2; continue; }
                r.Add(Node.O(c.ToString())); i++;
            }
            return r;
        }

        static List<Node> Nest(List<Node> toks, ref int i, bool inGroup)
        {
            var list = new List<Node>();
            while (i < toks.Count)
            {
                var t = toks[i++];
                if (t.IsOp("(")) list.Add(new Node(Nest(toks, ref i, true)));
                else if (t.IsOp(")")) { if (inGroup) return list; }
                else list.Add(t);
            }
            return list;
        }

        public static string Emit(List<Node> l)
        {
            var sb = new StringBuilder();
            Node prev = null;
            foreach (var x in l)
            {
                bool glue = prev != null && (prev.IsOp(".") || x.IsOp(".") || x.IsOp(",") || (x.IsGroup && prev.Kind == TokKind.Word && !prev.IsGroup && !Keywords.Contains(prev.Text)));
                if (sb.Length > 0 && !glue) sb.Append(' ');
                if (x.IsGroup) sb.Append('(').Append(Emit(x.Items)).Append(')');
                else if (x.Kind == TokKind.Str) sb.Append('\'').Append(x.Text.Replace("'", "''")).Append('\'');
                else if (x.Kind == TokKind.QId) sb.Append('"').Append(x.Text.Replace("\"", "\"\"")).Append('"');
                else sb.Append(x.Text);
                prev = x;
            }
            return sb.ToString();
        }

        static readonly HashSet<string> Keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {
            "SELECT","FROM","WHERE","AND","OR","NOT","AS","ON","JOIN","INNER","LEFT","RIGHT","OUTER","CROSS","FULL","GROUP","ORDER",
            "BY","HAVING","UNION","ALL","DISTINCT","TOP","INTO","VALUES","SET","UPDATE","INSERT","DELETE","CREATE","ALTER","TABLE",
            "WHEN","THEN","ELSE","END","IN","IS","LIKE","BETWEEN","EXISTS","ASC","DESC","LIMIT","WITH","OVER","PARTITION","INDEX",
            "ADD","COLUMN","DROP","PRIMARY","KEY","CONSTRAINT","DEFAULT","REFERENCES","UNIQUE","IF","BEGIN","ESCAPE","COLLATE","EXCEPT","INTERSECT","USING" };

        internal static List<List<Node>> SplitCommas(List<Node> l)
        {
            var r = new List<List<Node>> { new List<Node>() };
            foreach (var x in l) { if (x.IsOp(",")) r.Add(new List<Node>()); else r[r.Count - 1].Add(x); }
            return r;
        }

        static List<Node> JoinCommas(IEnumerable<List<Node>> parts)
        {
            var r = new List<Node>();
            foreach (var p in parts) { if (r.Count > 0) r.Add(Node.O(",")); r.AddRange(p); }
            return r;
        }

        // ---------------------------------------------------------------- statements
        public List<SqlStep> Translate(string tsql)
        {
            int i = 0;
            var tree = Nest(Tokenize(tsql ?? ""), ref i, false);
            int p = 0;
            return Block(tree, ref p, false);
        }

        static readonly HashSet<string> StatementStarts = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {
            "INSERT","UPDATE","DELETE","CREATE","ALTER","DROP","TRUNCATE","IF","BACKUP","DBCC","USE","DECLARE","EXEC","EXECUTE","BEGIN","SET","SELECT","WITH" };

        List<SqlStep> Block(List<Node> l, ref int i, bool untilEnd)
        {
            var steps = new List<SqlStep>();
            while (i < l.Count)
            {
                if (l[i].IsOp(";")) { i++; continue; }
                if (untilEnd && l[i].Is("END")) { i++; return steps; }
                if (l[i].Is("BEGIN") && !(i + 1 < l.Count && (l[i + 1].Is("TRAN") || l[i + 1].Is("TRANSACTION"))))
                {
                    i++; steps.AddRange(Block(l, ref i, true)); continue;
                }
                if (l[i].Is("IF")) { steps.Add(If(l, ref i)); continue; }
                var st = NextStatement(l, ref i);
                if (st.Count > 0) steps.AddRange(Statement(st));
                else i++; // a stray END or ELSE
            }
            return steps;
        }

        SqlStep If(List<Node> l, ref int i)
        {
            i++;
            var cond = new List<Node>();
            while (i < l.Count && !l[i].Is("BEGIN") && !(cond.Count > 0 && l[i].Kind == TokKind.Word && !l[i].IsGroup && StatementStarts.Contains(l[i].Text) && !l[i].Is("SELECT")))
                cond.Add(l[i++]);
            var step = new SqlStep { Sql = "SELECT CASE WHEN " + Emit(Expr(cond)) + " THEN 1 ELSE 0 END" };
            step.Params = new List<string>(ParameterOrder); ParameterOrder.Clear();
            step.Then = Branch(l, ref i);
            while (i < l.Count && l[i].IsOp(";")) i++;
            if (i < l.Count && l[i].Is("ELSE")) { i++; step.Else = Branch(l, ref i); }
            return step;
        }

        List<SqlStep> Branch(List<Node> l, ref int i)
        {
            if (i < l.Count && l[i].Is("BEGIN")) { i++; return Block(l, ref i, true); }
            if (i < l.Count && l[i].Is("IF")) return new List<SqlStep> { If(l, ref i) };
            var st = NextStatement(l, ref i);
            return st.Count > 0 ? Statement(st) : new List<SqlStep>();
        }

        static List<Node> NextStatement(List<Node> l, ref int i)
        {
            var st = new List<Node>();
            int caseDepth = 0;
            while (i < l.Count)
            {
                var x = l[i];
                if (x.IsOp(";")) break;
                if (x.Is("CASE")) caseDepth++;
                if (x.Is("END")) { if (caseDepth == 0) break; caseDepth--; }
                if (x.Is("ELSE") && caseDepth == 0) break;
                if (st.Count > 0 && caseDepth == 0 && x.Kind == TokKind.Word && !x.IsGroup && StatementStarts.Contains(x.Text) && StartsNew(st, x, i + 1 < l.Count ? l[i + 1] : null)) break;
                st.Add(x); i++;
            }
            return st;
        }

        static bool StartsNew(List<Node> st, Node x, Node next)
        {
            var first = st[0]; var prev = st[st.Count - 1];
            string w = x.Text.ToUpperInvariant();
            if (first.Is("WITH") && (prev.IsGroup && (w == "UPDATE" || w == "SELECT") || w == "SET" && st.Any(n => n.Is("UPDATE")))) return false; // WITH v AS (..) UPDATE v SET ..
            if (prev.Is("ON") || prev.Is("FOR") || prev.Is("OF") || prev.Is("INSTEAD")) return false;
            switch (w)
            {
                case "SELECT": return first.Is("UPDATE") || first.Is("DELETE") || (first.Is("INSERT") && st.Any(n => n.Is("VALUES"))) || first.Is("CREATE") || first.Is("ALTER") || first.Is("DROP");
                case "SET": return !first.Is("UPDATE") && !first.Is("ALTER");
                case "WITH": return false;
                case "DROP": case "ADD": return !first.Is("ALTER");
                case "BEGIN": return !(next != null && (next.Is("TRAN") || next.Is("TRANSACTION")));
                case "IF": return !(next != null && next.Is("EXISTS") && (first.Is("DROP") || first.Is("CREATE")));
                default: return true;
            }
        }

        List<SqlStep> Statement(List<Node> st)
        {
            ParameterOrder.Clear();
            var steps = StatementSteps(st);
            foreach (var s in steps) s.Params = new List<string>(ParameterOrder);
            ParameterOrder.Clear();
            return steps;
        }

        List<SqlStep> StatementSteps(List<Node> st)
        {
            var one = new List<SqlStep>();
            // a query statement written in parentheses: (SELECT ..) [ORDER BY ..]
            while (st[0].IsGroup && st[0].Items.Count > 0 && st[0].Items[0].Is("SELECT") && (st.Count == 1 || st[1].Is("ORDER"))) st = st[0].Items.Concat(st.Skip(1)).ToList();
            string head = st[0].IsGroup ? "" : st[0].Text.ToUpperInvariant();
            string second = st.Count > 1 && !st[1].IsGroup ? st[1].Text.ToUpperInvariant() : "";
            if (head == "BACKUP")
            {
                var str = st.FirstOrDefault(n => !n.IsGroup && n.Kind == TokKind.Str);
                one.Add(new SqlStep { BackupTo = str == null ? null : str.Text });
                return one;
            }
            if (head == "DBCC" && (second == "SHRINKFILE" || second == "SHRINKDATABASE") && st.Count > 2 && st[2].IsGroup && st[2].Items.Count > 0 && !st[2].Items[0].IsGroup)
            {
                one.Add(new SqlStep { Shrink = st[2].Items[0].Text });
                return one;
            }
            // SET options such as NOCOUNT, and BEGIN, COMMIT or ROLLBACK TRAN, become NoOp steps
            // here, while SQL Server applies the option or opens, commits or undoes a transaction.
            if (head == "DBCC" || head == "USE" || (head == "ALTER" && second == "DATABASE") || (head == "SET" && !(st.Count > 1 && st[1].Kind == TokKind.Param))
                || (head == "BEGIN" || head == "COMMIT" || head == "ROLLBACK") && (second == "TRAN" || second == "TRANSACTION" || second == ""))
            {
                one.Add(new SqlStep { NoOp = true });
                return one;
            }
            if (head == "EXEC" || head == "EXECUTE")
            {
                // Only the procedure name is kept and every argument after it is dropped, while
                // SQL Server passes the arguments to the procedure.
                one.Add(new SqlStep { Procedure = st.Count > 1 ? Emit(st.Skip(1).Take(1).ToList()) : "" });
                return one;
            }
            if (head == "CREATE" && (second == "TABLE")) { one.Add(new SqlStep { Sql = CreateTable(st) }); return one; }
            if (head == "CREATE" && st.Take(5).Any(n => n.Is("INDEX"))) { one.Add(new SqlStep { Sql = CreateIndex(st) }); return one; }
            if (head == "DROP" && second == "INDEX") { one.Add(new SqlStep { Sql = DropIndex(st) }); return one; }
            if (head == "ALTER" && second == "TABLE") return AlterTable(st);
            // TRUNCATE becomes DELETE FROM here; SQL Server's TRUNCATE also resets the table's
            // identity seed, while SQLite's DELETE leaves the AUTOINCREMENT counter as it was, so
            // new rows go on numbering after the highest id used before.
            if (head == "TRUNCATE") { one.Add(new SqlStep { Sql = "DELETE FROM " + Emit(Names(st.Skip(2).ToList())) }); return one; }
            if (head == "WITH" && st.Count > 5 && st[2].Is("AS") && st[3].IsGroup && st[4].Is("UPDATE") && string.Equals(st[5].Text, st[1].Text, StringComparison.OrdinalIgnoreCase))
            {
                one.Add(new SqlStep { Sql = Emit(Expr(UpdateThroughCte(st))) });
                return one;
            }
            one.Add(new SqlStep { Sql = Emit(Expr(st)), Result = ResultTypes.Of(st) });
            return one;
        }

        // ---------------------------------------------------------------- DDL
        // Drops "dbo." and remembers how the program wrote the name, for SQL Server's error text.
        List<Node> Names(List<Node> l)
        {
            var r = new List<Node>();
            for (int i = 0; i < l.Count; i++)
            {
                if (!l[i].IsGroup && (l[i].Is("dbo") || l[i].Kind == TokKind.QId && l[i].Text.Equals("dbo", StringComparison.OrdinalIgnoreCase)) && i + 2 < l.Count && l[i + 1].IsOp(".") && !l[i + 2].IsGroup)
                {
                    WrittenNames[l[i + 2].Text] = "dbo." + l[i + 2].Text;
                    i++; continue;
                }
                r.Add(l[i]);
            }
            return r;
        }

        static bool IsTextType(string t)
        {
            t = t.ToLowerInvariant();
            return t.Contains("char") || t.Contains("text") || t == "sysname" || t == "xml";
        }

        string CreateTable(List<Node> st)
        {
            st = Names(st);
            int g = st.FindIndex(n => n.IsGroup);
            if (g < 0) return Emit(st);
            string table = Emit(st.GetRange(2, g - 2));
            var defs = SplitCommas(st[g].Items);
            var outDefs = new List<List<Node>>();
            var extraPk = new List<List<Node>>();
            bool hasIdentity = false;
            foreach (var d0 in defs)
            {
                if (d0.Count == 0) continue;
                var d = new List<Node>();
                bool identity = false;
                for (int i = 0; i < d0.Count; i++)
                {
                    var x = d0[i];
                    if (x.Is("IDENTITY")) { identity = true; if (i + 1 < d0.Count && d0[i + 1].IsGroup) i++; continue; }
                    if (x.Is("CLUSTERED") || x.Is("NONCLUSTERED") || x.Is("ROWGUIDCOL") || x.Is("SPARSE")) continue;
                    if (x.Is("NOT") && i + 2 < d0.Count && d0[i + 1].Is("FOR") && d0[i + 2].Is("REPLICATION")) { i += 2; continue; }
                    if (x.Is("WITH") && i + 1 < d0.Count && d0[i + 1].IsGroup) { i++; continue; }
                    if (x.Is("ON") && i + 1 < d0.Count && !d0[i + 1].IsGroup && d0[i + 1].Text.Equals("PRIMARY", StringComparison.OrdinalIgnoreCase)) { i++; continue; }
                    if (x.Is("DEFAULT") && i + 1 < d0.Count) { d.Add(x); var e = Expr(new List<Node> { d0[i + 1] }); d.Add(e.Count == 1 && e[0].IsGroup ? e[0] : new Node(e)); i++; continue; }
                    d.Add(x);
                }
                // a PRIMARY KEY (cols) inside this definition (SQL Server also takes it without a comma)
                int pk = d.FindIndex(n => n.Is("PRIMARY"));
                if (pk >= 0 && pk + 2 < d.Count && d[pk + 1].Is("KEY") && d[pk + 2].IsGroup)
                {
                    int from = pk > 1 && d[pk - 2].Is("CONSTRAINT") ? pk - 2 : pk;
                    extraPk.Add(d.GetRange(pk, 3));
                    d.RemoveRange(from, pk + 3 - from);
                }
                if (d.Count == 0) continue;
                if (identity)
                {
                    hasIdentity = true;
                    int typeAt = 1;
                    int typeLen = typeAt + 1 < d.Count && d[typeAt + 1].IsGroup ? 2 : 1;
                    d.RemoveRange(typeAt, Math.Min(typeLen, d.Count - typeAt));
                    d.RemoveAll(n => n.Is("PRIMARY") || n.Is("KEY"));
                    // IDENTITY(seed, increment) loses its arguments at the IDENTITY test above and
                    // becomes a key numbered from 1 by 1, where SQL Server starts at the seed and
                    // steps by the increment; the column also becomes the primary key, and a
                    // separate PRIMARY KEY of the table is left out below, unlike SQL Server.
                    d.Insert(1, Node.W("INTEGER PRIMARY KEY AUTOINCREMENT"));
                }
                else if (d.Count > 1 && !d[0].Is("CONSTRAINT") && !d[0].Is("PRIMARY") && !d[0].Is("UNIQUE") && !d[0].Is("FOREIGN") && !d[0].Is("CHECK"))
                {
                    if (d.Count > 2 && d[2].IsGroup && d[2].Items.Count == 1 && d[2].Items[0].Is("max")) d.RemoveAt(2);
                    if (!d[1].IsGroup && IsTextType(d[1].Text))
                        d.Insert(d.Count > 2 && d[2].IsGroup ? 3 : 2, Node.W("COLLATE NOCASE"));
                }
                outDefs.Add(d);
            }
            if (!hasIdentity) outDefs.AddRange(extraPk);
            return "CREATE TABLE " + table + " (" + Emit(JoinCommas(outDefs)) + ")";
        }

        string CreateIndex(List<Node> st)
        {
            st = Names(st);
            bool unique = st.Take(4).Any(n => n.Is("UNIQUE"));
            int ix = st.FindIndex(n => n.Is("INDEX"));
            int on = st.FindIndex(ix, n => n.Is("ON"));
            if (on < 0 || st.FindIndex(on, n => n.IsGroup) < 0) return Emit(st);
            string name = Emit(st.GetRange(ix + 1, on - ix - 1)).Trim('"');
            int g = st.FindIndex(on, n => n.IsGroup);
            string table = Emit(st.GetRange(on + 1, g - on - 1));
            bool ignoreDup = false;
            for (int i = g + 1; i < st.Count; i++)
                if (st[i].IsGroup && Regex.IsMatch(Emit(st[i].Items), @"IGNORE_DUP_KEY\s*=\s*ON", RegexOptions.IgnoreCase)) ignoreDup = true;
            string cols = Emit(st[g].Items);
            // SQLite index names are per database, SQL Server's per table: the table name goes in front.
            return "CREATE " + (unique ? "UNIQUE " : "") + "INDEX \"" + table.Trim('"') + "." + name + "\" ON " + table + " (" + cols + (ignoreDup ? " /*IGNORE_DUP_KEY*/" : "") + ")";
        }

        string DropIndex(List<Node> st)
        {
            st = Names(st);
            int on = st.FindIndex(n => n.Is("ON"));
            if (on > 0) return "DROP INDEX IF EXISTS \"" + Emit(st.GetRange(on + 1, st.Count - on - 1)).Trim('"') + "." + Emit(st.GetRange(2, on - 2)).Trim('"') + "\"";
            return "DROP INDEX IF EXISTS \"" + string.Concat(st.Skip(2).Select(n => n.IsOp(".") ? "." : n.Text)) + "\"";
        }

        List<SqlStep> AlterTable(List<Node> st)
        {
            st = Names(st);
            var r = new List<SqlStep>();
            int verb = st.FindIndex(2, n => n.Is("ADD") || n.Is("DROP") || n.Is("ALTER"));
            if (verb < 0) { r.Add(new SqlStep { Sql = Emit(st) }); return r; }
            string table = Emit(st.GetRange(2, verb - 2));
            var rest = st.Skip(verb + 1).ToList();
            if (st[verb].Is("ALTER") || rest.Count > 0 && (rest[0].Is("CONSTRAINT") || rest[0].Is("PRIMARY") || rest[0].Is("DEFAULT")))
            {
                // Unlike SQL Server, an added constraint, primary key or default and an ALTER
                // COLUMN change nothing here, so the new key or default is neither enforced nor
                // applied.
                r.Add(new SqlStep { NoOp = true }); // column types and constraints: SQLite keeps any value in any column
                return r;
            }
            if (st[verb].Is("DROP"))
            {
                if (rest.Count > 0 && rest[0].Is("COLUMN")) rest.RemoveAt(0);
                foreach (var c in SplitCommas(rest)) r.Add(new SqlStep { Sql = "ALTER TABLE " + table + " DROP COLUMN " + Emit(c) });
                return r;
            }
            if (rest.Count == 1 && rest[0].IsGroup) rest = rest[0].Items;
            if (rest.Count > 0 && rest[0].Is("COLUMN")) rest.RemoveAt(0);
            foreach (var c in SplitCommas(rest))
            {
                if (c.Count == 0) continue;
                var fake = new List<Node> { Node.W("CREATE"), Node.W("TABLE"), Node.W("x"), new Node(c) };
                string def = CreateTable(fake);
                def = def.Substring(def.IndexOf('(') + 1); def = def.Substring(0, def.Length - 1);
                r.Add(new SqlStep { Sql = "ALTER TABLE " + table + " ADD COLUMN " + def });
            }
            return r;
        }

        // WITH v AS (SELECT [TOP n] * FROM T WHERE ..) UPDATE v SET .. (SQL Server updates the rows of T the view
        // selects; SQLite cannot update a CTE) -> UPDATE T SET .. WHERE rowid IN (SELECT [TOP n] rowid FROM T WHERE ..)
        static List<Node> UpdateThroughCte(List<Node> st)
        {
            var select = new List<Node>(st[3].Items);
            int from = select.FindIndex(n => n.Is("FROM"));
            int star = select.FindIndex(n => n.IsOp("*"));
            if (from < 0 || from + 1 >= select.Count || star < 0 || star > from)
                throw new NotSupportedException("Incorrect syntax near 'WITH'.");
            select[star] = Node.W("rowid");
            var r = new List<Node> { Node.W("UPDATE"), select[from + 1] };
            var rest = st.Skip(6).ToList();
            r.AddRange(rest);
            r.Add(Node.W(rest.Any(n => n.Is("WHERE")) ? "AND" : "WHERE"));
            r.Add(Node.W("rowid")); r.Add(Node.W("IN"));
            r.Add(Node.G(select.ToArray()));
            return r;
        }

        // ---------------------------------------------------------------- expressions and queries
        static readonly HashSet<string> Hints = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "NOLOCK", "ROWLOCK", "UPDLOCK", "READPAST", "HOLDLOCK", "READUNCOMMITTED", "TABLOCK", "PAGLOCK", "NOWAIT" };

        /// <summary>
        /// DATALENGTH maps to SQLite's length, which counts the characters of a text, while SQL
        /// Server counts bytes, so N'abc' gives 3 here instead of 6.
        /// </summary>
        static readonly Dictionary<string, string> Renames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) {
            {"ISNULL","ifnull"}, {"LEN","tsql_len"}, {"CHARINDEX","tsql_charindex"}, {"LEFT","tsql_left"}, {"RIGHT","tsql_right"},
            {"STUFF","tsql_stuff"}, {"CONCAT","tsql_concat"}, {"FORMAT","tsql_format"}, {"SUBSTRING","substr"}, {"CEILING","ceil"},
            {"YEAR","tsql_year"}, {"MONTH","tsql_month"}, {"DAY","tsql_day"}, {"EOMONTH","tsql_eomonth"}, {"ISNUMERIC","tsql_isnumeric"},
            {"SPACE","tsql_space"}, {"REPLICATE","tsql_replicate"}, {"STR","tsql_str"}, {"DATALENGTH","length"}, {"NEWID","tsql_newid"} };

        List<Node> Expr(List<Node> l)
        {
            l = NestedJoins(Names(l));
            var r = new List<Node>();
            string limit = null;
            bool assigning = false;
            for (int i = 0; i < l.Count; i++)
            {
                var x = l[i];
                var next = i + 1 < l.Count ? l[i + 1] : null;
                if (x.Is("SET")) assigning = true;
                else if (x.Is("WHERE") || x.Is("FROM")) assigning = false;
                if (x.IsGroup)
                {
                    if (x.Items.Count > 0 && x.Items.All(n => !n.IsGroup && (Hints.Contains(n.Text) || n.IsOp(",")))) continue; // (NOLOCK)
                    r.Add(Group(x.Items)); continue;
                }
                if (x.Is("WITH") && next != null && next.IsGroup && next.Items.Count > 0 && !next.Items[0].IsGroup && Hints.Contains(next.Items[0].Text)) { i++; continue; }
                if (x.Is("TOP") && r.Count > 0 && (r[r.Count - 1].Is("SELECT") || r[r.Count - 1].Is("DISTINCT") || r[r.Count - 1].Is("ALL")) && next != null)
                {
                    limit = Emit(next.IsGroup ? Expr(next.Items) : new List<Node> { next });
                    i++;
                    // TOP n PERCENT is read as TOP n, so TOP 10 PERCENT gives at most 10 rows
                    // where SQL Server gives a tenth of the rows.
                    if (i + 1 < l.Count && l[i + 1].Is("PERCENT")) i++;
                    continue;
                }
                if (x.Kind == TokKind.Word && x.Text.StartsWith("@@"))
                {
                    string v = x.Text.ToUpperInvariant();
                    // @@ROWCOUNT becomes changes(), which counts only rows changed by the latest
                    // INSERT, UPDATE or DELETE, while SQL Server also counts the rows a SELECT
                    // returned; @@SERVERNAME and @@VERSION are fixed to the machine name and
                    // 'SQLite' instead of the instance name and the server's version text.
                    if (v == "@@IDENTITY") r.Add(Node.W("last_insert_rowid()"));
                    else if (v == "@@ROWCOUNT") r.Add(Node.W("changes()"));
                    else if (v == "@@SERVERNAME") r.Add(Node.S(Environment.MachineName));
                    else if (v == "@@VERSION") r.Add(Node.S("SQLite"));
                    else r.Add(x);
                    continue;
                }
                if (x.Kind == TokKind.Param) { ParameterOrder.Add(x.Text); r.Add(x); continue; }
                if (x.Kind == TokKind.Str && !assigning && (x.Text.Equals("true", StringComparison.OrdinalIgnoreCase) || x.Text.Equals("false", StringComparison.OrdinalIgnoreCase))
                    && r.Count > 1 && (r[r.Count - 1].IsOp("=") || r[r.Count - 1].IsOp("<>") || r[r.Count - 1].IsOp("!=")))
                {
                    // SQL Server compares with 'true'/'false' as the bit 1/0; a column is read as a bit whichever form it holds
                    int k = r.Count - 2;
                    if (IsName(r[k]))
                    {
                        while (k >= 2 && r[k - 1].IsOp(".") && IsName(r[k - 2])) k -= 2;
                        var value = r.GetRange(k, r.Count - 1 - k);
                        r.RemoveRange(k, value.Count);
                        r.InsertRange(k, new[] { Node.W("tsql_bit"), new Node(value) });
                    }
                    r.Add(new Node(TokKind.Num, x.Text.Length == 4 ? "1" : "0"));
                    continue;
                }
                if (x.Kind == TokKind.Str) { r.Add(Node.S(SqlDates.NormalizeLiteral(x.Text))); continue; }
                if (x.Kind == TokKind.Word && next != null && next.IsGroup && !Keywords.Contains(x.Text) || x.Is("LEFT") && next != null && next.IsGroup || x.Is("RIGHT") && next != null && next.IsGroup)
                {
                    r.AddRange(Function(x.Text, next.Items));
                    i++; continue;
                }
                r.Add(x);
            }
            r = Plus(r);
            if (limit != null) { r.Add(Node.W("LIMIT")); r.Add(Node.W(limit)); }
            return r;
        }

        static bool IsName(Node n)
        {
            return !n.IsGroup && (n.Kind == TokKind.QId || n.Kind == TokKind.Word && !Keywords.Contains(n.Text) && !n.Text.StartsWith("@@"));
        }

        // A JOIN B JOIN C ON c1 ON c2 (SQL Server pairs each ON with the latest open JOIN, so B JOIN C is the right
        // side of the first join) -> A JOIN (B JOIN C ON c1) ON c2, the form SQLite reads.
        static List<Node> NestedJoins(List<Node> l)
        {
            if (!l.Any(n => n.Is("JOIN"))) return l;
            var open = new List<int[]>();                 // right side's first item, 1 when a join opened inside it
            var wraps = new Dictionary<int, int>();       // first item -> end of a right side to parenthesise
            for (int i = 0; i < l.Count; i++)
            {
                if (l[i].Is("JOIN") && !(i > 0 && l[i - 1].Is("CROSS")))
                {
                    if (open.Count > 0) open[open.Count - 1][1] = 1;
                    open.Add(new[] { i + 1, 0 });
                }
                else if (l[i].Is("ON") && open.Count > 0)
                {
                    var j = open[open.Count - 1];
                    open.RemoveAt(open.Count - 1);
                    if (j[1] == 1) wraps[j[0]] = i;
                }
                else if (l[i].Is("WHERE") || l[i].Is("GROUP") || l[i].Is("ORDER") || l[i].Is("UNION") || l[i].Is("SELECT")) open.Clear();
            }
            if (wraps.Count == 0) return l;
            Func<int, int, List<Node>> build = null;
            build = (s, e) =>
            {
                var r = new List<Node>();
                for (int i = s; i < e;)
                {
                    int end;
                    if (i != s && wraps.TryGetValue(i, out end)) { r.Add(new Node(build(i, end))); i = end; }
                    else r.Add(l[i++]);
                }
                return r;
            };
            return build(0, l.Count);
        }

        Node Group(List<Node> items)
        {
            int f = items.FindIndex(n => n.Is("FOR"));
            if (items.Count > 0 && items[0].Is("SELECT") && f > 0 && f + 1 < items.Count && items[f + 1].Is("XML"))
            {
                // (SELECT a + b FROM .. FOR XML PATH('')) -> the rows joined into one string
                var inner = items.GetRange(0, f);
                int from = inner.FindIndex(n => n.Is("FROM"));
                if (from > 0)
                {
                    int end = from;
                    if (end >= 3 && inner[end - 2].Is("AS")) end -= 2;
                    inner = inner.Take(end).Concat(new[] { Node.W("AS"), Node.W("xml_part") }).Concat(inner.Skip(from)).ToList();
                }
                // group_concat joins the values as they are, while FOR XML PATH('') escapes
                // characters such as & and < as &amp; and &lt;.
                return Node.G(Node.W("SELECT"), Node.W("group_concat"), Node.G(Node.W("xml_part"), Node.O(","), Node.S("")), Node.W("FROM"), new Node(Expr(inner)));
            }
            return new Node(Expr(items));
        }

        static string PartName(Node n)
        {
            string p = (n.IsGroup ? "" : n.Text).ToLowerInvariant().Trim('\'');
            switch (p)
            {
                case "yy": case "yyyy": case "year": return "year";
                case "qq": case "q": case "quarter": return "quarter";
                case "mm": case "m": case "month": return "month";
                case "dy": case "y": case "dayofyear": return "dayofyear";
                case "dd": case "d": case "day": return "day";
                case "wk": case "ww": case "week": return "week";
                case "dw": case "w": case "weekday": return "weekday";
                case "hh": case "hour": return "hour";
                case "mi": case "n": case "minute": return "minute";
                case "ss": case "s": case "second": return "second";
                case "ms": case "millisecond": return "millisecond";
                default: return p;
            }
        }

        List<Node> Function(string name, List<Node> argsRaw)
        {
            string u = name.ToUpperInvariant();
            var args = SplitCommas(argsRaw);
            Func<int, List<Node>> A = k => Expr(args[k]);
            Func<string, List<Node>[], List<Node>> Call = (fn, a) => new List<Node> { Node.W(fn), new Node(JoinCommas(a)) };
            switch (u)
            {
                // datetime('now','localtime') gives whole seconds as 'YYYY-MM-DD HH:MM:SS', while
                // GETDATE keeps milliseconds and SYSDATETIME fractions down to 100 nanoseconds.
                case "GETDATE": case "SYSDATETIME": case "CURRENT_TIMESTAMP": return new List<Node> { Node.W("datetime"), Node.G(Node.S("now"), Node.O(","), Node.S("localtime")) };
                case "GETUTCDATE": return new List<Node> { Node.W("datetime"), Node.G(Node.S("now")) };
                // DB_NAME gives this database's name whatever id is passed, while SQL Server gives
                // the name of the database with that id.
                case "DB_NAME": return new List<Node> { Node.S(databaseName) };
                // IDENT_CURRENT('table') ignores its table here and gives the connection's last
                // inserted rowid, while SQL Server gives the last identity value made for that
                // table in any session or scope.
                case "SCOPE_IDENTITY": case "IDENT_CURRENT": return new List<Node> { Node.W("last_insert_rowid()") };
                case "DATEDIFF": case "DATEADD": case "DATEPART": case "DATENAME":
                    if (args.Count == 0 || args[0].Count == 0) break;
                    return Call("tsql_" + u.ToLowerInvariant(), new[] { new List<Node> { Node.S(PartName(args[0][0])) } }.Concat(Enumerable.Range(1, args.Count - 1).Select(A)).ToArray());
                case "ROUND":
                    if (args.Count == 3) return Call("tsql_round", new[] { A(0), A(1), A(2) });
                    break;
                case "CONVERT":
                    if (args.Count >= 2) return Convert(args[0], A(1), args.Count > 2 ? A(2) : null);
                    break;
                case "CAST":
                    {
                        int a = argsRaw.FindLastIndex(n => n.Is("AS"));
                        if (a > 0) return Convert(argsRaw.Skip(a + 1).ToList(), Expr(argsRaw.Take(a).ToList()), null);
                        break;
                    }
            }
            string sqliteName;
            if (Renames.TryGetValue(u, out sqliteName)) name = sqliteName;
            if (argsRaw.Count == 1 && argsRaw[0].IsOp("*")) return new List<Node> { Node.W(name), Node.G(Node.O("*")) };
            return Call(name, args.Count == 1 && args[0].Count == 0 ? new List<Node>[0] : Enumerable.Range(0, args.Count).Select(A).ToArray());
        }

        List<Node> Convert(List<Node> type, List<Node> value, List<Node> style)
        {
            string t = type.Count > 0 && !type[0].IsGroup ? type[0].Text.ToLowerInvariant() : "";
            string len = type.Count > 1 && type[1].IsGroup && type[1].Items.Count > 0 ? type[1].Items[0].Text : "-1";
            if (len.Equals("max", StringComparison.OrdinalIgnoreCase)) len = "-1";
            var v = new Node(value);
            Func<string, Node[], List<Node>> Call = (fn, a) => new List<Node> { Node.W(fn), new Node(JoinCommas(a.Select(n => new List<Node> { n }))) };
            if (IsTextType(t)) return Call("tsql_tostr", new[] { v, style == null ? Node.W("-1") : new Node(style), Node.W(len) });
            switch (t)
            {
                case "int": case "integer": case "bigint": case "smallint": case "tinyint": return Call("tsql_toint", new[] { v });
                case "bit": return Call("tsql_bit", new[] { v });
                // decimal and money become REAL, an 8-byte float, so values past about 15
                // significant digits lose precision where SQL Server keeps them exact; a decimal
                // without a scale is not rounded here, while SQL Server's default scale of 0 turns
                // 2.7 into 3.
                case "decimal": case "numeric":
                    if (type.Count > 1 && type[1].IsGroup && type[1].Items.Count == 3) return Call("round", new[] { Node.G(Node.W("CAST"), Node.G(v, Node.W("AS"), Node.W("REAL"))), type[1].Items[2] });
                    return new List<Node> { Node.W("CAST"), Node.G(v, Node.W("AS"), Node.W("REAL")) };
                case "float": case "real": case "money": case "smallmoney":
                    return new List<Node> { Node.W("CAST"), Node.G(v, Node.W("AS"), Node.W("REAL")) };
                case "date": return Call("tsql_date", new[] { v });
                case "datetime": case "datetime2": case "smalldatetime": case "datetimeoffset": return Call("tsql_datetime", new[] { v });
                case "time": return Call("tsql_time", new[] { v });
            }
            // Other types, such as uniqueidentifier or varbinary, leave the value unconverted,
            // while SQL Server converts it to that type.
            return new List<Node> { v };
        }

        // a + b where either side may be a string: '+' becomes '||' next to a string literal, else tsql_add(a, b),
        // which concatenates two strings and adds numbers, like SQL Server does by the operand types.
        static bool EndsOperand(Node n)
        {
            if (n.IsGroup) return true;
            if (n.Kind == TokKind.Word) return !Keywords.Contains(n.Text) || n.Is("END");
            return n.Kind != TokKind.Op;
        }

        static bool StartsPrimary(Node n)
        {
            if (n.IsGroup || n.Kind == TokKind.Str || n.Kind == TokKind.Num || n.Kind == TokKind.Param || n.Kind == TokKind.QId) return true;
            if (n.Kind == TokKind.Word) return !Keywords.Contains(n.Text) || n.Is("CASE");
            return false;
        }

        // one operand: unary signs, a primary (name.name, call(...), (..), CASE..END, literal), then * / % more of them
        static int Operand(List<Node> l, int i)
        {
            while (true)
            {
                while (i < l.Count && (l[i].IsOp("-") || l[i].IsOp("+") || l[i].IsOp("~"))) i++;
                if (i >= l.Count || !StartsPrimary(l[i])) return -1;
                if (l[i].Is("CASE"))
                {
                    int depth = 0;
                    for (; i < l.Count; i++) { if (l[i].Is("CASE")) depth++; else if (l[i].Is("END") && --depth == 0) { i++; break; } }
                }
                else
                {
                    i++;
                    while (i + 1 < l.Count && l[i].IsOp(".") && !l[i + 1].IsGroup) i += 2;
                    if (i < l.Count && l[i].IsGroup && !l[i - 1].IsGroup) i++;
                    if (i + 1 < l.Count && l[i].Is("OVER") && l[i + 1].IsGroup) i += 2;
                }
                if (i < l.Count && (l[i].IsOp("*") || l[i].IsOp("/") || l[i].IsOp("%"))) { i++; continue; }
                return i;
            }
        }

        static List<Node> Plus(List<Node> l)
        {
            if (!l.Any(n => n.IsOp("+"))) return l;
            var r = new List<Node>();
            int i = 0;
            while (i < l.Count)
            {
                bool afterOperand = r.Count > 0 && EndsOperand(r[r.Count - 1]);
                if (!afterOperand && (StartsPrimary(l[i]) || l[i].IsOp("-")))
                {
                    var terms = new List<List<Node>>(); var ops = new List<string>();
                    int s = i, e = Operand(l, i);
                    if (e > s)
                    {
                        terms.Add(l.GetRange(s, e - s));
                        while (e < l.Count && (l[e].IsOp("+") || l[e].IsOp("-")))
                        {
                            int e2 = Operand(l, e + 1);
                            if (e2 < 0) break;
                            ops.Add(l[e].Text); terms.Add(l.GetRange(e + 1, e2 - e - 1)); e = e2;
                        }
                        if (ops.Contains("+"))
                        {
                            bool str = terms.Any(t => t.Count == 1 && t[0].Kind == TokKind.Str || t.Count == 2 && !t[0].IsGroup && (t[0].Text == "tsql_tostr" || t[0].Text == "tsql_concat"));
                            List<Node> acc = terms[0];
                            for (int k = 0; k < ops.Count; k++)
                            {
                                // Next to a string literal every + becomes ||, so '5' + 1 gives
                                // '51' here, while SQL Server converts '5' to int by type
                                // precedence and gives 6.
                                if (ops[k] == "+" && str) { acc = new List<Node>(acc) { Node.O("||") }; acc.AddRange(terms[k + 1]); }
                                else if (ops[k] == "+") acc = new List<Node> { Node.W("tsql_add"), new Node(JoinCommas(new[] { acc, terms[k + 1] })) };
                                else { acc = new List<Node>(acc) { Node.O("-") }; acc.AddRange(terms[k + 1]); }
                            }
                            r.Add(new Node(acc)); i = e; continue;
                        }
                        r.AddRange(l.GetRange(s, e - s)); i = e; continue;
                    }
                }
                r.Add(l[i]); i++;
            }
            return r;
        }
    }
}
