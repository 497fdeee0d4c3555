using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using EOSDB = BRIRARIA.DataAccessLayer.Hardware.EOSDB;
using BRIRARIA.Utils;
using BrirariaClocks;
using Xunit;

// DB export to a file: the settings a manager saves for a hardware group in EOSDB, loaded by the service, write each
// record as a line of the formatted fields (on the SQL Server stand-in that tests/run starts).
public class DBExportTests
{
    private static string ConnectionString(string database) =>
        "Data Source=" + (Environment.GetEnvironmentVariable("SQLSERVER_STANDIN") ?? "127.0.0.1") +
        ";Persist Security Info=True;User ID=sa;Password=sa;Initial Catalog=" + database;

    private static void ExecuteSql(string database, string sql)
    {
        using (var connection = new SqlConnection(ConnectionString(database)))
        {
            var command = connection.CreateCommand();
            command.CommandText = sql;
            connection.Open();
            command.ExecuteNonQuery();
        }
    }

    [Fact]
    public void WritesTheFormattedFieldsOfARecordToTheFile()
    {
        ExecuteSql("master", "IF DB_ID('EOSDB_UtilsTests') IS NOT NULL DROP DATABASE EOSDB_UtilsTests");
        ExecuteSql("master", "Create Database EOSDB_UtilsTests");
        var schema = Assembly.Load("BRIRARIADataAccessLayer").GetManifestResourceStream("BRIRARIA.DataAccessLayer.Hardware.sql.txt");
        ExecuteSql("EOSDB_UtilsTests", new StreamReader(schema).ReadToEnd());
        var eosdb = ConnectionString("EOSDB_UtilsTests");
        var file = Path.Combine(Path.GetTempPath(), "dbexport-" + Guid.NewGuid() + ".txt");

        var settings = new DBExportManager { HardwareGroupsId = 5 };
        settings.ConnectionType = ConnectionType.File;
        settings.ConnectionString = file;
        settings.TableName = "IO";
        settings.Delimited = ",";
        settings.IsActive = true;
        var card = (DBExportFieldCardNumber)settings.CreateField("Card", typeof(string), DBExportFieldsType.CardNumber);
        card.CardNumberLength = 8;
        var date = (DBExportFieldInOutDate)settings.CreateField("Day", typeof(string), DBExportFieldsType.InOutDate);
        date.DateType = DateType.Solar;
        date.HasSlash = true;
        var time = (DBExportFieldInOutTime)settings.CreateField("At", typeof(string), DBExportFieldsType.InOutTime);
        time.HasColon = true;
        var site = (DBExportFieldConstantString)settings.CreateField("Site", typeof(string), DBExportFieldsType.ConstantString);
        site.Value = "A1";
        foreach (var field in new DBExportField[] { card, date, time, site })
        {
            field.DeliminatedBy = ",";   // the compound-field delimiter, a NOT NULL column that the manager fills
            settings.AddField(field);
        }
        Assert.True(settings.Save(eosdb));
        Assert.True(settings.Save(eosdb));   // saved again, the group's settings stay one row
        using (var db = new EOSDB(eosdb))
            Assert.Equal(1, db.DBExports.Count(e => e.HardwareGroupId == 5));

        var export = new DBExportManager { HardwareGroupsId = 5 };
        Assert.True(export.Load(eosdb, false));
        Assert.Equal("1", export.SaveRecord(7, 1, new ClockRecord { ID = 1234, DateTime = new DateTime(2023, 8, 3, 8, 5, 0) }, ""));
        Assert.Equal("1", export.SaveRecord(7, 1, new ClockRecord { ID = 123456789, DateTime = new DateTime(2019, 3, 20, 17, 30, 0) }, ""));
        Assert.Equal(new[] { "00001234,1402/05/12,08:05,A1", "23456789,1397/12/29,17:30,A1" }, File.ReadAllLines(file));
        File.Delete(file);
    }
}
