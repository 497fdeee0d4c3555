/*
 * Members of BlockTransfer that its other pieces call and the part does not hold: the one-line wrappers over
 * String, Convert, BitConverter, Path and the readers and writers (as in FrameEncoder.RuntimeWrappers), and the file steps
 * written from their callers and from the same steps of RecordConverter, the version-B copy of this class.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace LinkTransfer
{
    internal partial class BlockTransfer
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSubstring(object text, int start, int length) { return ((string)text).Substring(start, length); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static byte ParseByte(object text) { return Convert.ToByte((string)text); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static ushort ParseUInt16(object text) { return Convert.ToUInt16((string)text); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint ParseUInt32(object text) { return Convert.ToUInt32((string)text); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ParseInt32(object text) { return Convert.ToInt32((string)text); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static long ParseInt64(object text) { return Convert.ToInt64((string)text); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static byte bHEX(object text) { return Convert.ToByte((string)text, 16); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static ushort wordHEX(object text) { return Convert.ToUInt16((string)text, 16); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetInt64Bytes(long value) { return BitConverter.GetBytes(value); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadLineFrom(object reader) { return ((TextReader)reader).ReadLine(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool StringEquals(object text, object other) { return string.Equals((string)text, (string)other); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object SplitText(object text, char[] separators) { return ((string)text).Split(separators); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object NormalizeText(object text) { return ((string)text).Trim(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetEncodedBytes(object encoding, object text) { return ((System.Text.Encoding)encoding).GetBytes((string)text); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object DecodeBytes(object encoding, object bytes, int index, int count) { return ((System.Text.Encoding)encoding).GetString((byte[])bytes, index, count); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFileNameWithoutExtension(object path) { return Path.GetFileNameWithoutExtension((string)path); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteBytes(object writer, byte[] data, int index, int count) { ((BinaryWriter)writer).Write(data, index, count); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadBytes(object reader, int count) { return ((BinaryReader)reader).ReadBytes(count); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static byte ReadRecordValue(object reader) { return ((BinaryReader)reader).ReadByte(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ReadStreamByte(object stream) { return ((Stream)stream).ReadByte(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void CloseReader(object reader) { ((IDisposable)reader).Dispose(); }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetCipherKey(object cipher, object key)
        {
            ((Crypto.Block.BlockCipherEngine)cipher).SplitKey((byte[])key);
            ((Crypto.Block.BlockCipherEngine)cipher).PrepareContext();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InitializeStatics() { ResourceProtection.ResourceDecryptor.EnsureInitialized(); }

        /// <summary>A downloaded index file named "new" becomes the data file of its year.</summary>
        private static void ProcessNewFile(string source, string target)
        {
            try
            {
                if (File.Exists(target))
                    File.Delete(target);
                File.Move(source, target);
            }
            catch
            {
            }
        }

        /// <summary>The device error of the last reply as a library code (as RecordConverter's ResolveStatusCode).</summary>
        private short ReadChannelStatus()
        {
            switch (Channel2.Mode)
            {
                case 0: break;
                case 80: LinkState = 2050; break;
                case 82: LinkState = 2045; break;
                case 83: LinkState = 2041; break;
                case 84: LinkState = 2042; break;
                case 85: LinkState = 2043; break;
                case 86: LinkState = 2044; break;
                case 87: LinkState = 2040; break;
                default: LinkState = Channel2.Mode; break;
            }
            return LinkState;
        }

        /// <summary>The logo is packed only with a key of 16 bytes.</summary>
        private short ScanFrameLength(byte[] key)
        {
            return (short)(key != null && key.Length == 16 ? 0 : 2001);
        }

        /// <summary>The presell list of a pw1851, saved under the name the unit expects for the list.</summary>
        private short ExportPresellByName(string directory, byte terminalId, byte listType, byte listNumber)
        {
            short result = ExportPresell(directory, terminalId, listType);
            if (result != 0)
                return result;
            try
            {
                File.Copy(directory + "presell.dat", directory + BuildPresellName(listType, listNumber) + ".dat", true);
            }
            catch
            {
                return 2003;
            }
            return 0;
        }

        /// <summary>The 16-byte header of a converted file.</summary>
        private void WriteHeader(ref byte[] header, byte command, uint offset, uint length, byte option, byte status)
        {
            Array.Clear(header, 0, 16);
            header[0] = 96;
            header[1] = command;
            header[5] = (byte)offset;
            header[6] = (byte)(offset >> 8);
            header[7] = (byte)(offset >> 16);
            header[8] = (byte)(offset >> 24);
            header[9] = (byte)length;
            header[10] = (byte)(length >> 8);
            header[11] = (byte)(length >> 16);
            header[14] = option;
            header[15] = status;
        }

        /// <summary>
        /// users.txt (one 72-character line per user) into the users block: command, count, then for each user
        /// the 5-byte date, two codes, the 4-byte id and 12 codes; at most 49 users.
        /// </summary>
        private short LoadUsers(string directory, byte command)
        {
            byte[] buffer = new byte[2 + 50 * 23];
            int position = 2;
            buffer[0] = command;
            PendingState = buffer;
            try
            {
                sourceStream = new FileStream(directory + "users.txt", FileMode.Open, FileAccess.Read);
                sourceReader = new StreamReader((Stream)sourceStream);
            }
            catch
            {
                return 2995;
            }
            try
            {
                string line;
                while ((line = (string)ReadLineFrom(sourceReader)) != null)
                {
                    if (line == "" || line[0] == ' ' || line[0] == '/')
                        continue;
                    if (line.Length != 72)
                        return 2023;
                    byte[] date = BitConverter.GetBytes(Convert.ToInt64(line.Substring(0, 10)));
                    Array.Copy(date, 0, buffer, position, 5);
                    position += 5;
                    buffer[position++] = Convert.ToByte(line.Substring(11, 3));
                    buffer[position++] = Convert.ToByte(line.Substring(15, 3));
                    uint id = Convert.ToUInt32(line.Substring(19, 5));
                    Array.Copy(BitConverter.GetBytes(id), 0, buffer, position, 4);
                    position += 4;
                    for (int i = 0; i < 12; i++)
                        buffer[position++] = Convert.ToByte(line.Substring(25 + i * 4, 3));
                    if (++buffer[1] >= 50)
                        return 2004;
                }
                return 0;
            }
            catch
            {
                return 2004;
            }
            finally
            {
                CloseReader(sourceReader);
                CloseStream(sourceStream);
            }
        }

        /// <summary>A key file of at most 500 bytes, read whole and checked by VerifyResponse.</summary>
        private short ReadFile(string path, ref byte[] buffer, bool closeFile, ref uint length, ref ushort checksum)
        {
            short result = OpenWithSizeCheck(path, false, ref length, 500);
            if (result != 0)
                return result;
            buffer = (byte[])ReadBytes(binaryReader, (int)length);
            result = length < 32 ? (short)2022 : VerifyResponse(Path.GetFileName(path), buffer, (ushort)length);
            if (result == 0)
                checksum = (ushort)((buffer[31] << 8) + buffer[30]);
            if (result != 0 || closeFile)
            {
                CloseReader(binaryReader);
                CloseStream(outputStream);
            }
            else
            {
                SeekStream(outputStream, 0, SeekOrigin.Begin);
            }
            return result;
        }

        /// <summary>
        /// Checks a key or template file: a 27-character name carrying the version at 12 and the sum in hex at
        /// 19, the data length at 20 (at most 420), the sum over the file without bytes 30-31, and the version.
        /// </summary>
        public short VerifyResponse(string name, byte[] data, ushort size)
        {
            if (name.Length != 27)
                return 2033;
            byte version;
            ushort nameSum;
            try
            {
                string versionText = name.Substring(12, 1);
                version = versionText == "A" ? (byte)10 : Convert.ToByte(versionText);
                nameSum = Convert.ToUInt16(name.Substring(19, 4), 16);
            }
            catch
            {
                return 2036;
            }
            ushort dataLength = (ushort)((data[21] << 8) + data[20]);
            if (dataLength > 420 || dataLength + 32 > size)
                return 2022;
            ushort sum = 0;
            for (int i = 0; i < dataLength + 32; i++)
                if (i < 30 || i > 31)
                    sum += data[i];
            ushort stored = (ushort)((data[31] << 8) + data[30]);
            if (sum != stored)
                return 2023;
            if (nameSum != stored)
                return 2037;
            return (short)(version != data[11] ? 2038 : 0);
        }

        /// <summary>Sends the unit's settings, pwx.txt of the folder, as command 84.</summary>
        public short ReadParameterFile(ixreRel.NetTypes.LINK_PARAMS_TYPE linkParams, string folder)
        {
            byte[] data = new byte[1000];
            short length = 0;
            short offset = 0;
            LinkParams = linkParams;
            short result = ValidateRequest();
            if (result != 0)
                return result;
            result = ParseRecordFile(Path.Combine(folder, "pwx.txt"), ref data, ref length);
            if (result != 0)
            {
                ShutdownPort();
                return result;
            }
            BuildHeader(ref offset, length, 84, 1);
            Array.Copy(data, 0, Buffer2, offset, length);
            WriteUInt16((short)(offset + length), ComputeChecksum2(length));
            ApplyLinkParams();
            TransmitFrame(false, LinkParams.maxRetry, 84, 0, 1);
            ShutdownPort();
            return LinkState;
        }

        /// <summary>A firmware image of at most 150000 bytes with a 27-character name.</summary>
        private short OpenWithSizeCheck(string path, bool closeFile, ref uint length)
        {
            return OpenWithSizeCheck(path, closeFile, ref length, 150000);
        }

        private short OpenWithSizeCheck(string path, bool closeFile, ref uint length, long maxLength)
        {
            short result = ReadResumeFileLength(path, false, ref length);
            if (result != 0)
                return result;
            if (length > maxLength)
                result = 2020;
            else if (Path.GetFileName(path).Length != 27)
                result = 2033;
            if (result != 0 || closeFile)
            {
                CloseReader(binaryReader);
                CloseStream(outputStream);
            }
            return result;
        }

        /// <summary>Opens a file to send and gives its length.</summary>
        private short ReadResumeFileLength(string path, bool closeFile, ref uint length)
        {
            try
            {
                outputStream = new FileStream(path, FileMode.Open);
                binaryReader = new BinaryReader((Stream)outputStream);
            }
            catch
            {
                return 2003;
            }
            length = (uint)GetStreamLength(outputStream);
            if (closeFile)
            {
                CloseReader(binaryReader);
                CloseStream(outputStream);
            }
            return 0;
        }
    }
}
