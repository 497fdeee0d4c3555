/*
 * Runs a modal activation dialog that shows the computer ID and produces ActivationData for the
 * caller, either from a chosen file or from a web service request. The Ok click validates input
 * and then dispatches on the checked radio button. The file path reads the file synchronously and
 * closes the dialog with OK or Abort. The network path checks the customer fields and packs them
 * into a delimited string. It then runs the service call on a BackgroundWorker while the form is
 * locked, and the worker's result becomes the dialog result. Load must run before the worker or
 * InputBox, because both read the culture captured there.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using Briraria.LockAdaptor.Common;
using Briraria.LockAdaptor.Windows_Form;
using FormResource = Briraria.LockAdaptor.Windows_Form.FormResource;

namespace Briraria.LockAdaptor
{
    public partial class FrmActivation : Form
    {
        /// <summary>
        /// Created on first read by ActivationCustomerItems; GetCustomerItemsString reads this
        /// field directly so that it never creates an empty instance.
        /// </summary>
        private CustomerItems _activationCustomerItems;
        private readonly ApplicationType _applicationType;
        private readonly string _computerId;
        /// <summary>
        /// Set only through the CultureInfo setter, and passed to every MessageBox in the form.
        /// </summary>
        private MessageBoxOptions _messageBoxOptions;
        /// <summary>
        /// Used to build the service proxy, and also sliced into the connection error text in
        /// GetActivationInfoFromNetwork.
        /// </summary>
        private readonly string _licenseServiceAddress;
        /// <summary>
        /// Captured from the UI thread in Load and reapplied on the worker thread, so that resource
        /// text read there follows the dialog's UI culture. It stays null until Load has run.
        /// </summary>
        private CultureInfo _cultureInfo;

        /// <summary>
        /// Changes only the captions and the state label, not the activation paths.
        /// </summary>
        private bool _isInUpdateMode;

        /// <summary>
        /// Owns toolTip1 and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtApplicationName;
        private System.Windows.Forms.TextBox txtId1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtId5;
        private System.Windows.Forms.TextBox txtId4;
        private System.Windows.Forms.TextBox txtId3;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtId2;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rdbSms;
        private System.Windows.Forms.RadioButton rdbNetwork;
        private System.Windows.Forms.RadioButton rdbFile;
        private System.Windows.Forms.RadioButton rdbPhone;
        private System.Windows.Forms.Button btnLater;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.TextBox txtProduct1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Panel panelProductId;
        private System.Windows.Forms.Panel panelSelectFile;
        private System.Windows.Forms.Button btnSelectFile;
        private System.Windows.Forms.Label lblNotify;
        private System.Windows.Forms.TextBox txtInput;
        private System.Windows.Forms.Label lblActiveState;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.ComponentModel.BackgroundWorker backgroundWorker;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button btnSaveIdInFile;
        private System.Windows.Forms.GroupBox grpCustomerItems;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnAddSerial;
        private System.Windows.Forms.ListBox lstDeviceSerials;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label lblSerialList;
        private System.Windows.Forms.Label lblRabet;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.TextBox txtMobile;
        private System.Windows.Forms.TextBox txtConstantPhone;
        private System.Windows.Forms.TextBox txtRelation;
        private System.Windows.Forms.TextBox txtEmail;
        private System.Windows.Forms.TextBox txtAddress;
        private System.Windows.Forms.TextBox txtTitle;
        private System.Windows.Forms.Label lblInternetActivationField;
        private System.Windows.Forms.ComboBox cmbDeviceType;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;

        /// <summary>
        /// The state label follows versionType. Any value outside the four handled cases throws
        /// ArgumentOutOfRangeException before the rest of the setup runs.
        /// </summary>
        public FrmActivation(CultureInfo cultureInfo,ApplicationType applicationType, string computerId, VersionType versionType,string licenseServiceAddress, bool isInUpdateMode = false)
        {
            InitializeComponent();

            _isInUpdateMode = isInUpdateMode;

            CultureInfo = cultureInfo;

            pictureBox1.Image = FormResource.backImg;

            _applicationType = applicationType;
            _computerId = computerId;
            _licenseServiceAddress = licenseServiceAddress;

            switch (versionType)
            {
                case VersionType.ValidTrial:
                    {
                        lblActiveState.Text = FormResource.lblState_Trial;
                    }
                    break;
                case VersionType.Active:
                    {
                        // An active version shows a different label only when the dialog is opened
                        // in update mode.
                        lblActiveState.Text = _isInUpdateMode ? FormResource.lblState_ActiveButNeedUpdate : FormResource.lblState_Active;
                    }
                    break;
                case VersionType.Expirydate:
                case VersionType.Deactive:
                    {
                        lblActiveState.Text = FormResource.lblState_Deactive;
                    }
                    break;
                default:
                    {
                        throw new ArgumentOutOfRangeException("versionType");
                    }
            }

            // A failure while setting the tooltip is swallowed so that construction carries on.
            try
            {
                toolTip1.SetToolTip(btnSaveIdInFile, FormResource.MsgSaveComputerIdInFile);
            }
            catch
            {
            }
            // The file option is then checked by default. If that changes its value,
            // CheckedChanged runs SetActivationTypeState, which sizes and centres the form before
            // it is shown.
            groupBox2.Text = _isInUpdateMode ? FormResource.UpdatingTypeText : FormResource.ActivationTypeText;

            //defualt activation state set 
            rdbFile.Checked = true;

            // For this application type no device serials are collected. The serial controls are
            // hidden, and the customer group is moved 7 px left and 28 px down and made 30 px
            // shorter to close the gap.
            if (_applicationType == ApplicationType.WinPay)
            {
                lstDeviceSerials.Visible = false;
                lblSerialList.Visible = false;
                btnAddSerial.Visible = false;
                btnDelete.Visible = false;
                lblRabet.Text = FormResource.WinPaySellerName;
                grpCustomerItems.Location = new Point(grpCustomerItems.Location.X - 7, grpCustomerItems.Location.Y + 28);
                grpCustomerItems.Size = new Size(grpCustomerItems.Size.Width, grpCustomerItems.Size.Height - 30);
                lblInternetActivationField.Location = new Point(lblInternetActivationField.Location.X, lblInternetActivationField.Location.Y + 7);
            }
         
        }

        /// <summary>
        /// Only picks the message box options. The fa-IR culture gets RtlReading, and any other
        /// culture gets DefaultDesktopOnly.
        /// </summary>
        private CultureInfo CultureInfo
        {
            set
            {
                _messageBoxOptions = value.Name.Equals("fa-IR") ? MessageBoxOptions.RtlReading : MessageBoxOptions.DefaultDesktopOnly;
            }
        }
        /// <summary>
        /// Holds the activation bytes as Base64, from the file's raw bytes or from the service
        /// reply. It is set only on a successful path, so it is valid only when the dialog returns
        /// OK.
        /// </summary>
        public string ActivationData { get; private set; }
        /// <summary>
        /// Set before each attempt starts, so it records the attempted mode even when the attempt
        /// fails.
        /// </summary>
        public ActivationType ActivationType { get; private set; }

        public CustomerItems ActivationCustomerItems
        {
            get { return _activationCustomerItems ?? (_activationCustomerItems = new CustomerItems()); }
            set { _activationCustomerItems = value; }
        }

        /// <summary>
        /// Joins with commas, so a list holding 12 and 34 gives "12,34". An empty list gives an
        /// empty string, and a null list throws.
        /// </summary>
        public string GetSerials(List<string> SerialList)
        {
            if (SerialList.Count > 0)
                return String.Join(",", SerialList.ToArray());
            else return String.Empty;
        }

        /// <summary>
        /// Called on every radio CheckedChanged. Customer fields show only in network mode, and
        /// only the panel for the chosen mode is enabled. File mode uses a 545×388 form and every
        /// other mode uses 545×648.
        /// </summary>
        private void SetActivationTypeState()
        {
            lblInternetActivationField.Visible = rdbNetwork.Checked;
            grpCustomerItems.Visible = rdbNetwork.Checked;

            if (rdbFile.Checked)
            {
                panelSelectFile.Enabled = rdbFile.Checked;
                panelProductId.Enabled = !rdbFile.Checked;
                Size = new Size(545, 388);
            }
            else
            {
                // Saved customer details are reloaded each time network mode is shown.
                // FillCustomerItems skips serials already in the list, so switching back and forth
                // adds no duplicates.
                if (grpCustomerItems.Visible)
                {
                    try
                    {
                        var customerItemValue = ActivationCustomerItems.LoadCustomerItemsString();
                        if (!String.IsNullOrEmpty(customerItemValue))
                        {
                            GetCustomerItemsFromRegistry(customerItemValue);
                            FillCustomerItems();
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
                panelSelectFile.Enabled = rdbFile.Checked;
                panelProductId.Enabled = !rdbFile.Checked;
                Size = new Size(545, 648);
            }
            // Centres the form on the primary screen using integer division. On a 1920×1080 screen
            // a 545×648 form lands at (960−272, 540−324) = (688, 216).
            Location = new Point(Screen.PrimaryScreen.Bounds.Size.Width / 2 - Size.Width / 2,
                                      Screen.PrimaryScreen.Bounds.Size.Height / 2 - Size.Height / 2);
        }
        /// <summary>
        /// Copies ActivationCustomerItems into the text boxes and adds only the serials not yet
        /// listed. Any exception is swallowed, but the delete button state is still refreshed
        /// afterwards.
        /// </summary>
        private void FillCustomerItems()
        {
            try
            {
                txtTitle.Text = ActivationCustomerItems.CustomerTitle;
                txtAddress.Text = ActivationCustomerItems.CustomerAddress;
                txtEmail.Text = ActivationCustomerItems.CustomerEmail;
                txtRelation.Text = ActivationCustomerItems.CustomerRelationName;
                txtMobile.Text = ActivationCustomerItems.CustomerMobile;
                txtConstantPhone.Text = ActivationCustomerItems.CustomerConstantPhone;

                if (ActivationCustomerItems.CustomerDeviceSerial != null)
                {
                    foreach (var serial in ActivationCustomerItems.CustomerDeviceSerial)
                    {
                        if (!lstDeviceSerials.Items.Contains(serial))
                            lstDeviceSerials.Items.Add(serial);
                    }
                }
            }
            catch (Exception)
            {
            }
            btnDelete.Enabled = lstDeviceSerials.Items.Count > 0;
        }
        private void GetCustomerItemsFromRegistry(string value)
        {
            var splitedCustomerItems = value.Split('*');
            // A string with no '*' is ignored entirely.
            if (splitedCustomerItems.Length > 1)
            {
                var customerItems = splitedCustomerItems[0].Split(',');
                // Fewer than six comma-separated fields leaves the customer fields untouched, but
                // the serials are still read.
                if (customerItems.Length > 5)
                {
                    ActivationCustomerItems.CustomerTitle = customerItems[0];
                    ActivationCustomerItems.CustomerAddress = customerItems[1];
                    ActivationCustomerItems.CustomerEmail = customerItems[2];
                    ActivationCustomerItems.CustomerRelationName = customerItems[3];
                    ActivationCustomerItems.CustomerConstantPhone = customerItems[4];
                    ActivationCustomerItems.CustomerMobile = customerItems[5];
                }
                var deviceSerial = splitedCustomerItems[1].Split(',');
                foreach (var seriali in deviceSerial)
                {
                    if (String.IsNullOrEmpty(seriali.Trim()))
                        continue;

                    if (!ActivationCustomerItems.CustomerDeviceSerial.Contains(seriali))
                        ActivationCustomerItems.CustomerDeviceSerial.Add(seriali);
                }
            }
        }
        /// <summary>
        /// Dispatches to the handler for the checked option. If nothing is checked it returns
        /// Cancel, which closes the dialog.
        /// </summary>
        private DialogResult SetActivaton()
        {
            if (rdbFile.Checked)
                return FileActivation();

            if (rdbPhone.Checked)
                return PhoneActivation();

            if (rdbNetwork.Checked)
                return NetworkActivation();

            if (rdbSms.Checked)
                return SmsActivation();
            return DialogResult.Cancel;
        }

        /// <summary>
        /// Activation by phone or SMS goes through the maker's staff: the notice tells the user how, and the
        /// dialog stays open for the file or product ID they send back.
        /// </summary>
        private DialogResult PhoneActivation()
        {
            MessageBox.Show(FormResource.lbl_NotifyPhone, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1,
                _messageBoxOptions);
            return DialogResult.None;
        }

        private DialogResult SmsActivation()
        {
            MessageBox.Show(FormResource.lbl_NotifySms, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1,
                _messageBoxOptions);
            return DialogResult.None;
        }

        /// <summary>
        /// Always returns None so that the dialog stays open. The final result is assigned later by
        /// BackgroundWorkerDoWork.
        /// </summary>
        private DialogResult NetworkActivation()
        {
            if (string.IsNullOrEmpty(txtProduct1.Text.Trim()))
            {
                MessageBox.Show(FormResource.Msg_InputProductId, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1,
                    _messageBoxOptions);
                return DialogResult.None;
            }
            ActivationType = ActivationType.WebActivation;
            SetFormLayout(false);
            // A second Ok click during a running request starts no new request.
            if (!backgroundWorker.IsBusy)
            {
                backgroundWorker.RunWorkerAsync();
            }
            return DialogResult.None;
        }

        /// <summary>
        /// Sets this.DialogResult itself and also returns the same value. OK means the file was
        /// read, and Abort means LoadActivationFile failed and has already shown its message.
        /// </summary>
        private DialogResult FileActivation()
        {
            if (string.IsNullOrEmpty(txtInput.Text.Trim()))
            {
                MessageBox.Show(FormResource.Msg_InputFileName, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1,
                    _messageBoxOptions);
                return DialogResult.None;
            }
            ActivationType = ActivationType.FileActivation;
            var loadStatus = LoadActivationFile(txtInput.Text.Trim());
            var dialogResult = loadStatus ? DialogResult.OK : DialogResult.Abort;
            this.DialogResult = dialogResult;
            return dialogResult;
        }
        /// <summary>
        /// Runs on the worker thread. It sends the upper-cased product ID, the computer ID and the
        /// customer string to the service. customerItems is passed by ref, and on success it holds
        /// the license string that is returned. Every failure or cancel yields None, so the dialog
        /// stays open.
        /// </summary>
        private DialogResult GetActivationInfoFromNetwork()
        {
            // This one-second pause gives the Later button a chance to cancel before any request
            // is sent.
            Thread.Sleep(1000);
            if (backgroundWorker.CancellationPending)
                return DialogResult.None;

            ServiceProxy serviceProxy = null;
            try
            {
                serviceProxy = new ServiceProxy(_licenseServiceAddress);



                var licenseData = new BrirariaLicenseService.LicenseData
                {
                    ApplicationType = (short)_applicationType,
                    ComputerId = _computerId,
                    ProductId = txtProduct1.Text.Trim().ToUpper()
                };
                var customerItems = GetCustomerItemsString();
                var result = serviceProxy.GetLicenseData(licenseData, ref customerItems);


                // Checked again after the call, so a request cancelled while in flight is dropped
                // even if it succeeded.
                if (backgroundWorker.CancellationPending)
                    return DialogResult.None;

                if (result == BrirariaLicenseService.OperationState.Successed)
                {
                  
                    return GetDataFromLicenseString(customerItems);

                }
                else
                {
                    ShowMessage(result);
                    return DialogResult.None;
                }
            }
            catch (Exception ex)
            {
                var mes = ex.Message;
                // The worker thread does not share the UI thread's culture, so it is set before
                // any localized text is read.
                Thread.CurrentThread.CurrentUICulture = _cultureInfo;
                var errMsg = serviceProxy.GetErrorMessage(mes);
                if (string.IsNullOrEmpty(errMsg))
                {
                    errMsg = FormResource.Msg_UnableToConnect + " \n " + mes;
                }
                else if (ex.Message.ToLower().Contains("unable to connect to the remote server") || ex.Message.ToLower().Contains("invalid uri: invalid port specified."))
                {
                    // Takes the text between the last ':' in the service address and the next '/'.
                    // For an address ending in ":8080/svc" this yields "8080".
                    int endlocationDiv = _licenseServiceAddress.LastIndexOf(':');
                    int endLocation = _licenseServiceAddress.IndexOf('/', endlocationDiv);
                    string ip = _licenseServiceAddress.Substring(endlocationDiv + 1, endLocation - endlocationDiv - 1);

                    errMsg = FormResource.UnableConnectToServer + " " + ip;
                }
                MessageBox.Show(errMsg, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1,
                  _messageBoxOptions);
                return DialogResult.None;
            }

        }

        /// <summary>
        /// Stores the bytes from Crypto.DecodeFrom64 as Base64. This is the same form that
        /// LoadActivationFile produces from a file's raw bytes.
        /// </summary>
        private DialogResult GetDataFromLicenseString(string data)
        {
            byte[] licenseByte = Crypto.DecodeFrom64(data);
            ActivationData = Convert.ToBase64String(licenseByte);
            return DialogResult.OK;
        }
        /// <summary>
        /// Reads the whole file. A missing file, a failed read, or a length over Int32.MaxValue all
        /// land in the catch block, which shows a message and returns false, leaving ActivationData
        /// unchanged.
        /// </summary>
        private bool LoadActivationFile(string filepath)
        {
            try
            {
                using (var fileStream = new FileStream(filepath, FileMode.Open))
                {
                    using (var binaryReader = new BinaryReader(fileStream))
                    {
                        var readedFileByteArray = binaryReader.ReadBytes(Convert.ToInt32(fileStream.Length));
                        ActivationData = Convert.ToBase64String(readedFileByteArray);

                        return true;
                    }
                }

            }
            catch
            {
                MessageBox.Show(FormResource.Msg_IncorectFile, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1,
                    _messageBoxOptions);
                return false;
            }
        }

        private void RdbFileCheckedChanged(object sender, EventArgs e)
        {
            SetActivationTypeState();
        }

        private void RdbPhoneCheckedChanged(object sender, EventArgs e)
        {
            SetActivationTypeState();
        }

        private void RdbNetworkCheckedChanged(object sender, EventArgs e)
        {
            SetActivationTypeState();
        }

        private void RdbSmsCheckedChanged(object sender, EventArgs e)
        {
            SetActivationTypeState();
        }

        /// <summary>
        /// Runs once before the form is shown. Setting the combo index to 0 raises
        /// SelectedIndexChanged, which starts with the add and delete buttons disabled.
        /// </summary>
        private void FrmActivationcsLoad(object sender, EventArgs e)
        {
            Text = _isInUpdateMode ? FormResource.FormCaptionUpdating : FormResource.FormCaptionActivation;
            txtApplicationName.Text = ApplicationName.GetApplicationName(_applicationType);
            // Makes the first 20 characters of the link label clickable. LinkLabel1LinkClicked
            // opens the stored target.
            linkLabel1.Links.Add(0, 20, "www.dorvinex.com");

            _cultureInfo = Thread.CurrentThread.CurrentUICulture;

            cmbDeviceType.SelectedIndex = 0;
            btnOk.Focus();
            FillComputerId();
        }
        /// <summary>
        /// Splits the ID into five blocks of 5 characters, so it needs at least 25 characters. For
        /// example, "ABCDE" followed by 20 more characters puts "ABCDE" in txtId1. A null or empty
        /// ID leaves all the boxes blank.
        /// </summary>
        private void FillComputerId()
        {
            if (string.IsNullOrEmpty(_computerId))
                return;
            txtId1.Text = _computerId.Substring(0, 5);
            txtId2.Text = _computerId.Substring(5, 5);
            txtId3.Text = _computerId.Substring(10, 5);
            txtId4.Text = _computerId.Substring(15, 5);
             txtId5.Text = _computerId.Substring(20, 5);
        }
        /// <summary>
        /// If the dialog is cancelled, FileName stays empty and clears any path already typed.
        /// </summary>
        private void BtnSelectFileClick(object sender, EventArgs e)
        {
            var openFileDialog = new OpenFileDialog
            {
                Filter = @"DorviNex Activation files (*.EAF)|*.EAF|All files (*.*)|*.*",
                FilterIndex = 1,
                RestoreDirectory = true,

            };
            openFileDialog.ShowDialog();
            txtInput.Text = openFileDialog.FileName;
        }
        /// <summary>
        /// Network mode validates and collects the customer fields first, and invalid input keeps
        /// the dialog open with no result set. Assigning None keeps this modal form open, while OK
        /// or Abort closes it.
        /// </summary>
        private void BtnOkClick(object sender, EventArgs e)
        {
            if (rdbNetwork.Checked && !GetCustomerItems())
                return;

            DialogResult = SetActivaton();
        }

        /// <summary>
        /// Returns false only when validation fails. Commas and asterisks in the free-text fields
        /// become '-', because those characters separate fields in GetCustomerItemsString. The
        /// phone fields are stored as typed, since their key filter allows digits only.
        /// </summary>
        private bool GetCustomerItems()
        {
            if (!CheckForCustomerItems())
                return false;
            try
            {
                ActivationCustomerItems.CustomerTitle = txtTitle.Text.Trim().Replace(",", "-").Replace("*", "-");
                ActivationCustomerItems.CustomerAddress = txtAddress.Text.Trim().Replace(",", "-").Replace("*", "-");
                ActivationCustomerItems.CustomerEmail = txtEmail.Text.Trim().Replace(",", "-").Replace("*", "-");
                ActivationCustomerItems.CustomerRelationName = txtRelation.Text.Trim().Replace(",", "-").Replace("*", "-");
                ActivationCustomerItems.CustomerMobile = txtMobile.Text.Trim();
                ActivationCustomerItems.CustomerConstantPhone = txtConstantPhone.Text.Trim();

                ActivationCustomerItems.CustomerDeviceSerial?.Clear();
                // Serials are sent only for application types that show the serial list.
                if (_applicationType != ApplicationType.WinPay)
                {
                    if (lstDeviceSerials.Items.Count > 0)
                    {
                        foreach (var item in lstDeviceSerials.Items)
                        {
                            if (!ActivationCustomerItems.CustomerDeviceSerial.Contains(item.ToString().Replace("\r\n", "")))
                                ActivationCustomerItems.CustomerDeviceSerial.Add(item.ToString().Replace(",", "-").Replace("*", "-").Replace("\r\n", ""));
                        }
                    }
                }
            }
            catch (Exception)
            {
                //Invalid values
            }
            return true;
        }
        private string GetCustomerItemsString()
        {
            if (_activationCustomerItems == null)
                return String.Empty;
            try
            {
                return ActivationCustomerItems.CustomerTitle + "," +
                                   ActivationCustomerItems.CustomerAddress + "," +
                                   ActivationCustomerItems.CustomerEmail + "," +
                                   ActivationCustomerItems.CustomerRelationName + "," +
                                   ActivationCustomerItems.CustomerMobile + "," +
                                   ActivationCustomerItems.CustomerConstantPhone + "*" +
                                   String.Join(",", ActivationCustomerItems.CustomerDeviceSerial) + "*" +
                                   String.Format("{0}", 2);

            }
            catch (Exception)
            {
                //Invalid values
            }
            return String.Empty;
        }
        /// <summary>
        /// Reports only the first failing field, in the order title, address, email, relation,
        /// mobile, constant phone, serials. It returns true only when no message was set.
        /// </summary>
        private bool CheckForCustomerItems()
        {
            var errorMsg = string.Empty;

            if (string.IsNullOrEmpty(txtTitle.Text.Trim().Replace(",", "-").Replace("*", "-")))
                errorMsg = FormResource.TitleErrorStr;
            else if (string.IsNullOrEmpty(txtAddress.Text.Trim().Replace(",", "-").Replace("*", "-")))
                errorMsg = FormResource.AddressErrorStr;
            else if (string.IsNullOrEmpty(txtEmail.Text.Trim().Replace(",", "-").Replace("*", "-")) || !IsValidEmail())
                errorMsg = FormResource.EmailErrorStr;
            else if (string.IsNullOrEmpty(txtRelation.Text.Trim().Replace(",", "-").Replace("*", "-")))
                errorMsg = FormResource.RelationErrorStr;

            else if (string.IsNullOrEmpty(txtMobile.Text.Trim().Replace(",", "-").Replace("*", "-")) || !IsValidMobile())
                errorMsg = FormResource.MobileErrorStr;

            else if (string.IsNullOrEmpty(txtConstantPhone.Text.Trim().Replace(",", "-").Replace("*", "-")) || !IsValidConstantPhone())
                errorMsg = FormResource.ConstantPhoneErrorStr;

            else if (_applicationType != ApplicationType.WinPay)
                if (lstDeviceSerials.Items.Count == 0 && cmbDeviceType.SelectedIndex >= 0 && cmbDeviceType.SelectedIndex < 5)
                    errorMsg = FormResource.DeviceSerialErrorStr;

            if (!String.IsNullOrEmpty(errorMsg))
            {
                MessageBox.Show(errorMsg, FormResource.SystemMessageStr, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1,
                    _messageBoxOptions);
            }
            return String.IsNullOrEmpty(errorMsg);
        }

        /// <summary>
        /// The field must start with "0". The empty case is ruled out before this runs, because
        /// CheckForCustomerItems tests IsNullOrEmpty first with short-circuit ||.
        /// </summary>
        private bool IsValidConstantPhone()
        {
            return txtConstantPhone.Text.Substring(0, 1).Equals("0");

        }
        private bool IsValidMobile()
        {
            return txtMobile.Text.StartsWith("09", StringComparison.Ordinal);

        }

        /// <summary>
        /// Matches the whole string because of the \A and \Z anchors, ignoring case. It runs on the
        /// same ',' and '*' replaced text that is later stored.
        /// </summary>
        private bool IsValidEmail()
        {
            return Regex.IsMatch(txtEmail.Text.Trim().Replace(",", "-").Replace("*", "-"),
                @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z",
                RegexOptions.IgnoreCase);
        }
        /// <summary>
        /// Blocks every typed character that is not a hex digit or a control character, so the
        /// product ID can only hold 0-9 and a-f in either case.
        /// </summary>
        private void TxtProduct1KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = !IsvalidHexChar(e);
        }
        private static bool IsvalidHexChar(KeyPressEventArgs e)
        {
            return char.IsControl(e.KeyChar)
                || Regex.IsMatch(e.KeyChar.ToString(CultureInfo.InvariantCulture), @"^[0-9a-fA-F]+$");
        }

        private void LinkLabel1LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start((string)e.Link.LinkData);
        }

        /// <summary>
        /// Runs on the worker thread. Its result becomes the form's DialogResult, so OK closes the
        /// dialog and None keeps it open.
        /// </summary>
        private void BackgroundWorkerDoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            DialogResult = GetActivationInfoFromNetwork();
        }

        /// <summary>
        /// False locks the input groups and Ok and shows the progress panel. True restores them.
        /// DoEvents repaints the change before the request starts.
        /// </summary>
        private void SetFormLayout(bool state)
        {
            SuspendLayout();
            groupBox1.Enabled = groupBox2.Enabled = state;
            btnOk.Enabled = state;
            panel2.Visible = !state;
            Application.DoEvents();
            ResumeLayout();
        }
        private void BackgroundWorkerRunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            SetFormLayout(true);
        }

        /// <summary>
        /// btnLater carries DialogResult Cancel, so a click normally closes the form. While a
        /// network request runs, it cancels the worker, pumps messages until the worker ends,
        /// unlocks the form and sets None, so the dialog stays open.
        /// </summary>
        private void BtnLaterClick(object sender, EventArgs e)
        {
            if (rdbNetwork.Checked && backgroundWorker.WorkerSupportsCancellation && backgroundWorker.IsBusy)
            {
                if (backgroundWorker.IsBusy)
                {
                    backgroundWorker.CancelAsync();
                }
                while (backgroundWorker.IsBusy)
                {
                    Application.DoEvents();
                }
                SetFormLayout(true);
                DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// Shared by several text boxes. The tooltip shows the box's full text so that long entries
        /// can be read.
        /// </summary>
        private void txtInput_MouseHover(object sender, EventArgs e)
        {
            toolTip1.SetToolTip((TextBox)sender, ((TextBox)sender).Text);
        }

        /// <summary>
        /// Writes the five ID blocks joined with no separators, which gives back the original 25
        /// characters. It then opens Explorer with the saved file.
        /// </summary>
        private void btnSaveIdInFile_Click(object sender, EventArgs e)
        {
            using (var saveFileDialog1 = new SaveFileDialog())
            {
                saveFileDialog1.Filter = @"*.txt|*.txt";
                saveFileDialog1.InitialDirectory = Application.StartupPath;
                saveFileDialog1.FileName = @"ComputerId.txt";
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    using (var sw = new StreamWriter(saveFileDialog1.FileName, false))
                    {
                        sw.Write(txtId1.Text + txtId2.Text + txtId3.Text + txtId4.Text + txtId5.Text);
                    }

                    Process.Start(@"explorer.exe", saveFileDialog1.FileName);
                }
            }
        }
        /// <summary>
        /// Accepts anything double.TryParse reads with NumberStyles.Any in the invariant culture.
        /// That includes signs, decimals, exponents and thousands separators, so "-5" and "1,000"
        /// both pass.
        /// </summary>
        public bool IsNumeric(object Expression)
        {
            // برگرداندن مقدار بولی
            // Variable numeric storage.

            double retNum;
            return double.TryParse(Convert.ToString(Expression), NumberStyles.Any,
               NumberFormatInfo.InvariantInfo, out retNum);
        }
        /// <summary>
        /// A serial is stored as "typeIndex-serial", so serial 12345 under type 3 becomes
        /// "3-12345". Duplicates are checked on that prefixed form, which means the same number
        /// under two device types is accepted.
        /// </summary>
        private void btnAddSerial_Click(object sender, EventArgs e)
        {
            string serial = string.Empty;
            InputBox(FormResource.EnterSerialStr, string.Empty, ref serial);
            serial = serial.Trim();

            if (string.IsNullOrEmpty(serial) || !IsNumeric(serial))
                return;

            // Only device type index 2 gets a remote check, and only a reply equal to "ok" in any
            // case is accepted.
            if (cmbDeviceType.SelectedIndex == 2 && !BrirariaWebserviceHelper.BrirariaWebserviceHelper.CheckStFaceZSerial(serial,"").ToLower().Equals("ok"))
            {
                MessageBox.Show(FormResource.SerialNotExistsinBrirariaClock, FormResource.SystemMessageStr, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1,
                                             _messageBoxOptions);
                return;
            }
            if (!string.IsNullOrEmpty(serial))
            {
                serial = string.Format("{0}-{1}", cmbDeviceType.SelectedIndex, serial);
                if (!lstDeviceSerials.Items.Contains(serial))
                    lstDeviceSerials.Items.Add(serial);
                else
                    MessageBox.Show(FormResource.SerialIsRepetitious, FormResource.SystemMessageStr, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1,
                                             _messageBoxOptions);
            }

            btnDelete.Enabled = lstDeviceSerials.Items.Count > 0;
        }
        /// <summary>
        /// Builds a small right-to-left modal form with a text box and OK and Cancel buttons. Their
        /// positions swap for fa-IR, which needs _cultureInfo to be set by Load. The form is at
        /// least 300 px wide and is widened to fit the label. The text box content is returned
        /// trimmed through value.
        /// </summary>
        private DialogResult InputBox(string title, string promptText, ref string value)
        {
            var form = new Form();
            var label = new Label();
            var textBox = new TextBox();
            var buttonOk = new Button();
            var buttonCancel = new Button();

            form.RightToLeft = RightToLeft.Yes;
            form.Text = title;
            label.Text = promptText;
            textBox.Text = value;

            buttonOk.Text = FormResource.OKStr;
            buttonCancel.Text = FormResource.CancelStr;
            buttonOk.DialogResult = DialogResult.OK;
            buttonCancel.DialogResult = DialogResult.Cancel;

            label.SetBounds(textBox.Text.Length, 20, 372, 13);
            textBox.SetBounds(12, 18, 372, 20);
            buttonOk.SetBounds(_cultureInfo.Name == "fa-IR" ? 309 : 228, 50, 75, 23);
            buttonCancel.SetBounds(_cultureInfo.Name == "fa-IR" ? 228 : 309, 50, 75, 23);


            label.AutoSize = true;
            textBox.Anchor |= AnchorStyles.Right;
            buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            form.ClientSize = new Size(396, 80);
            form.Controls.AddRange(new Control[] { label, textBox, buttonOk, buttonCancel });
            form.ClientSize = new Size(Math.Max(300, label.Right + 10), form.ClientSize.Height);
            form.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            form.StartPosition = FormStartPosition.CenterScreen;
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            form.AcceptButton = buttonOk;
            form.CancelButton = buttonCancel;

            DialogResult dialogResult = form.ShowDialog();
            value = textBox.Text.Trim();
            return dialogResult;
        }
        /// <summary>
        /// Used by both phone boxes. It lets through only backspace (code 8) and characters
        /// Char.IsNumber accepts.
        /// </summary>
        private void txtConstantPhone_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!(e.KeyChar == 8 || Char.IsNumber(e.KeyChar)))
                e.Handled = true;
        }

        /// <summary>
        /// Needs a selected item. The delete button is disabled once the list is empty.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (lstDeviceSerials.Items.Count <= 0 || lstDeviceSerials.SelectedIndex < 0) return;

            lstDeviceSerials.Items.RemoveAt(lstDeviceSerials.SelectedIndex);
            lstDeviceSerials.Refresh();
            btnDelete.Enabled = lstDeviceSerials.Items.Count > 0;
        }
        /// <summary>
        /// Cancels and disposes the worker when the form closes and sets the field to null, so
        /// later handlers will not find it.
        /// </summary>
        private void FrmActivation_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (backgroundWorker != null)
            {
                backgroundWorker.CancelAsync();
                backgroundWorker.Dispose();
                backgroundWorker = null;
            }
        }
        /// <summary>
        /// Adding serials is allowed only for device type indices 1 to 4. The delete button follows
        /// the same rule when the type changes.
        /// </summary>
        private void cmbDeviceType_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnAddSerial.Enabled = cmbDeviceType.SelectedIndex > 0 &&
                                   cmbDeviceType.SelectedIndex < 5;
            btnDelete.Enabled = btnAddSerial.Enabled;
        }

        /// <summary>
        /// Maps each service state to its localized text after applying the saved UI culture.
        /// Unknown states show an empty message box.
        /// </summary>
        private void ShowMessage(BrirariaLicenseService.OperationState oprationSate)
        {
            Thread.CurrentThread.CurrentUICulture = _cultureInfo;
            string msg;
            switch (oprationSate)
            {
                case BrirariaLicenseService.OperationState.Successed:
                    msg = FormResource.OperationState_Successed;
                    break;
                case BrirariaLicenseService.OperationState.InavlidAuthenticationInfo:
                    msg = FormResource.OperationState_InavlidAuthenticationInfo;
                    break;
                case BrirariaLicenseService.OperationState.RequestFailed:
                    msg = FormResource.OperationState_RequestFailed;
                    break;
                case BrirariaLicenseService.OperationState.LicenseNotRegister:
                    msg = FormResource.OperationState_LicenseNotRegister;
                    break;
                case BrirariaLicenseService.OperationState.LicenseNotRegisterOrLicenseWasActived:
                    msg = FormResource.OperationState_LicenseNotRegisterOrLicenseWasActived;
                    break;
                case BrirariaLicenseService.OperationState.ActivationOperationFeild:
                    msg = FormResource.OperationState_ActivationOperationFeild;
                    break;
                case BrirariaLicenseService.OperationState.AmaniIsActiveableOnceOnly:
                    msg = FormResource.OperationState_AmaniIsActiveableOnceOnly;
                    break;
                default:
                    msg = string.Empty;
                    break;
            }
            MessageBox.Show(msg, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, _messageBoxOptions);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates all the controls and applies their localized text, positions and sizes from the
        /// form's resources. It also wires the handlers. Both phone boxes share one key filter,
        /// several boxes share one hover handler, btnLater gets DialogResult Cancel, and the worker
        /// is made cancellable.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmActivation));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnSaveIdInFile = new System.Windows.Forms.Button();
            this.txtId5 = new System.Windows.Forms.TextBox();
            this.txtId4 = new System.Windows.Forms.TextBox();
            this.txtId3 = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtId2 = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtId1 = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtApplicationName = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.panelSelectFile = new System.Windows.Forms.Panel();
            this.btnSelectFile = new System.Windows.Forms.Button();
            this.lblNotify = new System.Windows.Forms.Label();
            this.txtInput = new System.Windows.Forms.TextBox();
            this.panelProductId = new System.Windows.Forms.Panel();
            this.label7 = new System.Windows.Forms.Label();
            this.txtProduct1 = new System.Windows.Forms.TextBox();
            this.rdbSms = new System.Windows.Forms.RadioButton();
            this.rdbNetwork = new System.Windows.Forms.RadioButton();
            this.rdbFile = new System.Windows.Forms.RadioButton();
            this.rdbPhone = new System.Windows.Forms.RadioButton();
            this.btnLater = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblActiveState = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.label8 = new System.Windows.Forms.Label();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.backgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.grpCustomerItems = new System.Windows.Forms.GroupBox();
            this.txtRelation = new System.Windows.Forms.TextBox();
            this.cmbDeviceType = new System.Windows.Forms.ComboBox();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnAddSerial = new System.Windows.Forms.Button();
            this.lstDeviceSerials = new System.Windows.Forms.ListBox();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.lblSerialList = new System.Windows.Forms.Label();
            this.lblRabet = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.txtMobile = new System.Windows.Forms.TextBox();
            this.txtConstantPhone = new System.Windows.Forms.TextBox();
            this.txtEmail = new System.Windows.Forms.TextBox();
            this.txtAddress = new System.Windows.Forms.TextBox();
            this.txtTitle = new System.Windows.Forms.TextBox();
            this.lblInternetActivationField = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.panelSelectFile.SuspendLayout();
            this.panelProductId.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.grpCustomerItems.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.groupBox1.Controls.Add(this.btnSaveIdInFile);
            this.groupBox1.Controls.Add(this.txtId5);
            this.groupBox1.Controls.Add(this.txtId4);
            this.groupBox1.Controls.Add(this.txtId3);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.txtId2);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.txtId1);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.txtApplicationName);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.ForeColor = System.Drawing.Color.MediumBlue;
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // btnSaveIdInFile
            // 
            resources.ApplyResources(this.btnSaveIdInFile, "btnSaveIdInFile");
            this.btnSaveIdInFile.Name = "btnSaveIdInFile";
            this.btnSaveIdInFile.UseVisualStyleBackColor = true;
            this.btnSaveIdInFile.Click += new System.EventHandler(this.btnSaveIdInFile_Click);
            // 
            // txtId5
            // 
            resources.ApplyResources(this.txtId5, "txtId5");
            this.txtId5.BackColor = System.Drawing.SystemColors.Control;
            this.txtId5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtId5.ForeColor = System.Drawing.Color.Black;
            this.txtId5.Name = "txtId5";
            this.txtId5.ReadOnly = true;
            // 
            // txtId4
            // 
            resources.ApplyResources(this.txtId4, "txtId4");
            this.txtId4.BackColor = System.Drawing.SystemColors.Control;
            this.txtId4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtId4.ForeColor = System.Drawing.Color.Black;
            this.txtId4.Name = "txtId4";
            this.txtId4.ReadOnly = true;
            // 
            // txtId3
            // 
            resources.ApplyResources(this.txtId3, "txtId3");
            this.txtId3.BackColor = System.Drawing.SystemColors.Control;
            this.txtId3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtId3.ForeColor = System.Drawing.Color.Black;
            this.txtId3.Name = "txtId3";
            this.txtId3.ReadOnly = true;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // txtId2
            // 
            resources.ApplyResources(this.txtId2, "txtId2");
            this.txtId2.BackColor = System.Drawing.SystemColors.Control;
            this.txtId2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtId2.ForeColor = System.Drawing.Color.Black;
            this.txtId2.Name = "txtId2";
            this.txtId2.ReadOnly = true;
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // txtId1
            // 
            resources.ApplyResources(this.txtId1, "txtId1");
            this.txtId1.BackColor = System.Drawing.SystemColors.Control;
            this.txtId1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtId1.ForeColor = System.Drawing.Color.Black;
            this.txtId1.Name = "txtId1";
            this.txtId1.ReadOnly = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // txtApplicationName
            // 
            resources.ApplyResources(this.txtApplicationName, "txtApplicationName");
            this.txtApplicationName.BackColor = System.Drawing.SystemColors.Control;
            this.txtApplicationName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtApplicationName.ForeColor = System.Drawing.Color.Black;
            this.txtApplicationName.Name = "txtApplicationName";
            this.txtApplicationName.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Name = "label1";
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.SystemColors.Control;
            this.groupBox2.Controls.Add(this.panelSelectFile);
            this.groupBox2.Controls.Add(this.panelProductId);
            this.groupBox2.Controls.Add(this.rdbSms);
            this.groupBox2.Controls.Add(this.rdbNetwork);
            this.groupBox2.Controls.Add(this.rdbFile);
            this.groupBox2.Controls.Add(this.rdbPhone);
            this.groupBox2.ForeColor = System.Drawing.Color.MediumBlue;
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // panelSelectFile
            // 
            this.panelSelectFile.Controls.Add(this.btnSelectFile);
            this.panelSelectFile.Controls.Add(this.lblNotify);
            this.panelSelectFile.Controls.Add(this.txtInput);
            resources.ApplyResources(this.panelSelectFile, "panelSelectFile");
            this.panelSelectFile.Name = "panelSelectFile";
            // 
            // btnSelectFile
            // 
            resources.ApplyResources(this.btnSelectFile, "btnSelectFile");
            this.btnSelectFile.Name = "btnSelectFile";
            this.btnSelectFile.UseVisualStyleBackColor = true;
            this.btnSelectFile.Click += new System.EventHandler(this.BtnSelectFileClick);
            // 
            // lblNotify
            // 
            resources.ApplyResources(this.lblNotify, "lblNotify");
            this.lblNotify.ForeColor = System.Drawing.Color.Black;
            this.lblNotify.Name = "lblNotify";
            // 
            // txtInput
            // 
            resources.ApplyResources(this.txtInput, "txtInput");
            this.txtInput.Name = "txtInput";
            this.txtInput.MouseHover += new System.EventHandler(this.txtInput_MouseHover);
            // 
            // panelProductId
            // 
            this.panelProductId.Controls.Add(this.label7);
            this.panelProductId.Controls.Add(this.txtProduct1);
            resources.ApplyResources(this.panelProductId, "panelProductId");
            this.panelProductId.Name = "panelProductId";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.ForeColor = System.Drawing.Color.Black;
            this.label7.Name = "label7";
            // 
            // txtProduct1
            // 
            resources.ApplyResources(this.txtProduct1, "txtProduct1");
            this.txtProduct1.Name = "txtProduct1";
            this.txtProduct1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtProduct1KeyPress);
            // 
            // rdbSms
            // 
            resources.ApplyResources(this.rdbSms, "rdbSms");
            this.rdbSms.ForeColor = System.Drawing.Color.Black;
            this.rdbSms.Name = "rdbSms";
            this.rdbSms.UseVisualStyleBackColor = true;
            this.rdbSms.CheckedChanged += new System.EventHandler(this.RdbSmsCheckedChanged);
            // 
            // rdbNetwork
            // 
            resources.ApplyResources(this.rdbNetwork, "rdbNetwork");
            this.rdbNetwork.ForeColor = System.Drawing.Color.Black;
            this.rdbNetwork.Name = "rdbNetwork";
            this.rdbNetwork.UseVisualStyleBackColor = true;
            this.rdbNetwork.CheckedChanged += new System.EventHandler(this.RdbNetworkCheckedChanged);
            // 
            // rdbFile
            // 
            resources.ApplyResources(this.rdbFile, "rdbFile");
            this.rdbFile.ForeColor = System.Drawing.Color.Black;
            this.rdbFile.Name = "rdbFile";
            this.rdbFile.UseVisualStyleBackColor = true;
            this.rdbFile.CheckedChanged += new System.EventHandler(this.RdbFileCheckedChanged);
            // 
            // rdbPhone
            // 
            resources.ApplyResources(this.rdbPhone, "rdbPhone");
            this.rdbPhone.ForeColor = System.Drawing.Color.Black;
            this.rdbPhone.Name = "rdbPhone";
            this.rdbPhone.UseVisualStyleBackColor = true;
            this.rdbPhone.CheckedChanged += new System.EventHandler(this.RdbPhoneCheckedChanged);
            // 
            // btnLater
            // 
            resources.ApplyResources(this.btnLater, "btnLater");
            this.btnLater.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnLater.Name = "btnLater";
            this.btnLater.UseVisualStyleBackColor = true;
            this.btnLater.Click += new System.EventHandler(this.BtnLaterClick);
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.BtnOkClick);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.panel1.Controls.Add(this.pictureBox1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // lblActiveState
            // 
            resources.ApplyResources(this.lblActiveState, "lblActiveState");
            this.lblActiveState.ForeColor = System.Drawing.Color.Maroon;
            this.lblActiveState.Name = "lblActiveState";
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.progressBar1);
            this.panel2.Controls.Add(this.label8);
            this.panel2.Controls.Add(this.linkLabel1);
            this.panel2.Controls.Add(this.pictureBox2);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // progressBar1
            // 
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.MarqueeAnimationSpeed = 20;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.ForeColor = System.Drawing.Color.Blue;
            this.label8.Name = "label8";
            // 
            // linkLabel1
            // 
            resources.ApplyResources(this.linkLabel1, "linkLabel1");
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.TabStop = true;
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabel1LinkClicked);
            // 
            // pictureBox2
            // 
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // backgroundWorker
            // 
            this.backgroundWorker.WorkerSupportsCancellation = true;
            this.backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorkerDoWork);
            this.backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BackgroundWorkerRunWorkerCompleted);
            // 
            // grpCustomerItems
            // 
            this.grpCustomerItems.BackColor = System.Drawing.SystemColors.Control;
            this.grpCustomerItems.Controls.Add(this.txtRelation);
            this.grpCustomerItems.Controls.Add(this.cmbDeviceType);
            this.grpCustomerItems.Controls.Add(this.btnDelete);
            this.grpCustomerItems.Controls.Add(this.btnAddSerial);
            this.grpCustomerItems.Controls.Add(this.lstDeviceSerials);
            this.grpCustomerItems.Controls.Add(this.label16);
            this.grpCustomerItems.Controls.Add(this.label17);
            this.grpCustomerItems.Controls.Add(this.label9);
            this.grpCustomerItems.Controls.Add(this.label10);
            this.grpCustomerItems.Controls.Add(this.lblSerialList);
            this.grpCustomerItems.Controls.Add(this.lblRabet);
            this.grpCustomerItems.Controls.Add(this.label20);
            this.grpCustomerItems.Controls.Add(this.label21);
            this.grpCustomerItems.Controls.Add(this.label22);
            this.grpCustomerItems.Controls.Add(this.txtMobile);
            this.grpCustomerItems.Controls.Add(this.txtConstantPhone);
            this.grpCustomerItems.Controls.Add(this.txtEmail);
            this.grpCustomerItems.Controls.Add(this.txtAddress);
            this.grpCustomerItems.Controls.Add(this.txtTitle);
            this.grpCustomerItems.ForeColor = System.Drawing.Color.MediumBlue;
            resources.ApplyResources(this.grpCustomerItems, "grpCustomerItems");
            this.grpCustomerItems.Name = "grpCustomerItems";
            this.grpCustomerItems.TabStop = false;
            // 
            // txtRelation
            // 
            resources.ApplyResources(this.txtRelation, "txtRelation");
            this.txtRelation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtRelation.Name = "txtRelation";
            this.txtRelation.MouseHover += new System.EventHandler(this.txtInput_MouseHover);
            // 
            // cmbDeviceType
            // 
            this.cmbDeviceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDeviceType.FormattingEnabled = true;
            this.cmbDeviceType.Items.AddRange(new object[] {
            resources.GetString("cmbDeviceType.Items"),
            resources.GetString("cmbDeviceType.Items1"),
            resources.GetString("cmbDeviceType.Items2"),
            resources.GetString("cmbDeviceType.Items3"),
            resources.GetString("cmbDeviceType.Items4"),
            resources.GetString("cmbDeviceType.Items5")});
            resources.ApplyResources(this.cmbDeviceType, "cmbDeviceType");
            this.cmbDeviceType.Name = "cmbDeviceType";
            this.cmbDeviceType.SelectedIndexChanged += new System.EventHandler(this.cmbDeviceType_SelectedIndexChanged);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnAddSerial
            // 
            resources.ApplyResources(this.btnAddSerial, "btnAddSerial");
            this.btnAddSerial.Name = "btnAddSerial";
            this.btnAddSerial.UseVisualStyleBackColor = true;
            this.btnAddSerial.Click += new System.EventHandler(this.btnAddSerial_Click);
            // 
            // lstDeviceSerials
            // 
            this.lstDeviceSerials.FormattingEnabled = true;
            resources.ApplyResources(this.lstDeviceSerials, "lstDeviceSerials");
            this.lstDeviceSerials.Name = "lstDeviceSerials";
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.ForeColor = System.Drawing.Color.Black;
            this.label16.Name = "label16";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.ForeColor = System.Drawing.Color.Black;
            this.label17.Name = "label17";
            // 
            // label9
            // 
            this.label9.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.ForeColor = System.Drawing.Color.Black;
            this.label10.Name = "label10";
            // 
            // lblSerialList
            // 
            resources.ApplyResources(this.lblSerialList, "lblSerialList");
            this.lblSerialList.ForeColor = System.Drawing.Color.Black;
            this.lblSerialList.Name = "lblSerialList";
            // 
            // lblRabet
            // 
            resources.ApplyResources(this.lblRabet, "lblRabet");
            this.lblRabet.ForeColor = System.Drawing.Color.Black;
            this.lblRabet.Name = "lblRabet";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.ForeColor = System.Drawing.Color.Black;
            this.label20.Name = "label20";
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.ForeColor = System.Drawing.Color.Black;
            this.label21.Name = "label21";
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.ForeColor = System.Drawing.Color.Black;
            this.label22.Name = "label22";
            // 
            // txtMobile
            // 
            resources.ApplyResources(this.txtMobile, "txtMobile");
            this.txtMobile.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtMobile.Name = "txtMobile";
            this.txtMobile.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtConstantPhone_KeyPress);
            this.txtMobile.MouseHover += new System.EventHandler(this.txtInput_MouseHover);
            // 
            // txtConstantPhone
            // 
            resources.ApplyResources(this.txtConstantPhone, "txtConstantPhone");
            this.txtConstantPhone.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtConstantPhone.Name = "txtConstantPhone";
            this.txtConstantPhone.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtConstantPhone_KeyPress);
            this.txtConstantPhone.MouseHover += new System.EventHandler(this.txtInput_MouseHover);
            // 
            // txtEmail
            // 
            resources.ApplyResources(this.txtEmail, "txtEmail");
            this.txtEmail.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.MouseHover += new System.EventHandler(this.txtInput_MouseHover);
            // 
            // txtAddress
            // 
            resources.ApplyResources(this.txtAddress, "txtAddress");
            this.txtAddress.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.MouseHover += new System.EventHandler(this.txtInput_MouseHover);
            // 
            // txtTitle
            // 
            resources.ApplyResources(this.txtTitle, "txtTitle");
            this.txtTitle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtTitle.Name = "txtTitle";
            this.txtTitle.MouseHover += new System.EventHandler(this.txtInput_MouseHover);
            // 
            // lblInternetActivationField
            // 
            resources.ApplyResources(this.lblInternetActivationField, "lblInternetActivationField");
            this.lblInternetActivationField.ForeColor = System.Drawing.Color.Maroon;
            this.lblInternetActivationField.Name = "lblInternetActivationField";
            // 
            // FrmActivation
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.lblInternetActivationField);
            this.Controls.Add(this.grpCustomerItems);
            this.Controls.Add(this.lblActiveState);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnLater);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "FrmActivation";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmActivation_FormClosing);
            this.Load += new System.EventHandler(this.FrmActivationcsLoad);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.panelSelectFile.ResumeLayout(false);
            this.panelSelectFile.PerformLayout();
            this.panelProductId.ResumeLayout(false);
            this.panelProductId.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.grpCustomerItems.ResumeLayout(false);
            this.grpCustomerItems.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
