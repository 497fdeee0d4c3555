using BRIRARIA.Utils.Service;
using Xunit;

// The records that the service and its manager, monitor and export applications exchange on the service port.
public class SocketRecordTests
{
    [Fact]
    public void RecordsReadBackAsWrittenWithTheirDataEnciphered()
    {
        var login = new UserLoginRecord { UserName = "admin", UserPass = "secret" };
        var wire = new SocketRecord { SocketRecordType = SocketRecordType.Login, Data = login.ToString(), CipherData = "c1" }.ToString();
        Assert.StartsWith("006", wire);
        Assert.DoesNotContain("secret", wire);
        var read = SocketRecord.Pars(wire);
        Assert.Equal(SocketRecordType.Login, read.SocketRecordType);
        Assert.Equal("c1", read.CipherData);
        Assert.Equal("secret", UserLoginRecord.Pars(read.Data).UserPass);

        // the export applications' records (types 0 to 5) take the other cipher
        wire = new SocketRecord { SocketRecordType = SocketRecordType.ExportApp, Data = "برنامه<LS>1" }.ToString();
        Assert.DoesNotContain("<LS>", wire);
        read = SocketRecord.Pars(wire);
        Assert.Equal(SocketRecordType.ExportApplicationLogin, read.SocketRecordType);
        Assert.Equal("برنامه<LS>1", read.Data);
        Assert.Equal("", read.CipherData);
    }

    [Fact]
    public void ADamagedRecordIsRefused()
    {
        var wire = new SocketRecord { SocketRecordType = SocketRecordType.GetHardwares, Data = "x", CipherData = "c1" }.ToString();
        var damaged = wire.Substring(0, 4) + (char)(wire[4] ^ 1) + wire.Substring(5);
        Assert.False(SocketRecord.TryPars(damaged, out var record));
        Assert.Null(record);
        Assert.False(SocketRecord.TryPars(wire.Substring(0, wire.Length - 1), out record));
    }
}
