/*
 * Reads the queued contents of a remote circular buffer over a link in blocks, writes each block
 * with a header to a local .b68 file, and then moves the remote read pointer past what was read.
 * ReadBlock queries the buffer bounds and pointers, caps the block length for the link, checks the
 * pointers, and loops FetchBlock and WriteHeader until the stop pointer is reached, wrapping at
 * most once at the buffer end. Each exit after the buffer query calls Shutdown. BuildHeader sizes
 * a header from three strings and passes it to another BuildHeader overload.
 */
using System;
using ixreRel.NetTypes;

namespace App.FileTransfer
{
    internal partial class RecordConverter : BlockTransfer.DateCodec
    {
        #region ReadBlock

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Int16 ReadBlock(LINK_PARAMS_TYPE linkParams, String fileName, ref UInt16 frameTotal, ref String data)
        {
            UInt16 blockNumber;
            UInt32 position;
            UInt32 bytesRead;
            UInt32 fetchState = 0;
            UInt16 blockSize;
            UInt16 headerOffset;
            Int16 result = 0;
            UInt16 framesInBlock;
            Boolean wrapped;

            frameTotal = 0;
            LinkParams = linkParams;

            result = GetResultCode();
            if (result != 0)
                return result;

            // QueryBufferInfo fills the shared fields used below: frameCount and headerLength act
            // as the buffer's lower and upper bounds, currentPosition is where reading starts and
            // blockEnd is where it stops.
            result = QueryBufferInfo(5, ref totalLength, ref currentPosition, ref blockEnd, ref blockAlignment, ref frameCount, ref headerLength);
            if (result != 0)
            {
                Shutdown();
                return result;
            }

            // Nothing queued on the remote side.
            if (totalLength == 0)
            {
                Shutdown();
                return 1009;
            }

            // Limit the block length to what the link can carry.
            if (((LINK_PARAMS_TYPE) LinkParams).chType == 10 && ((LINK_PARAMS_TYPE) LinkParams).blkLen > 960)
                ((LINK_PARAMS_TYPE) LinkParams).blkLen = 960;

            // A link for which ValidateLinkType holds is capped at 1400 bytes, and any other link
            // at 1800. The cap is then rounded down to whole frames, so 1800 with an alignment of
            // 64 becomes 28 × 64 = 1792.
            if (ValidateLinkType())
            {
                if (((LINK_PARAMS_TYPE) LinkParams).blkLen > 1400)
                    ((LINK_PARAMS_TYPE) LinkParams).blkLen = 1400;
            }
            else if (((LINK_PARAMS_TYPE) LinkParams).blkLen > 1800)
            {
                ((LINK_PARAMS_TYPE) LinkParams).blkLen = 1800;
            }

            ((LINK_PARAMS_TYPE) LinkParams).blkLen = (UInt16) (((LINK_PARAMS_TYPE) LinkParams).blkLen / blockAlignment * blockAlignment);

            // The buffer pointers must lie inside the buffer and on a frame boundary.
            result = 0;
            if (currentPosition < frameCount || currentPosition > headerLength)
                result = 2002;
            else if (blockEnd < frameCount || blockEnd > headerLength)
                result = 2002;
            else if ((currentPosition - frameCount) % blockAlignment != 0)
                result = 2002;
            else if ((blockEnd - frameCount) % blockAlignment != 0)
                result = 2002;

            if (result != 0)
            {
                Shutdown();
                return result;
            }

            result = CreateLinkFile(fileName, ".b68");
            if (result != 0)
            {
                Shutdown();
                return result;
            }

            // A read pointer past the stop pointer means the data wraps: it runs from
            // currentPosition to the buffer end, then from the buffer start to blockEnd.
            wrapped = currentPosition > blockEnd;
            position = currentPosition;
            bytesRead = 0;
            blockNumber = 1;
            framesInBlock = 0;
            frameTotal = 0;

            while (true)
            {
                // Each block is the capped length or whatever remains before the current limit,
                // which is the buffer end while wrapped and blockEnd afterwards.
                if (wrapped)
                    blockSize = headerLength - position < ((LINK_PARAMS_TYPE) LinkParams).blkLen
                        ? (UInt16) (headerLength - position)
                        : ((LINK_PARAMS_TYPE) LinkParams).blkLen;
                else
                    blockSize = blockEnd - position < ((LINK_PARAMS_TYPE) LinkParams).blkLen
                        ? (UInt16) (blockEnd - position)
                        : ((LINK_PARAMS_TYPE) LinkParams).blkLen;

                result = FetchBlock(5, blockNumber, position, ref blockSize, ref fetchState);
                // A zero result from FetchBlock still counts as a failure if LinkLimits reports a
                // nonzero status.
                if (result == 0 && LinkLimits.CurrentStatus != 0)
                    result = LinkLimits.CurrentStatus;
                if (result != 0)
                    break;

                headerOffset = (UInt16) (BaseIndex + 1 + 14 + 10);
                framesInBlock = (UInt16) (blockSize / blockAlignment);
                result = WriteHeader(blockNumber, headerOffset, blockSize, 96);
                if (result != 0)
                    break;

                frameTotal = (UInt16) (frameTotal + framesInBlock);
                bytesRead += blockSize;
                position += blockSize;

                // Continue at the start of the buffer once its end is reached.
                if (position >= headerLength)
                {
                    // With bounds 100 and 1100, currentPosition 900, blockEnd 300 and a cap of
                    // 256, block 1 is 200 bytes up to 1100 and position resets to 100. Block 2 is
                    // 200 bytes up to 300, and the loop stops after 400 bytes.
                    position = frameCount;
                    wrapped = false;
                }

                blockNumber++;

                if (!wrapped && position >= blockEnd)
                    break;
            }

            // The remote read pointer is moved to where reading stopped only after a run with no
            // errors. On failure it is left unchanged.
            if (result == 0)
                UpdateReadPointer(position, 7, 5, 5);

            // data is set even after a failure, and Shutdown runs on every path out of the loop.
            data = (String) bufferedData;
            Shutdown();

            return result;
        }
        #endregion


        #region BuildHeader

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Int16 BuildHeader(Byte command, Boolean flag, String lastField, String middleField, String firstField)
        {
            Int16 headerStart = 0;
            Int16 dataLength;
            Int16 index;
            UInt16 checksumValue;
            Byte typeFlag = 0;
            Byte options = 0;
            Byte charIndex;
            Byte fieldLength;
            Byte commandCode;

            // Fields of 3, 5 and 8 characters give a data length of 14 + 16 = 30.
            dataLength = (Int16) (14 + GetStringLength(firstField) + GetStringLength(middleField) + GetStringLength(lastField));

            headerStart = 0;
            // headerStart is passed by reference, so index takes whatever value the overload
            // leaves in it.
            BuildHeader(ref headerStart, dataLength, 83, 1);
            index = headerStart;

            lrsYFunA9LPlaceholderGuard();

            // The method returns 0 whatever the overload does.
            return 0;
        }
        #endregion
    }
}
