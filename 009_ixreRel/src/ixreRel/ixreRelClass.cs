/*
 * Sends commands to a linked device and keeps a per-system cache of firmware version and
 * encryption setting. Most public send methods first call LoadLinkStatus, which copies the
 * caller's link parameters into the shared linkParams field and fills in the version and
 * encryption flag. These values come from recordTable when the system number is known, or else
 * from one query to the device whose answer is then cached. Each send builds a fresh command
 * processor for deviceAddress, applies the CurrentState snapshot to it and hands it to a sendPCB
 * helper. testLink always queries the device and refreshes the cached encryption value through
 * ApplyEncryptionToRecords.
 */
using System;
using Microsoft.Win32;
using static ixreRel.NetTypes;
using System.Windows.Forms;

namespace ixreRel
{
    public partial class ixreRelClass
    {
        const System.UInt16 ChannelCodeA = 68;
        const System.UInt16 MN_IXREREL_RECEIVE_RESPONSE_TYPE = 69;
        const System.UInt16 ChannelCodeC = 70;
        /// <summary>
        /// Caps recordTable.RecordCount, so the cache grows by one entry per new system number only
        /// until this many entries exist.
        /// </summary>
        const System.Int16 MaxRecordCount = 200;
        private System.UInt32 elapsedTicks;
        private string filePath;
        private System.UInt16 TemplateOffset;
        private System.UInt16 Checksum;
        private byte[] crcTable;
        private System.UInt16 DataLength;
        private System.UInt32 CipherDelta;
        private System.UInt32[] CipherKeys;
        public byte[] online_data;
        public FRAME_A_HEADER_TYPE online_hdr;
        public ONLINE_FRAME_PARAMS online_pars;
        /// <summary>
        /// Cache keyed by SystemNumber, searched linearly up to RecordCount; each entry keeps the
        /// version bytes and encryption setting last read for that system.
        /// </summary>
        private PW1600_TEST_ARRAY recordTable;
        /// <summary>
        /// Working copy of the caller's link parameters, filled by LoadLinkStatus and then passed
        /// to the sendPCB helpers; each such call overwrites it.
        /// </summary>
        private LINK_PARAMS_TYPE linkParams;
        public DEVICE_TEST_RESULT device_stat;
        /// <summary>
        /// Configuration that applyState gives to every newly created command processor before it
        /// sends.
        /// </summary>
        private App.Framing.FrameEncoder.ConfigSnapshot CurrentState;
        private byte encryptMode;
        private byte deviceAddress;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ApplyEncryptionToRecords(System.UInt16 _sysNo, byte _encDisable)
        {
            short j, nos;

            // Updates the entry for _sysNo, or appends a new one at index RecordCount; for
            // example, with RecordCount 3 and no match, the entry goes to recs[3] and the count
            // becomes 4.
            nos = recordTable.RecordCount;
            for (j = 0; j < nos; j++)
            {
                if (recordTable.recs[j].SystemNumber == _sysNo)
                {
                    recordTable.recs[j].encDisable = _encDisable;
                    return;
                }
            } //for j

            // The new entry is written first, and RecordCount only advances while it is below
            // MaxRecordCount.
            recordTable.recs[nos].SystemNumber = _sysNo;
            recordTable.recs[nos].encDisable = _encDisable;

            if (recordTable.RecordCount >= MaxRecordCount)
                return;

            recordTable.RecordCount++;
        } //ApplyEncryptionToRecords

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void LoadLinkStatus(LINK_PARAMS_TYPE cbf0)
        {
            short i, nos, res;
            PW_STATUS_TYPE stat;
            SerialDeviceLink.DeviceLinkSession session;

            // Starts from the caller's parameters with encryption off, so every early return below
            // leaves encryptF false.
            linkParams = cbf0;
            linkParams.encryptF = false;

            // Only hardware types 8, 9, 13, 14, 15 and 16 get version and encryption data; for any
            // other type linkParams stays the caller's copy with encryption off.
            if (!(linkParams.hwType == 8 || linkParams.hwType == 9 || linkParams.hwType == 13
                || linkParams.hwType == 14 || linkParams.hwType == 15 || linkParams.hwType == 16))
                return;

            // Channel type 10 is skipped in the same way, with encryption left off.
            if (cbf0.chType == 10)
                return;

            res = 0;
            // The status record's arrays are allocated before ProcessRequest fills them; ver
            // supplies the three version bytes stored below.
            stat = new PW_STATUS_TYPE();
            stat.dateTime = new byte[7];
            stat.ver = new byte[3];
            stat.biosVer = new byte[3];
            stat.grpCodes = new UInt16[5];

            nos = recordTable.RecordCount;
            // A cached entry for this system number answers without contacting the device.
            for (i = 0; i < nos; i++)
            {
                if (recordTable.recs[i].SystemNumber == cbf0.sysNo)
                {
                    linkParams.verYY = recordTable.recs[i].VersionYear;
                    linkParams.verWk = recordTable.recs[i].VersionWeek;
                    linkParams.verDD = recordTable.recs[i].VersionDay;
                    // A stored value of 0x60 turns encryption off; any other value turns it on.
                    linkParams.encryptF = recordTable.recs[i].encDisable != 0x60;
                    return;
                }
            }

            session = new SerialDeviceLink.DeviceLinkSession();
            // Unknown system: the device is queried once, without a beep; on a nonzero result
            // nothing is cached and encryption stays off.
            res = session.ProcessRequest(cbf0, false, ref stat);
            if (res != 0)
                return;

            // The reply is stored in the slot at RecordCount, so the next call for this system
            // number is answered from the cache.
            recordTable.recs[nos].VersionYear = stat.ver[0];
            recordTable.recs[nos].VersionWeek = stat.ver[1];
            recordTable.recs[nos].VersionDay = stat.ver[2];
            linkParams.verYY = recordTable.recs[nos].VersionYear;
            linkParams.verWk = recordTable.recs[nos].VersionWeek;
            linkParams.verDD = recordTable.recs[nos].VersionDay;
            recordTable.recs[nos].SystemNumber = cbf0.sysNo;
            recordTable.recs[nos].encDisable = stat.link_enc_disable;

            // The count is capped at MaxRecordCount, as in ApplyEncryptionToRecords.
            if (recordTable.RecordCount < MaxRecordCount)
                recordTable.RecordCount++;

            linkParams.encryptF = stat.link_enc_disable != 0x60;
        } //LoadLinkStatus

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short testLink(LINK_PARAMS_TYPE cbf0, bool playBeep, ref PW_STATUS_TYPE stat)
        {
            short res = 0;
            SerialDeviceLink.DeviceLinkSession dll = new SerialDeviceLink.DeviceLinkSession();

            // Always contacts the device, even when the system number is already cached.
            res = dll.ProcessRequest(cbf0, playBeep, ref stat);
            // Result 2039 is treated like 0 for caching, and both are returned to the caller
            // unchanged.
            if (res != 0 && res != 2039)
                return res;

            // For the supported hardware types, the device's encryption setting updates or creates
            // the cache entry so later sends see the fresh value; only the encryption field is
            // written here.
            if (cbf0.hwType == 8 || cbf0.hwType == 9 || cbf0.hwType == 13
                || cbf0.hwType == 14 || cbf0.hwType == 15 || cbf0.hwType == 16)
                ApplyEncryptionToRecords(cbf0.sysNo, stat.link_enc_disable);

            return res;

        } //testLink

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short sendTime(LINK_PARAMS_TYPE cbf0)
        {
            short res = 0;
            LinkProtocol3.LinkCommandProcessor xNetEnc;
            short result;

            // Must run before the processor is built, so that linkParams carries the cached
            // version and encryption flag.
            LoadLinkStatus(cbf0);

            // A new processor is created per call and receives the shared CurrentState before it
            // sends.
            xNetEnc = new LinkProtocol3.LinkCommandProcessor(deviceAddress);
            applyState(xNetEnc, CurrentState);

            res = sendPCB6(xNetEnc, linkParams);

            result = res;
            return result;
        } //sendTime

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short sendGprsTimes(LINK_PARAMS_TYPE cbf0, UInt16 _startMins, UInt16 _endMins)
        {
            short res = 0;
            LinkProtocol3.LinkCommandProcessor xNetEnc;
            short result;

            res = 0;
            LoadLinkStatus(cbf0);

            xNetEnc = new LinkProtocol3.LinkCommandProcessor(deviceAddress);
            applyState(xNetEnc, CurrentState);

            // _startMins and _endMins are passed through unchanged to sendPCB15 together with the
            // loaded linkParams.
            res = sendPCB15(xNetEnc, linkParams, _startMins, _endMins);

            result = res;
            return result;
        } //sendGprsTimes



        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short send_AT_command(LINK_PARAMS_TYPE cbf0, string atCmd,
                                        byte toSecs, byte profileNo, char chargeCode,
                                        ref byte[] resp,
                                        string etebarPreStr,
                                        string etebarPostStr)
        {
            short res = 0;
            LinkProtocol3.LinkCommandProcessor xNetEnc;

            res = 0;
            short result;

            // No LoadLinkStatus call here: cbf0 goes to the processor as given, with its own
            // version and encryption fields.
            xNetEnc = new LinkProtocol3.LinkCommandProcessor(deviceAddress);
            applyState(xNetEnc, CurrentState);

            // resp is passed by reference, so ProcessTextCommand can replace the caller's array.
            res = xNetEnc.ProcessTextCommand(cbf0,
                               atCmd, toSecs, profileNo, chargeCode,
                               ref resp,
                               etebarPreStr,
                               etebarPostStr);

            result = res;

            return result;
        } //send_AT_command

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short send_gsm_credit_profile(LINK_PARAMS_TYPE cbf0, byte _operator)
        {
            short res = 0;
            LinkProtocol3.LinkCommandProcessor xNetEnc;
            short result;

            res = 0;
            xNetEnc = new LinkProtocol3.LinkCommandProcessor(deviceAddress);
            applyState(xNetEnc, CurrentState);

            // As in send_gsm_charge_profile, cbf0 is used directly rather than the loaded
            // linkParams.
            res = sendPCB31(xNetEnc, cbf0, _operator);

            result = res;
            return result;
        } //send_gsm_credit_profile

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short send_gsm_charge_profile(LINK_PARAMS_TYPE cbf0, byte _operator)
        {
            short res = 0;
            LinkProtocol3.LinkCommandProcessor xNetEnc;

            short result;

            res = 0;
            xNetEnc = new LinkProtocol3.LinkCommandProcessor(deviceAddress);
            applyState(xNetEnc, CurrentState);

            res = sendPCB32(xNetEnc, cbf0, _operator);

            result = res;
            return result;
        } //send_gsm_charge_profile
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short disconnectGprs(LINK_PARAMS_TYPE cbf0)
        {
            short res = 0;
            LinkProtocol3.LinkCommandProcessor xNetEnc;
            short result;

            res = 0;
            LoadLinkStatus(cbf0);

            xNetEnc = new LinkProtocol3.LinkCommandProcessor(deviceAddress);
            applyState(xNetEnc, CurrentState);

            // Sends with the loaded linkParams, and the helper's result code is returned
            // unchanged.
            res = sendPCB1(xNetEnc, linkParams);

            result = res;
            return result;
        } //disconnectGprs

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short set_repeat_seconds(LINK_PARAMS_TYPE cbf0, UInt16 secs)
        {
            short res = 0;
            LinkProtocol3.LinkCommandProcessor xNetEnc;

            res = 0;
            LoadLinkStatus(cbf0);

            xNetEnc = new LinkProtocol3.LinkCommandProcessor(deviceAddress);
            applyState(xNetEnc, CurrentState);

            // secs goes to sendPCB2, and the result code is returned as is.
            res = sendPCB2(xNetEnc, linkParams, secs);

            return res;
        } //set_repeat_seconds

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short sendAlarms(LINK_PARAMS_TYPE cbf0, ALARM_RECORD_TYPE[] alarms)
        {
            short res = 0;
            AlarmSchedule.AlarmRecordSender xNetEnc;
            short result;

            res = 0;
            LoadLinkStatus(cbf0);

            // Uses an alarm-specific sender type, but keeps the same load, applyState and send
            // order as the other commands.
            xNetEnc = new AlarmSchedule.AlarmRecordSender(deviceAddress);
            applyState(xNetEnc, CurrentState);

            res = sendPCB4(xNetEnc, linkParams, alarms);

            result = res;
            return result;
        } //sendAlarms

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short sendActives(LINK_PARAMS_TYPE cbf0, ACTIVE_RECORD_TYPE[] actives)
        {
            short res = 0;
            LinkProtocol.RecordWriter xNetEnc;
            short result;

            res = 0;
            LoadLinkStatus(cbf0);

            // RecordWriter follows the same order: cached link status, fresh writer, shared state,
            // then sendPCB5 with linkParams.
            xNetEnc = new LinkProtocol.RecordWriter(deviceAddress);
            applyState(xNetEnc, CurrentState);

            res = sendPCB5(xNetEnc, linkParams, actives);

            result = res;
            return result;
        } //sendActives
    } // ixreRel


} // namespace
