/*
 * Encodes a list of active records (day of week, start, end) into a link frame and sends it,
 * returning a status code. Transmit checks a feature flag and the link parameters, then formatInfo
 * picks one of two layouts by hardware support: a count-prefixed little-endian list, or a fixed
 * 35-slot big-endian table. Both layouts write into the shared Buffer2 before SendPending,
 * ParseResponseFrame and Shutdown run in that order.
 */
using BlockTransfer;
using ixreRel.NetTypes;

namespace RecordLinkMessaging
{
    internal class RecordPacketBuilder : DateCodec
    {
        private const ushort PROT_IP = (ushort)35;
        private const byte PROT_IP_MODE_MULTICAST = 5;
        private const byte PROT_IP_MODE_BROADCAST = 12;

        /// <summary>
        /// Writes a 4-byte prefix and then 5 bytes per record, so 3 records give infoStrIdx = 4 +
        /// 15 = 19. The checksum goes right after those bytes.
        /// </summary>
        private void formatProtInfo(ACTIVE_RECORD_TYPE[] src)
        {
            if (FeatureFlags.FeatureFlags.IsFeatureEnabled(196)) return;
            ushort protInfoCnt = (ushort)src.Length;
            short infoStrIdx = (short)(4 + protInfoCnt * 5);
            short dataIdx = 0;
            BuildHeader2(ref dataIdx, infoStrIdx, 35, 1);
            ((byte[])Buffer2)[BaseOffset + 12] = 1;
            ((byte[])Buffer2)[dataIdx] = 96; //  '`'
            ((byte[])Buffer2)[dataIdx + 1] = 0x61; //  'a'
            ((byte[])Buffer2)[dataIdx + 2] = (byte)(protInfoCnt % 256); //  write protocol cnt
            ((byte[])Buffer2)[dataIdx + 3] = (byte)(protInfoCnt / 256);
            // If the first record has day 0, the whole prefix, including the count, is zeroed.
            // This line requires at least one record.
            if (src[0].dayOfWeek == 0) {
                ((byte[])Buffer2)[dataIdx] = 0;
                ((byte[])Buffer2)[dataIdx + 1] = 0;
                ((byte[])Buffer2)[dataIdx + 2] = 0;
                ((byte[])Buffer2)[dataIdx + 3] = 0;
            }
            for (ushort i = 0; i < protInfoCnt; i++) {
                ((byte[])Buffer2)[dataIdx + 4 + i * 5] = src[i].dayOfWeek; //  write info id
                ((byte[])Buffer2)[dataIdx + 4 + i * 5 + 1] = (byte)(src[i].start % 256);
                ((byte[])Buffer2)[dataIdx + 4 + i * 5 + 2] = (byte)(src[i].start / 256);
                ((byte[])Buffer2)[dataIdx + 4 + i * 5 + 3] = (byte)(src[i].end % 256);
                ((byte[])Buffer2)[dataIdx + 4 + i * 5 + 4] = (byte)(src[i].end / 256);
            }
            dataIdx += infoStrIdx;
            ushort checksum = ComputeChecksum2(infoStrIdx);
            WriteUInt16(dataIdx, checksum);
        }
        /// <summary>
        /// The table is 2 header bytes plus 35 slots of 4 bytes, which is 142 bytes, the value of
        /// articleLen.
        /// </summary>
        private void formatScheduleInfo(ACTIVE_RECORD_TYPE[] src)
        {
            if (FeatureFlags.FeatureFlags.IsFeatureEnabled(200)) return;
            ushort srcCnt = (ushort)src.Length;
            short articleLen = 142;
            short dataIdx = 0;
            WriteFrame(35, articleLen, ref dataIdx);
            if (src[0].dayOfWeek != 0) {
                ((byte[])Buffer2)[dataIdx] = 18;
                ((byte[])Buffer2)[dataIdx + 1] = 52;
            }
            else {
                ((byte[])Buffer2)[dataIdx] = 0;
                ((byte[])Buffer2)[dataIdx + 1] = 0;
            }
            //  clear all slots
            for (ushort j = 0; j < 35; j++) {
                ((byte[])Buffer2)[dataIdx + 2 + j * 4] = 0;
                ((byte[])Buffer2)[dataIdx + 2 + j * 4 + 1] = 0;
                ((byte[])Buffer2)[dataIdx + 2 + j * 4 + 2] = 0;
                ((byte[])Buffer2)[dataIdx + 2 + j * 4 + 3] = 0;
            }
            byte cnt = 0, day, lastDay = 0;
            for (ushort j = 0; j < srcCnt; j++) {
                if (src[j].dayOfWeek == 0) continue;
                // Day 7 is stored in row 0, and records with day 0 were skipped just above.
                if (src[j].dayOfWeek != 7) day = src[j].dayOfWeek; else day = 0;
                // The slot counter resets only when the day differs from the previous record's
                // day. Records for one day must therefore be adjacent to fill consecutive slots.
                if (day != lastDay) {
                    lastDay = day;
                    cnt = 0;
                }
                // Each day row is 20 bytes, or 5 slots. Day 3's third record lands at 3*20 + 2*4 =
                // 68.
                short slotIdx = (short)(day * 20 + cnt * 4);
                ((byte[])Buffer2)[dataIdx + 2 + slotIdx] = (byte)(src[j].start / 256); //  msB
                ((byte[])Buffer2)[dataIdx + 2 + slotIdx + 1] = (byte)(src[j].start % 256); //  lsB
                ((byte[])Buffer2)[dataIdx + 2 + slotIdx + 2] = (byte)(src[j].end / 256);
                ((byte[])Buffer2)[dataIdx + 2 + slotIdx + 3] = (byte)(src[j].end % 256);
                cnt++;
            }
            ushort checksum = ComputeChecksum(articleLen);
            dataIdx += articleLen;
            ((byte[])Buffer2)[dataIdx] = (byte)(checksum / 256);
            ((byte[])Buffer2)[dataIdx + 1] = (byte)(checksum % 256);
            ((byte[])Buffer2)[dataIdx + 2] = 0xFF;
            ((byte[])Buffer2)[dataIdx + 3] = 0xFF;
        }
        private void formatInfo(ACTIVE_RECORD_TYPE[] src)
        {
            if (!IsSupportedHardware()) {
                formatScheduleInfo(src);
            }
            else {
                formatProtInfo(src);
            }
        }
        public short Transmit(LINK_PARAMS_TYPE args, ACTIVE_RECORD_TYPE[] data)
        {
            // With flag 204 on, nothing is sent and 1003 is returned.
            if (FeatureFlags.FeatureFlags.IsFeatureEnabled(204)) {
                return (short)1003;
            }
            // LinkParams must be set here, before the checks below, because they read sysNo from
            // it.
            LinkParams = args;
            if (!DNH1IQGoR()) {
                return (short)2017;
            }
            if (!CheckLinkParams(((LINK_PARAMS_TYPE)LinkParams).sysNo, false) || !CheckChannelType(((LINK_PARAMS_TYPE)LinkParams).sysNo, true)) {
                return (short)1003;
            }
            formatInfo(data);
            SendPending();
            // The response is parsed only after the frame from formatInfo has been sent.
            // StatusCode, returned below, is read after Shutdown.
            ParseResponseFrame(true, ((LINK_PARAMS_TYPE)LinkParams).maxRetry, 35, 0, 1);
            Shutdown();
            return StatusCode;
        }
    }
}
