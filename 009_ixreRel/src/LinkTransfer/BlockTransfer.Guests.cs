/*
 * Converts a text list of guest entries into a fixed-layout binary file and sends it to a linked
 * device. LoadGuests normally calls ParseRecord first. ParseRecord reads guests.txt from the given
 * folder and turns each starred name line, plus the fixed-width data line after it, into a 66-byte
 * record. It writes the records to guests.dat behind a 16-byte header that is filled in last.
 * LoadGuests then passes that file to ExecuteTransfer, with a remote folder chosen from the stored
 * link parameters.
 */
using ixreRel;
using System.IO;
using System.Text;
using static ixreRel.NetTypes;
using System.Runtime.CompilerServices;
namespace LinkTransfer
{
    internal partial class BlockTransfer : App.Framing.FrameEncoder
    {
        /// <summary>
        /// Returns 0 on success, 2003 when the text file cannot be opened, and 2000 when the output
        /// cannot be created. It returns 2023 for a malformed name or data line, and 2004 when a
        /// value fails to parse or no record was found. Every exit after both files are open goes
        /// through ReleaseResources.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private short ParseRecord(string folder, byte headerKind)
        {
            byte index;
            ushort length;
            string line, field;
            uint value;
            byte[] encoded, numberBytes;
            long number;
            string sourcePath, targetPath;
            byte[] record;
            UTF8Encoding encoding;
            uint checksum;
            bool firstRecord;
            byte[] header;
            uint total;
            ushort word;
            short result;
            sourcePath = (string) ConcatTwoStrings(folder, "guests.txt");
            targetPath = (string) ConcatTwoStrings(folder, "guests.dat");
            // One record uses 66 of these 200 bytes: 48 for the name and 18 for the numeric
            // fields.
            record = new byte[200];
            encoding = new UTF8Encoding();
            header = new byte[16];
            try
            {
                sourceStream = new FileStream(sourcePath, FileMode.Open, FileAccess.Read);
                sourceReader = new StreamReader( (Stream) sourceStream);
            } catch { result = 2003; return result; }
            try
            {
                outputStream = new FileStream(targetPath, FileMode.Create);
                outputWriter = new BinaryWriter( (Stream) outputStream);
            } catch
            {
                CloseStream(sourceStream);
                CloseReader(sourceReader);
                result = 2000; return result;
            }
            for (index = 0; index < 16; index++)
                header[index] = 0;
            checksum = 0;
            total = 0;
            firstRecord = true;
            while (true)
            {
                length = 0;
                line = (string) ReadLineFrom(sourceReader);
                if (line == null) break;
                // Only lines starting with '*' open an entry; blank lines, lines starting with a
                // space or '/', and any other lines are skipped without error.
                if (StringEquals(line, "")) continue;
                if (GetCharAt4(line, 0) == ' ' || GetCharAt4(line, 0) == '/') continue;
                if (GetCharAt4(line, 0) != '*') continue;
                field = "";
                // Copies up to 47 characters after the opening star and keeps the closing star if
                // one is reached, so "*Ann*" gives "Ann*". "**" gives just "*", which the next
                // check rejects.
                for (index = 1; index < 48 && index < GetStringLength4(line); index++)
                {
                    field = (string) ConcatTwo(field, GetCharAt4(line, index));
                    if (GetCharAt4(line, index) == '*') break;
                }
                if (GetStringLength4(field) <= 1)
                {
                    ReleaseResources();
                    result = 2023; return result;
                }
                encoded = (byte[]) GetEncodedBytes(encoding, field);
                // The name slot is zero-filled first so a short name is followed by zeros; copying
                // stops after byte 42, the encoded star, or at 48 bytes.
                System.Array.Clear(record, length, 48);
                for (index = 0; index < 48 && index < encoded.Length; index++)
                {
                    record[length + index] = encoded[index];
                    if (encoded[index] == 42) break;
                }
                length += 48;
                line = (string) ReadLineFrom(sourceReader);
                if (line == null)
                {
                    ReleaseResources();
                    result = 2023; return result;
                }
                // The data line must be exactly 46 characters, with fields at fixed columns; the
                // characters at columns 10, 14, 20, 26, 33, 37 and 41 are never read.
                if (GetStringLength4(line) != 46)
                {
                    ReleaseResources();
                    result = 2023; return result;
                }
                try
                {
                    field = (string) GetSubstring(line, 0, 10);
                    number = ParseInt64(field);
                    // Only the first five of the returned bytes are stored in the record.
                    numberBytes = (byte[]) GetInt64Bytes(number);
                    for (index = 0; index < 5; index++)
                        record[length + index] = numberBytes[index];
                    length += 5;
                    field = (string) GetSubstring(line, 11, 3);
                    record[length++] = ParseByte(field);
                    field = (string) GetSubstring(line, 15, 5);
                    word = ParseUInt16(field);
                    // 16-bit values are stored low byte first, so 1000 becomes 232 then 3.
                    record[length++] = (byte) (word % 256);
                    record[length++] = (byte) (word / 256);
                    field = (string) GetSubstring(line, 21, 5);
                    value = ParseUInt32(field);
                    // The 32-bit value is likewise stored low byte first, as four bytes.
                    record[length++] = (byte) (value & 255);
                    record[length++] = (byte) ((value >> 8) & 255);
                    record[length++] = (byte) ((value >> 16) & 255);
                    record[length++] = (byte) ((value >> 24) & 255);
                    field = (string) GetSubstring(line, 27, 6);
                    // The six-character field becomes a 16-bit code via ParseDateCode and is
                    // stored like the other words.
                    word = ParseDateCode(field);
                    record[length++] = (byte) (word % 256);
                    record[length++] = (byte) (word / 256);
                    field = (string) GetSubstring(line, 34, 3);
                    record[length++] = ParseByte(field);
                    field = (string) GetSubstring(line, 38, 3);
                    record[length++] = ParseByte(field);
                    field = (string) GetSubstring(line, 42, 4);
                    word = ParseUInt16(field);
                    record[length++] = (byte) (word % 256);
                    record[length++] = (byte) (word / 256);
                } catch
                {
                    ReleaseResources();
                    result = 2004; return result;
                }
                // A zero placeholder header goes out before the first record so records start at
                // offset 16; with no records the output gets no header at all.
                if (firstRecord)
                {
                    WriteBytes(outputWriter, header, 0, 16);
                    firstRecord = false;
                }
                // Each record adds its byte sum to checksum, and total grows by 66 per record, so
                // two records give 132.
                for (index = 0; index < length; index++)
                    checksum += record[index];
                WriteBytes(outputWriter, record, 0, length);
                total += length;
            }
            // An input with no entries is an error instead of a header-only file.
            if (total == 0)
            {
                ReleaseResources();
                result = 2004; return result;
            }
            // The real header can only be built here, once checksum and total are final; it is
            // written over the placeholder at offset 0.
            WriteHeader(ref header, headerKind, checksum, total, 0, 50);
            SeekStream(outputStream, 0L, SeekOrigin.Begin);
            WriteBytes(outputWriter, header, 0, 16);
            ReleaseResources();
            result = 0;
            return result;
        }
        /// <summary>
        /// When feature 756 is absent, this stores parameters in LinkParams and rebuilds
        /// guests.dat, returning any nonzero result from ParseRecord. When the feature is present,
        /// neither step runs: the existing file and LinkParams are used and localName stays null.
        /// Either way the file is sent with ExecuteTransfer, and the transferred count is cast to
        /// short into count.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short LoadGuests(LINK_PARAMS_TYPE parameters, string folder, ref short count, byte headerKind)
        {
            uint transferred = 0;
            short result;
            string dataPath;
            string extension, remoteName, remoteDir, localName = null;
            if (!FeatureFlags.FeatureFlags.HasFeature(756))
            {
                LinkParams = parameters;
                result = ParseRecord(folder, headerKind);
                if (result != 0) return result;
                localName = "";
            }
            // Hardware type 16 uses a different remote folder from every other type.
            if (((LINK_PARAMS_TYPE) LinkParams).hwType != 16)
                remoteDir = "/home/pwx/db/";
            else
                remoteDir = "/data/pwx/home/misc/";
            remoteName = "guests";
            extension = "dat";
            dataPath = (string) ConcatTwoStrings(folder, "guests.dat");
            result = ExecuteTransfer((LINK_PARAMS_TYPE) LinkParams, dataPath, 50, localName, remoteDir, remoteName, extension, ref transferred, true);
            count = (short) transferred;
            return result;
        }
        /// <summary>
        /// Forwards to LoadGuests with the same arguments and returns its result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short TryLoadGuests(LINK_PARAMS_TYPE parameters, string folder, ref short count, byte headerKind)
        {
            return LoadGuests(parameters, folder, ref count, headerKind);
        }
        /// <summary>
        /// Forwards to OpenRecordFile, passing size by reference, and returns its result unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short ReadSection(LINK_PARAMS_TYPE parameters, string folder, ref uint size)
        {
            return OpenRecordFile(parameters, folder, ref size);
        }
    }
}
