/*
 * Converts a text list of guest entries in a given directory into a fixed-layout binary file, then
 * sends that file over a link. Each entry is a line starting with '*' that holds a text field,
 * followed by a 46-character line of fixed-column numbers. Each such pair becomes one 66-byte
 * record. A 16-byte header is reserved before the first record and filled in at the end from the
 * running byte sum and total length. The open streams live in instance fields shared with the rest
 * of the class, and results are short codes with 0 for success.
 */
using System;
using System.IO;
using System.Text;
using ixreRel;

namespace App.FileTransfer
{
    internal partial class RecordConverter : BlockTransfer.DateCodec
    {
        /// <summary>
        /// Returns 2003 if the source cannot be opened and 2000 if the target cannot be created. It
        /// returns 2023 for a malformed entry, 2004 for an unparsable number or a file with no
        /// entries, and 0 once the header is written. Each record is built in one reused 200-byte
        /// buffer, and length tracks the write position within it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private short ConvertGuestFile(string directory, byte format)
        {
            byte index;
            ushort length = 0;
            string line;
            string field;
            uint value;
            byte[] text;
            long number;
            byte[] numberBytes;
            ushort word;
            string sourcePath;
            string targetPath;
            byte[] record;
            UTF8Encoding encoding;
            uint checksum;
            uint totalLength;
            bool headerPending;
            byte[] fileHeader;

            text = new byte[100];
            numberBytes = new byte[8];
            sourcePath = directory + "guests.txt";
            targetPath = directory + "guests.dat";
            record = new byte[200];
            encoding = new UTF8Encoding();
            headerPending = true;
            fileHeader = new byte[16];

            try
            {
                // The stream and reader are kept in instance fields rather than locals; exits
                // after both files are open call ReleaseResources instead of closing them here.
                fileStream2 = new FileStream(sourcePath, FileMode.Open);
                fgD9CiokaA = new StreamReader((Stream)fileStream2);
            }
            catch
            {
                return 2003;
            }

            try
            {
                // FileMode.Create truncates any existing guests.dat, so its old contents are gone
                // once this succeeds.
                fileStream = new FileStream(targetPath, FileMode.Create);
                writer = new BinaryWriter((Stream)fileStream);
            }
            catch
            {
                ((FileStream)fileStream2).Close();
                ((StreamReader)fgD9CiokaA).Close();
                return 2000;
            }

            for (index = 0; index < 16; index++)
            {
                fileHeader[index] = 0;
            }
            checksum = 0;
            totalLength = 0;
            headerPending = true;

            while (true)
            {
                length = 0;
                line = ((StreamReader)fgD9CiokaA).ReadLine();
                if (line == null) break;
                // Lines that are blank, start with a space or '/', or do not start with '*' are
                // skipped, so only '*' lines open an entry.
                if (line == "") continue;
                if (line[0] == ' ' || line[0] == '/') continue;
                if (line[0] != '*') continue;

                field = "";
                // Copies characters after the leading '*' up to position 47, stopping after a
                // closing '*' and including it; for example, "*ANNA*rest" yields "ANNA*".
                for (index = 1; index < 48 && index < line.Length; index++)
                {
                    field = field + line[index];
                    if (line[index] == '*') break;
                }
                // A bare "*" or "**" gives a field of length 0 or 1 and aborts with 2023.
                if (field.Length <= 1)
                {
                    ReleaseResources();
                    return 2023;
                }
                text = encoding.GetBytes(field);
                // The 48-byte slot is zero-filled first, so shorter text ends up padded. The copy
                // stops after a '*' byte (42) and is cut at 48 bytes even if that splits a
                // multi-byte UTF-8 character.
                Array.Clear(record, length, 48);
                for (index = 0; index < 48 && index < text.Length; index++)
                {
                    record[length + index] = text[index];
                    if (text[index] == 42) break;
                }
                length += 48;

                // The entry's second line must follow immediately; if it is missing or its length
                // is anything other than 46, the result is 2023. The separator columns (10, 14,
                // 20, 26, 33, 37, 41) are never checked.
                line = ((StreamReader)fgD9CiokaA).ReadLine();
                if (line == null)
                {
                    ReleaseResources();
                    return 2023;
                }
                if (line.Length != 46)
                {
                    ReleaseResources();
                    return 2023;
                }

                // Each numeric column is parsed with Convert, so a non-numeric or out-of-range
                // value returns 2004; examples are "300" for a byte or 70000 for the UInt16
                // column.
                try
                {
                    field = line.Substring(0, 10);
                    number = Convert.ToInt64(field);
                    numberBytes = BitConverter.GetBytes(number);
                    // Only the first five bytes of BitConverter's output are kept. On a
                    // little-endian host these are the low 40 bits, so the upper part of larger
                    // values is dropped.
                    for (index = 0; index < 5; index++)
                    {
                        record[length + index] = numberBytes[index];
                    }
                    length += 5;
                }
                catch
                {
                    ReleaseResources();
                    return 2004;
                }

                try
                {
                    field = line.Substring(11, 3);
                    record[length++] = Convert.ToByte(field);
                }
                catch
                {
                    ReleaseResources();
                    return 2004;
                }

                try
                {
                    field = line.Substring(15, 5);
                    word = Convert.ToUInt16(field);
                    // The value is stored low byte first, so 1000 becomes 232 followed by 3.
                    record[length++] = (byte)(word % 256);
                    record[length++] = (byte)(word / 256);
                }
                catch
                {
                    ReleaseResources();
                    return 2004;
                }

                try
                {
                    field = line.Substring(21, 5);
                    value = Convert.ToUInt32(field);
                    // The four bytes are written least significant first.
                    record[length++] = (byte)(value & 255u);
                    record[length++] = (byte)(value >> 8 & 255u);
                    record[length++] = (byte)(value >> 16 & 255u);
                    record[length++] = (byte)(value >> 24 & 255u);
                }
                catch
                {
                    ReleaseResources();
                    return 2004;
                }

                try
                {
                    field = line.Substring(27, 6);
                    // ParseDateCode turns the six-character text into a 16-bit value, stored low
                    // byte first; any exception it throws returns 2004.
                    word = ParseDateCode(field);
                    record[length++] = (byte)(word % 256);
                    record[length++] = (byte)(word / 256);
                }
                catch
                {
                    ReleaseResources();
                    return 2004;
                }

                try
                {
                    field = line.Substring(34, 3);
                    record[length++] = Convert.ToByte(field);
                }
                catch
                {
                    ReleaseResources();
                    return 2004;
                }

                try
                {
                    field = line.Substring(38, 3);
                    record[length++] = Convert.ToByte(field);
                }
                catch
                {
                    ReleaseResources();
                    return 2004;
                }

                try
                {
                    field = line.Substring(42, 4);
                    word = Convert.ToUInt16(field);
                    record[length++] = (byte)(word % 256);
                    record[length++] = (byte)(word / 256);
                }
                catch
                {
                    ReleaseResources();
                    return 2004;
                }

                // The first complete record triggers a 16-byte zero placeholder, which keeps
                // record data at offset 16. An entry that fails partway has written nothing,
                // because writing happens only after all its fields parse.
                if (headerPending)
                {
                    ((BinaryWriter)writer).Write(fileHeader, 0, 16);
                    headerPending = false;
                }
                for (index = 0; index < length; index++)
                {
                    // The byte sum accumulates in a uint and wraps on overflow under default
                    // unchecked arithmetic.
                    checksum += record[index];
                }
                ((BinaryWriter)writer).Write(record, 0, length);
                // Only record bytes are counted, 66 per entry and none for the header; three
                // entries give 198.
                totalLength += length;
            }

            // A source with no complete entry returns 2004 without filling in a header.
            if (totalLength == 0)
            {
                ReleaseResources();
                return 2004;
            }
            // WriteHeader fills the header from format, the byte sum and the total length. The
            // writer then seeks back to offset 0 and overwrites the placeholder written earlier.
            WriteHeader(ref fileHeader, format, checksum, totalLength, 0, 50);
            ((FileStream)fileStream).Seek(0L, SeekOrigin.Begin);
            ((BinaryWriter)writer).Write(fileHeader, 0, 16);
            ReleaseResources();
            return 0;
        }

