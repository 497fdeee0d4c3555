using System;
using System.Net.Sockets;
using System.Text;
using BRIRARIA.Utils.Service;
using Xunit;

// A monitor on the service port, as the service's clients talk to it: SocketRecords framed by <BOF>\n ... <EOF>\n,
// logged in with its user name and password.
public sealed class MonitorClient : IDisposable
{
    private readonly TcpClient _client;
    private readonly NetworkStream _stream;
    private readonly Encoding _encoding = Encoding.GetEncoding(1252);
    private readonly StringBuilder _buffer = new StringBuilder();
    public readonly string Cipher;

    public MonitorClient(int port, string userName, string password)
    {
        _client = new TcpClient("127.0.0.1", port);
        _stream = _client.GetStream();
        _stream.ReadTimeout = 20000;
        Cipher = Briraria.LockAdaptor.Common.Crypto.RijndaelEncrypt("BRIRARIAWinService", userName);
        Send(new SocketRecord { SocketRecordType = SocketRecordType.Login, Data = new UserLoginRecord { UserName = userName, UserPass = password }.ToString() });
        Assert.Equal("OK", Next(SocketRecordType.Login).Data);
    }

    // the records in one write
    public void Send(params SocketRecord[] records)
    {
        var text = new StringBuilder();
        foreach (var record in records)
            text.Append("<BOF>\n" + record + "<EOF>\n");
        var bytes = _encoding.GetBytes(text.ToString());
        _stream.Write(bytes, 0, bytes.Length);
    }

    public SocketRecord Next()
    {
        while (true)
        {
            var text = _buffer.ToString();
            var end = text.IndexOf("<EOF>\n", StringComparison.Ordinal);
            if (end >= 0)
            {
                _buffer.Remove(0, end + 6);
                return SocketRecord.Pars(text.Substring(0, end).Replace("<BOF>\n", string.Empty));
            }
            var bytes = new byte[4096];
            _buffer.Append(_encoding.GetString(bytes, 0, _stream.Read(bytes, 0, bytes.Length)));
        }
    }

    public SocketRecord Next(SocketRecordType type)
    {
        var record = Next();
        while (record.SocketRecordType != type)
            record = Next();
        return record;
    }

    public void Dispose()
    {
        _client.Dispose();
    }
}
