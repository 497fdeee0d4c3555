/*
 * Transfers a person database file over a device link and decodes its fixed-layout records.
 * OpenRecordFile picks a target folder from feature flag 760 and the link's hwType, then passes a
 * name built from m plus "pers" and "dat" to ExecuteTransfer. ReadRecords first pulls the file
 * with TransferBlocks, then opens FilePath, skips a 16-byte header and unpacks each record into
 * the caller's array. ProcessRecords forwards to ReadRecords unchanged. ReadRecords, and
 * OpenRecordFile when the flag is off, store d in LinkParams, which the transfer calls then read
 * back.
 */
using System;

namespace LinkTransfer
{
  
    partial class BlockTransfer : App.Framing.FrameEncoder
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Int16 OpenRecordFile(ixreRel.NetTypes.LINK_PARAMS_TYPE d, string m, ref UInt32 o)
        {
            Int16 y;
            string fileName;
            string extension;
            string baseName;
            string folder;
            string prefix = null;
            bool useDevicePath = false;

            // With feature 760 on, d is ignored, no conversion runs, prefix stays null and the
            // "/media/disk/ps/" folder is used.
            if (!global::FeatureFlags.FeatureFlags.HasFeature(760))
            {
                this.LinkParams = d;
                y = this.ConvertPersonaFile(m);
                if (y != 0)
                {
                    return y;
                }
                prefix = "";
                // The device folders are chosen only when IsNotTypeSix returns false.
                useDevicePath = !this.IsNotTypeSix();
            }

            if (useDevicePath)
            {
                // hwType 16 selects the "/data" root; any other hardware type uses
                // "/home/pwx/db/".
                if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)this.LinkParams).hwType == 16)
                {
                    folder = "/data/pwx/home/db/";
                }
                else
                {
                    folder = "/home/pwx/db/";
                }
            }
            else
            {
                folder = "/media/disk/ps/";
            }

            baseName = "pers";
            extension = "dat";
            fileName = (string)ConcatFourStrings(m, baseName, ".", extension);
            y = this.ExecuteTransfer((ixreRel.NetTypes.LINK_PARAMS_TYPE)this.LinkParams, fileName, (byte)30, prefix, folder, baseName, extension, ref o, true);
            return y;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Int16 ReadRecords(ixreRel.NetTypes.LINK_PARAMS_TYPE d, string m, ref UInt16 o, ref ixreRel.NetTypes.PERS_RECORD_TYPE[] y)
        {
            Int16 result;
            byte[] record = new byte[2000];
            byte index;
            UInt16 recordCount;
            UInt16 recordIndex;
            UInt32 dataLength;
            string name;
            System.Text.UTF8Encoding encoding;
            byte[] nameBytes;
            byte recordSize;

            name = "";
            encoding = new System.Text.UTF8Encoding();
            nameBytes = new byte[64];
            this.LinkParams = d;
            result = this.TransferBlocks((ixreRel.NetTypes.LINK_PARAMS_TYPE)this.LinkParams, m, (byte)30, "", "/home/pwx/db/", "pers", "dat");
            if (result != 0)
            {
                return result;
            }

            try
            {
                this.outputStream = new System.IO.FileStream((string)this.FilePath, System.IO.FileMode.Open);
                this.binaryReader = new System.IO.BinaryReader((System.IO.Stream)this.outputStream);
            }
            catch
            {
                // Any failure opening the file or creating the reader returns 2003 before anything
                // is read, leaving o unchanged.
                return 2003;
            }

            dataLength = (UInt32)GetStreamLength(this.outputStream);
            // Header bytes are excluded from the data length, and files shorter than 16 bytes give
            // zero. For example, a 216-byte file with 100-byte records gives 200 / 100 = 2
            // records.
            dataLength = dataLength > 16 ? dataLength - 16 : 0u;
            for (index = 0; index < 16; index += 1)
            {
                ReadStreamByte(this.outputStream);
            }

            recordSize = this.GetRecordMarker();
            // A zero record size yields no records instead of dividing by zero; a null array also
            // yields none, and the count is capped at y.Length so writes stay inside the array.
            recordCount = recordSize == 0 ? (UInt16)0 : (UInt16)(dataLength / recordSize);
            if (y == null)
            {
                recordCount = 0;
            }
            else if (recordCount > y.Length)
            {
                recordCount = (UInt16)y.Length;
            }
            o = 0;
            for (recordIndex = 0; recordIndex < recordCount; recordIndex += 1)
            {
                for (index = 0; index < recordSize; index += 1)
                {
                    record[index] = (byte)ReadStreamByte(this.outputStream);
                }
                name = "";
                for (index = 0; index < 64; index += 1)
                {
                    nameBytes[index] = 0;
                }
                // The name takes bytes up to the first '*' or all 64; bytes after the marker stay
                // zero from the reset above.
                for (index = 0; index < 64; index += 1)
                {
                    if (record[index] == '*')
                    {
                        break;
                    }
                    nameBytes[index] = record[index];
                }
                name = (string)DecodeBytes(encoding, nameBytes, 0, 64);
                y[o].name = name;
                // The id is little-endian in bytes 64 to 67, so bytes 01 02 00 00 give 0x0201 =
                // 513.
                y[o].id = record[64] + ((uint)record[65] << 8) + ((uint)record[66] << 16) + ((uint)record[67] << 24);
                y[o].id_msb = record[68];
                y[o].iden = record[69];
                y[o].xDate = (UInt16)(record[70] + (record[71] << 8));
                // Bytes 72 to 75 are not read, and pass is always set to zero.
                y[o].pass = 0u;
                y[o].v1_8 = record[76];
                y[o].v9_16 = record[77];
                y[o].flags2 = record[78];
                y[o].code1 = record[79];
                y[o].code2 = record[80];
                y[o].code3 = record[81];
                y[o].foods = record[82];
                o += 1;
            }

            CloseReader(this.binaryReader);
            CloseStream(this.outputStream);
            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Int16 ProcessRecords(ixreRel.NetTypes.LINK_PARAMS_TYPE d,
            string m,
            ref UInt16 o,
            ref ixreRel.NetTypes.PERS_RECORD_TYPE[] y)
        {
            // Same arguments and results as ReadRecords.
            return this.ReadRecords(d, m, ref o, ref y);
        }
    }
}
