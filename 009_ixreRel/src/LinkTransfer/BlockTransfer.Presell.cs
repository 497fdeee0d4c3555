/*
 * Converts the fixed-width text file presell.txt in a given folder into the binary file
 * presell.dat, packing each valid 26-character line into a 9-byte record. The output starts with a
 * 16-byte header, then one 9-byte prefix block holding recordCode and today's packed date, then
 * the records. A running byte sum and byte count are kept over the prefix and records. Once
 * reading stops, the header is rebuilt from them and written over the placeholder at offset 0.
 * BuildPresellName separately forms a zero-padded pre_MM_DD name.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace LinkTransfer
{
    internal partial class BlockTransfer
        : App.Framing.FrameEncoder
    {
        /// <summary>
        /// Returns 2003 if the source can't be opened, 2000 if the output can't be created, 2004 if
        /// no record was written, otherwise the loop status: 0, or 2004 if a parse error stopped
        /// the loop after some records were already written.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private short ExportPresell(string folder, byte headerCode, byte recordCode)
        {
            short status;
            ushort packedDate;
            byte kindNibble = 0;
            byte[] prefixBlock, recordBlock;
            uint number;
            ushort value = 0;
            byte[] header;
            uint checksum;
            bool firstRecord;
            uint byteCount;
            DateTime now;
            ixreRel.NetTypes.DATE_TYPE date = default(ixreRel.NetTypes.DATE_TYPE);
            string fileName;
            short result;

            // Both blocks are 10 bytes, but only their first 9 bytes are written and summed;
            // prefixBlock bytes 7 and 8 stay zero from allocation.
            prefixBlock = new byte[10];
            recordBlock = new byte[10];
            header = new byte[16];
            firstRecord = true;
            now = GetCurrentTime();
            // The year is stored as an offset from 2000, so 2025 becomes 25 before packing.
            date.y = (byte)(now.Year - 2000);
            date.m = (byte)now.Month;
            date.d = (byte)now.Day;
            packedDate = PackDateTwoDigitYear(date);
            fileName = "presell.txt";

            try
            {
                sourceStream = new FileStream((string)ConcatTwoStrings(folder, fileName), FileMode.Open, FileAccess.Read);
                sourceReader = new StreamReader((Stream)sourceStream);
            }
            catch
            {
                result = 2003;
                return result;
            }

            try
            {
                // The reader opened just above is closed here before returning, because this path
                // exits before ReleaseResources is reached.
                outputStream = new FileStream((string)ConcatTwoStrings(folder, "presell.dat"), FileMode.Create);
                outputWriter = new BinaryWriter((Stream)outputStream);
            }
            catch
            {
                ((StreamReader)sourceReader).Close();
                CloseStream(sourceStream);
                result = 2000;
                return result;
            }

            checksum = 0;
            status = 0;
            byteCount = 0;

            while (true)
            {
                try
                {
                    string line = ((StreamReader)sourceReader).ReadLine();
                    if (line == null)
                        break;
                    // Only lines of exactly 26 characters are parsed, and a leading space or slash
                    // marks a line to skip without error.
                    if (GetStringLength4(line) != 26)
                        continue;
                    if (GetCharAt4(line, 0) == ' ' || GetCharAt4(line, 0) == '/')
                        continue;

                    string field;

                    try
                    {
                        // Characters 0 to 9 hold the record number, stored little-endian; 1234
                        // (0x04D2) becomes D2 04 00 00.
                        field = line.Substring(0, 10);
                        number = ParseUInt32(field);
                        recordBlock[0] = (byte)(number & 255);
                        recordBlock[1] = (byte)((number >> 8) & 255);
                        recordBlock[2] = (byte)((number >> 16) & 255);
                        recordBlock[3] = (byte)((number >> 24) & 255);
                    }
                    catch
                    {
                        status = 2004;
                        break;
                    }

                    try
                    {
                        field = line.Substring(11, 1);
                        // The single digit at character 11 goes into the high nibble of byte 4;
                        // because a byte is shifted, any bits above 15 are lost.
                        kindNibble = ParseByte(field);
                        kindNibble <<= 4;
                    }
                    catch
                    {
                        status = 2004;
                        break;
                    }

                    try
                    {
                        field = line.Substring(13, 3);
                        recordBlock[4] = ParseByte(field);
                        // Characters 13 to 15 fill the low bits; with kind 2 and field 005, byte 4
                        // is 0x20 | 0x05 = 0x25.
                        recordBlock[4] |= kindNibble;
                    }
                    catch
                    {
                        status = 2004;
                        break;
                    }

                    try
                    {
                        field = line.Substring(17, 4);
                        value = ParseUInt16(field);
                        // Characters 17 to 20 and 22 to 25 each become a little-endian 16-bit
                        // value, so 300 gives bytes 44 01.
                        recordBlock[5] = (byte)(value % 256);
                        recordBlock[6] = (byte)(value / 256);
                    }
                    catch
                    {
                        status = 2004;
                        break;
                    }

                    try
                    {
                        field = line.Substring(22, 4);
                        value = ParseUInt16(field);
                        recordBlock[7] = (byte)(value % 256);
                        recordBlock[8] = (byte)(value / 256);
                    }
                    catch
                    {
                        status = 2004;
                        break;
                    }

                    // The first valid record triggers writing a still-empty 16-byte header to
                    // reserve space, followed by the prefix block, so a file with no valid lines
                    // gets no header or prefix.
                    if (firstRecord)
                    {
                        ((BinaryWriter)outputWriter).Write(header, 0, 16);
                        prefixBlock[0] = 0;
                        prefixBlock[1] = 0;
                        prefixBlock[2] = 0;
                        prefixBlock[3] = 0;
                        prefixBlock[4] = recordCode;
                        prefixBlock[5] = (byte)(packedDate % 256);
                        prefixBlock[6] = (byte)(packedDate / 256);
                        byte prefixIndex = 0;
                        // The prefix bytes count toward the checksum and byteCount just like
                        // record bytes.
                        while (prefixIndex < 9)
                        {
                            checksum += prefixBlock[(int)prefixIndex];
                            prefixIndex += 1;
                        }
                        ((BinaryWriter)outputWriter).Write(prefixBlock, 0, 9);
                        byteCount += 9;
                        firstRecord = false;
                    }

                    byte recordIndex = 0;
                    while (recordIndex < 9)
                    {
                        checksum += recordBlock[(int)recordIndex];
                        recordIndex += 1;
                    }
                    ((BinaryWriter)outputWriter).Write(recordBlock, 0, 9);
                    byteCount += 9;
                }
                catch
                {
                    status = 2004;
                    break;
                }
            }

            // With nothing written, the half-built output is abandoned and 2004 is returned
            // without writing a header.
            if (byteCount == 0)
            {
                ReleaseResources();
                result = 2004;
                return result;
            }

            // The header is filled only after the loop, since the checksum and byte count are
            // known only then.
            WriteHeader(ref header, headerCode, checksum, byteCount, 0, 39);
            // Rewinding overwrites the placeholder written before the first prefix, leaving the
            // records after it unchanged.
            SeekStream(outputStream, 0L, SeekOrigin.Begin);
            ((BinaryWriter)outputWriter).Write(header, 0, 16);
            ReleaseResources();
            // A mid-file parse error still produces a complete header over the records written
            // before it, but the call returns 2004.
            result = status;
            return result;
        }

        /// <summary>
        /// Pads month and day below 10 with a leading zero, so day 5 and month 3 give pre_03_05;
        /// note the parameters come day first but the name puts the month first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string BuildPresellName(byte day, byte month)
        {
            string name, monthText, dayText, result;
            bool twoDigits;

            monthText = (string)ByteToString(month);
            twoDigits = month >= 10;
            if (!twoDigits)
            {
                monthText = (string)ConcatTwoStrings("0", monthText);
            }

            dayText = (string)ByteToString(day);
            twoDigits = day >= 10;
            if (!twoDigits)
            {
                dayText = (string)ConcatTwoStrings("0", dayText);
            }

            name = (string)ConcatFourStrings("pre_", monthText, "_", dayText);
            result = name;
            return result;
        }
    }
}
