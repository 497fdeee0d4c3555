/*
 * Wraps the generated LicenseService web client. Each call builds a new client aimed at
 * ServerAddress, so the address can be changed between calls. Activation, deactivation and license
 * fetches also send a token that encrypts the application type, computer id and product id with
 * Crypto.RijndaelEncrypt. Only GetErrorMessage catches exceptions; all other calls let transport
 * or server errors reach the caller.
 */
namespace Briraria.LockAdaptor
{
    using Briraria.LockAdaptor.Common;
    using Briraria.LockAdaptor.BrirariaLicenseService;
    using System;
    using System.Runtime.CompilerServices;

    public class ServiceProxy
    {
        /// <summary>
        /// Sixteen-byte key passed to Crypto.RijndaelEncrypt when the authentication token is
        /// built.
        /// </summary>
        private static readonly byte[] DataEncryptKey = new byte[]
        {
        0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
        0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00
        };

        public ServiceProxy(string serverAddress)
        {
            this.ServerAddress = serverAddress;
        }

        private string CreateAuthenticationInfo(LicenseData licenseData)
        {
            // The token plaintext is "{ApplicationType}-{ComputerId}-{ProductId}", so all three
            // fields of licenseData must already be filled in before any authenticated call.
            return Crypto.RijndaelEncrypt(string.Format("{0}-{1}-{2}", licenseData.ApplicationType, licenseData.ComputerId, licenseData.ProductId), DataEncryptKey);
        }

        public string GetErrorMessage(string errMsg)
        {
            // Any exception, including a failed connection, is turned into its message text, so
            // callers always get a string back and cannot tell a server message from a local
            // error.
            try
            {
                LicenseService licenseService = new LicenseService { Url = this.ServerAddress };
                return licenseService.GetErrorMessage(errMsg);
            }
            catch (Exception exception)
            {
                return exception.Message;
            }
        }

        public OperationState GetLicenseData(LicenseData licenseData, ref string data)
        {
            LicenseService licenseService = new LicenseService
            {
                Url = this.ServerAddress
            };
            // The service fills data through the ref parameter; the returned OperationState
            // reports the outcome.
            return licenseService.GetLicenseData(this.CreateAuthenticationInfo(licenseData), licenseData, ref data);
        }

        public OperationState RegisterCustomerItems(CustomerData customerItems, LicenseData licenseData)
        {
            LicenseService service = new LicenseService
            {
                Url = this.ServerAddress
            };
            // Unlike the activation and license calls, this one sends no authentication token,
            // only the two data objects.
            return service.RegisterCustomerItems(customerItems, licenseData);
        }

        public OperationState SetActiveLicense(LicenseData licenseData)
        {
            LicenseService licenseService = new LicenseService
            {
                Url = this.ServerAddress
            };
            return licenseService.SetActiveLicense(this.CreateAuthenticationInfo(licenseData), licenseData);
        }

        public OperationState SetDeactiveLicense(LicenseData licenseData)
        {
            LicenseService licenseService = new LicenseService
            {
                Url = this.ServerAddress
            };
            return licenseService.SetDeactiveLicense(this.CreateAuthenticationInfo(licenseData), licenseData);
        }

        public string Test()
        {
            LicenseService licenseService = new LicenseService
            {
                Url = this.ServerAddress
            };
            // Returns the server's reply text; connection errors are not caught here.
            return licenseService.Test();
        }

        /// <summary>
        /// Read on every call, so a new address applies from the next request onward.
        /// </summary>
        public string ServerAddress { get; set; }
    }
}
