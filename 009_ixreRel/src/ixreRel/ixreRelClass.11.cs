/*
 * Validates an encrypted fingerprint template file and then streams its per-ID template records to
 * a link callback in batches. get_fp_file_params must run first: it decrypts and checks the
 * 32-byte header, verifies a CRC over the payload, and on success stores the path in filePath and
 * sets elapsedTicks to 32, the payload's start offset. send_file_id_templates then reopens that
 * file, seeks to elapsedTicks, sends up to step records, and advances elapsedTicks so the next
 * call resumes where this one stopped. BuildCrcTable fills crcTable, which UpdateCrc reads, so the
 * table is rebuilt before each payload check.
 */
using System.Windows.Forms;
using System.IO;
using static ixreRel.NetTypes;

namespace ixreRel
{
    public partial class ixreRelClass
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool ValidateHeader(byte[] data, ref ushort crc)
        {
            // Reads the expected CRC little-endian from bytes 23–24, then requires bytes 30–31 to
            // be their complements; for example, 0x12 at byte 23 needs 0xED at byte 30.
            crc = (ushort)(data[23] + data[24] * 256);
            for (byte index = 0; index < 2; index++)
            {
                if (data[index + 30] != 255 - data[index + 23])
                    return false;
            }
            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool VerifyFirstBlock(byte[] data)
        {
            // Bytes 17–20 must be the bitwise complements of bytes 6–9.
            for (byte index = 0; index < 4; index++)
            {
                if (data[index + 17] != 255 - data[index + 6])
                    return false;
            }
            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool VerifySecondBlock(byte[] data)
        {
            // Bytes 21–22 must be the bitwise complements of bytes 10–11.
            for (byte index = 0; index < 2; index++)
            {
                if (data[index + 21] != 255 - data[index + 10])
                    return false;
            }
            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool VerifyMarkerBytes(byte[] data)
        {
            return data[25] == 170 && data[26] == 85;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void BuildCrcTable()
        {
            // Each of the 256 entries is built by shifting the index through eight polynomial
            // steps; only the low eight bits of the result are stored in crcTable.
            for (ushort index = 0; index < 256; index++)
            {
                ushort crc = 0;
                ushort value = (ushort)(index << 8);
                for (byte bit = 0; bit < 8; bit++)
                {
                    if (((crc ^ value) & 32768) == 0)
                        crc <<= 1;
                    else
                        crc = (ushort)(crc << 1 ^ 40961);
                    value <<= 1;
                }
                crcTable[index] = (byte)crc;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdateCrc(byte[] data, ushort length, ref ushort crc)
        {
            for (ushort index = 0; index < length; index++)
            {
                // Table-driven update: the high byte of the running CRC is combined with the next
                // data byte to pick the table entry, so the result depends on crcTable having been
                // built.
                byte tableIndex = (byte)(crc >> 8 ^ data[index]);
                crc = (ushort)(crc << 8 ^ crcTable[tableIndex]);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short get_fp_file_params(LINK_PARAMS_TYPE cbf, string fpFile, ref ushort ids, ref ushort templates)
        {
            short status = 0;
            BinaryReader reader;
            FileStream stream;
            uint fileLength;
            byte[] header;
            byte[] block = new byte[8];
            ushort crc = 0;
            ushort expectedCrc = 0;
            // The outputs are zeroed first, so every failure path returns 0 IDs and 0 templates.
            ids = 0;
            templates = 0;
            try
            {
                stream = new FileStream(fpFile, FileMode.Open, FileAccess.Read);
                reader = new BinaryReader(stream);
                fileLength = (uint)GetStreamLength(stream);
                // Files shorter than 423 bytes are rejected with 2033 before anything is
                // decrypted; a failure to open or measure the file returns 2003.
                if (fileLength < 423u)
                {
                    CloseStream(stream);
                    CloseReader(reader);
                    return 2033;
                }
            }
            catch
            {
                return 2003;
            }

            header = (byte[])ReadBytes(reader, 32);
            int offset = 0;
            // The 32-byte header is decrypted in place as four 8-byte blocks, and each block is
            // copied out, passed to DecryptBlock and written back.
            for (int blockIndex = 0; blockIndex < 4; blockIndex++)
            {
                for (int i = 0; i < 8; i++)
                    block[i] = header[offset + i];
                DecryptBlock(ref block);
                for (int i = 0; i < 8; i++)
                    header[offset + i] = block[i];
                offset += 8;
            }

            // Any failed complement check or a wrong marker pair (170, 85) yields 2023.
            if (!VerifyFirstBlock(header) || !VerifySecondBlock(header) || !VerifyMarkerBytes(header) || !ValidateHeader(header, ref expectedCrc))
                status = 2023;

            if (status == 0)
            {
                BuildCrcTable();
                // Payload length is a little-endian 32-bit value in bytes 0–3 and must fit in the
                // bytes that follow the header.
                uint dataLength = header[0] + ((uint)header[1] << 8) + ((uint)header[2] << 16) + ((uint)header[3] << 24);
                if (dataLength <= fileLength - 32)
                {
                    crc = 0;
                    status = 0;
                    ushort blockSize = 4000;
                    // The payload is read in 4000-byte chunks with a shorter final chunk; 9000
                    // bytes gives 3 chunks: 4000, 4000 and 1000. For exactly 8000 bytes the
                    // remainder is 0, so there are 2 full chunks.
                    ushort blockCount = (ushort)(dataLength / blockSize);
                    ushort remainder = (ushort)(dataLength % blockSize);
                    if (remainder != 0)
                        blockCount++;
                    for (int index = 0; index < blockCount; index++)
                    {
                        if (index == blockCount - 1 && remainder != 0)
                            blockSize = remainder;
                        byte[] buffer = (byte[])ReadBytes(reader, blockSize);
                        UpdateCrc(buffer, blockSize, ref crc);
                    }

                    // Only a matching CRC publishes the counts and sets the resume state that
                    // send_file_id_templates depends on; a mismatch returns 2032.
                    if (crc == expectedCrc)
                    {
                        // IDs come from header bytes 27–28 and templates from bytes 4–5, both
                        // little-endian.
                        ids = (ushort)(header[27] + (header[28] << 8));
                        templates = (ushort)(header[4] + (header[5] << 8));
                        elapsedTicks = 32u;
                        filePath = fpFile;
                    }
                    else
                    {
                        status = 2032;
                    }
                }
                else
                {
                    status = 2023;
                }
            }

            CloseStream(stream);
            CloseReader(reader);
            return status;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public short send_file_id_templates(LINK_PARAMS_TYPE cbf, byte step, ref ushort done, ref bool lastIdF)
        {
            BinaryReader reader;
            FileStream stream;
            uint fileLength;
            short sendResult = 0;
            lastIdF = false;
            try
            {
                stream = new FileStream(filePath, FileMode.Open);
                reader = new BinaryReader(stream);
                fileLength = (uint)GetStreamLength(stream);
                // If the saved offset is already at or past the end of the file, there is nothing
                // left to send and 2023 is returned.
                if (elapsedTicks >= fileLength)
                {
                    CloseStream(stream);
                    CloseReader(reader);
                    return 2023;
                }
                SeekStream(stream, elapsedTicks, SeekOrigin.Begin);
            }
            catch
            {
                return 2003;
            }

            for (byte count = 0; count < step; count++)
            {
                // Each record has a 5-byte prefix, a 4-byte little-endian ID and a template count,
                // followed by count × 386 bytes of template data; a count of 3 reads 1158 bytes.
                byte[] entry = (byte[])ReadBytes(reader, 5);
                elapsedTicks += 5u;
                uint id = entry[0] + ((uint)entry[1] << 8) + ((uint)entry[2] << 16) + ((uint)entry[3] << 24);
                byte templateCount = entry[4];
                ushort size = (ushort)(templateCount * 386);
                byte[] templateData = (byte[])ReadBytes(reader, size);
                elapsedTicks += size;
                // The last record is detected by position, and the flag is passed to the callback
                // so it knows this is the final ID.
                if (elapsedTicks >= fileLength)
                    lastIdF = true;
                sendResult = send_this_id_templates(cbf, id, templateCount, templateData, lastIdF);
                // done is never reset here, so it keeps growing across calls, and it only grows
                // when a send succeeds.
                if (sendResult == 0)
                    done = (ushort)(done + templateCount);
                if (lastIdF)
                    break;
            }

            CloseStream(stream);
            CloseReader(reader);
            // Only the result of the last send is returned; earlier failures inside the batch are
            // not reported.
            return sendResult;
        }
    }
}
