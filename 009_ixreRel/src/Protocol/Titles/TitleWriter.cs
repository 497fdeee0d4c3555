/*
 * Builds a list of title records in the inherited Buffer2 and sends it over the link. SendTitles
 * stores the link parameters, and WriteTitles then picks the extended or standard layout through
 * CheckHardwareType. Each layout writes a header, the byte 96 and a record count, then one
 * fixed-size record per title, then a checksum. FormatTitleName fills a reused name scratch array
 * whose width depends on the hardware type read from LinkParams. StartOffset is used both for the
 * header and for the link command.
 */
using System;
using System.Text;
using App.Framing;
using TextCodec;

namespace Protocol.Titles
{
    internal class TitleWriter : FrameEncoder
    {
        public TitleWriter(byte channel) : base(channel)
        {
        }

        /// <summary>
        /// Cast to BlockEncoder to encode names when the hardware type has no fixed name width.
        /// </summary>
        private Object textEncoder;

        /// <summary>
        /// Passed to the header writers and to ExecuteLinkCommand, so set it before calling
        /// SendTitles.
        /// </summary>
        public UInt16 StartOffset;

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FormatTitleName(ref byte[] buffer, string text, byte mode)
        {
            // With feature 836 the buffer is left as it was, so callers copy whatever name bytes
            // the previous record left in it.
            if (FeatureFlags.FeatureFlags.HasFeature(836))
            {
                return;
            }

            UTF8Encoding encoding = new UTF8Encoding();
            // Types 8, 13 and 15 get 48 name bytes and type 11 gets 32. Any other type hands the
            // text to textEncoder, but only for modes 0 and 2.
            int hardwareType = (int)((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType;
            Byte width;
            if (hardwareType == 8 || hardwareType == 13 || hardwareType == 15)
            {
                width = 48;
            }
            else if (hardwareType == 11)
            {
                width = 32;
            }
            else
            {
                if (mode == 0 || mode == 2)
                {
                    ((BlockEncoder)textEncoder).EncodeText(ref buffer, text);
                }
                return;
            }

            // Pre-fill the whole width with byte 32, so a short name is padded out to the full
            // field.
            for (Byte i = 0; i < width; i++)
            {
                buffer[i] = 32;
            }

            byte[] bytes = encoding.GetBytes(text);
            Byte length = (Byte)bytes.Length;
            // Longer names are cut to the field width; for example, 60 UTF-8 bytes at width 48
            // keep only the first 48.
            if (length > width)
            {
                length = width;
            }

            for (Byte i = 0; i < length; i++)
            {
                buffer[i] = bytes[i];
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void WriteExtendedTitles(
                        Byte mode,
                        ixreRel.NetTypes.TITLE_RECORD_TYPE[] titles
         )
        {
            // The extended layout is written only when feature 840 is on.
            if (!FeatureFlags.FeatureFlags.HasFeature(840))
            {
                return;
            }

            Byte[] name = new Byte[100];
            int hardwareType = (int)((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType;
            Byte recordSize;
            if (hardwareType == 8 || hardwareType == 13 || hardwareType == 15)
            {
                recordSize = 51;
            }
            else if (hardwareType == 11)
            {
                recordSize = 35;
            }
            else
            {
                recordSize = 19;
            }

            // Each record holds code, flags, name and a closing 36, so the name gets the record
            // size minus 3 bytes. That gives 48, 32 or 16, matching FormatTitleName's widths.
            Byte nameSize = (Byte)(recordSize - 3);
            Byte count = (Byte)titles.Length;
            // With no titles no frame is written, yet SendTitles still runs the link command.
            if (count == 0)
            {
                return;
            }

            // Payload is the 96 marker and the count byte plus the records; for example, three
            // titles on type 11 give 2 + 3 * 35 = 107.
            short length = (short)(2 + count * recordSize);
            short offset = 0;
            WriteHeader(ref offset, length, StartOffset, 1);
            ((Byte[])this.Buffer2)[offset] = 96;
            ((Byte[])this.Buffer2)[offset + 1] = count;

            for (Byte i = 0; i < count; i++)
            {
                FormatTitleName(ref name, titles[i].name, mode);
                int position = offset + 2 + i * recordSize;
                ((Byte[])this.Buffer2)[position] = titles[i].code;
                ((Byte[])this.Buffer2)[position + 1] = titles[i].flags;
                for (Byte j = 0; j < nameSize; j++)
                {
                    ((Byte[])this.Buffer2)[position + 2 + j] = name[j];
                }
                ((Byte[])this.Buffer2)[position + 2 + nameSize] = 36;
            }

            // Move past the payload so the checksum follows the last record.
            offset += length;
            UInt16 checksum = ComputeChecksum2(length);
            WriteUInt16(offset, checksum);
        }

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void WriteStandardTitles(
                        Byte mode,
                        ixreRel.NetTypes.TITLE_RECORD_TYPE[] titles
         )
        {
            // Feature 844 turns the standard layout off.
            if (FeatureFlags.FeatureFlags.HasFeature(844))
            {
                return;
            }

            Byte[] name = new Byte[30];
            Byte count = (Byte)titles.Length;
            if (count == 0)
            {
                return;
            }

            // Standard records are always 19 bytes with a 16-byte name; for example, two titles
            // give 2 + 2 * 19 = 40.
            short length = (short)(2 + count * 19);
            short offset = 0;
            WriteBody(StartOffset, length, ref offset);
            ((Byte[])this.Buffer2)[offset] = 96;
            ((Byte[])this.Buffer2)[offset + 1] = count;

            for (Byte i = 0; i < count; i++)
            {
                FormatTitleName(ref name, titles[i].name, mode);
                int position = offset + 2 + i * 19;
                ((Byte[])this.Buffer2)[position] = titles[i].code;
                ((Byte[])this.Buffer2)[position + 1] = titles[i].flags;
                for (Byte j = 0; j < 16; j++)
                {
                    ((Byte[])this.Buffer2)[position + 2 + j] = name[j];
                }
                ((Byte[])this.Buffer2)[position + 2 + 16] = 36;
            }

            // The checksum is written high byte first, followed by two 255 bytes.
            UInt16 checksum = ComputeChecksum(length);
            offset += length;
            ((Byte[])this.Buffer2)[offset] = (Byte)(checksum / 256);
            ((Byte[])this.Buffer2)[offset + 1] = (Byte)(checksum % 256);
            ((Byte[])this.Buffer2)[offset + 2] = 255;
            ((Byte[])this.Buffer2)[offset + 3] = 255;
        }

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void WriteTitles(
                        Byte mode,
                        ixreRel.NetTypes.TITLE_RECORD_TYPE[] titles
         )
        {
            if (!CheckHardwareType())
            {
                WriteStandardTitles(mode, titles);
            }
            else
            {
                WriteExtendedTitles(mode, titles);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(
            System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short SendTitles(ixreRel.NetTypes.LINK_PARAMS_TYPE linkParams, Byte mode, ixreRel.NetTypes.TITLE_RECORD_TYPE[] titles)
        {
            // Must be set before writing, because the name width and record size are read from
            // LinkParams.hwType.
            LinkParams = linkParams;
            WriteTitles(mode, titles);
            // Returns the result of the link command issued at StartOffset.
            return ExecuteLinkCommand(StartOffset, 0);
        }
    }
}
