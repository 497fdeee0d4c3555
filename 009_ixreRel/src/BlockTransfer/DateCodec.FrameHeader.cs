/*
 * Builds and checks the header of an outgoing frame in the shared byte array Buffer2, using the
 * hardware type, channel type, system number, system id and via flag from LinkParams. WriteFrame
 * first calls WriteHeader, which sets BaseOffset to 20 and picks the fill byte. It then writes the
 * preamble and a 25-byte header from BaseOffset, and stores the data start and total frame length.
 * ComputeChecksum reads the same bytes from BaseOffset, so it must run after the header and
 * payload are in place. Feature flags gate several steps, and a disabled flag 40 or 44 makes its
 * method return without writing anything.
 */
namespace BlockTransfer
{
    internal partial class DateCodec
    {
        /// <summary>
        /// Indique si le type de matériel fait partie de la famille étendue
        /// </summary>
        public bool IsExtendedHardware()
        {
            byte hwType = ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType;

            // With flag 36 disabled, eight extra hardware types count as extended; with it
            // enabled, only types 13 to 16 and the IsSpecialHardware result do.
            if (!FeatureFlags.FeatureFlags.IsFeatureEnabled(36))
            {
                if (hwType == 12 || hwType == 4 || hwType == 5 || hwType == 7 ||
                    hwType == 10 || hwType == 11 || hwType == 8 || hwType == 9)
                {
                    return true;
                }
            }

            if (hwType == 13 || hwType == 14 || hwType == 15 || hwType == 16)
            {
                return true;
            }

            return IsSpecialHardware();
        }

        /// <summary>
        /// Indique si le type de matériel est pris en charge
        /// </summary>
        public bool IsHwTypeSupported()
        {
            byte hwType = ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType;

            // Types 8 and 9 pass here and also count as extended when flag 36 is off, while 13 to
            // 16 pass both checks in every case.
            return hwType == 8 || hwType == 9 || hwType == 13 ||
                   hwType == 14 || hwType == 15 || hwType == 16;
        }

