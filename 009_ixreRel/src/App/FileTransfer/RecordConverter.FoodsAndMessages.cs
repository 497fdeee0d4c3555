/*
 * Prepares or checks a local data file in the given directory and then sends it with TransferBlock
 * to the same remote misc directory under a fixed name and numeric code. The preparation step is
 * skipped when its feature flag is on, and a nonzero result from it is returned without any
 * transfer. Foods text is converted into fixed 50-byte records behind a 16-byte header that is
 * filled in last, while the message file is only validated. Streams live in instance fields rather
 * than locals, so the conversion and ReleaseResources share them.
 */
namespace App.FileTransfer
{
    using System;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Text;
    using ixreRel.NetTypes;

    internal partial class RecordConverter : BlockTransfer.DateCodec
    {
        /// <summary>
        /// Returns WriteVadeData's nonzero code without transferring; with flag 780 on, whatever
        /// vade.dat already exists is sent as is. The directory is joined by plain concatenation,
        /// so it must already end with a path separator.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short SyncVadeFile(LINK_PARAMS_TYPE linkParams, string directory, byte recordCode)
        {
            short result;
            uint transferred = 0;
            if (!FeatureFlags.FeatureFlags.IsFeatureEnabled(780))
            {
                result = WriteVadeData(directory, recordCode);
                if (result != 0)
                {
                    return result;
                }
            }
            string option = "";
            string remoteDirectory = "/home/pwx/misc/";
            string remoteName = "vade";
            string remoteExtension = "dat";
            string localPath = directory + "vade.dat";
            result = TransferBlock(linkParams, localPath, 42, option, remoteDirectory, remoteName, remoteExtension, ref transferred, true);
            return result;
        }

        /// <summary>
        /// Returns 0 on success, 2003 if foods.txt cannot be opened, 2000 if foods.dat cannot be
        /// created, and 2004 on any parse failure, any exception while converting, or when no line
        /// qualifies. Every return after both files are open goes through ReleaseResources.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private short ConvertFoodsFile(string directory, byte recordCode)
        {
            byte[] record = new byte[100];
            UTF8Encoding encoding = new UTF8Encoding();
            byte[] header = new byte[16];
            // Sixteen zero bytes go out before the first record as a placeholder, and they are
            // overwritten once the checksum and length are known.
            bool headerPending = true;
            uint checksum = 0;
            // Counts bytes of record data, 50 per accepted line.
            ushort length = 0;

            try
            {
                fileStream2 = new FileStream(directory + "foods.txt", FileMode.Open);
                fgD9CiokaA = new StreamReader((Stream)fileStream2);
            }
            catch
            {
                return 2003;
            }

            try
            {
                fileStream = new FileStream(directory + "foods.dat", FileMode.Create);
                writer = new BinaryWriter((Stream)fileStream);
            }
            catch
            {
                ((StreamReader)fgD9CiokaA).Close();
                ((Stream)fileStream2).Close();
                return 2000;
            }

            try
            {
                while (true)
                {
                    string line = ((StreamReader)fgD9CiokaA).ReadLine();
                    if (line == null)
                    {
                        break;
                    }
                    // Only lines of at least 20 characters with '*' in column 18 are data, and
                    // those starting with a space or '/' are skipped.
                    if (line.Length < 20 || line[18] != '*')
                    {
                        continue;
                    }
                    if (line[0] == ' ' || line[0] == '/')
                    {
                        continue;
                    }

                    ushort position = 0;
                    // Clears the 50 bytes that form a record, so a short name leaves zero padding
                    // instead of bytes from the previous line.
                    for (byte i = 0; i < 50; i++)
                    {
                        record[i] = 0;
                    }

                    uint number;
                    try
                    {
                        // Columns 0-4 hold a number stored low byte first in two bytes: 300
                        // becomes 44 then 1.
                        number = Convert.ToUInt32(line.Substring(0, 5));
                        record[position++] = (byte)(number % 256);
                        record[position++] = (byte)(number / 256);
                    }
                    catch
                    {
                        ReleaseResources();
                        return 2004;
                    }

                    try
                    {
                        // Column 6 and columns 8-10 each become one byte; text outside 0-255, such
                        // as "256", makes Convert.ToByte throw, giving 2004.
                        record[position++] = Convert.ToByte(line.Substring(6, 1));
                    }
                    catch
                    {
                        ReleaseResources();
                        return 2004;
                    }

                    try
                    {
                        record[position++] = Convert.ToByte(line.Substring(8, 3));
                    }
                    catch
                    {
                        ReleaseResources();
                        return 2004;
                    }

                    try
                    {
                        // Columns 12-16 are stored low byte first in record bytes 4 and 5, like
                        // the first number.
                        number = Convert.ToUInt32(line.Substring(12, 5));
                        record[position++] = (byte)(number % 256);
                        record[position++] = (byte)(number / 256);
                    }
                    catch
                    {
                        ReleaseResources();
                        return 2004;
                    }

                    string name = "";
                    // Collects the name from column 19 up to and including the first '*', at most
                    // 44 characters; a line that ends before either makes the indexing throw,
                    // which the outer handler turns into 2004. A length of 1 or less means the
                    // name is empty or just '*'.
                    for (byte i = 0; i < 44; i++)
                    {
                        name += line[19 + i];
                        if (line[19 + i] == '*')
                        {
                            break;
                        }
                    }
                    if (name.Length <= 1)
                    {
                        ReleaseResources();
                        return 2004;
                    }

                    // The UTF-8 bytes fill record bytes 6 onward and stop at the '*' byte (42);
                    // end is left just past the last copied byte.
                    byte[] nameBytes = encoding.GetBytes(name);
                    ushort end = position;
                    for (byte i = 0; i < 44; i++)
                    {
                        if (nameBytes[i] == 42)
                        {
                            break;
                        }
                        record[position + i] = nameBytes[i];
                        end++;
                    }
                    // With a three-byte name, end is 9, so byte 8 is checked and turned into a
                    // space if it exceeds 210.
                    if (record[end - 1] > 210)
                    {
                        record[end - 1] = 32;
                    }

                    if (headerPending)
                    {
                        ((BinaryWriter)writer).Write(header, 0, 16);
                        headerPending = false;
                    }
                    // The checksum is the plain sum of all 50 bytes of every record, zero padding
                    // included.
                    for (byte i = 0; i < 50; i++)
                    {
                        checksum += record[i];
                    }
                    ((BinaryWriter)writer).Write(record, 0, 50);
                    length += 50;
                }
            }
            catch
            {
                ReleaseResources();
                return 2004;
            }

            // No accepted lines means no header was ever written, so the file is reported as
            // invalid.
            if (length == 0)
            {
                ReleaseResources();
                return 2004;
            }

            // The header is built only after all records so it carries the final checksum and byte
            // count, then written over the placeholder at offset 0.
            WriteHeader(ref header, recordCode, checksum, length, 0, 40);
            ((Stream)fileStream).Seek(0L, SeekOrigin.Begin);
            ((BinaryWriter)writer).Write(header, 0, 16);
            ReleaseResources();
            return 0;
        }

