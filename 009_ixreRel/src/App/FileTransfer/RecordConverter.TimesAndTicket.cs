/*
 * Converts two line-based text files in a caller-given directory into binary files, and sends one
 * of them. times.txt becomes times.dat, with one 23-byte record per qualifying 60-character line.
 * ticket.txt becomes ticket.dat: a 16-byte header followed by the '#'-separated byte values of its
 * lines. ExportTimes builds times.dat unless feature 764 is enabled, then passes it to
 * TransferBlock. Both converters keep their streams in the shared fields fileStream2, fgD9CiokaA,
 * fileStream and writer, so only one conversion can be in progress on an instance at a time.
 */
using System;
using System.IO;
using System.Linq;
using BlockTransfer;
using ixreRel.NetTypes;

namespace App.FileTransfer
{
    internal partial class RecordConverter : DateCodec
    {
        /// <summary>
        /// Reads d + "times.txt" and writes d + "times.dat"; d is joined to the names directly, so
        /// it must carry its own trailing separator. Returns 2003 if the input cannot be opened,
        /// 2000 if the output cannot be created, and 2004 after ReleaseResources when any field
        /// fails to parse. Otherwise it closes all four streams and returns 0.
        /// </summary>
        private short ConvertTimesFile(string d)
        {
            short m = 0;
            ushort y;
            ushort value;

            string transaction;

            byte b;
            byte[] b_array;
            long l;
            byte[] i;

            short ret;

            // One scratch buffer serves every record; each line rewrites all 23 bytes that are
            // written, so no bytes carry over from the previous line.
            b_array = new byte[100];

            try
            {
                fileStream2 = new FileStream(d + "times.txt", FileMode.Open);
                fgD9CiokaA = new StreamReader((Stream)fileStream2);
            }
            catch
            {
                ret = 2003;
                return ret;
            }

            try
            {
                // FileMode.Create truncates an existing times.dat; if this fails, the input
                // already opened is closed before returning 2000.
                fileStream = new FileStream(d + "times.dat", FileMode.Create);
                writer = new BinaryWriter((Stream)fileStream);
            }
            catch
            {
                ((StreamReader)fgD9CiokaA).Close();
                ((FileStream)fileStream2).Close();
                ret = 2000;
                return ret;
            }

            m = 0;
            while (true)
            {
                try
                {
                    transaction = ((StreamReader)fgD9CiokaA).ReadLine();
                    if (transaction == null) break;
                    // Lines of any other length, blank lines included, are skipped without error.
                    if (transaction.Length != 60) continue;

                    y = 0;

                    // Full-length lines that begin with a space or '/' are also ignored.
                    if (transaction[0] != ' ' && transaction[0] != '/')
                    {

                        try
                        {
                            string type_token;

                            // Columns 0-9 hold a decimal number (Convert accepts surrounding
                            // spaces), and the first five BitConverter bytes are kept. On a
                            // little-endian machine that is the low 40 bits: 4294967297
                            // (0x100000001) becomes 01 00 00 00 01.
                            type_token = transaction.Substring(0, 10);
                            l = Convert.ToInt64(type_token);
                            i = BitConverter.GetBytes(l);

                            for (b = 0; b < 5; b++)
                            {
                                b_array[y + b] = i[b];
                            }
                        }
                        catch
                        {
                            ReleaseResources();
                            ret = 2004;
                            return ret;
                        }
                        // y counts the bytes placed so far; the fields below take it from 5 to
                        // exactly 23.
                        y += 5;

                        try
                        {
                            string type_token;
                            // Columns 11-16 are a six-character date code, turned into a ushort by
                            // ParseDateCode and stored low byte first; column 10 is skipped as a
                            // separator.
                            type_token = transaction.Substring(11, 6);
                            value = ParseDateCode(type_token);

                            b_array[y++] = ((byte)(value % 256));
                            b_array[y++] = ((byte)(value / 256));
                        }
                        catch
                        {
                            ReleaseResources();
                            ret = 2004;
                            return ret;
                        }

                        try
                        {
                            string type_token;
                            type_token = transaction.Substring(18, 2);
                            // Columns 18-19 are multiplied by 60 and columns 20-21 added, then
                            // stored low byte first. For example, "0830" gives 8*60+30 = 510,
                            // written as 254 then 1. The parts are not range-checked, so "9999"
                            // gives 6039.
                            value = (ushort)Convert.ToInt32(type_token);
                            value *= 60;

                            type_token = transaction.Substring(20, 2);
                            value += Convert.ToByte(type_token);

                            b_array[y++] = ((byte)(value % 256));
                            b_array[y++] = ((byte)(value / 256));
                        }
                        catch
                        {
                            ReleaseResources();
                            ret = 2004;
                            return ret;
                        }

                        try
                        {
                            string type_token;
                            // Columns 23-24 become one byte; a negative value throws, and so
                            // yields 2004.
                            type_token = transaction.Substring(23, 2);
                            b_array[y++] = Convert.ToByte(type_token);
                        }
                        catch
                        {
                            ReleaseResources();
                            ret = 2004;
                            return ret;
                        }

                        try
                        {
                            string type_token;
                            type_token = transaction.Substring(26, 2);
                            b_array[y++] = Convert.ToByte(type_token);
                        }
                        catch
                        {
                            ReleaseResources();
                            ret = 2004;
                            return ret;
                        }

                        try
                        {
                            string type_token;
                            // Second date code, columns 29-34, encoded like the first.
                            type_token = transaction.Substring(29, 6);
                            value = ParseDateCode(type_token);

                            b_array[y++] = ((byte)(value % 256));
                            b_array[y++] = ((byte)(value / 256));
                        }
                        catch
                        {
                            ReleaseResources();
                            ret = 2004;
                            return ret;
                        }

                        try
                        {
                            string type_token;
                            type_token = transaction.Substring(36, 2);
                            // Second time pair, columns 36-39, computed like the first: first pair
                            // times 60 plus second pair.
                            value = (ushort)Convert.ToInt32(type_token);
                            value *= 60;

                            type_token = transaction.Substring(38, 2);
                            value += Convert.ToByte(type_token);

                            b_array[y++] = ((byte)(value % 256));
                            b_array[y++] = ((byte)(value / 256));
                        }
                        catch
                        {
                            ReleaseResources();
                            ret = 2004;
                            return ret;
                        }

                        try
                        {
                            string type_token;
                            // Columns 41-43 hold up to 999, so two bytes are needed; columns 45-47
                            // are handled the same way below.
                            type_token = transaction.Substring(41, 3);
                            value = UInt16.Parse(type_token);

                            b_array[y++] = ((byte)(value % 256));
                            b_array[y++] = ((byte)(value / 256));
                        }
                        catch
                        {
                            ReleaseResources();
                            ret = 2004;
                            return ret;
                        }

                        try
                        {
                            string type_token;
                            type_token = transaction.Substring(45, 3);
                            value = UInt16.Parse(type_token);

                            b_array[y++] = ((byte)(value % 256));
                            b_array[y++] = ((byte)(value / 256));
                        }
                        catch
                        {
                            ReleaseResources();
                            ret = 2004;
                            return ret;
                        }

                        try
                        {
                            string type_token;
                            // Columns 49-51 and 53-55 are three characters wide but must fit in a
                            // byte, so "256" or more fails with 2004.
                            type_token = transaction.Substring(49, 3);
                            b_array[y++] = Convert.ToByte(type_token);
                        }
                        catch
                        {
                            ReleaseResources();
                            ret = 2004;
                            return ret;
                        }

                        try
                        {
                            string type_token;
                            type_token = transaction.Substring(53, 3);
                            b_array[y++] = Convert.ToByte(type_token);
                        }
                        catch
                        {
                            ReleaseResources();
                            ret = 2004;
                            return ret;
                        }

                        try
                        {
                            string type_token;
                            // Single characters at columns 57 and 59 each take a whole byte.
                            type_token = transaction.Substring(57, 1);
                            b_array[y++] = Convert.ToByte(type_token);
                        }
                        catch
                        {
                            ReleaseResources();
                            ret = 2004;
                            return ret;
                        }

                        try
                        {
                            string type_token;
                            type_token = transaction.Substring(59, 1);
                            b_array[y++] = Convert.ToByte(type_token);
                        }
                        catch
                        {
                            ReleaseResources();
                            ret = 2004;
                            return ret;
                        }

                        ((BinaryWriter)writer).Write(b_array, 0, 23);
                        // The record written above is 5+2+2+1+1+2+2+2+2+1+1+1+1 = 23 bytes.
                        y = 0;
                    }
                    continue;
                }
                catch
                {
                    // Only ReadLine, the length test and the write can reach this catch. It stops
                    // reading and falls through to the normal close, so the records written so far
                    // are kept and 0 is returned.
                    break;
                }
            }

            ((StreamReader)fgD9CiokaA).Close();
            ((FileStream)fileStream2).Close();
            ((BinaryWriter)writer).Close();
            ((FileStream)fileStream).Close();

            // m is never changed after being set to 0, so a completed conversion returns 0.
            ret = m;

            return ret;
        }


