/*
 * Places a data-modem phone call through TAPI and waits for its outcome. DialNumber takes the
 * address prepared by PrepareCall, creates and connects the call, then polls a short code held by
 * the event sink until a call-state event changes it or the timeout passes. The nested sink
 * receives TAPI event callbacks, writes descriptive text through its log callback, and sets that
 * shared code to 3 on connect or 4 on disconnect. eventSink must already hold a TapiEventSink
 * before DialNumber runs, because DialNumber casts it without a check.
 */
using System;
using Microsoft.Win32;
using TAPI3Lib;
using Dialer;

namespace Dialer
{
    partial class TapiCallDialer : App.Framing.FrameEncoder
    {
        /// <summary>
        /// These carry the same numbers as the literal codes DialNumber returns: 1, 2, 3, 4, and
        /// 255 while a call is still in progress.
        /// </summary>
        const short STATUS_CANT_CALL = 1;
        const short STATUS_CALL_COMPLETE = 2;
        const short STATUS_CONNECTED = 3;
        const short STATUS_DISCONNECTED = 4;
        const short STATUS_DIALING = 255;

        object tapiObject = null;
        object logTarget = null;
        object currentCall = null;
        object eventSink = null;
        private bool isInitialized = false;

        bool isRegistered = false;
        uint registrationCookie = 0;
        int addressIndex = 0;

        object selectedAddress = null;

        /// <summary>
        /// TAPI Connect
        /// </summary>
        /// <param name="dialString"></param>
        /// <param name="timeOut"></param>
        /// <returns></returns>
        public short DialNumber(string dialString, ushort timeOut)
        {
            short retCode = 0;
            int tick;
            bool bEnd;
            ITAddress address = null;

            // PrepareCall runs before the empty-string check, so it also runs when no call is
            // made.
            PrepareCall();
            address = (ITAddress)(selectedAddress);

            // An empty dial string returns 2 without creating a call. A null string would throw
            // here, because this check sits outside the try block.
            if (dialString.Length == 0)
            {
                retCode = 2;
                return (retCode);
            }

            try
            {
                // Any exception from creating the call, setting its QOS or connecting it is caught
                // below and reported as 1. Connect(false) requests an asynchronous connect, so the
                // outcome arrives later through the sink.
                currentCall = address.CreateCall(dialString, TapiConstants.LINEADDRESSTYPE_PHONENUMBER,
                                                 TapiConstants.TAPIMEDIATYPE_DATAMODEM);

                ((ITBasicCallControl)currentCall).SetQOS(TapiConstants.TAPIMEDIATYPE_DATAMODEM,
                                                         QOS_SERVICE_LEVEL.QSL_BEST_EFFORT);
                ((ITBasicCallControl)currentCall).Connect(false);
            }
            catch (Exception)
            {
                retCode = 1; // Can't call
                return (retCode);
            }

            ((TapiEventSink)(eventSink)).resultCode = 255; // Dial ..

            // The sink's code was set to 255 just above. The loop therefore stops only on a later
            // connected or disconnected state event, or when the timeout passes.
            tick = System.Environment.TickCount;
            bEnd = false;
            do
            {
                // TickCount counts milliseconds, so timeOut is in milliseconds. With timeOut 5000
                // and no state event, the loop spins for about five seconds and DialNumber returns
                // 255.
                if (System.Environment.TickCount - tick >= timeOut)
                {
                    bEnd = true;
                }
                else if (((TapiEventSink)(eventSink)).resultCode != 255)
                {
                    bEnd = true;
                }
            } while (!bEnd);

            // Gives 3 for connected, 4 for disconnected, or 255 if the timeout ran out first.
            retCode = ((TapiEventSink)(eventSink)).resultCode;

            return (retCode);
        }

        private partial class TapiEventSink : ITTAPIEventNotification
        {
            /// <summary>
            /// Every logging branch casts this to LogCallback and invokes it, so it must be set
            /// before any logged event arrives.
            /// </summary>
            public object logSink = null;
            /// <summary>
            /// Written by Event on call-state changes and read by DialNumber's wait loop.
            /// </summary>
            public short resultCode = 0;

            public void Event(TAPI_EVENT TEEvent, object pEvent)
            {
                ITDigitDetectionEvent ddEvent;
                ITDigitGenerationEvent dgEvent;
                ITCallStateEvent csEvent;

                // Event kinds that come after TE_DIGITEVENT in the enum are handled here. Three of
                // them are logged and the rest are ignored.
                if (TEEvent > TAPI_EVENT.TE_DIGITEVENT)
                {
                    if (TEEvent == TAPI_EVENT.TE_GENERATEEVENT)
                    {
                        dgEvent = (ITDigitGenerationEvent)pEvent;

                        ((LogCallback)(logSink)).Invoke("Dialed digit" + dgEvent.ToString());
                        return;
                    }

                    if (TEEvent == TAPI_EVENT.TE_PHONEEVENT)
                    {
                        ((LogCallback)(logSink)).Invoke("A phone event!");
                        return;
                    }

                    if (TEEvent == TAPI_EVENT.TE_GATHERDIGITS)
                    {
                        ((LogCallback)(logSink)).Invoke("Gather digit event!");
                        return;
                    }

                    return; // We don't need this event.
                }

                if (TEEvent == TAPI_EVENT.TE_CALLNOTIFICATION)
                {
                    ((LogCallback)(logSink)).Invoke("call notification event has occured");
                    return;
                }

                // Only the connected and disconnected states change resultCode. The idle,
                // in-progress and offering states only log, and any other state does nothing.
                if (TEEvent == TAPI_EVENT.TE_CALLSTATE)
                {
                    csEvent = (ITCallStateEvent)pEvent;

                    ITCallInfo pObj;
                    pObj = (ITCallInfo)(csEvent.Call);
                    CALL_STATE callState = pObj.CallState;

                    switch (callState)
                    {
                        case CALL_STATE.CS_IDLE:
                            ((LogCallback)(logSink)).Invoke("Call is created!");
                            return;

                        case CALL_STATE.CS_INPROGRESS:
                            ((LogCallback)(logSink)).Invoke("dialing");
                            break;
                        case CALL_STATE.CS_CONNECTED:
                            resultCode = 3;
                            break;
                        case CALL_STATE.CS_DISCONNECTED:
                            resultCode = 4;
                            break;
                        case CALL_STATE.CS_OFFERING:
                            ((LogCallback)(logSink)).Invoke("A party wants to communicate with you!");
                            break;
                    }
                    return;
                }

                if (TEEvent == TAPI_EVENT.TE_DIGITEVENT)
                {
                    ddEvent = (ITDigitDetectionEvent)pEvent;

                    ((LogCallback)(logSink)).Invoke("Dialed digit" + ddEvent.ToString());
                    return;
                }
            }
        }

    }
}
