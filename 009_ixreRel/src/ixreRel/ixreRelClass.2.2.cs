/*
 * Exposes device-link operations as public methods, each returning a short status code except
 * setGlobalOnLine, which returns nothing. Most follow one sequence: LoadLinkStatus(cbf), create a
 * device or session object for deviceAddress, attach it with BindChannel to sessionHandle, then
 * pass linkParams and the caller's arguments to a helper or to the object and return its result.
 * setGlobalOnLine and scanDevice skip LoadLinkStatus and use cbf itself. scanDevice and callNumber
 * never call BindChannel. A few methods return a fixed code before any device object is created.
 */
using System.Net.Sockets;
using System.Windows.Forms;
using System.Runtime.CompilerServices;

namespace ixreRel
{
    public partial class ixreRelClass
    {
        public short NEW_recoverIOs(NetTypes.LINK_PARAMS_TYPE cbf, string fPath, NetTypes.DATE_TYPE fromDate, NetTypes.DATE_TYPE toDate, ref ushort records, ref string bonesFN, ref NetTypes.IN_OUT_RECORD_TYPE[] recs, uint gateNo, byte validDays, bool fromBackupF)
        {
            short xLnkRecoverIOs = 0;
            // When feature 944 is enabled the method returns 0 at once, before LoadLinkStatus, so
            // no session is created and the ref arguments keep their incoming values.
            if (FeatureFlags.FeatureFlags.IsFeatureEnabled(944))
            {
                return xLnkRecoverIOs;
            }
            LoadLinkStatus(cbf);
            LinkProtocol.LinkSession session = new LinkProtocol.LinkSession(deviceAddress);
            BindChannel(session, sessionHandle);
            // The device kind is tested on linkParams, not on cbf, in a fixed order: photo-log
            // support is checked first; otherwise only a modern device gets a request, and any
            // other device gets 2009 with no exchange. validDays is passed only in the
            // ProcessRequest branch.
            if (SupportsPhotoLogs(linkParams))
            {
                xLnkRecoverIOs = session.ProcessPhotoLogRequest(linkParams, fPath, fromDate, toDate, ref records, ref bonesFN, ref recs, gateNo, fromBackupF);
            }
            else if (!IsModernDevice(linkParams))
            {
                xLnkRecoverIOs = 2009;
            }
            else
            {
                xLnkRecoverIOs = session.ProcessRequest(linkParams, fPath, fromDate, toDate, ref records, ref bonesFN, ref recs, gateNo, validDays, fromBackupF);
            }
            return xLnkRecoverIOs;
        }

        public short sendDayLight(NetTypes.LINK_PARAMS_TYPE cbf, byte advMM, byte advDD, byte decMM, byte decDD, ushort minutes)
        {
            short result = 0;
            LoadLinkStatus(cbf);
            Commands.KeyCardLinkDevice device = new Commands.KeyCardLinkDevice(deviceAddress);
            BindChannel(device, sessionHandle);
            // The two month/day pairs and minutes go to SendDaylightSettings unchanged; no range
            // check happens here.
            result = SendDaylightSettings(device, linkParams, advMM, advDD, decMM, decDD, minutes);
            return result;
        }

        public short send14xxKeyCards(NetTypes.LINK_PARAMS_TYPE cbf, NetTypes.KEY_CARD_TYPE[] kCards)
        {
            short result = 0;
            LoadLinkStatus(cbf);
            Commands.KeyCardLinkDevice device = new Commands.KeyCardLinkDevice(deviceAddress);
            BindChannel(device, sessionHandle);
            result = SendKeyCards(device, linkParams, kCards);
            return result;
        }

        public short sendWithoutFingers(NetTypes.LINK_PARAMS_TYPE cbf, string fN)
        {
            short result = 0;
            LoadLinkStatus(cbf);
            CardLists.CardListDevice device = new CardLists.CardListDevice(deviceAddress);
            BindChannel(device, sessionHandle);
            // List 1 is always sent with code 96; clearWithoutFingers clears the same list number
            // 1.
            result = SendCardList(device, linkParams, fN, 1, 96);
            return result;
        }

        public short clearWithoutFingers(NetTypes.LINK_PARAMS_TYPE cbf)
        {
            short result = 0;
            LoadLinkStatus(cbf);
            CardLists.CardListDevice device = new CardLists.CardListDevice(deviceAddress);
            BindChannel(device, sessionHandle);
            result = ClearCardList(device, linkParams, 1);
            return result;
        }

        public short sendAllowedCards(NetTypes.LINK_PARAMS_TYPE cbf, string fN, bool allowedF)
        {
            byte listCode;
            // allowedF picks the code for list 2: true gives 96, the same code sendWithoutFingers
            // uses for list 1, and false gives 52.
            if (allowedF)
            {
                listCode = 96;
            }
            else
            {
                listCode = 52;
            }
            short result = 0;
            LoadLinkStatus(cbf);
            CardLists.CardListDevice device = new CardLists.CardListDevice(deviceAddress);
            BindChannel(device, sessionHandle);
            result = SendCardList(device, linkParams, fN, 2, listCode);
            return result;
        }

        public short clearAllowedCards(NetTypes.LINK_PARAMS_TYPE cbf)
        {
            short result = 0;
            LoadLinkStatus(cbf);
            CardLists.CardListDevice device = new CardLists.CardListDevice(deviceAddress);
            BindChannel(device, sessionHandle);
            // Clears list 2, the list sendAllowedCards fills; ClearCardList receives only the list
            // number, not the code it was sent with.
            result = ClearCardList(device, linkParams, 2);
            return result;
        }

