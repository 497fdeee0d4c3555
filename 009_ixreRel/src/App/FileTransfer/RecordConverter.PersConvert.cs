/*
 * Converts a text file of starred title lines, each followed by one fixed-width data line, into a
 * binary file of 16-byte header plus fixed-layout records, and returns 0 or an error code. The
 * wireless-hardware check chooses the input file, the expected data-line width and whether each
 * record carries a serial number and is padded to 100 bytes. The streams, reader and writer are
 * shared fields that this method opens and ReleaseResources is called on every later exit.
 */
using System;
using System.IO;
using System.Text;

namespace App.FileTransfer
{
    internal partial class RecordConverter : BlockTransfer.DateCodec
    {
        private short ConvertRecords(string d)
        {
            string sourcePath;
            string targetPath;
            byte lineLength;
            byte[] record = new byte[200];
            byte[] header = new byte[16];
            UTF8Encoding encoding = new UTF8Encoding();
            uint checksum = 0u;
            uint total = 0u;
            bool first = true;

            // Wireless data lines are 66 chars because the serial field ends at 66; otherwise the
            // last 3-digit field ends at 55.
            if (IsWirelessHardware())
            {
                sourcePath = d + "new_pers.txt";
                targetPath = d + "pers.dat";
                lineLength = 66;
            }
            else
            {
                sourcePath = d + "opers.txt";
                targetPath = d + "pers.dat";
                lineLength = 55;
            }

            try
            {
                fileStream2 = new FileStream(sourcePath, FileMode.Open);
                reader = new StreamReader(fileStream2);
            }
            catch
            {
                return 2003;
            }

            try
            {
                fileStream = new FileStream(targetPath, FileMode.Create);
                writer = new BinaryWriter(fileStream);
            }
            catch
            {
                // Only the source side is open here, so it is closed directly rather than through
                // ReleaseResources.
                fileStream2.Close();
                reader.Close();
                return 2000;
            }

            string line;
            while ((line = reader.ReadLine()) != null)
            {
                // Any line that does not start with '*' is skipped, so only starred lines begin a
                // record.
                if (line == "" || line[0] != '*')
                {
                    continue;
                }

                // Only 128 bytes are cleared, which covers the padding up to 100, so earlier
                // records never leak into it.
                Array.Clear(record, 0, 128);
                CurrentLine = line;

                string title = "";
                // Collects at most 63 chars after the leading '*', keeping the closing '*' if one
                // is found.
                for (int i = 1; i < 64 && i < line.Length; i++)
                {
                    title += line[i];
                    if (line[i] == '*')
                    {
                        break;
                    }
                }

                // Both "*" and "**" give a title of length 0 or 1 and are rejected.
                if (title.Length <= 1)
                {
                    ReleaseResources();
                    return 2023;
                }

                // The title field is always 64 bytes, zero-filled after the '*' or the end of the
                // text.
                byte[] titleBytes = encoding.GetBytes(title);
                for (int i = 0; i < 64 && i < titleBytes.Length; i++)
                {
                    record[i] = titleBytes[i];
                    if (titleBytes[i] == 42)
                    {
                        break;
                    }
                }
                ushort length = 64;

                // The data line directly after the title is required; a missing line or any other
                // width ends the conversion.
                string data = reader.ReadLine();
                if (data == null || data.Length != lineLength)
                {
                    ReleaseResources();
                    return 2023;
                }

                try
                {
                    // Only the first five bytes of the ten-digit value's BitConverter form are
                    // stored.
                    long stamp = long.Parse(data.Substring(0, 10));
                    byte[] stampBytes = BitConverter.GetBytes(stamp);
                    for (int i = 0; i < 5; i++)
                    {
                        record[length + i] = stampBytes[i];
                    }
                    length += 5;

                    // A 3-digit field above 255 makes byte.Parse throw and gives 2004.
                    record[length++] = byte.Parse(data.Substring(11, 3));

                    ushort date = ParseDateCode(data.Substring(15, 6));
                    record[length++] = (byte)(date % 256);
                    record[length++] = (byte)(date / 256);

                    uint value = uint.Parse(data.Substring(22, 5));
                    record[length++] = (byte)(value & 255u);
                    record[length++] = (byte)(value >> 8 & 255u);
                    record[length++] = (byte)(value >> 16 & 255u);
                    record[length++] = (byte)(value >> 24 & 255u);

                    // Each 3-digit field is followed by one separator, hence the step of 4; the
                    // record is now 64+5+1+2+4+7 = 83 bytes.
                    int[] byteFields = { 28, 32, 36, 40, 44, 48, 52 };
                    foreach (int offset in byteFields)
                    {
                        record[length++] = byte.Parse(data.Substring(offset, 3));
                    }
                }
                catch
                {
                    ReleaseResources();
                    return 2004;
                }

                if (IsWirelessHardware())
                {
                    try
                    {
                        // A ten-digit value above uint.MaxValue throws and gives 2004; four bytes
                        // bring the record to 87.
                        long serial = uint.Parse(data.Substring(56, 10));
                        byte[] serialBytes = BitConverter.GetBytes(serial);
                        for (int i = 0; i < 4; i++)
                        {
                            record[length + i] = serialBytes[i];
                        }
                        length += 4;
                    }
                    catch
                    {
                        ReleaseResources();
                        return 2004;
                    }
                }

                if (first)
                {
                    // A zeroed placeholder header is written once, before the first record, and
                    // overwritten at the end.
                    writer.Write(header, 0, 16);
                    first = false;
                }

                for (int i = 0; i < length; i++)
                {
                    checksum += record[i];
                }

                // Padding is set after the checksum loop, but it is all zeros so the sum is
                // unaffected.
                if (IsWirelessHardware())
                {
                    length = 100;
                }

                writer.Write(record, 0, length);
                total += length;
            }

            if (total == 0u)
            {
                ReleaseResources();
                return 2004;
            }

            // The header is built from the checksum and byte total, then written over the
            // placeholder at offset 0.
            WriteHeader(ref header, 1, checksum, total, 0, 30);
            fileStream.Seek(0L, SeekOrigin.Begin);
            writer.Write(header, 0, 16);
            ReleaseResources();
            return 0;
        }
    }
}
