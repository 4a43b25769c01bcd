// Stand-in for Microsoft SQL Server (TDS over TCP, statements run on SQLite), written for this project's own use.
// This file turns T-SQL text into SQLite statements: splitting a batch, and rewriting the T-SQL forms the site uses.
using System.Text;
using System.Text.RegularExpressions;

enum Tok { Space, Word, Quoted, Str, Num, Sym }

record Token(Tok Kind, string Text)
{
    public bool Is(string word) => Kind == Tok.Word && Text.Equals(word, StringComparison.OrdinalIgnoreCase);
    public bool IsSym(string s) => Kind == Tok.Sym && Text == s;
    public string Lower => Text.ToLowerInvariant();
    // The bare name of a word or [quoted] identifier.
    public string Name => Kind == Tok.Quoted ? Text[1..^1].ToLowerInvariant() : Lower;
}

static class Translate
{
    public const string Now = "(strftime('%Y-%m-%d %H:%M:%f','now','localtime'))";

    public static List<Token> Lex(string sql)
    {
        var list = new List<Token>();
        int i = 0, n = sql.Length;
        while (i < n)
        {
            char c = sql[i];
            int start = i;
            if (char.IsWhiteSpace(c))
            {
                while (i < n && char.IsWhiteSpace(sql[i])) i++;
                list.Add(new Token(Tok.Space, sql[start..i]));
            }
            else if (c == '-' && i + 1 < n && sql[i + 1] == '-')
            {
                while (i < n && sql[i] != '\n') i++;
                list.Add(new Token(Tok.Space, " "));
            }
            else if (c == '/' && i + 1 < n && sql[i + 1] == '*')
            {
                int end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                i = end < 0 ? n : end + 2;
                list.Add(new Token(Tok.Space, " "));
            }
            else if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < n && sql[i + 1] == '\''))
            {
                if (c != '\'') { i++; start = i; }   // N'...' is just a string in SQLite
                i = Closing(sql, i + 1, '\'');
                list.Add(new Token(Tok.Str, sql[start..i]));
            }
            else if (c == '[' || c == '"')
            {
                i = Closing(sql, i + 1, c == '[' ? ']' : '"');
                list.Add(new Token(Tok.Quoted, sql[start..i]));
            }
            else if (char.IsLetter(c) || c == '_' || c == '@' || c == '#')
            {
                while (i < n && (char.IsLetterOrDigit(sql[i]) || "_@#$".Contains(sql[i]))) i++;
                list.Add(new Token(Tok.Word, sql[start..i]));
            }
            else if (char.IsDigit(c))
            {
                while (i < n && (char.IsDigit(sql[i]) || sql[i] == '.')) i++;
                list.Add(new Token(Tok.Num, sql[start..i]));
            }
            else
            {
                i++;
                list.Add(new Token(Tok.Sym, c.ToString()));
            }
        }
        return list;
    }

    // Index just past the closing quote; a doubled quote is an escaped one.
    static int Closing(string s, int i, char q)
    {
        while (i < s.Length)
        {
            if (s[i] == q)
            {
                if (i + 1 < s.Length && s[i + 1] == q) { i += 2; continue; }
                return i + 1;
            }
            i++;
        }
        return s.Length;
    }

    static readonly HashSet<string> Starters = new() { "select", "insert", "update", "delete", "create", "drop", "alter", "backup", "truncate" };
    static readonly HashSet<string> NoSplitBeforeSelect = new() { "union", "all", "except", "intersect", "as" };

    // Splits a batch into statements: at ';', at GO lines, and where a new statement keyword begins
    // after a complete statement (T-SQL allows "insert ... values (...) select ..." without ';').
    public static List<List<Token>> Split(string batch)
    {
        var result = new List<List<Token>>();
        var cur = new List<Token>();
        string first = null, prev = null;
        bool hasSource = false; // an insert's values or select has begun
        int depth = 0;
        var toks = Lex(batch);
        void End()
        {
            if (first != null) result.Add(cur);
            cur = new List<Token>(); first = prev = null; hasSource = false; depth = 0;
        }
        for (int i = 0; i < toks.Count; i++)
        {
            var t = toks[i];
            if (t.Kind == Tok.Space) { if (first != null) cur.Add(t); continue; }
            if (t.IsSym(";") && depth == 0) { End(); continue; }
            if (t.Is("go") && LineBreakAround(toks, i)) { End(); continue; }
            if (t.IsSym("(")) depth++;
            if (t.IsSym(")")) depth--;
            if (t.Kind == Tok.Word && depth == 0 && first != null && Starters.Contains(t.Lower))
            {
                bool split = t.Lower switch
                {
                    "select" => !NoSplitBeforeSelect.Contains(prev) && first != "with" && !(first == "insert" && !hasSource),
                    "update" or "delete" => prev != "on",
                    _ => true,
                };
                if (split) { while (cur.Count > 0 && cur[^1].Kind == Tok.Space) cur.RemoveAt(cur.Count - 1); End(); }
            }
            first ??= t.Lower;
            if (depth == 0 && (t.Is("values") || t.Is("select"))) hasSource = true;
            prev = t.Lower;
            cur.Add(t);
        }
        End();
        return result;
    }

    static bool LineBreakAround(List<Token> toks, int i) =>
        (i == 0 || (toks[i - 1].Kind == Tok.Space && toks[i - 1].Text.Contains('\n'))) &&
        (i == toks.Count - 1 || (toks[i + 1].Kind == Tok.Space && toks[i + 1].Text.Contains('\n')));

    static int NextSig(List<Token> t, int i) { do i++; while (i < t.Count && t[i].Kind == Tok.Space); return i; }
    static int PrevSig(List<Token> t, int i) { do i--; while (i >= 0 && t[i].Kind == Tok.Space); return i; }

    // Index of the ')' matching the '(' at open (or t.Count).
    static int Matching(List<Token> t, int open)
    {
        int depth = 0;
        for (int i = open; i < t.Count; i++)
        {
            if (t[i].IsSym("(")) depth++;
            else if (t[i].IsSym(")") && --depth == 0) return i;
        }
        return t.Count;
    }

    // Rewrites one T-SQL statement (tokens from Split) as SQLite text.
    // isText tells whether a parameter is bound to a string (for '+' as string join); identity is this session's @@identity.
    public static string ToSqlite(List<Token> stmt, Func<string, bool> isText, string identity)
    {
        var t = new List<Token>(stmt);
        for (int i = 0; i < t.Count; i++)
        {
            var k = t[i];
            int next = NextSig(t, i);
            bool call = next < t.Count && t[next].IsSym("(");
            // [db].[dbo].name and [dbo].name -> name
            if ((k.Kind == Tok.Word || k.Kind == Tok.Quoted) && k.Name == "dbo" && next < t.Count && t[next].IsSym("."))
            {
                int from = i, p = PrevSig(t, i);
                if (p >= 1 && t[p].IsSym(".") && (t[p - 1].Kind == Tok.Word || t[p - 1].Kind == Tok.Quoted)) from = p - 1;
                t.RemoveRange(from, next + 1 - from);
                i = from - 1;
            }
            else if (k.Is("isnull") && call) t[i] = new Token(Tok.Word, "ifnull");
            else if ((k.Is("getdate") || k.Is("scope_identity")) && call)
            {
                // Both calls become fixed text: getdate() gives the local time as a string with
                // milliseconds rather than a datetime value, and scope_identity() gives this
                // session's @@identity, whereas SQL Server limits SCOPE_IDENTITY to the current
                // scope, so a row inserted by a trigger can make the two differ there.
                int close = Matching(t, next);
                t.RemoveRange(i, Math.Min(close + 1, t.Count) - i);
                t.Insert(i, new Token(Tok.Word, k.Is("getdate") ? Now : identity));
            }
            else if (k.Is("@@identity")) t[i] = new Token(Tok.Word, identity);
            else if (k.Is("patindex") && call) PatIndex(t, i, next);
            else if (k.Is("top") && next < t.Count)
            {
                // select [distinct] top N / top (N): drop it, add "limit N" at the end of this select's level.
                int numAt = t[next].IsSym("(") ? NextSig(t, next) : next;
                if (numAt >= t.Count || !(t[numAt].Kind == Tok.Num || t[numAt].Text.StartsWith('@'))) continue;
                int last = t[next].IsSym("(") ? NextSig(t, numAt) : numAt;
                int depth = 0, end = last + 1;
                for (; end < t.Count; end++)
                {
                    if (t[end].IsSym("(")) depth++;
                    else if (t[end].IsSym(")") && --depth < 0) break;
                }
                t.Insert(end, new Token(Tok.Word, " limit " + t[numAt].Text));
                for (int j = i; j <= last; j++) t[j] = new Token(Tok.Space, " ");
            }
        }
        // '+' next to a string literal or a string parameter joins strings
        for (int i = 0; i < t.Count; i++)
        {
            if (!t[i].IsSym("+")) continue;
            int p = PrevSig(t, i), nx = NextSig(t, i);
            bool Textual(int j) => j >= 0 && j < t.Count && (t[j].Kind == Tok.Str || (t[j].Kind == Tok.Word && t[j].Text.StartsWith('@') && isText(t[j].Text)));
            // Only a neighbouring literal or text parameter turns '+' into a join; two string
            // columns added with '+' stay arithmetic in SQLite, while SQL Server would join them.
            if (Textual(p) || Textual(nx)) t[i] = new Token(Tok.Sym, "||");
        }
        var sql = string.Concat(t.Select(x => x.Text)).Trim();
        return stmt.Count > 2 && stmt[0].Is("create") && NextSig(stmt, 0) < stmt.Count && stmt[NextSig(stmt, 0)].Is("table") ? CreateTable(sql) : sql;
    }

    // PATINDEX('%x%', expr) -> instr(lower(expr), lower('x')); other patterns -> (expr like pattern).
    static void PatIndex(List<Token> t, int at, int open)
    {
        int close = Matching(t, open), comma = -1, depth = 0;
        for (int i = open + 1; i < close && comma < 0; i++)
        {
            if (t[i].IsSym("(")) depth++;
            else if (t[i].IsSym(")")) depth--;
            else if (t[i].IsSym(",") && depth == 0) comma = i;
        }
        if (comma < 0) return;
        var pattern = t.GetRange(open + 1, comma - open - 1).Where(x => x.Kind != Tok.Space).ToList();
        var expr = t.GetRange(comma + 1, close - comma - 1);
        bool lead = pattern.Count > 0 && pattern[0].Kind == Tok.Str && pattern[0].Text.StartsWith("'%");
        bool trail = pattern.Count > 0 && pattern[^1].Kind == Tok.Str && pattern[^1].Text.EndsWith("%'") && pattern[^1].Text.Length > 2;
        var repl = new List<Token>();
        if (lead && trail && !(pattern.Count == 1 && pattern[0].Text.Length < 4))
        {
            var inner = new List<Token>(pattern);
            inner[0] = new Token(Tok.Str, "'" + inner[0].Text[2..]);
            inner[^1] = new Token(Tok.Str, inner[^1].Text[..^2] + "'");
            if (inner.Count > 2 && inner[0].Text == "''" && inner[1].IsSym("+")) inner.RemoveRange(0, 2);
            if (inner.Count > 2 && inner[^1].Text == "''" && inner[^2].IsSym("+")) inner.RemoveRange(inner.Count - 2, 2);
            // case-insensitive, as under SQL Server's usual collations
            repl.Add(new Token(Tok.Word, "instr(lower("));
            repl.AddRange(expr);
            repl.Add(new Token(Tok.Word, "), lower("));
            foreach (var x in inner) { repl.Add(x); repl.Add(new Token(Tok.Space, " ")); }
            repl.Add(new Token(Tok.Word, "))"));
        }
        else
        {
            // This branch yields the 1 or 0 of like, not the 1-based match position that PATINDEX
            // gives in SQL Server, so only a comparison with zero behaves the same.
            repl.Add(new Token(Tok.Sym, "("));
            repl.AddRange(expr);
            repl.Add(new Token(Tok.Word, " like "));
            foreach (var x in pattern) { repl.Add(x); repl.Add(new Token(Tok.Space, " ")); }
            repl.Add(new Token(Tok.Sym, ")"));
        }
        t.RemoveRange(at, close + 1 - at);
        t.InsertRange(at, repl);
    }

    static string CreateTable(string sql)
    {
        const RegexOptions I = RegexOptions.IgnoreCase;
        var identity = new Regex(@"(\[?\b(big|small)?int\b\]?)\s+identity\s*(\(\s*\d+\s*,\s*\d+\s*\))?(\s+not\s+null)?(\s+primary\s+key)?(\s+(non)?clustered)?", I);
        if (identity.IsMatch(sql))
        {
            // The seed and step in identity(seed, step) are dropped, so new keys follow SQLite's
            // autoincrement instead of the declared start and increment.
            sql = identity.Replace(sql, "integer primary key autoincrement", 1);
            sql = Regex.Replace(sql, @",\s*(constraint\s+\S+\s+)?primary\s+key\s*(non)?(clustered)?\s*\([^)]*\)", "", I);
        }
        sql = Regex.Replace(sql, @"\(\s*max\s*\)", "", I);
        sql = Regex.Replace(sql, @"\s+collate\s+\w+", "", I);
        // SQL Server's usual collations compare text case-insensitively
        return Regex.Replace(sql, @"(\[?\b(n?varchar|n?char|n?text)\b\]?(\s*\(\s*\d+\s*\))?)", "$1 collate nocase", I);
    }
}
