using System;
using System.Runtime.CompilerServices;

namespace LinkProtocol
{
    internal partial class LinkSession : BlockTransfer.DateCodec
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteHeader(ushort command)
        {
            if (FeatureFlags.FeatureFlags.IsFeatureEnabled(492))
                return;

            short offset = 0;
            short length = 7;
            WriteFrame(command, length, ref offset);

            if (command == 41)
            {
                ushort dateCode = wIsnksyFpN(startDate);
                Buffer2[offset] = (byte)(dateCode / 256);
                Buffer2[offset + 1] = (byte)(dateCode % 256);

                dateCode = wIsnksyFpN(endDate);
                if (LinkParams.sysId == 2 && dateCode == 0)
                    dateCode = 65535;
                Buffer2[offset + 2] = (byte)(dateCode / 256);
                Buffer2[offset + 3] = (byte)(dateCode % 256);
            }
            else
            {
                Buffer2[offset] = 0;
                Buffer2[offset + 1] = 0;
                Buffer2[offset + 2] = 0;
                Buffer2[offset + 3] = 0;
            }

            Buffer2[offset + 4] = (byte)(LinkParams.blkLen / 256);
            Buffer2[offset + 5] = (byte)(LinkParams.blkLen % 256);
            Buffer2[offset + 6] = statusCode;

            ushort checksum = ComputeChecksum(length);
            Buffer2[offset + 7] = (byte)(checksum / 256);
            Buffer2[offset + 8] = (byte)(checksum % 256);
            Buffer2[offset + 9] = 255;
            Buffer2[offset + 10] = 255;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteBlockData(ushort command, byte accessMode)
        {
            if (FeatureFlags.FeatureFlags.IsFeatureEnabled(496))
                return;

            byte fill = 0;
            if (accessMode != 1)
            {
                accessMode = 0;
                if (LinkParams.clearPW)
                {
                    if (LinkParams.sysId != 1
                        || Retries == 5 || Retries == 6 || Retries == 7 || Retries == 8)
                        accessMode = 2;
                }
            }

            WriteHeader(ref fill);

            for (byte i = 0; i < BaseOffset - 1; i++)
                Buffer2[i] = fill;

            Buffer2[BaseOffset - 1] = 221;
            Buffer2[BaseOffset] = 10;
            Buffer2[BaseOffset + 1] = (byte)command;
            Buffer2[BaseOffset + 2] = (byte)(channelIndex / 256);
            Buffer2[BaseOffset + 3] = (byte)(channelIndex % 256);
            Buffer2[BaseOffset + 4] = 0;
            Buffer2[BaseOffset + 5] = accessMode;
            Buffer2[BaseOffset + 6] = (byte)(LinkParams.blkLen / 256);
            Buffer2[BaseOffset + 7] = (byte)(LinkParams.blkLen % 256);

            ushort sum = 0;
            for (byte i = 0; i < 8; i++)
                sum += Buffer2[BaseOffset + i];

            Buffer2[BaseOffset + 8] = (byte)(sum / 256);
            Buffer2[BaseOffset + 9] = (byte)(sum % 256);
            FrameLength = (short)(BaseOffset + 10);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WaitBeforeRetry()
        {
            switch (LinkParams.chType)
            {
                case 3:
                    EuWL8cTnCQ17g06j4s3(2);
                    break;
                case 5:
                    EuWL8cTnCQ17g06j4s3(210);
                    break;
                case 6:
                case 11:
                    EuWL8cTnCQ17g06j4s3(150);
                    break;
                case 8:
                    EuWL8cTnCQ17g06j4s3(100);
                    break;
                default:
                    EuWL8cTnCQ17g06j4s3(1000);
                    break;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ResetState()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ResetSession()
        {
            ResetState();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private ushort GetTimeoutValue()
        {
            if (LinkParams.chType == 6)
                return 220;
            return 100;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FlushPending()
        {
            SendPending();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnIdle()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteFrame(ushort command, bool withChecksum)
        {
            if (!FeatureFlags.FeatureFlags.IsFeatureEnabled(500))
                return;

            byte fill = 0;
            WriteHeader(ref fill);

            for (byte i = 0; i < BaseOffset - 1; i++)
                Buffer2[i] = fill;

            Buffer2[BaseOffset - 1] = 221;
            Buffer2[BaseOffset] = 0;
            Buffer2[BaseOffset + 1] = 0;
            Buffer2[BaseOffset + 2] = 0;
            Buffer2[BaseOffset + 3] = 0;
            FrameLength = (short)(BaseOffset + 4);

            if (withChecksum)
            {
                Buffer2[BaseOffset] = (byte)(Checksum / 256);
                Buffer2[BaseOffset + 1] = (byte)(Checksum % 256);
                Buffer2[BaseOffset + 2] = 170;
            }

            if (command == 41)
                return;
            if (LinkParams.chType == 4)
                return;

            EuWL8cTnCQ17g06j4s3(1000);
            SendPending();

            if (LinkParams.chType != 6 && StatusCode == 0 && Retries == 7)
                OnIdle();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ClearFlags()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void NoOpStep()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte ReadByte()
        {
            IRadk4y3td = 25;
            StatusCode = 1001;
            if (baudRate < lbodM2SpDo)
            {
                IRadk4y3td = Buffer[baudRate];
                baudRate++;
                StatusCode = 0;
            }
            return IRadk4y3td;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool ValidateCrc()
        {
            byte high = ReadByte();
            if (StatusCode != 0)
                return false;

            byte low = ReadByte();
            if (StatusCode != 0)
                return false;

            crcValue = (ushort)(high * 256 + low);
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ProcessLinkState()
        {
            if (FeatureFlags.FeatureFlags.IsFeatureEnabled(504))
                return;
            if (!ValidateCrc())
                return;

            if (crcValue == 0)
            {
                Retries = ReadByte();
                if (StatusCode != 0)
                    return;
                if (!ValidateCrc())
                    return;
            }

            baseOffset = crcValue;
            if (!ValidateCrc())
                return;

            currentBlockLen = crcValue;
            if (!ValidateCrc())
                return;

            channelIndex = crcValue;
            mode = ReadByte();
            if (StatusCode != 0)
                return;

            if (baseOffset < 9)
                baseOffset = 0;
            else
                baseOffset -= 9;
        }
    }
}
