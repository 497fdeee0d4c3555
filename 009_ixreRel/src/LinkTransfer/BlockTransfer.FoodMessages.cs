/*
 * Converts a fixed-column text food list into a binary foods.dat and sends it with
 * ExecuteTransfer, and checks msgs.dat or titrs.dat before sending. ConvertFoodRecord and the two
 * Read…File checkers return 0 on success or a short status code, and the Load… methods stop on any
 * nonzero code. The methods share the class's sourceStream, sourceReader, outputStream,
 * outputWriter and binaryReader fields. ReleaseResources is called on the food conversion's error
 * paths and at its end. Feature flags 784 and 788 skip the local step so that only the transfer
 * runs.
 */
using System;
using System.IO;
using System.Text;
using static ixreRel.NetTypes;

namespace LinkTransfer
{
    internal partial class BlockTransfer : App.Framing.FrameEncoder
    {
        /// <summary>
        /// Parses foods.txt line by line into 50-byte records after a 16-byte header, and returns
        /// 2003 if the source can't be opened, 2000 if foods.dat can't be created, or 2004 on any
        /// parse failure or when no records were written.
        /// </summary>
        private short ConvertFoodRecord(string home_dir, byte recType)
        {
            short rc = 0;
            ushort value;
            // Each record uses 50 of these 100 bytes: a 6-byte numeric prefix, then at most 44
            // name bytes, with zero padding.
            byte[] s_rec = new byte[100];
            UTF8Encoding encoding = new UTF8Encoding();
            byte[] utf8Bytes;
            // Zero placeholder header; it is written first and then overwritten at offset 0 once
            // WriteHeader has filled it with the final sum and count.
            byte[] foodsDat = new byte[16];

            UInt32 Sum;
            // Makes sure the placeholder header is written only once, just before the first
            // accepted record.
            Boolean SumInit = true;
            UInt16 recs;

            string food;
            string field;
            byte i;

            ushort NumUsed;
            ushort LPos;

            try
            {
                sourceStream = new FileStream(home_dir + "foods.txt", FileMode.Open, FileAccess.Read);
                sourceReader = new StreamReader((Stream)sourceStream);
            }
            catch
            {
                // The source could not be opened; nothing has been created yet, so there is
                // nothing to release.
                rc = 2003;
                return rc;
            }

            try
            {
                outputStream = new FileStream(home_dir + "foods.dat", FileMode.Create);
                outputWriter = new BinaryWriter((Stream)outputStream);
            }
            catch
            {
                ((StreamReader)sourceReader).Close();
                ((Stream)sourceStream).Close();

                rc = 2000;
                return rc;
            }

            Sum = 0;
            recs = 0;

            while (true)
            {
                try
                {
                    // A null line means end of file, which leaves the loop; any exception inside
                    // this try, including one from indexing a short line, ends in 2004.
                    food = ((StreamReader)sourceReader).ReadLine();
                    if (food != null)
                    {
                        // Only lines with at least 20 characters and a '*' at index 18 are
                        // records; all others are skipped silently.
                        if (food.Length < 20) continue;
                        if (food[18] != '*') continue;
                        NumUsed = 0;
                        // Lines starting with a space or '/' are skipped as well.
                        if ((food[0] != ' ') && (food[0] != '/'))
                        {
                            // Clears the 50 bytes that are written out, so a shorter name leaves
                            // zeros after it.
                            for (i = 0; i < 50; i++)
                            {
                                s_rec[i] = 0;
                            }
                            try
                            {
                                // Columns 0–4 give a 16-bit value stored low byte first; for
                                // example 298 gives s_rec[0]=42 and s_rec[1]=1.
                                field = food.Substring(0, 5);
                                value = wordHEX(field);
                                s_rec[NumUsed++] = (byte)(value % 256);
                                s_rec[NumUsed++] = (byte)(value / 256);
                            }
                            catch
                            {
                                ReleaseResources();
                                rc = 2004;
                                return rc;
                            }

                            try
                            {
                                // Column 6 and columns 8–10 each give one byte, stored at s_rec[2]
                                // and s_rec[3].
                                field = food.Substring(6, 1);
                                s_rec[NumUsed++] = bHEX(field);
                            }
                            catch
                            {
                                ReleaseResources();
                                rc = 2004;
                                return rc;
                            }

                            try
                            {
                                field = food.Substring(8, 3);
                                s_rec[NumUsed++] = bHEX(field);
                            }
                            catch
                            {
                                ReleaseResources();
                                rc = 2004;
                                return rc;
                            }

                            try
                            {
                                // Columns 12–16 give a second 16-bit value, stored little-endian
                                // at s_rec[4] and s_rec[5], so NumUsed ends at 6.
                                field = food.Substring(12, 5);
                                value = wordHEX(field);
                                s_rec[NumUsed++] = (byte)(value % 256);
                                s_rec[NumUsed++] = (byte)(value / 256);
                            }
                            catch
                            {
                                ReleaseResources();
                                rc = 2004;
                                return rc;
                            }

                            field = "";
                            // Collects the name from index 19 up to and including the closing '*',
                            // reading at most 44 characters.
                            for (i = 0; i < 44; i++)
                            {
                                field = field + food[19 + i];
                                if (food[19 + i] == '*')
                                {
                                    break;
                                }
                            }

                            // A length of 0 or 1 means the name is empty, for example when index
                            // 19 is already '*', and this is rejected.
                            if (field.Length <= 1)
                            {
                                ReleaseResources();
                                rc = 2004;
                                return rc;
                            }

                            utf8Bytes = encoding.GetBytes(field);

                            // LPos ends one past the last copied name byte; for "Apple*" it covers
                            // s_rec[6..10] and LPos is 11.
                            LPos = NumUsed;
                            for (i = 0; i < 44; i++)
                            {
                                if (utf8Bytes[i] != '*')
                                {
                                    s_rec[NumUsed + i] = utf8Bytes[i];
                                    LPos++;
                                }
                                else
                                {
                                    break;  // From the for loop
                                }
                            }

                            // If the last name byte is above 210, it is replaced with a space
                            // (32).
                            if (s_rec[LPos - 1] > 210) s_rec[LPos - 1] = 32;
                        }
                        else { continue; }

                        if (SumInit)
                        {
                            ((BinaryWriter)outputWriter).Write(foodsDat, 0, 16);
                            SumInit = false;
                        }

                        // Adds all 50 record bytes into the running 32-bit sum, including the zero
                        // padding.
                        for (i = 0; i < 50; i++)
                        {
                            Sum = Sum + s_rec[i];
                        }

                        ((BinaryWriter)outputWriter).Write(s_rec, 0, 50);
                        // recs counts bytes rather than records: after three records it is 150.
                        recs = (ushort)(recs + 50);
                    }
                    else { break; }
                }
                catch
                {
                    ReleaseResources();
                    rc = 2004;
                    return rc;
                }
            }

            // A file with no accepted lines still has the 16-byte placeholder, but the conversion
            // fails with 2004.
            if (recs == 0)
            {
                ReleaseResources();
                rc = 2004;
                return rc;
            }

            // WriteHeader gets the buffer by ref together with recType, the byte sum, the byte
            // count, 0 and 40, and the result then overwrites the placeholder at the start of the
            // file.
            WriteHeader(ref foodsDat, recType, Sum, recs, 0, 40);
            ((Stream)outputStream).Seek(0L, SeekOrigin.Begin);
            ((BinaryWriter)outputWriter).Write(foodsDat, 0, 16);
            ReleaseResources();
            return rc;
        }

