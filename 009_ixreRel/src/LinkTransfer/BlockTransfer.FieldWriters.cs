/*
 * Builds and sends small outbound frames over the link. The public writers store the given link
 * parameters, check the request, let BuildHeader lay down a header in Buffer2 with a per-method
 * command code, write a fixed-layout payload after it, append a 16-bit checksum over the payload,
 * then transmit with the configured retry count and shut the port down. Results come back through
 * the shared LinkState field, and EncodeWordBlock also reads a two-byte reply out of Buffer. The
 * static members at the end are thin typed wrappers over string, text, stream, encoding and clock
 * operations that take and return object.
 */
#pragma warning disable IDE0130
namespace LinkTransfer {
#pragma warning restore IDE0130
    using LinkTransfer;
    internal partial class BlockTransfer : App.Framing.FrameEncoder {
        /// <summary>
        /// Sends a count byte followed by up to 100 32-bit words. It returns early with an error
        /// status, or returns LinkState after the transmit, and passes a 16-bit reply value back
        /// through response.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short EncodeWordBlock(ixreRel.NetTypes.LINK_PARAMS_TYPE linkParams, byte count, uint[] words, ref ushort response) {
            short status;
            short offset = 0;
            short length = 0;
            short index = 0;
            ushort checksum;
            uint word;
            if (!FeatureFlags.FeatureFlags.HasFeature(816))
            {
                // Response is cleared first so that every early error return leaves it at zero.
                response = 0;
                // A count above 100 is rejected before LinkParams is assigned or anything is
                // written to Buffer2.
                if (count > 100)
                {
                    return 2054;
                }

                LinkParams = linkParams;
                status = ValidateRequest();
                if (status != 0)
                {
                    return status;
                }

                // The payload is one count byte plus four bytes per word. For example, count 3
                // gives 4 * 3 + 1 = 13 bytes.
                length = (short)(4 * count + 1);
                BuildHeader(ref offset, length, 59, 1);
                // Index starts at the payload offset that BuildHeader leaves, so the count byte
                // comes first and the words follow it.
                index = offset;
                ((byte[])Buffer2)[index++] = count;
            }

            // Each word is stored least significant byte first. For example, 0x12345678 becomes
            // the bytes 78 56 34 12.
            for (byte i = 0; i < count; i++)
            {
                word = words[i];
                ((byte[])Buffer2)[index++] = (byte)(word & 255u);
                ((byte[])Buffer2)[index++] = (byte)(word >> 8 & 255u);
                ((byte[])Buffer2)[index++] = (byte)(word >> 16 & 255u);
                ((byte[])Buffer2)[index++] = (byte)(word >> 24 & 255u);
            }

            // The checksum is computed only after the payload is filled in. Offset is then
            // advanced by length so the checksum lands directly after the last payload byte.
            checksum = ComputeChecksum2(length);
            offset += length;
            WriteUInt16(offset, checksum);
            ApplyLinkParams();
            // The command code passed here matches the one given to BuildHeader, and the retry
            // limit comes from the stored LinkParams.
            TransmitFrame(false, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 59, 0, 1);
            ShutdownPort();
            // The reply is read from Buffer, not Buffer2, at FrameOffset + 15, low byte first, so
            // it is only meaningful after TransmitFrame. For example, bytes 0x34, 0x12 give 0x34 +
            // 0x12 * 256 = 0x1234.
            index = (short)(FrameOffset + 1 + 14);
            response = (ushort)(((byte[])Buffer)[index] + ((byte[])Buffer)[index + 1] * 256);
            return LinkState;
        }

        /// <summary>
        /// Sends one 32-bit value as a four-byte payload and returns either the validation status
        /// or LinkState.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short WriteUIntField(ixreRel.NetTypes.LINK_PARAMS_TYPE linkParams, uint value) {
            short status;
            short offset = 0;
            short length = 0;
            ushort checksum;
            if (!FeatureFlags.FeatureFlags.HasFeature(820))
            {
                LinkParams = linkParams;
                status = ValidateRequest();
                if (status != 0)
                {
                    return status;
                }

                // Four bytes hold the value least significant byte first. For example, 0x0000012C
                // is sent as 2C 01 00 00.
                length = 4;
                BuildHeader(ref offset, length, 57, 1);
                ((byte[])Buffer2)[offset] = (byte)(value & 255u);
            }

