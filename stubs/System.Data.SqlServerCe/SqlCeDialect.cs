// Part of the SQL Server Compact stand-in: opens the SQLite file behind a connection string and
// translates the SQL CE dialect the program writes into SQL that SQLite reads the same way.
// Dates are kept as text "yyyy-MM-dd HH:mm:ss", so they compare and sort as dates; text columns
// are declared COLLATE NOCASE and every ORDER BY term is sorted NOCASE, as SQL CE ignores case.
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    /// <summary>
    /// Turns SQL CE statements into SQLite SQL by rewriting a token list. Translate splits the
    /// statement into tokens, then rewrites CREATE TABLE, functions, + chains, date values and
    /// ORDER BY. It returns a Statement that says which parameters are dates and what type each
    /// select item reads as. ReadSchema gives the column types these rewrites look up, and
    /// BindValue and ReadValue convert values going in and coming out. SQLite's NOCASE folds only
    /// ASCII letters, so text that differs only in the case of other letters compares unequal here,
    /// unlike in SQL CE's case-insensitive collation.
    /// </summary>
    internal static class SqlCeDialect
    {
        const string DateFormat = "yyyy-MM-dd HH:mm:ss";
        static readonly Regex Token = new Regex(@"'(?:[^']|'')*'|N'(?:[^']|'')*'|\[[^\]]*\]|@@?\w+|\d+(?:\.\d+)?|\w+|<=|>=|<>|!=|\|\||\S");
        static readonly HashSet<string> Keywords = new HashSet<string> { "SELECT", "FROM", "WHERE", "AND", "OR", "NOT",
            "IN", "ON", "AS", "CASE", "WHEN", "THEN", "ELSE", "END", "VALUES", "SET", "BY", "IS", "NULL", "LIKE",
            "BETWEEN", "UNION", "JOIN", "INNER", "LEFT", "GROUP", "ORDER", "INTO", "DISTINCT", "EXISTS" };
        static readonly HashSet<string> Comparisons = new HashSet<string> { "=", "<", ">", "<=", ">=", "<>", "!=" };
        static readonly HashSet<string> TextTypes = new HashSet<string> { "NVARCHAR", "NCHAR", "VARCHAR", "CHAR", "NTEXT", "TEXT" };
        // SQL Server's order of type precedence, lowest first: a mixed expression takes the highest.
        static readonly Type[] Precedence = { typeof(string), typeof(bool), typeof(byte), typeof(int), typeof(decimal), typeof(double), typeof(DateTime) };

        /// <summary>Column types by column name, and the column order of each table.</summary>
        internal sealed class Schema
        {
            internal readonly Dictionary<string, string> Types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            internal readonly Dictionary<string, List<string>> Tables = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

            internal Type TypeOf(string column)
            {
                string declared;
                return Types.TryGetValue(column.Trim('[', ']'), out declared) ? SqlCeDialect.TypeOf(declared) : null;
            }
        }

        /// <summary>One translated statement and what running it needs to know.</summary>
        internal sealed class Statement
        {
            internal string Sql;
            internal string Followup;
            internal bool ChangesSchema;
            internal readonly HashSet<int> DateParameters = new HashSet<int>();
            internal Type[] Columns = new Type[0];

            internal bool IsDateParameter(int index) { return DateParameters.Contains(index); }
            internal Type ColumnType(int ordinal) { return ordinal < Columns.Length ? Columns[ordinal] : null; }
        }

        #region Files
        internal static string DataSource(string connectionString)
        {
            Match m = Regex.Match(connectionString ?? "", @"Data Source\s*=\s*([^;]+)", RegexOptions.IgnoreCase);
            if (!m.Success) throw new ArgumentException("The connection string names no Data Source.");
            return m.Groups[1].Value.Trim().Trim('"', '\'').Replace('\\', IO.Path.DirectorySeparatorChar);
        }

        /// <summary>A connection waits up to 5 seconds for a lock another connection holds.</summary>
        internal static SqliteConnection OpenFile(string file, bool create)
        {
            if (!create && !IO.File.Exists(file)) throw new SqlCeException("The database file cannot be found. " + file, null);
            SqliteConnection connection = new SqliteConnection("Data Source=" + file + ";Version=3;Default Timeout=5");
            connection.Open();
            return connection;
        }

        internal static void Execute(SqliteConnection connection, string sql)
        {
            using (SqliteCommand cmd = new SqliteCommand(sql, connection)) cmd.ExecuteNonQuery();
        }

        internal static string Quote(string text) { return "'" + text.Replace("'", "''") + "'"; }

        internal static Schema ReadSchema(SqliteConnection connection)
        {
            Schema schema = new Schema();
            using (SqliteCommand cmd = new SqliteCommand("SELECT m.name, p.name, p.type FROM sqlite_master m " +
                "JOIN pragma_table_info(m.name) p WHERE m.type = 'table' ORDER BY m.name, p.cid", connection))
            using (SqliteDataReader reader = cmd.ExecuteReader())
                while (reader.Read())
                {
                    List<string> columns;
                    if (!schema.Tables.TryGetValue(reader.GetString(0), out columns)) schema.Tables.Add(reader.GetString(0), columns = new List<string>());
                    columns.Add(reader.GetString(1));
                    if (!schema.Types.ContainsKey(reader.GetString(1))) schema.Types.Add(reader.GetString(1), reader.GetString(2));
                }
            return schema;
        }

        /// <summary>
        /// Copies every table, key, index and identity seed into a new file, leaving out rows that
        /// can no longer be read.
        /// </summary>
        internal static void CopyReadableRows(SqliteConnection connection, string dest)
        {
            Execute(connection, "ATTACH DATABASE " + Quote(dest) + " AS repaired");
            List<string[]> objects = new List<string[]>();
            using (SqliteCommand cmd = new SqliteCommand("SELECT type, name, sql FROM sqlite_master " +
                "WHERE sql IS NOT NULL AND name NOT LIKE 'sqlite_%' ORDER BY type DESC", connection))
            using (SqliteDataReader reader = cmd.ExecuteReader())
                while (reader.Read()) objects.Add(new[] { reader.GetString(0), "[" + reader.GetString(1) + "]", reader.GetString(2) });
            foreach (string[] o in objects)
            {
                Execute(connection, Regex.Replace(o[2], @"^CREATE\s+(UNIQUE\s+)?(TABLE|INDEX)\s+", "$0repaired.", RegexOptions.IgnoreCase));
                if (o[0] != "table") continue;
                try { Execute(connection, "INSERT INTO repaired." + o[1] + " SELECT * FROM main." + o[1]); }
                catch (SqliteException)
                {
                    List<long> rows = new List<long>();
                    try
                    {
                        using (SqliteCommand cmd = new SqliteCommand("SELECT rowid FROM main." + o[1], connection))
                        using (SqliteDataReader reader = cmd.ExecuteReader())
                            while (reader.Read()) rows.Add(reader.GetInt64(0));
                    }
                    catch (SqliteException) { }
                    foreach (long row in rows)
                        try { Execute(connection, "INSERT INTO repaired." + o[1] + " SELECT * FROM main." + o[1] + " WHERE rowid = " + row); }
                        catch (SqliteException) { }
                }
            }
            if (objects.Exists(o => o[2].IndexOf("AUTOINCREMENT", StringComparison.OrdinalIgnoreCase) >= 0))
                Execute(connection, "DELETE FROM repaired.sqlite_sequence; INSERT INTO repaired.sqlite_sequence SELECT * FROM main.sqlite_sequence");
            Execute(connection, "DETACH DATABASE repaired");
        }
        #endregion

        #region Values
        /// <summary>The SQL CE type of a declared column type; null when it names none.</summary>
        internal static Type TypeOf(string declared)
        {
            string u = (declared ?? "").ToUpperInvariant();
            if (u.Length == 0) return null;
            if (u.Contains("TINYINT")) return typeof(byte);
            if (u.Contains("INT")) return typeof(int);
            if (u.Contains("BIT")) return typeof(bool);
            if (u.Contains("MONEY") || u.Contains("NUMERIC") || u.Contains("DECIMAL")) return typeof(decimal);
            if (u.Contains("DATE")) return typeof(DateTime);
            if (u.Contains("CHAR") || u.Contains("TEXT")) return typeof(string);
            if (u.Contains("FLOAT") || u.Contains("REAL")) return typeof(double);
            return null;
        }

        /// <summary>Money reads with SQL CE's four decimal places; AVG of whole numbers stays whole.</summary>
        internal static object ReadValue(object value, Type type)
        {
            if (value == null || value == DBNull.Value) return DBNull.Value;
            if (type == null) return value is long && (long)value == (int)(long)value ? (int)(long)value : value;
            if (type == typeof(decimal)) return Math.Round(Convert.ToDecimal(value, CultureInfo.InvariantCulture), 4) + 0.0000m;
            if (type == typeof(DateTime) && value is string) return DateTime.Parse((string)value, CultureInfo.InvariantCulture);
            if (type == typeof(int) && value is double) return (int)Math.Truncate((double)value);
            return value.GetType() == type ? value : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>Decimals go as numbers (Mono.Data.Sqlite would send text); dates as stored text.</summary>
        internal static object BindValue(object value, bool date)
        {
            if (value == null) return DBNull.Value;
            // The stored text keeps whole seconds only, so a DateTime read back has lost its
            // milliseconds, which SQL CE's datetime keeps to about 3 ms.
            if (value is DateTime) return ((DateTime)value).ToString(DateFormat, CultureInfo.InvariantCulture);
            // Sent as a double, so a value with more than about 15 significant digits loses its
            // last digits, unlike SQL CE's numeric and money, which keep them exact.
            if (value is decimal) return (double)(decimal)value;
            return date && value is string ? ToDate((string)value) : value;
        }

        /// <summary>A date written in the user's culture (or the invariant one) as stored text.</summary>
        static string ToDate(string text)
        {
            DateTime date;
            if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out date) ||
                DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out date))
                return date.ToString(DateFormat, CultureInfo.InvariantCulture);
            throw new SqlCeException("The data value '" + text + "' cannot be converted to a date.", null);
        }
        #endregion

        #region Translation
        internal static Statement Translate(string sql, Schema schema)
        {
            List<string> t = new List<string>();
            foreach (Match m in Token.Matches(sql ?? "")) t.Add(m.Value.StartsWith("N'") ? m.Value.Substring(1) : m.Value);
            Statement statement = new Statement();
            string first = t.Count > 0 ? U(t[0]) : "";
            statement.ChangesSchema = first == "CREATE" || first == "ALTER" || first == "DROP";
            if (first == "CREATE" && t.Count > 2 && U(t[1]) == "TABLE")
                statement.Followup = CreateTable(t);
            else
            {
                if (first == "DELETE" && t.Count > 1 && U(t[1]) != "FROM") t.Insert(1, "FROM");
                Functions(t);
                Concatenation(t, 0, t.Count, schema);
                Dates(t, schema, statement);
                if (first == "SELECT") statement.Columns = SelectTypes(t, schema);
                OrderByNoCase(t);
            }
            statement.Sql = string.Join(" ", t);
            return statement;
        }

        /// <summary>
        /// NONCLUSTERED goes; INT IDENTITY(seed, step) becomes an AUTOINCREMENT key whose first
        /// value is the seed; text columns compare without regard to case.
        /// </summary>
        static string CreateTable(List<string> t)
        {
            string followup = null;
            t.RemoveAll(x => U(x) == "NONCLUSTERED" || U(x) == "CLUSTERED");
            for (int i = 3; i < t.Count; i++)
            {
                if (U(t[i]) == "IDENTITY")
                {
                    string column = t[i - 2].Trim('[', ']');
                    int end = i + 1;
                    long seed = 1;
                    // Only the seed is read and the step is dropped, because AUTOINCREMENT counts
                    // by 1; IDENTITY(1, 10) gives 1, 2, 3 here where SQL CE gives 1, 11, 21.
                    if (end < t.Count && t[end] == "(") { seed = long.Parse(t[end + 1]); end = Close(t, end) + 1; }
                    t.RemoveRange(i - 1, end - i + 1);
                    t.InsertRange(i - 1, new[] { "INTEGER", "PRIMARY", "KEY", "AUTOINCREMENT" });
                    followup = string.Format("INSERT INTO sqlite_sequence (name, seq) VALUES ({0}, {1})", Quote(t[2].Trim('[', ']')), seed - 1);
                    // SQLite takes the key on the column itself, so the table's key on it goes.
                    for (int k = i; k + 4 < t.Count; k++)
                        if (U(t[k]) == "PRIMARY" && t[k + 2] == "(" && string.Equals(t[k + 3].Trim('[', ']'), column, StringComparison.OrdinalIgnoreCase) && t[k + 4] == ")")
                        {
                            int from = U(t[k - 2]) == "CONSTRAINT" ? k - 2 : k;
                            if (t[from - 1] == ",") from--;
                            t.RemoveRange(from, k + 5 - from);
                            break;
                        }
                }
                else if (TextTypes.Contains(U(t[i])))
                    t.InsertRange(i + 1 < t.Count && t[i + 1] == "(" ? Close(t, i + 1) + 1 : i + 1, new[] { "COLLATE", "NOCASE" });
            }
            return followup;
        }

        /// <summary>GETDATE(), CONVERT(type, x [, style]), @@IDENTITY and @name parameters.</summary>
        static void Functions(List<string> t)
        {
            for (int i = 0; i < t.Count; i++)
            {
                string u = U(t[i]);
                if (u == "@@IDENTITY") t[i] = "last_insert_rowid()";
                else if (u.StartsWith("@")) t[i] = "?";
                else if (u == "GETDATE" && i + 2 < t.Count && t[i + 1] == "(" && t[i + 2] == ")")
                {
                    // SQLite's datetime text has whole seconds, so GETDATE() here carries no
                    // milliseconds, unlike SQL CE's.
                    t[i] = "datetime('now','localtime')";
                    t.RemoveRange(i + 1, 2);
                }
                else if (u == "CONVERT" && i + 1 < t.Count && t[i + 1] == "(")
                {
                    int close = Close(t, i + 1), comma = Find(t, i + 2, close, ","), style = Find(t, comma + 1, close, ",");
                    string type = U(string.Concat(t.GetRange(i + 2, comma - i - 2)));
                    List<string> cast = new List<string> { "CAST", "(" };
                    // The tokens after a third comma are left out, so a style argument such as 103
                    // has no effect: a date converts to the stored yyyy-MM-dd HH:mm:ss text, not
                    // to the format SQL CE would give for that style.
                    cast.AddRange(t.GetRange(comma + 1, style - comma - 1));
                    cast.AddRange(new[] { "AS", type.Contains("CHAR") || type.Contains("TEXT") || type.Contains("DATE") ? "TEXT"
                        : type.Contains("INT") || type.Contains("BIT") ? "INTEGER" : "NUMERIC", ")" });
                    t.RemoveRange(i, close - i + 1);
                    t.InsertRange(i, cast);
                }
            }
        }

        /// <summary>
        /// A chain of + whose operands include text (a literal, a text column, a cast to text or a
        /// bracket already joined with ||) joins text with ||; any other chain stays numeric.
        /// </summary>
        static void Concatenation(List<string> t, int from, int to, Schema schema)
        {
            for (int i = from; i < to; i++)
                if (t[i] == "(") { int close = Close(t, i); Concatenation(t, i + 1, close, schema); i = close; }
            for (int i = from; i < to; )
            {
                int end = OperandEnd(t, i, to);
                bool text = IsText(t, i, end, schema);
                List<int> plus = new List<int>();
                while (end < to && t[end] == "+")
                {
                    plus.Add(end);
                    int start = end + 1;
                    end = OperandEnd(t, start, to);
                    text |= IsText(t, start, end, schema);
                }
                // A text literal next to a number also makes the chain join, so '1' + 1 gives '11'
                // here, where SQL CE converts the text to a number and gives 2.
                if (text) foreach (int p in plus) t[p] = "||";
                i = end;
            }
        }

        static int OperandEnd(List<string> t, int i, int to)
        {
            if (t[i] == "(") return Close(t, i) + 1;
            if (IsName(t[i]) && i + 1 < to && t[i + 1] == "(") return Close(t, i + 1) + 1;
            if (IsName(t[i]) && i + 2 < to && t[i + 1] == ".") return i + 3;
            return i + 1;
        }

        static bool IsText(List<string> t, int from, int end, Schema schema)
        {
            if (end - from == 1) return t[from].StartsWith("'") || schema.TypeOf(t[from]) == typeof(string);
            if (t[from] == "(") return Find(t, from + 1, end - 1, "||") < end - 1 || (end - from == 3 && IsText(t, from + 1, from + 2, schema));
            if (t[from + 1] == ".") return schema.TypeOf(t[from + 2]) == typeof(string);
            return U(t[from]) == "CAST" && U(t[end - 2]) == "TEXT";
        }

        /// <summary>
        /// Literals and parameters compared with, or inserted into, a DATETIME column are dates:
        /// literals are rewritten as stored text here, parameters when they are bound.
        /// </summary>
        static void Dates(List<string> t, Schema schema, Statement statement)
        {
            HashSet<int> inserted = InsertedDates(t, schema);
            int parameter = 0;
            for (int i = 0; i < t.Count; i++)
            {
                bool isParameter = t[i] == "?";
                if (!isParameter && !t[i].StartsWith("'")) continue;
                if (inserted.Contains(i) || ComparedWithDate(t, i, schema))
                {
                    if (isParameter) statement.DateParameters.Add(parameter);
                    else t[i] = Quote(ToDate(t[i].Substring(1, t[i].Length - 2).Replace("''", "'")));
                }
                if (isParameter) parameter++;
            }
        }

        static bool ComparedWithDate(List<string> t, int i, Schema schema)
        {
            if (i >= 2 && (Comparisons.Contains(t[i - 1]) || U(t[i - 1]) == "BETWEEN")) return schema.TypeOf(t[i - 2]) == typeof(DateTime);
            if (i >= 4 && U(t[i - 1]) == "AND" && U(t[i - 3]) == "BETWEEN") return schema.TypeOf(t[i - 4]) == typeof(DateTime);
            if (i + 2 < t.Count && Comparisons.Contains(t[i + 1]))
                return schema.TypeOf(t[i + 3 < t.Count && t[i + 3] == "." ? i + 4 : i + 2]) == typeof(DateTime);
            return false;
        }

        /// <summary>Positions of single values that an INSERT puts into DATETIME columns.</summary>
        static HashSet<int> InsertedDates(List<string> t, Schema schema)
        {
            HashSet<int> found = new HashSet<int>();
            if (t.Count < 4 || U(t[0]) != "INSERT") return found;
            int k = U(t[1]) == "INTO" ? 2 : 1;
            string table = t[k++].Trim('[', ']');
            List<string> columns = new List<string>();
            if (t[k] == "(")
            {
                foreach (int[] item in Items(t, k + 1, Close(t, k))) columns.Add(t[item[0]]);
                k = Close(t, k) + 1;
            }
            else if (schema.Tables.ContainsKey(table)) columns = schema.Tables[table];
            List<int[]> values = k + 1 >= t.Count ? new List<int[]>()
                : U(t[k]) == "VALUES" ? Items(t, k + 2, Close(t, k + 1))
                : Items(t, k + 1, Find(t, k + 1, t.Count, "FROM"));
            for (int j = 0; j < columns.Count && j < values.Count; j++)
                if (values[j][1] - values[j][0] == 1 && schema.TypeOf(columns[j]) == typeof(DateTime)) found.Add(values[j][0]);
            return found;
        }

        /// <summary>
        /// The type each item of the first select list gives in SQL CE, for items that are not
        /// plain columns: COUNT is int, CAST its target, otherwise the highest type among the
        /// columns and literals it returns (CASE conditions left out), so SUM of money is money.
        /// </summary>
        static Type[] SelectTypes(List<string> t, Schema schema)
        {
            List<Type> types = new List<Type>();
            foreach (int[] item in Items(t, t.Count > 1 && U(t[1]) == "DISTINCT" ? 2 : 1, Find(t, 1, t.Count, "FROM")))
            {
                int end = item[1];
                if (t[end - 1] == "*") break;
                if (Find(t, item[0], end, "AS") < end) end = Find(t, item[0], end, "AS");
                else if (end - item[0] > 1 && IsName(t[end - 1]) && (t[end - 2] == ")" || U(t[end - 2]) == "END" || IsName(t[end - 2]))) end--;
                types.Add(Infer(t, item[0], end, schema));
            }
            return types.ToArray();
        }

        static Type Infer(List<string> t, int from, int end, Schema schema)
        {
            Type best = null;
            bool condition = false;
            for (int i = from; i < end; i++)
            {
                string u = U(t[i]);
                Type found = null;
                if (u == "CASE" || u == "WHEN") condition = true;
                else if (u == "THEN" || u == "ELSE" || u == "END") condition = false;
                else if (condition) continue;
                else if (u == "COUNT" && i + 1 < end && t[i + 1] == "(") { found = typeof(int); i = Close(t, i + 1); }
                else if (u == "CAST" && i + 1 < end && t[i + 1] == "(")
                {
                    int close = Close(t, i + 1);
                    found = TypeOf(t[Find(t, i + 2, close, "AS") + 1]);
                    i = close;
                }
                else if (t[i].StartsWith("'")) found = typeof(string);
                else if (char.IsDigit(t[i][0])) found = t[i].Contains(".") ? typeof(decimal) : typeof(int);
                else if (i + 1 >= end || t[i + 1] != ".") found = schema.TypeOf(t[i]);
                if (found != null && (best == null || Array.IndexOf(Precedence, found) > Array.IndexOf(Precedence, best))) best = found;
            }
            return best;
        }

        static void OrderByNoCase(List<string> t)
        {
            for (int i = t.Count - 2; i >= 0; i--)
                if (U(t[i]) == "ORDER" && U(t[i + 1]) == "BY")
                {
                    List<int[]> terms = Items(t, i + 2, Find(t, i + 2, t.Count, ")"));
                    for (int k = terms.Count - 1; k >= 0; k--)
                    {
                        int at = terms[k][1];
                        if (U(t[at - 1]) == "ASC" || U(t[at - 1]) == "DESC") at--;
                        t.InsertRange(at, new[] { "COLLATE", "NOCASE" });
                    }
                }
        }
        #endregion

        #region Tokens
        static string U(string token) { return token.ToUpperInvariant(); }

        static bool IsName(string token)
        {
            return (char.IsLetter(token[0]) || token[0] == '_' || token[0] == '[') && !Keywords.Contains(U(token));
        }

        /// <summary>The first token equal to word at the bracket depth of from, or to.</summary>
        static int Find(List<string> t, int from, int to, string word)
        {
            int depth = 0;
            for (int i = from; i < to; i++)
            {
                if (depth == 0 && string.Equals(t[i], word, StringComparison.OrdinalIgnoreCase)) return i;
                if (t[i] == "(") depth++;
                else if (t[i] == ")") depth--;
            }
            return to;
        }

        static int Close(List<string> t, int open) { return Find(t, open + 1, t.Count, ")"); }

        /// <summary>The comma-separated items between from and to, as [start, end) pairs.</summary>
        static List<int[]> Items(List<string> t, int from, int to)
        {
            List<int[]> items = new List<int[]>();
            int start = from, depth = 0;
            for (int i = from; i <= to; i++)
            {
                if (i == to || (depth == 0 && t[i] == ","))
                {
                    if (i > start) items.Add(new[] { start, i });
                    start = i + 1;
                }
                else if (t[i] == "(") depth++;
                else if (t[i] == ")") depth--;
            }
            return items;
        }
        #endregion
    }
}
