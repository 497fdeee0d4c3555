using System;
using System.Windows.Forms;

namespace LinkProtocol
{
    internal partial class LinkSession : BlockTransfer.DateCodec
    {
        #region send file to H329
        public short TransferImage(ixreRel.NetTypes.LINK_PARAMS_TYPE linkParameters, string fileName, ref ushort recordCount, ref string outputName, ref ixreRel.NetTypes.IN_OUT_RECORD_TYPE[] records, uint cardNumber)
        {
            ushort block;
            uint totalBytes;
            uint address;
            uint bytesSent = 0;
            ushort length;
            short result = 0;
            ushort blockCount;
            ushort lastBlockLength;
            ushort recordOffset;
            ushort slotOffset;
            short slot;
            short slotCount;
            byte recordType;
            bool pagedMode = false;
            ushort page;
            ushort pageOffset;
            uint pageBytes;

            LinkParams = linkParameters;
            SetCardNumber(cardNumber);
            if (!DNH1IQGoR())
            {
                return 2017;
            }
            if (!CheckLinkParams(linkParameters.sysNo, false))
            {
                return 1003;
            }
            if (!CheckChannelType(linkParameters.sysNo, true))
            {
                return 1003;
            }
            result = DecodeHeader();
            if (result != 0)
            {
                Shutdown();
                return result;
            }
            EuWL8cTnCQ17g06j4s3(130);
            AdjustBlockLength();
            if (hasPending)
            {
                recordType = 97;
            }
            else
            {
                recordType = 99;
            }
            switch (linkParameters.imageSrc)
            {
                case 2:
                    pagedMode = true;
                    ModeCode = 1;
                    BlockWordD = BytesPerSecond;
                    BlockWordE = ChecksumB;
                    linkParameters.blkLen = 1056;
                    if (hasPending)
                    {
                        recordType = 98;
                    }
                    else
                    {
                        recordType = 100;
                    }
                    break;
                case 4:
                    ModeCode = 1;
                    BlockWordD = 0;
                    BlockWordE = 1024000;
                    linkParameters.blkLen = 1024;
                    break;
            }
            linkParameters.blkLen = (ushort)(linkParameters.blkLen / ModeCode * ModeCode);

            result = CreateTimestampedFile(fileName, ".p14");
            if (result != 0)
            {
                Shutdown();
                return result;
            }

            totalBytes = BlockWordE - BlockWordD;
            blockCount = (ushort)(totalBytes / linkParameters.blkLen);
            lastBlockLength = (ushort)(totalBytes % linkParameters.blkLen);
            if (lastBlockLength > 0)
            {
                blockCount++;
            }
            if (pagedMode)
            {
                blockCount = 1500;
                lastBlockLength = linkParameters.blkLen;
            }
            address = BlockWordD;
            page = (ushort)address;
            pageBytes = 0;
            pageOffset = 0;
            bytesSent = 0;
            blockIndex = 0;
            PecnxgZnQS();

            for (block = 1; block <= blockCount; block++)
            {
                if (block != blockCount || lastBlockLength <= 0)
                {
                    length = linkParameters.blkLen;
                }
                else
                {
                    length = lastBlockLength;
                }
                if (pagedMode)
                {
                    if (pageOffset + length > 2048)
                    {
                        length = (ushort)(2048 - pageOffset);
                    }
                    address = (uint)((page << 20) + pageBytes);
                }
                result = FillLinkParameters(4, block, address, ref length);
                if (result == 0 && LinkLimits.CurrentStatus != 0)
                {
                    result = LinkLimits.CurrentStatus;
                }
                if (result == 0 && LinkLimits.tdKNjOV21k != length + 10)
                {
                    result = 1008;
                }
                if (result != 0)
                {
                    break;
                }
                recordOffset = (ushort)(BaseIndex + 1 + 14);
                recordOffset += ((byte[])Buffer)[recordOffset];
                if (hasPending)
                {
                    slotCount = (short)(length / ModeCode);
                    for (slot = 0; slot < slotCount; slot++)
                    {
                        slotOffset = (ushort)(recordOffset + slot * ModeCode);
                        if (!MatchSignature(slotOffset))
                        {
                            continue;
                        }
                        if (blockIndex == 0)
                        {
                            result = WriteLinkRecord(1, slotOffset, ModeCode, recordType);
                        }
                        else
                        {
                            result = WriteLinkRecord(2, slotOffset, ModeCode, recordType);
                        }
                        if (result == 0)
                        {
                            result = eABfIEbRH3(slotOffset, 1, ref records, blockIndex, true);
                        }
                        if (result != 0)
                        {
                            break;
                        }
                        blockIndex++;
                    }
                }
                else
                {
                    result = WriteLinkRecord(block, recordOffset, length, recordType);
                }
                if (result != 0)
                {
                    break;
                }
                bytesSent += length;
                if (pagedMode)
                {
                    pageOffset += length;
                    pageBytes += length;
                    if (pageOffset >= 2048)
                    {
                        pageOffset = 0;
                        pageBytes += 64;
                    }
                    if (pageBytes >= 135168)
                    {
                        page++;
                        pageBytes = 0;
                        pageOffset = 0;
                    }
                    if (page >= BlockWordE)
                    {
                        break;
                    }
                }
                address += length;
            }

            if (ValidateLinkType())
            {
                EuWL8cTnCQ17g06j4s3(30);
            }
            outputName = (string)fileNamePrefix;
            if (result != 0)
            {
                Shutdown();
                return result;
            }
            if (hasPending)
            {
                gbgnKXy4ql(0u, 7, 4, false, 0);
                recordCount = blockIndex;
                try
                {
                    fileStream = new System.IO.FileStream((string)errorText, System.IO.FileMode.Open);
                    ySENbDTo7SJaf7YpiL6(fileStream);
                    PVmOdgTd6rcOM9bbejI(fileStream);
                }
                catch { }
                Shutdown();
                return result;
            }
            if (linkParameters.hwType == 4)
            {
                address = CounterC;
                length = (ushort)kiANY4iejj;
                result = FillLinkParameters(4, (ushort)(blockCount + 1), address, ref length);
                if (result == 0 && LinkLimits.CurrentStatus != 0)
                {
                    result = LinkLimits.CurrentStatus;
                }
                if (result == 0 && LinkLimits.tdKNjOV21k != length + 10)
                {
                    result = 1008;
                }
                if (result == 0)
                {
                    recordOffset = (ushort)(BaseIndex + 1 + 14);
                    recordOffset += ((byte[])Buffer)[recordOffset];
                    result = WriteLinkRecord((ushort)(blockCount + 1), recordOffset, length, recordType);
                }
            }
            gbgnKXy4ql(0u, 7, 4, false, 0);
            Shutdown();
            return result;
        }
        private void ValidateImageFile(string fileName)
        {
            int length;
            try
            {
                fileStream = new System.IO.FileStream(fileName, System.IO.FileMode.Open);
                length = (int)ySENbDTo7SJaf7YpiL6(fileStream);
                PVmOdgTd6rcOM9bbejI(fileStream);
                if (length == 0)
                {
                    Iwi9NaThGLrCCfEIh7C(fileName);
                }
            }
            catch { }
        }
        public short TransferWithDates(ixreRel.NetTypes.LINK_PARAMS_TYPE linkParameters, string fileName, ixreRel.NetTypes.DATE_TYPE fromDate, ixreRel.NetTypes.DATE_TYPE toDate, ref ushort recordCount, ref string outputName, ref ixreRel.NetTypes.IN_OUT_RECORD_TYPE[] records, uint cardNumber)
        {
            short result = 0;
            if (!FeatureFlags.FeatureFlags.IsFeatureEnabled(488))
            {
                LinkParams = linkParameters;
                SetCardNumber(cardNumber);
                startDate = fromDate;
                endDate = toDate;
                if (linkParameters.dateType == 1)
                {
                    startDate = DecodeDate(startDate);
                    endDate = DecodeDate(endDate);
                }
            }
            if (!IsSupportedHardware())
            {
                return result;
            }
            fromDateCode = wIsnksyFpN(startDate);
            endDateCode = wIsnksyFpN(endDate);
            hasPending = true;
            result = TransferImage(linkParameters, fileName, ref recordCount, ref outputName, ref records, cardNumber);
            return result;
        }
        #endregion
    }
}
