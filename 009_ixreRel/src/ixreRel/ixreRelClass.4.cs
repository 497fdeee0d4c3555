/*
 * Forwards device link operations to short-lived helper objects and returns each helper's short
 * status code. Each public method builds a fresh helper (LinkDriver, BlockTransfer,
 * LinkRecordStore or TapiCallDialer) bound to deviceAddress. Most first call LoadLinkStatus(cbf),
 * hand the helper the CurrentState snapshot, and then pass linkParams on. Template reads and
 * writes go through ReadDeviceStatus, which caches the device's hardware type, system number and
 * version in device_stat and so decides which of two helper routines handles the data. The
 * template list exports differ mainly in the mode byte given to the transfer.
 */
using System;
using System.IO.Ports;
using System.Runtime.CompilerServices;
using System.Timers;
using Dialer;
using FrameStorage;
using LinkProtocol2;
using LinkTransfer;
using SerialDeviceLink;

namespace ixreRel
{
    public partial class ixreRelClass
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short off_onLine(NetTypes.LINK_PARAMS_TYPE cbf)
        { short Res;
            byte[] payLoad;
            LinkDriver driver;
            Res = 0;
            // LoadLinkStatus(cbf) runs before the driver is built, so the linkParams passed below
            // come after it for this call rather than from an earlier one.
            LoadLinkStatus(cbf);
            driver = new LinkDriver(deviceAddress);
            payLoad = new byte[4];
            driver.SetSnapshot(CurrentState);
            // The four-byte payload is freshly zeroed and sent with all numeric arguments 0; the
            // result is whatever status the driver returns.
            Res = driver.send_command(linkParams, 0, 0, 0, payLoad, 0, 0, false);
            return Res;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void setGlobalOnLine(NetTypes.LINK_PARAMS_TYPE cbf, bool onF, byte offSecs, byte sysNo)
        {
            LinkDriver driver;
            driver = new LinkDriver(deviceAddress);
            driver.SetSnapshot(CurrentState);
            // Nothing is returned, so a caller cannot see whether setting the on-line state
            // succeeded.
            driver.SetGlobalOnLine(cbf, onF, offSecs, sysNo);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short scanDevice(NetTypes.LINK_PARAMS_TYPE cbf, byte offSecs, ref byte[] rec)
        { short res;
            LinkDriver driver;
            res = 0;
            driver = new LinkDriver(deviceAddress);
            // Unlike its neighbours, this neither calls LoadLinkStatus nor sets the snapshot, and
            // it passes the caller's cbf straight to the driver; rec is filled through the ref
            // argument.
            res = driver.BuildDeviceReport(cbf, offSecs, ref rec);
            return res;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short sendOnLineCommand(NetTypes.LINK_PARAMS_TYPE cbf, String cmds, uint id, byte verYY, byte verWk, bool ackF, ref byte[] resp)
        { LinkDriver driver;
            short res;
            res = 0;
            LoadLinkStatus(cbf);
            driver = new LinkDriver(deviceAddress);
            driver.SetSnapshot(CurrentState);
            // The device's answer comes back through resp, while the short return value only
            // carries the status.
            res = driver.BuildRequestPacket(linkParams, cmds, id, verYY, verWk, ackF, ref resp);
            return res;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short callNumber(String num, ushort tmOut)
        {
            short res;
            TapiCallDialer dialer;
            res = 0;
            dialer = new TapiCallDialer();
            // The dial timeout is passed through unchanged, and the dialer's status is returned as
            // is.
            res = dialer.DialNumber(num, tmOut);
            return res;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short listenGPRSPort(Int32 port, Int32 tmOut, ref string ip)  
        {   short res=-1;
            return res;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short get_pw16xx_templates_list(NetTypes.LINK_PARAMS_TYPE cbf, String fPath, Boolean allF, byte grp, ref UInt16 records)
        {
            byte dat;
            String dummyPath;
            short res;
            BlockTransfer transfer;
            res = 0;

            dummyPath = "";

            LoadLinkStatus(cbf);
            transfer = new BlockTransfer(deviceAddress);
            transfer.SetSnapshot(CurrentState);

            // Selects the export mode: allF true gives mode 1 and false gives mode 3, so a
            // group-limited request with allF = false reaches ExportFpsRecords with dat = 3 and
            // grp as given.
            if (allF == true)
                dat = 1;
            else
                dat = 3;

            // records is updated through ref by the transfer, and fPath is passed through for
            // ExportFpsRecords.
            res = transfer.ExportFpsRecords(linkParams, fPath, dat, grp, dummyPath, ref records);

            return res;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short get_faces_list(NetTypes.LINK_PARAMS_TYPE cbf, string fPath, bool allF, byte grp, ref UInt16 records)
        {
            byte dat;
            String dummyPath;
            short res;
            BlockTransfer transfer;
            res = 0;

            dummyPath = "";
            // No LoadLinkStatus or SetSnapshot precedes this transfer, and RunFcsTransfer receives
            // cbf itself instead of linkParams.
            transfer = new BlockTransfer(deviceAddress);

            if (allF == true)
                dat = 1;
            else
                dat = 3;

            res = transfer.RunFcsTransfer(cbf, fPath, dat, grp, dummyPath, ref records);

            return res;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short get_pw1410_templates_list(NetTypes.LINK_PARAMS_TYPE cbf, ref UInt16 records, ref UInt32[] recs)
        {
            short res = 0;
            LinkRecordStore recordStore;

            LoadLinkStatus(cbf);
            recordStore = new LinkRecordStore(deviceAddress);
            recordStore.SetSnapshot(CurrentState);
            // records receives the count and recs the entries, both filled through ref.
            res = recordStore.ParseRecord(linkParams, ref records, ref recs);
            return res;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short get_this_id_templatesNo(NetTypes.LINK_PARAMS_TYPE cbf, UInt32 id, ref byte templatesNo)
        {
            LinkRecordStore recordStore;
           short res;
            res = 0;
            LoadLinkStatus(cbf);
            recordStore = new LinkRecordStore(deviceAddress);
            recordStore.SetSnapshot(CurrentState);
            // The template count for the given id comes back in templatesNo, and res is the link
            // status.
            res = recordStore.ReadEntryResult(linkParams, id, ref templatesNo);
            return res;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short get_this_id_templates(NetTypes.LINK_PARAMS_TYPE cbf0, UInt32 id, byte templatesNo, ref byte[] templates, Boolean lastIdF)
        {
            short res;
            Boolean oldVersion;
            LinkRecordStore recordStore;

            res = 0;
            oldVersion = false;
            LoadLinkStatus(cbf0);
            recordStore = new LinkRecordStore(deviceAddress);
            recordStore.SetSnapshot(CurrentState);
            // The version check must succeed before any template data is read, and a nonzero
            // status from it is returned without touching templates.
            res = ReadDeviceStatus(cbf0, ref oldVersion);

            if (res == 0)
            {
                // A true oldVersion means the cached version year is below 96, which sends the
                // read through EncodeRecordPayload; otherwise CopyPayloadBytes is used.
                if (oldVersion)
                    res = recordStore.EncodeRecordPayload(linkParams, id, templatesNo, ref templates, lastIdF);
                else
                    res = recordStore.CopyPayloadBytes(linkParams, id, templatesNo, ref templates, lastIdF);
            }

            return res;
        }
        /*************************************************************************/
        [MethodImpl(MethodImplOptions.NoInlining)]
        private short ReadDeviceStatus(NetTypes.LINK_PARAMS_TYPE deviceParams, ref Boolean oldVersion)
        {
            short Res;
            NetTypes.PW_STATUS_TYPE stat;
            DeviceLinkSession session;

            Res = 0;
            // oldVersion is cleared first so that every early return leaves it false unless a
            // version year below 96 is found.
            oldVersion = false;

            // For a hwType above 5 the method returns success without querying or caching, so
            // callers take the CopyPayloadBytes or SendTemplates path.
            if (deviceParams.hwType > 5)
            {
                return 0;
            }

            // Cache hit: valid equal to 96 marks device_stat as filled, and the hardware type and
            // system number must both match, so switching to another device forces a fresh query.
            if ((device_stat.valid == 96) && (device_stat.hwType == deviceParams.hwType) && (device_stat.SystemNumber == deviceParams.sysNo))
            {
                if (device_stat.VersionYear < 96)
                {
                    oldVersion = true;
                }
                return 0;
            }

            // The stat arrays are sized before the query: seven bytes for dateTime, three each for
            // ver and biosVer, and five group codes.
            stat = new NetTypes.PW_STATUS_TYPE();
            stat.dateTime = new byte[7];
            stat.ver = new byte[3];
            stat.biosVer = new byte[3];
            stat.grpCodes = new UInt16[5];

            session = new DeviceLinkSession();
            Res = session.ProcessRequest(deviceParams, false, ref stat);/*w stat wyniki testu*/

            // On a failed query device_stat is left unchanged, so the next call retries the query.
            if (Res != 0)
            {
                return Res;
            }

            // The cache is refreshed only after a successful query; the three version bytes are
            // kept so later calls for the same device can skip the session.
            device_stat.valid = 96;
            device_stat.hwType = deviceParams.hwType;
            device_stat.SystemNumber = deviceParams.sysNo;
            device_stat.VersionYear = stat.ver[0];
            device_stat.VersionWeek = stat.ver[1];
            device_stat.VersionDay = stat.ver[2];

            // For example, a ver[0] of 95 sets oldVersion, while 96 or higher leaves it false.
            if (device_stat.VersionYear < 96)
            {
                oldVersion = true;
            }

            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short send_this_id_templates(NetTypes.LINK_PARAMS_TYPE cbf0, uint id, byte templatesNo, byte[] templates, bool lastIdF)
        {
            Boolean oldVersion;
           short res;
            LinkRecordStore recordStore;

            oldVersion = false;
            res = 0;
            LoadLinkStatus(cbf0);
            recordStore = new LinkRecordStore(deviceAddress);
            recordStore.SetSnapshot(CurrentState);
            // Same version gate as the read path: SendEncodedTemplates for a version year below
            // 96, SendTemplates otherwise, and nothing is sent if the status read fails.
            res = ReadDeviceStatus(cbf0, ref oldVersion);

            if (res == 0)
            {
                if (oldVersion)
                    res = recordStore.SendEncodedTemplates(linkParams, id, templatesNo, templates, lastIdF);
                else
                    res = recordStore.SendTemplates(linkParams, id, templatesNo, templates, lastIdF);
            }

            return res;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short get_templates_list(NetTypes.LINK_PARAMS_TYPE cbf, string fPath, Boolean allF, byte grp, ref UInt16 records)
        {
            short res;
            LoadLinkStatus(cbf);
            // linkParams loaded from cbf is passed on as the new cbf, and
            // get_pw16xx_templates_list calls LoadLinkStatus again with it.
            res = get_pw16xx_templates_list(linkParams, fPath, allF, grp, ref records);
            return res;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short get_new_templates_list(NetTypes.LINK_PARAMS_TYPE cbf, string fPath, byte grp, ref UInt16 records)
        {
            short Res = 0;
            byte dat;
            String dummyPath;
            BlockTransfer transfer;
            dummyPath = "";

            LoadLinkStatus(cbf);
            transfer = new BlockTransfer(deviceAddress);
            transfer.SetSnapshot(CurrentState);
            // Mode 2 is used here, set apart from the 1 and 3 that get_pw16xx_templates_list
            // chooses from allF.
            dat = 2;

            Res = transfer.ExportFpsRecords(linkParams, fPath, dat, grp, dummyPath, ref records);

            return Res;
        }
    }
}
