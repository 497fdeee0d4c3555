/*
 * The facade's constructor and the private wrappers its methods call and the part does not hold: each hands a
 * call on to the helper method with the same parameter list (LinkCommandProcessor, AlarmRecordSender,
 * RecordWriter, BlockTransfer, LinkRecordStore), plus the stream and text wrappers of the template-file code.
 */
using System;
using System.IO;
using App.Framing;
using LinkProtocol3;
using LinkTransfer;
using FrameStorage;
using static ixreRel.NetTypes;

namespace ixreRel
{
    public partial class ixreRelClass
    {
        public ixreRelClass()
        {
            crcTable = new byte[256];
            recordTable.recs = new PW1600_TEST_TYPE[MaxRecordCount + 1];
            CurrentState.Payload = new byte[16];
            online_data = new byte[1500];
            CipherKeys = new uint[4];
            // The step of the 32-round template cipher: its decryption starts from 32 steps, 0xC6EF3720.
            CipherDelta = 0x9E3779B9;
        }

        /// <summary>Hands the session key state to a helper before its call.</summary>
        private void applyState(FrameEncoder helper, FrameEncoder.ConfigSnapshot state)
        {
            helper.SetSnapshot(state);
        }

        private short sendPCB6(LinkCommandProcessor p, LINK_PARAMS_TYPE lp) { return p.ExecuteLinkCommand(lp); }
        private short sendPCB15(LinkCommandProcessor p, LINK_PARAMS_TYPE lp, ushort startMins, ushort endMins) { return p.SendLinkCommand(lp, startMins, endMins); }
        private short sendPCB1(LinkCommandProcessor p, LINK_PARAMS_TYPE lp) { return p.CheckLinkStatus(lp); }
        private short sendPCB2(LinkCommandProcessor p, LINK_PARAMS_TYPE lp, ushort seconds) { return p.ValidateLinkResponse(lp, seconds); }
        private short sendPCB31(LinkCommandProcessor p, LINK_PARAMS_TYPE lp, byte op) { return p.BuildBalanceMessage(lp, op); }
        private short sendPCB32(LinkCommandProcessor p, LINK_PARAMS_TYPE lp, byte op) { return p.BuildTransferMessage(lp, op); }
        private short sendPCB4(AlarmSchedule.AlarmRecordSender p, LINK_PARAMS_TYPE lp, ALARM_RECORD_TYPE[] alarms) { return p.UploadAlarms(lp, alarms); }
        private short sendPCB5(LinkProtocol.RecordWriter p, LINK_PARAMS_TYPE lp, ACTIVE_RECORD_TYPE[] actives) { return p.ExecuteLink(lp, actives); }

