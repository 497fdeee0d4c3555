/*
 * Builds and sends a framed transfer over a serial link. ProcessLinkRequest stores the link
 * parameters and loads data from a path. It then opens and configures the port, checks the
 * channel, and fills Buffer2 from PendingState with FillPayload. Finally it transmits the frame,
 * shuts the port down, and returns LinkState. BuildPacket converts text records from sourceReader
 * into fixed-layout bytes. ReleaseResources closes the shared stream, reader and writer fields.
 */
namespace LinkTransfer
{
    using System.Text;
    using System.Runtime.CompilerServices;
    using App.Framing;

    internal partial class BlockTransfer : App.Framing.FrameEncoder
    {

        [MethodImpl(MethodImplOptions.NoInlining)]
        private short BuildPacket(ref ushort length, byte mode, ref byte[] packet, ushort maxLength)
        {
            byte index;
            ushort offset, word;
            string line, field;
            uint value;
            byte[] lineBytes;
            long timestamp;
            byte[] timestampBytes;
            UTF8Encoding encoding;

            offset = 0;
            encoding = new UTF8Encoding();

            if (mode == 30)
            {
                while (true)
                {
                    line = (string)ReadLineFrom(sourceReader);
                    // End of input ends the loop normally, and length reports what has been filled
                    // so far.
                    if (line == null)
                    {
                        break;
                    }
                    // Lines that are empty or do not start with '*' are skipped until a record
                    // header is found.
                    if (StringEquals(line, "") || GetCharAt4(line, 0) != '*')
                    {
                        continue;
                    }

                    field = "";
                    // Copies at most 63 characters after the leading '*'. It stops after the
                    // closing '*', which stays in field.
                    for (index = 1; index < 64 && index < GetStringLength4(line); index++)
                    {
                        field = (string)ConcatTwo(field, (object)GetCharAt4(line, index));
                        if (GetCharAt4(line, index) == '*')
                        {
                            break;
                        }
                    }

                    lineBytes = (byte[])GetEncodedBytes(encoding, field);
                    // In UTF-8, byte 42 is '*', so the copy ends at the closing marker. Bytes
                    // after it in the 64-byte slot keep whatever packet already held.
                    for (index = 0; index < 64 && index < lineBytes.Length; index++)
                    {
                        packet[offset + index] = lineBytes[index];
                        if (lineBytes[index] == 42)
                        {
                            break;
                        }
                    }
                    // The slot width is fixed, so the next field always starts 64 bytes after the
                    // name, whatever the name's length.
                    offset += 64;

                    line = (string)ReadLineFrom(sourceReader);
                    // The data line must be exactly 47 characters, because the fields below are
                    // read at fixed columns. The columns skip one separator character between
                    // fields.
                    if (line == null || GetStringLength4(line) != 47)
                    {
                        return 2023;
                    }

                    try
                    {
                        field = (string)GetSubstring(line, 0, 10);
                        timestamp = ParseInt64(field);
                        timestampBytes = (byte[])GetInt64Bytes(timestamp);
                        // Only the first five bytes of the timestamp's byte array are kept.
                        for (index = 0; index < 5; index++)
                        {
                            packet[offset + index] = timestampBytes[index];
                        }
                        offset += 5;

                        field = (string)GetSubstring(line, 11, 3);
                        packet[offset++] = ParseByte(field);

                        field = (string)GetSubstring(line, 15, 3);
                        word = ParseUInt16(field);
                        // Written low byte first. For example, 300 becomes 44 then 1.
                        packet[offset++] = (byte)(word % 256);
                        packet[offset++] = (byte)(word / 256);

                        field = (string)GetSubstring(line, 19, 5);
                        value = ParseUInt32(field);
                        // The four bytes go least significant first. For example, 70000 becomes
                        // 112, 17, 1, 0.
                        packet[offset++] = (byte)(value & 255u);
                        packet[offset++] = (byte)(value >> 8 & 255u);
                        packet[offset++] = (byte)(value >> 16 & 255u);
                        packet[offset++] = (byte)(value >> 24 & 255u);

                        field = (string)GetSubstring(line, 25, 2);
                        packet[offset++] = ParseByte(field);

                        field = (string)GetSubstring(line, 28, 1);
                        packet[offset++] = ParseByte(field);

                        field = (string)GetSubstring(line, 30, 3);
                        packet[offset++] = ParseByte(field);

                        field = (string)GetSubstring(line, 34, 3);
                        packet[offset++] = ParseByte(field);

                        field = (string)GetSubstring(line, 38, 3);
                        packet[offset++] = ParseByte(field);

                        field = (string)GetSubstring(line, 42, 3);
                        packet[offset++] = ParseByte(field);

                        field = (string)GetSubstring(line, 46, 1);
                        packet[offset++] = ParseByte(field);
                    }
                    catch
                    {
                        // Any parse or substring failure aborts the whole build. Bytes already
                        // written for this record stay in packet.
                        return 2004;
                    }

                    // The limit is checked only after a full record, so the loop stops once offset
                    // reaches maxLength.
                    if (offset >= maxLength)
                    {
                        break;
                    }
                }
            }

            length = offset;
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short ExecuteRequest(ixreRel.NetTypes.LINK_PARAMS_TYPE linkParams, string path, ref uint count, byte mode)
        {
            short result;

            result = ProcessLinkRequest(linkParams, path, ref count, mode);
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReleaseResources()
        {
            // Closes each of the four shared resources in turn: the source stream and its reader,
            // then the output stream and its writer.
            CloseStream(sourceStream);
            CloseReader(sourceReader);
            CloseStream(outputStream);
            CloseBinaryWriter(outputWriter);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void FillPayload()
        {
            short index, offset, payloadLength;
            ushort checksum;

            // While feature 732 is present, Buffer2 is left untouched.
            if (FeatureFlags.FeatureFlags.HasFeature(732))
            {
                return;
            }

            offset = 0;
            // PendingState[1] holds an entry count of 23 bytes each, plus 2 leading bytes. For
            // example, a count of 3 gives 2 + 69 = 71 bytes.
            payloadLength = (short)(2 + ((byte[])PendingState)[1] * 23);

            // WriteHeader advances offset by reference, so the payload is copied right after the
            // header.
            WriteHeader(ref offset, payloadLength, 42, 1);

            for (index = 0; index < payloadLength; index++)
            {
                ((byte[])Buffer2)[offset + index] = ((byte[])PendingState)[index];
            }
            offset += payloadLength;

            // The checksum is written directly after the payload, at the offset reached by the
            // copy.
            checksum = ComputeChecksum2(payloadLength);

            WriteUInt16(offset, checksum);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short ProcessLinkRequest(ixreRel.NetTypes.LINK_PARAMS_TYPE linkParams, string path, ref uint count, byte mode)
        {
            short loadResult, result;
            bool ok;

            // When feature 736 is present, nothing is loaded or sent, and 1003 is returned.
            if (!FeatureFlags.FeatureFlags.HasFeature(736))
            {
                // LinkParams is set before loading, so the later calls read sysNo and maxRetry
                // from this request.
                LinkParams = linkParams;
                loadResult = LoadUsers(path, mode);

                // A nonzero load result is returned unchanged, and the port is never opened.
                if (loadResult == 0)
                {
                    if (OpenPort())
                    {
                        // A configuration failure and an inactive channel both report 1003. An
                        // OpenPort failure reports 2017.
                        ok = ConfigureSerial(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, false);

                        if (ok)
                        {
                            ok = IsChannelActive(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, true);

                            if (ok)
                            {
                                // The payload is filled before the link parameters are applied and
                                // the frame is sent.
                                FillPayload();

                                ApplyLinkParams();

                                TransmitFrame(true, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 42, 0, 1);

                                ShutdownPort();

                                // On success the caller gets LinkState as left by the
                                // transmission, not a fixed code.
                                result = LinkState;
                            }
                            else
                            {
                                result = 1003;
                            }
                        }
                        else
                        {
                            result = 1003;
                        }
                    }
                    else
                    {
                        result = 2017;
                    }
                }
                else
                {
                    result = loadResult;
                }
            }
            else
            {
                result = 1003;
            }
            return result;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public short QueryStatus(ixreRel.NetTypes.LINK_PARAMS_TYPE linkParams, string path, ref ushort first, ref ushort second)
        {
            short result = 0;

            return result;
        }

    }
}