        /// <summary>
        /// Builds foods.dat locally unless feature 784 is set, then sends home_dir + "foods.dat" to
        /// the remote misc directory as foods.dat, returning the conversion's failure code or the
        /// transfer's result.
        /// </summary>
        public short LoadFoodData(LINK_PARAMS_TYPE rp, string home_dir, byte recType)
        {
            string filename;
            short link_foods_result;
            uint size = 0;
            string homedir, host_name, whsk;
            string remote_dir = null;

            // When the flag is set, remote_dir stays null instead of "" when it is passed to
            // ExecuteTransfer.
            if (!FeatureFlags.FeatureFlags.HasFeature(784))
            {
                link_foods_result = ConvertFoodRecord(home_dir, recType);
                if (link_foods_result != 0) return link_foods_result; // failvar
                remote_dir = "";
            }

            // hwType 16 selects the second remote directory; every other value uses the first.
            if (rp.hwType != 16) homedir = "/home/miritec/misc/";
            else homedir = "/data/miritec/home/misc/";

            host_name = "foods"; whsk = "dat";

            filename = home_dir + "foods.dat";
            // The 40 here matches the last constant given to WriteHeader during conversion.
            link_foods_result = ExecuteTransfer(rp, filename, 40, remote_dir, homedir, host_name, whsk, ref size, true);
            return link_foods_result;
        }

