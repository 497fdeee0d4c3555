/*
 * Runs date-range record transfers over a serial link. Both public entry points share the same
 * setup: store the link parameters, open and configure the port, confirm the channel, parse the
 * first frame, then turn the two dates into packed day codes. SendRecord passes the rest to
 * ResolveRecordPath. ReadRecord creates an output file and walks each day code, asking WriteHeader
 * for that day's address range and letting TransferBlocks fetch the range in block-sized requests
 * and append each valid record. Both public methods shut the port down on every return after it
 * has been opened.
 */
using System;
using App.Framing;
using static ixreRel.NetTypes;

namespace LinkRecords
{
    partial class LinkSession : FrameEncoder
    {
        /// <summary>
        /// Returns 2017 if the port won't open, 1003 if serial setup or the channel check fails,
        /// any nonzero ParseFrame result, and otherwise the result of ResolveRecordPath.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short SendRecord(LINK_PARAMS_TYPE linkParams, string fileName, DATE_TYPE fromDate, DATE_TYPE toDate, ref ushort recordCount, ref string recordPath, ref IN_OUT_RECORD_TYPE[] records, uint index, byte mode, bool append)
        {
            short result = 0;

            LinkParams = linkParams;

            if (!OpenPort())
                return 2017;

            if (!ConfigureSerial(((LINK_PARAMS_TYPE)LinkParams).sysNo, false))
            {
                ShutdownPort();
                return 1003;
            }

            if (!IsChannelActive(((LINK_PARAMS_TYPE)LinkParams).sysNo, true))
            {
                ShutdownPort();
                return 1003;
            }

            result = ParseFrame();

            if (result != 0)
            {
                ShutdownPort();
                return result;
            }

            StoreIndex(index);

            startDate = fromDate;
            endDate = toDate;

            // When dateType is 1, both dates go through ExpandDate first, so the packed day codes
            // are built from the expanded dates.
            if (linkParams.dateType == 1)
            {
                startDate = ExpandDate(startDate);
                endDate = ExpandDate(endDate);
            }

            startDateCode = PackDateTwoDigitYear(startDate);
            endDateCode = PackDateTwoDigitYear(endDate);

            // Clears the session flags and status before the transfer so values from an earlier
            // call are not carried into it.
            isOpen = false;
            errorCode2 = 0;
            isBusy = false;
            statusCode = 0;

            result = ResolveRecordPath(fileName, ref recordCount, ref recordPath, ref records, mode, append);

            // The port is closed whatever ResolveRecordPath returned, so its result is passed back
            // unchanged.
            ShutdownPort();

            return result;
        }


