// Stand-in for Microsoft SQL Server (TDS over TCP, statements run on SQLite), written for this project's own use.
// Usage: SqlServer <sqlite-file> [port] [file.sql ...]
// This file holds the listener and the TDS protocol (PRELOGIN, LOGIN7, SQL batch, RPC sp_executesql, attention).
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using System.Text;

static class Program
{
    static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: SqlServer <sqlite-file> [port] [file.sql ...]");
            return 2;
        }
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        var db = new Database(args[0]);
        int port = 1433;
        var scripts = args.Skip(1).ToList();
        if (scripts.Count > 0 && int.TryParse(scripts[0], out int p)) { port = p; scripts.RemoveAt(0); }
        foreach (var file in scripts)
        {
            long? identity = null;
            db.Run(File.ReadAllText(file), new Dictionary<string, object>(), ref identity, out var error);
            if (error != null)
            {
                Console.Error.WriteLine($"{file}: {error.Message}");
                return 1;
            }
        }
        // Accepts connections on the loopback address only.
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"listening on 127.0.0.1:{port}");
        int spid = 51;
        while (true)
        {
            var client = listener.AcceptTcpClient();
            var session = new Session(client, db, spid++);
            new Thread(session.Run) { IsBackground = true }.Start();
        }
    }
}

// One client connection.
class Session(TcpClient client, Database db, int spid)
{
    // Chinese_PRC_CI_AS: LCID 0x0804, ignore case, kana and width.
    public static readonly byte[] Collation = { 0x04, 0x08, 0xD0, 0x00, 0x00 };
    const byte Batch = 1, Rpc = 3, Reply = 4, Attention = 6, Transaction = 14, Login = 16, PreLogin = 18;
    const ushort DoneMore = 1, DoneError = 2, DoneCount = 0x10, DoneAttention = 0x20;
    readonly NetworkStream net = client.GetStream();
    int packetSize = 4096;
    long? identity;
    long transactions;

    public void Run()
    {
        try
        {
            while (Receive(out byte type, out byte[] data))
            {
                var w = new TdsWriter();
                try { Handle(type, data, w); }
                catch (Exception e) when (e is not (IOException or SocketException))
                {
                    w = new TdsWriter();
                    w.Error(e is DbError d ? d.Number : 50000, e.Message);
                    w.Done(0xFD, DoneError, 0, 0);
                }
                Send(w.ToArray());
            }
        }
        catch (Exception e) when (e is not (IOException or SocketException))
        {
            Console.Error.WriteLine($"connection {spid}: {e.Message}");
        }
        catch (Exception) { } // the client went away
        finally { client.Dispose(); }
    }

    void Handle(byte type, byte[] data, TdsWriter w)
    {
        switch (type)
        {
            case PreLogin:
                // VERSION, ENCRYPTION (not supported), INSTOPT, THREADID (empty), MARS (off)
                var options = new (byte token, byte[] value)[] { (0, new byte[] { 16, 0, 0x0F, 0xFF, 0, 0 }), (1, new byte[] { 2 }), (2, new byte[] { 0 }), (3, new byte[0]), (4, new byte[] { 0 }) };
                int offset = options.Length * 5 + 1;
                foreach (var (token, value) in options)
                {
                    w.U8(token); w.U16BE(offset); w.U16BE(value.Length);
                    offset += value.Length;
                }
                w.U8(0xFF);
                foreach (var (_, value) in options) w.Bytes(value);
                break;
            case Login:
                // No user name or password is checked: every LOGIN7 is accepted, where SQL Server
                // rejects bad credentials.
                packetSize = Math.Clamp(BitConverter.ToInt32(data, 8), 512, 32767);
                int at = BitConverter.ToUInt16(data, 68), length = BitConverter.ToUInt16(data, 70);
                // The database name is only echoed back; every name reaches the one SQLite file,
                // and an unknown name gives no error as it would in SQL Server.
                string database = length > 0 ? Encoding.Unicode.GetString(data, at, length * 2) : "master";
                w.EnvChange(1, database, "master");
                w.EnvChange(7, Collation, Array.Empty<byte>());
                w.EnvChange(2, "us_english", "");
                int ack = w.Begin(0xAD);
                w.U8(1); w.Bytes(new byte[] { 0x74, 0, 0, 4 }); w.BVarChar("Microsoft SQL Server"); w.Bytes(new byte[] { 16, 0, 0x0F, 0xFF });
                w.End(ack);
                w.EnvChange(4, packetSize.ToString(), "4096");
                w.Done(0xFD, 0, 0, 0);
                break;
            case Batch:
                int start = SkipHeaders(data);
                Execute(Encoding.Unicode.GetString(data, start, data.Length - start), new Dictionary<string, object>(), w, false);
                break;
            case Rpc:
                ExecuteRpc(new TdsReader(data, SkipHeaders(data)), w);
                break;
            // Attention is read only after the previous reply has been sent, so it never cancels a
            // running batch as SQL Server can.
            case Attention:
                w.Done(0xFD, DoneAttention, 0, 0);
                break;
            case Transaction:
                // Acknowledged only: statements are not grouped into a transaction.
                int request = BitConverter.ToUInt16(data, SkipHeaders(data));
                var descriptor = BitConverter.GetBytes(request == 5 ? ++transactions : transactions);
                if (request == 5) w.EnvChange(8, descriptor, Array.Empty<byte>());
                if (request is 7 or 8) w.EnvChange((byte)(request + 2), Array.Empty<byte>(), descriptor);
                w.Done(0xFD, 0, 0, 0);
                break;
            default:
                throw new NotSupportedException($"TDS packet type {type} is not supported.");
        }
    }

