using System;
using System.Globalization;
using BRIRARIA.DataAccessLayer.Hardware;
using Xunit;
using HardwareReadSchedule = BRIRARIA.Utils.Hardware.HardwareReadSchedule;

// A hardware's read schedules (the rows part 003 reads from EOSDB) decide whether the service reads the clock now.
public class ReadScheduleTests
{
    private static bool MustRunNow(ScheduleType type, int data1, int data2, DateTime? lastRun, bool untilComplete = true, string duration = "00:00")
    {
        var row = new BRIRARIA.DataAccessLayer.Hardware.HardwareReadSchedule
        {
            ScheduleType = type, Data1 = data1, Data2 = data2, LastRunDateTime = lastRun,
            StartTime = "00:00", UntilComplete = untilComplete, Duration = duration
        };
        return HardwareReadSchedule.CreateHardwareReadSchedule(row).MustRunIt();
    }

    private static int WeekDayMask(DayOfWeek day) => 1 << (((int)day + 1) % 7);   // the week starts on Saturday

    [Fact]
    public void HourlyRunsOnceEveryNHours()
    {
        Assert.True(MustRunNow(ScheduleType.Hourly, 2, 0, null));
        Assert.True(MustRunNow(ScheduleType.Hourly, 2, 0, DateTime.Now.AddHours(-3)));
        Assert.False(MustRunNow(ScheduleType.Hourly, 2, 0, DateTime.Now.AddHours(-1)));
    }

    [Fact]
    public void DailyRunsOncePerDayOrEveryNDaysInsideItsWindow()
    {
        Assert.True(MustRunNow(ScheduleType.Daily, 1, 0, DateTime.Now.AddDays(-1)));
        Assert.False(MustRunNow(ScheduleType.Daily, 1, 0, DateTime.Now));
        // a window that starts at midnight and lasts no time is over
        Assert.False(MustRunNow(ScheduleType.Daily, 1, 0, null, untilComplete: false));
        Assert.False(MustRunNow(ScheduleType.Daily, 0, 3, DateTime.Now.AddDays(-1)));
        Assert.True(MustRunNow(ScheduleType.Daily, 0, 3, DateTime.Now.AddDays(-4)));
    }

    [Fact]
    public void WeeklyRunsOnItsDaysEveryNWeeks()
    {
        var today = WeekDayMask(DateTime.Now.DayOfWeek);
        Assert.True(MustRunNow(ScheduleType.Weekly, 1, today, null));
        Assert.False(MustRunNow(ScheduleType.Weekly, 1, WeekDayMask(DateTime.Now.AddDays(1).DayOfWeek), null));
        Assert.False(MustRunNow(ScheduleType.Weekly, 1, today, DateTime.Now));
        Assert.False(MustRunNow(ScheduleType.Weekly, 2, today, DateTime.Now.AddDays(-7)));
        Assert.True(MustRunNow(ScheduleType.Weekly, 2, today, DateTime.Now.AddDays(-14)));
    }

    [Fact]
    public void MonthlyRunsOnItsDayOfItsMonthsInEitherCalendar()
    {
        var now = DateTime.Now;
        Assert.True(MustRunNow(ScheduleType.Monthly, now.Day, 1 << (now.Month - 1), null));
        Assert.False(MustRunNow(ScheduleType.Monthly, now.Day % 28 + 1, 1 << (now.Month - 1), null));
        Assert.False(MustRunNow(ScheduleType.Monthly, now.Day, 1 << (now.Month % 12), null));

        var persian = new PersianCalendar();
        const int jalali = 4096;
        Assert.True(MustRunNow(ScheduleType.Monthly, persian.GetDayOfMonth(now), jalali | 1 << (persian.GetMonth(now) - 1), null));
        Assert.False(MustRunNow(ScheduleType.Monthly, persian.GetDayOfMonth(now) % 28 + 1, jalali | 1 << (persian.GetMonth(now) - 1), null));
    }
}
