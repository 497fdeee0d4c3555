using System;
using BRIRARIA.Utils;
using Xunit;

// Persian (solar) dates as the service and WinKart write and read them.
public class PersianDateTests
{
    private static readonly DateTime Mordad12Of1402 = new DateTime(2023, 8, 3, 8, 30, 0);
    private static readonly DateTime Esfand29Of1397 = new DateTime(2019, 3, 20, 17, 5, 9);

    [Fact]
    public void WritesEachFormat()
    {
        Assert.Equal("1402/05/12", Mordad12Of1402.ToPersianDateString(PersianDateFormat.yyyymmdd10));
        Assert.Equal("14020512", Mordad12Of1402.ToPersianDateString(PersianDateFormat.yyyymmdd8));
        Assert.Equal("97/12/29", Esfand29Of1397.ToPersianDateString(PersianDateFormat.yymmdd8));
        Assert.Equal("971229", Esfand29Of1397.ToPersianDateString(PersianDateFormat.yymmdd6));
        Assert.Equal("02/05/12", Mordad12Of1402.ToPersianDateString(PersianDateFormat.yymmdd8));
        Assert.Equal("12/29", Esfand29Of1397.ToPersianDateString(PersianDateFormat.mmdd5));
        Assert.Equal("1229", Esfand29Of1397.ToPersianDateString(PersianDateFormat.mmdd4));
        // the names WinKart and the service use
        Assert.Equal("1402/05/12", Mordad12Of1402.ToPersianDateString(PersianDateFormat.StringPersian));
        Assert.Equal("97/12/29", Esfand29Of1397.ToPersianDateString(PersianDateFormat.StringPersianWithPadding));
        Assert.Equal("12/29", Esfand29Of1397.ToPersianDateString(PersianDateFormat.StringLongPersian));
        Assert.Equal("14020512", Mordad12Of1402.ToPersianDateString(PersianDateFormat.yyyyMMdd));
    }

    [Fact]
    public void ReadsTheFormsWinKartAndClocksWrite()
    {
        Assert.Equal(Mordad12Of1402, DateTimeUtils.PersianToDateTime("1402/05/12", "08:30"));
        Assert.Equal(Mordad12Of1402, DateTimeUtils.PersianToDateTime("14020512", "08:30"));
        Assert.Equal(Mordad12Of1402.Date, DateTimeUtils.PersianToDateTime("1402-05-12", ""));
        Assert.Equal(Esfand29Of1397, DateTimeUtils.PersianToDateTime("97/12/29", "17:05:09"));
        Assert.Equal(Esfand29Of1397, DateTimeUtils.PersianToDateTime("97-12-29", "17:05:09"));
        Assert.Equal(Esfand29Of1397, DateTimeUtils.PersianToDateTime(1397, "12/29", "17:05:09"));
        Assert.Equal(TimeSpan.FromMinutes(90), DateTimeUtils.SubtractPersianDateTime("1402/05/12", "10:00", "1402/05/12", "08:30"));
    }

    [Fact]
    public void RefusesWhatIsNoDate()
    {
        Assert.Throws<FormatException>(() => DateTimeUtils.PersianToDateTime("1402", "08:30"));
        Assert.ThrowsAny<Exception>(() => DateTimeUtils.PersianToDateTime("1402/05/12", "0830"));
        Assert.ThrowsAny<Exception>(() => DateTimeUtils.PersianToDateTime("1402/13/01", "08:30"));
    }
}