        /// <summary>
        /// Checks msgs.dat without changing it. Returns 0 if valid, 2023 if byte 0 is not 0x60,
        /// 2020 if the file is over 10000 bytes or the declared length exceeds the file, 2032 on
        /// checksum mismatch, and 2003 if opening or reading throws, including on an empty file.
        /// </summary>
        private short ReadMessageFile(string home_dir)
        {
            short m;
            Int32 length;
            UInt16 recLen, pos, sum, checkSum;
            Int16 result;

            byte[] o = new byte[10000];
            outputStream = null;
            try
            {
                outputStream = new FileStream(home_dir + "msgs.dat", FileMode.Open);
                binaryReader = new BinaryReader((Stream)outputStream);
                length = (Int32)((Stream)outputStream).Length;
                if (length <= 10000)
                {
                    o = ((BinaryReader)binaryReader).ReadBytes(length);
                    // The record length is stored little-endian in bytes 1 and 2.
                    recLen = (ushort)(o[2] * 256 + o[1]);
                    if ((o[0] != 0x60) || (recLen > length))
                    {
                        if (o[0] == 0x60) m = 2020;
                        else m = 2023;
                    }
                    else
                    {
                        sum = 0;
                        // Sums every byte before the final two into a 16-bit total that wraps
                        // modulo 65536.
                        for (pos = 0; pos < recLen - 2; pos++)
                        {
                            sum += o[pos];
                        }
                        // The stored checksum is in the last two bytes of the record, low byte
                        // first; with recLen 6, bytes 0–3 are summed and compared with
                        // o[5]*256+o[4].
                        checkSum = (ushort)(o[recLen - 1] * 256 + o[recLen - 2]);
                        if (checkSum != sum) m = 2032;
                        else m = 0;
                    }
                }
                else
                {
                    m = 2020;
                }

                ((Stream)outputStream).Close();
                ((BinaryReader)binaryReader).Close();
                result = m;
            }
            catch
            {
                if (outputStream != null) ((Stream)outputStream).Close();
                result = 2003;
            }
            return result;
        }

        /// <summary>
        /// Checks msgs.dat unless feature 788 is set, then sends it as msgs.dat to the fixed remote
        /// misc directory with transfer type 32.
        /// </summary>
        public short LoadMessages(LINK_PARAMS_TYPE rp, string home_dir)
        {
            short result;
            string filename;
            uint size = 0;
            string host_name, whsk, remote_dir, homedir;

            if (!FeatureFlags.FeatureFlags.HasFeature(788))
            {
                result = ReadMessageFile(home_dir);
                if (result != 0) return result; //failvar
            }

            remote_dir = "";
            homedir = "/home/miritec/misc/";
            host_name = "msgs"; whsk = "dat";

            filename = home_dir + "msgs.dat";
            // remote_dir is always "" here, unlike the food transfer.
            result = ExecuteTransfer(rp, filename, 32, remote_dir, homedir, host_name, whsk, ref size, true);
            return result;
        }

        /// <summary>
        /// Applies the same 0x60 marker and trailing-checksum check as ReadMessageFile to
        /// titrs.dat, but with a 200-byte file limit and the same status codes.
        /// </summary>
        private short ReadTitrFile(string home_dir)
        {
            short m;
            Int32 length;
            UInt16 sum, checkSum;
            Byte recLen, pos;
            Int16 result;

            byte[] o = new byte[200];
            outputStream = null;
            try
            {
                outputStream = new FileStream(home_dir + "titrs.dat", FileMode.Open);
                binaryReader = new BinaryReader((Stream)outputStream);
                length = (Int32)((Stream)outputStream).Length;
                if (length <= 200)
                {
                    o = ((BinaryReader)binaryReader).ReadBytes(length);
                    // Here the record length is the single byte at index 1, so it can be at most
                    // 255.
                    recLen = o[1];
                    if ((o[0] != 0x60) || (recLen > length))
                    {
                        if (o[0] == 0x60) m = 2020;
                        else m = 2023;
                    }
                    else
                    {
                        sum = 0;
                        // pos is a byte, matching the one-byte recLen.
                        for (pos = 0; pos < recLen - 2; pos++)
                        {
                            sum += o[pos];
                        }
                        checkSum = (ushort)(o[recLen - 1] * 256 + o[recLen - 2]);
                        if (checkSum != sum) m = 2032;
                        else m = 0;
                    }
                }
                else
                {
                    m = 2020;
                }

                ((Stream)outputStream).Close();
                ((BinaryReader)binaryReader).Close();
                result = m;
            }
            catch
            {
                if (outputStream != null) ((Stream)outputStream).Close();
                result = 2003;
            }
            return result;
        }
    }
}
