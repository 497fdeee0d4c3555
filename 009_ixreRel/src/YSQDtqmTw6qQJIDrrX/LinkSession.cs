/*
 * Builds and reads 14-byte frame headers in the session's shared byte buffers, and dispatches
 * outgoing packets. BuildHeader pads Buffer2 up to BufferOffset, writes the header there and
 * stores the command and flags as pending state. It also leaves Cursor just past the payload and a
 * two-byte trailer; ComputeChecksum then sums that header and payload. ParseFields and ParseBuffer
 * decode the same layout into Channel2, from Buffer at an offset or from a separate array.
 * SendFrame either hands off to SendPacket, which picks standard or extended sending from hardware
 * and channel type, or reads response bytes into Buffer.
 */
using System;
using YSQDtqmTw6qQJIDrrX;
using ixreRel.NetTypes;

namespace YSQDtqmTw6qQJIDrrX
{
    partial class LinkSession
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void BuildHeader(ref short headerEnd, short payloadLength, ushort command, byte flags)
        {
            byte fillByte = (byte)0;
            short frameLength, index;
            ApplyMode(command);
            // FillFrameHeader supplies, through the ref argument, the byte used to pad the
            // preamble.
            FillFrameHeader(ref fillByte);
            // Pads indices 0 through BufferOffset-2, so the preamble before the header ends with
            // the single byte 221.
            for (index = 0; index < BufferOffset - 1; index = (short)(index + 1))
            {
                ((byte[])Buffer2)[index] = fillByte;
            }
            ((byte[])Buffer2)[BufferOffset - 1] = 221;
            WriteHeaderMarkers();
            ((byte[])Buffer2)[BufferOffset] = 200;
            ((byte[])Buffer2)[BufferOffset + 1] = 14;
            // Frame length is 14 header bytes plus payload plus 2 trailer bytes, stored low byte
            // first; for example, payloadLength 20 gives 36, written as 36 then 0.
            frameLength = (short)(14 + payloadLength + 2);
            ((byte[])Buffer2)[BufferOffset + 2] = (byte)(frameLength % 256);
            ((byte[])Buffer2)[BufferOffset + 3] = (byte)(frameLength / 256);
            ((byte[])Buffer2)[BufferOffset + 4] = (byte)(((LINK_PARAMS_TYPE)LinkParams).sysNo % 256);
            ((byte[])Buffer2)[BufferOffset + 5] = (byte)(((LINK_PARAMS_TYPE)LinkParams).sysNo / 256);
            ((byte[])Buffer2)[BufferOffset + 6] = (byte)(command % 256);
            ((byte[])Buffer2)[BufferOffset + 7] = (byte)(command / 256);
            ((byte[])Buffer2)[BufferOffset + 8] = byte.MaxValue;
            ((byte[])Buffer2)[BufferOffset + 9] = byte.MaxValue;
            // Maps chType to a one-bit code at header offset 10. Types 2 and 8 both give 2, and 6
            // and 11 both give 32; any other chType leaves that byte as it was.
            switch (((LINK_PARAMS_TYPE)LinkParams).chType)
            {
                case 5:
                    ((byte[])Buffer2)[BufferOffset + 10] = 16;
                    break;
                case 4:
                    ((byte[])Buffer2)[BufferOffset + 10] = 8;
                    break;
                case 2:
                    ((byte[])Buffer2)[BufferOffset + 10] = 2;
                    break;
                case 6:
                    ((byte[])Buffer2)[BufferOffset + 10] = 32;
                    break;
                case 7:
                    ((byte[])Buffer2)[BufferOffset + 10] = 64;
                    break;
                case 3:
                    ((byte[])Buffer2)[BufferOffset + 10] = 1;
                    break;
                case 1:
                    ((byte[])Buffer2)[BufferOffset + 10] = 4;
                    break;
                case 8:
                    ((byte[])Buffer2)[BufferOffset + 10] = 2;
                    break;
                case 11:
                    ((byte[])Buffer2)[BufferOffset + 10] = 32;
                    break;
            }
            // viaF set to 1 adds the top bit, so chType 4 yields 8 + 128 = 136.
            if (((LINK_PARAMS_TYPE)LinkParams).viaF == 1)
            {
                ((byte[])Buffer2)[BufferOffset + 10] += 128;
            }
            // StatusByte keeps the code after the viaF adjustment.
            StatusByte = ((byte[])Buffer2)[BufferOffset + 10];
            // Offset 11 is decided in rising priority: sysId gives 10, 51 or 0, hwType 12
            // overrides that with 90, and sysNo 0 overrides both with 255.
            if (((LINK_PARAMS_TYPE)LinkParams).sysId == 1)
            {
                ((byte[])Buffer2)[BufferOffset + 11] = 10;
            }
            else if (((LINK_PARAMS_TYPE)LinkParams).sysId == 2)
            {
                ((byte[])Buffer2)[BufferOffset + 11] = 51;
            }
            else
            {
                ((byte[])Buffer2)[BufferOffset + 11] = 0;
            }
            if (((LINK_PARAMS_TYPE)LinkParams).hwType == 12)
            {
                ((byte[])Buffer2)[BufferOffset + 11] = 90;
            }
            if (((LINK_PARAMS_TYPE)LinkParams).sysNo == 0)
            {
                ((byte[])Buffer2)[BufferOffset + 11] = 255;
            }
            ((byte[])Buffer2)[BufferOffset + 12] = flags;
            ((byte[])Buffer2)[BufferOffset + 13] = 0;
            // Offset 13 starts at 0 and only gains bit 7 when IsAcknowledged is true.
            if (IsAcknowledged)
            {
                ((byte[])Buffer2)[BufferOffset + 13] |= 128;
            }
            // Command and flags are kept so later steps can tell what was last framed.
            PendingValue = command;
            PendingFlags = flags;
            // headerEnd returns the index where the payload begins, and Cursor points past the
            // trailer; with BufferOffset 4 and payload 20, that gives 18 and 40.
            headerEnd = (short)(BufferOffset + 14);
            Cursor = (short)(BufferOffset + 14 + payloadLength + 2);
            ClearBitRange(frameLength);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ushort ComputeChecksum(short length)
        {
            ushort sum = 0;
            short index = 0;
            // Counts 14 header bytes, or 26 when the frame's first byte is 201 rather than 200,
            // plus length payload bytes, starting at BufferOffset so the preamble is excluded.
            short count = (short)((((byte[])Buffer2)[BufferOffset] != 201 ? 14 : 26) + length);
            for (index = 0; index < count; index = (short)(index + 1))
            {
                // The sum is kept in a ushort, so it wraps modulo 65536.
                sum = (ushort)(sum + ((byte[])Buffer2)[BufferOffset + index]);
            }
            return sum;
        }

        /// <summary>
        /// Writes little-endian at an absolute index in Buffer2, not one relative to BufferOffset.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void WriteUInt16(short offset, ushort value)
        {
            ((byte[])Buffer2)[offset] = (byte)(value % 256);
            ((byte[])Buffer2)[offset + 1] = (byte)(value / 256);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SendFrame(ushort address, ushort length, byte command)
        {
            bool flag;
            // When CheckChannelType is true, the frame goes out through SendPacket in mode 1 and
            // no response is read here.
            flag = CheckChannelType();
            if (flag)
            {
                SendPacket(((LINK_PARAMS_TYPE)LinkParams).timeout, command, 1);
                return;
            }
            // The read loop below stops only once ResponseState becomes nonzero, so it is cleared
            // first.
            ResponseState = 0;
            flag = VerifyResponse(address, command);
            if (!flag)
            {
                return;
            }
            // Read position and base offset restart at zero after the channel reset, so response
            // bytes fill Buffer from index 0.
            ResetChannel(Channel, 100);
            ChunkIndex = 0;
            BaseOffset = 0;
            // The byte read when ResponseState turns nonzero is still stored, but ChunkIndex is
            // not advanced past it; ChunkIndex ends as the count of bytes read before the stop.
            while (true)
            {
                ((byte[])Buffer)[ChunkIndex] = ReadResult();
                if (ResponseState != 0)
                {
                    break;
                }
                ChunkIndex++;
            }
            // If the very first read ended the loop, the nonzero ResponseState is left for the
            // caller; otherwise it is cleared.
            if (ChunkIndex != 0)
            {
                ResponseState = 0;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void ParseFields(short offset)
        {
            // Reads the layout BuildHeader writes, with two-byte fields little-endian: bytes 2-3
            // length, 4-5 source (sysNo on send), 6-7 session (command on send), 8-9 checksum.
            Channel2.Version = ((byte[])Buffer)[offset];
            Channel2.Category = ((byte[])Buffer)[offset + 1];
            Channel2.SourceAddress = (ushort)(((byte[])Buffer)[offset + 4] + ((byte[])Buffer)[offset + 5] * 256);
            Channel2.PayloadLength = (ushort)(((byte[])Buffer)[offset + 2] + ((byte[])Buffer)[offset + 3] * 256);
            Channel2.SessionId = (ushort)(((byte[])Buffer)[offset + 6] + ((byte[])Buffer)[offset + 7] * 256);
            Channel2.Checksum = (ushort)(((byte[])Buffer)[offset + 8] + ((byte[])Buffer)[offset + 9] * 256);
            Channel2.MessageType = ((byte[])Buffer)[offset + 10];
            Channel2.Flags = ((byte[])Buffer)[offset + 11];
            // Payload size is frame length minus 14 header and 2 trailer bytes; 36 gives 20, and
            // anything below 16 wraps as a ushort.
            Channel2.DataLength = (ushort)(Channel2.PayloadLength - 14 - 2);
            Channel2.StatusCode = ((byte[])Buffer)[offset + 13];
            Channel2.Priority = ((byte[])Buffer)[offset + 12];
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void ParseBuffer(byte[] data)
        {
            // Same decoding as ParseFields, taken from the start of data, which must hold at least
            // 14 bytes.
            Channel2.Version = data[0];
            Channel2.Category = data[1];
            Channel2.SourceAddress = (ushort)(data[4] + data[5] * 256);
            Channel2.PayloadLength = (ushort)(data[2] + data[3] * 256);
            Channel2.SessionId = (ushort)(data[6] + data[7] * 256);
            Channel2.Checksum = (ushort)(data[8] + data[9] * 256);
            Channel2.MessageType = data[10];
            Channel2.Flags = data[11];
            Channel2.DataLength = (ushort)(Channel2.PayloadLength - 14 - 2);
            Channel2.StatusCode = data[13];
            Channel2.Priority = data[12];
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SendPacket(int timeout, byte command, byte mode)
        {
            bool useStandard;
            byte hwType;

            hwType = ((LINK_PARAMS_TYPE)LinkParams).hwType;

            useStandard = true;
            // Hardware types 7, 10 and 11 use the extended path only when chType is 11; every
            // other combination uses the standard path.
            switch (hwType)
            {
                case 7:
                case 10:
                case 11:
                    useStandard = ((LINK_PARAMS_TYPE)LinkParams).chType != 11;
                    break;
            }

            if (useStandard)
            {
                SendStandardPacket(timeout, command, mode);
                return;
            }
            SendExtendedPacket(timeout, command, mode);
        }
    }

}
