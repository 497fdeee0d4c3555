/*
 * Collects a SQL Server name, user name and password in a small modal dialog and proves them by
 * opening a connection to master before accepting. On load the server list is fetched once and
 * cached. Accept closes the dialog with OK only when the test connection succeeds; otherwise the
 * error is shown and the dialog stays open. The installer reads the values back through the public
 * properties after ShowDialog returns.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Data.SqlClient;
using System.Drawing;
using System.ServiceProcess;
using System.Windows.Forms;

namespace BRIRARIA.Hardware.WinService
{
    public class DatabaseSettingForm : Form
    {
        /// <summary>
        /// Cached server names, fetched on the first FillServers call and reused afterwards because
        /// _flag is then true.
        /// </summary>
        private string[] _serevrs;
        private bool _flag;
        private TableLayoutPanel MainTableLayoutPanel;
        private Label label1;
        private Label label3;
        private Label label2;
        private Button CancelButton;
        private Button AcceptButton;
        private TextBox DbUsernameTextBox;
        private TextBox DbPasswordTextBox;
        private ComboBox ServersComboBox;
        private IContainer components = null;

        public DatabaseSettingForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returned untrimmed, unlike UserName and Password, so any surrounding spaces reach the
        /// connection string as typed.
        /// </summary>
        public string ServerName
        {
            get
            {
                return ServersComboBox.Text;
            }
        }

        public string UserName
        {
            get
            {
                return DbUsernameTextBox.Text.Trim();
            }
        }

        public string Password
        {
            get
            {
                return DbPasswordTextBox.Text.Trim();
            }
        }

        private void FillServers(ComboBox cb)
        {
            if (!_flag) _serevrs = GetSqlServers.GetServers();
            // A null result falls back to a single "(local)" entry, so the combo box always offers
            // at least one choice.
            if (_serevrs == null)
            {
                _serevrs= new string[1];
                _serevrs[0] = @"(local)";
            }
            cb.Items.Clear();
            foreach (var item in _serevrs)
            {
                cb.Items.Add(item);
            }
            _flag = true;
        }

        private void AcceptButtonClick(object sender, EventArgs e)
        {
            if (TestConnection())
            {
                // Setting DialogResult ends ShowDialog, and Hide leaves the form undisposed so the
                // installer can still read its properties.
                DialogResult = DialogResult.OK;
                Hide();
            }
        }
        private bool TestConnection()
        {
            try
            {
                // Connects to master, so the credentials can be checked before the EOSDB database
                // exists.
                using (var conn = new SqlConnection(GetConnectionString(@"master")))
                {
                    conn.Open();
                    conn.Close();
                    return true;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(@"check db : : " + ex); ;
                return false;
            }
        }

        private void CancelButtonClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private string GetConnectionString(string dbName)
        {
            string conString = "";

            string serverName = ServerName;
            string userName = UserName;
            string password = Password;
            // Example: server "(local)", user "u" and dbName "master" give "Data
            // Source=(local);Persist Security Info=True;User ID=u;Password=<typed>;Initial
            // Catalog=master". A null or empty dbName leaves the catalog unset.
            var builder = new SqlConnectionStringBuilder
            {
                DataSource = serverName,
                PersistSecurityInfo = true,
                UserID = userName,
                Password = password
            };
            if (!string.IsNullOrEmpty(dbName))
                builder.InitialCatalog = dbName;
            conString = builder.ConnectionString;

            return conString;
        }

        private void DatabaseSettingFormLoad(object sender, EventArgs e)
        {
            FillServers(ServersComboBox);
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
            MainTableLayoutPanel = new TableLayoutPanel();
            DbPasswordTextBox = new TextBox();
            CancelButton = new Button();
            label1 = new Label();
            label3 = new Label();
            label2 = new Label();
            AcceptButton = new Button();
            DbUsernameTextBox = new TextBox();
            ServersComboBox = new ComboBox();
            MainTableLayoutPanel.SuspendLayout();
            SuspendLayout();
            // 
            // MainTableLayoutPanel
            // 
            MainTableLayoutPanel.ColumnCount = 2;
            MainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            MainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            MainTableLayoutPanel.Controls.Add(DbPasswordTextBox, 1, 3);
            MainTableLayoutPanel.Controls.Add(CancelButton, 1, 4);
            MainTableLayoutPanel.Controls.Add(label1, 0, 1);
            MainTableLayoutPanel.Controls.Add(label3, 0, 3);
            MainTableLayoutPanel.Controls.Add(label2, 0, 2);
            MainTableLayoutPanel.Controls.Add(AcceptButton, 0, 4);
            MainTableLayoutPanel.Controls.Add(DbUsernameTextBox, 1, 2);
            MainTableLayoutPanel.Controls.Add(ServersComboBox, 1, 1);
            MainTableLayoutPanel.Dock = DockStyle.Fill;
            MainTableLayoutPanel.Location = new Point(0, 0);
            MainTableLayoutPanel.Margin = new Padding(10);
            MainTableLayoutPanel.Name = "MainTableLayoutPanel";
            MainTableLayoutPanel.RowCount = 6;
            MainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 5F));
            MainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            MainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            MainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            MainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            MainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 5F));
            MainTableLayoutPanel.Size = new Size(324, 139);
            MainTableLayoutPanel.TabIndex = 0;
            // 
            // DbPasswordTextBox
            // 
            DbPasswordTextBox.Dock = DockStyle.Fill;
            DbPasswordTextBox.Location = new Point(165, 68);
            DbPasswordTextBox.Name = "DbPasswordTextBox";
            DbPasswordTextBox.PasswordChar = '*';
            DbPasswordTextBox.Size = new Size(156, 20);
            DbPasswordTextBox.TabIndex = 9;
            // 
            // CancelButton
            // 
            CancelButton.Anchor = AnchorStyles.Left;
            CancelButton.Location = new Point(165, 103);
            CancelButton.Name = "CancelButton";
            CancelButton.Size = new Size(75, 23);
            CancelButton.TabIndex = 11;
            CancelButton.Text = "Cancel";
            CancelButton.UseVisualStyleBackColor = true;
            CancelButton.Click += new EventHandler(CancelButtonClick);
            // 
            // label1
            // 
            label1.Anchor = AnchorStyles.Right;
            label1.AutoSize = true;
            label1.Location = new Point(84, 13);
            label1.Name = "label1";
            label1.Size = new Size(75, 13);
            label1.TabIndex = 0;
            label1.Text = "Server Name :";
            // 
            // label3
            // 
            label3.Anchor = AnchorStyles.Right;
            label3.AutoSize = true;
            label3.Location = new Point(100, 73);
            label3.Name = "label3";
            label3.Size = new Size(59, 13);
            label3.TabIndex = 2;
            label3.Text = "Password :";
            // 
            // label2
            // 
            label2.Anchor = AnchorStyles.Right;
            label2.AutoSize = true;
            label2.Location = new Point(102, 43);
            label2.Name = "label2";
            label2.Size = new Size(57, 13);
            label2.TabIndex = 1;
            label2.Text = "UserName";
            // 
            // AcceptButton
            // 
            AcceptButton.Anchor = AnchorStyles.Right;
            AcceptButton.Location = new Point(84, 103);
            AcceptButton.Name = "AcceptButton";
            AcceptButton.Size = new Size(75, 23);
            AcceptButton.TabIndex = 10;
            AcceptButton.Text = "Accept";
            AcceptButton.UseVisualStyleBackColor = true;
            AcceptButton.Click += new EventHandler(AcceptButtonClick);
            // 
            // DbUsernameTextBox
            // 
            DbUsernameTextBox.Dock = DockStyle.Fill;
            DbUsernameTextBox.Location = new Point(165, 38);
            DbUsernameTextBox.Name = "DbUsernameTextBox";
            DbUsernameTextBox.Size = new Size(156, 20);
            DbUsernameTextBox.TabIndex = 8;
            // 
            // ServersComboBox
            // 
            ServersComboBox.Dock = DockStyle.Fill;
            ServersComboBox.FormattingEnabled = true;
            ServersComboBox.Location = new Point(165, 8);
            ServersComboBox.Name = "ServersComboBox";
            ServersComboBox.Size = new Size(156, 21);
            ServersComboBox.TabIndex = 7;
            // 
            // DatabaseSettingForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(324, 139);
            Controls.Add(MainTableLayoutPanel);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = "DatabaseSettingForm";
            Text = "Database Setting";
            Load += new EventHandler(DatabaseSettingFormLoad);
            MainTableLayoutPanel.ResumeLayout(false);
            MainTableLayoutPanel.PerformLayout();
            ResumeLayout(false);
        }
    }
}
