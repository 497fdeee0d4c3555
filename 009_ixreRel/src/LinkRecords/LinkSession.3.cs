/*
 * Reads a ring-shaped record area from a device over a serial link, block by block. It saves each
 * block to a record file and copies its fixed-size records into the caller's array. It also
 * decodes single log records held in the shared Buffer. ReadRecords opens and configures the port,
 * then parses a frame that sets WordAt43 (start), WordAt47 (end) and the bounds WordAt51 and
 * WordAt55, and requests blocks from start to end, wrapping from WordAt55 back to WordAt51.
 * FillLogRecords steps through Buffer in ByteAt94-sized records and calls TryParseRecordHeader for
 * each. That call fills shared fields (recordDate, TimeOfDay, SlotState, CardNumber), which are
 * valid only straight after it succeeds.
 */
namespace LinkRecords
{
    internal partial class LinkSession : App.Framing.FrameEncoder
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short ReadRecords(ixreRel.NetTypes.LINK_PARAMS_TYPE linkParams, string fileName, ref ushort recordCount, ref string storedText, ref ixreRel.NetTypes.IN_OUT_RECORD_TYPE[] records, uint index)
        {
            ushort frameNo;
            uint address;
            ushort blockLength;
            ushort dataOffset;
            short status;
            bool wrapped;
            ushort count;

            status = 0;
            LinkParams = linkParams;
            StoreIndex(index);
            // The count is reset first, so blocks are appended from index 0 and every early return
            // reports zero records.
            recordCount = 0;

            if (OpenPort() == false)
            {
                return 2017;
            }
            if (ConfigureSerial(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, false) == false)
            {
                return 1003;
            }
            if (IsChannelActive(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, true) == false)
            {
                return 1003;
            }

            status = ParseFrame();
            if (status != 0)
            {
                ShutdownPort();
                return status;
            }

            // Equal start and end pointers mean the area is empty, so the port is closed and 1009
            // returned without creating a file.
            if (WordAt43 == WordAt47)
            {
                ShutdownPort();
                return 1009;
            }

            NegotiateBlockLength();
            ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).blkLen = (ushort)(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).blkLen / StateCode * StateCode);
            status = 0;

            // Both pointers must lie inside WordAt51..WordAt55 and sit a whole number of records
            // above WordAt51; otherwise 2002.
            if (!(WordAt51 <= WordAt43 && WordAt43 <= WordAt55
                && WordAt51 <= WordAt47 && WordAt47 <= WordAt55
                && (WordAt43 - WordAt51) % StateCode == 0u
                && (WordAt47 - WordAt51) % StateCode == 0u))
            {
                status = 2002;
            }
            if (status != 0)
            {
                ShutdownPort();
                return status;
            }

            status = CreateRecordFile(fileName, ".b14");
            if (status != 0)
            {
                ShutdownPort();
                return status;
            }

            status = OpenOutput(fileName, true);
            if (status != 0)
            {
                ShutdownPort();
                return status;
            }

            // A start above the end means the data runs from the start up to WordAt55, then from
            // WordAt51 up to the end.
            wrapped = !(WordAt43 <= WordAt47);
            address = WordAt43;
            frameNo = 1;
            ApplyChannelType();

            do
            {
                if (wrapped)
                {
                    // The last block before the upper bound is clipped, e.g. WordAt55 4096,
                    // address 4032, blkLen 96 gives 64.
                    if (WordAt55 - address < ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).blkLen)
                    {
                        blockLength = (ushort)(WordAt55 - address);
                    }
                    else
                    {
                        blockLength = ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).blkLen;
                    }
                }
                else
                {
                    if (WordAt47 - address < ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).blkLen)
                    {
                        blockLength = (ushort)(WordAt47 - address);
                    }
                    else
                    {
                        blockLength = ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).blkLen;
                    }
                }

                // blockLength is passed by reference, so the request call can change the length
                // used below.
                status = WriteRequestFrame(5, frameNo, address, ref blockLength);
                if (status == 0 && Channel2.Mode != 0)
                {
                    status = Channel2.Mode;
                }
                // A reply must carry the block plus 10 bytes of framing; any other size yields
                // 1008.
                if (status == 0 && Channel2.PayloadSize != blockLength + 10)
                {
                    status = 1008;
                }

                if (status == 0)
                {
                    // Data begins 15 bytes past FrameOffset, plus the byte stored there, which
                    // gives a variable-length skip.
                    dataOffset = (ushort)(FrameOffset + 1 + 14);
                    dataOffset += ((byte[])Buffer)[dataOffset];
                    status = BuildRecordFile(frameNo, dataOffset, blockLength, 96);
                    if (status == 0)
                    {
                        count = (ushort)(blockLength / StateCode);
                        // The current recordCount is the index where this block's records start in
                        // the caller array.
                        status = WriteRecords(dataOffset, count, ref records, recordCount, true);
                        if (status == 0)
                        {
                            // The count grows only when the copy succeeds.
                            recordCount += count;
                        }
                    }

                    address += blockLength;
                    // On passing the upper bound in wrapped mode, reading restarts at WordAt51 and
                    // then runs to WordAt47 like an unwrapped read.
                    if (address >= WordAt55 && wrapped)
                    {
                        address = WordAt51;
                        wrapped = false;
                    }
                    frameNo++;
                }
            }
            while (status == 0 && (wrapped || address < WordAt47));

            if (status == 0)
            {
                // The header is written only after every block succeeds, using the final address.
                WriteHeader(address, 7, 5, false, 0);
            }
            // storedText is set on every path that reaches here, including after a failed block.
            storedText = (string)StoredString;
            ShutdownPort();
            return status;
        }

        /// <summary>
        /// Returns false when the checksum fails, leaving the outputs and shared fields unchanged;
        /// on success it decodes date, time, state, code, type, card number and 19 data bytes at
        /// offset.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool TryParseRecordHeader(ushort offset, ref ushort logCode, ref byte logType, ref byte[] data)
        {
            short index;
            byte checksum;
            ushort packedDate;

            checksum = 0;
            // The checksum is an 8-bit sum of all but the last record byte, wrapping modulo 256,
            // compared with that last byte.
            for (index = 0; index < ByteAt94 - 1; index++)
            {
                checksum += ((byte[])Buffer)[offset + index];
            }

            if (checksum != ((byte[])Buffer)[offset + ByteAt94 - 1])
            {
                return false;
            }

            // Bytes 0 and 1 form a little-endian 16-bit packed date.
            packedDate = (ushort)(((byte[])Buffer)[offset + 1] * 256 + ((byte[])Buffer)[offset]);
            UnpackDate(packedDate, ref recordDate);
            // The hour comes from the low 5 bits and the minute from the low 6 bits, stored as
            // minutes since midnight, e.g. 14 and 30 give 870.
            TimeOfDay = (ushort)((((byte[])Buffer)[offset + 2] & 31) * 60 + (((byte[])Buffer)[offset + 3] & 63));
            SlotState = (byte)(((byte[])Buffer)[offset + 4] & 63);
            logCode = (ushort)(((byte[])Buffer)[offset + 6] * 256 + ((byte[])Buffer)[offset + 5]);
            logType = ((byte[])Buffer)[offset + 7];
            // Bytes 8 to 11 form a little-endian 32-bit card number.
            CardNumber = ((byte[])Buffer)[offset + 11] * 256u * 256u * 256u + ((byte[])Buffer)[offset + 10] * 256u * 256u + ((byte[])Buffer)[offset + 9] * 256u + ((byte[])Buffer)[offset + 8];

            for (index = 0; index < 19; index++)
            {
                data[index] = ((byte[])Buffer)[offset + 12 + index];
            }

            return true;
        }

        /// <summary>
        /// Returns 0, or 2013 when storing a record throws, in which case it stops and keeps the
        /// records already counted.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private short FillLogRecords(ushort offset, ushort count, ref ixreRel.NetTypes.LOG_RECORD_TYPE[] records, ref ushort recordCount, bool append)
        {
            ushort index;
            ushort position;
            ushort logCode;
            byte logType;
            byte dataIndex;
            byte[] data;
            short result;
            bool convertDate;

            result = 0;
            logCode = 0;
            logType = 0;
            data = new byte[19];
            position = offset;
            for (index = 0; index < count; index++)
            {
                if (TryParseRecordHeader(position, ref logCode, ref logType, ref data))
                {
                    try
                    {
                        // With dateType 1 the decoded date is stored unchanged; any other type
                        // passes through ResolveDate.
                        convertDate = !(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).dateType == 1);
                        if (convertDate == false)
                        {
                            records[recordCount].xDate = recordDate;
                        }
                        else
                        {
                            records[recordCount].xDate = ResolveDate(recordDate);
                        }

                        // 870 minutes splits back into hh 14 and mn 30.
                        records[recordCount].hh = (byte)(TimeOfDay / 60);
                        records[recordCount].mn = (byte)(TimeOfDay % 60);
                        records[recordCount].ss = SlotState;
                        records[recordCount].logCode = logCode;
                        records[recordCount].logType = logType;
                        records[recordCount].userId = CardNumber;
                        for (dataIndex = 0; dataIndex < 19; dataIndex++)
                        {
                            records[recordCount].logData[dataIndex] = data[dataIndex];
                        }
                        recordCount++;
                    }
                    catch
                    {
                        result = 2013;
                        break;
                    }
                }

                // The position advances even after a checksum failure, so bad records are skipped
                // without being counted.
                position += ByteAt94;
            }
            return result;
        }
    }
}
