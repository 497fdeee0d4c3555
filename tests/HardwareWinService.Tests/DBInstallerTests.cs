using System;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using BRIRARIA.Hardware.WinService;
using Microsoft.Win32;
using Xunit;

// The database install as setup runs it: installutil (stubs/InstallUtil) with /dbcreatenew=1 on the service's exe, the
// database dialog filled in as a user does; the forms left open afterwards (message boxes of a failure) are closed.
public class DBInstallerTests
{
    [Fact]
    public void InstallUtil_CreatesEosdbAndStoresItsConnectionStringEncrypted()
    {
        SqlConnection.ClearAllPools(); // the connections an earlier test class left in the pool keep EOSDB in use
        ServiceFixture.Execute(ServiceFixture.Eosdb.Replace("EOSDB", "master"), "IF DB_ID('EOSDB') IS NOT NULL DROP DATABASE EOSDB");
        Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\BRIRARIA\SybeRex", false);
        var filled = false;
        var timer = new Timer { Interval = 200 };
        timer.Tick += (sender, e) =>
        {
            foreach (var form in Application.OpenForms.Cast<Form>().ToArray())
            {
                if (form is DatabaseSettingForm && !filled)
                {
                    filled = true;
                    form.Controls.Find("ServersComboBox", true)[0].Text = new SqlConnectionStringBuilder(ServiceFixture.Eosdb).DataSource;
                    form.Controls.Find("DbUsernameTextBox", true)[0].Text = "sa";
                    form.Controls.Find("DbPasswordTextBox", true)[0].Text = "sa";
                    ((Button)form.Controls.Find("AcceptButton", true)[0]).PerformClick();
                }
                else form.Close();
            }
        };
        timer.Start();

        var exitCode = InstallUtil.Program.Main(new[] { "/dbcreatenew=1", typeof(DBInstaller).Assembly.Location });
        timer.Stop();

        Assert.Equal(0, exitCode);
        var stored = (string)Registry.LocalMachine.OpenSubKey(@"SOFTWARE\BRIRARIA\SybeRex").GetValue("DBConnectionString");
        Assert.Equal(ServiceFixture.Eosdb, Briraria.LockAdaptor.Common.Crypto.RijndaelDecrypt(stored, "SybeRex"));
        using (var connection = new SqlConnection(ServiceFixture.Eosdb))
        {
            var command = new SqlCommand("SELECT COUNT(*) FROM Settings", connection); // the row that sql.txt inserts
            connection.Open();
            Assert.Equal(1, Convert.ToInt32(command.ExecuteScalar()));
        }
    }
}
