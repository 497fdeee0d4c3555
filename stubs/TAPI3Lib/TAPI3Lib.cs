// Stand-in for TAPI3Lib, the interop library of Windows telephony (TAPI 3 COM), with the members part 009 calls.
// This machine has no telephony lines: TAPI starts, lists no address, so dialling finds no line.
using System;
using System.Collections.Generic;

namespace TAPI3Lib
{
    public enum TAPI_EVENT
    {
        TE_TAPIOBJECT = 1, TE_ADDRESS = 2, TE_CALLNOTIFICATION = 4, TE_CALLSTATE = 8, TE_CALLMEDIA = 16,
        TE_CALLHUB = 32, TE_CALLINFOCHANGE = 64, TE_PRIVATE = 128, TE_REQUEST = 256, TE_AGENT = 512,
        TE_AGENTSESSION = 1024, TE_QOSEVENT = 2048, TE_AGENTHANDLER = 4096, TE_ACDGROUP = 8192, TE_QUEUE = 16384,
        TE_DIGITEVENT = 32768, TE_GENERATEEVENT = 65536, TE_ASRTERMINAL = 131072, TE_TTSTERMINAL = 262144,
        TE_FILETERMINAL = 524288, TE_TONETERMINAL = 1048576, TE_PHONEEVENT = 2097152, TE_TONEEVENT = 4194304,
        TE_GATHERDIGITS = 8388608, TE_ADDRESSDEVSPECIFIC = 16777216, TE_PHONEDEVSPECIFIC = 33554432
    }

    public enum CALL_STATE
    {
        CS_IDLE, CS_INPROGRESS, CS_CONNECTED, CS_DISCONNECTED, CS_OFFERING, CS_HOLD, CS_QUEUED
    }

    public enum QOS_SERVICE_LEVEL
    {
        QSL_NEEDED = 1, QSL_IF_AVAILABLE = 2, QSL_BEST_EFFORT = 3
    }

    public static class TapiConstants
    {
        public const int LINEADDRESSTYPE_PHONENUMBER = 1;
        public const int TAPIMEDIATYPE_DATAMODEM = 16;
    }

    public interface ITTAPIEventNotification
    {
        void Event(TAPI_EVENT TapiEvent, object pEvent);
    }

    public interface ITBasicCallControl
    {
        void Connect(bool fSync);
        void SetQOS(int lMediaType, QOS_SERVICE_LEVEL ServiceLevel);
    }

    public interface ITCallInfo
    {
        CALL_STATE CallState { get; }
    }

    public interface ITCallStateEvent
    {
        ITCallInfo Call { get; }
    }

    public interface ITDigitDetectionEvent
    {
    }

    public interface ITDigitGenerationEvent
    {
    }

    public interface ITAddress
    {
        string AddressName { get; }
        ITBasicCallControl CreateCall(string pDestAddress, int lAddressType, int lMediaTypes);
    }

    /// <summary>The TAPI object: initialises and lists the addresses (lines) of the machine, here none.</summary>
    public class TAPIClass
    {
        private readonly List<ITAddress> addresses = new List<ITAddress>();
        private bool initialized;

        public void Initialize()
        {
            initialized = true;
        }

        public void Shutdown()
        {
            initialized = false;
        }

        public ITAddress[] EnumerateAddresses()
        {
            if (!initialized)
                throw new InvalidOperationException("TAPI is not initialized");
            return addresses.ToArray();
        }
    }
}
