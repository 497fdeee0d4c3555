namespace Briraria.LockAdaptor
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Resources;
    using System.Runtime.CompilerServices;

    [CompilerGenerated, DebuggerNonUserCode, GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    internal class DongleErrorText
    {
        private static CultureInfo resourceCulture;
        private static ResourceManager resourceMan;

        internal DongleErrorText()
        {
        }

        internal static string ActivationCancel
        {
            get
            {
                return ResourceManager.GetString("ActivationCancel", resourceCulture);
            }
        }

        internal static string ActivationFailed
        {
            get
            {
                return ResourceManager.GetString("ActivationFailed", resourceCulture);
            }
        }

        internal static string AmaniIsActiveableOnceOnly
        {
            get
            {
                return ResourceManager.GetString("AmaniIsActiveableOnceOnly", resourceCulture);
            }
        }

        internal static string ApplicationIsOld
        {
            get
            {
                return ResourceManager.GetString("ApplicationIsOld", resourceCulture);
            }
        }

        internal static string ConfigIsNotBelongsToCustomer
        {
            get
            {
                return ResourceManager.GetString("ConfigIsNotBelongsToCustomer", resourceCulture);
            }
        }

        internal static string CustomerRegistrationFail
        {
            get
            {
                return ResourceManager.GetString("CustomerRegistrationFail", resourceCulture);
            }
        }

        internal static string DeactivationFailed
        {
            get
            {
                return ResourceManager.GetString("DeactivationFailed", resourceCulture);
            }
        }

        internal static string DeactivationNotRegister
        {
            get
            {
                return ResourceManager.GetString("DeactivationNotRegister", resourceCulture);
            }
        }

        internal static string DeactivationOk
        {
            get
            {
                return ResourceManager.GetString("DeactivationOk", resourceCulture);
            }
        }

        internal static string DeactiveCodeFound
        {
            get
            {
                return ResourceManager.GetString("DeactiveCodeFound", resourceCulture);
            }
        }

        internal static string DeactiveLicense
        {
            get
            {
                return ResourceManager.GetString("DeactiveLicense", resourceCulture);
            }
        }

        internal static string ExpiredLicense
        {
            get
            {
                return ResourceManager.GetString("ExpiredLicense", resourceCulture);
            }
        }

        internal static string GetComputerIdFailed
        {
            get
            {
                return ResourceManager.GetString("GetComputerIdFailed", resourceCulture);
            }
        }

        internal static string IncompatibleCurrentApplicationVersionWithLockPermission
        {
            get
            {
                return ResourceManager.GetString("IncompatibleCurrentApplicationVersionWithLockPermission", resourceCulture);
            }
        }

        internal static string InvalidLockData
        {
            get
            {
                return ResourceManager.GetString("InvalidLockData", resourceCulture);
            }
        }

        internal static string LicenseIsOld
        {
            get
            {
                return ResourceManager.GetString("LicenseIsOld", resourceCulture);
            }
        }

        internal static string LicenseNotMatch
        {
            get
            {
                return ResourceManager.GetString("LicenseNotMatch", resourceCulture);
            }
        }

        internal static string LicenseNotRegister
        {
            get
            {
                return ResourceManager.GetString("LicenseNotRegister", resourceCulture);
            }
        }

        internal static string LicenseWasActived
        {
            get
            {
                return ResourceManager.GetString("LicenseWasActived", resourceCulture);
            }
        }

        internal static string LoadLockDataFailed
        {
            get
            {
                return ResourceManager.GetString("LoadLockDataFailed", resourceCulture);
            }
        }

        internal static string LockFileNotExists
        {
            get
            {
                return ResourceManager.GetString("LockFileNotExists", resourceCulture);
            }
        }

        internal static string MaxInstanceLimit
        {
            get
            {
                return ResourceManager.GetString("MaxInstanceLimit", resourceCulture);
            }
        }

        internal static string OutOfSupportDate
        {
            get
            {
                return ResourceManager.GetString("OutOfSupportDate", resourceCulture);
            }
        }

        internal static string PackageUsageDateExpired
        {
            get
            {
                return ResourceManager.GetString("PackageUsageDateExpired", resourceCulture);
            }
        }

        internal static string SendActivationData
        {
            get
            {
                return ResourceManager.GetString("SendActivationData", resourceCulture);
            }
        }

        internal static string SendUpdatingData
        {
            get
            {
                return ResourceManager.GetString("SendUpdatingData", resourceCulture);
            }
        }

        internal static string ServerConnectionError
        {
            get
            {
                return ResourceManager.GetString("ServerConnectionError", resourceCulture);
            }
        }

        internal static string TrialVersionCouldNotDeactive
        {
            get
            {
                return ResourceManager.GetString("TrialVersionCouldNotDeactive", resourceCulture);
            }
        }

        internal static string UpdateLockOk
        {
            get
            {
                return ResourceManager.GetString("UpdateLockOk", resourceCulture);
            }
        }

        internal static string UpdatingCanceled
        {
            get
            {
                return ResourceManager.GetString("UpdatingCanceled", resourceCulture);
            }
        }

        internal static string UpdatingFailed
        {
            get
            {
                return ResourceManager.GetString("UpdatingFailed", resourceCulture);
            }
        }

        internal static string VerifyLockFailed
        {
            get
            {
                return ResourceManager.GetString("VerifyLockFailed", resourceCulture);
            }
        }

        internal static string VerifyLockOk
        {
            get
            {
                return ResourceManager.GetString("VerifyLockOk", resourceCulture);
            }
        }

        internal static string WebAppShowForm
        {
            get
            {
                return ResourceManager.GetString("WebAppShowForm", resourceCulture);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new ResourceManager("Briraria.LockAdaptor.DongleErrorText", typeof(DongleErrorText).Assembly);
                }
                return resourceMan;
            }
        }
    }
}
