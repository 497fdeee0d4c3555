// Missing piece of the licence web service reference (Reference.cs holds only OperationState and the delegates):
// the ASMX client with the operations ServiceProxy calls, its data types and the *CompletedEventArgs the
// delegates name. Written from its callers (ServiceProxy, Dongle, FrmActivation); the WSDL is not in the repo.
using System;
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace Briraria.LockAdaptor.BrirariaLicenseService
{
    /// <remarks/>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name = "LicenseServiceSoap", Namespace = "http://tempuri.org/")]
    public partial class LicenseService : SoapHttpClientProtocol
    {
        /// <remarks/>
        [SoapDocumentMethod("http://tempuri.org/GetErrorMessage", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string GetErrorMessage(string errMsg)
        {
            object[] results = this.Invoke("GetErrorMessage", new object[] { errMsg });
            return ((string)(results[0]));
        }

        /// <remarks/>
        [SoapDocumentMethod("http://tempuri.org/GetLicenseData", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public OperationState GetLicenseData(string authenticationInfo, LicenseData licenseData, ref string data)
        {
            object[] results = this.Invoke("GetLicenseData", new object[] { authenticationInfo, licenseData, data });
            data = ((string)(results[1]));
            return ((OperationState)(results[0]));
        }

        /// <remarks/>
        [SoapDocumentMethod("http://tempuri.org/RegisterCustomerItems", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public OperationState RegisterCustomerItems(CustomerData customerData, LicenseData licenseData)
        {
            object[] results = this.Invoke("RegisterCustomerItems", new object[] { customerData, licenseData });
            return ((OperationState)(results[0]));
        }

        /// <remarks/>
        [SoapDocumentMethod("http://tempuri.org/SetActiveLicense", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public OperationState SetActiveLicense(string authenticationInfo, LicenseData licenseData)
        {
            object[] results = this.Invoke("SetActiveLicense", new object[] { authenticationInfo, licenseData });
            return ((OperationState)(results[0]));
        }

        /// <remarks/>
        [SoapDocumentMethod("http://tempuri.org/SetDeactiveLicense", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public OperationState SetDeactiveLicense(string authenticationInfo, LicenseData licenseData)
        {
            object[] results = this.Invoke("SetDeactiveLicense", new object[] { authenticationInfo, licenseData });
            return ((OperationState)(results[0]));
        }

        /// <remarks/>
        [SoapDocumentMethod("http://tempuri.org/Test", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string Test()
        {
            object[] results = this.Invoke("Test", new object[0]);
            return ((string)(results[0]));
        }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class LicenseData
    {
        public short ApplicationType { get; set; }
        public string ComputerId { get; set; }
        public string ProductId { get; set; }
        public string FileSerial { get; set; }
    }

    /// <remarks/>
    [Serializable]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class CustomerData
    {
        public string Title { get; set; }
        public string Address { get; set; }
        public string Email { get; set; }
        public string RelationName { get; set; }
        public string ConstantPhone { get; set; }
        public string Mobile { get; set; }
        public string DeviceSerial { get; set; }
    }

    /// <remarks/>
    public partial class LicenseServiceCompletedEventArgs : AsyncCompletedEventArgs
    {
        private readonly object[] results;

        internal LicenseServiceCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState)
        {
            this.results = results;
        }

        /// <remarks/>
        public object[] Results
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return this.results;
            }
        }
    }

    public partial class GetApplicationLicenseFileNameCompletedEventArgs : LicenseServiceCompletedEventArgs { internal GetApplicationLicenseFileNameCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    public partial class GetErrorMessageCompletedEventArgs : LicenseServiceCompletedEventArgs { internal GetErrorMessageCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    public partial class GetLicenseDataCompletedEventArgs : LicenseServiceCompletedEventArgs { internal GetLicenseDataCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    public partial class GetLicenseDataWintasCompletedEventArgs : LicenseServiceCompletedEventArgs { internal GetLicenseDataWintasCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    public partial class GetLicenseInfoStreamCompletedEventArgs : LicenseServiceCompletedEventArgs { internal GetLicenseInfoStreamCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    public partial class GetLicenseInfoStreamNewCompletedEventArgs : LicenseServiceCompletedEventArgs { internal GetLicenseInfoStreamNewCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    public partial class GetLicenseInfoStreamNewWithCustomerDataCompletedEventArgs : LicenseServiceCompletedEventArgs { internal GetLicenseInfoStreamNewWithCustomerDataCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    public partial class GetRepairingDeviceStatusCompletedEventArgs : LicenseServiceCompletedEventArgs { internal GetRepairingDeviceStatusCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    public partial class RegisterCustomerItemsCompletedEventArgs : LicenseServiceCompletedEventArgs { internal RegisterCustomerItemsCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    public partial class RegisterCustomerPaymentCompletedEventArgs : LicenseServiceCompletedEventArgs { internal RegisterCustomerPaymentCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    public partial class SetActiveLicenseCompletedEventArgs : LicenseServiceCompletedEventArgs { internal SetActiveLicenseCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    public partial class SetDeactiveLicenseCompletedEventArgs : LicenseServiceCompletedEventArgs { internal SetDeactiveLicenseCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
    public partial class TestCompletedEventArgs : LicenseServiceCompletedEventArgs { internal TestCompletedEventArgs(object[] r, Exception e, bool c, object s) : base(r, e, c, s) { } }
}
