using TAPI3Lib;

namespace Dialer
{
    partial class TapiCallDialer
    {
        public delegate void LogCallback(string text);

        /// <summary>Starts TAPI once and takes the line (address) at addressIndex, if the machine has it.</summary>
        private void PrepareCall()
        {
            if (isInitialized)
                return;
            TAPIClass tapi = new TAPIClass();
            tapi.Initialize();
            tapiObject = tapi;
            eventSink = new TapiEventSink { logSink = logTarget };
            ITAddress[] addresses = tapi.EnumerateAddresses();
            if (addressIndex < addresses.Length)
                selectedAddress = addresses[addressIndex];
            isInitialized = true;
        }
    }
}
