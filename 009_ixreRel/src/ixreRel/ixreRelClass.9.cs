/*
 * Decodes device frames that carry attendance records: a single-record frame with command 69, or a
 * batch push frame with command 70 that also needs an acknowledgement built back. Both paths first
 * run chech_online_frame and read online_hdr and online_data only after it returns 0, so that
 * check must come first. Records are unpacked by extract_this_record, with a flag that depends on
 * the header's SystemId. The batch path stores the frame's hardware type in the shared online_pars
 * before building the ack, because make_push_records_ack reads it from there.
 */
using System.Runtime.CompilerServices;
using static ixreRel.NetTypes;
using SerialDeviceLink;

namespace ixreRel
{
    public partial class ixreRelClass
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short extract_online_record(byte[] frm, ref ONLINE_RECORD_TYPE record)
        {
            short returnCode = 0;
            bool tap;
            short retFunc = 0;

            // The shared parameters are zeroed before the check, so no value from an earlier frame
            // is left in them.
            online_pars.cmd = 0;
            online_pars.hwType = 0;
            online_pars.sysNo = 0;
            online_pars.dvType = 0;

            returnCode = chech_online_frame(frm, ref online_pars);

            // A nonzero check result is returned unchanged, and a valid frame with any command
            // other than 69 returns 0x805.
            if (returnCode == 0)
            {
                if (online_pars.cmd == 69)
                {
                    // The flag is true for every SystemId except 10, and the single record is read
                    // from offset 0.
                    tap = online_hdr.SystemId != 10;
                    extract_this_record(0, ref record, tap);
                    retFunc = 0;
                }
                else
                {
                    retFunc = 0x805;
                }
            }
            else
            {
                retFunc = returnCode;
            }

            return retFunc;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public void make_push_records_ack(ref byte[] frm, ref byte len, byte[] ack)
        {
            byte i;
            DeviceLinkSession session;
            short offset, hdrLen;
            ushort crc;

            // A new session is created on each call, so no link state carries over between
            // acknowledgements; the reply is addressed to the header's src.
            session = new DeviceLinkSession();
            session.LinkParams = new LINK_PARAMS_TYPE();

            ((LINK_PARAMS_TYPE)session.LinkParams).encryptF = false;
            ((LINK_PARAMS_TYPE)session.LinkParams).sysNo = online_hdr.src;
            ((LINK_PARAMS_TYPE)session.LinkParams).chType = 6;
            ((LINK_PARAMS_TYPE)session.LinkParams).viaF = 0;
            ((LINK_PARAMS_TYPE)session.LinkParams).sysId = SelectSysId();

            // Hardware type 1600 maps to link hwType 8, and any other value maps to 9.
            if (online_pars.hwType == 1600)
                ((LINK_PARAMS_TYPE)session.LinkParams).hwType = 8;
            else
                ((LINK_PARAMS_TYPE)session.LinkParams).hwType = 9;

            hdrLen = 10;
            offset = 0;
            session.BuildHeader(ref offset, hdrLen, 0x46, online_hdr.FrameNumber);

            // Exactly ten ack bytes are copied right after the header, so ack must hold at least
            // ten bytes.
            for (i = 0; i < 10; i++)
            {
                ((byte[])session.Buffer2)[offset + i] = ack[i];
            }

            offset += hdrLen;
            // The CRC is written just past the ten payload bytes.
            crc = ReadRegister(session, hdrLen);
            WriteRegister(session, offset, crc);

            // The length is cast to a byte, and frm must already be at least len bytes long or the
            // copy throws.
            len = (byte)(session.Length + 1);

            for (i = 0; i < len; i++)
            {
                frm[i] = ((byte[])session.Buffer2)[i];
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short extract_push_record(byte[] frm, ref IN_OUT_RECORD_TYPE[] recs, ref byte records, ref byte[] ack, ref byte ackLen)
        {
            short returnCode = 0;
            bool tap;
            byte recLen, recCount, i;
            short totalLen, offset;
            ONLINE_FRAME_PARAMS hw = new ONLINE_FRAME_PARAMS();
            ONLINE_RECORD_TYPE record = new ONLINE_RECORD_TYPE();
            byte flags;

            hw.cmd = 0;
            hw.hwType = 0;
            hw.sysNo = 0;
            hw.dvType = 0;

            returnCode = chech_online_frame(frm, ref hw);

            if (returnCode != 0)
                return returnCode;

            if (hw.cmd != 70)
                return 0x805;

            tap = online_hdr.SystemId != 10;

            records = 0;

            // The first data byte gives the size of each record, which must be 16, 32 or 14; any
            // other size returns 0x806.
            recLen = online_data[0];
            if (!(recLen == 0x10 || recLen == 0x20 || recLen == 14))
                return 0x806;

            recCount = online_data[5];
            // For example, 40 records of 32 bytes give 40*32+10 = 1290, which passes. Forty-five
            // such records give 1450, which returns 0x7E7.
            totalLen = (short)(recCount * recLen + 10);

            if (totalLen > 1400)
                return 0x7E7;

            // A null or too-short recs array also returns 0x7E7, and a frame shorter than totalLen
            // returns 0x7FF.
            if (recs == null || recCount > recs.Length)
                return 0x7E7;

            if (frm.Length < totalLen)
                return 0x7FF;

            // One record object is cleared once and reused for every entry, and its fields are
            // copied out on each pass.
            record.desert1 = 0;
            record.desert2 = 0;
            record.desert3 = 0;
            record.desert4 = 0;
            record.desert5 = 0;
            record.foodCode = 0;
            record.foodNos = 0;
            record.hour = 0;
            record.idNo = 0;
            record.ioType = 0;
            record.mDay = 0;
            record.minute = 0;
            record.mMonth = 0;
            record.mYear = 0;
            record.restNo = 0;
            record.second = 0;
            record.serialNo = 0;
            record.vadeNo = 0;

            // Records start after the ten-byte block and step by recLen, so with 16-byte records
            // they sit at offsets 10, 26, 42 and so on.
            offset = 10;
            records = 0;

            for (i = 0; i < recCount; i++)
            {
                extract_this_record(offset, ref record, tap);
                recs[records].almosana = 0;
                recs[records].cardNo = record.idNo;
                recs[records].desert1 = record.desert1;
                recs[records].desert2 = record.desert2;
                recs[records].desert3 = record.desert3;
                recs[records].desert4 = record.desert4;
                recs[records].desert5 = record.desert5;
                recs[records].desert6 = 0;
                recs[records].desert7 = 0;

                // Bits 0–2 take the top three bits of hour, bit 3 the high bit of minute, and bit
                // 4 the high bit of second. For example, hour 0xA5 with minute 0x85 gives 5|8 =
                // 0x0D. The hh, mn and ss fields keep these raw bytes.
                flags = (byte)((record.hour >> 5) & 0x07);
                if ((record.minute & 0x80) == 0x80) flags |= 0x08;
                if ((record.second & 0x80) == 0x80) flags |= 0x10;
                recs[records].flags = flags;

                recs[records].foodCode = record.foodCode;
                recs[records].foodNos = record.foodNos;
                recs[records].hh = record.hour;
                recs[records].ioType = record.ioType;
                recs[records].mn = record.minute;
                recs[records].restNo = record.restNo;
                recs[records].ss = record.second;
                recs[records].ticket_snr = record.serialNo;
                recs[records].vadeNo = record.vadeNo;

                recs[records].xDate.d = record.mDay;
                recs[records].xDate.m = record.mMonth;
                recs[records].xDate.y = record.mYear;

                records = (byte)(records + 1);
                offset += recLen;
            }

            // This must be set before the ack is built, since the ack picks its link hwType from
            // online_pars.
            online_pars.hwType = hw.hwType;
            make_push_records_ack(ref ack, ref ackLen, online_data);

            return 0;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte SelectSysId()
        {
            byte sysId;

            // SystemId 10 maps to 1, 0x33 maps to 2, and anything else maps to 0.
            if (online_hdr.SystemId == 10)
                sysId = 1;
            else if (online_hdr.SystemId == 0x33)
                sysId = 2;
            else
                sysId = 0;

            return sysId;
        }
    }
}
