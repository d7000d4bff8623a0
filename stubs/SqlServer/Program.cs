// Stand-in for SQL Server: a TDS 7.4 listener, enough for Mono's System.Data.SqlClient, that runs the statements on one SQLite file.
// Usage: SqlServer <port> <sqlite file> <schema file> (makes a new file from the schema).
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

bool isNew = !File.Exists(args[1]);
var db = new SqliteConnection("Data Source=" + args[1]);
db.Open();
if (isNew) using (var c = db.CreateCommand()) { c.CommandText = File.ReadAllText(args[2]); c.ExecuteNonQuery(); }
var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
listener.Start();
Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + args[0]);
while (listener.AcceptTcpClient() is var client)
    new Thread(() =>
    {
        using (client)
            try { new Tds(client.GetStream(), db).Run(); }
            catch (Exception e) when (e is not IOException) { Console.Error.WriteLine(e); }
    }).Start();

// One client connection: reads TDS messages, answers with token streams.
class Tds(Stream s, SqliteConnection db)
{
    static readonly Encoding U = Encoding.Unicode;
    static readonly byte[] Collation = { 9, 4, 0xD0, 0, 0x34 };
    static readonly object Gate = new();
    static readonly Regex Keyword = new(@"\G\s*(SELECT|INSERT|UPDATE|DELETE|CREATE|DROP|ALTER)\b", RegexOptions.IgnoreCase),
        GoesOn = new(@"\b(UNION|ALL|EXCEPT|INTERSECT)\s*$|^\s*(INSERT|CREATE)\b", RegexOptions.IgnoreCase);
    readonly MemoryStream o = new();
    BinaryWriter w;
    int size = 4096;
    byte type;

    void B(params byte[] b) => w.Write(b);
    void BStr(string v) { w.Write((byte)v.Length); B(U.GetBytes(v)); }
    void Env(byte t, string v) { B(0xE3); w.Write((short)(3 + 4 * v.Length)); w.Write(t); BStr(v); BStr(v); } // new and old value
    void Done(byte token, int status, long count) { w.Write(token); w.Write((short)status); w.Write((short)0); w.Write(count); }

    // number 50000, state 1, class 16, message, no server or procedure name, line 1
    void Error(string msg) { B(0xAA); w.Write((short)(14 + 2 * msg.Length)); w.Write(50000); B(1, 16); w.Write((short)msg.Length); B(U.GetBytes(msg)); w.Write((short)0); w.Write(1); }

    public void Run()
    {
        w = new BinaryWriter(o);
        for (byte[] m; (m = Receive()) != null; Send())
        {
            var r = new BinaryReader(new MemoryStream(m), U);
            if (type == 18) // PRELOGIN: version 15.0.2000, encryption NOT_SUP, no instance, no MARS
                B(0, 0, 21, 0, 6, 1, 0, 27, 0, 1, 2, 0, 28, 0, 1, 4, 0, 29, 0, 1, 0xFF, 15, 0, 7, 0xD0, 0, 0, 2, 0, 0);
            else if (type == 16) // LOGIN7: LOGINACK (TDS 7.4), database, collation, packet size
            {
                int p = Math.Max(512, BitConverter.ToInt32(m, 8));
                B(0xAD, 50, 0, 1, 0x74, 0, 0, 4); BStr("Microsoft SQL Server"); B(15, 0, 7, 0xD0);
                Env(1, U.GetString(m, BitConverter.ToUInt16(m, 68), 2 * BitConverter.ToUInt16(m, 70)));
                B(0xE3, 8, 0, 7, 5); B(Collation); B(0);
                Env(4, p + "");
                Done(0xFD, 0, 0);
                Send();
                size = p;
            }
            else if (type == 1) Exec(U.GetString(m[BitConverter.ToInt32(m)..]), [], false); // SQL batch after ALL_HEADERS
            else if (type == 3) // RPC, taken as sp_executesql (the client's only one): @stmt, @params, values
            {
                r.BaseStream.Position = r.ReadInt32();
                int n = r.ReadUInt16();
                r.ReadBytes(n == 0xFFFF ? 4 : 2 * n + 2); // ProcID or name, option flags
                var ps = new List<(string, object)>();
                while (r.BaseStream.Position < m.Length && m[r.BaseStream.Position] is not (0xFF or 0x80))
                    ps.Add((new string(r.ReadChars(r.ReadByte())), Value(r)));
                Exec((string)ps[0].Item2, ps.Skip(2).ToList(), true);
            }
            else if (type == 14) Done(0xFD, 0, 0); // transaction manager request
            else if (type == 6) Done(0xFD, 0x20, 0); // attention
        }
    }

