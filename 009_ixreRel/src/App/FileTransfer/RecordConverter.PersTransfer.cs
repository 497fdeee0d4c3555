/* ************************************************* */
/* RecordConverter class                             */
/* ************************************************* */
using System;
using System.Text;
using System.IO;

using ixreRel.NetTypes;
using BlockTransfer;

namespace App.FileTransfer
{
    internal partial class RecordConverter : DateCodec
    {
        /// <summary>
        /// Returns nonzero codes from ConvertRecords or TransferBlock unchanged to the caller, and
        /// otherwise returns TransferBlock's result; o is passed by reference straight into
        /// TransferBlock.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short QueryPersRecord(LINK_PARAMS_TYPE d, String m, ref uint o)
        {
            String file_name;
            String file_path;
            String file_ext;
            String dir_name;
            String header = "";
            short retCode;

            LinkParams = d;

            // When feature 760 is off, ConvertRecords(m) must succeed before the transfer starts;
            // when it is on, the transfer runs without that step.
            if (!FeatureFlags.FeatureFlags.IsFeatureEnabled(760))
            {
                retCode = ConvertRecords(m);
                if (retCode != 0)
                {
                    return retCode;
                }
                header = "";
            }

            if (IsSpecialHardware())
            {
                // The target directory depends only on IsSpecialHardware.
                dir_name = "/media/disk/ps/";
            }
            else
            {
                dir_name = "/home/pwx/db/";
            }

            file_path = "pers";
            file_ext = "dat";
            // The name is m with "pers.dat" appended, so m = "a_" gives "a_pers.dat".
            file_name = m + file_path + "." + file_ext;

            retCode = TransferBlock(LinkParams, file_name, 30, header, dir_name, file_path, file_ext, ref o, true);

            return retCode;
        }
        /// <summary>
        /// Downloads the pers file and parses its records.
        /// </summary>
        /// <param name="d"></param>
        /// <param name="m"></param>
        /// <param name="o"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short ParsePersRecords(LINK_PARAMS_TYPE d, String m, ref ushort o, ref PERS_RECORD_TYPE[] y)
        {
            short retCode;

            // recLen is a byte, so a record never exceeds 255 bytes and always fits this buffer.
            byte[] buf = new byte[2000];

            byte i;
            ushort j;
            byte recLen;
            ushort recCount;
            uint FileSize;
            string name;
            string header;
            string dirpath;
            string filepath;
            string fileext;
            byte[] PersTemp;

            System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();

            PersTemp = new Byte[64];

            LinkParams = d;

            header = "";
            dirpath = "/home/pwx/db/";
            filepath = "pers";
            fileext = "dat";

            // Any nonzero code from TransferFile is returned as is, before the local file is
            // touched.
            retCode = TransferFile(LinkParams, m, 30, header, dirpath, filepath, fileext);
            if (retCode != 0)
            {
                return retCode;
            }

            try
            {
                // The file opened here is the one named by the filePath2 field, not built from the
                // strings above.
                fileStream = new FileStream(filePath2, FileMode.Open);
                reader = new BinaryReader(fileStream);
            }
            catch
            {
                // Failure to open the file is reported as code 2003.
                return 2003;
            }

            FileSize = (UInt32)fileStream.Length;
            // The 16 header bytes are excluded from the payload size; a file of 16 bytes or fewer
            // yields 0 and so no records.
            FileSize = (FileSize > 16) ? FileSize - 16 : 0;

            // skip the file header
            for (i = 0; i < 16; i++)
            {
                fileStream.ReadByte();
            }

            // The record length comes from GetStatusCode rather than from the file.
            recLen = GetStatusCode();
            // a record holds at least the fields up to buf[82]
            if (recLen < 83)
            {
                recCount = 0;
            }
            else
            {
                // The count is the number of whole records, capped by the output array; e.g. 1016
                // payload bytes with recLen 100 gives 10 records, or 8 if y has 8 slots.
                recCount = (ushort)Math.Min(Math.Min(FileSize / recLen, (uint)y.Length), ushort.MaxValue);
            }

            // o counts the records written to y, starting from the first slot.
            o = 0;
            for (j = 0; j < recCount; j++)
            {
                // Because recCount is bounded by FileSize / recLen, these reads stay within the
                // file.
                for (i = 0; i < recLen; i++)
                {
                    buf[i] = (byte)fileStream.ReadByte();
                }

                // Clearing first leaves the bytes after the '*' marker as zeros.
                for (i = 0; i < 64; i++)
                {
                    PersTemp[i] = 0;
                }
                for (i = 0; i < 64; i++)
                {
                    if (buf[i] == 0x2a)     // usefull data end with a '*'=0x2a
                        break;
                    PersTemp[i] = buf[i];
                }
                // All 64 bytes are decoded, so the name keeps trailing '\0' characters when it is
                // shorter than 64.
                name = encoding.GetString(PersTemp, 0, 64);

                y[(int)o].name = name;
                // The id is little-endian across bytes 64 to 67; bytes 0x01, 0x02, 0x00, 0x00 give
                // 513.
                y[(int)o].id = buf[64] + ((uint)buf[65] << 8) + ((uint)buf[66] << 16) + ((uint)buf[67] << 24);
                y[(int)o].id_msb = buf[68];
                y[(int)o].iden = buf[69];
                // xDate is little-endian from bytes 70 and 71; bytes 72 to 75 are not read into
                // any field, and pass is always set to 0.
                y[(int)o].xDate = (ushort)(buf[70] + (buf[71] << 8));
                y[(int)o].pass = 0;
                y[(int)o].v1_8 = buf[76];
                y[(int)o].v9_16 = buf[77];
                y[(int)o].flags2 = buf[78];
                y[(int)o].code1 = buf[79];
                y[(int)o].code2 = buf[80];
                y[(int)o].code3 = buf[81];
                y[(int)o].foods = buf[82];

                o++;
            }

            reader.Close();
            fileStream.Close();

            return 0;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="d"></param>
        /// <param name="m"></param>
        /// <param name="o"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short ParsePersRecordsOrDefault(LINK_PARAMS_TYPE d, String m, ref ushort o, ref PERS_RECORD_TYPE[] y)
        {
            // Delegates to ParsePersRecords and returns its code unchanged.
            short retCode;
            retCode = ParsePersRecords(d, m, ref o, ref y);
            return retCode;
        }
    }
}
