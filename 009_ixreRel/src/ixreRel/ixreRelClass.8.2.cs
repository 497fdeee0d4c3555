/*
 * Decodes an incoming online push frame (command 70) into caller-supplied records and builds its
 * acknowledgement, and separately builds the reply frame for an online query (command 68). Both
 * methods rely on instance state filled from the last parsed frame: chech_online_frame populates
 * online_hdr and online_data, which extract_push_record then reads. The query reply also echoes
 * online_hdr's source and frame number, so it assumes a frame has already been parsed.
 */
using System.Text;
using System.Runtime.CompilerServices;
using TAPI3Lib;
using NetTypes;
using AckSupport;

namespace ixreRel
{
  public partial class ixreRelClass
  {
    [MethodImpl(MethodImplOptions.NoInlining)]
    public short extract_push_record(byte[] frm, ref IN_OUT_RECORD_TYPE[] recs, ref byte records, ref byte[] ack, ref byte ackLen)
    {
      short result;
      bool cmp;
      byte count, size, n;
      short pos, frameLen;
      ONLINE_FRAME_PARAMS item = new ONLINE_FRAME_PARAMS();
      ONLINE_RECORD_TYPE rec = new ONLINE_RECORD_TYPE();
      byte flg;

      // Any nonzero status from frame validation is returned unchanged. Otherwise the header and
      // payload fields used below are now set.
      result = chech_online_frame(frm, ref item);
      if (result != 0)
      {
        return result;
      }
      if (item.cmd != 70)
      {
        return 2053;
      }

      // A system id of 10 selects one record layout in extract_this_record. Every other id selects
      // the other layout.
      cmp = online_hdr.sysId != 10;
      records = 0;

      size = online_data[0];
      if (size != 16 && size != 32 && size != 14)
      {
        return 2054;
      }

      count = online_data[5];
      // The 10 header bytes come before the records. For example, 20 records of 32 bytes give 650.
      // The 1400 limit returns 2023, and a frame shorter than this length returns 2047.
      frameLen = (short)(count * size + 10);
      if (frameLen > 1400)
      {
        return 2023;
      }
      if (frm.Length < frameLen)
      {
        return 2047;
      }

      pos = 10;
      // recs must hold at least count entries, up to 255. records ends equal to count.
      for (n = 0; n < count; n++)
      {
        extract_this_record(pos, ref rec, cmp);

        recs[records].almosana = 0;
        recs[records].cardNo = rec.idNo;
        recs[records].desert1 = rec.desert1;
        recs[records].desert2 = rec.desert2;
        recs[records].desert3 = rec.desert3;
        recs[records].desert4 = rec.desert4;
        recs[records].desert5 = rec.desert5;
        recs[records].desert6 = 0;
        recs[records].desert7 = 0;

        // The top three bits of hour become flag bits 0–2, and the high bits of minute and second
        // become bits 3 and 4. For example, hour 0xA9 gives 5, and adding a set minute bit gives
        // 13. hh, mn and ss below keep the raw bytes, including these bits.
        flg = (byte)(rec.hour >> 5 & 7);
        if ((rec.minute & 128) == 128)
        {
          flg |= 8;
        }
        if ((rec.second & 128) == 128)
        {
          flg |= 16;
        }
        recs[records].flags = flg;

        recs[records].foodCode = rec.foodCode;
        recs[records].foodNos = rec.foodNos;
        recs[records].hh = rec.hour;
        recs[records].ioType = rec.ioType;
        recs[records].mn = rec.minute;
        recs[records].restNo = rec.restNo;
        recs[records].ss = rec.second;
        recs[records].ticket_snr = rec.serialNo;
        recs[records].vadeNo = rec.vadeNo;
        recs[records].xDate.d = rec.mDay;
        recs[records].xDate.m = rec.mMonth;
        recs[records].xDate.y = rec.mYear;

        records = (byte)(records + 1);
        pos += size;
      }

      make_push_records_ack(ref ack, ref ackLen, online_data);
      return 0;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private byte ComputeSystemId()
    {
      byte result = 0;

      // Maps header system id 10 to 1, 51 to 2, and anything else to 0.
      if (online_hdr.sysId == 10)
      {
        result = 1;
      }
      else if (online_hdr.sysId == 51)
      {
        result = 2;
      }
      return result;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void make_online_query_ack(ushort errCode, ref byte[] frm, ref short len, ushort pcServed, ushort persServed, string errStr, ushort pcFoodCode, byte pcFoodNo, byte[] pcDeserts, ushort[] servedFoods)
    {
      byte[] b = new byte[100];
      short i;
      StatusProtocol rec = new StatusProtocol();
      short pos;
      short offset;
      short dataLen;
      ushort check;
      string err;
      UTF8Encoding encoder = new UTF8Encoding();
      byte databyte = 0;
      bool cmp;

      LINK_PARAMS_TYPE pars = new LINK_PARAMS_TYPE();
      pars.encryptF = false;
      pars.sysNo = online_hdr.src;
      pars.chType = 6;
      pars.viaF = 0;
      pars.sysId = ComputeSystemId();
      pars.hwType = (ushort)(online_pars.hwType == 1600 ? 8 : 9);
      rec.LinkParams = pars;

      // Error text is sent only with a nonzero error code and a non-empty string. It is cut to 80
      // characters before UTF-8 encoding.
      cmp = errCode == 0 || GetStringLength(errStr) <= 0;
      if (!cmp)
      {
        if (GetStringLength(errStr) <= 80)
        {
          err = errStr;
        }
        else
        {
          err = (string)SubstringOf(errStr, 0, 80);
        }
        b = (byte[])EncodeToBytes(encoder, err);
        databyte = (byte)b.Length;
      }

      // The fixed part is 29 bytes: four 16-bit counters (8), the food number (1), five desert
      // bytes (5), seven 16-bit served counts (14) and the text length byte (1).
      dataLen = (short)(29 + databyte);
      offset = 0;
      rec.BuildHeader(ref offset, dataLen, 68, online_hdr.frmNo);

      byte[] buf = (byte[])rec.Buffer2;
      for (i = 0; i < 200; i++)
      {
        buf[offset + i] = 0;
      }

      pos = offset;
      // Each 16-bit value is written low byte first. For example, 300 is written as 44 then 1.
      buf[pos++] = (byte)(pcServed % 256);
      buf[pos++] = (byte)(pcServed / 256);
      buf[pos++] = (byte)(persServed % 256);
      buf[pos++] = (byte)(persServed / 256);
      buf[pos++] = (byte)(errCode % 256);
      buf[pos++] = (byte)(errCode / 256);
      buf[pos++] = (byte)(pcFoodCode % 256);
      buf[pos++] = (byte)(pcFoodCode / 256);
      buf[pos++] = pcFoodNo;

      for (i = 0; i < 5; i++)
      {
        buf[pos++] = pcDeserts[i];
      }

      for (i = 0; i < 7; i++)
      {
        buf[pos++] = (byte)(servedFoods[i] % 256);
        buf[pos++] = (byte)(servedFoods[i] / 256);
      }

      buf[pos++] = databyte;
      for (i = 0; i < databyte; i++)
      {
        buf[pos++] = b[i];
      }

      // offset now points just past the payload, where the 16-bit value derived from the built
      // frame is stored.
      offset += dataLen;
      check = ReadRegister(rec, dataLen);
      WriteRegister(rec, offset, check);

      // frm must hold FrameLength + 1 bytes, which are copied from the start of the buffer.
      len = (short)(rec.FrameLength + 1);
      for (i = 0; i < len; i++)
      {
        frm[i] = buf[i];
      }
    }
  }
}