        /// <summary>
        /// Unless feature 756 is enabled, stores linkParams in LinkParams and rebuilds guests.dat,
        /// returning early on any conversion error. It then sends the file with TransferBlock and
        /// reports the returned count. When the flag is enabled, neither the file nor LinkParams is
        /// refreshed, so the transfer uses whatever each already holds.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short RunConversion(ixreRel.NetTypes.LINK_PARAMS_TYPE linkParams, string directory, ref short transferred, byte format)
        {
            short error;
            string targetPath;
            uint count = 0;
            string remoteName, remoteDirectory, baseName, extension;
            if (!FeatureFlags.FeatureFlags.IsFeatureEnabled(756))
            {
                LinkParams = linkParams;
                count = 0;
                error = ConvertGuestFile(directory, format);
                if (error != 0) return error;
            }
            remoteDirectory = "";
            remoteName = "";
            remoteDirectory = "/home/appuser/db/";
            baseName = "guests";
            extension = "dat";
            // This is the same path ConvertGuestFile writes, and the 50 passed below matches the
            // value given to WriteHeader.
            targetPath = directory + "guests.dat";
            error = TransferBlock((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams, targetPath, 50, remoteName, remoteDirectory, baseName, extension, ref count, true);
            // The cast keeps the low 16 bits, so counts above 32767 come out negative.
            transferred = (short)count;
            return error;
        }

        /// <summary>
        /// Passes every argument unchanged to RunConversion and returns its code.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short ExecuteConversion(ixreRel.NetTypes.LINK_PARAMS_TYPE linkParams, string directory, ref short transferred, byte format)
        {
            short error;
            error = RunConversion(linkParams, directory, ref transferred, format);
            return error;
        }

        /// <summary>
        /// Hands the key to QueryPersRecord, which fills result, and returns that call's code.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short HandleRequest(ixreRel.NetTypes.LINK_PARAMS_TYPE linkParams, string key, ref uint result)
        {
            short error;
            error = QueryPersRecord(linkParams, key, ref result);
            return error;
        }
    }
}
