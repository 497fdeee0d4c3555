/*
 * Turns a user text file into packed binary records and sends them over a link as a single
 * request, returning a status code. OpenLink drives the exchange, and ProcessRequest simply
 * forwards to it. OpenLink stores the link parameters, has ParseUserFile load the file, and runs
 * three checks. It then builds the packet, sends it, parses the reply and shuts down. ParseFrame
 * converts pairs of asterisk-led header lines and fixed-column data lines into 83-byte records,
 * and BuildPacket places outputBuffer behind a header in Buffer2 with a trailing checksum.
 */
using System;
using System.IO;

namespace App.FileTransfer
{
    internal partial class RecordConverter : BlockTransfer.DateCodec
    {
        /// <summary>
        /// For record type 30, reads lines from the reader and packs each header/data pair into
        /// frame from offset 0; any other type yields length 0. Returns 0 on success, 2023 when a
        /// header has no following line or the data line is not exactly 47 characters, and 2004
        /// when a field fails to convert or overflows its target type. The length receives the
        /// bytes written, so three records give 249.
        /// </summary>
        private System.Int16 ParseFrame(ref System.UInt16 length, System.Byte recordType, ref System.Byte[] frame, System.UInt16 maxLength)
        {
            System.Byte index;
            System.UInt16 offset = 0, word;
            System.String line, field;
            System.UInt32 value;
            System.Int64 number;
            System.Byte[] headerBytes;
            System.Byte[] numberBytes;
            System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();

            if (recordType == 30)
            {
                while (true)
                {
                    line = ((TextReader)fgD9CiokaA).ReadLine();

                    if (line == null)
                    {
                        break;
                    }

                    // Only lines starting with an asterisk begin a record; blank lines, lines
                    // starting with a space or slash, and any other text are skipped.
                    if (line == "" || line[0] == ' ' || line[0] == '/')
                    {
                        continue;
                    }

                    if (line[0] != '*')
                    {
                        continue;
                    }

                    // 83 is 64 header bytes plus 5, 1, 2 and 4 bytes plus seven single bytes; the
                    // loop stops rather than write a partial record past the caller's limit or the
                    // array end.
                    if (offset + 83 > maxLength || offset + 83 > frame.Length)
                    {
                        break;
                    }

                    field = "";

                    // Collects at most 63 characters after the leading asterisk, keeping the
                    // closing asterisk if one appears, so "*ABC*xyz" gives "ABC*".
                    for (index = 1; index < 64 && index < line.Length; index++)
                    {
                        field += line[index];

                        if (line[index] == '*')
                        {
                            break;
                        }
                    }

                    headerBytes = encoding.GetBytes(field);

                    // Copying stops at 64 bytes or just after the asterisk, so multibyte UTF-8
                    // text can be cut off; bytes after the copied ones are not written here.
                    for (index = 0; index < 64 && index < headerBytes.Length; index++)
                    {
                        frame[offset + index] = headerBytes[index];

                        if (headerBytes[index] == '*')
                        {
                            break;
                        }
                    }

                    // The header slot is always 64 bytes wide, whatever was copied, so the data
                    // fields start at a fixed place in every record.
                    offset += 64;

                    line = ((TextReader)fgD9CiokaA).ReadLine();

                    if (line == null)
                    {
                        return 2023;
                    }

                    // The data line uses fixed columns, and the characters at columns 10, 14, 18,
                    // 24, 27, 29, 33, 37, 41 and 45 are never read.
                    if (line.Length != 47)
                    {
                        return 2023;
                    }

                    try
                    {
                        field = line.Substring(0, 10);
                        number = System.Convert.ToInt64(field);
                        // Only the first five bytes of BitConverter's output are kept, which are
                        // the low-order bytes on little-endian hosts.
                        numberBytes = System.BitConverter.GetBytes(number);

                        for (index = 0; index < 5; index++)
                        {
                            frame[offset + index] = numberBytes[index];
                        }

                        offset += 5;
                    }
                    catch
                    {
                        return 2004;
                    }

                    try
                    {
                        field = line.Substring(11, 3);
                        frame[offset++] = System.Convert.ToByte(field);
                    }
                    catch
                    {
                        return 2004;
                    }

                    try
                    {
                        field = line.Substring(15, 3);
                        // Written low byte first, so 300 becomes 44 followed by 1.
                        word = System.Convert.ToUInt16(field);
                        frame[offset++] = (System.Byte)(word % 256);
                        frame[offset++] = (System.Byte)(word / 256);
                    }
                    catch
                    {
                        return 2004;
                    }

                    try
                    {
                        field = line.Substring(19, 5);
                        // Five characters hold at most 99999, so the fourth byte written is always
                        // zero.
                        value = System.Convert.ToUInt32(field);
                        frame[offset++] = (System.Byte)(value & 0xff);
                        frame[offset++] = (System.Byte)(value >> 8 & 0xff);
                        frame[offset++] = (System.Byte)(value >> 16 & 0xff);
                        frame[offset++] = (System.Byte)(value >> 24 & 0xff);
                    }
                    catch
                    {
                        return 2004;
                    }

                    try
                    {
                        field = line.Substring(25, 2);
                        frame[offset++] = System.Convert.ToByte(field);
                    }
                    catch
                    {
                        return 2004;
                    }

                    try
                    {
                        field = line.Substring(28, 1);
                        frame[offset++] = System.Convert.ToByte(field);
                    }
                    catch
                    {
                        return 2004;
                    }

                    try
                    {
                        field = line.Substring(30, 3);
                        frame[offset++] = System.Convert.ToByte(field);
                    }
                    catch
                    {
                        return 2004;
                    }

                    try
                    {
                        field = line.Substring(34, 3);
                        frame[offset++] = System.Convert.ToByte(field);
                    }
                    catch
                    {
                        return 2004;
                    }

                    try
                    {
                        field = line.Substring(38, 3);
                        frame[offset++] = System.Convert.ToByte(field);
                    }
                    catch
                    {
                        return 2004;
                    }

                    try
                    {
                        field = line.Substring(42, 3);
                        frame[offset++] = System.Convert.ToByte(field);
                    }
                    catch
                    {
                        return 2004;
                    }

                    try
                    {
                        field = line.Substring(46, 1);
                        frame[offset++] = System.Convert.ToByte(field);
                    }
                    catch
                    {
                        return 2004;
                    }

                    // Stops once the caller's limit is reached, even if more lines remain.
                    if (offset >= maxLength)
                    {
                        break;
                    }
                }
            }

            length = offset;

            return 0;
        }

