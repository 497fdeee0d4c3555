/*
 * Builds the outgoing command frames for a link session and reads bytes back from a received
 * frame. ExecuteCommand stores the link parameters and the date range, packs both dates into
 * two-byte codes, and hands off to ReadLinkRecord. WriteHeader, WriteBlockData and WriteTrailer
 * each lay their fields into Buffer2. Every two-byte field is written high byte first, so 4660
 * becomes 18 then 52. ReadTableByte and VerifyChecksum walk Buffer from destinationOffset up to
 * frameLength, with LinkState marking whether the last read succeeded.
 */
using System.Runtime.CompilerServices;
using App.Framing;
using ixreRel;

namespace LinkRecords
{
    internal partial class LinkSession : FrameEncoder
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short ExecuteCommand(NetTypes.LINK_PARAMS_TYPE linkParams, string command, NetTypes.DATE_TYPE fromDate,
            NetTypes.DATE_TYPE toDate, ref ushort recordCount, ref string message,
            ref NetTypes.IN_OUT_RECORD_TYPE[] records, uint index)
        {
            // The parameters, index and dates are stored only when feature 488 is absent.
            // Otherwise the packing below uses whatever startDate and endDate already hold.
            if (!FeatureFlags.FeatureFlags.HasFeature(488))
            {
                LinkParams = linkParams;
                StoreIndex(index);
                startDate = fromDate;
                endDate = toDate;
                // A dateType of 1 passes both stored dates through ExpandDate before they are
                // packed.
                if (linkParams.dateType == 1)
                {
                    startDate = ExpandDate(startDate);
                    endDate = ExpandDate(endDate);
                }
            }

            // If the hardware check fails, the method returns 0 without marking the session open
            // or reading anything.
            if (!CheckHardwareType())
                return 0;

            startDateCode = PackDateTwoDigitYear(startDate);
            endDateCode = PackDateTwoDigitYear(endDate);
            isOpen = true;

            return ReadLinkRecord(linkParams, command, ref recordCount, ref message, ref records, index);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteHeader(ushort command)
        {
            short offset = 0;
            short blockCount = 7;
            ushort value;
            ushort sum;

            if (!FeatureFlags.FeatureFlags.HasFeature(492))
                return;

            WriteBody(command, blockCount, ref offset);
            // Only command 41 carries the packed start and end dates in the first four bytes;
            // every other command zeroes them.
            if (command == 41)
            {
                value = PackDateTwoDigitYear(startDate);
                ((byte[]) Buffer2)[offset + 0] = (byte) (value / 256);
                ((byte[]) Buffer2)[offset + 1] = (byte) (value % 256);

                value = PackDateTwoDigitYear(endDate);
                // For sysId 2, an end date that packs to 0 is sent as 65535, written as bytes 255
                // and 255.
                if (((NetTypes.LINK_PARAMS_TYPE) LinkParams).sysId == 2 && value == 0)
                    value = 65535;

                ((byte[]) Buffer2)[offset + 2] = (byte) (value / 256);
                ((byte[]) Buffer2)[offset + 3] = (byte) (value % 256);
            }
            else
            {
                ((byte[]) Buffer2)[offset + 0] = 0;
                ((byte[]) Buffer2)[offset + 1] = 0;
                ((byte[]) Buffer2)[offset + 2] = 0;
                ((byte[]) Buffer2)[offset + 3] = 0;
            }

            ((byte[]) Buffer2)[offset + 4] = (byte) (((NetTypes.LINK_PARAMS_TYPE) LinkParams).blkLen / 256);
            ((byte[]) Buffer2)[offset + 5] = (byte) (((NetTypes.LINK_PARAMS_TYPE) LinkParams).blkLen % 256);
            ((byte[]) Buffer2)[offset + 6] = statusCode;

            // The checksum covers the blockCount (7) bytes. It lands at offsets 7 and 8, followed
            // by two 255 bytes.
            sum = ComputeChecksum(blockCount);
            ((byte[]) Buffer2)[offset + 7] = (byte) (sum / 256);
            ((byte[]) Buffer2)[offset + 8] = (byte) (sum % 256);
            ((byte[]) Buffer2)[offset + 9] = 255;
            ((byte[]) Buffer2)[offset + 10] = 255;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteBlockData(ushort command, byte mode)
        {
            byte fill = 0;
            byte index;
            ushort sum = 0;

            if (!FeatureFlags.FeatureFlags.HasFeature(496))
                return;

            // A caller's mode is kept only when it is 1. Any other value is replaced by 0, or by 2
            // when clearPW is set and either sysId is not 1 or DeviceType is 5 to 8.
            if (mode != 1)
            {
                mode = 0;
                if (((NetTypes.LINK_PARAMS_TYPE) LinkParams).clearPW)
                {
                    if (((NetTypes.LINK_PARAMS_TYPE) LinkParams).sysId != 1 || DeviceType == 5 || DeviceType == 6 ||
                        DeviceType == 7 || DeviceType == 8)
                        mode = 2;
                }
            }

            // Every byte before BaseOffset - 1 takes the fill value from the WriteHeader overload.
            // A 221 marker at BaseOffset - 1 then precedes ten bytes: eight fields and their
            // checksum.
            WriteHeader(ref fill);
            for (index = 0; index < BaseOffset - 1; index++)
                ((byte[]) Buffer2)[index] = fill;

            ((byte[]) Buffer2)[BaseOffset - 1] = 221;
            ((byte[]) Buffer2)[BaseOffset + 0] = 10;
            ((byte[]) Buffer2)[BaseOffset + 1] = (byte) command;
            ((byte[]) Buffer2)[BaseOffset + 2] = (byte) (lastValue / 256);
            ((byte[]) Buffer2)[BaseOffset + 3] = (byte) (lastValue % 256);
            ((byte[]) Buffer2)[BaseOffset + 4] = 0;
            ((byte[]) Buffer2)[BaseOffset + 5] = mode;
            ((byte[]) Buffer2)[BaseOffset + 6] = (byte) (((NetTypes.LINK_PARAMS_TYPE) LinkParams).blkLen / 256);
            ((byte[]) Buffer2)[BaseOffset + 7] = (byte) (((NetTypes.LINK_PARAMS_TYPE) LinkParams).blkLen % 256);

            // The sum is of the eight field bytes. With command 41, lastValue 0, mode 2 and blkLen
            // 256, it is 10+41+0+0+0+2+1+0 = 54, stored as 0 then 54.
            for (index = 0; index < 8; index++)
                sum += ((byte[]) Buffer2)[BaseOffset + index];

            ((byte[]) Buffer2)[BaseOffset + 8] = (byte) (sum / 256);
            ((byte[]) Buffer2)[BaseOffset + 9] = (byte) (sum % 256);
            // The frame length counts the fill, the marker, and the ten bytes after BaseOffset -
            // 1.
            Length = (short) (BaseOffset + 10);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ProcessStatus()
        {
            // The Pause length depends on chType. Types 6 and 11 share 150, and every type not
            // listed gets 1000.
            switch (((NetTypes.LINK_PARAMS_TYPE) LinkParams).chType)
            {
                case 11:
                case 6:
                    Pause(150);
                    break;
                case 5:
                    Pause(210);
                    break;
                case 8:
                    Pause(100);
                    break;
                case 3:
                    Pause(2);
                    break;
                case 4:
                case 7:
                case 9:
                case 10:
                default:
                    Pause(1000);
                    break;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ClearState()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ResetState()
        {
            ClearState();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private ushort ReadBlockSize()
        {
            // chType 6 uses a block size of 220; every other channel type uses 100.
            if (((NetTypes.LINK_PARAMS_TYPE) LinkParams).chType != 6)
                return 100;

            return 220;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Initialize()
        {
            ApplyLinkParams();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Idle()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteTrailer(ushort command, bool withChecksum)
        {
            byte fill = 0;
            byte index;

            // Unlike the other builders, this one returns when its feature (500) is present.
            if (FeatureFlags.FeatureFlags.HasFeature(500))
                return;

            WriteHeader(ref fill);
            for (index = 0; index < BaseOffset - 1; index++)
                ((byte[]) Buffer2)[index] = fill;

            ((byte[]) Buffer2)[BaseOffset - 1] = 221;
            ((byte[]) Buffer2)[BaseOffset + 0] = 0;
            ((byte[]) Buffer2)[BaseOffset + 1] = 0;
            ((byte[]) Buffer2)[BaseOffset + 2] = 0;
            ((byte[]) Buffer2)[BaseOffset + 3] = 0;
            // Length covers four bytes after the marker whether or not the checksum is written.
            // With withChecksum set, they become the Checksum high and low bytes, then 170, then
            // 0.
            Length = (short) (BaseOffset + 4);

            if (withChecksum)
            {
                ((byte[]) Buffer2)[BaseOffset + 0] = (byte) (Checksum / 256);
                ((byte[]) Buffer2)[BaseOffset + 1] = (byte) (Checksum % 256);
                ((byte[]) Buffer2)[BaseOffset + 2] = 170;
            }

            // Command 41 and chType 4 return right after the frame is built. Other commands pause
            // for 1000 and reapply the link parameters.
            if (command == 41 || ((NetTypes.LINK_PARAMS_TYPE) LinkParams).chType == 4)
                return;

            Pause(1000);
            ApplyLinkParams();

            // Idle is reached only for DeviceType 7 on a channel other than 6 while LinkState is
            // 0.
            if (((NetTypes.LINK_PARAMS_TYPE) LinkParams).chType != 6 && LinkState == 0 && DeviceType == 7)
                Idle();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SignalStart()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SignalEnd()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte ReadTableByte()
        {
            // These are the failure results. Reading past frameLength returns 25 with LinkState
            // left at 1001.
            parityMode = 25;
            LinkState = 1001;

            if (destinationOffset >= frameLength)
                return parityMode;

            parityMode = ((byte[]) Buffer)[destinationOffset];
            // A successful read advances destinationOffset by one and clears LinkState to 0.
            destinationOffset++;
            LinkState = 0;
            return parityMode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool VerifyChecksum()
        {
            // Either failed read stops the method with false, and checksum keeps its earlier
            // value.
            byte high = ReadTableByte();
            if (LinkState != 0)
                return false;

            byte low = ReadTableByte();
            if (LinkState != 0)
                return false;

            // The two bytes form a big-endian value, so high 1 and low 44 give 300.
            checksum = (ushort) (high * 256 + low);
            return true;
        }
    }
}