    // Packets with ALL_HEADERS start with its total length.
    static int SkipHeaders(byte[] data)
    {
        int length = data.Length >= 4 ? BitConverter.ToInt32(data, 0) : 0;
        return length >= 4 && length <= data.Length ? length : 0;
    }

    void ExecuteRpc(TdsReader r, TdsWriter w)
    {
        int nameLength = r.U16();
        string proc = nameLength == 0xFFFF ? (r.U16() == 10 ? "sp_executesql" : "") : r.Text(nameLength);
        r.U16(); // option flags
        var values = new List<(string name, object value)>();
        while (r.More && r.Peek != 0xFF && r.Peek != 0x80)
        {
            string name = r.Text(r.U8());
            r.U8(); // status flags
            values.Add((name, r.Value()));
        }
        // Only sp_executesql runs; any other procedure name gives error 2812, where SQL Server
        // would run an existing procedure.
        if (!proc.Trim('[', ']').Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            throw new DbError(2812, $"Could not find stored procedure '{proc}'.");
        var prms = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        // The first two values are taken as the statement and its parameter declarations; the
        // declarations are not read, so parameters are matched by name only and not checked
        // against declared types as SQL Server does.
        foreach (var (name, value) in values.Skip(2)) prms[name] = value;
        Execute(values.Count > 0 ? values[0].value as string ?? "" : "", prms, w, true);
    }

    void Execute(string sql, Dictionary<string, object> prms, TdsWriter w, bool rpc)
    {
        var results = db.Run(sql, prms, ref identity, out var error);
        byte done = rpc ? (byte)0xFF : (byte)0xFD;
        for (int i = 0; i < results.Count; i++)
        {
            var res = results[i];
            if (res.Columns != null)
            {
                w.ColMetadata(res.Columns);
                foreach (var row in res.Rows) w.Row(res.Columns, row);
            }
            bool more = rpc || error != null || i < results.Count - 1;
            w.Done(done, (ushort)((more ? DoneMore : 0) | (res.Count >= 0 ? DoneCount : 0)), res.Command, Math.Max(res.Count, 0));
        }
        if (error != null) w.Error(error.Number, error.Message);
        if (rpc)
        {
            w.U8(0x79); w.I32(error == null ? 0 : 1); // RETURNSTATUS
            w.Done(0xFE, error == null ? (ushort)0 : DoneError, 0, 0);
        }
        else if (error != null || results.Count == 0) w.Done(0xFD, error == null ? (ushort)0 : DoneError, 0, 0);
    }

    // Reads one message (all its packets, up to the one marked end-of-message).
    bool Receive(out byte type, out byte[] data)
    {
        var body = new MemoryStream();
        var header = new byte[8];
        type = 0;
        data = null;
        while (true)
        {
            if (!Fill(header)) return false;
            type = header[0];
            int length = header[2] << 8 | header[3];
            if (length < 8) throw new InvalidDataException("bad TDS packet length");
            var part = new byte[length - 8];
            if (!Fill(part)) return false;
            body.Write(part);
            if ((header[1] & 1) != 0) break; // EOM; the reset-connection bits (0x08, 0x10) need nothing here
        }
        data = body.ToArray();
        return true;
    }

    bool Fill(byte[] buffer)
    {
        for (int got = 0, n; got < buffer.Length; got += n)
            if ((n = net.Read(buffer, got, buffer.Length - got)) == 0) return false;
        return true;
    }

    void Send(byte[] payload)
    {
        int chunk = packetSize - 8, id = 1;
        for (int pos = 0; pos < payload.Length || pos == 0; pos += chunk)
        {
            int n = Math.Min(chunk, payload.Length - pos);
            bool last = pos + n >= payload.Length;
            var packet = new byte[n + 8];
            packet[0] = Reply;
            packet[1] = (byte)(last ? 1 : 0);
            packet[2] = (byte)((n + 8) >> 8); packet[3] = (byte)(n + 8);
            packet[4] = (byte)(spid >> 8); packet[5] = (byte)spid;
            packet[6] = (byte)id++;
            Array.Copy(payload, pos, packet, 8, n);
            net.Write(packet);
            if (last) break;
        }
    }
}

// Reads RPC parameters.
class TdsReader(byte[] data, int pos)
{
    public bool More => pos < data.Length;
    public byte Peek => data[pos];
    public byte U8() => data[pos++];
    public int U16() { pos += 2; return BitConverter.ToUInt16(data, pos - 2); }
    public int I32() { pos += 4; return BitConverter.ToInt32(data, pos - 4); }
    public long I64() { pos += 8; return BitConverter.ToInt64(data, pos - 8); }
    public byte[] Bytes(int n) { pos += n; return data[(pos - n)..pos]; }
    public string Text(int chars) => Encoding.Unicode.GetString(Bytes(chars * 2));