            ((byte[])Buffer2)[offset + 1] = (byte)(value >> 8 & 255u);
            ((byte[])Buffer2)[offset + 2] = (byte)(value >> 16 & 255u);
            ((byte[])Buffer2)[offset + 3] = (byte)(value >> 24 & 255u);
            checksum = ComputeChecksum2(length);
            offset += length;
            WriteUInt16(offset, checksum);
            ApplyLinkParams();
            TransmitFrame(false, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 57, 0, 1);
            ShutdownPort();
            return LinkState;
        }

        /// <summary>
        /// Sends three dotted four-part addresses as a 12-byte payload. It returns the same error
        /// status if any of them does not split into exactly four parts.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short WriteAddressFields(ixreRel.NetTypes.LINK_PARAMS_TYPE linkParams, string firstAddress, string secondAddress, string thirdAddress) {
            short status;
            short offset = 0;
            short length = 0;
            short i;
            ushort checksum;
            string[] parts = null;
            if (!FeatureFlags.FeatureFlags.HasFeature(824))
            {
                LinkParams = linkParams;
                // The addresses are checked in the order third, second, first, and all of them
                // before ValidateRequest, so a malformed address returns before a header is built.
                parts = (string[])SplitText(thirdAddress, new char[] { '.' });
                // A value such as "10.0.5" splits into three parts and "10.0.0.5.1" into five, so
                // both are rejected here.
                if (System.Linq.Enumerable.Count<string>(parts) != 4)
                {
                    return 2026;
                }

                parts = (string[])SplitText(secondAddress, new char[] { '.' });
                if (System.Linq.Enumerable.Count<string>(parts) != 4)
                {
                    return 2026;
                }

                parts = (string[])SplitText(firstAddress, new char[] { '.' });
                if (System.Linq.Enumerable.Count<string>(parts) != 4)
                {
                    return 2026;
                }

                status = ValidateRequest();
                if (status != 0)
                {
                    return status;
                }

                // The length is three addresses of four bytes each.
                length = 12;
                BuildHeader(ref offset, length, 56, 1);
                // The array is split again from firstAddress because the payload loops below read
                // parts in order first, second, third.
                parts = (string[])SplitText(firstAddress, new char[] { '.' });
            }

            // The first address fills payload bytes 0 to 3, the second 4 to 7 and the third 8 to
            // 11. Each dotted part is converted to a byte by ParseByte.
            for (i = 0; i < 4; i++)
            {
                ((byte[])Buffer2)[offset + i] = ParseByte(parts[i]);
            }

            parts = (string[])SplitText(secondAddress, new char[] { '.' });
            for (i = 0; i < 4; i++)
            {
                ((byte[])Buffer2)[offset + 4 + i] = ParseByte(parts[i]);
            }

            parts = (string[])SplitText(thirdAddress, new char[] { '.' });
            for (i = 0; i < 4; i++)
            {
                ((byte[])Buffer2)[offset + 8 + i] = ParseByte(parts[i]);
            }

            checksum = ComputeChecksum2(length);
            offset += length;
            WriteUInt16(offset, checksum);
            ApplyLinkParams();
            TransmitFrame(false, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 56, 0, 1);
            ShutdownPort();
            return LinkState;
        }

        /// <summary>
        /// Sends a two-byte record whose first byte is 6 and whose second byte is set by the
        /// enabled flag.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short WriteFlagRecord(ixreRel.NetTypes.LINK_PARAMS_TYPE linkParams, bool enabled) {
            short status;
            short offset = 0;
            short length = 0;
            ushort checksum;
            if (!FeatureFlags.FeatureFlags.HasFeature(828))
            {
                LinkParams = linkParams;
                status = ValidateRequest();
                if (status != 0)
                {
                    return status;
                }

                length = 2;
                BuildHeader(ref offset, length, 118, 1);
                ((byte[])Buffer2)[offset] = 6;
            }

            // Enabled writes 96 into the second byte, and disabled writes 0.
            if (enabled)
            {
                ((byte[])Buffer2)[offset + 1] = 96;
            }
            else
            {
                ((byte[])Buffer2)[offset + 1] = 0;
            }

            checksum = ComputeChecksum2(length);
            offset += length;
            WriteUInt16(offset, checksum);
            ApplyLinkParams();
            TransmitFrame(false, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 118, 0, 1);
            ShutdownPort();
            return LinkState;
        }

        /// <summary>
        /// Sends a two-byte record with selector byte 7 and the given value. It uses the same
        /// command code and length as WriteFlagRecord, so only the first payload byte tells the two
        /// records apart.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short WriteByteField(ixreRel.NetTypes.LINK_PARAMS_TYPE linkParams, byte value) {
            short status;
            short offset = 0;
            short length = 0;
            ushort checksum;
            if (!FeatureFlags.FeatureFlags.HasFeature(832))
            {
                LinkParams = linkParams;
                status = ValidateRequest();
                if (status != 0)
                {
                    return status;
                }

                length = 2;
                BuildHeader(ref offset, length, 118, 1);
            }

            ((byte[])Buffer2)[offset] = 7;
            ((byte[])Buffer2)[offset + 1] = value;
            checksum = ComputeChecksum2(length);
            offset += length;
            WriteUInt16(offset, checksum);
            ApplyLinkParams();
            TransmitFrame(false, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 118, 0, 1);
            ShutdownPort();
            return LinkState;
        }
        /// <summary>
        /// The static constructor runs InitializeStatics once, before the type is first used.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static BlockTransfer() {
            InitializeStatics();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void InitializeRuntime() {
            Diagnostics.Bootstrapper.Flush();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool AlwaysTrue3() {
            return true;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool AlwaysFalse3() {
            return false;
        }
        /// <summary>
        /// Uses the object overload of string.Concat, so any argument types are accepted, each is
        /// turned to text, and null counts as empty.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatTwo(object first, object second) {
            return string.Concat(first, second);
        }
        /// <summary>
        /// The casts throw InvalidCastException for non-string arguments, while null strings
        /// concatenate as empty.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatTwoStrings(object first, object second) {
            return (string)first + (string)second;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatThreeStrings(object first, object second, object third) {
            return (string)first + (string)second + (string)third;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteTextLine(object writer, object text) {
            ((System.IO.TextWriter)writer).WriteLine((string)text);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CloseTextWriter(object writer) {
            ((System.IO.TextWriter)writer).Close();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CloseStream(object stream) {
            ((System.IO.Stream)stream).Close();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object DecodeBytes(object encoding, object bytes) {
            return ((System.Text.Encoding)encoding).GetString((byte[])bytes);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatFourStrings(object first, object second, object third, object fourth) {
            return (string)first + (string)second + (string)third + (string)fourth;
        }
        /// <summary>
        /// Throws IndexOutOfRangeException when index is outside 0 to Length - 1.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static char GetCharAt4(object text, int index) {
            return ((string)text)[index];
        }
        /// <summary>
        /// Produces decimal text, so 200 becomes "200".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ByteToString(byte value) {
            return  System.Convert.ToString (value);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetStringLength4(object text) {
            return ((string)text).Length;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object UShortToString(ushort value) {
            return System.Convert.ToString(value);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatStringArray(object values) {
            return string.Concat((string[])values);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static long GetStreamLength(object stream) {
            return ((System.IO.Stream)stream).Length;
        }
        /// <summary>
        /// Returns the new stream position. For example, offset 0 from SeekOrigin.End returns the
        /// stream length.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static long SeekStream(object stream, long offset, System.IO.SeekOrigin origin) {
            return ((System.IO.Stream)stream).Seek(offset, origin);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void CloseBinaryWriter(object writer) {
            ((System.IO.BinaryWriter)writer).Close();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void WriteByteToBinary(object writer, byte value) {
            ((System.IO.BinaryWriter)writer).Write(value);
        }
        /// <summary>
        /// Returns local time, not UTC.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.DateTime GetCurrentTime() {
            return System.DateTime.Now;
        }
    }
}
