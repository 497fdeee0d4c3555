namespace LinkProtocol
{
    internal partial class LinkSession : BlockTransfer.DateCodec
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short TransferBlocks(ixreRel.NetTypes.LINK_PARAMS_TYPE linkParams, string fileName, ref ushort recordCount, ref string filePrefix, ref ixreRel.NetTypes.LOG_RECORD_TYPE[] records, uint cardNumber)
        {
            ushort blockNo;
            uint offset;
            ushort blockLen, recordIndex;
            short status = 0;
            ushort recordsInBlock;
            uint startCode, endCode;

            if (FeatureFlags.FeatureFlags.IsFeatureEnabled(480))
            {
                Shutdown();
                return status;
            }

            LinkParams = linkParams;
            SetCardNumber(cardNumber);
            recordCount = 0;

            if (!IsLinkReady())
            {
                return 2017;
            }

            if (!CheckLinkParams(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, false))
            {
                Shutdown();
                return 1003;
            }

            if (!CheckChannelType(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, true))
            {
                Shutdown();
                return 1003;
            }

            status = DecodeHeader();
            if (status != 0)
            {
                Shutdown();
                return status;
            }

            if (SessionEndTime == SessionDuration)
            {
                Shutdown();
                return 1009;
            }

            AdjustBlockLength();
            ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).blkLen = (ushort)(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).blkLen / AckTimeoutTicks * AckTimeoutTicks);

            startCode = SessionEndTime;
            endCode = SessionDuration;

            if (!(startCode <= SessionEndTime && SessionEndTime <= endCode))
            {
                Shutdown();
                return 2002;
            }

            if (!(startCode <= SessionDuration && SessionDuration <= endCode))
            {
                Shutdown();
                return 2002;
            }

            if ((SessionEndTime - startCode) % AckTimeoutTicks != 0u)
            {
                Shutdown();
                return 2002;
            }

            if ((SessionDuration - startCode) % AckTimeoutTicks != 0u)
            {
                Shutdown();
                return 2002;
            }

            status = CreateTimestampedFile(fileName, ".g16");
            if (status != 0)
            {
                Shutdown();
                return status;
            }

            offset = SessionEndTime;
            blockNo = 1;
            BeginTransfer();

            do
            {
                if (SessionDuration - offset < ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).blkLen)
                {
                    blockLen = (ushort)(SessionDuration - offset);
                }
                else
                {
                    blockLen = ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).blkLen;
                }

                status = FillLinkParameters(38, blockNo, offset, ref blockLen);

                if (status == 0 && LinkLimits.CurrentStatus != 0)
                {
                    status = LinkLimits.CurrentStatus;
                }

                if (status == 0 && LinkLimits.ReceivedLength != blockLen + 10)
                {
                    status = 1008;
                }

                if (status == 0)
                {
                    recordIndex = (ushort)(BaseIndex + 1 + 14);
                    recordIndex += ((byte[])Buffer)[recordIndex];
                    status = WriteLinkRecord(blockNo, recordIndex, blockLen, 101);

                    if (status == 0)
                    {
                        recordsInBlock = (ushort)(blockLen / AckTimeoutTicks);
                        status = FillLogRecords(recordIndex, recordsInBlock, ref records, ref recordCount, true);
                    }

                    offset += blockLen;
                    blockNo++;
                }
            }
            while (status == 0 && offset < SessionDuration);

            if (status == 0)
            {
                RecordTransferResult(offset, 7, 38, false, 0);
            }

            filePrefix = (string)fileNamePrefix;
            Shutdown();
            return status;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool MatchSignature(ushort offset)
        {
            ushort code = 0;

            if (!FeatureFlags.FeatureFlags.IsFeatureEnabled(484))
            {
                byte checksum = 0;
                for (byte index = 0; index < ModeCode - 1; index++)
                {
                    checksum += ((byte[])Buffer)[offset + index];
                }

                if (checksum != ((byte[])Buffer)[offset + ModeCode - 1])
                {
                    return false;
                }

                code = ((byte[])Buffer)[offset + 1];
            }

            code <<= 8;
            code += ((byte[])Buffer)[offset];

            bool inRange = code >= fromDateCode && code <= endDateCode;
            if (inRange)
            {
                ReadFirstSegment(offset);
                return true;
            }

            return false;
        }
    }
}
