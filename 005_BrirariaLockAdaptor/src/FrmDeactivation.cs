using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Briraria.LockAdaptor.BrirariaLicenseService;
using FormResource = Briraria.LockAdaptor.Windows_Form.FormResource;

namespace Briraria.LockAdaptor
{
    /// <summary>
    /// Shown after the lock service has deactivated the licence: registers the deactivation at the licence web service
    /// (Ok), or shows the deactivation code (the licence's file serial) to report by phone. OK only when the web
    /// service confirms; Cancel leaves the deactivation unregistered.
    /// </summary>
    public class FrmDeactivation : Form
    {
        private readonly LockAdaptor _lockAdaptor;
        private readonly string _licenseServiceAddress;
        private readonly MessageBoxOptions _messageBoxOptions;

        public FrmDeactivation(CultureInfo cultureInfo, LockAdaptor lockAdaptor, string licenseServiceAddress)
        {
            _lockAdaptor = lockAdaptor;
            _licenseServiceAddress = licenseServiceAddress;
            _messageBoxOptions = cultureInfo.Name.Equals("fa-IR") ? MessageBoxOptions.RtlReading : MessageBoxOptions.DefaultDesktopOnly;

            var lblNet = new Label { Text = FormResource.txt_DeactiveNetText, Location = new Point(12, 12), Size = new Size(400, 40) };
            var lblPhone = new Label { Text = FormResource.txt_DeactivePhoneText, Location = new Point(12, 60), Size = new Size(400, 40) };
            var txtDeactiveCode = new TextBox { Name = "txtDeactiveCode", Text = lockAdaptor.FileSerial, ReadOnly = true, Location = new Point(12, 104), Size = new Size(400, 20) };
            var btnOk = new Button { Name = "btnOk", Text = FormResource.OKStr, Location = new Point(256, 136), Size = new Size(75, 23) };
            var btnCancel = new Button { Name = "btnCancel", Text = FormResource.CancelStr, DialogResult = DialogResult.Cancel, Location = new Point(337, 136), Size = new Size(75, 23) };
            btnOk.Click += BtnOkClick;

            Controls.AddRange(new Control[] { lblNet, lblPhone, txtDeactiveCode, btnOk, btnCancel });
            ClientSize = new Size(424, 171);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            CancelButton = btnCancel;
            RightToLeft = cultureInfo.Name.Equals("fa-IR") ? RightToLeft.Yes : RightToLeft.No;
        }

        private void BtnOkClick(object sender, EventArgs e)
        {
            try
            {
                var serviceProxy = new ServiceProxy(_licenseServiceAddress);
                var state = serviceProxy.SetDeactiveLicense(new LicenseData
                {
                    ApplicationType = (short)_lockAdaptor.ApplicationType,
                    ComputerId = _lockAdaptor.ComputerId,
                    ProductId = (_lockAdaptor.ProductId ?? string.Empty).ToUpper(),
                    FileSerial = _lockAdaptor.FileSerial
                });
                if (state == OperationState.Successed)
                {
                    DialogResult = DialogResult.OK;
                    return;
                }
                MessageBox.Show(FormResource.Msg_DeactiveNotRegister, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, _messageBoxOptions);
            }
            catch (Exception ex)
            {
                MessageBox.Show(FormResource.Msg_UnableToConnect + " \n " + ex.Message, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, _messageBoxOptions);
            }
        }
    }
}
