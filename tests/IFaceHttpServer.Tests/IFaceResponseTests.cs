using System;
using System.Linq;
using Xunit;
using Zenmefen.IFaceHttpServer;

public class IFaceResponseTests
{
    [Fact]
    public void ParsesUsersTemplatesAttendanceAndReplyFields()
    {
        var body = "SN=3383154200123\nUSER PIN=7\tNAME=Ali\tPasswd=12\tGrp=2\nFP PIN=7\tFID=0\tTMP=AbC==\n" +
                   "7\t2024-03-05 08:15:00\t1\n9\t2024-03-05 17:00:10\t0\nOPLOG 4\t0\nCMD=DATA\nReturn=3\n";
        var response = body.ParseFaceResponse();

        Assert.Equal("3383154200123", response.DeviceSerialNumber);
        Assert.Equal("DATA", response.Command);
        Assert.Equal(3, response.ReturnValue);
        Assert.Single(response.OpLogs);
        var user = response.Users.Single(u => u.UserId == 7);
        Assert.Equal("Ali", user.Username);
        Assert.Equal("12", user.Password);
        Assert.Equal(2, user.Group);
        Assert.Equal("AbC==", user.TMP);
        var log = user.AttLogs.Single();
        Assert.Equal(new DateTime(2024, 3, 5, 8, 15, 0), log.DateTime);
        Assert.Equal(1, log.Status);
        // an attendance line of a user the body did not list makes the user
        Assert.Equal(0, response.Users.Single(u => u.UserId == 9).AttLogs.Single().Status);
    }

    [Fact]
    public void SerialNumberIsTheFirstThirteenDigitNumberOfTheUrl()
    {
        Assert.Equal("3383154200123", "/iclock/cdata?SN=3383154200123&options=all".FeatchDeviceSerialNumber());
        Assert.Equal("", "/iclock/cdata?SN=12345".FeatchDeviceSerialNumber());
    }
}
