using System;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace Briraria.LockAdaptor.BrirariaLicenseService
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3752.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum OperationState {
        
        /// <remarks/>
        None,
        
        /// <remarks/>
        Successed,
        
        /// <remarks/>
        InavlidAuthenticationInfo,
        
        /// <remarks/>
        RequestFailed,
        
        /// <remarks/>
        LicenseNotRegister,
        
        /// <remarks/>
        LicenseNotRegisterOrLicenseWasActived,
        
        /// <remarks/>
        ActivationOperationFeild,
        
        /// <remarks/>
        RecordNotFound,
        
        /// <remarks/>
        DeleteCancelByUsedKey,
        
        /// <remarks/>
        AmaniIsActiveableOnceOnly,
        
        /// <remarks/>
        CustomerRegisterationItemsFail,
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    public delegate void GetApplicationLicenseFileNameCompletedEventHandler(object sender, GetApplicationLicenseFileNameCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    public delegate void GetErrorMessageCompletedEventHandler(object sender, GetErrorMessageCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    public delegate void GetLicenseDataCompletedEventHandler(object sender, GetLicenseDataCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    public delegate void GetLicenseDataWintasCompletedEventHandler(object sender, GetLicenseDataWintasCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    public delegate void GetLicenseInfoStreamCompletedEventHandler(object sender, GetLicenseInfoStreamCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    public delegate void GetLicenseInfoStreamNewCompletedEventHandler(object sender, GetLicenseInfoStreamNewCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    public delegate void GetLicenseInfoStreamNewWithCustomerDataCompletedEventHandler(object sender, GetLicenseInfoStreamNewWithCustomerDataCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    public delegate void GetRepairingDeviceStatusCompletedEventHandler(object sender, GetRepairingDeviceStatusCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    public delegate void RegisterCustomerItemsCompletedEventHandler(object sender, RegisterCustomerItemsCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    public delegate void RegisterCustomerPaymentCompletedEventHandler(object sender, RegisterCustomerPaymentCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    public delegate void SetActiveLicenseCompletedEventHandler(object sender, SetActiveLicenseCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    public delegate void SetDeactiveLicenseCompletedEventHandler(object sender, SetDeactiveLicenseCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3752.0")]
    public delegate void TestCompletedEventHandler(object sender, TestCompletedEventArgs e);
}