        /// <summary>
        /// Closes the two streams and the text reader, then disposes the writer, in that order.
        /// </summary>
        private void ReleaseResources()
        {
            ((Stream)fileStream2).Close();
            ((TextReader)fgD9CiokaA).Close();
            ((Stream)fileStream).Close();
            ((IDisposable)writer).Dispose();
        }

        public System.Int16 ProcessRequest(ixreRel.NetTypes.LINK_PARAMS_TYPE linkParams, System.String fileName, ref System.UInt32 counter, System.Byte fileType)
        {
            return OpenLink(linkParams, fileName, ref counter, fileType);
        }

        public void BuildPacket()
        {
            System.Int16 index, position, length;
            System.UInt16 checksum;

            position = 0;
            // The payload is two bytes plus 23 bytes per entry, with the count taken from
            // outputBuffer[1]; a count of 3 gives 71 bytes.
            length = (System.Int16)(2 + ((System.Byte[])outputBuffer)[1] * 23);

            // BuildHeader2 takes position by reference, so the payload copy begins wherever the
            // header ends.
            BuildHeader2(ref position, length, 42, 1);

            for (index = 0; index < length; index++)
            {
                ((System.Byte[])Buffer2)[position + index] = ((System.Byte[])outputBuffer)[index];
            }

            position += length;

            // The checksum covers the payload length and is written straight after the payload.
            checksum = ComputeChecksum2(length);

            WriteUInt16(position, checksum);
        }

        /// <summary>
        /// Each failing step returns its own code before BuildPacket runs: the ParseUserFile
        /// result, 2017, or 1003 for either sysNo check. The value 42 passed to ParseResponseFrame
        /// matches the one BuildPacket gives BuildHeader2.
        /// </summary>
        public System.Int16 OpenLink(ixreRel.NetTypes.LINK_PARAMS_TYPE linkParams, System.String fileName, ref System.UInt32 counter, System.Byte fileType)
        {
            System.Int16 result;

            LinkParams = linkParams;

            result = ParseUserFile(fileName, fileType);

            if (result != 0)
            {
                return result;
            }

            if (!DNH1IQGoR())
            {
                return 2017;
            }

            if (!CheckLinkParams(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, false))
            {
                return 1003;
            }

            if (!CheckChannelType(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, true))
            {
                return 1003;
            }

            // BuildPacket must fill Buffer2 before SendPending, and Shutdown runs only after the
            // reply is parsed; the outcome comes back through StatusCode.
            BuildPacket();
            SendPending();
            ParseResponseFrame(true, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 42, 0, 1);
            Shutdown();

            return StatusCode;
        }

        public System.Int16 QueryLink(ixreRel.NetTypes.LINK_PARAMS_TYPE linkParams, System.String fileName, ref System.UInt16 first, ref System.UInt16 last)
        {
            System.Int16 result;
            result = 0;
            return result;
        }
    }
}