    // A parameter's TYPE_INFO and value, as a .NET value (null for NULL).
    public object Value()
    {
        byte type = U8();
        switch (type)
        {
            case 0x1F: return null;
            case 0x30: return (long)U8();
            case 0x32: return U8() != 0;
            case 0x34: return (long)(short)U16();
            case 0x38: return (long)I32();
            case 0x7F: return I64();
            case 0x3B: return (double)BitConverter.ToSingle(Bytes(4));
            case 0x3E: return BitConverter.ToDouble(Bytes(8));
            case 0x7A: return I32() / 10000m;
            case 0x3C: return Fixed(type, 8);
            case 0x3D: return Fixed(type, 8);
            case 0x3A: return Fixed(type, 4);
            case 0x24 or 0x26 or 0x68 or 0x6D or 0x6E or 0x6F:
                U8(); // max length
                int length = U8();
                return length == 0 ? null : Fixed(type, length);
            case 0x6A or 0x6C: // decimal, numeric
                U8(); U8();
                int scale = U8(), size = U8();
                if (size == 0) return null;
                bool positive = U8() == 1;
                var magnitude = new BigInteger(Bytes(size - 1), isUnsigned: true);
                return (decimal)magnitude / (decimal)Math.Pow(10, scale) * (positive ? 1 : -1);
            case 0xA5 or 0xA7 or 0xAD or 0xAF or 0xE7 or 0xEF: // (var)binary, (var)char, n(var)char
            {
                int max = U16();
                if (type is not (0xA5 or 0xAD)) Bytes(5);
                byte[] bytes;
                if (max == 0xFFFF) bytes = Plp();
                else { int n = U16(); bytes = n == 0xFFFF ? null : Bytes(n); }
                return Decode(type, bytes);
            }
            case 0x22 or 0x23 or 0x63: // image, text, ntext
            {
                I32();
                if (type != 0x22) Bytes(5);
                int n = I32();
                return Decode(type, n < 0 ? null : Bytes(n));
            }
            default: throw new DbError(8016, $"Parameter type 0x{type:X2} is not supported here.");
        }
    }

    object Fixed(byte type, int length) => (type, length) switch
    {
        (0x24, _) => new Guid(Bytes(16)),
        (0x68, _) => U8() != 0,
        (0x26, 1) => (long)U8(),
        (0x26, 2) => (long)(short)U16(),
        (0x26, 4) => (long)I32(),
        (0x26, _) => I64(),
        (0x6D, 4) => (double)BitConverter.ToSingle(Bytes(4)),
        (0x6D, _) => BitConverter.ToDouble(Bytes(8)),
        (0x6E or 0x7A, 4) => I32() / 10000m,
        (0x6E or 0x3C, _) => ((long)I32() << 32 | (uint)I32()) / 10000m,
        (0x6F or 0x3A, 4) => new DateTime(1900, 1, 1).AddDays(U16()).AddMinutes(U16()),
        _ => new DateTime(1900, 1, 1).AddDays(I32()).AddMilliseconds(Math.Round((uint)I32() * 10 / 3.0)),
    };

