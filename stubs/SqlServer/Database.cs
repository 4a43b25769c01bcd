// Stand-in for Microsoft SQL Server (TDS over TCP, statements run on SQLite), written for this project's own use.
// This file runs translated statements on SQLite and types their results the way SQL Server would.
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

enum Kind { Int4, Int8, Float, Bit, DateTime, Text, Binary }

record Column(string Name, Kind Kind);

// One statement's outcome: a result set (Columns/Rows) or none, and its row count (-1 for none).
record Result(List<Column> Columns, List<object[]> Rows, long Count, ushort Command);

class DbError(int number, string message) : Exception(message)
{
    public int Number { get; } = number;
}

class Database
{
    public const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";
    readonly SqliteConnection conn;
    readonly object gate = new();

    public Database(string file)
    {
        conn = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file, Pooling = false }.ToString());
        conn.Open();
    }

    // Runs a T-SQL batch. Results come back for each statement up to the first one that fails; that one's error in error.
    public List<Result> Run(string batch, IReadOnlyDictionary<string, object> prms, ref long? identity, out DbError error)
    {
        var results = new List<Result>();
        error = null;
        // One lock runs every session's statements one at a time, where SQL Server runs sessions
        // concurrently.
        lock (gate)
        {
            foreach (var stmt in Translate.Split(batch))
            {
                // Stops at the first failing statement, whereas SQL Server runs on after
                // statement-level errors such as a duplicate key.
                try { results.Add(Execute(stmt, prms, ref identity)); }
                catch (DbError e) { error = e; break; }
                catch (SqliteException e) { error = Map(e); break; }
            }
        }
        return results;
    }

    Result Execute(List<Token> stmt, IReadOnlyDictionary<string, object> prms, ref long? identity)
    {
        string verb = stmt[0].Lower;
        // SET and USE are accepted and do nothing here, so options and the current database never
        // change, unlike SQL Server.
        if (verb is "set" or "use") return new Result(null, null, -1, 0);
        if (verb == "backup") return Backup(stmt, prms);
        var sql = Translate.ToSqlite(stmt, name => prms.TryGetValue(name, out var v) && v is string,
            identity?.ToString(CultureInfo.InvariantCulture) ?? "NULL");
        using var cmd = conn.CreateCommand();
        cmd.CommandText = sql;
        foreach (var name in Translate.Lex(sql).Where(t => t.Kind == Tok.Word && t.Text.StartsWith('@')).Select(t => t.Text).Distinct())
        {
            if (!prms.TryGetValue(name, out var value)) throw new DbError(137, $"Must declare the scalar variable \"{name}\".");
            cmd.Parameters.AddWithValue(name, value switch
            {
                null => DBNull.Value,
                DateTime d => d.ToString(DateFormat, CultureInfo.InvariantCulture),
                bool b => b ? 1L : 0L,
                decimal m => (double)m,
                Guid g => g.ToString(),
                _ => value,
            });
        }
        Result result;
        using (var reader = cmd.ExecuteReader())
        {
            if (reader.FieldCount == 0)
            {
                ushort command = verb switch { "insert" => 0xC3, "delete" => 0xC4, "update" => 0xC5, _ => 0 };
                result = new Result(null, null, command == 0 ? -1 : reader.RecordsAffected, command);
            }
            else
            {
                var rows = new List<object[]>();
                var declared = new string[reader.FieldCount];
                while (reader.Read())
                {
                    var row = new object[reader.FieldCount];
                    for (int i = 0; i < row.Length; i++) row[i] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                    if (rows.Count == 0) for (int i = 0; i < row.Length; i++) declared[i] = reader.GetDataTypeName(i);
                    rows.Add(row);
                }
                if (rows.Count == 0)
                    for (int i = 0; i < declared.Length; i++)
                        try { declared[i] = reader.GetDataTypeName(i); } catch (InvalidOperationException) { }
                var columns = Enumerable.Range(0, reader.FieldCount).Select(i => Describe(reader.GetName(i), declared[i], rows, i)).ToList();
                foreach (var row in rows)
                    for (int i = 0; i < row.Length; i++) row[i] = Convert(row[i], columns[i].Kind);
                result = new Result(columns, rows, rows.Count, 0xC1);
            }
        }
        if (verb == "insert")
        {
            using var last = conn.CreateCommand();
            last.CommandText = "select last_insert_rowid()";
            identity = (long)last.ExecuteScalar();
        }
        return result;
    }

    // backup database <name> to disk = <path>: a copy of the SQLite file at that path.
    Result Backup(List<Token> stmt, IReadOnlyDictionary<string, object> prms)
    {
        var sig = stmt.Where(t => t.Kind != Tok.Space).ToList();
        int disk = sig.FindIndex(t => t.Is("disk"));
        if (disk < 0 || disk + 2 >= sig.Count || !sig[disk + 1].IsSym("="))
            throw new DbError(102, "Incorrect syntax near 'backup'.");
        var target = sig[disk + 2];
        string path = target.Kind == Tok.Str ? target.Text[1..^1].Replace("''", "'")
            : prms.TryGetValue(target.Text, out var v) ? v?.ToString()
            : throw new DbError(137, $"Must declare the scalar variable \"{target.Text}\".");
        string dir = Path.GetDirectoryName(Path.GetFullPath(path ?? ""));
        if (string.IsNullOrEmpty(path) || !Directory.Exists(dir))
            throw new DbError(3201, $"Cannot open backup device '{path}'. Operating system error 3(The system cannot find the path specified.).");
        // An existing file at the path is replaced, and the backup is a SQLite database file; SQL
        // Server by default appends a backup set in its own format.
        File.Delete(path);
        using (var copy = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString()))
        {
            copy.Open();
            conn.BackupDatabase(copy);
        }
        return new Result(null, null, -1, 0);
    }

    static readonly Regex FloatType = new("float|real|money|decimal|numeric|double");

    // The column's type: its declared type where the values fit it, else what the values are.
    static Column Describe(string name, string declared, List<object[]> rows, int i)
    {
        // Types come from the declared type and the values, so a money or decimal column holding
        // numbers is reported as float, and a column of unknown type with no rows as text; SQL
        // Server reports declared types.
        var values = rows.Select(r => r[i]).Where(v => v != null).ToList();
        bool All(Func<object, bool> f) => values.All(f);
        bool Fits32(object v) => v is long l && l >= int.MinValue && l <= int.MaxValue;
        string d = declared?.ToLowerInvariant().Trim('[', ']', ' ') ?? "";
        Kind kind =
            d.Contains("date") && All(v => v is string s && ParseDate(s, out _)) ? Kind.DateTime
            : d == "bit" && All(v => v is long l && (l == 0 || l == 1)) ? Kind.Bit
            : d.Contains("int") && All(v => v is long) ? (!d.Contains("bigint") && All(Fits32) ? Kind.Int4 : Kind.Int8)
            : FloatType.IsMatch(d) && All(v => v is long or double) ? Kind.Float
            : Regex.IsMatch(d, "char|text|clob") ? Kind.Text
            : (d.Contains("binary") || d is "blob" or "image") && All(v => v is byte[]) ? Kind.Binary
            : values.Count > 0 && All(v => v is long) ? (All(Fits32) ? Kind.Int4 : Kind.Int8)
            : values.Count > 0 && All(v => v is long or double) ? Kind.Float
            : values.Count > 0 && All(v => v is byte[]) ? Kind.Binary
            : Kind.Text;
        return new Column(name, kind);
    }

    static object Convert(object v, Kind kind) => v == null ? null : kind switch
    {
        Kind.Int4 => (int)(long)v,
        Kind.Int8 => (long)v,
        Kind.Float => System.Convert.ToDouble(v, CultureInfo.InvariantCulture),
        Kind.Bit => (long)v != 0,
        Kind.DateTime => ParseDate((string)v, out var d) ? d : (object)null,
        Kind.Binary => v,
        _ => v switch
        {
            double x => x.ToString("R", CultureInfo.InvariantCulture),
            byte[] b => System.Convert.ToHexString(b),
            _ => System.Convert.ToString(v, CultureInfo.InvariantCulture),
        },
    };

    static bool ParseDate(string s, out DateTime d) =>
        DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out d);

    // SQLite's error as the SQL Server error a caller would expect.
    static DbError Map(SqliteException e)
    {
        var m = Regex.Match(e.Message, "'(.*)'", RegexOptions.Singleline);
        string text = m.Success ? m.Groups[1].Value : e.Message;
        if ((m = Regex.Match(text, "^no such table: (?:main\\.)?(.*)$")).Success)
            return new DbError(208, $"Invalid object name '{m.Groups[1].Value}'.");
        if ((m = Regex.Match(text, "^no such column: (.*)$")).Success)
            return new DbError(207, $"Invalid column name '{m.Groups[1].Value}'.");
        if ((m = Regex.Match(text, "^near \"(.*)\": syntax error$")).Success)
            return new DbError(102, $"Incorrect syntax near '{m.Groups[1].Value}'.");
        if (text == "incomplete input")
            return new DbError(102, "Incorrect syntax near the end of the statement.");
        if (text.StartsWith("UNIQUE constraint failed"))
            return new DbError(2627, $"Violation of PRIMARY KEY or UNIQUE KEY constraint. Cannot insert duplicate key ({text}).");
        if ((m = Regex.Match(text, "^table (.*) already exists$")).Success)
            return new DbError(2714, $"There is already an object named '{m.Groups[1].Value}' in the database.");
        // Any other SQLite error gets number 50000 with SQLite's text, not a SQL Server error
        // number.
        return new DbError(50000, text);
    }
}
