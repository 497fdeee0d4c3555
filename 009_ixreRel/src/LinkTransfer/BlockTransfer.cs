/*
 * Turns fixed-layout records held in the inherited byte Buffer into text lines and appends them to
 * the file named by OutputPath. The Parse methods read fields at fixed offsets into NetTypes
 * structs, with multi-byte values stored low byte first. The Format methods build one
 * space-separated line from a struct and write it through the shared Writer. The export methods
 * open OutputPath for appending, step through Buffer one record at a time, and close the writer
 * and stream before returning. CreateOutputFile creates or truncates the file, so calling it first
 * gives the appending methods an empty file.
 */
using ixreRel;
using System;
using System.Linq;
using App.Framing;
namespace LinkTransfer
{
    partial class BlockTransfer : FrameEncoder
    {
        public BlockTransfer(byte channel) : base(channel)
        {
        }

        const byte FpsFrameLength = (byte)81;

        const byte PersFrameLength = (byte)35;

        const byte FpsTypeCodeOne = (byte)1;

        const byte FpsTypeCodeTwo = (byte)2;

        const byte FpsTypeCodeThree = (byte)3;

        const byte FpsTypeCodeFour = (byte)4;

        const byte FieldSeven = (byte)7;

        const byte FieldEight = (byte)8;

        const byte FieldNine = (byte)9;

        const byte FieldTen = (byte)10;

        const byte FieldEleven = (byte)11;

        const byte FieldTwelve = (byte)12;

        const byte FieldThirteen = (byte)13;

        const byte FieldFourteen = (byte)14;

        const byte FieldSixteen = (byte)16;

        const byte FieldSeventeen = (byte)17;

        const byte FieldEighteen = (byte)18;

        const byte FieldNineteen = (byte)19;

        const byte FieldTwenty = (byte)20;

        const byte FieldTwentyOne = (byte)21;

        const byte FieldSixtyFour = (byte)64;

        const byte FieldThirtyTwo = (byte)32;

        const byte FieldThirtyEight = (byte)38;

        const byte FieldFortyFour = (byte)44;

        const byte FieldFifty = (byte)50;

        const byte FieldNineB = (byte)9;

        const byte FieldNineC = (byte)9;

        const byte FieldTwentyFive = (byte)25;

        const byte FlagOne = (byte)1;

        const byte FlagTwo = (byte)2;

        const byte FlagThree = (byte)3;

        const byte FieldEightyThree = (byte)83;

        const byte FieldOneHundred = (byte)100;

        const byte FieldTwentyThree = (byte)23;

        const byte FieldFiftyB = (byte)50;

        const byte FieldTwentyThreeB = (byte)23;

        const byte FieldFortyEight = (byte)48;

        const byte FieldSixtySix = (byte)66;

        public string CurrentLine;

        object PendingState;

        object ScratchObject;

        object CachedValue;

        uint RecordCounter;

        uint ByteCount;

        uint Checksum2;

        /// <summary>
        /// Set to 60 before an export opens the file and reset to 0 by each format call, so a
        /// failed open leaves it at 60 while the method returns 2004.
        /// </summary>
        short ErrorCode;

        /// <summary>
        /// Each export method assigns a new StreamWriter over sourceStream here and closes both
        /// before returning. FormatPersLine is called only inside ExportPersRecords, while they are
        /// open.
        /// </summary>
        object Writer;

        object sourceStream;

        object OutputPath;

        object sourceReader;

        object binaryReader;

        object outputWriter;

        object outputStream;

        object FilePath;

        uint Offset;

        uint EndOffset;

        uint totalLength;

        byte Status;

        byte blockAlign;

        uint Mask;

        uint Stamp;

        /// <summary>
        /// Reads one record starting at Buffer offset m. Bytes 0–9 become mCode one char per byte,
        /// then finger, src, a 16-bit chk and a packed 16-bit date that UnpackDate expands. When d
        /// is true it also reads mins and stat, so d must match the record layout being read.
        /// </summary>
        bool ParseFpsRecord(bool d, ushort m, ref NetTypes.FPS_RECORD_TYPE o)
        {
            short y;
            ushort @as;
            ushort ba;
            NetTypes.DATE_TYPE bb = default(NetTypes.DATE_TYPE);
            bool bc;
            bool bd;
            bb.y = 0;
            bb.m = 0;
            bb.d = 0;
            o.mCode = "";
            for (y = 0; y < 10; y++)
            {
                o.mCode = (string)ConcatTwo(o.mCode, (char)((byte[])Buffer)[m + y]);
            }

            o.finger = ((byte[])Buffer)[m + 10];
            o.src = ((byte[])Buffer)[m + 11];
            // Little-endian: 0x34 at m+12 and 0x12 at m+13 give chk 0x1234.
            ba = (ushort)((((byte[])Buffer)[m + 13] << 8) + ((byte[])Buffer)[m + 12]);
            o.chk = ba;
            @as = (ushort)((((byte[])Buffer)[m + 15] << 8) + ((byte[])Buffer)[m + 14]);
            UnpackDate(@as, ref bb);
            o.xDate.y = bb.y;
            o.xDate.m = bb.m;
            o.xDate.d = bb.d;
            // bd is the negation of d, so this block runs only when d is true.
            bd = !d;
            if (!bd)
            {
                o.mins = (ushort)((((byte[])Buffer)[m + 17] << 8) + ((byte[])Buffer)[m + 16]);
                o.stat = ((byte[])Buffer)[m + 18];
            }

            // No check fails here, so the result is always true.
            bc = true;
            return bc;
        }

