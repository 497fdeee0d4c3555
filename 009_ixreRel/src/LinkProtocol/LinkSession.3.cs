/*
 * Reads a run of fixed-size records from a linked device into a file and an in-memory array, and
 * decodes checksummed log records from the shared receive buffer. ReadRecords opens the session,
 * checks the header's start and end positions against the region bounds, then requests one block
 * at a time from the start to the end, wrapping at BlockWordE back to BlockWordD, writing and
 * parsing each block. ParseLogRecord decodes one record into shared fields (RecordDate,
 * TotalMinutes, S1ldIvorUB, CardNumber), which FillLogRecords copies into LOG_RECORD_TYPE entries
 * right after each call. Every exit from ReadRecords calls Shutdown except a failed
 * OpenConnection.
 */
using System;
using System.Runtime.CompilerServices;
using BlockTransfer;
using ixreRel.NetTypes;

namespace LinkProtocol
{
    internal partial class LinkSession : DateCodec
    {
        /// <summary>
        /// Returns 0 or an error code; recordCount is reset to 0 and grows by blockLength /
        /// ModeCode for each block that is written and parsed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short ReadRecords(LINK_PARAMS_TYPE linkParameters, string fileName, ref ushort recordCount, ref string outputFileName, ref IN_OUT_RECORD_TYPE[] records, uint cardNumber)
        {
            ushort blockNumber = 0;
            uint address = 0;
            ushort blockLength = 0, dataOffset = 0;
            short result = 0;
            bool wrapped = false;
            ushort recordsInBlock = 0;

            // Session setup, header checks and file creation run only while feature 472 is off.
            if (!FeatureFlags.FeatureFlags.IsFeatureEnabled(472))
            {
                LinkParams = linkParameters;
                SetCardNumber(cardNumber);
                recordCount = 0;

                if (!OpenConnection())
                {
                    return 2017;
                }

                if (!CheckLinkParams(((LINK_PARAMS_TYPE)LinkParams).sysNo, false))
                {
                    Shutdown();
                    return 1003;
                }

                if (!CheckChannelType(((LINK_PARAMS_TYPE)LinkParams).sysNo, true))
                {
                    Shutdown();
                    return 1003;
                }

                result = DecodeHeader();

                if (result != 0)
                {
                    Shutdown();
                    return result;
                }

                // Equal start and end positions give an empty range, reported as 1009 before any
                // file is created.
                if (BlockWordB == BlockWordC)
                {
                    Shutdown();
                    return 1009;
                }

                // After this adjustment, blkLen is rounded down to whole ModeCode-sized records,
                // e.g. 1000 with ModeCode 14 becomes 994, so no block splits a record.
                AdjustBlockLength();

                ((LINK_PARAMS_TYPE)LinkParams).blkLen = (ushort)(((LINK_PARAMS_TYPE)LinkParams).blkLen / ModeCode * ModeCode);

                // Both positions must lie within BlockWordD..BlockWordE and sit a whole number of
                // records past BlockWordD, otherwise 2002.
                if ((BlockWordB < BlockWordD) || (BlockWordB > BlockWordE))
                {
                    Shutdown();
                    return 2002;
                }

                if ((BlockWordC < BlockWordD) || (BlockWordC > BlockWordE))
                {
                    Shutdown();
                    return 2002;
                }

                if ((BlockWordB - BlockWordD) % ModeCode != 0u)
                {
                    Shutdown();
                    return 2002;
                }

                if ((BlockWordC - BlockWordD) % ModeCode != 0u)
                {
                    Shutdown();
                    return 2002;
                }

                result = CreateTimestampedFile(fileName, ".b14");

                if (result != 0)
                {
                    Shutdown();
                    return result;
                }

                result = OpenRecordFile(fileName, true);

                if (result != 0)
                {
                    Shutdown();
                    return result;
                }

                // A start above the end means the data runs up to BlockWordE and continues from
                // BlockWordD.
                wrapped = BlockWordB > BlockWordC;
                address = BlockWordB;
            }

            blockNumber = 1;

            ResetTransfer();

            do
            {
                // The block is blkLen bytes, or the remainder up to the current limit: BlockWordC,
                // or BlockWordE while wrapped.
                if (!wrapped)
                {
                    if (BlockWordC - address < ((LINK_PARAMS_TYPE)LinkParams).blkLen)
                    {
                        blockLength = (ushort)(BlockWordC - address);
                    }
                    else
                    {
                        blockLength = ((LINK_PARAMS_TYPE)LinkParams).blkLen;
                    }
                }
                else
                {
                    if (BlockWordE - address < ((LINK_PARAMS_TYPE)LinkParams).blkLen)
                    {
                        blockLength = (ushort)(BlockWordE - address);
                    }
                    else
                    {
                        blockLength = ((LINK_PARAMS_TYPE)LinkParams).blkLen;
                    }
                }

                result = FillLinkParameters(5, blockNumber, address, ref blockLength);

                if ((result == 0) && (LinkLimits.CurrentStatus != 0))
                {
                    result = LinkLimits.CurrentStatus;
                }

                // The reply must be exactly the requested length plus 10 bytes, otherwise 1008.
                if ((result == 0) && (LinkLimits.ReceivedLength != blockLength + 10))
                {
                    result = 1008;
                }

                if (result != 0)
                {
                    break;
                }

                // Record data starts 15 bytes past BaseIndex, moved further by the byte value
                // stored at that position.
                dataOffset = (ushort)(BaseIndex + 1 + 14);
                dataOffset += ((byte[])Buffer)[dataOffset];

                result = WriteLinkRecord(blockNumber, dataOffset, blockLength, 96);

                if (result == 0)
                {
                    recordsInBlock = (ushort)(blockLength / ModeCode);

                    result = ParseInOutRecords(dataOffset, recordsInBlock, ref records, recordCount, true);

                    if (result == 0)
                    {
                        recordCount = (ushort)(recordCount + recordsInBlock);
                    }
                }

                // The address advances even after a failure, but the loop then ends and the read
                // pointer is not updated.
                address += blockLength;

                // Example with D=0, E=1400, B=1120, C=280, blkLen 560: the first block is 280
                // bytes, address reaches 1400 and resets to 0, the second block is 280 bytes and
                // the loop ends at 280.
                if ((address >= BlockWordE) && wrapped)
                {
                    address = BlockWordD;
                    wrapped = false;
                }

                blockNumber++;
            }
            while ((result == 0) && (wrapped || (address < BlockWordC)));

            if (result == 0)
            {
                // The read pointer moves to the final address only when every block succeeded.
                UpdateReadPointer(address, 7, 5, false, 0);
            }

            // Set on both success and failure once the loop has run.
            outputFileName = (string)fileNamePrefix;

            Shutdown();

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ParseLogRecord(ushort offset, ref ushort logCode, ref byte logType, ref byte[] logData)
        {
            short index = 0;
            byte checksum = 0;
            ushort dateWord = 0;

            // With feature 476 on, the checksum is skipped and RecordDate and TotalMinutes keep
            // the previous record's values.
            if (!FeatureFlags.FeatureFlags.IsFeatureEnabled(476))
            {
                // The byte sum wraps modulo 256 and must match the last byte of the
                // AckTimeoutTicks-byte record.
                for (index = 0; index < (AckTimeoutTicks - 1); index++)
                {
                    checksum += ((byte[]) Buffer)[offset + index];
                }

                if (checksum != ((byte[]) Buffer)[offset + AckTimeoutTicks - 1])
                {
                    return false;
                }

                // Date word is little-endian in bytes 0 and 1.
                dateWord = (ushort)((((byte[]) Buffer)[offset + 1] * 256) + ((byte[]) Buffer)[offset]);

                DecodeDate(dateWord, ref RecordDate);

                // Hours come from the low 5 bits of byte 2 and minutes from the low 6 bits of byte
                // 3, e.g. 10 and 30 give 630.
                TotalMinutes = (ushort)(((((byte[]) Buffer)[offset + 2] & 31) * 60) + (((byte[]) Buffer)[offset + 3] & 63));
            }

            S1ldIvorUB = (byte)(((byte[]) Buffer)[offset + 4] & 63);
            logCode = (ushort)(((byte[]) Buffer)[offset + 6] * 256 + ((byte[]) Buffer)[offset + 5]);
            logType = ((byte[]) Buffer)[offset + 7];
            // Bytes 8 to 11 form the card number, least significant byte first.
            CardNumber = ((byte[]) Buffer)[offset + 11] * 256u * 256u * 256u + ((byte[]) Buffer)[offset + 10] * 256u * 256u + ((byte[]) Buffer)[offset + 9] * 256u + ((byte[]) Buffer)[offset + 8];

            for (index = 0; index < 19; index++)
            {
                logData[index] = ((byte[]) Buffer)[offset + 12 + index];
            }

            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private short FillLogRecords(ushort startOffset, ushort recordTotal, ref LOG_RECORD_TYPE[] records, ref ushort recordIndex, bool append)
        {
            ushort index = 0, offset = 0, logCode = 0;
            byte logType = 0, dataIndex = 0;
            byte[] logData = new byte[19];

            offset = startOffset;

            for (index = 0; index < recordTotal; index++)
            {
                // A record that fails its checksum is skipped without using a slot, but the offset
                // still moves past it.
                if (ParseLogRecord(offset, ref logCode, ref logType, ref logData))
                {
                    try
                    {
                        // dateType 1 stores the re-encoded date, any other value the decoded date.
                        if (((LINK_PARAMS_TYPE)LinkParams).dateType != 1)
                        {
                            records[recordIndex].xDate = RecordDate;
                        }
                        else
                        {
                            records[recordIndex].xDate = EncodeDate(RecordDate);
                        }

                        // TotalMinutes 630 gives hh 10 and mn 30.
                        records[recordIndex].hh = (byte)(TotalMinutes / 60);
                        records[recordIndex].mn = (byte)(TotalMinutes % 60);
                        records[recordIndex].ss = S1ldIvorUB;

                        records[recordIndex].logCode = logCode;
                        records[recordIndex].logType = logType;
                        records[recordIndex].userId = CardNumber;

                        // Copies element by element, so each entry's logData must already hold at
                        // least 19 bytes.
                        for (dataIndex = 0; dataIndex < 19; dataIndex++)
                        {
                            records[recordIndex].logData[dataIndex] = logData[dataIndex];
                        }

                        recordIndex = (ushort)(recordIndex + 1);
                    }
                    catch
                    {
                        // Any exception, such as recordIndex past the array or a null logData,
                        // returns 2013; entries filled before it stay, and recordIndex counts
                        // them.
                        return 2013;
                    }
                }

                // Records are AckTimeoutTicks bytes apart.
                offset += AckTimeoutTicks;
            }

            return 0;
        }
    }
}
