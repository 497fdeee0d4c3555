namespace LinkTransfer
{
    internal partial class BlockTransfer : App.Framing.FrameEncoder
    {

        // Methods
        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short ReceiveBlock
        (ixreRel.NetTypes.LINK_PARAMS_TYPE linkParams, string fileName, ref ushort unitCount, ref string info)
        {
            if (FeatureFlags.FeatureFlags.HasFeature(676))
                return 0;

            uint headerValue = 0;
            short result = 0;
            unitCount = 0;
            LinkParams = linkParams;

            result = ValidateRequest();
            if (result != 0)
                return result;

            result = ParseFields(5, ref totalLength, ref Offset, ref EndOffset, ref Status, ref Checksum2, ref ByteCount);
            if (result != 0)
            {
                ShutdownPort();
                return result;
            }

            if (totalLength == 0)
            {
                ShutdownPort();
                return 1009;
            }

            if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 10)
            {
                if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).blkLen > 960)
                    ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).blkLen = 960;
            }

            if (!ValidateLinkType())
            {
                if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).blkLen > 1800)
                    ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).blkLen = 1800;
            }
            else
            {
                if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).blkLen > 1400)
                    ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).blkLen = 1400;
            }

            ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).blkLen =
                (ushort)(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).blkLen / Status * Status);

            bool rangeValid = Offset >= Checksum2 && Offset <= ByteCount
                && EndOffset >= Checksum2 && EndOffset <= ByteCount
                && (Offset - Checksum2) % Status == 0
                && (EndOffset - Checksum2) % Status == 0;
            if (!rangeValid)
            {
                ShutdownPort();
                return 2002;
            }

            result = OpenTimestampedFile(fileName, ".b68");
            if (result != 0)
            {
                ShutdownPort();
                return result;
            }

            bool wrapped = !(Offset <= EndOffset);
            uint position = Offset;
            ushort blockNumber = 1;
            ushort units = 0;
            ushort length;

            do
            {
                if (!wrapped)
                {
                    if (EndOffset - position < ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).blkLen)
                        length = (ushort)(EndOffset - position);
                    else
                        length = ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).blkLen;
                }
                else
                {
                    if (ByteCount - position < ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).blkLen)
                        length = (ushort)(ByteCount - position);
                    else
                        length = ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).blkLen;
                }

                result = WriteHeader(5, blockNumber, position, ref length, ref headerValue);
                if (result == 0 && Channel2.Mode != 0)
                    result = Channel2.Mode;
                if (result != 0)
                    break;

                ushort recordOffset = (ushort)(FrameOffset + 1 + 14 + 10);
                units = (ushort)(length / Status);
                result = WriteRecord(blockNumber, recordOffset, length, 96);
                if (result != 0)
                    break;

                unitCount = (ushort)(unitCount + units);
                position += length;
                if (!(position < ByteCount))
                {
                    position = Checksum2;
                    wrapped = false;
                }
                blockNumber++;
            }
            while (wrapped || position < EndOffset);

            if (result == 0)
                WriteBody(position, 7, 5, 5);

            info = (string)ScratchObject;
            ShutdownPort();
            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private short WriteHeader(byte command, bool setFlag, string thirdField, string secondField, string firstField)
        {
            short frameLength = 0;
            short bodyLength = 0;
            short index = 0;
            byte count;

            if (!FeatureFlags.FeatureFlags.HasFeature(680))
            {
                bodyLength = (short)(14 + GetStringLength4(firstField) + GetStringLength4(secondField) + GetStringLength4(thirdField));
                frameLength = 0;
                BuildHeader(ref frameLength, bodyLength, 83, 1);
                index = frameLength;

                ((byte[])Buffer2)[index++] = command;

                byte kind = 0;
                if (command == 10)
                    kind = 2;
                ((byte[])Buffer2)[index++] = kind;

                byte flags = 0;
                if (setFlag)
                    flags |= 1;
                if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).resumeF)
                    flags |= 2;
                ((byte[])Buffer2)[index++] = flags;

                for (int i = 0; i < 8; i++)
                    ((byte[])Buffer2)[index++] = 0;

                count = (byte)GetStringLength4(firstField);
                ((byte[])Buffer2)[index++] = count;
                for (byte i = 0; i < count; i++)
                    ((byte[])Buffer2)[index++] = (byte)GetCharAt4(firstField, i);
            }

            count = (byte)GetStringLength4(secondField);
            ((byte[])Buffer2)[index++] = count;
            for (byte i = 0; i < count; i++)
                ((byte[])Buffer2)[index++] = (byte)GetCharAt4(secondField, i);

            count = (byte)GetStringLength4(thirdField);
            ((byte[])Buffer2)[index++] = count;
            for (byte i = 0; i < count; i++)
                ((byte[])Buffer2)[index++] = (byte)GetCharAt4(thirdField, i);

            frameLength += bodyLength;
            ushort checksum = ComputeChecksum2(bodyLength);
            WriteUInt16(frameLength, checksum);
            ApplyLinkParams();
            TransmitFrame(true, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 83, 0, 1);

            if (LinkState != 0)
                return LinkState;

            index = (short)(FrameOffset + 1 + 14);
            if (setFlag)
            {
                Mask = 0;
                Stamp = 0;
            }
            Mask = ReadUInt32At((byte)index);
            Stamp = ReadUInt32At((byte)(index + 4));
            return 0;
        }
    }
}
