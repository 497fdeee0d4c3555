/*
 * Builds request frames and sends them over the link. Each framed request stores the link
 * parameters, validates them, writes a header and payload into Buffer2, and appends a checksum
 * right after the payload. It then applies the parameters, transmits with the configured retry
 * count, shuts the port and returns LinkState. The two record-fetch methods build a remote file
 * path instead and hand it to ExecuteTransfer. Each method's setup runs only when its own
 * FeatureFlags check returns false.
 */
using System.Runtime.CompilerServices;
using App.Framing;
using static ixreRel.NetTypes;

namespace LinkTransfer
{
    internal partial class BlockTransfer : FrameEncoder
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short BuildRequestFrame(LINK_PARAMS_TYPE parameters, byte command, string number, byte type, byte mode, string data)
        {
            short index;
            short length = 0;
            short offset = 0;
            byte dataLength = 0;
            string paddedNumber = null;
            if (!FeatureFlags.FeatureFlags.HasFeature(700))
            {
                LinkParams = parameters;
                short status = ValidateRequest();
                if (status != 0)
                {
                    return status;
                }
                // The payload is 14 fixed bytes (command, a 10-digit number, type, mode and data
                // length) plus the data bytes, so 5 data characters give a length of 19.
                length = 14;
                dataLength = (byte)data.Length;
                length += dataLength;
                BuildHeader(ref offset, length, 22, 1);
                ((byte[])Buffer2)[offset] = command;
                paddedNumber = number;
                // Left-pads the number with zeros to 10 characters, so "123" becomes "0000000123";
                // a longer number is left as is, and only its first 10 characters are copied
                // below.
                for (index = (byte)paddedNumber.Length; index < 10; index++)
                {
                    paddedNumber = "0" + paddedNumber;
                }
            }
            // Each character is cast to a byte, so only the low 8 bits of each char reach the
            // frame.
            for (index = 0; index < 10; index++)
            {
                ((byte[])Buffer2)[offset + 1 + index] = (byte)paddedNumber[index];
            }
            ((byte[])Buffer2)[offset + 11] = type;
            ((byte[])Buffer2)[offset + 12] = mode;
            ((byte[])Buffer2)[offset + 13] = dataLength;
            for (index = 0; index < dataLength; index++)
            {
                ((byte[])Buffer2)[offset + 14 + index] = (byte)data[index];
            }
            // Moves offset past the payload so the checksum is written directly after it; the
            // checksum is computed from the payload length.
            offset += length;
            ushort checksum = ComputeChecksum2(length);
            WriteUInt16(offset, checksum);
            ApplyLinkParams();
            // The code 22 passed here matches the one given to BuildHeader for this frame.
            TransmitFrame(true, ((LINK_PARAMS_TYPE)LinkParams).maxRetry, 22, 0, 1);
            ShutdownPort();
            // LinkState carries the outcome of TransmitFrame back to the caller.
            return LinkState;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short ReadResponseCode(LINK_PARAMS_TYPE parameters)
        {
            short length = 0;
            short offset = 0;
            if (!FeatureFlags.FeatureFlags.HasFeature(704))
            {
                LinkParams = parameters;
                short status = ValidateRequest();
                if (status != 0)
                {
                    return status;
                }
                // length stays 0, so this sends a header-only frame with code 254 and a checksum
                // over an empty payload.
                BuildHeader(ref offset, length, 254, 1);
            }
            offset += length;
            ushort checksum = ComputeChecksum2(length);
            WriteUInt16(offset, checksum);
            ApplyLinkParams();
            TransmitFrame(true, ((LINK_PARAMS_TYPE)LinkParams).maxRetry, 254, 0, 1);
            ShutdownPort();
            return LinkState;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short WriteRecordBytes(LINK_PARAMS_TYPE parameters, byte selector, ref ushort value)
        {
            short length = 0;
            short offset = 0;
            byte command = 0;
            if (!FeatureFlags.FeatureFlags.HasFeature(708))
            {
                LinkParams = parameters;
                short status = ValidateRequest();
                if (status != 0)
                {
                    return status;
                }
                length = 1;
                // Selector 1 sends command 100 and selector 2 sends command 101; any other
                // selector returns 2054 before anything is built or sent.
                switch (selector)
                {
                    case 1:
                        command = 100;
                        break;
                    case 2:
                        command = 101;
                        break;
                    default:
                        return 2054;
                }
            }
            BuildHeader(ref offset, length, 22, 1);
            ((byte[])Buffer2)[offset] = command;
            offset += length;
            ushort checksum = ComputeChecksum2(length);
            WriteUInt16(offset, checksum);
            ApplyLinkParams();
            TransmitFrame(true, ((LINK_PARAMS_TYPE)LinkParams).maxRetry, 22, 0, 1);
            ShutdownPort();
            // The reply is parsed only on success; otherwise value keeps whatever the caller
            // passed in.
            if (LinkState == 0)
            {
                short position = (short)(FrameOffset + 1 + 14);
                // Reads two reply bytes low byte first, for example 0x34 then 0x12 give 52 + 18 *
                // 256 = 4660 (0x1234).
                value = (ushort)(((byte[])Buffer)[position] + ((byte[])Buffer)[position + 1] * 256);
            }
            return LinkState;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short FetchFpRecord(LINK_PARAMS_TYPE parameters, string basePath, byte level, string fileName)
        {
            string folder = null;
            string directory = null;
            uint size = 0;
            if (!FeatureFlags.FeatureFlags.HasFeature(712))
            {
                if (!IsValidLevel(level))
                {
                    return 2027;
                }
                // A valid name has 27 characters: a 23-character stem, one separator at index 23
                // that is skipped, and a 3-character extension.
                if (fileName.Length != 27)
                {
                    return 2020;
                }
                // The folder is "fp_" plus the level padded by PadNumber, then "/"; the directory
                // is the fixed media path followed by that folder.
                folder = "fp_" + PadNumber(level, 2) + "/";
                directory = "/media/disk/fp/" + folder;
            }
            string name = fileName.Substring(0, 23);
            string extension = fileName.Substring(24, 3);
            // Produces basePath + folder + stem + "." + extension, with the separator always
            // replaced by a dot.
            string remotePath = string.Concat(new string[] { basePath, folder, name, ".", extension });
            // Passes 23 here, where FetchFcRecord passes 24; the remaining arguments are the
            // pieces of the path built above.
            short result = ExecuteTransfer(parameters, remotePath, 23, folder, directory, name, extension, ref size, true);
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short FetchFcRecord(LINK_PARAMS_TYPE parameters, string basePath, byte level, string fileName)
        {
            string folder = null;
            string directory = null;
            string name = null;
            uint size = 0;
            if (!FeatureFlags.FeatureFlags.HasFeature(716))
            {
                if (!IsValidLevel(level))
                {
                    return 2027;
                }
                if (fileName.Length != 27)
                {
                    return 2020;
                }
                folder = "fc_" + PadNumber(level, 2) + "/";
                directory = "/media/disk/fc/" + folder;
                name = fileName.Substring(0, 23);
            }
            string extension = fileName.Substring(24, 3);
            // A file with the extension "new" is refused with 2024 before any transfer starts.
            if (extension == "new")
            {
                return 2024;
            }
            string remotePath = string.Concat(new string[] { basePath, folder, name, ".", extension });
            short result = ExecuteTransfer(parameters, remotePath, 24, folder, directory, name, extension, ref size, true);
            return result;
        }
    }
}