        public short offOnLine(NetTypes.LINK_PARAMS_TYPE cbf)
        {
            short result = 0;
            LoadLinkStatus(cbf);
            Online.OnlineDevice device = new Online.OnlineDevice(deviceAddress);
            BindChannel(device, sessionHandle);
            // ToggleOnline gets only linkParams, with no server or timing settings, unlike
            // off_onLine.
            result = ToggleOnline(device, linkParams);
            return result;
        }

        public short on_SCAN_onLine(NetTypes.LINK_PARAMS_TYPE cbf, byte offSecs)
        {
            short result = 0;
            LoadLinkStatus(cbf);
            Online.OnlineDevice device = new Online.OnlineDevice(deviceAddress);
            BindChannel(device, sessionHandle);
            result = ScanOnline(device, linkParams, offSecs);
            return result;
        }

        public short put_in_onLine(NetTypes.LINK_PARAMS_TYPE cbf, byte retry, ushort tmOut, byte flags, byte[] serverIp, ushort serverPort, ushort devicePort)
        {
            short result = 0;
            LoadLinkStatus(cbf);
            Online.OnlineDevice device = new Online.OnlineDevice(deviceAddress);
            BindChannel(device, sessionHandle);
            // The final true is what sets this apart from off_onLine, which calls ConfigureOnline
            // with false.
            result = ConfigureOnline(device, linkParams, retry, tmOut, flags, serverIp, serverPort, devicePort, true);
            return result;
        }

        public short set_auto_send_records(NetTypes.LINK_PARAMS_TYPE cbf, byte valid, ushort sendRecsSecs, byte sendRecsTry, byte[] serverIp, ushort serverPort, ushort devicePort, ushort startMin, ushort endMin)
        {
            short result = 0;
            // The product is computed in int, so even 65535 seconds times 255 tries (16,711,425)
            // cannot overflow. For example, 60 seconds with 10 tries gives 600, below 1200, so the
            // method returns 2053 before LoadLinkStatus and no device is created, while 120
            // seconds with 10 tries gives exactly 1200 and proceeds.
            int totalSecs = sendRecsSecs * sendRecsTry;
            if (totalSecs < 1200)
            {
                return 2053;
            }
            LoadLinkStatus(cbf);
            Online.OnlineDevice device = new Online.OnlineDevice(deviceAddress);
            BindChannel(device, sessionHandle);
            result = ConfigureAutoSendRecords(device, linkParams, valid, sendRecsSecs, sendRecsTry, serverIp, serverPort, devicePort, startMin, endMin);
            return result;
        }

        public short off_onLine(NetTypes.LINK_PARAMS_TYPE cbf)
        {
            short result = 0;
            LoadLinkStatus(cbf);
            Online.OnlineDevice device = new Online.OnlineDevice(deviceAddress);
            byte[] noServerIp = new byte[4];
            BindChannel(device, sessionHandle);
            // Every numeric setting is 0 and the final flag false; the server address is a newly
            // allocated four-byte array.
            result = ConfigureOnline(device, linkParams, 0, 0, 0, noServerIp, 0, 0, false);
            return result;
        }

        /// <summary>
        /// Returns nothing, so the caller gets no status from SetGlobalOnline; cbf is passed
        /// straight through because LoadLinkStatus is not called here.
        /// </summary>
        public void setGlobalOnLine(NetTypes.LINK_PARAMS_TYPE cbf, bool onF, byte offSecs, byte sysNo)
        {
            Online.OnlineDevice device = new Online.OnlineDevice(deviceAddress);
            BindChannel(device, sessionHandle);
            SetGlobalOnline(device, cbf, onF, offSecs, sysNo);
        }

        public short scanDevice(NetTypes.LINK_PARAMS_TYPE cbf, byte offSecs, ref byte[] rec)
        {
            short result = 0;
            Online.OnlineDevice device = new Online.OnlineDevice(deviceAddress);
            // The device calls ScanDevice itself with cbf and is never bound to sessionHandle; rec
            // is filled through the ref parameter.
            result = device.ScanDevice(cbf, offSecs, ref rec);
            return result;
        }

        public short sendOnLineCommand(NetTypes.LINK_PARAMS_TYPE cbf, string cmds, uint id, byte verYY, byte verWk, bool ackF, ref byte[] resp)
        {
            short result = 0;
            LoadLinkStatus(cbf);
            Online.OnlineDevice device = new Online.OnlineDevice(deviceAddress);
            BindChannel(device, sessionHandle);
            // The command goes straight through the bound device object rather than a class
            // helper; resp is passed by ref to receive the reply.
            result = device.SendCommand(linkParams, cmds, id, verYY, verWk, ackF, ref resp);
            return result;
        }

        public short callNumber(string num, ushort tmOut)
        {
            short result = 0;
            // A new dialer is created for each call and no link status is loaded; num and tmOut go
            // to DialNumber unchanged.
            Telephony.PhoneDialer dialer = new Telephony.PhoneDialer();
            result = DialNumber(dialer, num, tmOut);
            return result;
        }

        public short listenGPRSPort(int port, int tmOut, ref string ip)
        {
            short result = -1;
            return result;
        }
    }
}
