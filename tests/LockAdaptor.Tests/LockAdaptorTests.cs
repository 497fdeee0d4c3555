using System;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Briraria.LockAdaptor;
using Xunit;
using Adaptor = Briraria.LockAdaptor.LockAdaptor;

namespace LockAdaptor.Tests
{
    public class LockAdaptorTests
    {
        // Read before any SOAP call (Dongle's too): in the runner's test AppDomain under Mono, appSettings read after
        // the first SOAP call come back empty.
        private static readonly string LicenceServiceAddress = ReadLicenceServiceAddress();

        private static string ReadLicenceServiceAddress()
        {
            RuntimeHelpers.RunClassConstructor(typeof(Dongle).TypeHandle);
            return ConfigurationManager.AppSettings["ActivationWebService"];
        }

        [Fact]
        public void VerifyAndGetLockData_WithNoLockServiceListening_ReturnsConnectionErrorAndNoAdaptor()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            var dongle = new Dongle(ApplicationType.WinService, "127.0.0.1", port, 1000, new DateTime(2022, 2, 26));
            Adaptor lockAdaptor;
            var result = dongle.VerifyAndGetLockData(out lockAdaptor);

            Assert.Equal(DongleErrorType.ServerConnectionError, result);
            Assert.Null(lockAdaptor);
        }

        [Fact]
        public void SetActiveByNet_AsksTheLicenceServiceOfTheSetting_AndIsRefused()
        {
            // Takes the request at the setting's address and closes without an answer.
            var listener = new TcpListener(IPAddress.Loopback, new Uri(LicenceServiceAddress).Port);
            listener.Start();
            string request = null;
            var server = Task.Run(() =>
            {
                using (var client = listener.AcceptTcpClient())
                {
                    var buffer = new byte[8192];
                    request = Encoding.ASCII.GetString(buffer, 0, client.GetStream().Read(buffer, 0, buffer.Length));
                }
            });
            DongleErrorType result;
            try
            {
                var dongle = new Dongle(ApplicationType.WebKart, "127.0.0.1", 1, 1000, null);
                Adaptor lockAdaptor = new WebKartLockAdaptor("LOCKTYPE=4<>COMPUTERID=ABCDEFGHIJKLMNOPQRSTUVWXY<>APPLICATIONTYPE=4");
                result = dongle.SetActiveByNet(ref lockAdaptor, "0a1b");
                server.Wait(5000);
            }
            finally
            {
                listener.Stop();
            }

            Assert.Equal(DongleErrorType.ActivationFailed, result);
            Assert.StartsWith("POST /LicenceService/LicenseService.asmx", request);
            Assert.Contains("http://tempuri.org/GetLicenseData", request);
        }

        [Fact]
        public void WinServiceAdaptor_ParsesLockDataAndClockSerialList()
        {
            var adaptor = new WinServiceLockAdaptor("LOCKTYPE=0<>CUSTOMERNAME=C<>NUMBEROFCLOCK=5<>HARDWARETYPE=3<>HASMONITORING=True" +
                "<>HASDBOUTPUT=False<>HASWINKARTOUTPUT=True<>HASTHIRDPARTYOUTPUT=False<>PRODUCTID=AB{*}" +
                "<>RESERVEDITEMSBYTE=1$111~1$112~5$-1");

            Assert.Equal(5, adaptor.NumberOfClock);
            Assert.Equal(1, adaptor.NumberOfClerk);
            Assert.Equal(HardwareType.TimeAttendance | HardwareType.Restaurant, adaptor.HardwareType);
            Assert.True(adaptor.HasMonitoring);
            Assert.Equal("AB==", adaptor.ProductId);
            Assert.Equal(new[] { "111", "112" }, adaptor.ClockSerialList.myValidSerialList_STFace_710_110);
            Assert.Empty(adaptor.ClockSerialList.myValidSerialList_STShine);
            Assert.Equal(Adaptor.ValidClockType.STFace_710_110 | Adaptor.ValidClockType.STShine,
                adaptor.ClockSerialList.myValidClockType);
        }

        [Fact]
        public void ListenerSocket_NotListening_IsReportedNotAlive()
        {
            string message;
            Assert.False(new Briraria.LockAdaptor.Controls.AsynchronousSocket().IsListenerSocketAlive(out message));
        }

        [Fact]
        public void ActivationScreen_Opens_AndNetworkActivationIsRefused()
        {
            Exception failure = null;
            var thread = new Thread(() =>
            {
                try { ActivateByNetwork(); }
                catch (Exception ex) { failure = ex; }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (failure != null)
            {
                throw new Exception("activation screen", failure);
            }
        }

        private static void ActivateByNetwork()
        {
            using (var form = new FrmActivation(CultureInfo.InvariantCulture, ApplicationType.WinService, "ABCDEFGHIJKLMNOPQRSTUVWXY", VersionType.ValidTrial, LicenceServiceAddress))
            {
                form.Show();
                Application.DoEvents();
                Assert.Equal("PQRST", Find<TextBox>(form, "txtId4").Text);
                Assert.Equal("lblState_Trial", Find<Label>(form, "lblActiveState").Text);

                Find<RadioButton>(form, "rdbNetwork").Checked = true;
                Assert.True(Find<GroupBox>(form, "grpCustomerItems").Visible);
                Find<TextBox>(form, "txtProduct1").Text = "0a1b";
                Find<TextBox>(form, "txtTitle").Text = "Title";
                Find<TextBox>(form, "txtAddress").Text = "Address";
                Find<TextBox>(form, "txtEmail").Text = "a@b.cd";
                Find<TextBox>(form, "txtRelation").Text = "Relation";
                Find<TextBox>(form, "txtMobile").Text = "09120000000";
                Find<TextBox>(form, "txtConstantPhone").Text = "02100000000";
                Find<ComboBox>(form, "cmbDeviceType").SelectedIndex = 5;
                Find<Button>(form, "btnOk").PerformClick();

                // The request runs on the form's worker; its refusal comes back as a message box.
                var message = WaitForMessageBox(form);
                Assert.Contains("ConnectFailure", message);
                var deadline = DateTime.Now.AddSeconds(20);
                while (!Find<Button>(form, "btnOk").Enabled && DateTime.Now < deadline)
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }

                Assert.Equal(ActivationType.WebActivation, form.ActivationType);
                Assert.Null(form.ActivationData);
                Assert.Equal(DialogResult.None, form.DialogResult);
                form.Close();
            }
        }

        private static string WaitForMessageBox(Form owner)
        {
            var deadline = DateTime.Now.AddSeconds(30);
            while (DateTime.Now < deadline)
            {
                Application.DoEvents();
                var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != owner && f.GetType().Name == "MessageBoxForm");
                if (box != null)
                {
                    var text = (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
                    box.Invoke((Action)box.Close);
                    return text;
                }
                Thread.Sleep(50);
            }
            throw new TimeoutException("no message box");
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }
    }
}