        /// <summary>
        /// Asks the device for the address range stored for one day, using command 23. The four
        /// payload bytes are the year minus 2000, the month, the day and a flag byte; a checksum
        /// over those four bytes follows. For example, 2024-03-05 is sent as 24, 3, 5. The method
        /// returns LinkState or the reply's status byte if either is nonzero; otherwise it fills
        /// first and last.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short WriteHeader(ushort dateCode, ref uint first, ref uint last, bool fullDay)
        {
            short offset = 0;
            short length;
            short status;
            ushort checksum;
            DATE_TYPE date = default(DATE_TYPE);

            date.y = 0;
            date.m = 0;
            date.d = 0;

            length = 4;

            UnpackDate(dateCode, ref date);

            WriteHeader(ref offset, length, 23, 1);

            ((byte[])Buffer2)[offset] = (byte)(date.y - 2000);
            ((byte[])Buffer2)[offset + 1] = date.m;
            ((byte[])Buffer2)[offset + 2] = date.d;

            // The flag byte is 96 for a full-day request and 0 otherwise.
            if (fullDay)
            {
                ((byte[])Buffer2)[offset + 3] = 96;
            }
            else
            {
                ((byte[])Buffer2)[offset + 3] = 0;
            }

            checksum = ComputeChecksum2(length);
            WriteUInt16((short)(offset + 4), checksum);

            ApplyLinkParams();
            TransmitFrame(false, ((LINK_PARAMS_TYPE)LinkParams).maxRetry, 23, 0, 1);

            if (LinkState != 0)
                return LinkState;

            // In the reply, the status byte sits at FrameOffset+14, and first and last are the
            // 32-bit values at FrameOffset+15 and FrameOffset+19.
            status = ((byte[])Buffer)[FrameOffset + 1 + 13];

            if (status != 0)
                return status;

            first = ReadUInt32At((byte)(FrameOffset + 14 + 1));
            last = ReadUInt32At((byte)(FrameOffset + 14 + 5));

            return 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short ReadRecord(LINK_PARAMS_TYPE linkParams, string fileName, DATE_TYPE fromDate, DATE_TYPE toDate, ref ushort recordCount, ref string recordPath, ref IN_OUT_RECORD_TYPE[] records, uint index, bool fullDay)
        {
            short result = 0;
            uint first = 0;
            uint last = 0;
            uint transferred = 0;
            byte frameType;

            LinkParams = linkParams;

            if (!OpenPort())
                return 2017;

            // The chosen frame type, 98 or 97, is passed unchanged to BuildRecordFile for every
            // record.
            if (fullDay)
            {
                frameType = 98;
            }
            else
            {
                frameType = 97;
            }

            if (!ConfigureSerial(((LINK_PARAMS_TYPE)LinkParams).sysNo, false))
            {
                ShutdownPort();
                return 1003;
            }

            if (!IsChannelActive(((LINK_PARAMS_TYPE)LinkParams).sysNo, true))
            {
                ShutdownPort();
                return 1003;
            }

            result = ParseFrame();

            if (result != 0)
            {
                ShutdownPort();
                return result;
            }

            StoreIndex(index);

            startDate = fromDate;
            endDate = toDate;

            if (linkParams.dateType == 1)
            {
                startDate = ExpandDate(startDate);
                endDate = ExpandDate(endDate);
            }

            startDateCode = PackDateTwoDigitYear(startDate);
            endDateCode = PackDateTwoDigitYear(endDate);

            isOpen = false;
            errorCode2 = 0;
            isBusy = false;
            statusCode = 0;

            // pendingCount counts records across all days. It is also the slot in records where
            // the next record is written.
            pendingCount = 0;
            transferred = 0;

            Pause(200);

            NegotiateBlockLength();

            // The output file is created with the ".p14" extension before it is opened.
            result = CreateRecordFile(fileName, ".p14");

            if (result != 0)
            {
                ShutdownPort();
                return result;
            }

            result = OpenOutput(fileName, true);

            if (result != 0)
            {
                ShutdownPort();
                return result;
            }

            // Day codes are walked inclusively from start to end. A result of 1001 from
            // WriteHeader stops the whole run. Any other error skips only that day. An error from
            // TransferBlocks ends the loop.
            for (ushort dateCode = startDateCode; dateCode <= endDateCode; dateCode++)
            {
                result = WriteHeader(dateCode, ref first, ref last, fullDay);

                if (result == 1001)
                    break;

                if (result != 0)
                    continue;

                result = TransferBlocks(first, last, ref transferred, ref records, frameType);

                if (result != 0)
                    break;
            }

            // The closing write is sent only when at least one record was stored.
            if (pendingCount > 0)
            {
                WriteHeader(0u, 7, 6, false, 0);
            }

            recordPath = (string)StoredString;

            recordCount = pendingCount;

            ShutdownPort();

            // If any record was stored, the call reports success even if a later day failed.
            if (pendingCount > 0)
            {
                result = 0;
            }

            return result;
        }


        /// <summary>
        /// Fetches the bytes between first and last in block requests. Each record in a block is
        /// checked, and every record that passes is added to the output file and to records.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private short TransferBlocks(uint first, uint last, ref uint transferred, ref IN_OUT_RECORD_TYPE[] records, byte frameType)
        {
            uint span;
            uint address;
            ushort length, blockCount, remainder, block, recordIndex, offset, recordsInBlock, position;
            short result;

            // result stays -1 when first equals last, because no block is requested, and
            // ReadRecord then ends its day loop. The next statement rounds blkLen down to whole
            // records; for example, 250 with a StateCode of 16 becomes 240.
            result = -1;

            ((LINK_PARAMS_TYPE)LinkParams).blkLen = (ushort)(((LINK_PARAMS_TYPE)LinkParams).blkLen / StateCode * StateCode);

            span = last - first;

            // Example: a span of 500 with a blkLen of 240 gives 2 full blocks and a remainder of
            // 20, so 3 requests are made: 240, 240, then 20 bytes.
            blockCount = (ushort)(span / ((LINK_PARAMS_TYPE)LinkParams).blkLen);
            remainder = (ushort)(span % ((LINK_PARAMS_TYPE)LinkParams).blkLen);

            if (remainder > 0)
            {
                blockCount++;
            }

            address = first;

            for (block = 1; block <= blockCount; block++)
            {
                // Only the last block shrinks to the remainder; when the span divides evenly,
                // every block is blkLen.
                if (block != blockCount || remainder == 0)
                {
                    length = ((LINK_PARAMS_TYPE)LinkParams).blkLen;
                }
                else
                {
                    length = remainder;
                }

                result = WriteRequestFrame(6, block, address, ref length);

                if (result == 0 && Channel2.Mode != 0)
                {
                    result = Channel2.Mode;
                }

                // A reply payload must be exactly the requested length plus 10, or the block fails
                // with 1008.
                if (result == 0 && Channel2.PayloadSize != length + 10)
                {
                    result = 1008;
                }

                if (result != 0)
                    break;

                // Data starts after the reply header; the byte found there is added as a further
                // offset before the first record.
                offset = (ushort)(FrameOffset + 1 + 14);
                offset += ((byte[])Buffer)[offset];

                recordsInBlock = (ushort)(length / StateCode);

                for (recordIndex = 0; recordIndex < recordsInBlock; recordIndex++)
                {
                    position = (ushort)(offset + recordIndex * StateCode);

                    // A record that fails its checksum is skipped and not counted, so pendingCount
                    // and the records slots stay contiguous.
                    if (!VerifyChecksum(position))
                        continue;

                    // Mode 1 is used only for the first record of the whole run; every later
                    // record, including those on later days, uses mode 2.
                    if (pendingCount == 0)
                    {
                        result = BuildRecordFile(1, position, StateCode, frameType);
                    }
                    else
                    {
                        result = BuildRecordFile(2, position, StateCode, frameType);
                    }

                    if (result != 0)
                        break;

                    result = WriteRecords(position, 1, ref records, pendingCount, true);

                    if (result != 0)
                        break;

                    pendingCount++;
                }

                // transferred and address advance by the full block before the error check, even
                // if a record inside it failed.
                transferred = transferred + length;

                address += length;

                if (result != 0)
                    break;
            }

            if (ValidateLinkType())
            {
                Pause(30);
            }

            return result;
        }
    }
}