        /// <summary>
        /// Writes one line for an FPS record. The time part is added only when d is true, mirroring
        /// ParseFpsRecord.
        /// </summary>
        short FormatFpsLine(bool d, NetTypes.FPS_RECORD_TYPE m)
        {
            string o;
            byte y;
            byte @as;
            short ba;
            bool bb;
            // Splits the minute count into hours and minutes, e.g. mins 135 gives y 2 and @as 15,
            // written with width 2 each.
            y = (byte)(m.mins / 60);
            @as = (byte)(m.mins % 60);
            o = (string)ConcatTwoStrings(m.mCode, " ");
            o = (string)ConcatThreeStrings(o, PadNumber(m.finger, 2), " ");
            o = (string)ConcatThreeStrings(o, PadNumber(m.src, 2), " ");
            o = (string)ConcatThreeStrings(o, PadNumber(m.chk, 5), " ");
            o = (string)ConcatThreeStrings(o, FormatDate(m.xDate), " ");
            bb = !d;
            if (!bb)
            {
                o = (string)ConcatThreeStrings(o, PadNumber(y, 2), PadNumber(@as, 2));
                o = (string)ConcatTwoStrings(o, PadNumber(m.stat, 1));
            }

            WriteTextLine(Writer, o);
            ErrorCode = 0;
            ba = 0;
            return ba;
        }

        /// <summary>
        /// Appends o lines to OutputPath, each built from d consecutive Buffer bytes starting at
        /// offset m. For example, d 20, m 0 and o 3 write the bytes at 0–19, 20–39 and 40–59.
        /// </summary>
        short WriteRecordLines(byte d, ushort m, ushort o)
        {
            ushort y;
            ushort @as;
            short ba;
            string bb;
            byte bc;
            short bd;
            bool be;
            ba = -1;
            ErrorCode = 60;
            try
            {
                sourceStream = new System.IO.FileStream((string)OutputPath, System.IO.FileMode.Append);
                Writer = new System.IO.StreamWriter((System.IO.Stream)sourceStream);
            }

            catch
            {
                // The file could not be opened, so nothing is written and 2004 is returned.
                bd = 2004;
                return bd;
            }

            @as = m;
            ba = 0;
            for (y = 0; ; y++)
            {
                be = (y < o);
                if (!be)
                {
                    break;
                }

                bb = "";
                for (bc = 0; ; bc++)
                {
                    be = (bc < d);
                    if (!be)
                    {
                        break;
                    }

                    // Each byte maps straight to one char with no text decoding, unlike the name
                    // in ParsePersRecord.
                    bb = (string)ConcatTwo(bb, (char)((byte[])Buffer)[@as + bc]);
                }

                WriteTextLine(Writer, bb);
                @as += d;
            }

            CloseTextWriter(Writer);
            CloseStream(sourceStream);
            bd = ba;
            return bd;
        }

        /// <summary>
        /// Reads a PERS record at Buffer offset d. It has a 10-byte mCode at offset 0, a name in
        /// bytes 10–74 and fixed fields at 74–83. The result is always true.
        /// </summary>
        bool ParsePersRecord(ushort d, ref NetTypes.zPERS_RECORD_TYPE m)
        {
            short o;
            byte[] y;
            System.Text.UTF8Encoding @as;
            byte ba;
            bool bb;
            bool bc;
            y = new byte[65];
            @as = new System.Text.UTF8Encoding();
            m.mCode = "";
            for (o = 0; ; o++)
            {
                bc = (o < 10);
                if (!bc)
                {
                    break;
                }

                m.mCode = (string)ConcatTwo(m.mCode, (char)((byte[])Buffer)[d + o]);
            }

            m.name = "";
            for (o = 0; ; o++)
            {
                bc = (o < 65);
                if (!bc)
                {
                    break;
                }

                ba = ((byte[])Buffer)[d + 10 + o];
                // A byte of 42 ends the name early, and the bytes after it are not copied.
                bc = (ba == 42);
                if (bc)
                {
                    break;
                }

                y[o] = ba;
            }

            // The whole 65-byte array is decoded, including positions left zero after an early
            // stop.
            m.name = (string)DecodeBytes(@as, y);
            m.iden = ((byte[])Buffer)[d + 74];
            m.city = (ushort)((((byte[])Buffer)[d + 76] << 8) + ((byte[])Buffer)[d + 75]);
            // seq is four bytes low first: bytes 01 00 00 00 at d+77..d+80 give 1.
            m.seq = ((uint)((byte[])Buffer)[d + 80] << 24) + ((uint)((byte[])Buffer)[d + 79] << 16) + ((uint)((byte[])Buffer)[d + 78] << 8) + ((byte[])Buffer)[d + 77];
            m.fps = ((byte[])Buffer)[d + 81];
            m.fc = ((byte[])Buffer)[d + 82];
            m.flags = ((byte[])Buffer)[d + 83];
            bb = true;
            return bb;
        }

