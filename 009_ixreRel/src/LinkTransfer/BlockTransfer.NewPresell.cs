/*
 * Converts the text file new_presell.txt in directory d into a binary .dat file whose name comes
 * from BuildPresellName(o, y). Each accepted input line becomes one 25-byte record. The first
 * record is preceded by a 16-byte placeholder block and a 25-byte header carrying today's packed
 * date and o. After all lines are read, WriteHeader fills the block with m, the byte sum and the
 * byte count, and the block is written again over the placeholder at offset 0. The reader and
 * writer are kept in class fields, so ReleaseResources can close them after both files have been
 * opened.
 */
namespace LinkTransfer
{
    using System;
    using System.IO;

    internal partial class BlockTransfer : App.Framing.FrameEncoder
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private short ConvertPresellFile(string d, byte m, byte o, byte y)
        {
            // Stays 0 unless a line fails to parse or a read or write throws, in which case it
            // becomes 2004 while the records already written are kept.
            short status = 0;
            byte[] header = new byte[40];
            byte[] record = new byte[40];
            // Written as zeros ahead of the header and overwritten once the byte sum and count are
            // known.
            byte[] headerBlock = new byte[16];
            bool firstRecord = true;

            DateTime now = GetCurrentTime();
            ixreRel.NetTypes.DATE_TYPE date = default(ixreRel.NetTypes.DATE_TYPE);
            date.y = (byte)(now.Year - 2000);
            date.m = (byte)now.Month;
            date.d = (byte)now.Day;
            ushort dateCode = PackDateTwoDigitYear(date);

            string sourceName = "new_presell.txt";
            string targetName = BuildPresellName(o, y);
            targetName = (string)ConcatTwoStrings(targetName, ".dat");

            try
            {
                sourceStream = new FileStream((string)ConcatTwoStrings(d, sourceName), FileMode.Open, FileAccess.Read);
                sourceReader = new StreamReader((Stream)sourceStream);
            }
            catch
            {
                // Returns 2003 when the source cannot be opened, before anything is created.
                return 2003;
            }

            try
            {
                outputStream = new FileStream((string)ConcatTwoStrings(d, targetName), FileMode.Create);
                outputWriter = new BinaryWriter((Stream)outputStream);
            }
            catch
            {
                ((StreamReader)sourceReader).Close();
                CloseStream(sourceStream);
                // Returns 2000 when the target cannot be created, after closing the source that
                // was already open.
                return 2000;
            }

            // Both values cover the header and the records but not the 16-byte block. For example,
            // three records give 25 + 3 × 25 = 100 bytes.
            uint checksum = 0u;
            uint bytesWritten = 0u;

            try
            {
                while (true)
                {
                    string line = ((StreamReader)sourceReader).ReadLine();
                    if (line == null)
                    {
                        break;
                    }
                    // Only lines of exactly 77 characters are converted. That is the length the
                    // field widths below add up to, counting one separator after each field except
                    // the last.
                    if (GetStringLength4(line) != 77)
                    {
                        continue;
                    }
                    if (GetCharAt4(line, 0) == ' ' || GetCharAt4(line, 0) == '/')
                    {
                        continue;
                    }

                    byte pos = 0;
                    byte index = 0;
                    try
                    {
                        // The 10-digit value is stored as five little-endian bytes, which keeps
                        // its low 40 bits.
                        ulong value64 = ulong.Parse(line.Substring(pos, 10));
                        record[index++] = (byte)(value64 & 255ul);
                        record[index++] = (byte)(value64 >> 8 & 255ul);
                        record[index++] = (byte)(value64 >> 16 & 255ul);
                        record[index++] = (byte)(value64 >> 24 & 255ul);
                        record[index++] = (byte)(value64 >> 32 & 255ul);
                        pos += 11;

                        // For example, "3", then "005", then "2" gives 48 | 5 = 53. The mask
                        // leaves it at 53, and the final digit 2 sets the top bit, giving 181. Any
                        // other final digit leaves the top bit clear.
                        byte flags = (byte)(byte.Parse(line.Substring(pos, 1)) << 4);
                        pos += 2;
                        flags |= byte.Parse(line.Substring(pos, 3));
                        pos += 4;
                        flags &= 127;
                        if (byte.Parse(line.Substring(pos, 1)) == 2)
                        {
                            flags |= 128;
                        }
                        pos += 2;
                        record[index++] = flags;

                        // Three 4-digit values are stored little-endian, and a 2-digit byte
                        // follows each of the first two: 8 bytes in all, bringing index to 14.
                        for (int pair = 0; pair < 3; pair++)
                        {
                            ushort value16 = ushort.Parse(line.Substring(pos, 4));
                            record[index++] = (byte)(value16 % 256);
                            record[index++] = (byte)(value16 / 256);
                            pos += 5;

                            if (pair < 2)
                            {
                                record[index++] = byte.Parse(line.Substring(pos, 2));
                                pos += 3;
                            }
                        }

                        // Eleven one-byte fields with widths 2, 3, 2, …, 2 fill bytes 14 to 24. A
                        // 3-digit value above 255 makes byte.Parse throw.
                        for (int field = 0; field < 11; field++)
                        {
                            int width = field % 2 == 0 ? 2 : 3;
                            record[index++] = byte.Parse(line.Substring(pos, width));
                            pos += (byte)(width + 1);
                        }
                    }
                    catch
                    {
                        // Stops at the first bad line. If that line is the first accepted one,
                        // nothing has been written and the count check below returns 2004.
                        status = 2004;
                        break;
                    }

                    // The placeholder and the header are written only once a line has parsed, so
                    // input with no valid lines produces no header.
                    if (firstRecord)
                    {
                        ((BinaryWriter)outputWriter).Write(headerBlock, 0, 16);
                        for (int i = 0; i < 25; i++)
                        {
                            header[i] = 0;
                        }
                        // The packed date is stored low byte first.
                        header[6] = (byte)(dateCode % 256);
                        header[7] = (byte)(dateCode / 256);
                        header[8] = o;
                        for (int i = 0; i < 25; i++)
                        {
                            checksum += header[i];
                        }
                        ((BinaryWriter)outputWriter).Write(header, 0, 25);
                        bytesWritten += 25u;
                        firstRecord = false;
                    }

                    for (int i = 0; i < 25; i++)
                    {
                        checksum += record[i];
                    }
                    ((BinaryWriter)outputWriter).Write(record, 0, 25);
                    bytesWritten += 25u;
                }
            }
            catch
            {
                status = 2004;
            }

            // Returns 2004 without writing a final block when no records were produced.
            if (bytesWritten == 0u)
            {
                ReleaseResources();
                return 2004;
            }

            WriteHeader(ref headerBlock, m, checksum, bytesWritten, 0, 62);
            // Rewinds the output so the filled block replaces the zeros written at offset 0.
            SeekStream(outputStream, 0L, SeekOrigin.Begin);
            ((BinaryWriter)outputWriter).Write(headerBlock, 0, 16);
            ReleaseResources();
            return status;
        }
    }
}