        /// <summary>
        /// Initialisation de l'en-tête à 20 et choix de l'octet de remplissage
        /// </summary>
        public void WriteHeader(ref byte fillByte)
        {
            if (!FeatureFlags.FeatureFlags.IsFeatureEnabled(40))
            {
                return;
            }

            if (IsExtendedHardware())
            {
                ValidateLinkType();
            }

            // This gives a fixed 20-byte preamble: WriteFrame fills bytes 0 to 18 with the fill
            // byte and puts 221 at byte 19.
            BaseOffset = 20;

            // The system number is cut to its low byte when used as the fill; any other case uses
            // 238.
            if (ValidateLinkType() || ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 5)
            {
                fillByte = (byte)((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo;
            }
            else
            {
                fillByte = 238;
            }
        }

        /// <summary>
        /// Somme des octets de la trame
        /// </summary>
        /// <returns></returns>
        public ushort ComputeChecksum(short payloadLength)
        {
            ushort sum;
            short count;

            sum = 0;
            // Sums the 25 header bytes plus the payload but not the 4 trailing bytes counted in
            // the frame size; for example, payloadLength 10 sums 35 bytes, from BaseOffset to
            // BaseOffset+34, with the ushort total wrapping past 65535.
            count = (short)(25 + payloadLength);
            for (short index = 0; index < count; index++)
            {
                sum += ((byte[])Buffer2)[BaseOffset + index];
            }

            // The sum is also kept in Checksum for later use.
            Checksum = sum;
            return sum;
        }

        /// <summary>
        /// Construction de l'en-tête de la trame
        /// </summary>
        public void WriteFrame(ushort dataLength, short payloadLength, ref short dataOffset)
        {
            byte fillByte;
            short frameSize;

            if (!FeatureFlags.FeatureFlags.IsFeatureEnabled(44))
            {
                return;
            }

            fillByte = 0;
            // Header 25 plus payload plus a 4-byte trailer; for example, payload 300 gives 329,
            // written below as the bytes 1 and 73.
            frameSize = (short)(25 + payloadLength + 4);
            // If flag 40 is off, WriteHeader returns at once, so fillByte stays 0 and BaseOffset
            // keeps whatever value it already had.
            WriteHeader(ref fillByte);

            for (short index = 0; index < BaseOffset - 1; index++)
            {
                ((byte[])Buffer2)[index] = fillByte;
            }

            ((byte[])Buffer2)[BaseOffset - 1] = 221;
            ((byte[])Buffer2)[(int)BaseOffset] = (byte)((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo;
            ((byte[])Buffer2)[BaseOffset + 1] = (byte)dataLength;
            ((byte[])Buffer2)[BaseOffset + 2] = (byte)(frameSize / 256);
            ((byte[])Buffer2)[BaseOffset + 3] = (byte)(frameSize % 256);

            // Clears header bytes BaseOffset+4 to BaseOffset+24 before the fields below are set.
            for (short index = 0; index < 21; index++)
            {
                ((byte[])Buffer2)[BaseOffset + 4 + index] = 0;
            }

            ((byte[])Buffer2)[BaseOffset + 16] = 0;
            ((byte[])Buffer2)[BaseOffset + 17] = 0;
            ((byte[])Buffer2)[BaseOffset + 18] = 0;
            ((byte[])Buffer2)[BaseOffset + 19] = 96;
            ((byte[])Buffer2)[BaseOffset + 20] = 0;

            // Byte BaseOffset+20 is built as a sum of bit values from the channel type: types 2
            // and 8 both add 2, types 6 and 11 both add 32, and unlisted types add nothing. For
            // example, chType 1 with viaF 1 gives 4 + 128 = 132.
            switch (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType)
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
                default:
                    break;
            }

            if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).viaF == 1)
            {
                ((byte[])Buffer2)[BaseOffset + 20] = (byte)(((byte[])Buffer2)[BaseOffset + 20] + 128);
            }

            // StatusByte keeps a copy of the finished flag byte.
            StatusByte = ((byte[])Buffer2)[BaseOffset + 20];

            // sysId 1 gives 10 and sysId 2 gives 51, with 0 otherwise, but a system number of 0
            // overrides this with 255.
            switch (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysId)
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

            if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo == 0)
            {
                ((byte[])Buffer2)[BaseOffset + 21] = 255;
            }

            ((byte[])Buffer2)[BaseOffset + 22] = 0;
            ((byte[])Buffer2)[BaseOffset + 23] = 0;

            // The hardware type is copied to BaseOffset+22 only for via frames; otherwise that
            // byte stays 0.
            if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).viaF == 1)
            {
                ((byte[])Buffer2)[BaseOffset + 22] = ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType;
            }

            /// <summary>
            /// Départ des données (position sur la trame)
            /// </summary>
            dataOffset = (short)(BaseOffset + 25);
            // This is the total bytes from buffer start to the end of the trailer; for example,
            // BaseOffset 20 and payload 10 give 59.
            FrameLength = (short)(BaseOffset + 25 + payloadLength + 4);
        }

        /// <summary>
        /// Code de résultat de la liaison (0 si la liaison est valide)
        /// </summary>
        public short GetResultCode()
        {
            // This failure returns 2017 without calling Shutdown, which runs only when one of the
            // two link checks fails.
            if (!DNH1IQGoR())
            {
                return 2017;
            }

            if (CheckLinkParams(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, false) &&
                CheckChannelType(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, true))
            {
                return 0;
            }

            Shutdown();
            return 1003;
        }

        public bool CheckChannelType(ushort sysNo, bool compact)
        {
            bool rejected;

            // StatusCode is reset to 0 before the channel type is checked.
            StatusCode = 0;
            rejected = ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 2 &&
                       ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 1;

            return !rejected;
        }

        public void ForwardToTransport(int value)
        {
            yiJlofW27poNRgWQNS(Transport, value);
        }

        public byte ReadStatusByte()
        {
            byte statusByte;

            try
            {
                // On success StatusCode is cleared and only the low byte of the result is
                // returned, so 0x1234 yields 0x34.
                int result = dUgyIwJO3cFQZqgeNT(Transport);
                StatusCode = 0;
                statusByte = (byte)result;
            }
            catch
            {
                // Any exception from the transport read is absorbed: StatusCode becomes 0x3e9 and
                // the caller gets 0xff instead of an error.
                StatusCode = 0x3e9;
                statusByte = 0xff;
            }

            return statusByte;
        }
    }
}
