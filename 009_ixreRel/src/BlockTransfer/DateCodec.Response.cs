using System;
using ixreRel.NetTypes;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using TAPI3Lib;

namespace BlockTransfer
{
    partial class DateCodec
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BuildFrame(UInt16 timeout)
        {
            UInt16 index, sum, length;

            if (!FeatureFlags.FlagTester.IsFeatureEnabled(104))
                return;

            if (!ReadResponse(timeout, 238))
                return;

            PrepareTransport(Transport, 100);

            StatusCode = 1001;

            for (index = 1; index <= 14; index++)
            {
                ((byte[])Buffer)[index] = ReadStatusByte();

                if (StatusCode == 1001)
                    return;
            }

            length = Convert.ToUInt16(((byte[])Buffer)[4] * 256 + ((byte[])Buffer)[3]);

            if (length < 2 || length >= ((byte[])Buffer).Length)
            {
                StatusCode = 1002;
                return;
            }

            for (index = 1; index <= length - 14; index++)
            {
                ((byte[])Buffer)[index + 14] = ReadStatusByte();

                if (StatusCode == 1001)
                    return;
            }

            if (StatusCode != 0)
                return;

            sum = 0;

            for (index = 1; index <= length - 2; index++)
            {
                sum += ((byte[])Buffer)[index];
            }

            index = Convert.ToUInt16(((byte[])Buffer)[length] * 256 + ((byte[])Buffer)[length - 1]);

            if (index == sum)
            {
                StatusCode = 0;

                ReadFrameFields(1);

                BaseIndex = 0;
            }
            else
            {
                StatusCode = 1002;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ProcessChannel()
        {
            if (FeatureFlags.FlagTester.IsFeatureEnabled(108))
                return;

            StatusCode = 0;

            if (((LINK_PARAMS_TYPE)LinkParams).chType == 10)
            {
                HandleDirectChannel(((LINK_PARAMS_TYPE)LinkParams).timeout);
                return;
            }

            if (ValidateLinkType())
            {
                ApplyLinkSettings(((LINK_PARAMS_TYPE)LinkParams).timeout, 238, 2);
                return;
            }

            if (((LINK_PARAMS_TYPE)LinkParams).chType == 4)
                return;

            BuildFrame(((LINK_PARAMS_TYPE)LinkParams).timeout);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private UInt16 ReadWordAtOffset()
        {
            UInt16 word = Convert.ToUInt16(((byte[])Buffer)[BaseIndex] * 256 + ((byte[])Buffer)[BaseIndex + 1]);

            return word;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public UInt16 FindMatchingBlock(UInt16 address, byte channel, byte activeChannel)
        {
            UInt16 timeout, result, value;
            Boolean retry;

            result = 0;

            if (FeatureFlags.FlagTester.IsFeatureEnabled(112))
            {
                retry = StatusCode != 0;
            }
            else
            {
                result = ushort.MaxValue;

                if (!IsPollingMode())
                {
                    timeout = ((LINK_PARAMS_TYPE)LinkParams).timeout;
                    value = ushort.MaxValue;
                    StatusCode = 0;

                    if (ValidateLinkType())
                    {
                        ApplyLinkSettings(((LINK_PARAMS_TYPE)LinkParams).timeout, 238, 1);

                        if (StatusCode != 1001)
                            value = ReadWordAtOffset();

                        return value;
                    }

                    if (((LINK_PARAMS_TYPE)LinkParams).chType == 4)
                        return result;

                    SendFrame(timeout, address, 238);

                    if (StatusCode != 0)
                        return value;

                    value = ReadWordAtOffset();

                    if (value == Checksum)
                        return value;

                    Delay(1500);

                    SendFrame(100, address, 238);

                    if (StatusCode == 0)
                        value = ReadWordAtOffset();

                    return value;
                }

                retry = true;
            }

            while (retry)
            {
                ProcessChannel();

                if (StatusCode != 0)
                    return result;

                if (Frame.Marker != ushort.MaxValue
                    || Frame.Address != address
                    || Frame.SystemNo != ((LINK_PARAMS_TYPE)LinkParams).sysNo)
                {
                    StatusCode = 1002;
                }
                else
                {
                    if (((LINK_PARAMS_TYPE)LinkParams).chType != 10)
                    {
                        if (IsActive)
                        {
                            if (Frame.Channel != activeChannel)
                                StatusCode = 1002;
                        }
                        else if (channel != 0 && MinVersion >= 88 && channel != Frame.Channel)
                        {
                            StatusCode = 1002;
                        }
                    }

                    if (StatusCode == 0 && Frame.CurrentStatus != 0)
                    {
                        ResolveStatusCode();
                        return result;
                    }
                }

                retry = StatusCode != 0;
            }

            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean IsHardwareSupported()
        {
            Boolean supported;

            switch (((LINK_PARAMS_TYPE)LinkParams).hwType)
            {
                case 6:
                case 8:
                case 9:
                case 13:
                case 14:
                case 15:
                case 16:
                    supported = true;
                    break;
                default:
                    supported = false;
                    break;
            }

            return supported;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Int16 ResolveStatusCode()
        {
            byte status;

            if (!FeatureFlags.FlagTester.IsFeatureEnabled(116))
            {
                status = Frame.CurrentStatus;

                switch (status)
                {
                    case 0:
                        break;

                    case 80:
                        StatusCode = 2050;
                        break;

                    case 82:
                        StatusCode = 2045;
                        break;

                    case 83:
                        StatusCode = 2041;
                        break;

                    case 84:
                        StatusCode = 2042;
                        break;

                    case 85:
                        StatusCode = 2043;
                        break;

                    case 86:
                        StatusCode = 2044;
                        break;

                    case 87:
                        StatusCode = 2040;
                        break;

                    default:
                        StatusCode = Frame.CurrentStatus;
                        break;
                }
            }

            return StatusCode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public UInt16 ParseResponseFrame(Boolean verifyChecksum, byte attempts, UInt16 address, byte channel, byte activeChannel)
        {
            byte attempt;
            UInt16 result = 0;

            if (!FeatureFlags.FlagTester.IsFeatureEnabled(120))
            {
                if (!MatchesRoute())
                {
                    StatusCode = 2040;
                    return (UInt16)StatusCode;
                }

                result = ushort.MaxValue;

                attempt = 1;
                while (attempt <= attempts)
                {
                    result = FindMatchingBlock(address, channel, activeChannel);

                    if (attempts == 1)
                        break;

                    if (IsHwTypeSupported())
                    {
                        if (StatusCode == 0)
                        {
                            if (Frame.CurrentStatus != 0)
                                ResolveStatusCode();

                            break;
                        }
                    }
                    else if (StatusCode == 0 && Frame.CurrentStatus == 0)
                    {
                        break;
                    }

                    SendPending();

                    attempt++;
                }
            }

            if (StatusCode != 0)
                return ushort.MaxValue;

            if (!IsPollingMode() && verifyChecksum && result != Checksum)
                StatusCode = 1002;

            return result;
        }
    }
}
