/*
 * Turns fixed-layout binary records from the shared byte array `Buffer` into text lines in the
 * file named by `cacheFilePath`. Read methods decode little-endian fields at a caller-given offset
 * into record structs. Write methods format those structs as space-separated lines through the
 * shared `photoLogWriter`. `ReadPackedText` and `ExportRecords` open that file for appending, loop
 * `count` times while advancing a byte position, then close the writer and the stream.
 * `CreateOutputFile` truncates the file, so lines written after it start from empty.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using BlockTransfer;

namespace App.FileTransfer
{
    internal partial class RecordConverter : DateCodec
    {
        private const Byte MaxNameLength = 0x51;

        private const Byte HeaderLength = 0x23;

        private const Byte KindFps = 0x01;

        private const Byte KindPers = 0x02;

        private const Byte KindDate = 0x03;

        private const Byte KindStatus = 0x04;

        private const Byte FieldCodeSeven = 0x07;

        private const Byte FieldCodeEight = 0x08;

        private const Byte FieldCodeNine = 0x09;

        private const Byte FieldCodeTen = 0x0a;

        private const Byte FieldCodeEleven = 0x0b;

        private const Byte FieldCodeTwelve = 0x0c;

        private const Byte FieldCodeThirteen = 0x0d;

        private const Byte FieldCodeFourteen = 0x0e;

        private const Byte FieldCodeSixteen = 0x10;

        private const Byte FieldCodeSeventeen = 0x11;

        private const Byte FieldCodeEighteen = 0x12;

        private const Byte FieldCodeNineteen = 0x13;

        private const Byte FieldCodeTwenty = 0x14;

        private const Byte FieldCodeTwentyOne = 0x15;

        private const Byte StatusCodeBase = 0x40;

        private const Byte HeaderOffset = 0x20;

        private const Byte TrailerOffset = 0x26;

        private const Byte RecordPadding = 0x2c;

        private const Byte FingerCount = 0x32;

        private const Byte SlotNine = 0x09;

        private const Byte SlotNineB = 0x09;

        private const Byte ModeOne = 0x01;

        private const Byte ModeTwo = 0x02;

        private const Byte ModeThree = 0x03;

        private const Byte ErrorCodeBase = 0x53;

        private const Byte DefaultStatus = 0x64;

        private const Byte DateSlotA = 0x17;

        private const Byte DateSlotB = 0x32;

        private const Byte DateSlotC = 0x17;

        private const Byte DateSlotD = 0x30;

        private const Byte DateSlotE = 0x42;

        public Object CurrentLine;

        private Object outputBuffer;

        private Object bufferedData;

        private Object filePath;

        private UInt32 recordLength;

        private UInt32 headerLength;

        private UInt32 frameCount;

        /// <summary>
        /// Set to 60 before a file is opened for appending, and reset to 0 after each formatted
        /// line is written.
        /// </summary>
        private Int16 timeoutSeconds;

        /// <summary>
        /// Opened and closed by the append and create methods; `WriteFpsLine` and `WritePersLine`
        /// write through it and never open it, so a caller must open it before calling them.
        /// </summary>
        private Object photoLogWriter;

        private Object fileStream2;

        /// <summary>
        /// Path that every file open in this class uses, cast to `String` at the point of use.
        /// </summary>
        private Object cacheFilePath;

        private Object extraHandle;

        private Object reader;

        private Object writer;

        private Object fileStream;

        private Object filePath2;

        private UInt32 currentPosition;

        private UInt32 blockEnd;

        private UInt32 totalLength;

        private Byte blockAlignment;

        private Byte blockAlign;

        private UInt32 checksum;

        private UInt32 crc;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ReadFpsRecord(bool extended, UInt16 offset, ref ixreRel.NetTypes.FPS_RECORD_TYPE record)
        {
            Byte[] data = (Byte[])Buffer;
            // Zeroed before being passed by ref to `UnpackDate`, so any part that `UnpackDate`
            // leaves unset reads as zero.
            ixreRel.NetTypes.DATE_TYPE date = default(ixreRel.NetTypes.DATE_TYPE);

            date.y = 0;
            date.m = 0;
            date.d = 0;

            record.mCode = "";
            // Each of the ten bytes becomes one char by a direct cast; there is no encoding step,
            // so byte 0x41 becomes 'A'.
            for (Int16 index = 0; index < 10; index++)
            {
                record.mCode = (String)AppendObject(record.mCode, (Char)data[offset + index]);
            }

            record.finger = data[offset + 10];
            record.src = data[offset + 11];
            // Little-endian: the low byte is at +12 and the high byte at +13. Bytes 0x34, 0x12
            // give 0x1234 = 4660.
            record.chk = (UInt16)((data[offset + 13] << 8) + data[offset + 12]);

            // The date is packed into 16 bits at +14/+15, and `UnpackDate` splits it into year,
            // month and day.
            UInt16 packedDate = (UInt16)((data[offset + 15] << 8) + data[offset + 14]);
            UnpackDate(packedDate, ref date);
            record.xDate.y = date.y;
            record.xDate.m = date.m;
            record.xDate.d = date.d;

            // The extended layout has three more bytes: minutes at +16/+17 and status at +18.
            // Without it, `mins` and `stat` keep whatever the ref record already held.
            if (extended)
            {
                record.mins = (UInt16)((data[offset + 17] << 8) + data[offset + 16]);
                record.stat = data[offset + 18];
            }

            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Int16 WriteFpsLine(bool extended, ixreRel.NetTypes.FPS_RECORD_TYPE record)
        {
            // Minutes split into hours and remainder: 135 gives hours 2 and minutes 15.
            Byte hours = (Byte)(record.mins / 60);
            Byte minutes = (Byte)(record.mins % 60);

            // Field order is code, finger, src, chk and date, each padded by `PadNumber` and
            // followed by a single space.
            String line = (String)ConcatTwo(record.mCode, " ");
            line = (String)ConcatThree(line, PadNumber(record.finger, 2), " ");
            line = (String)ConcatThree(line, PadNumber(record.src, 2), " ");
            line = (String)ConcatThree(line, PadNumber(record.chk, 5), " ");
            line = (String)ConcatThree(line, FormatDate(record.xDate), " ");

            if (extended)
            {
                // Hours and minutes are joined with no separator, and the status digit follows
                // directly. For 135 minutes with status 1, the tail is the two-wide hours, the
                // two-wide minutes, then 1.
                line = (String)ConcatThree(line, PadNumber(hours, 2), PadNumber(minutes, 2));
                line = (String)ConcatTwo(line, PadNumber(record.stat, 1));
            }

            WriteTextLine(photoLogWriter, line);
            timeoutSeconds = 0;
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Int16 ReadPackedText(Byte length, UInt16 offset, UInt16 count)
        {
            Byte[] data = (Byte[])Buffer;
            Int16 result = -1;

            // The timeout is raised before the open attempt, so it is still 60 when the method
            // returns 2004 on failure.
            timeoutSeconds = 60;
            try
            {
                // Append mode keeps earlier lines; any exception while opening returns 2004 and
                // skips all reading.
                fileStream2 = new FileStream((String)cacheFilePath, FileMode.Append);
                photoLogWriter = new StreamWriter((Stream)fileStream2);
            }
            catch
            {
                return 2004;
            }

            // Each line is `length` raw bytes. With length 8 and count 3, bytes offset..offset+23
            // become three lines.
            UInt16 position = offset;
            result = 0;
            for (UInt16 lineIndex = 0; lineIndex < count; lineIndex++)
            {
                String line = "";
                for (Byte charIndex = 0; charIndex < length; charIndex++)
                {
                    line = (String)AppendObject(line, (Char)data[position + charIndex]);
                }
                WriteTextLine(photoLogWriter, line);
                position += length;
            }

            // The writer is closed before its underlying stream, which flushes the buffered text
            // first.
            CloseWriter(photoLogWriter);
            CloseStream(fileStream2);
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ReadPersRecord(UInt16 offset, ref ixreRel.NetTypes.zPERS_RECORD_TYPE record)
        {
            Byte[] data = (Byte[])Buffer;
            // Holds at most 65 name bytes; slots after the stop byte stay zero and are still
            // passed to `DecodeBytes`.
            Byte[] nameBytes = new Byte[65];
            UTF8Encoding encoding = new UTF8Encoding();

            record.mCode = "";
            for (Int16 index = 0; index < 10; index++)
            {
                record.mCode = (String)AppendObject(record.mCode, (Char)data[offset + index]);
            }

            record.name = "";
            for (Int16 index = 0; index < 65; index++)
            {
                Byte value = data[offset + 10 + index];
                // Copying stops at the first byte equal to 42. If none appears, all 65 bytes are
                // copied.
                if (value == 42)
                {
                    break;
                }
                nameBytes[index] = value;
            }
            record.name = (String)DecodeBytes(encoding, nameBytes);

            record.iden = data[offset + 74];
            // Little-endian 16-bit value at +75/+76.
            record.city = (UInt16)((data[offset + 76] << 8) + data[offset + 75]);
            // Little-endian 32-bit value from +77 (low) to +80 (high); bytes 01 00 00 00 give 1.
            record.seq = ((UInt32)data[offset + 80] << 24) + ((UInt32)data[offset + 79] << 16) + ((UInt32)data[offset + 78] << 8) + data[offset + 77];
            record.fps = data[offset + 81];
            record.fc = data[offset + 82];
            record.flags = data[offset + 83];
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Int16 WritePersLine(ixreRel.NetTypes.zPERS_RECORD_TYPE record)
        {
            // Code and name are separated by spaces, then the remaining numbers follow at padded
            // widths 3, 3, 10, 1, 1 and 3.
            String line = (String)ConcatFour(record.mCode, " ", record.name, " ");
            line = (String)ConcatThree(line, PadNumber(record.iden, 3), " ");
            line = (String)ConcatThree(line, PadNumber(record.city, 3), " ");
            line = (String)ConcatThree(line, PadNumber(record.seq, 10), " ");
            line = (String)ConcatThree(line, PadNumber(record.fps, 1), " ");
            line = (String)ConcatThree(line, PadNumber(record.fc, 1), " ");
            line = (String)ConcatTwo(line, PadNumber(record.flags, 3));

            WriteTextLine(photoLogWriter, line);
            timeoutSeconds = 0;
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Byte GetStatusCode()
        {
            // Returns `ErrorCodeBase` unless `IsWirelessHardware` reports true, in which case it
            // returns `DefaultStatus`.
            if (!IsWirelessHardware())
            {
                return ErrorCodeBase;
            }
            return DefaultStatus;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Int16 ExportRecords(UInt16 offset, UInt16 count, UInt16 reserved)
        {
            Int16 result = -1;
            // Cleared before the loop so every field has a value before the first `ReadPersRecord`
            // call fills it by ref.
            ixreRel.NetTypes.zPERS_RECORD_TYPE record = default(ixreRel.NetTypes.zPERS_RECORD_TYPE);

            record.mCode = "";
            record.name = "";
            record.iden = 0;
            record.city = 0;
            record.seq = 0;
            record.fps = 0;
            record.fc = 0;
            record.flags = 0;

            // The byte returned here is the stride that `position` advances by after each record
            // in the loop below.
            Byte recordSize = GetStatusCode();
            timeoutSeconds = 60;
            try
            {
                fileStream2 = new FileStream((String)cacheFilePath, FileMode.Append);
                photoLogWriter = new StreamWriter((Stream)fileStream2);
            }
            catch
            {
                return 2004;
            }

            UInt16 position = offset;
            result = 0;
            // With count 0 no record is read and 0 is returned. A nonzero line result stops the
            // loop and is returned after the file is closed.
            for (UInt16 index = 0; index < count; index++)
            {
                // `ReadPersRecord` returns true on its only path, so every iteration formats and
                // writes a line.
                if (ReadPersRecord(position, ref record))
                {
                    result = WritePersLine(record);
                    if (result != 0)
                    {
                        break;
                    }
                }
                position += recordSize;
            }

            CloseWriter(photoLogWriter);
            CloseStream(fileStream2);
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Int16 CreateOutputFile()
        {
            Int16 result = default(Int16);
            try
            {
                // `FileMode.Create` truncates an existing file; the writer is closed at once,
                // leaving the file empty. Any exception yields 1010.
                fileStream2 = new FileStream((String)cacheFilePath, FileMode.Create);
                photoLogWriter = new StreamWriter((Stream)fileStream2);
                CloseWriter(photoLogWriter);
                CloseStream(fileStream2);
                result = 0;
            }
            catch
            {
                result = 1010;
            }
            return result;
        }
    }
}
