/*
 * Members of LinkSession that its other pieces call and the part does not hold, written from their callers and
 * the same steps of LinkBase's record reader (NewUtil8): the image of a pw1410-type unit's record buffer and the
 * recovery of its records by date, the image of older units, and the removal of empty output files.
 */
using System.IO;
using static ixreRel.NetTypes;

namespace LinkRecords
{
    internal partial class LinkSession
    {
        private uint OverrideSerial;
        private object outputStream;
        private object inputPath;
        private byte ResponseKind;

        /// <summary>Deletes the file when it was created and nothing was written to it.</summary>
        private static void CheckFileNotEmpty(string path)
        {
            try
            {
                if (path != null && File.Exists(path) && new FileInfo(path).Length == 0)
                    File.Delete(path);
            }
            catch
            {
            }
        }

        /// <summary>
        /// pw1410-type units: reads the whole record buffer (ioBuf_top to ioBuf_end) block by block. As an image
        /// (.p14 file) it also takes the pw800 block; in recovery (isOpen, set by ExecuteCommand with the dates) it
        /// keeps the good records dated within the range, saving them to the file and to records.
        /// </summary>
        public short ReadLinkRecord(LINK_PARAMS_TYPE linkParams, string fileName, ref ushort recordCount, ref string storedText, ref IN_OUT_RECORD_TYPE[] records, uint index)
        {
            LinkParams = linkParams;
            StoreIndex(index);
            recordCount = 0;
            if (!OpenPort())
                return 2017;
            if (!ConfigureSerial(LinkParams.sysNo, false) || !IsChannelActive(LinkParams.sysNo, true))
            {
                ShutdownPort();
                return 1003;
            }
            short status = ParseFrame();
            if (status == 0)
            {
                Pause(130);
                NegotiateBlockLength();
                LinkParams.blkLen = (ushort)(LinkParams.blkLen / StateCode * StateCode);
                status = CreateRecordFile(fileName, ".p14");
            }
            if (status == 0)
                status = OpenOutput(fileName, true);
            if (status != 0)
            {
                ShutdownPort();
                return status;
            }
            uint remain = WordAt55 - WordAt51;
            ushort blocks = (ushort)((remain + LinkParams.blkLen - 1) / LinkParams.blkLen);
            uint address = WordAt51;
            ushort kept = 0;
            ApplyChannelType();
            for (ushort block = 1; block <= blocks && status == 0; block++)
            {
                ushort length = block == blocks && remain % LinkParams.blkLen != 0 ? (ushort)(remain % LinkParams.blkLen) : LinkParams.blkLen;
                status = ReadBlock(4, block, address, ref length);
                if (status != 0)
                    break;
                ushort data = (ushort)(FrameOffset + 1 + 14);
                data += Buffer[data];
                if (!isOpen)
                    status = BuildRecordFile(block, data, length, 96);
                else
                {
                    for (ushort k = 0; k < length / StateCode && status == 0; k++)
                    {
                        ushort record = (ushort)(data + k * StateCode);
                        if (!ParseRecord(record) || PackDateTwoDigitYear(recordDate) < startDateCode || PackDateTwoDigitYear(recordDate) > endDateCode)
                            continue;
                        status = BuildRecordFile((ushort)(kept == 0 ? 1 : 2), record, StateCode, 96);
                        if (status == 0)
                            status = WriteRecords(record, 1, ref records, kept, true);
                        kept++;
                    }
                }
                address += length;
            }
            if (status == 0 && !isOpen)
            {
                ushort length = (ushort)ElementAt64;
                status = ReadBlock(4, (ushort)(blocks + 1), WordAt60, ref length);
                if (status == 0)
                {
                    ushort data = (ushort)(FrameOffset + 1 + 14);
                    status = BuildRecordFile((ushort)(blocks + 1), (ushort)(data + Buffer[data]), length, 96);
                }
            }
            if (status == 0)
                WriteHeader(0u, 7, 4, false, 0);
            if (isOpen)
                recordCount = kept;
            storedText = StoredString;
            ShutdownPort();
            return status;
        }

        private short ReadBlock(byte command, ushort block, uint address, ref ushort length)
        {
            ushort requested = length;
            short status = WriteRequestFrame(command, block, address, ref length);
            if (status == 0 && Channel2.Mode != 0)
                status = Channel2.Mode;
            if (status == 0 && Channel2.PayloadSize != requested + 10)
                status = 1008;
            length = requested;
            return status;
        }

        /// <summary>Older units: the image of the record memory (command 30 as a dump) into a .p14 file.</summary>
        public short ReadNetworkImage(LINK_PARAMS_TYPE linkParams, string fileName, ref ushort recordCount, ref string storedText, uint index)
        {
            IN_OUT_RECORD_TYPE[] none = new IN_OUT_RECORD_TYPE[1];
            LinkParams = linkParams;
            StoreIndex(index);
            short result = CreateRecordFile(fileName, ".p14");
            if (result != 0)
                return result;
            if (!OpenPort())
                return 2017;
            if (!ConfigureSerial(LinkParams.sysNo, false) || !IsChannelActive(LinkParams.sysNo, true))
            {
                ShutdownPort();
                return 1003;
            }
            isOpen = false;
            errorCode2 = 0;
            isBusy = true;
            statusCode = 8;
            result = NegotiateBlockSize(30, fileName, ref recordCount, ref storedText, ref none);
            ShutdownPort();
            storedText = StoredString;
            return result;
        }
    }
}
