/*
 * Encodes active time records into the shared Buffer2 and then runs one link exchange. ExecuteLink
 * stores the settings, checks readiness, and configures and checks the serial channel. Only then
 * does WriteRecords choose a layout: a count-prefixed list of 5-byte little-endian records on
 * recognized hardware, otherwise a fixed 7-day by 5-slot big-endian table. The exchange then runs
 * with the configured retry count, the port is shut and the stored result is returned.
 */
using System;
using System.Runtime.CompilerServices;
using static ixreRel.NetTypes;
namespace LinkProtocol {
    internal class RecordWriter : App.Framing.FrameEncoder {
        public RecordWriter(byte channel) : base(channel)
        {
        }

        #region != 宣告常數 ==
        private const ushort PacketCode = 35;
        private const byte SwitchDelaySeconds = 5;
        private const byte MaxShiftCount = 12;

        #endregion
        #region != 內部函数 ==
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteRecordList(ACTIVE_RECORD_TYPE[] sys_data) {
            Int16 tpoAddr, PT7D153_Unit_Num;
            ushort loopCount, i, checkSum;
            if(FeatureFlags.FeatureFlags.HasFeature(196)) {
                return;
            }
            loopCount = (ushort)sys_data.Length;
            // The payload is a 4-byte prefix plus 5 bytes per record; for 3 records that is 4 + 15
            // = 19.
            PT7D153_Unit_Num = (Int16)(4 + loopCount * 5);
            tpoAddr = 0;
            WriteHeader(ref tpoAddr, PT7D153_Unit_Num, PacketCode, 1);
            Buffer2[BaseOffset + 12] = 1;
            Buffer2[tpoAddr] = 96;
            Buffer2[tpoAddr + 1] = 97;
            // The count is stored low byte first: 300 records give 44 then 1.
            Buffer2[tpoAddr + 2] = (byte)(loopCount % 256);
            Buffer2[tpoAddr + 3] = (byte)(loopCount / 256);
            // A leading day of 0 zeroes the prefix, but the records are still copied. An empty
            // array throws IndexOutOfRangeException here, so at least one record is required.
            if(sys_data[0].dOWk == 0) {
                Buffer2[tpoAddr] = 0;
                Buffer2[tpoAddr + 1] = 0;
                Buffer2[tpoAddr + 2] = 0;
                Buffer2[tpoAddr + 3] = 0;
            }
            for(i = 0; i < loopCount; i++) {
                Buffer2[tpoAddr + 4 + i * 5] = sys_data[i].dOWk;
                // A start of 1234 is written as 210 then 4.
                Buffer2[tpoAddr + 4 + i * 5 + 1] = (byte)(sys_data[i].start % 256);
                Buffer2[tpoAddr + 4 + i * 5 + 2] = (byte)(sys_data[i].start / 256);
                Buffer2[tpoAddr + 4 + i * 5 + 3] = (byte)(sys_data[i].end % 256);
                Buffer2[tpoAddr + 4 + i * 5 + 4] = (byte)(sys_data[i].end / 256);
            }
            tpoAddr += PT7D153_Unit_Num;
            checkSum = ComputeChecksum2(PT7D153_Unit_Num);
            WriteUInt16(tpoAddr, checkSum);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteWeeklyTable(ACTIVE_RECORD_TYPE[] sys_data) {
            Int16 tpoAddr, PT7D153_STxt_Num, offTmp;
            ushort loopCount, recordCount, checkSum;
            byte j, dayIndex, prevDay;
            if(!FeatureFlags.FeatureFlags.HasFeature(200)) {
                return;
            }
            recordCount = (ushort)sys_data.Length;
            // 142 is the two leading bytes plus 35 slots of 4 bytes each (2 + 140).
            PT7D153_STxt_Num = 142;
            tpoAddr = 0;
            WriteBody(PacketCode, PT7D153_STxt_Num, ref tpoAddr);
            if(sys_data[0].dOWk != 0) {
                Buffer2[tpoAddr] = 18;
                Buffer2[tpoAddr + 1] = 52;
            } else {
                Buffer2[tpoAddr] = 0;
                Buffer2[tpoAddr + 1] = 0;
            }
            // 7 days x 5 slots, 4 bytes each
            for(loopCount = 0; loopCount < 35; loopCount++) {
                // Clearing every slot first means unused slots are sent as zeros.
                Buffer2[tpoAddr + 2 + loopCount * 4] = 0;
                Buffer2[tpoAddr + 2 + loopCount * 4 + 1] = 0;
                Buffer2[tpoAddr + 2 + loopCount * 4 + 2] = 0;
                Buffer2[tpoAddr + 2 + loopCount * 4 + 3] = 0;
            }
            j = 0;
            prevDay = 0;
            for(loopCount = 0; loopCount < recordCount; loopCount++) {
                if(sys_data[loopCount].dOWk == 0) {
                    continue;
                }
                // Day 7 maps to index 0 and days 1 to 6 keep their value. The first record for day
                // 3 lands at offset 60, the next at 64.
                if(sys_data[loopCount].dOWk != 7) {
                    dayIndex = sys_data[loopCount].dOWk;
                } else {
                    dayIndex = 0;
                }
                // j resets only when the day changes, so one day's records must be adjacent and at
                // most five; a sixth spills into the next day's first slot.
                if(dayIndex != prevDay) {
                    prevDay = dayIndex;
                    j = 0;
                }
                offTmp = (Int16)(dayIndex * 20 + j * 4);
                // Unlike the list layout, times here are high byte first: 1234 becomes 4 then 210.
                Buffer2[tpoAddr + 2 + offTmp] = (byte)(sys_data[loopCount].start / 256);
                Buffer2[tpoAddr + 2 + offTmp + 1] = (byte)(sys_data[loopCount].start % 256);
                Buffer2[tpoAddr + 2 + offTmp + 2] = (byte)(sys_data[loopCount].end / 256);
                Buffer2[tpoAddr + 2 + offTmp + 3] = (byte)(sys_data[loopCount].end % 256);
                j++;
            }
            // The checksum is taken before tpoAddr moves past the table. It is then written high
            // byte first and followed by two 255 bytes.
            checkSum = ComputeChecksum(PT7D153_STxt_Num);
            tpoAddr += PT7D153_STxt_Num;
            Buffer2[tpoAddr] = (byte)(checkSum / 256);
            Buffer2[tpoAddr + 1] = (byte)(checkSum % 256);
            Buffer2[tpoAddr + 2] = 255;
            Buffer2[tpoAddr + 3] = 255;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteRecords(ACTIVE_RECORD_TYPE[] sys_data) {
            if(!CheckHardwareType()) {
                this.WriteWeeklyTable(sys_data);
            } else {
                this.WriteRecordList(sys_data);
            }
        }
        #endregion
        #region == 公用函数 ==
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Int16 ExecuteLink(LINK_PARAMS_TYPE linkParams, ACTIVE_RECORD_TYPE[] arc) {
            bool isReady;
            // Returns 1003 when feature 204 is set or the channel cannot be configured or is
            // inactive, and 2017 when OpenPort fails; nothing is sent in those cases.
            if(FeatureFlags.FeatureFlags.HasFeature(204)) {
                return 1003;
            }
            LinkParams = linkParams;
            isReady = OpenPort();
            if(!isReady) {
                return 2017;
            }
            isReady = ConfigureSerial(LinkParams.sysNo, false);
            if(!isReady) {
                return 1003;
            }
            isReady = IsChannelActive(LinkParams.sysNo, true);
            if(!isReady) {
                return 1003;
            }
            // Records are encoded only after every check passes; the exchange call's 35 has the
            // same value as PacketCode.
            this.WriteRecords(arc);
            ApplyLinkParams();
            TransmitFrame(true, LinkParams.maxRetry, 35, 0, 1);
            // Once the exchange call returns, the port is shut and the result is read from
            // LinkState.
            ShutdownPort();
            return LinkState;
        }
        #endregion

        #region == 內部静態构造函数 ==
        [MethodImpl(MethodImplOptions.NoInlining)]
        static RecordWriter() { InitializeBridge(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ResetDevice() {
            Diagnostics.Bootstrapper.Flush();
        }
        #endregion

        #region 内部方法
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeBridge() {
            ResourceProtection.ResourceDecryptor.EnsureInitialized();
        }
        #endregion
    }
}