    // One message: packets up to the one with the end-of-message status; null when the client has gone.
    byte[] Receive()
    {
        var m = new MemoryStream();
        for (byte[] h = new byte[8], b; (h[1] & 1) == 0; type = h[0], m.Write(b))
            try { s.ReadExactly(h); s.ReadExactly(b = new byte[(h[2] << 8 | h[3]) - 8]); }
            catch (EndOfStreamException) { return null; }
        return m.ToArray();
    }

    void Send()
    {
        var d = o.ToArray();
        o.SetLength(0);
        for (int i = 0, n; i < d.Length; i += n)
        {
            n = Math.Min(size - 8, d.Length - i);
            s.Write([4, (byte)(i + n >= d.Length ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, 0, 0]);
            s.Write(d, i, n);
        }
    }

    // One RPC parameter after its name: status flags, TYPE_INFO, then the value (null for NULL).
    static object Value(BinaryReader r)
    {
        byte t = r.ReadBytes(2)[1];
        int n, max = t is 0x6A or 0x6C ? r.ReadBytes(3)[2] : t > 0xA0 ? r.ReadUInt16() : r.ReadByte(); // scale, max length
        if (t > 0xA0) r.ReadBytes(5); // collation
        if (max == 0xFFFF) // PLP chunks
        {
            if (r.ReadUInt64() == ulong.MaxValue) return null;
            var ms = new MemoryStream();
            while ((n = r.ReadInt32()) > 0) ms.Write(r.ReadBytes(n));
            return U.GetString(ms.ToArray());
        }
        if ((n = t > 0xA0 ? r.ReadUInt16() : r.ReadByte()) is 0 && t < 0xA0 || n == 0xFFFF) return null;
        var b = r.ReadBytes(n);
        return t switch
        {
            0x68 => b[0] != 0,
            0x24 => new Guid(b),
            0x26 => (long)new BigInteger(b),
            0x6F => new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(b)).AddTicks((long)Math.Round(BitConverter.ToUInt32(b, 4) / 3e-5)),
            0x6A or 0x6C => (b[0] == 1 ? 1 : -1) * (decimal)new BigInteger(b[1..], true) / (decimal)Math.Pow(10, max),
            // DATETIME2(scale): time in 10^-scale s, days since 0001-01-01
            0x2A => new DateTime(1, 1, 1).AddDays(b[^3] | b[^2] << 8 | b[^1] << 16).AddTicks((long)new BigInteger(b[..^3], true) * (long)Math.Pow(10, 7 - max)),
            0xE7 or 0xEF => U.GetString(b),
            0xA7 or 0xAF => Encoding.Latin1.GetString(b),
            _ => throw new NotSupportedException("Parameter type 0x" + t.ToString("X2")),
        };
    }

    // Splits a batch at semicolons and at statement keywords starting a line, outside strings and parentheses
    // (a SELECT after UNION or in an INSERT goes on); drops -- comments and the N of N'...'.
    static List<string> Split(string sql)
    {
        var res = new List<string>();
        var sb = new StringBuilder();
        void Add() { if (sb.ToString().Trim().Length > 0) res.Add(sb.ToString()); sb.Clear(); }
        for (int i = 0, depth = 0, j; i < sql.Length; i++)
        {
            char c = sql[i], e = c == '[' ? ']' : c;
            if (c is '\'' or '"' or '[')
            {
                for (j = i + 1; j < sql.Length && !(sql[j] == e && (j + 1 >= sql.Length || sql[j + 1] != e)); j++)
                    if (sql[j] == e) j++;
                sb.Append(sql, i, Math.Min(j, sql.Length - 1) - i + 1);
                i = j;
            }
            else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-') i = ((j = sql.IndexOf('\n', i)) < 0 ? sql.Length : j) - 1;
            else if (c is 'N' or 'n' && i + 1 < sql.Length && sql[i + 1] == '\'' && (i == 0 || !(char.IsLetterOrDigit(sql[i - 1]) || sql[i - 1] is '_' or '@'))) { }
            else if (depth == 0 && c == ';') Add();
            else
            {
                if (depth == 0 && c == '\n' && Keyword.Match(sql, i + 1) is { Success: true } k
                    && !(k.Groups[1].Value.ToUpper() == "SELECT" && GoesOn.IsMatch(sb.ToString()))) Add();
                depth += c == '(' ? 1 : c == ')' ? -1 : 0;
                sb.Append(c);
            }
        }
        Add();
        return res;
    }

