/*
 * Lays out a send frame in Buffer2: a fill prefix up to BufferOffset, then either a 26-byte header
 * marked 201 or, for channel type 10, a 14-byte header marked 200, then the payload and two
 * trailing bytes. BuildHeader and WriteFrameTail return where the payload starts and set
 * FrameLength, Flags, errorCode and channel. ComputeChecksum sums the header and payload from
 * BufferOffset, and WriteWord stores a 16-bit value low byte first. ProcessLinkState sends a frame
 * and copies reply bytes into Buffer until Counter turns nonzero.
 */
using System;
using System.Runtime.CompilerServices;

namespace Device.Protocol
{
    internal partial class BlockLink
    {
        /// <summary>
        /// Writes the 26-byte header at BufferOffset. d returns the payload start, m is the payload
        /// length, o is written at bytes 6–7 and y at byte 12. All 16-bit fields are stored low
        /// byte first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BuildHeader(ref Int16 d, Int16 m, ushort o, byte y)
        {
            byte i = 0;

            // Channel type 10 takes the 14-byte header instead, so none of the lines below run for
            // it.
            if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)(LinkParams)).chType == 10)
            {
                WriteFrameTail(ref d, m, o, y);
                return;
            }

            JivCtVXMj(o);
            // i starts at 0 and is passed to WriteSystemNumber, and its resulting value fills
            // every byte before BufferOffset - 1.
            WriteSystemNumber(ref i);

            for (byte bi = 0; bi < BufferOffset - 1; bi++)
                ((byte[])(Buffer2))[(int)bi] = i;

            ((byte[])(Buffer2))[BufferOffset - 1] = 221;

            rZ4PkdBtf();

            ((byte[])(Buffer2))[(int)(BufferOffset)] = 201;

            ((byte[])(Buffer2))[BufferOffset + 1] = 26;

            // The block length counts the header, the payload and the two trailing bytes, but not
            // the prefix. For example, m = 300 gives 328, which is stored as 72 then 1.
            Int16 bw = (Int16)(26 + m + 2);
            ((byte[])(Buffer2))[BufferOffset + 2] = (byte)(bw % 256);
            ((byte[])(Buffer2))[BufferOffset + 3] = (byte)(bw / 256);

            ((byte[])(Buffer2))[BufferOffset + 4] = (byte)(((ixreRel.NetTypes.LINK_PARAMS_TYPE)(LinkParams)).sysNo % 256);
            ((byte[])(Buffer2))[BufferOffset + 5] = (byte)(((ixreRel.NetTypes.LINK_PARAMS_TYPE)(LinkParams)).sysNo / 256);

            ((byte[])(Buffer2))[BufferOffset + 6] = (byte)(o % 256);
            ((byte[])(Buffer2))[BufferOffset + 7] = (byte)(o / 256);

            ((byte[])(Buffer2))[BufferOffset + 8] = 255;
            ((byte[])(Buffer2))[BufferOffset + 9] = 255;

            // Maps the channel type to one bit of byte 10. Types 2 and 8 share the value 2, and
            // types 6 and 11 share 32. Any other type leaves byte 10 as it was.
            switch (((ixreRel.NetTypes.LINK_PARAMS_TYPE)(LinkParams)).chType)
            {
                case 1:
                    ((byte[])(Buffer2))[BufferOffset + 10] = 4;
                    break;
                case 2:
                    ((byte[])(Buffer2))[BufferOffset + 10] = 2;
                    break;
                case 3:
                    ((byte[])(Buffer2))[BufferOffset + 10] = 1;
                    break;
                case 4:
                    ((byte[])(Buffer2))[BufferOffset + 10] = 8;
                    break;
                case 5:
                    ((byte[])(Buffer2))[BufferOffset + 10] = 16;
                    break;
                case 6:
                    ((byte[])(Buffer2))[BufferOffset + 10] = 32;
                    break;
                case 7:
                    ((byte[])(Buffer2))[BufferOffset + 10] = 64;
                    break;
                case 8:
                    ((byte[])(Buffer2))[BufferOffset + 10] = 2;
                    break;
                case 11:
                    ((byte[])(Buffer2))[BufferOffset + 10] = 32;
                    break;
            }

            // The top bit is added after the mapping. For mapped types the highest value is 64, so
            // the sum stays within a byte (64 + 128 = 192).
            if ((((ixreRel.NetTypes.LINK_PARAMS_TYPE)(LinkParams)).viaF == 1))
                ((byte[])(Buffer2))[BufferOffset + 10] += 128;

            // Flags keeps the finished routing byte, including the top bit.
            Flags = ((byte[])(Buffer2))[BufferOffset + 10];

            if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)(LinkParams)).sysId == 1)
            {
                ((byte[])(Buffer2))[BufferOffset + 11] = 10;
            }
            else if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)(LinkParams)).sysId == 2)
            {
                ((byte[])(Buffer2))[BufferOffset + 11] = 51;
            }
            else
            {
                ((byte[])(Buffer2))[BufferOffset + 11] = 0;
            }

            // A system number of 0 overrides the sysId choice, so byte 11 becomes 255 whatever
            // sysId holds.
            if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)(LinkParams)).sysNo == 0)
            {
                ((byte[])(Buffer2))[BufferOffset + 11] = 255;
            }

            ((byte[])(Buffer2))[BufferOffset + 12] = y;
            ((byte[])(Buffer2))[BufferOffset + 13] = 0;

            // Only the long header carries the IsDone bit; the short header keeps byte 13 at 0.
            if (IsDone)
            {
                ((byte[])(Buffer2))[BufferOffset + 13] |= 128;
            }

            ((byte[])(Buffer2))[BufferOffset + 20] = 0;
            ((byte[])(Buffer2))[BufferOffset + 21] = 0;
            ((byte[])(Buffer2))[BufferOffset + 22] = 0;
            ((byte[])(Buffer2))[BufferOffset + 23] = 0;
            ((byte[])(Buffer2))[BufferOffset + 24] = 0;
            ((byte[])(Buffer2))[BufferOffset + 25] = 0;

            errorCode = o;

            channel = y;

            // The payload starts right after the header, so with BufferOffset = 4, d is 30.
            d = (Int16)(BufferOffset + 26);

            // FrameLength adds the payload and the two bytes after it to d, so it always equals
            // BufferOffset + bw.
            FrameLength = (Int16)(BufferOffset + 26 + m + 2);

            // Called last, once every header byte and FrameLength are in place, with the same
            // length that was written at bytes 2–3.
            I5jKeK1Zk(bw);
        }

        /// <summary>
        /// Uses the same layout as BuildHeader but with marker 200, length byte 14 and a 14-byte
        /// header. It sets no IsDone bit and writes no bytes 20 to 25. For example, m = 10 gives a
        /// block length of 26.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteFrameTail(ref Int16 d, Int16 m, ushort o, byte y)
        {
            byte i = 0;

            JivCtVXMj(o);
            WriteSystemNumber(ref i);

            for (Int16 bi = 0; bi < BufferOffset - 1; bi++)
                ((byte[])(Buffer2))[(int)bi] = i;

            ((byte[])(Buffer2))[BufferOffset - 1] = 221;

            rZ4PkdBtf();

            ((byte[])(Buffer2))[(int)(BufferOffset)] = 200;
            ((byte[])(Buffer2))[BufferOffset + 1] = 14;

            Int16 bw = (Int16)(14 + m + 2);
            ((byte[])(Buffer2))[BufferOffset + 2] = (byte)(bw % 256);
            ((byte[])(Buffer2))[BufferOffset + 3] = (byte)(bw / 256);

            ((byte[])(Buffer2))[BufferOffset + 4] = (byte)(((ixreRel.NetTypes.LINK_PARAMS_TYPE)(LinkParams)).sysNo % 256);
            ((byte[])(Buffer2))[BufferOffset + 5] = (byte)(((ixreRel.NetTypes.LINK_PARAMS_TYPE)(LinkParams)).sysNo / 256);

            ((byte[])(Buffer2))[BufferOffset + 6] = (byte)(o % 256);
            ((byte[])(Buffer2))[BufferOffset + 7] = (byte)(o / 256);

            ((byte[])(Buffer2))[BufferOffset + 8] = 255;
            ((byte[])(Buffer2))[BufferOffset + 9] = 255;

            switch (((ixreRel.NetTypes.LINK_PARAMS_TYPE)(LinkParams)).chType)
            {
                case 1:
                    ((byte[])(Buffer2))[BufferOffset + 10] = 4;
                    break;
                case 2:
                    ((byte[])(Buffer2))[BufferOffset + 10] = 2;
                    break;
                case 3:
                    ((byte[])(Buffer2))[BufferOffset + 10] = 1;
                    break;
                case 4:
                    ((byte[])(Buffer2))[BufferOffset + 10] = 8;
                    break;
                case 5:
                    ((byte[])(Buffer2))[BufferOffset + 10] = 16;
                    break;
                case 6:
                    ((byte[])(Buffer2))[BufferOffset + 10] = 32;
                    break;
                case 7:
                    ((byte[])(Buffer2))[BufferOffset + 10] = 64;
                    break;
                case 8:
                    ((byte[])(Buffer2))[BufferOffset + 10] = 2;
                    break;
                case 11:
                    ((byte[])(Buffer2))[BufferOffset + 10] = 32;
                    break;
            }

            if ((((ixreRel.NetTypes.LINK_PARAMS_TYPE)(LinkParams)).viaF == 1))
                ((byte[])(Buffer2))[BufferOffset + 10] += 128;

            Flags = ((byte[])(Buffer2))[BufferOffset + 10];

            if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)(LinkParams)).sysId == 1)
            {
                ((byte[])(Buffer2))[BufferOffset + 11] = 10;
            }
            else if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)(LinkParams)).sysId == 2)
            {
                ((byte[])(Buffer2))[BufferOffset + 11] = 51;
            }
            else
            {
                ((byte[])(Buffer2))[BufferOffset + 11] = 0;
            }

            if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)(LinkParams)).sysNo == 0)
            {
                ((byte[])(Buffer2))[BufferOffset + 11] = 255;
            }

            ((byte[])(Buffer2))[BufferOffset + 12] = y;
            ((byte[])(Buffer2))[BufferOffset + 13] = 0;

            errorCode = o;

            channel = y;

            d = (Int16)(BufferOffset + 14);

            FrameLength = (Int16)(BufferOffset + 14 + m + 2);

            I5jKeK1Zk(bw);
        }

        /// <summary>
        /// Sums the bytes starting at BufferOffset over the header plus d payload bytes, so the
        /// prefix and the byte before BufferOffset are left out. The header size is read back from
        /// the marker byte: 201 means 26, anything else means 14. The ushort total wraps modulo
        /// 65536. For a short header and d = 10, 24 bytes are added.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ushort ComputeChecksum(Int16 d)
        {
            ushort x = 0;

            Int16 yPi = 0;

            Int16 o = (Int16)(0);

            if (((byte[])(Buffer2))[(int)(BufferOffset)] != 201)
            {
                yPi = 14;
            }
            else
            {
                yPi = 26;
            }

            o = (Int16)(yPi + d);

            for (Int16 yy = 0; yy < o; yy++)
            {
                x += (ushort)(((byte[])(Buffer2))[BufferOffset + yy]);
            }

            return x;
        }

        /// <summary>
        /// Stores m low byte first at d and d + 1, so 0x1234 becomes 0x34, 0x12. The cast to byte
        /// keeps only the low eight bits.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteWord(Int16 d, ushort m)
        {
            ((byte[])(Buffer2))[(int)(d)] = (byte)(m);
            ((byte[])(Buffer2))[d + 1] = (byte)(m / 256);
        }

        /// <summary>
        /// When HvVruCgUh returns true, the frame path is skipped and SendCommand is called with
        /// the configured timeout and o. Otherwise Counter is cleared before SendFrame so the read
        /// loop waits for a fresh nonzero value. A failed send returns without reading anything.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ProcessLinkState(ushort d, ushort m, byte o)
        {
            if (HvVruCgUh())
            {
                SendCommand(((ixreRel.NetTypes.LINK_PARAMS_TYPE)(LinkParams)).timeout, o, 1);
                return;
            }

            Counter = 0;

            if (!SendFrame(d, o))
            {
                return;
            }

            CXsY28DoICgkpZAZy2(Channel, 100);

            // Reply bytes are stored in Buffer from index 0, and ByteIndex ends on the last
            // position stored.
            ByteIndex = 0;
            Offset = 0;

            ((byte[])(Buffer))[(int)(ByteIndex)] = ReadPortByte();

            // The first byte is read before the loop, so at least one byte is stored even if
            // Counter is already nonzero here. Each pass advances ByteIndex before storing.
            while (Counter == 0)
            {
                ByteIndex++;
                ((byte[])(Buffer))[(int)(ByteIndex)] = ReadPortByte();
            }

            // When more than one byte was stored, Counter is cleared again; a single-byte reply
            // leaves it nonzero.
            if (ByteIndex != 0)
            {
                Counter = 0;
            }
        }
    }
}
