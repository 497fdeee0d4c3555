/*
 * Encodes an array of ALARM_RECORD_TYPE records into one of two frame layouts and sends it over a
 * serial link. UploadAlarms opens and configures the port, checks the channel, then calls
 * WriteSchedule, which picks a layout from CheckHardwareType. WriteCompactSchedule copies each
 * record as five raw bytes. WriteWeeklySchedule packs records into a 400-byte table of days and
 * slots, then re-encodes that table as a fixed 282-byte body. Both writers fill the inherited
 * Buffer2 in place before TransmitFrame sends it, and a feature flag can skip each one.
 */
namespace AlarmSchedule
{
    using System.Runtime.CompilerServices;

    internal class AlarmRecordSender : App.Framing.FrameEncoder
    {
        public AlarmRecordSender(byte channel) : base(channel)
        {
        }

        private const ushort AlarmCommand = 0x20;
        /// <summary>
        /// Bytes per record in the compact frame, and per slot in the weekly staging table.
        /// </summary>
        private const byte RecordSize = 5;
        /// <summary>
        /// Added to BaseOffset to locate the byte that the compact frame sets to 1.
        /// </summary>
        private const byte FlagOffset = 12;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteCompactSchedule(ixreRel.NetTypes.ALARM_RECORD_TYPE[] d)
        {
            if (FeatureFlags.FeatureFlags.HasFeature(0xd0))
            {
                return;
            }
            ushort count = (ushort) d.Length;
            // The body is a 4-byte prefix plus 5 bytes per record, so three records give 4 + 15 =
            // 19.
            short length = (short) (4 + (count * RecordSize));
            short offset = 0;
            WriteHeader(ref offset, length, AlarmCommand, 1);
            ((byte[]) Buffer2)[BaseOffset + FlagOffset] = 1;
            ((byte[]) Buffer2)[offset] = 0x60;
            ((byte[]) Buffer2)[offset + 1] = 0x61;
            ((byte[]) Buffer2)[offset + 2] = (byte) (count % 0x100);
            ((byte[]) Buffer2)[offset + 3] = (byte) (count / 0x100);
            // d must hold at least one record because d[0] is read here. When its dOWk is 0, zeros
            // replace the 4-byte prefix written above.
            if (d[0].dOWk == 0)
            {
                ((byte[]) Buffer2)[offset] = 0;
                ((byte[]) Buffer2)[offset + 1] = 0;
                ((byte[]) Buffer2)[offset + 2] = 0;
                ((byte[]) Buffer2)[offset + 3] = 0;
            }
            for (ushort i = 0; i < count; i++)
            {
                // Each record is written as dOWk, then start and then len, each low byte first;
                // record 2 starts at offset + 4 + 10.
                int pos = offset + 4 + (i * RecordSize);
                ((byte[]) Buffer2)[pos] = d[i].dOWk;
                ((byte[]) Buffer2)[pos + 1] = (byte) (d[i].start % 0x100);
                ((byte[]) Buffer2)[pos + 2] = (byte) (d[i].start / 0x100);
                ((byte[]) Buffer2)[pos + 3] = (byte) (d[i].len % 0x100);
                ((byte[]) Buffer2)[pos + 4] = (byte) (d[i].len / 0x100);
            }
            // The checksum goes right after the body, so offset must first move past all length
            // bytes.
            offset += length;
            WriteUInt16(offset, ComputeChecksum2(length));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteWeeklySchedule(ixreRel.NetTypes.ALARM_RECORD_TYPE[] d)
        {
            if (!FeatureFlags.FeatureFlags.HasFeature(0xd4))
            {
                return;
            }
            short frameOffset = 0;
            // Staging table of 2 marker bytes plus 7 day blocks, each holding 10 slots of 5 bytes,
            // which uses 352 of the 400 bytes.
            byte[] slots = new byte[400];
            ushort count = (ushort) d.Length;
            if (d[0].dOWk != 0)
            {
                slots[0] = 0x12;
                slots[1] = 0x34;
            }
            else
            {
                slots[0] = 0;
                slots[1] = 0;
            }

            // 7 days with 10 entries of 5 bytes each
            for (ushort i = 0; i < 70; i++)
            {
                slots[2 + (i * RecordSize)] = 0;
                slots[2 + (i * RecordSize) + 1] = 0;
                slots[2 + (i * RecordSize) + 2] = 0;
                slots[2 + (i * RecordSize) + 3] = 0;
                slots[2 + (i * RecordSize) + 4] = 0;
            }

            byte slot = 0;
            byte currentDay = 0;
            // Records fill slots in array order, and the slot counter resets only when the day
            // changes. Records for one day must therefore be adjacent, or a later run for that day
            // overwrites from slot 0. A day's records beyond the tenth are dropped.
            for (ushort i = 0; i < count; i++)
            {
                if (d[i].dOWk == 0)
                {
                    continue;
                }
                byte day;
                // dOWk 7 maps to block 0, so it leads the frame; values 1 to 6 keep their own
                // index.
                if (d[i].dOWk != 7)
                {
                    day = d[i].dOWk;
                }
                else
                {
                    day = 0;
                }
                if (day != currentDay)
                {
                    currentDay = day;
                    slot = 0;
                }
                if (slot >= 10)
                {
                    continue;
                }
                // Each day block is 10 × 5 = 50 bytes, so day 3, slot 0 sits at 2 + 150 = 152.
                short pos = (short) (2 + (day * 50) + (slot * RecordSize));
                // start is split into start / 60 and start % 60, and len into len / 3600 plus the
                // remainder divided by 60; start 450 and len 5400 give 7, 30 and 1, 30, 0.
                slots[pos] = (byte) (d[i].start / 60);
                slots[pos + 1] = (byte) (d[i].start % 60);
                byte hours = (byte) (d[i].len / 3600);
                ushort rest = (ushort) (d[i].len % 3600);
                byte minutes = (byte) (rest / 60);
                byte seconds = (byte) (rest % 60);
                slots[pos + 2] = hours;
                slots[pos + 3] = minutes;
                slots[pos + 4] = seconds;
                slot++;
            }

            // The body is 2 marker bytes plus two sections of 7 × 10 two-byte words: 2 + 140 + 140
            // = 282.
            short length = 282;
            WriteBody(AlarmCommand, length, ref frameOffset);
            short src = 0;
            ((byte[]) Buffer2)[frameOffset] = slots[src];
            ((byte[]) Buffer2)[frameOffset + 1] = slots[src + 1];
            src += 2;
            for (ushort day = 1; day <= 7; day++)
            {
                for (byte entry = 1; entry <= 10; entry++)
                {
                    // Each first-section word is written high byte first. It holds the low 5 bits
                    // of slot byte 4 in bits 11 to 15, plus the start in minutes. A start of 0,
                    // which every empty slot has, is written as 1500, and 1440 adds nothing. Start
                    // 450 with byte 4 = 45 gives 0x6800 + 450 = 0x69C2.
                    ushort startMinutes = (ushort) ((slots[src] * 60) + slots[src + 1]);
                    ushort value = (ushort) ((slots[src + 4] << 11) & 0xf800);
                    if (startMinutes == 0)
                    {
                        value += 1500;
                    }
                    else if (startMinutes != 1440)
                    {
                        value += startMinutes;
                    }
                    ((byte[]) Buffer2)[frameOffset + 2 + ((day - 1) * 20) + ((entry - 1) * 2)] = (byte) (value / 0x100);
                    ((byte[]) Buffer2)[frameOffset + 2 + ((day - 1) * 20) + ((entry - 1) * 2) + 1] = (byte) (value % 0x100);
                    src += 5;
                }
            }

            // The second section rewinds to the first slot. For each slot it writes byte 2, plus
            // 0x80 when byte 4 is 32 or more, and then byte 3; byte 4 = 45 with byte 2 = 1 gives
            // 0x81.
            src = 2;
            for (ushort day = 1; day <= 7; day++)
            {
                for (byte entry = 1; entry <= 10; entry++)
                {
                    byte hours = 0;
                    if (slots[src + 4] >= 32)
                    {
                        hours = 0x80;
                    }
                    hours += slots[src + 2];
                    ((byte[]) Buffer2)[frameOffset + 2 + 140 + ((day - 1) * 20) + ((entry - 1) * 2)] = hours;
                    ((byte[]) Buffer2)[frameOffset + 2 + 140 + ((day - 1) * 20) + ((entry - 1) * 2) + 1] = slots[src + 3];
                    src += 5;
                }
            }

            // The checksum is taken before frameOffset moves past the body. It is written high
            // byte first and followed by two 0xff bytes.
            ushort checksum = ComputeChecksum(length);
            frameOffset += length;
            ((byte[]) Buffer2)[frameOffset] = (byte) (checksum / 0x100);
            ((byte[]) Buffer2)[frameOffset + 1] = (byte) (checksum % 0x100);
            ((byte[]) Buffer2)[frameOffset + 2] = 0xff;
            ((byte[]) Buffer2)[frameOffset + 3] = 0xff;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteSchedule(ixreRel.NetTypes.ALARM_RECORD_TYPE[] d)
        {
            // A false CheckHardwareType selects the weekly layout, and true selects the compact
            // one.
            if (!CheckHardwareType())
            {
                WriteWeeklySchedule(d);
            }
            else
            {
                WriteCompactSchedule(d);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short UploadAlarms(ixreRel.NetTypes.LINK_PARAMS_TYPE linkParams, ixreRel.NetTypes.ALARM_RECORD_TYPE[] alarms)
        {
            // Each failed check returns a code without building a frame; when ConfigureSerial
            // fails, the port is shut down first.
            if (FeatureFlags.FeatureFlags.HasFeature(0xd8))
            {
                return 1003;
            }
            LinkParams = linkParams;
            if (!OpenPort())
            {
                return 2017;
            }
            if (!ConfigureSerial(((ixreRel.NetTypes.LINK_PARAMS_TYPE) LinkParams).sysNo, false))
            {
                ShutdownPort();
                return 1003;
            }
            if (!IsChannelActive(((ixreRel.NetTypes.LINK_PARAMS_TYPE) LinkParams).sysNo, true))
            {
                return 1003;
            }
            // The frame is written into the buffer before ApplyLinkParams and TransmitFrame, which
            // sends it with the link's maxRetry. The value returned is LinkState, read after
            // ShutdownPort.
            WriteSchedule(alarms);
            ApplyLinkParams();
            TransmitFrame(true, ((ixreRel.NetTypes.LINK_PARAMS_TYPE) LinkParams).maxRetry, AlarmCommand, 0, 1);
            ShutdownPort();
            return LinkState;
        }
    }
}