    // Statements end with DONE (batch) or DONEINPROC (RPC) holding their row counts; the first error ends the batch.
    void Exec(string sql, List<(string, object)> ps, bool rpc)
    {
        byte status = 0;
        foreach (string st in Split(sql))
        {
            long mark = o.Length;
            try { lock (Gate) Run(st, ps, rpc ? (byte)0xFF : (byte)0xFD); }
            catch (Exception e) { o.SetLength(mark); Error(e.Message); status = 2; break; }
        }
        if (rpc) { B(0x79); w.Write(0); } // RETURNSTATUS 0
        Done(rpc ? (byte)0xFE : (byte)0xFD, status, 0);
    }

    // Runs one statement; rows go out as COLMETADATA and ROW tokens.
    void Run(string st, List<(string, object)> ps, byte done)
    {
        using var cmd = db.CreateCommand();
        cmd.CommandText = st;
        foreach (var (name, v) in ps)
            cmd.Parameters.AddWithValue(name, v switch
            {
                null => DBNull.Value, bool b => b ? 1 : 0, Guid g => g.ToString(), decimal d => (double)d,
                DateTime d => d.ToString("yyyy-MM-ddTHH:mm:ss.fff"), _ => v,
            });
        using var rd = cmd.ExecuteReader();
        if (rd.FieldCount == 0) { Done(done, 0x11, Math.Max(0, rd.RecordsAffected)); return; }
        var rows = new List<object[]>();
        while (rd.Read()) { rows.Add(new object[rd.FieldCount]); rd.GetValues(rows[^1]); }
        // (TDS type, length, scale) by declared type: BITN, GUIDN, DATETIMN, DECIMALN (scale as the values need), INTN, NVARCHAR
        var cols = Enumerable.Range(0, rd.FieldCount).Select(i => rd.GetDataTypeName(i).ToUpper() is var d && d.Contains("BIT") ? (0x68, 1, 0)
            : d.Contains("UNIQUE") ? (0x24, 16, 0) : d.Contains("DATE") ? (0x6F, 8, 0)
            : d.Contains("DEC") || d.Contains("NUM") ? (0x6A, 17, rows.Select(a => a[i] is DBNull ? 0 : decimal.GetBits(Convert.ToDecimal(a[i]))[3] >> 16 & 0xFF).Append(0).Max())
            : d.Contains("BIGINT") || d == "INTEGER" ? (0x26, 8, 0) : d.Contains("INT") ? (0x26, 4, 0) : (0xE7, 0, 0)).ToArray();
        B(0x81); w.Write((short)cols.Length);
        for (int i = 0; i < cols.Length; i++)
        {
            var (t, n, sc) = cols[i];
            w.Write(0); w.Write((short)1); // user type; flags: nullable
            if (t == 0xE7) { B(0xE7, 0x40, 0x1F); B(Collation); }
            else if (t == 0x6A) B(0x6A, 17, 38, (byte)sc);
            else B((byte)t, (byte)n);
            BStr(rd.GetName(i));
        }
        foreach (var a in rows)
        {
            B(0xD1);
            for (int i = 0; i < a.Length; i++) Write(cols[i], a[i]);
        }
        Done(done, 0x11, rows.Count);
    }

    void Write((int t, int n, int sc) c, object v)
    {
        if (v is DBNull) { if (c.t == 0xE7) w.Write((ushort)0xFFFF); else B(0); return; }
        if (c.t != 0xE7) B((byte)c.n);
        if (c.t == 0x68) B((byte)(Convert.ToInt64(v) != 0 ? 1 : 0));
        else if (c.t == 0x24) B((v is byte[] g ? new Guid(g) : Guid.Parse((string)v)).ToByteArray());
        else if (c.t == 0x6F && DateTime.Parse(Convert.ToString(v)) is var d) // days since 1900, 1/300 s
        {
            w.Write((d.Date - new DateTime(1900, 1, 1)).Days); w.Write((uint)Math.Round((d - d.Date).Ticks * 3e-5));
        }
        else if (c.t == 0x6A && decimal.GetBits(decimal.Round(Convert.ToDecimal(v) * (decimal)Math.Pow(10, c.sc))) is var x)
        {
            B((byte)(x[3] < 0 ? 0 : 1)); w.Write(x[0]); w.Write(x[1]); w.Write(x[2]); w.Write(0); // sign, value * 10^scale
        }
        else if (c.t == 0x26) { if (c.n == 4) w.Write(Convert.ToInt32(v)); else w.Write(Convert.ToInt64(v)); }
        else { var t = U.GetBytes(Convert.ToString(v)); w.Write((ushort)t.Length); B(t); }
    }
}
