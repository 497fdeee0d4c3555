/*
 * Reads a binary record file, checks its 16-byte header and copies each record that passes
 * VerifyChecksum into the caller's array, optionally writing a text line per record to an output
 * file. ExportRecords opens the input, takes the record size from the header, opens the output
 * through OpenOutput, and then calls VerifyChecksum and WriteRecords for each record. WriteRecords
 * parses the record and passes it through WriteHeader and WriteBody to WriteTimestampLine or
 * WriteLog. The input reader and stream, and the output writer and stream, are shared fields;
 * ExportRecords closes them once the loop ends.
 */
using System;
using System.IO;
using App.Framing;
using static ixreRel.NetTypes;

namespace LinkRecords
{
    internal partial class LinkSession : FrameEncoder
    {
        public short ExportRecords(LINK_PARAMS_TYPE linkParams, string directory, string fileName, ref ushort recordCount, ref IN_OUT_RECORD_TYPE[] records)
        {
            byte[] header = new byte[16];
            short result = 0;

            LinkParams = linkParams;
            StoredString = fileName;
            inputPath = ConcatPair(directory, fileName);
            // Reset first so that every early error return reports zero exported records.
            recordCount = 0;

            try
            {
                // FileShare.ReadWrite lets the file be opened while another process still holds it
                // for writing.
                fileStream = new FileStream((string) inputPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                reader = new BinaryReader((Stream) fileStream);
            }
            catch
            {
                // Nothing is open yet, so the open failure returns without cleanup.
                return 1006;
            }

            int length = (int) GetStreamLength(fileStream);
            if (length < 16)
            {
                CloseBinaryReader(reader);
                CloseStream(fileStream);
                return 2014;
            }

            for (int i = 0; i < 16; i++)
                header[i] = ReadNextByte(reader);

            // Byte 7 holds the format version; only 10 and 50 are accepted.
            byte version = header[7];
            if (version != 10 && version != 50)
            {
                CloseBinaryReader(reader);
                CloseStream(fileStream);
                return 2016;
            }

            // Byte 0 gives the record length in bytes (14, 16 or 20), kept in StateCode for the
            // reads and offsets that follow.
            switch (header[0])
            {
                case 14:
                    StateCode = 14;
                    break;
                case 16:
                    StateCode = 16;
                    break;
                case 20:
                    StateCode = 20;
                    break;
                default:
                    CloseBinaryReader(reader);
                    CloseStream(fileStream);
                    return 2016;
            }

            // Trailing partial bytes are dropped, e.g. length 60 with StateCode 14 gives
            // (60-16)/14 = 3 records.
            int recordTotal = (length - 16) / StateCode;
            if (recordTotal == 0)
            {
                CloseBinaryReader(reader);
                CloseStream(fileStream);
                return 2015;
            }

            // Passing false keeps the output open for the whole loop; the writer and stream are
            // closed after it.
            result = OpenOutput(directory, false);
            if (result != 0)
            {
                CloseBinaryReader(reader);
                CloseStream(fileStream);
                return result;
            }

            recordCount = 0;
            startDateCode = 0;
            endDateCode = ushort.MaxValue;
            // slot stays 0 because Buffer is refilled for each record, so every record sits at
            // offset 0.
            ushort slot = 0;
            result = 0;

            for (int index = 0; index < recordTotal; index++)
            {
                for (byte pos = 0; pos < StateCode; pos++)
                    ((byte[]) Buffer)[pos] = ReadNextByte(reader);

                // Records that fail the check are skipped and take no slot in the array.
                if (!VerifyChecksum(slot))
                    continue;

                // Writes one record into records[recordCount]; a non-zero result stops the loop
                // and is returned after the files are closed.
                result = WriteRecords(slot, 1, ref records, recordCount, false);
                if (result != 0)
                    break;

                recordCount = (ushort) (recordCount + 1);
            }

            CloseBinaryReader(reader);
            CloseStream(fileStream);
            CloseTextWriter(logWriter);
            CloseStream(outputStream);
            return result;
        }

        private short OpenOutput(string directory, bool closeAfterOpen)
        {
            short result = 0;

            // Text format 1 means no text output, so no file is opened.
            if (((LINK_PARAMS_TYPE) LinkParams).textFormat == 1)
                return 0;

            bool hasContext = !AreEqual(Context, "") && Context != null;
            // The file name is Context when it is set, otherwise Ios.txt for system 1 and Jet.txt
            // for any other.
            if (hasContext)
                filePath = ConcatPair(directory, Context);
            else if (((LINK_PARAMS_TYPE) LinkParams).sysId == 1)
                filePath = ConcatPair(directory, "Ios.txt");
            else
                filePath = ConcatPair(directory, "Jet.txt");

            try
            {
                if (((LINK_PARAMS_TYPE) LinkParams).appendText)
                    outputStream = new FileStream((string) filePath, FileMode.Append);
                else
                    outputStream = new FileStream((string) filePath, FileMode.Create);

                logWriter = new StreamWriter((Stream) outputStream);

                // With closeAfterOpen the file is only created, or truncated in Create mode, and
                // closed again.
                if (closeAfterOpen)
                {
                    CloseTextWriter(logWriter);
                    CloseStream(outputStream);
                }

                result = 0;
            }
            catch
            {
                result = 1005;
            }

            return result;
        }

        private short WriteRecords(ushort recordOffset, ushort count, ref IN_OUT_RECORD_TYPE[] records, ushort firstSlot, bool ownFile)
        {
            ushort index = 0;
            ushort offset = 0;
            short result;

            // With feature 588 the first record is stored by FillRecord without ParseRecord, and
            // reading resumes one record further on; with count 1 the loop then does nothing.
            if (global::FeatureFlags.FeatureFlags.HasFeature(588))
            {
                result = FillRecord(ref records, firstSlot);
                if (result != 0)
                    return result;
                offset += StateCode;
                index++;
            }
            else
            {
                offset = recordOffset;
            }

            while (index < count)
            {
                // A record that ParseRecord rejects is not written or stored, but the offset still
                // advances past it.
                if (ParseRecord(offset))
                {
                    if (((LINK_PARAMS_TYPE) LinkParams).textFormat != 1)
                        WriteHeader(ownFile);

                    if (((LINK_PARAMS_TYPE) LinkParams).saveInStructF)
                    {
                        // The record is stored at firstSlot plus its position in this batch.
                        result = FillRecord(ref records, (ushort) (firstSlot + index));
                        if (result != 0)
                            return result;
                    }
                }

                offset += StateCode;
                index++;
            }

            return 0;
        }

        /// <summary>
        /// Only system 1 produces a text line.
        /// </summary>
        private void WriteHeader(bool ownFile)
        {
            if (((LINK_PARAMS_TYPE) LinkParams).sysId != 1)
                return;

            WriteBody(ownFile);
        }

        /// <summary>
        /// Format 3 writes the fixed-column timestamp line; any other format except 1 goes to
        /// WriteLog.
        /// </summary>
        private void WriteBody(bool ownFile)
        {
            if (((LINK_PARAMS_TYPE) LinkParams).textFormat == 1)
                return;

            if (((LINK_PARAMS_TYPE) LinkParams).textFormat == 3)
                WriteTimestampLine(ownFile);
            else
                WriteLog(ownFile);
        }

        private void WriteTimestampLine(bool ownFile)
        {
            if (global::FeatureFlags.FeatureFlags.HasFeature(592))
                return;

            // When ownFile is set this method opens the output in append mode itself and closes it
            // after one line; waitSeconds is 60 while this runs.
            if (ownFile)
            {
                waitSeconds = 60;
                try
                {
                    outputStream = new FileStream((string) filePath, FileMode.Append);
                    logWriter = new StreamWriter((Stream) outputStream);
                }
                catch
                {
                    return;
                }
            }

            string line = (string) ConcatPair(PadNumber(CardNumber, 12), " ");
            line = (string) ConcatThree2(line, FormatDate(recordDate), " ");
            // TimeOfDay is split into hours and minutes: 615 gives 10 and 15, each padded to two
            // digits with no separator.
            line = (string) ConcatThree2(line, PadNumber(TimeOfDay / 60u, 2), PadNumber((uint) (TimeOfDay % 60), 2));
            line = (string) ConcatThree2(line, PadNumber(SlotState, 2), " ");
            line = (string) ConcatThree2(line, PadNumber(IoType, 3), " ");
            line = (string) ConcatThree2(line, PadNumber(((LINK_PARAMS_TYPE) LinkParams).sysNo, 3), " ");
            line = (string) ConcatThree2(line, PadNumber(SpecialCode, 1), " ");
            line = (string) ConcatThree2(line, PadNumber(Mode, 1), " ");
            line = (string) ConcatPair(line, PadNumber(Flags, 3));
            WriteTextLine(logWriter, line);

            if (ownFile)
            {
                CloseTextWriter(logWriter);
                CloseStream(outputStream);
            }

            waitSeconds = 0;
        }
    }
}
