/*
 * Writes fingerprint template packages to a file over a series of calls, and forwards device
 * requests through RecordConverter. get_save_this_id_templates runs once per id. The startedF call
 * creates the file behind a zeroed 32-byte header and resets the shared checksum, payloadLength
 * and dataLength fields. Each later call must pass back the xCode from the previous call and
 * appends its record. The lastIdF call rewrites the header in encoded form. CopyStateFrom and
 * CopyStateTo move the mode, the 16-byte key and the counter between sessionHandle and a
 * converter's Lines.
 */
using System;
using System.IO;
using App.FileTransfer;

namespace ixreRel
{
    public partial class ixreRelClass
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short get_save_this_id_templates(NetTypes.LINK_PARAMS_TYPE cbf, bool startedF, string fpFile, uint id, byte templatesNo, bool lastIdF, uint serialNo, ref ushort xCode)
        {
            BinaryWriter bw = null;
            FileStream fs = null;
            short resulto = 0;
            // Holds up to ten 386-byte templates, which is 3860 bytes.
            byte[] byt = new byte[4000];
            byte[] PAKsec_7_head = new byte[32];
            byte[] tmp_blk1;
            uint OFS;
            byte ii;
            byte blkOfs;
            byte blkNo;
            ushort xL;
            DateTime dt;

            // The limit of ten keeps templatesNo * 386 within byt and within a ushort.
            if (templatesNo > 10) return 2052;
            //get APT 386 bytes data
            resulto = get_this_id_templates(cbf, id, templatesNo, ref byt, lastIdF);
            if (resulto != 0) return resulto;

            if (startedF == true)
            {
                try
                {
                    fs = new FileStream(fpFile, FileMode.Create);
                    bw = new BinaryWriter(fs);
                    for (ii = 0; ii < 32; ii++)
                    {
                        PAKsec_7_head[ii] = 0;
                    }
                    // This placeholder reserves offset 0 for the final header, so records written
                    // later never have to move.
                    bw.Write(PAKsec_7_head, 0, 32);
                    // The running state is reset here, and the CRC table is built before the first
                    // UpdateCrc call.
                    checksum = 0;
                    payloadLength = 0;
                    dataLength = 0;
                    BuildCrcTable();
                }
                catch { return 2000; }
            }
            else
            {
                // xCode acts as a chain token: it must equal the checksum returned by the previous
                // call. A mismatch returns 2051 before the file is opened.
                if (xCode != checksum) return 2051;
                try
                {
                    fs = new FileStream(fpFile, FileMode.Open);
                    bw = new BinaryWriter(fs);
                    OFS = (uint)fs.Length;
                    // Later calls append after everything already written.
                    fs.Seek(OFS, SeekOrigin.Begin);
                }
                catch { return 2000; }
            }

            // Each record is a little-endian id and a count byte, followed by templatesNo * 386
            // bytes. For example, 3 templates give 5 + 1158 = 1163 bytes.
            PAKsec_7_head[0] = (byte)(id & 0xFF);
            PAKsec_7_head[1] = (byte)((id >> 8) & 0xFF);
            PAKsec_7_head[2] = (byte)((id >> 16) & 0xFF);
            PAKsec_7_head[3] = (byte)((id >> 24) & 0xFF);
            PAKsec_7_head[4] = templatesNo;
            UpdateCrc(PAKsec_7_head, 5, ref checksum);
            bw.Write(PAKsec_7_head, 0, 5);
            // dataLength totals templates across all ids, while payloadLength counts ids.
            dataLength = (ushort)(dataLength + templatesNo);
            xL = (ushort)(templatesNo * 386);
            UpdateCrc(byt, xL, ref checksum);
            bw.Write(byt, 0, xL);
            payloadLength++;                               //one more APT
            // The updated checksum goes back to the caller, who must pass it to the next call.
            xCode = checksum;

            if (lastIdF == true)
            {
                //prepere sector 7 head template 32 bytes
                OFS = (uint)fs.Length - 32;
                // OFS is the size of all records after the 32-byte header. Multi-byte fields are
                // stored low byte first.
                PAKsec_7_head[0] = (byte)(OFS & 0xFF);
                PAKsec_7_head[1] = (byte)((OFS >> 8) & 0xFF);
                PAKsec_7_head[2] = (byte)((OFS >> 16) & 0xFF);
                PAKsec_7_head[3] = (byte)((OFS >> 24) & 0xFF);
                PAKsec_7_head[4] = (byte)(dataLength % 256);
                PAKsec_7_head[5] = (byte)(dataLength / 256);
                PAKsec_7_head[6] = (byte)(serialNo & 0xFF);
                PAKsec_7_head[7] = (byte)((serialNo >> 8) & 0xFF);
                PAKsec_7_head[8] = (byte)((serialNo >> 16) & 0xFF);
                PAKsec_7_head[9] = (byte)((serialNo >> 24) & 0xFF);
                PAKsec_7_head[10] = (byte)(cbf.sysNo % 256);
                PAKsec_7_head[11] = (byte)(cbf.sysNo / 256);
                dt = DateTime.Now;
                // The year is kept as a one-byte offset from 2000, so 2024 is stored as 24.
                PAKsec_7_head[12] = (byte)(dt.Year - 2000);
                PAKsec_7_head[13] = (byte)dt.Month;
                PAKsec_7_head[14] = (byte)dt.Day;
                PAKsec_7_head[15] = (byte)dt.Hour;
                PAKsec_7_head[16] = (byte)dt.Minute;
                //make copy with inversion
                for (ii = 0; ii < 4; ii++)
                {
                    // Bytes 17–20 hold the complement of serialNo, 21–22 the complement of sysNo,
                    // and 30–31 the complement of the checksum. For example, 0x12 is stored as
                    // 0xED.
                    PAKsec_7_head[17 + ii] = (byte)(0xFF - PAKsec_7_head[6 + ii]);
                }
                for (ii = 0; ii < 2; ii++)
                {
                    PAKsec_7_head[21 + ii] = (byte)(0xFF - PAKsec_7_head[10 + ii]);
                }
                PAKsec_7_head[23] = (byte)(checksum % 256);
                PAKsec_7_head[24] = (byte)(checksum / 256);
                // These are fixed marker bytes in the header layout.
                PAKsec_7_head[25] = 0xAA;
                PAKsec_7_head[26] = 0x55;
                PAKsec_7_head[27] = (byte)(payloadLength % 256);
                PAKsec_7_head[28] = (byte)(payloadLength / 256);
                PAKsec_7_head[29] = 0;
                for (ii = 0; ii < 2; ii++)
                {
                    PAKsec_7_head[30 + ii] = (byte)(0xFF - PAKsec_7_head[23 + ii]);
                }
                //encode header in 8 bytes blocks
                tmp_blk1 = new byte[8];
                blkOfs = 0;
                // Four 8-byte blocks are encoded in place, covering all 32 header bytes.
                for (blkNo = 0; blkNo < 4; blkNo++)
                {
                    for (ii = 0; ii < 8; ii++)
                    {
                        tmp_blk1[ii] = PAKsec_7_head[blkOfs + ii];
                    }
                    EncodeBlock(ref tmp_blk1);
                    for (ii = 0; ii < 8; ii++)
                    {
                        PAKsec_7_head[blkOfs + ii] = tmp_blk1[ii];
                    }
                    blkOfs += 8;
                }
                // Overwrites the zero placeholder written by the first call.
                fs.Seek(0, SeekOrigin.Begin);
                bw.Write(PAKsec_7_head, 0, 32);
            }
            fs.Close();
            bw.Close();
            return resulto;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short get_pers_list(NetTypes.LINK_PARAMS_TYPE cbf, string fPath, ref ushort records)
        {
            short resulto;
            RecordConverter pers = null;
            // Each of these three methods calls LoadLinkStatus before reading deviceAddress and
            // linkParams, then returns the helper's code unchanged.
            LoadLinkStatus(cbf);
            pers = new RecordConverter(deviceAddress);
            AttachSession(pers, sessionHandle);
            // records is passed through by reference so the converter can set the count.
            resulto = pers.PrepareBlockRange(linkParams, fPath, ref records);
            return resulto;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short mif_uses_SNR_only(NetTypes.LINK_PARAMS_TYPE cbf, bool mifOnlySnrF)
        {
            short resulto;
            LoadLinkStatus(cbf);
            RecordConverter pers = new RecordConverter(deviceAddress);
            resulto = ApplyLinkParams(pers, linkParams, mifOnlySnrF);
            return resulto;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short delete_application(NetTypes.LINK_PARAMS_TYPE cbf, byte app)
        {
            short resulto;
            RecordConverter pers = null;
            LoadLinkStatus(cbf);
            pers = new RecordConverter(deviceAddress);
            resulto = SendLinkByte(pers, linkParams, app);
            return resulto;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CopyStateFrom(RecordConverter src)
        {
            byte nn;
            sessionHandle.Mode = src.Lines.Mode;
            // Copies the key byte by byte into sessionHandle.Key's own array instead of sharing
            // the source array.
            for (nn = 0; nn < 16; nn++)
            {
                sessionHandle.Key[nn] = src.Lines.Key[nn];
            }
            sessionHandle.Counter = src.Lines.Counter;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CopyStateTo(RecordConverter dst)
        {
            byte nn;
            // This is the reverse of CopyStateFrom: the same three items are written into the
            // converter's Lines.
            dst.Lines.Mode = sessionHandle.Mode;
            for (nn = 0; nn < 16; nn++)
            {
                dst.Lines.Key[nn] = sessionHandle.Key[nn];
            }
            dst.Lines.Counter = sessionHandle.Counter;
        }

    }
}