        /// <summary>
        /// Sends m + "times.dat" through TransferBlock with 29, the path literal, "times" and
        /// "dat". When feature 764 is enabled, no conversion happens and whatever times.dat already
        /// exists under m is sent unchanged.
        /// </summary>
        public short ExportTimes(LINK_PARAMS_TYPE d, string m)
        {
            short ret;
            string transaction;
            uint seconds;

            string filenameTickets;
            string path;
            string extension;
            string filename;

            ret = 0;
            // seconds is passed by ref to TransferBlock; its value afterwards is not used here.
            seconds = 0;

            if (!FeatureFlags.FeatureFlags.IsFeatureEnabled(764))
            {
                ret = ConvertTimesFile(m);
                // A conversion error (2000, 2003 or 2004) is returned before any transfer is
                // attempted.
                if (ret != 0)
                    return ret;
            }

            filenameTickets = "";
            path = @"/home/miritec/misc/";
            filename = "times";
            extension = "dat";

            transaction = m + "times.dat";

            ret = TransferBlock(d, transaction, 29, filenameTickets, path, filename, extension, ref seconds, true);

            return ret;
        }


        /// <summary>
        /// Builds d + "ticket.dat" from the '#'-prefixed lines of d + "ticket.txt", storing each
        /// field as one byte after a 16-byte header. The header is first written as zeros. After
        /// all lines are read, WriteHeader fills it from m, the byte sum, the byte count and type2,
        /// and it is written over the start of the file. Returns 0, 2000, 2003, or 2004 when any
        /// field failed or no bytes were written.
        /// </summary>
        private short ConvertTicketFile(string d, byte m)
        {
            short ret;
            byte[] transaction = null;
            byte[] line = null;
            uint total;
            bool insertInitialChip;
            ushort seq;
            byte b;
            ushort u;
            byte type2;

            string buffer;

            transaction = new byte[100];
            // The header buffer starts all zero, which makes it the placeholder written before the
            // first record.
            line = new byte[16];
            // Stays true until the first accepted line; it makes the placeholder be written once
            // and lets only that line set type2.
            insertInitialChip = true;
            type2 = 0;

            try
            {
                fileStream2 = new FileStream(d + "ticket.txt", FileMode.Open);
                fgD9CiokaA = new StreamReader((Stream)fileStream2);
            }
            catch
            {
                ret = 2003;
                return ret;
            }

            try
            {
                fileStream = new FileStream(d + "ticket.dat", FileMode.Create);
                writer = new BinaryWriter((Stream)fileStream);
            }
            catch
            {
                ((StreamReader)fgD9CiokaA).Close();
                ((FileStream)fileStream2).Close();
                ret = 2000;
                return ret;
            }

            total = 0;
            ret = 0;
            seq = 0;

            while (true)
            {
                try
                {
                    buffer = ((StreamReader)fgD9CiokaA).ReadLine();
                    if (buffer == null) break;
                    if (buffer.Length > 0 && buffer[0] == '#')
                    {
                        string[] splitted;
                        // "#96#5#7#" splits into "", "96", "5", "7", "". Parts 1 to Count-2 are
                        // stored, so the part after the last '#' is never stored. A line needs at
                        // least two stored fields to pass Count >= 4.
                        splitted = buffer.Split('#');

                        if (splitted.Count() >= 4)
                        {
                            byte type;

                            // A failure converting the first field is caught by the outer catch,
                            // which sets 2004 and stops reading.
                            type = Convert.ToByte(splitted[1]);

                            // '`' is 96, so "#96#5#...", when it is the first accepted line, sets
                            // type2 to 5 for the header.
                            if (type == '`' && insertInitialChip == true)
                            {
                                type2 = Convert.ToByte(splitted[2]);
                            }

                            u = 0;

                            try
                            {
                                // A bad field, or more than 100 fields, ends the copy at u bytes
                                // and sets 2004. The bytes converted so far are still written, and
                                // reading continues.
                                for (b = 1; b < splitted.Count() - 1; b++)
                                {
                                    transaction[u++] = Convert.ToByte(splitted[b]);
                                }
                            }
                            catch
                            {
                                ret = 2004;
                            }

                            // Reserves the 16 header bytes at the start of the file before the
                            // first record's data.
                            if (insertInitialChip == true)
                            {
                                ((BinaryWriter)writer).Write(line, 0, 16);
                                insertInitialChip = false;
                            }

                            // total sums every stored byte as a uint; seq counts the stored bytes
                            // in a ushort.
                            for (b = 0; b < u; b++)
                                total += transaction[b];

                            ((BinaryWriter)writer).Write(transaction, 0, u);
                            seq += u;

                            u = 0;
                        }
                    }

                    continue;
                }
                catch
                {
                    // A read failure or a first-field failure stops reading with 2004; the header
                    // is still written if any bytes were stored.
                    ret = 2004;
                    break;
                }
            }

            // No accepted line means no bytes were stored; 2004 is returned and ticket.dat stays
            // empty.
            if (seq == 0)
            {
                ReleaseResources();
                ret = 2004;
                return ret;
            }

            // WriteHeader fills the 16-byte header; the seek back to offset 0 overwrites only the
            // zero placeholder and leaves the record bytes from offset 16 intact.
            WriteHeader(ref line, m, total, seq, type2, 44);

            ((FileStream)fileStream).Seek(0, SeekOrigin.Begin);
            ((BinaryWriter)writer).Write(line, 0, 16);

            // Streams here are released through ReleaseResources rather than closed one by one.
            ReleaseResources();

            return ret;
        }
    }
}
