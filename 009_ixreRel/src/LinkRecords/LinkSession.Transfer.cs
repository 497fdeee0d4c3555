/*
 * Reads record data over a serial link into a record file. ExecuteRead and QueryByDateRange follow
 * the same order: store the link parameters and index, create and open the ".b14" output, open and
 * configure the port, check the channel, reset the status fields, then run NegotiateBlockSize with
 * request code 30 or 41 and shut the port. TransferBlocks sends one request for a file kind, reads
 * start and end offsets from the reply, then fetches the data block by block into buffer.
 * FindRecordByNumber checks a record number taken from the current reply frame.
 */
using System;
using ixreRel;

namespace LinkRecords
{
    internal partial class LinkSession : App.Framing.FrameEncoder
    {
        /// <summary>
        /// Each setup step returns its code at once on failure: a nonzero file result as is, 2017
        /// when the port will not open, 1003 when serial setup fails or the channel is inactive.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short ExecuteRead(NetTypes.LINK_PARAMS_TYPE linkParams, string path, ref ushort count, ref string message, ref NetTypes.IN_OUT_RECORD_TYPE[] records, uint index)
        {
            short result;

            LinkParams = linkParams;
            StoreIndex(index);

            result = CreateRecordFile(path, ".b14");
            if (result != 0)
            {
                return result;
            }

            result = OpenOutput(path, true);
            if (result != 0)
            {
                return result;
            }

            if (!OpenPort())
            {
                return 2017;
            }

            if (!ConfigureSerial(((NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, false))
            {
                return 1003;
            }

            if (!IsChannelActive(((NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, true))
            {
                return 1003;
            }

            // Session flags and codes are cleared only after every setup step has succeeded.
            isOpen = false;
            errorCode2 = 0;
            isBusy = false;
            statusCode = 0;

            result = NegotiateBlockSize(30, path, ref count, ref message, ref records);
            // The port is shut whatever NegotiateBlockSize returned.
            ShutdownPort();

            // The ref outputs are overwritten from session state, so whatever NegotiateBlockSize
            // put in message and count is replaced by StoredString and lastSequence.
            message = (string)StoredString;
            count = lastSequence;
            return result;
        }

        /// <summary>
        /// Same sequence as ExecuteRead, except that the date range is stored first and request
        /// code 41 is used.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short QueryByDateRange(NetTypes.LINK_PARAMS_TYPE linkParams, string path, NetTypes.DATE_TYPE fromDate, NetTypes.DATE_TYPE toDate, ref ushort count, ref string message, ref NetTypes.IN_OUT_RECORD_TYPE[] records, uint index)
        {
            short result;

            LinkParams = linkParams;
            StoreIndex(index);

            startDate = fromDate;
            endDate = toDate;
            // With dateType 1, both dates go through ExpandDate before being packed into
            // two-digit-year codes.
            if (linkParams.dateType == 1)
            {
                startDate = ExpandDate(startDate);
                endDate = ExpandDate(endDate);
            }
            startDateCode = PackDateTwoDigitYear(startDate);
            endDateCode = PackDateTwoDigitYear(endDate);

            // isOpen is cleared before the file is created, so it is reset even when setup fails.
            isOpen = false;

            result = CreateRecordFile(path, ".b14");
            if (result != 0)
            {
                return result;
            }

            result = OpenOutput(path, true);
            if (result != 0)
            {
                return result;
            }

            if (!OpenPort())
            {
                return 2017;
            }

            if (!ConfigureSerial(((NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, false))
            {
                return 1003;
            }

            if (!IsChannelActive(((NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, true))
            {
                return 1003;
            }

            errorCode2 = 0;
            isBusy = false;
            statusCode = 0;

            result = NegotiateBlockSize(41, path, ref count, ref message, ref records);
            ShutdownPort();

            message = (string)StoredString;
            count = lastSequence;
            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private short FindRecordByNumber(ushort recordNumber)
        {
            // Name length is read at FrameStart+2, and a 16-bit value is read from FrameStart+3
            // (low byte) and FrameStart+4 (high byte).
            ushort nameLength = ((byte[])Buffer)[FrameStart + 2];
            ushort number = (ushort)(((byte[])Buffer)[FrameStart + 4] * 256 + ((byte[])Buffer)[FrameStart + 3]);
            // With FrameStart 0, nameLength 4 and bytes 48, 0 the value becomes 48 - 20 = 28, so
            // only recordNumber 28 returns 0 and any other returns 2012.
            number -= (ushort)(FrameStart + 14 + 2 + nameLength);

            if (number == recordNumber)
            {
                return 0;
            }
            return 2012;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool TransferBlocks(byte fileKind, bool continuous)
        {
            short result = -1;
            short position = 0;
            short headerLength = 2;
            ushort blockOffset = 0;
            ushort tailLength = 0;
            byte pageCount = 0;
            byte pageIndex = 0;
            byte command;
            // The continuous form uses command 52 and request byte 6, and the other form uses
            // command 9 and byte 5.
            ushort limit = continuous ? (ushort)16016 : (ushort)10006;

            // The timeout is raised to 12000 for this request only and restored right after
            // TransmitFrame.
            ushort savedTimeout = ((NetTypes.LINK_PARAMS_TYPE)LinkParams).timeout;
            ((NetTypes.LINK_PARAMS_TYPE)LinkParams).timeout = 12000;

            WriteHeader(ref position, headerLength, 15, 1);
            if (continuous)
            {
                ((byte[])Buffer2)[position] = 6;
                command = 52;
            }
            else
            {
                ((byte[])Buffer2)[position] = 5;
                command = 9;
            }
            ((byte[])Buffer2)[position + 1] = fileKind;
            ushort checksum = ComputeChecksum2(headerLength);
            WriteUInt16((short)(position + 2), checksum);
            ApplyLinkParams();
            TransmitFrame(false, ((NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 15, 5, 1);
            ((NetTypes.LINK_PARAMS_TYPE)LinkParams).timeout = savedTimeout;

            if (LinkState != 0)
            {
                return false;
            }

            Pause(500);
            // The reply holds the start offset at FrameStart+15, the end offset at +19 and the
            // kind at +23. Kinds 14, 15 and 16 set StateCode to 14, 20 and 16, and other kinds
            // leave it unchanged.
            uint startOffset = ReadUInt32At((byte)(FrameStart + 15));
            uint endOffset = ReadUInt32At((byte)(FrameStart + 19));

            ResponseKind = ((byte[])Buffer)[(int)(byte)(FrameStart + 23)];
            if (ResponseKind == 14)
            {
                StateCode = 14;
            }
            else if (ResponseKind == 15)
            {
                StateCode = 20;
            }
            else if (ResponseKind == 16)
            {
                StateCode = 16;
            }

            NegotiateBlockLength();

            uint totalLength = endOffset - startOffset;
            ushort blockCount;
            ushort lastBlockLength;
            if (continuous)
            {
                // In continuous mode the data is split into pages of 2112, of which 2048 are read
                // per page. For a total length of 5000 this gives pageCount 2 and tailLength 776,
                // and blockCount 100 only caps the loop.
                pageCount = (byte)(totalLength / 2112u);
                tailLength = (ushort)(totalLength % 2112u);
                blockCount = 100;
                lastBlockLength = ((NetTypes.LINK_PARAMS_TYPE)LinkParams).blkLen;
                pageIndex = 0;
                blockOffset = 0;
            }
            else
            {
                // For a total length of 1000 and blkLen 256 this gives 3 full blocks and
                // lastBlockLength 232, so blockCount is 4.
                blockCount = (ushort)(totalLength / ((NetTypes.LINK_PARAMS_TYPE)LinkParams).blkLen); //조각필요한 블럭수
                lastBlockLength = (ushort)(totalLength % ((NetTypes.LINK_PARAMS_TYPE)LinkParams).blkLen);
                if (lastBlockLength > 0)
                {
                    blockCount++;
                }
            }

            uint offset = startOffset;
            ushort written = 0;
            for (ushort block = 1; block <= blockCount; block++)
            {
                ushort length;
                if (block != blockCount || lastBlockLength == 0)
                {
                    length = ((NetTypes.LINK_PARAMS_TYPE)LinkParams).blkLen;
                }
                else
                {
                    length = lastBlockLength;
                }

                // A block never crosses a 2048 page edge. With blockOffset 1900 and blkLen 256,
                // length shrinks to 148.
                if (continuous && blockOffset + length > 2048)
                {
                    length = (ushort)(2048 - blockOffset);
                }

                // WriteRequestFrame gets length by ref, so the copy below uses whatever length it
                // leaves.
                result = WriteRequestFrame(command, block, offset, ref length);
                if (result == 0 && Channel2.Mode != 0)
                {
                    result = Channel2.Mode;
                }
                if (result == 0 && written > limit)
                {
                    result = Channel2.Mode;
                }
                if (result != 0)
                {
                    break;
                }

                // The payload follows a length-prefixed field at FrameStart+15. If that byte is 4
                // and FrameStart is 0, copying starts at 19.
                ushort source = (ushort)(FrameStart + 1 + 14);
                source += ((byte[])Buffer)[(int)source];
                for (ushort i = 0; i < length; i++)
                {
                    ((byte[])buffer)[written + i] = ((byte[])Buffer)[source + i];
                }
                written += length;

                if (continuous)
                {
                    blockOffset += length;
                    // Reaching 2048 starts the next page, and the loop ends on the last page once
                    // blockOffset reaches tailLength.
                    if (blockOffset >= 2048)
                    {
                        blockOffset = 0;
                        pageIndex++;
                    }
                    if (pageIndex == pageCount && blockOffset >= tailLength)
                    {
                        break;
                    }
                }

                offset += length;
            }

            if (result != 0)
            {
                return false;
            }

            // A closing frame with the same command is sent only after every block has succeeded.
            WriteHeader(0u, 7, command, false, 0);
            return true;
        }
    }
}