        short FormatPersLine(NetTypes.zPERS_RECORD_TYPE d)
        {
            string m;
            short o;
            m = (string)ConcatFourStrings(d.mCode, " ", d.name, " ");
            m = (string)ConcatThreeStrings(m, PadNumber(d.iden, 3), " ");
            m = (string)ConcatThreeStrings(m, PadNumber(d.city, 3), " ");
            m = (string)ConcatThreeStrings(m, PadNumber(d.seq, 10), " ");
            m = (string)ConcatThreeStrings(m, PadNumber(d.fps, 1), " ");
            m = (string)ConcatThreeStrings(m, PadNumber(d.fc, 1), " ");
            m = (string)ConcatTwoStrings(m, PadNumber(d.flags, 3));
            WriteTextLine(Writer, m);
            ErrorCode = 0;
            o = 0;
            return o;
        }

        /// <summary>
        /// Gives the distance between consecutive PERS records in Buffer: 100 when
        /// CheckSpecialHardware is true, otherwise 83.
        /// </summary>
        byte GetRecordMarker()
        {
            byte d;
            bool m;
            m = !CheckSpecialHardware();
            if (m)
            {
                d = 83;
            }

            else
            {
                d = 100;
            }

            return d;
        }

        /// <summary>
        /// Appends one line per PERS record for m records, starting at Buffer offset d. It returns
        /// 2004 if the file cannot be opened, otherwise the last FormatPersLine result.
        /// </summary>
        short ExportPersRecords(ushort d, ushort m, ushort o)
        {
            ushort y;
            ushort @as;
            short ba;
            byte bb;
            NetTypes.zPERS_RECORD_TYPE bc = default(NetTypes.zPERS_RECORD_TYPE);
            short bf;
            bool bg;
            ba = -1;
            bc.mCode = "";
            bc.name = "";
            bc.iden = 0;
            bc.city = 0;
            bc.seq = 0u;
            bc.fps = 0;
            bc.fc = 0;
            bc.flags = 0;
            // The stride is fetched once, so every record in this call is spaced the same.
            bb = GetRecordMarker();
            ErrorCode = 60;
            try
            {
                sourceStream = new System.IO.FileStream((string)OutputPath, System.IO.FileMode.Append);
                Writer = new System.IO.StreamWriter((System.IO.Stream)sourceStream);
            }

            catch
            {
                bf = 2004;
                return bf;
            }

            @as = d;
            ba = 0;
            for (y = 0; ; y++)
            {
                bg = (y < m);
                if (!bg)
                {
                    break;
                }

                // ParsePersRecord always succeeds, so every record reaches FormatPersLine. A
                // nonzero result from it would stop the loop early.
                bg = !ParsePersRecord(@as, ref bc);
                if (!bg)
                {
                    ba = FormatPersLine(bc);
                    bg = (ba == 0);
                    if (!bg)
                    {
                        break;
                    }
                }

                // With d 0 and a stride of 100, records are read at offsets 0, 100, 200 and so on.
                @as += bb;
            }

            CloseTextWriter(Writer);
            CloseStream(sourceStream);
            bf = ba;
            return bf;
        }

        /// <summary>
        /// Opens OutputPath with FileMode.Create, which empties an existing file, then closes it at
        /// once. It returns 0, or 1010 if the file cannot be created.
        /// </summary>
        short CreateOutputFile()
        {
            short d;
            try
            {
                sourceStream = new System.IO.FileStream((string)OutputPath, System.IO.FileMode.Create);
                Writer = new System.IO.StreamWriter((System.IO.Stream)sourceStream);
                CloseTextWriter(Writer);
                CloseStream(sourceStream);
                d = 0;
            }

            catch
            {
                d = 1010;
            }

            return d;
        }
    }
}
