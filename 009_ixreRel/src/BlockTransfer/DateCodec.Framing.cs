/*
 * Builds and parses a frame layout with a fixed 14-byte header and two trailing bytes, and drives
 * a send-and-collect exchange. BuildHeader lays out the header in Buffer2 at BaseOffset and
 * records the data offset and FrameLength. ComputeChecksum2 and WriteUInt16 work on that same
 * buffer. ReadFrameFields and DecodeFrame read the same layout back into Frame. SendFrame either
 * hands off to ApplyLinkSettings, which picks an extended or standard path, or reads status bytes
 * into Buffer.
 */
using System;
using System.Runtime.CompilerServices;
using ixreRel.NetTypes;
namespace BlockTransfer
{
    partial class DateCodec
    {
        /// <summary>
        /// Fills Buffer2 up to BaseOffset, then writes the 14-byte header at BaseOffset, with
        /// 16-bit fields stored low byte first. totalLength counts the header, the data and two
        /// trailing bytes: a dataLength of 20 gives 36, stored as 36, 0, and 300 gives 316, stored
        /// as 60, 1. The caller writes its data starting at the returned dataOffset.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BuildHeader(ref Int16 dataOffset, Int16 dataLength, UInt16 address, Byte command)
        {
            Byte fill = 0;
            Int16 totalLength;
            Int16 i;

            ConfigureHardware(address);
            WriteHeader(ref fill);
            for (i = 0; i < BaseOffset - 1; i++)
                ((Byte[])Buffer2)[(int)i] = fill;
            ((Byte[])Buffer2)[BaseOffset - 1] = 221;
            WriteSyncMarkers();
            ((Byte[])Buffer2)[(int)BaseOffset] = 200;
            ((Byte[])Buffer2)[BaseOffset + 1] = 14;
            totalLength = (Int16)(14 + dataLength + 2);
            ((Byte[])Buffer2)[BaseOffset + 2] = (Byte)(totalLength % 256);
            ((Byte[])Buffer2)[BaseOffset + 3] = (Byte)(totalLength / 256);
            ((Byte[])Buffer2)[BaseOffset + 4] = (Byte)(((LINK_PARAMS_TYPE)LinkParams).sysNo % 256);
            ((Byte[])Buffer2)[BaseOffset + 5] = (Byte)(((LINK_PARAMS_TYPE)LinkParams).sysNo / 256);
            ((Byte[])Buffer2)[BaseOffset + 6] = (Byte)(address % 256);
            ((Byte[])Buffer2)[BaseOffset + 7] = (Byte)(address / 256);
            ((Byte[])Buffer2)[BaseOffset + 8] = 255;
            ((Byte[])Buffer2)[BaseOffset + 9] = 255;

            // Maps chType to a single-bit channel code. Case 2 and case 8 both give 2, and case 6
            // and case 11 both give 32.
            switch (((LINK_PARAMS_TYPE)LinkParams).chType)
            {
                case 1: ((Byte[])Buffer2)[BaseOffset + 10] = 4; break;
                case 2: ((Byte[])Buffer2)[BaseOffset + 10] = 2; break;
                case 3: ((Byte[])Buffer2)[BaseOffset + 10] = 1; break;
                case 4: ((Byte[])Buffer2)[BaseOffset + 10] = 8; break;
                case 5: ((Byte[])Buffer2)[BaseOffset + 10] = 16; break;
                case 6: ((Byte[])Buffer2)[BaseOffset + 10] = 32; break;
                case 7: ((Byte[])Buffer2)[BaseOffset + 10] = 64; break;
                case 8: ((Byte[])Buffer2)[BaseOffset + 10] = 2; break;
                case 11: ((Byte[])Buffer2)[BaseOffset + 10] = 32; break;
            }

            // Adding 128 sets the top bit, because every mapped code is below 128.
            if (((LINK_PARAMS_TYPE)LinkParams).viaF == 1)
                ((Byte[])Buffer2)[BaseOffset + 10] = (Byte)(((Byte[])Buffer2)[BaseOffset + 10] + 128);
            StatusByte = ((Byte[])Buffer2)[BaseOffset + 10];

            // The later checks override this one: sysNo 0 gives 255 whatever hwType is, and hwType
            // 12 gives 90 whatever sysId is.
            if (((LINK_PARAMS_TYPE)LinkParams).sysId == 1)
                ((Byte[])Buffer2)[BaseOffset + 11] = 10;
            else if (((LINK_PARAMS_TYPE)LinkParams).sysId == 2)
                ((Byte[])Buffer2)[BaseOffset + 11] = 51;
            else
                ((Byte[])Buffer2)[BaseOffset + 11] = 0;
            if (((LINK_PARAMS_TYPE)LinkParams).hwType == 12)
                ((Byte[])Buffer2)[BaseOffset + 11] = 90;
            if (((LINK_PARAMS_TYPE)LinkParams).sysNo == 0)
                ((Byte[])Buffer2)[BaseOffset + 11] = 255;

            ((Byte[])Buffer2)[BaseOffset + 12] = command;
            ((Byte[])Buffer2)[BaseOffset + 13] = 0;
            if (IsActive)
                ((Byte[])Buffer2)[BaseOffset + 13] |= 128;

            HeaderWord = address;
            LastFlags = command;
            dataOffset = (Int16)(BaseOffset + 14);
            FrameLength = (Int16)(BaseOffset + 14 + dataLength + 2);
            ClearPadding(totalLength);
        }
        /// <summary>
        /// Sums the bytes from BaseOffset in a UInt16, which wraps modulo 65536. A start byte of
        /// 201 marks a 26-byte header, and any other value a 14-byte one. The two trailing bytes
        /// are not part of the sum.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public UInt16 ComputeChecksum2(Int16 length)
        {
            UInt16 sum = 0;
            Byte headerLength;
            Int16 count;
            Int16 i;

            if (((Byte[])Buffer2)[(int)BaseOffset] == 201)
                headerLength = 26;
            else
                headerLength = 14;
            count = (Int16)(headerLength + length);
            for (i = 0; i < count; i++)
                sum += ((Byte[])Buffer2)[BaseOffset + i];
            return sum;
        }
        /// <summary>
        /// Stores value low byte first, so 0x1234 becomes 0x34 at offset and 0x12 at offset + 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteUInt16(Int16 offset, UInt16 value)
        {
            ((Byte[])Buffer2)[(int)offset] = (Byte)(value % 256);
            ((Byte[])Buffer2)[offset + 1] = (Byte)(value / 256);
        }
        /// <summary>
        /// When ValidateLinkType returns true, the exchange goes through ApplyLinkSettings with
        /// mode 1, and nothing is read into Buffer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SendFrame(UInt16 address, UInt16 length, Byte command)
        {
            if (ValidateLinkType())
            {
                ApplyLinkSettings(((LINK_PARAMS_TYPE)LinkParams).timeout, command, 1);
                return;
            }
            StatusCode = 0;
            if (!ReadResponse(address, command))
                return;
            Pause(Transport, 100);
            ByteIndex = 0;
            BaseIndex = 0;
            // Stores each status byte at ByteIndex until StatusCode becomes nonzero. The byte read
            // on that last pass is stored but not counted in ByteIndex.
            while (true)
            {
                ((Byte[])Buffer)[(int)ByteIndex] = ReadStatusByte();
                if (StatusCode != 0)
                    break;
                ByteIndex++;
            }
            // If at least one byte came in before the stop, the nonzero StatusCode is cleared. A
            // nonzero code survives only when the very first read stops the loop.
            if (ByteIndex != 0)
                StatusCode = 0;
        }
        /// <summary>
        /// Reads the header laid out by BuildHeader back from Buffer at offset. PayloadLength takes
        /// away 14 header bytes and 2 trailing bytes, so a TotalLength of 36 gives 20. A
        /// TotalLength below 16 wraps around in the UInt16 cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReadFrameFields(Int16 offset)
        {
            Frame.StartMarker = ((Byte[])Buffer)[(int)offset];
            Frame.HeaderLength = ((Byte[])Buffer)[offset + 1];
            Frame.TotalLength = (UInt16)(((Byte[])Buffer)[offset + 3] * 256 + ((Byte[])Buffer)[offset + 2]);
            Frame.SystemNumber = (UInt16)(((Byte[])Buffer)[offset + 5] * 256 + ((Byte[])Buffer)[offset + 4]);
            Frame.Address = (UInt16)(((Byte[])Buffer)[offset + 7] * 256 + ((Byte[])Buffer)[offset + 6]);
            Frame.Destination = (UInt16)(((Byte[])Buffer)[offset + 9] * 256 + ((Byte[])Buffer)[offset + 8]);
            Frame.ChannelCode = ((Byte[])Buffer)[offset + 10];
            Frame.Mode = ((Byte[])Buffer)[offset + 11];
            Frame.Command = ((Byte[])Buffer)[offset + 12];
            Frame.Flags = ((Byte[])Buffer)[offset + 13];
            Frame.PayloadLength = (UInt16)(Frame.TotalLength - 14 - 2);
        }
        /// <summary>
        /// Does the same as ReadFrameFields, but reads from index 0 of data instead of from Buffer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DecodeFrame(Byte[] data)
        {
            Frame.StartMarker = data[0];
            Frame.HeaderLength = data[1];
            Frame.TotalLength = (UInt16)(data[3] * 256 + data[2]);
            Frame.SystemNumber = (UInt16)(data[5] * 256 + data[4]);
            Frame.Address = (UInt16)(data[7] * 256 + data[6]);
            Frame.Destination = (UInt16)(data[9] * 256 + data[8]);
            Frame.ChannelCode = data[10];
            Frame.Mode = data[11];
            Frame.Command = data[12];
            Frame.Flags = data[13];
            Frame.PayloadLength = (UInt16)(Frame.TotalLength - 14 - 2);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ApplyLinkSettings(Int32 timeout, Byte command, Byte mode)
        {
            bool extended = false;
            Byte hwType = ((LINK_PARAMS_TYPE)LinkParams).hwType;

            // The extended path is chosen only when hwType is 7, 10 or 11 and chType is also 11.
            // Every other combination takes the standard path.
            switch (hwType)
            {
                case 7:
                case 10:
                case 11:
                    if (((LINK_PARAMS_TYPE)LinkParams).chType == 11)
                        extended = true;
                    break;
            }

            if (extended)
                ApplyExtendedLinkSettings(timeout, command, mode);
            else
                ApplyStandardLinkSettings(timeout, command, mode);
        }
    }
}
