/*
 * Reads a column-aligned text file from the given directory and packs its lines as binary records
 * into the shared output buffer. It also builds a 16-byte header. ParseUserFile keeps its stream
 * and reader in instance fields and closes both on every return that follows a successful open. It
 * returns 0 on success and a nonzero code on failure. WriteHeader does nothing unless feature 752
 * is enabled.
 */
using System.Runtime.CompilerServices;
using BlockTransfer;

namespace App.FileTransfer
{
    internal partial class RecordConverter : DateCodec
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        short ParseUserFile(string directory, byte command)
        {
            byte fieldOffset;
            byte[] dateBytes = new byte[8];
            ushort position = 0;
            uint value;
            string line;
            string field;
            string filePath;
            long dateValue;

            filePath = (string)RVNEh2H57fjWnJf47oM(directory, "users.txt");
            try
            {
                fileStream2 = new System.IO.FileStream(filePath, System.IO.FileMode.Open);
                fgD9CiokaA = new System.IO.StreamReader((System.IO.Stream)fileStream2);
            }
            catch
            {
                // If the open fails, 0xbb3 is returned before the buffer is touched.
                return 0xbb3;
            }

            byte[] buffer = (byte[])outputBuffer;
            // Byte 0 holds the command and byte 1 counts records. Records are appended from offset
            // 2.
            buffer[0] = command;
            buffer[1] = 0;
            position = 2;

            while (true)
            {
                line = (string)jMK8EIHjTN3DY0IGkhK(fgD9CiokaA);
                if (line == null)
                {
                    Dpc5xYHJMGFVaOI0Xv0(fileStream2);
                    yVmWR3HlPbVTgdrocw6(fgD9CiokaA);
                    return 0;
                }
                if (nPE7sCHpX4MiVQLaH6J(line, ""))
                {
                    continue;
                }
                // Lines starting with a space or '/' are skipped and add nothing to the count.
                if (rfbREGHx50I5L3EowsM(line, 0) == ' ' || rfbREGHx50I5L3EowsM(line, 0) == '/')
                {
                    continue;
                }
                // The fields below end exactly at column 72, so any other result here rejects the
                // file with 0x7e7.
                if (nNvP6PHNeYqjEuGGnqp(line) != 72)
                {
                    Dpc5xYHJMGFVaOI0Xv0(fileStream2);
                    yVmWR3HlPbVTgdrocw6(fgD9CiokaA);
                    return 0x7e7;
                }

                try
                {
                    field = (string)glfagMHEyTZJeVa5f3M(line, 0, 10);
                    dateValue = S6nhs0H36QPKhmi2f2X(field);
                    dateBytes = (byte[])uUID7JHcSycmCUBrUx3(dateValue);
                    // Only the first five bytes of the converted date are kept.
                    for (byte index = 0; index < 5; index++)
                    {
                        buffer[position + index] = dateBytes[index];
                    }
                    position += 5;

                    field = (string)glfagMHEyTZJeVa5f3M(line, 11, 3);
                    buffer[position++] = L6q0LOHSWPlboclQtYx(field);

                    field = (string)glfagMHEyTZJeVa5f3M(line, 15, 3);
                    buffer[position++] = L6q0LOHSWPlboclQtYx(field);

                    field = (string)glfagMHEyTZJeVa5f3M(line, 19, 5);
                    value = lGOXEiHkhhnOnVe2QIA(field);
                    // The value is stored low byte first, so 0x01020304 becomes 04 03 02 01.
                    buffer[position++] = (byte)(value & 0xff);
                    buffer[position++] = (byte)((value >> 8) & 0xff);
                    buffer[position++] = (byte)((value >> 16) & 0xff);
                    buffer[position++] = (byte)((value >> 24) & 0xff);

                    fieldOffset = 25;
                    // Twelve 3-character groups are read at columns 25, 29, and so on up to 69,
                    // one byte each. A record totals 5+1+1+4+12 = 23 bytes.
                    for (byte index = 0; index < 12; index++)
                    {
                        field = (string)glfagMHEyTZJeVa5f3M(line, fieldOffset, 3);
                        buffer[position++] = L6q0LOHSWPlboclQtYx(field);
                        fieldOffset += 4;
                    }
                }
                catch
                {
                    // A parse failure returns 0x7d4 and leaves a partly written record in the
                    // buffer.
                    Dpc5xYHJMGFVaOI0Xv0(fileStream2);
                    yVmWR3HlPbVTgdrocw6(fgD9CiokaA);
                    return 0x7d4;
                }

                buffer[1]++;
                // The count is raised before this check, so the 50th record fails with 0x7d4. At
                // most 49 records fit, ending at offset 2 + 49×23 = 1129.
                if (!(buffer[1] < 50))
                {
                    Dpc5xYHJMGFVaOI0Xv0(fileStream2);
                    yVmWR3HlPbVTgdrocw6(fgD9CiokaA);
                    return 0x7d4;
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void WriteHeader(ref byte[] header, byte command, uint offset, uint length, byte option, byte status)
        {
            // When the feature is off, the caller's header is left unchanged.
            if (!global::FeatureFlags.FeatureFlags.IsFeatureEnabled(752))
            {
                return;
            }
            // The header must hold at least 16 bytes.
            byte index = 0;
            for (; index < 16;)
            {
                header[index] = 0;
                index++;
            }
            // Bytes 2–4 and 13 stay zero from the clearing loop. The offset fills bytes 5–8 low
            // byte first, and only the low three bytes of the length are written, to bytes 9–11.
            header[0] = 96;header[1] = command;header[5] = (byte)(offset & 0xff);header[6] = (byte)((offset >> 8) & 0xff);header[7] = (byte)((offset >> 16) & 0xff);header[8] = (byte)((offset >> 24) & 0xff);header[9] = (byte)(length & 0xff);header[10] = (byte)((length >> 8) & 0xff);header[11] = (byte)((length >> 16) & 0xff);header[12] = 0; header[14] = option; header[15] = status;
        }
    }
}
