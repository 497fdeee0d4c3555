using System.Runtime.CompilerServices;
using ixreRel;

namespace App.Framing
{
    internal partial class FrameEncoder
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CheckHardwareType()
        {
            var hwType = ((NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType;
            if (!FeatureFlags.FeatureFlags.HasFeature(36))
            {
                if (hwType == 12)
                {
                    return true;
                }
                if (hwType == 4 || hwType == 5 || hwType == 7 || hwType == 10 || hwType == 11 || hwType == 8 || hwType == 9)
                {
                    return true;
                }
            }
            return hwType == 13 || hwType == 14 || hwType == 15 || hwType == 16 || IsNotTypeSix();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CheckSpecialHardware()
        {
            var hwType = ((NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType;
            return hwType == 8 || hwType == 9 || hwType == 13 || hwType == 14 || hwType == 15 || hwType == 16;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteHeader(ref byte preamble)
        {
            if (!FeatureFlags.FeatureFlags.HasFeature(40))
            {
                return;
            }

            if (CheckHardwareType())
            {
                ValidateLinkType();
            }

            BaseOffset = 20;

            if (!ValidateLinkType() && ((NetTypes.LINK_PARAMS_TYPE)LinkParams).chType != 5)
            {
                preamble = 238;
            }
            else
            {
                preamble = (byte)((NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ushort ComputeChecksum(short dataLength)
        {
            ushort sum = 0;

            short count = (short)(25 + dataLength);

            for (short i = 0; i < count; i++)
            {
                sum += ((byte[])Buffer2)[BaseOffset + i];
            }

            Checksum = sum;

            return sum;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteBody(ushort command, short dataLength, ref short headerLength)
        {
            if (!FeatureFlags.FeatureFlags.HasFeature(44))
            {
                return;
            }

            byte preamble = 0;
            short frameLength = (short)(25 + dataLength + 4);
            WriteHeader(ref preamble);

            short y = 0;
            while (y < BaseOffset - 1)
            {
                ((byte[])Buffer2)[(int)y] = preamble;
                y++;
            }

            ((byte[])Buffer2)[BaseOffset - 1] = 221;
            ((byte[])Buffer2)[(int)BaseOffset] = (byte)((NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo;
            ((byte[])Buffer2)[BaseOffset + 1] = (byte)command;
            ((byte[])Buffer2)[BaseOffset + 2] = (byte)(frameLength / 256);
            ((byte[])Buffer2)[BaseOffset + 3] = (byte)(frameLength % 256);

            y = 0;
            while (y < 21)
            {
                ((byte[])Buffer2)[BaseOffset + 4 + y] = 0;
                y++;
            }

            ((byte[])Buffer2)[BaseOffset + 16] = 0;
            ((byte[])Buffer2)[BaseOffset + 17] = 0;
            ((byte[])Buffer2)[BaseOffset + 18] = 0;
            ((byte[])Buffer2)[BaseOffset + 19] = 96;
            ((byte[])Buffer2)[BaseOffset + 20] = 0;

            byte channelType = ((NetTypes.LINK_PARAMS_TYPE)LinkParams).chType;
            switch (channelType)
            {
                case 1:
                    ((byte[])Buffer2)[BaseOffset + 20] = (byte)(((byte[])Buffer2)[BaseOffset + 20] + 4);
                    break;
                case 2:
                    ((byte[])Buffer2)[BaseOffset + 20] = (byte)(((byte[])Buffer2)[BaseOffset + 20] + 2);
                    break;
                case 3:
                    ((byte[])Buffer2)[BaseOffset + 20] = (byte)(((byte[])Buffer2)[BaseOffset + 20] + 1);
                    break;
                case 4:
                    ((byte[])Buffer2)[BaseOffset + 20] = (byte)(((byte[])Buffer2)[BaseOffset + 20] + 8);
                    break;
                case 5:
                    ((byte[])Buffer2)[BaseOffset + 20] = (byte)(((byte[])Buffer2)[BaseOffset + 20] + 16);
                    break;
                case 6:
                    ((byte[])Buffer2)[BaseOffset + 20] = (byte)(((byte[])Buffer2)[BaseOffset + 20] + 32);
                    break;
                case 8:
                    ((byte[])Buffer2)[BaseOffset + 20] = (byte)(((byte[])Buffer2)[BaseOffset + 20] + 2);
                    break;
                case 11:
                    ((byte[])Buffer2)[BaseOffset + 20] = (byte)(((byte[])Buffer2)[BaseOffset + 20] + 32);
                    break;
            }

            if (((NetTypes.LINK_PARAMS_TYPE)LinkParams).viaF == 1)
            {
                ((byte[])Buffer2)[BaseOffset + 20] = (byte)(((byte[])Buffer2)[BaseOffset + 20] + 128);
            }

            CachedByte = ((byte[])Buffer2)[BaseOffset + 20];

            byte systemId = ((NetTypes.LINK_PARAMS_TYPE)LinkParams).sysId;
            switch (systemId)
            {
                case 1:
                    ((byte[])Buffer2)[BaseOffset + 21] = 10;
                    break;
                case 2:
                    ((byte[])Buffer2)[BaseOffset + 21] = 51;
                    break;
                default:
                    ((byte[])Buffer2)[BaseOffset + 21] = 0;
                    break;
            }

            if (((NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo == 0)
            {
                ((byte[])Buffer2)[BaseOffset + 21] = 255;
            }

            ((byte[])Buffer2)[BaseOffset + 22] = 0;
            ((byte[])Buffer2)[BaseOffset + 23] = 0;

            if (((NetTypes.LINK_PARAMS_TYPE)LinkParams).viaF == 1)
            {
                ((byte[])Buffer2)[BaseOffset + 22] = ((NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType;
            }

            headerLength = (short)(BaseOffset + 25);
            Length = (short)(BaseOffset + 25 + dataLength + 4);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short ValidateRequest()
        {
            if (!OpenPort())
            {
                return 2017;
            }

            if (ConfigureSerial(((NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, false))
            {
                if (IsChannelActive(((NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, true))
                {
                    return 0;
                }
                ShutdownPort();
                return 1003;
            }

            ShutdownPort();
            return 1003;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsChannelActive(ushort systemNumber, bool strict)
        {
            LinkState = 0;
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SendToSource(int baudRate)
        {
            SetBaudRate(Transport, baudRate);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte ReadStatusByte()
        {
            byte result;

            try
            {
                int value = SerialReadByte(Transport);

                LinkState = 0;

                result = (byte)value;
            }
            catch
            {
                LinkState = 1001;
                result = byte.MaxValue;
            }

            return result;
        }
    }
}
