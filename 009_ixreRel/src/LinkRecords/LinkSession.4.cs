/*
 * Copies a device address range over a serial link in fixed-size blocks into a ".g16" record file
 * and an array of log records. RunTransfer sets up the port and channel, validates the range and
 * unit size, then loops on request frames, passing each reply to BuildRecordFile and
 * FillLogRecords. VerifyChecksum checks one record in Buffer against a byte checksum and an
 * inclusive date-code window.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using App.Framing;
using static ixreRel.NetTypes;

namespace LinkRecords
{
    internal partial class LinkSession : FrameEncoder
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short RunTransfer(LINK_PARAMS_TYPE linkParams, string fileName, ref ushort recordCount, ref string message, ref LOG_RECORD_TYPE[] records, uint index)
        {
            // When feature 480 is set, the port is shut down and 0 is returned without any
            // transfer.
            if (FeatureFlags.FeatureFlags.HasFeature(480))
            {
                ShutdownPort();
                return 0;
            }

            short status = 0;

            LinkParams = linkParams;
            StoreIndex(index);
            recordCount = 0;

            // The port, serial and channel failures return early without calling ShutdownPort,
            // unlike the later failures.
            if (!OpenPort())
            {
                return 2017;
            }

            if (!ConfigureSerial(((LINK_PARAMS_TYPE)LinkParams).sysNo, false))
            {
                return 1003;
            }

            if (!IsChannelActive(((LINK_PARAMS_TYPE)LinkParams).sysNo, true))
            {
                return 1003;
            }

            status = ParseFrame();
            if (status != 0)
            {
                ShutdownPort();
                return status;
            }

            if (WordAt99 == WordAt103)
            {
                ShutdownPort();
                return 1009;
            }

            // ByteAt94 is the unit size for the transfer, so zero is rejected before it is used as
            // a divisor.
            NegotiateBlockLength();
            if (ByteAt94 == 0)
            {
                ShutdownPort();
                return 2002;
            }
            ((LINK_PARAMS_TYPE)LinkParams).blkLen = (ushort)(((LINK_PARAMS_TYPE)LinkParams).blkLen / ByteAt94 * ByteAt94);
            if (((LINK_PARAMS_TYPE)LinkParams).blkLen == 0)
            {
                ShutdownPort();
                return 2002;
            }

            uint firstAddress = WordAt99;
            uint lastAddress = WordAt103;

            if (!(firstAddress <= WordAt99 && WordAt99 <= lastAddress))
            {
                ShutdownPort();
                return 2002;
            }

            if (!(firstAddress <= WordAt103 && WordAt103 <= lastAddress))
            {
                ShutdownPort();
                return 2002;
            }

            if ((WordAt99 - firstAddress) % ByteAt94 != 0)
            {
                ShutdownPort();
                return 2002;
            }

            // The span from start to end must be a whole number of units, so each block, including
            // the last, yields an exact record count.
            if ((WordAt103 - firstAddress) % ByteAt94 != 0)
            {
                ShutdownPort();
                return 2002;
            }

            status = CreateRecordFile(fileName, ".g16");
            if (status != 0)
            {
                ShutdownPort();
                return status;
            }

            uint offset = WordAt99;
            ushort blockNo = 1;
            ushort length;

            ApplyChannelType();

            // Each pass requests at most blkLen bytes, so a span of 224 with blkLen 96 is read as
            // 96, 96 and 32.
            do
            {
                if (WordAt103 - offset < ((LINK_PARAMS_TYPE)LinkParams).blkLen)
                {
                    length = (ushort)(WordAt103 - offset);
                }
                else
                {
                    length = ((LINK_PARAMS_TYPE)LinkParams).blkLen;
                }

                // length is passed by ref, so the reply can change it, and the later checks and
                // offset step use the returned value.
                status = WriteRequestFrame(38, blockNo, offset, ref length);

                if (status == 0 && Channel2.Mode != 0)
                {
                    status = Channel2.Mode;
                }

                // A reply payload is the requested length plus 10 bytes, and any other size is
                // treated as a framing error.
                if (status == 0 && Channel2.PayloadSize != length + 10)
                {
                    status = 1008;
                }

                if (status != 0)
                {
                    break;
                }

                byte[] frame = (byte[])Buffer;
                int recordStart = (ushort)(FrameOffset + 1 + 14);
                // The byte at recordStart gives the distance to the record data, and the whole
                // block must fit in Buffer before it is read.
                if (frame == null || recordStart >= frame.Length || recordStart + frame[recordStart] + length > frame.Length)
                {
                    status = 1008;
                    break;
                }

                ushort recordOffset = (ushort)(recordStart + frame[recordStart]);

                status = BuildRecordFile(blockNo, recordOffset, length, 101);
                if (status == 0)
                {
                    ushort blockCount = (ushort)(length / ByteAt94);
                    status = FillLogRecords(recordOffset, blockCount, ref records, ref recordCount, true);
                }

                // The offset advances even when a step failed, but the loop condition then stops
                // the transfer.
                offset += length;
                blockNo++;
            }
            while (status == 0 && offset < WordAt103);

            if (status == 0)
            {
                WriteHeader(offset, 7, 38, false, 0);
            }

            // The message is taken from StoredString on both success and failure, before the port
            // is closed.
            message = (string)StoredString;
            ShutdownPort();
            return status;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool VerifyChecksum(ushort offset)
        {
            ushort dateCode = 0;

            // With feature 484 set, the checksum is skipped and the high byte stays zero, so only
            // the low date byte is used.
            if (!FeatureFlags.FeatureFlags.HasFeature(484))
            {
                byte sum = 0;
                // The sum is kept in a byte and wraps modulo 256, covering the StateCode - 1 bytes
                // before the checksum byte.
                for (byte i = 0; i < StateCode - 1; i++)
                {
                    sum += ((byte[])Buffer)[offset + i];
                }

                if (sum != ((byte[])Buffer)[offset + StateCode - 1])
                {
                    return false;
                }

                dateCode = ((byte[])Buffer)[offset + 1];
            }

            // The date code is read little-endian: the low byte at offset, the high byte at offset
            // + 1.
            dateCode <<= 8;
            dateCode += ((byte[])Buffer)[offset];

            if (dateCode < startDateCode || dateCode > endDateCode)
            {
                return false;
            }

            ReadFlagsSection(offset);
            return true;
        }
    }
}
