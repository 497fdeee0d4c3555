/*
 * Runs during setup: Install shows the database dialog and then either creates EOSDB or checks
 * that it can be opened, depending on the "dbcreatenew" parameter. It then stores the encrypted
 * EOSDB connection string under HKLM\SOFTWARE\BRIRARIA. Every connection string is rebuilt from
 * the dialog's current values, so the dialog must have been shown first. Each failure shows a
 * message box and throws, which makes the installer roll back.
 */
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Data.Common;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using BRIRARIA.Utils;
using Microsoft.Win32;
using System;
using Crypto = Briraria.LockAdaptor.Common.Crypto;
using System.Windows.Forms;

namespace BRIRARIA.Hardware.WinService
{
    [RunInstaller(true)]
    public class DBInstaller : Installer
    {
        private DatabaseSettingForm _databaseSettingForm;
        private IContainer components = null;

        public DBInstaller()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads an embedded text resource from the BRIRARIADataAccessLayer assembly; "sql.txt"
        /// resolves to "BRIRARIA.DataAccessLayer.Hardware.sql.txt". If the resource is missing, the
        /// stream is null and the StreamReader constructor throws.
        /// </summary>
        private string GetSQL(string name)
        {
            try
            {
                var assm = Assembly.Load("BRIRARIADataAccessLayer");
                var stream = assm.GetManifestResourceStream("BRIRARIA.DataAccessLayer.Hardware." + name);
                var reader = new StreamReader(stream);
                return reader.ReadToEnd();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private string GetConnectionString(string dbName)
        {
            string conString = "";

            string serverName = _databaseSettingForm.ServerName;
            string userName = _databaseSettingForm.UserName;
            string password = _databaseSettingForm.Password;
            var builder = new DbConnectionStringBuilder();
            builder["Data Source"] = serverName;
            builder["Persist Security Info"] = "True";
            builder["User ID"] = userName;
            builder["Password"] = password;
            if (!string.IsNullOrEmpty(dbName))
                builder["Initial Catalog"] = dbName;
            conString = builder.ConnectionString;

            return conString;
        }

        /// <summary>
        /// Sends the whole text as one command in a single batch, so a script cannot use
        /// client-side batch separators.
        /// </summary>
        private void ExecuteSql(string dbName, string sql)
        {
            using (var conn = new SqlConnection(GetConnectionString(dbName)))
            {
                SqlCommand cmd = conn.CreateCommand();
                cmd.CommandText = sql;
                conn.Open();
                cmd.ExecuteNonQuery();
            }
        }

        private void CreateDatabase()
        {
            string exeSql;
            // A missing parameter reads as null, which selects the default server file location.
            bool dbInAppFolder = Context.Parameters["dbinappfolder"] == "1";
            if (dbInAppFolder)
            {
                string svPath = Context.Parameters["svpath"];
                if (svPath.EndsWith(@"\\"))
                {
                    svPath = svPath.Substring(0, svPath.Length - 1);
                }
                svPath += @"Data\";
                if (!Directory.Exists(svPath))
                {
                    Directory.CreateDirectory(svPath);
                }
                // Single quotes are doubled so the path stays a valid T-SQL string literal.
                // Example: svpath "C:\App\" becomes "C:\App\Data\", giving FILENAME
                // 'C:\App\Data\EOSDB_dat.mdf'.
                string sqlPath = svPath.Replace("'", "''");
                exeSql = @"Create Database EOSDB ON (Name=EOSDB_dat, FILENAME = '" + sqlPath + @"EOSDB_dat.mdf') " +
                                "LOG ON (Name=EOSDB_log, FILENAME = '" + sqlPath + @"EOSDB_log.ldf') Collate ARABIC_CI_AS";
            }
            else exeSql = @"Create Database EOSDB Collate ARABIC_CI_AS ";

            // CREATE DATABASE must run against master; the schema script then runs inside the new
            // EOSDB.
            ExecuteSql("master", exeSql);
            try
            {
                // A failure in the schema script is shown and rethrown, so Install does not
                // write the registry.
                ExecuteSql("EOSDB", GetSQL(@"sql.txt"));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                throw;
            }
        }

        /// <summary>
        /// Only proves that EOSDB can be opened with the entered credentials; any failure is
        /// rethrown to Install.
        /// </summary>
        private void CheckDatabase()
        {
            try
            {
                using (var conn = new SqlConnection(GetConnectionString(@"EOSDB")))
                {
                    conn.Open();
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(@"check db : : " + ex);
                throw;
            }
        }

        private void WriteRegistry()
        {
            string myConString = GetConnectionString("EOSDB");
            // The encrypted string is stored under a subkey named with the same fixed string that
            // is used as the encryption key.
            myConString = Crypto.RijndaelEncrypt(myConString, @"SybeRex");

            // Each subkey is created if missing and then reopened with write access before the
            // value is set.
            RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE", true);
            RegistryKey brirariaKey = key.CreateSubKey(@"BRIRARIA");
            brirariaKey.Close();
            brirariaKey = key.OpenSubKey(@"BRIRARIA", true);
            RegistryKey configKey = brirariaKey.CreateSubKey(@"SybeRex");
            configKey.Close();

            configKey = brirariaKey.OpenSubKey(@"SybeRex", true);
            configKey.SetValue(@"DBConnectionString", myConString);
            configKey.Close();

            brirariaKey.Close();
            key.Close();
        }

        /// <summary>
        /// Order matters: the dialog must return OK before any connection string can be built, and
        /// the registry is written only after the database step succeeds.
        /// </summary>
        public override void Install(IDictionary stateSaver)
        {
            base.Install(stateSaver);
            _databaseSettingForm = new DatabaseSettingForm();
            _databaseSettingForm.TopMost = true;
            DialogResult dres = _databaseSettingForm.ShowDialog();
            if (dres == DialogResult.OK)
            {
                try
                {
                    bool createNewDb = false;
                    try
                    {
                        // Context.Parameters returns null for a missing key, so an absent
                        // "dbcreatenew" selects CheckDatabase instead of creating the database.
                        createNewDb = Context.Parameters["dbcreatenew"] == "1";
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(string.Format(
                            "error in get parameter : {0}", ex));
                        throw new Exception();
                    }
                    if (createNewDb)
                        CreateDatabase();
                    else
                        CheckDatabase();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(string.Format(
                        "error in connecting db : {0}", ex));
                    throw new Exception();
                }
                {
                    // Reached only when the database step did not throw, because its catch always
                    // rethrows.
                    try
                    {
                        WriteRegistry();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(string.Format(
                            "error in writing registery :  {0}", ex));
                        throw new Exception();
                    }
                }
            }
            else
            {
                // Cancelling the dialog throws, which aborts the install.
                throw new Exception();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
        }
    }
}