        /// <summary>
        /// Follows the same pattern as the vade sync, using flag 784 to skip conversion and code 40
        /// for the transfer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short SyncFoodsFile(LINK_PARAMS_TYPE linkParams, string directory, byte recordCode)
        {
            short result;
            uint transferred = 0;
            if (!FeatureFlags.FeatureFlags.IsFeatureEnabled(784))
            {
                result = ConvertFoodsFile(directory, recordCode);
                if (result != 0)
                {
                    return result;
                }
            }
            string option = "";
            string remoteDirectory = "/home/pwx/misc/";
            string remoteName = "foods";
            string remoteExtension = "dat";
            string localPath = directory + "foods.dat";
            result = TransferBlock(linkParams, localPath, 40, option, remoteDirectory, remoteName, remoteExtension, ref transferred, true);
            return result;
        }

        /// <summary>
        /// Checks msgs.dat without changing it, returning 0 if valid, 2020 if it is over 10000
        /// bytes or its stated length exceeds the file, 2023 for a wrong first byte, and 2032 for a
        /// checksum mismatch.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private short ReadMessageFile(string directory)
        {
            short result;
            // Cleared first so the catch block closes only what was actually opened.
            fileStream = null;
            reader = null;
            try
            {
                fileStream = new FileStream(directory + "msgs.dat", FileMode.Open);
                reader = new BinaryReader((Stream)fileStream);
                int size = (int)((Stream)fileStream).Length;
                if (size > 10000)
                {
                    result = 2020;
                }
                else
                {
                    byte[] data = ((BinaryReader)reader).ReadBytes(size);
                    // Byte 0 must be 96, and bytes 1-2 give the total length low byte first,
                    // including the trailing two-byte checksum.
                    ushort dataLength = (ushort)(data[2] * 256 + data[1]);
                    if (data[0] != 96)
                    {
                        result = 2023;
                    }
                    else if (dataLength > size)
                    {
                        result = 2020;
                    }
                    else
                    {
                        // The bytes before the checksum are summed in a ushort: for length 5 with
                        // bytes 96,5,0 the sum is 101, so bytes 3 and 4 must be 101 and 0.
                        ushort sum = 0;
                        for (ushort i = 0; i < dataLength - 2; i++)
                        {
                            sum += data[i];
                        }
                        ushort stored = (ushort)(data[dataLength - 1] * 256 + data[dataLength - 2]);
                        if (stored != sum)
                        {
                            result = 2032;
                        }
                        else
                        {
                            result = 0;
                        }
                    }
                }
                ((Stream)fileStream).Close();
                ((BinaryReader)reader).Close();
            }
            catch
            {
                ((Stream)fileStream)?.Close();
                ((BinaryReader)reader)?.Close();
                // Any exception, including indexing past a file too short for its stated layout,
                // is reported as 2003.
                result = 2003;
            }
            return result;
        }

        /// <summary>
        /// Uses flag 788 to skip validation and code 32 for the transfer; the message file is only
        /// checked, never rebuilt.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short SyncMessageFile(LINK_PARAMS_TYPE linkParams, string directory)
        {
            short result;
            uint transferred = 0;
            if (!FeatureFlags.FeatureFlags.IsFeatureEnabled(788))
            {
                result = ReadMessageFile(directory);
                if (result != 0)
                {
                    return result;
                }
            }
            string option = "";
            string remoteDirectory = "/home/pwx/misc/";
            string remoteName = "msgs";
            string remoteExtension = "dat";
            string localPath = directory + "msgs.dat";
            result = TransferBlock(linkParams, localPath, 32, option, remoteDirectory, remoteName, remoteExtension, ref transferred, true);
            return result;
        }
    }
}