    byte[] Plp()
    {
        if ((ulong)I64() == ulong.MaxValue) return null;
        var ms = new MemoryStream();
        for (int n; (n = I32()) > 0;) ms.Write(Bytes(n));
        return ms.ToArray();
    }

    static object Decode(byte type, byte[] bytes) =>
        bytes == null ? null
        : type is 0xE7 or 0xEF or 0x63 ? Encoding.Unicode.GetString(bytes)
        : type is 0xA7 or 0xAF or 0x23 ? Encoding.GetEncoding(936).GetString(bytes)
        : bytes;
}

// Builds a reply: tokens, little-endian.
class TdsWriter
{
    readonly MemoryStream ms = new();
    public byte[] ToArray() => ms.ToArray();
    public void U8(int v) => ms.WriteByte((byte)v);
    public void U16(int v) { U8(v); U8(v >> 8); }
    public void U16BE(int v) { U8(v >> 8); U8(v); }
    public void I32(int v) => ms.Write(BitConverter.GetBytes(v));
    public void I64(long v) => ms.Write(BitConverter.GetBytes(v));
    public void Bytes(byte[] b) => ms.Write(b);
    public void BVarChar(string s) { U8(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

    // A token with a two-byte length: Begin writes the token and a place for the length, End fills it in.
    public int Begin(byte token) { U8(token); U16(0); return (int)ms.Position; }
    public void End(int at)
    {
        var buffer = ms.GetBuffer();
        int length = (int)ms.Position - at;
        buffer[at - 2] = (byte)length; buffer[at - 1] = (byte)(length >> 8);
    }

    public void EnvChange(byte type, string newValue, string oldValue)
    {
        int at = Begin(0xE3);
        U8(type); BVarChar(newValue); BVarChar(oldValue);
        End(at);
    }

    public void EnvChange(byte type, byte[] newValue, byte[] oldValue)
    {
        int at = Begin(0xE3);
        U8(type); U8(newValue.Length); Bytes(newValue); U8(oldValue.Length); Bytes(oldValue);
        End(at);
    }

    public void Done(byte token, ushort status, ushort command, long count)
    {
        U8(token); U16(status); U16(command); I64(count);
    }

    public void Error(int number, string message)
    {
        int at = Begin(0xAA);
        I32(number); U8(1); U8(16);
        U16(message.Length); Bytes(Encoding.Unicode.GetBytes(message));
        BVarChar("SqlServer"); BVarChar(""); I32(1);
        End(at);
    }

    public void ColMetadata(List<Column> columns)
    {
        U8(0x81); U16(columns.Count);
        foreach (var c in columns)
        {
            I32(0); U16(1); // user type; flags: nullable
            // Columns go out as one of seven wire types whatever their declared type, so a char or
            // varchar column arrives as nvarchar(max) and its declared length is lost, unlike in
            // SQL Server.
            switch (c.Kind)
            {
                case Kind.Int4: U8(0x26); U8(4); break;
                case Kind.Int8: U8(0x26); U8(8); break;
                case Kind.Float: U8(0x6D); U8(8); break;
                case Kind.Bit: U8(0x68); U8(1); break;
                case Kind.DateTime: U8(0x6F); U8(8); break;
                case Kind.Binary: U8(0xA5); U16(0xFFFF); break;
                default: U8(0xE7); U16(0xFFFF); Bytes(Session.Collation); break; // nvarchar(max)
            }
            BVarChar(c.Name.Length > 128 ? c.Name[..128] : c.Name);
        }
    }

    public void Row(List<Column> columns, object[] row)
    {
        U8(0xD1);
        for (int i = 0; i < columns.Count; i++)
        {
            object v = row[i];
            switch (columns[i].Kind)
            {
                case Kind.Text or Kind.Binary:
                    if (v == null) { I64(-1); break; }
                    var bytes = v as byte[] ?? Encoding.Unicode.GetBytes((string)v);
                    I64(bytes.Length);
                    if (bytes.Length > 0) { I32(bytes.Length); Bytes(bytes); }
                    I32(0);
                    break;
                case var _ when v == null: U8(0); break;
                case Kind.Int4: U8(4); I32((int)v); break;
                case Kind.Int8: U8(8); I64((long)v); break;
                case Kind.Float: U8(8); Bytes(BitConverter.GetBytes((double)v)); break;
                case Kind.Bit: U8(1); U8((bool)v ? 1 : 0); break;
                case Kind.DateTime:
                    var d = (DateTime)v;
                    U8(8); I32((d.Date - new DateTime(1900, 1, 1)).Days);
                    I32((int)Math.Min(Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3), 25919999));
                    break;
            }
        }
    }
}
