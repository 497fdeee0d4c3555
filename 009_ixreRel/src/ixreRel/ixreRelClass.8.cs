/*
 * Parses a byte stream as a framed packet and reads typed fields out of it. A state machine in
 * DecodeFrame skips bytes until it sees a run of 238 sync bytes and a 221 start byte. It then
 * reads a 14-byte header and the payload, and checks a 16-bit checksum. chech_online_frame clears
 * the shared online_hdr, decodes into it and into online_data, and maps the system id to hardware
 * and device type values. extract_device_query and extract_this_record then read fixed
 * little-endian offsets from whatever online_data last received, so a successful decode must come
 * first.
 */
using System.Runtime.CompilerServices;

namespace ixreRel
{
    public partial class ixreRelClass
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private short DecodeFrame(byte[] data, short length, ref byte[] output, ref ixreRelClass.FRAME_A_HEADER_TYPE frameHeader)
        {
            // Stays 2051 if the input runs out before the checksum is verified, for example when
            // the buffer holds only sync bytes or a truncated payload.
            short result = 2051;
            short dataLength = 0;
            short dataIndex = 0;
            byte state = 1;
            byte syncCount = 0;
            byte headerIndex = 0;
            ushort checksum = 0;
            ushort receivedChecksum;
            byte[] headerBytes = new byte[14];

            // Sixteen bytes is also the smallest frame length the header may declare, so shorter
            // buffers are rejected before any scanning.
            if (length < 16)
            {
                return 2029;
            }

            for (short pos = 0; pos < length; pos++)
            {
                switch (state)
                {
                    // The sync count resets on any byte other than 238, so four consecutive 238
                    // bytes are needed; the fourth makes syncCount 4 and passes the test below.
                    case 1:
                        if (data[pos] != 238)
                        {
                            syncCount = 0;
                        }
                        else
                        {
                            syncCount++;
                        }
                        if (syncCount > 3)
                        {
                            state = 2;
                        }
                        break;
                    // Any byte other than 221 here, including further 238s, is skipped without
                    // returning to sync search.
                    case 2:
                        if (data[pos] == 221)
                        {
                            state = 3;
                            headerIndex = 0;
                            // The checksum covers only header and payload bytes; the sync and
                            // start bytes are excluded. The ushort sum wraps modulo 65536.
                            checksum = 0;
                        }
                        break;
                    case 3:
                        headerBytes[headerIndex++] = data[pos];
                        checksum += data[pos];
                        if (headerIndex == 14)
                        {
                            // The declared length is little-endian and includes 16 bytes of
                            // overhead. Header bytes 0x24,0x00 give 36, so 20 payload bytes
                            // follow. A declared length above 32767 turns negative in the short
                            // and fails the check below.
                            short frameLength = (short)(headerBytes[3] * 256 + headerBytes[2]);
                            if (frameLength < 16 || headerBytes[0] != 200 || headerBytes[1] != 14
                                || (headerBytes[11] != 10 && headerBytes[11] != 51))
                            {
                                return 55;
                            }
                            dataLength = (short)(frameLength - 16);
                            dataIndex = 0;
                            // A frame declaring exactly 16 bytes has no payload, so the parser
                            // goes straight to the checksum.
                            state = (byte)(dataLength == 0 ? 5 : 4);
                        }
                        break;
                    case 4:
                        // online_data must exist and be large enough for the declared payload;
                        // otherwise 2022 is returned mid-frame.
                        if (output == null || dataIndex >= output.Length)
                        {
                            return 2022;
                        }
                        output[dataIndex++] = data[pos];
                        checksum += data[pos];
                        if (dataIndex > dataLength)
                        {
                            return 2022;
                        }
                        if (dataIndex == dataLength)
                        {
                            state = 5;
                        }
                        break;
                    case 5:
                        // If only one checksum byte remains, the loop ends in state 5 and the
                        // method returns 2051.
                        if (pos + 1 >= length)
                        {
                            break;
                        }
                        // The received checksum is little-endian: the low byte comes first.
                        receivedChecksum = (ushort)(data[pos] + data[pos + 1] * 256);
                        if (receivedChecksum != checksum)
                        {
                            return 29;
                        }
                        state = 6;
                        break;
                }
                if (state == 6)
                {
                    break;
                }
            }

            if (state != 6)
            {
                return result;
            }

            // The header is copied out only after the checksum matches, so on any failure the
            // caller's header keeps its previous contents.
            frameHeader.frmType = headerBytes[0];
            frameHeader.hdrLen = headerBytes[1];
            frameHeader.frmLen = (ushort)(headerBytes[2] + headerBytes[3] * 256);
            frameHeader.dest = (ushort)(headerBytes[4] + headerBytes[5] * 256);
            frameHeader.cmd = (ushort)(headerBytes[6] + headerBytes[7] * 256);
            frameHeader.src = (ushort)(headerBytes[8] + headerBytes[9] * 256);
            frameHeader.linkBits = headerBytes[10];
            frameHeader.SystemId = headerBytes[11];
            frameHeader.FrameNumber = headerBytes[12];
            frameHeader.errNo = headerBytes[13];
            result = 0;
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short chech_online_frame(byte[] frm, ref NetTypes.ONLINE_FRAME_PARAMS pars)
        {
            short ret = 0;
            short len;

            // Zeroing here means that, after a failed decode, online_hdr and pars both read as all
            // zero, because DecodeFrame leaves the header untouched on error.
            online_hdr.cmd = 0;
            online_hdr.dest = 0;
            online_hdr.errNo = 0;
            online_hdr.frmLen = 0;
            online_hdr.FrameNumber = 0;
            online_hdr.frmType = 0;
            online_hdr.hdrLen = 0;
            online_hdr.linkBits = 0;
            online_hdr.src = 0;
            online_hdr.SystemId = 0;
            pars.cmd = 0;
            pars.dvType = 0;
            pars.hwType = 0;
            pars.sysNo = 0;

            len = (short)frm.Length;
            ret = DecodeFrame(frm, len, ref online_data, ref online_hdr);
            if (ret != 0)
            {
                return ret;
            }

            // Only system ids 10 and 51 are mapped: 10 gives type 1600/1 and 51 gives type 1650/2.
            if (online_hdr.SystemId == 10)
            {
                pars.hwType = 1600;
                pars.dvType = 1;
            }
            else if (online_hdr.SystemId == 51)
            {
                pars.hwType = 1650;
                pars.dvType = 2;
            }
            else
            {
                return 2054;
            }

            pars.cmd = online_hdr.cmd;
            // The system number passed back is the frame's source address.
            pars.sysNo = online_hdr.src;
            return ret;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short extract_device_query(byte[] frm, ref NetTypes.ONLINE_QUERY_TYPE query)
        {
            short ret = 0;
            NetTypes.ONLINE_FRAME_PARAMS frameParams = new NetTypes.ONLINE_FRAME_PARAMS();

            frameParams.cmd = 0;
            frameParams.hwType = 0;
            frameParams.sysNo = 0;
            frameParams.dvType = 0;

            ret = chech_online_frame(frm, ref frameParams);
            if (ret != 0)
            {
                return ret;
            }
            // Only command 68 is treated as a device query; other valid frames yield 2053 and
            // leave query unchanged.
            if (frameParams.cmd != 68)
            {
                return 2053;
            }

            // The payload layout is fixed. Bytes 0 to 3 form a little-endian 32-bit id, so 01 02
            // 00 00 gives 513. The 16-bit values that follow are also low byte first, and 36 bytes
            // in total are read.
            query.idNo = online_data[0] + ((uint)online_data[1] << 8) + ((uint)online_data[2] << 16) + ((uint)online_data[3] << 24);
            query.food = (ushort)(online_data[4] + (online_data[5] << 8));
            query.vNo = online_data[6];
            query.mYear = online_data[7];
            query.mMonth = online_data[8];
            query.mDay = online_data[9];
            query.hour = online_data[10];
            query.minute = online_data[11];
            query.second = online_data[12];
            query.restNo = online_data[13];
            query.foodNo = online_data[14];
            query.desert1 = online_data[15];
            query.desert2 = online_data[16];
            query.desert3 = online_data[17];
            query.desert4 = online_data[18];
            query.desert5 = online_data[19];
            query.desert6 = online_data[20];
            query.desert7 = online_data[21];
            query.food1 = (ushort)(online_data[22] + (online_data[23] << 8));
            query.food2 = (ushort)(online_data[24] + (online_data[25] << 8));
            query.food3 = (ushort)(online_data[26] + (online_data[27] << 8));
            query.food4 = (ushort)(online_data[28] + (online_data[29] << 8));
            query.food5 = (ushort)(online_data[30] + (online_data[31] << 8));
            query.food6 = (ushort)(online_data[32] + (online_data[33] << 8));
            query.food7 = (ushort)(online_data[34] + (online_data[35] << 8));
            return ret;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void extract_this_record(short ix, ref NetTypes.ONLINE_RECORD_TYPE record, bool pw1650F)
        {
            ushort date;

            record.vadeNo = 0;
            record.desert1 = 0;
            record.desert2 = 0;
            record.desert3 = 0;
            record.desert4 = 0;
            record.desert5 = 0;
            record.foodCode = 0;
            record.foodNos = 0;
            record.ioType = 0;

            // A record starts at offset ix and its first two bytes pack the date: bits 9 to 15
            // hold the year, 5 to 8 the month and 0 to 4 the day. Bytes 0x8F,0x3A give 0x3A8F,
            // which is year 29, month 4, day 15.
            date = (ushort)(online_data[ix] + (online_data[ix + 1] << 8));
            record.mYear = (byte)(date >> 9 & 127);
            record.mMonth = (byte)(date >> 5 & 15);
            record.mDay = (byte)(date & 31);

            // Byte ix+2 has a different meaning per layout: a number in the pw1650F layout and an
            // in/out type otherwise.
            if (pw1650F)
            {
                record.vadeNo = online_data[ix + 2];
            }
            else
            {
                record.ioType = online_data[ix + 2];
            }

            // Bytes ix+7 and ix+8 are not read. Time fields are masked to 5 bits for the hour and
            // 6 bits each for minute and second.
            record.idNo = online_data[ix + 3] + ((uint)online_data[ix + 4] << 8) + ((uint)online_data[ix + 5] << 16) + ((uint)online_data[ix + 6] << 24);
            record.hour = (byte)(online_data[ix + 9] & 31);
            record.minute = (byte)(online_data[ix + 10] & 63);
            record.second = (byte)(online_data[ix + 11] & 63);

            // The short layout ends after the time, 12 bytes from ix. serialNo and restNo are not
            // cleared above, so on this path they keep the values the caller passed in.
            if (!pw1650F)
            {
                return;
            }

            // The long layout reads up to ix+22, so the caller must make sure online_data extends
            // that far.
            record.serialNo = (ushort)(online_data[ix + 12] + (online_data[ix + 13] << 8));
            record.restNo = online_data[ix + 14];
            record.foodCode = (ushort)(online_data[ix + 15] + (online_data[ix + 16] << 8));
            record.foodNos = online_data[ix + 17];
            record.desert1 = online_data[ix + 18];
            record.desert2 = online_data[ix + 19];
            record.desert3 = online_data[ix + 20];
            record.desert4 = online_data[ix + 21];
            record.desert5 = online_data[ix + 22];
        }
    }
}