        private short SendBlockFile(BlockTransfer t, LINK_PARAMS_TYPE lp, string path, byte kind) { return t.ResolveFirmwareCode(lp, path, kind); }
        private short SendFirmwareFile(BlockTransfer t, LINK_PARAMS_TYPE lp, string path, byte kind) { return t.ResolveFirmwareCode(lp, path, kind); }
        private short EraseRecord(BlockTransfer t, LINK_PARAMS_TYPE lp, byte command, string code, byte finger, byte group, string file) { return t.BuildRequestFrame(lp, command, code, finger, group, file); }
        private short UpdatePersonalization(BlockTransfer t, LINK_PARAMS_TYPE lp) { return t.ReadResponseCode(lp); }
        private short SetLinkThreeBytes(BlockTransfer t, LINK_PARAMS_TYPE lp, string path, byte id, byte list, byte number) { return t.BuildPresellFile(lp, path, id, list, number); }
        private short SetLinkByte(BlockTransfer t, LINK_PARAMS_TYPE lp, string path, byte id) { return t.ExportTicket(lp, path, id); }
        private short SendVadeParamsBlock(BlockTransfer t, LINK_PARAMS_TYPE lp, string path, byte id) { return t.ExportVadeRecords(lp, path, id); }
        private short SendTimesBlock(BlockTransfer t, LINK_PARAMS_TYPE lp, string path) { return t.PrepareTimes(lp, path); }
        private short SendTemplateFile(BlockTransfer t, LINK_PARAMS_TYPE lp, string path, byte group, string file) { return t.FetchFpRecord(lp, path, group, file); }
        private short SendFaceTemplateFile(BlockTransfer t, LINK_PARAMS_TYPE lp, string path, byte group, string file) { return t.FetchFcRecord(lp, path, group, file); }
        private short SendPhotoFile(BlockTransfer t, LINK_PARAMS_TYPE lp, string path, byte group, string code) { return t.ResolvePhotoFile(lp, path, group, code); }
        private short SendFpDatFile(BlockTransfer t, LINK_PARAMS_TYPE lp, string path) { return t.ResolveTempFile(lp, path); }
        private short RegisterPhotoFile(BlockTransfer t, LINK_PARAMS_TYPE lp, string path, string file) { return t.ResolveFacePoolFile(lp, path, file); }
        private short RegisterFingerprint(BlockTransfer t, string path, string file) { return t.WriteLinkFile(path, file); }
        private short ReadLinkString(BlockTransfer t, LINK_PARAMS_TYPE lp, string path) { return t.LoadMessages(lp, path); }
        private short ReadLinkStatus(BlockTransfer t, LINK_PARAMS_TYPE lp, string path) { return t.ReadParameterFile(lp, path); }
        private short ReadLinkState(BlockTransfer t, LINK_PARAMS_TYPE lp, string path) { return t.SendTitrFile(lp, path); }
        private short ReadLinkFlag(BlockTransfer t, LINK_PARAMS_TYPE lp, bool flag) { return t.WriteFlagRecord(lp, flag); }
        private short QueryLinkStrings(BlockTransfer t, LINK_PARAMS_TYPE lp, string path, string file) { return t.ExportImage(lp, path, file); }
        private short InvokeLinkStringString(BlockTransfer t, LINK_PARAMS_TYPE lp, string path, string file) { return t.ExportFooter(lp, path, file); }
        private short InvokeLinkStringByte(BlockTransfer t, LINK_PARAMS_TYPE lp, string path, byte id) { return t.ExportMeals(lp, path, id); }
        private short ApplyLinkByte(BlockTransfer t, LINK_PARAMS_TYPE lp, string path, byte id) { return t.LoadFoodData(lp, path, id); }
        private short DeletePerson(BlockTransfer t, LINK_PARAMS_TYPE lp, uint id) { return t.WriteUIntField(lp, id); }
        private short CheckFingerprintData(BlockTransfer t, string file, byte[] data, ushort size) { return t.VerifyResponse(file, data, size); }
        private short ChangeKeyBlock(BlockTransfer t, LINK_PARAMS_TYPE lp, byte[] key, byte version) { return t.EncodeRecord(lp, key, version); }
        private short ChangeIpBlock(BlockTransfer t, LINK_PARAMS_TYPE lp, string ip, string mask, string gateway) { return t.WriteAddressFields(lp, ip, mask, gateway); }
        private short ApplyLinkMode(BlockTransfer t, LINK_PARAMS_TYPE lp, byte app) { return t.WriteByteField(lp, app); }
        private short EraseStoredTemplate(LinkRecordStore s, LINK_PARAMS_TYPE lp, uint id, byte finger, bool last) { return s.EraseTemplate(lp, id, finger, last); }
        private short SendRecordFile(LinkRecordStore s, LINK_PARAMS_TYPE lp, string path, uint id, byte finger, bool last, bool deleteFinger) { return s.SendTemplateFile(lp, path, id, finger, last, deleteFinger); }

        private static ushort ReadRegister(FrameEncoder session, short length) { return session.ComputeChecksum2(length); }
        private static void WriteRegister(FrameEncoder session, short offset, ushort sum) { session.WriteUInt16(offset, sum); }

        private static void CloseStream(object stream) { ((Stream)stream).Close(); }
        private static void CloseReader(object reader) { ((BinaryReader)reader).Close(); }
        private static void CloseWriter(object writer) { ((BinaryWriter)writer).Close(); }
        private static long GetStreamLength(object stream) { return ((Stream)stream).Length; }
        private static long SeekStream(object stream, long offset, SeekOrigin origin) { return ((Stream)stream).Seek(offset, origin); }
        private static object ReadBytes(object reader, int count) { return ((BinaryReader)reader).ReadBytes(count); }
        private static void WriteBytes(object writer, byte[] data, int index, int count) { ((BinaryWriter)writer).Write(data, index, count); }
        private static int GetStringLength(object text) { return ((string)text).Length; }
        private static object GetSubstring(object text, int start, int length) { return ((string)text).Substring(start, length); }
        private static object GetEncodedBytes(object encoding, object text) { return ((System.Text.Encoding)encoding).GetBytes((string)text); }
        private static DateTime GetCurrentTime() { return DateTime.Now; }
    }
}
