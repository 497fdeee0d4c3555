/*
 * Turns a tagged text parameter file into a compact byte payload, sends it inside a framed
 * message, and separately checks a byte buffer against a 27-character text reply. ParseRecord
 * reads the file line by line and maps each recognised seven-character tag to a one-byte code
 * followed by its value bytes. It reports the payload length through its ref offset.
 * ReadParameterFile runs it on pwx.txt in a given folder, copies the payload after the header that
 * BuildHeader lays down in Buffer2, appends a 16-bit checksum, sends the frame and passes response
 * handling to ParseResponseFrame. VerifyResponse does not use the other two; it recomputes a
 * byte-sum checksum over a buffer and matches it, and one digit, against fields parsed from the
 * reply text.
 */
using System;
using System.IO;

namespace App.FileTransfer
{
    internal partial class RecordConverter : BlockTransfer.DateCodec
    {
        /// <summary>
        /// Reads the file at path d and encodes each recognised line into m from index 0, leaving o
        /// at the number of bytes written. Returns 0 on success, 2004 if the file cannot be opened,
        /// and 2026 if nothing was written. For the single-byte tags, a bad value returns the tag's
        /// own code, so a bad $CKLAN line returns 18. The encoded records must fit in m.
        /// </summary>
        private short ParseRecord(string d, ref byte[] m, ref short o)
        {
            short y = 0;
            TextReader bb;
            FileStream bc;
            byte bd = 0;
            short be;
            bool bf;

            // o is also the write cursor, so each record is appended at o and advances it. It must
            // start at zero so that the final empty check means an empty payload.
            o = 0;

            try
            {
                bc = new FileStream(d, FileMode.Open);
            }
            catch
            {
                // Any failure to open the file, including a missing file, maps to 2004.
                return 2004;
            }

            try
            {
                bb = new StreamReader(bc);
            }
            catch
            {
                return 2004;
            }

            // y holds the deferred result. It is set when one of the two date-like tags or the two
            // string tags fails, and it becomes the return value once the loop ends.
            y = 0;
            try
            {
                // The loop ends only by a break (end of file, or a failure recorded in y) or by a
                // return. A return from inside still runs the finally below, so the reader and
                // stream are closed either way.
                while (true)
                {
                    // Exceptions not caught by the tag handlers are swallowed by the empty catch
                    // at the end of this try, and reading goes on with the next line.
                    try
                    {
                        // ReadLine returns null at end of stream. An empty line is skipped, and a
                        // null one ends the loop through the else branch below.
                        String @as = (String)bb.ReadLine();

                        if (@as != "")
                        {
                            if (@as != null)
                            {
                                // Lines starting with '/' act as comments and produce no bytes.
                                if (@as[0] != '/')
                                {
                                    // A line needs at least one character after the
                                    // seven-character tag, so a bare tag such as "$RSTNO:" is
                                    // ignored.
                                    if (@as.Length >= 8)
                                    {
                                        String ba = (String)@as.Substring(0, 7);

                                        // $SYSNO is recognised but writes nothing; lines with
                                        // unknown tags also fall through without output.
                                        if (ba == "$SYSNO:")
                                        {
                                        }
                                        else if (ba == "$DLGHT:")
                                        {
                                            try
                                            {
                                                // The value after the tag is read as four two-digit
                                                // decimal fields at offsets 0, 3, 6 and 9, with one
                                                // separator character between fields. For
                                                // "$DLGHT:12-30-04-15" this writes 1, 12, 30, 4, 15.
                                                ba = (String)@as.Substring(7, @as.Length - 7);
                                                m[o++] = 1;
                                                m[o++] = Convert.ToByte(ba.Substring(0, 2));
                                                m[o++] = Convert.ToByte(ba.Substring(3, 2));
                                                m[o++] = Convert.ToByte(ba.Substring(6, 2));
                                                m[o++] = Convert.ToByte(ba.Substring(9, 2));
                                            }
                                            catch
                                            {
                                                // A bad field stops reading with result 1. The tag
                                                // byte and any fields written before the failure
                                                // stay in m and count in o.
                                                y = 1;
                                                break;
                                            }
                                        }
                                        else if (ba == "$RSTNO:")
                                        {
                                            // A false result from TryParseByteField aborts the
                                            // whole parse, returning the tag's code.
                                            bf = TryParseByteField(@as, 2, ref bd);

                                            if (bf == false)
                                            {
                                                be = 2;
                                                return be;
                                            }

                                            m[o++] = 2;
                                            m[o++] = bd;
                                        }
                                        else if (ba == "$RSTNM:")
                                        {
                                            // WriteEncodedString encodes string tags with code 3
                                            // (and 4 for $CONAM). A nonzero result stops reading
                                            // and becomes the return value, unless nothing was
                                            // written at all.
                                            y = WriteEncodedString(@as, ref m, ref o, 3);

                                            if (y != 0)
                                                break;
                                        }
                                        else if (ba == "$CONAM:")
                                        {
                                            y = WriteEncodedString(@as, ref m, ref o, 4);

                                            if (y != 0)
                                                break;
                                        }
                                        else if (ba == "$PRNOK:")
                                        {
                                            bf = TryParseByteField(@as, 1, ref bd);

                                            if (bf == false)
                                            {
                                                be = 7;
                                                return be;
                                            }

                                            m[o++] = 7;
                                            m[o++] = bd;

                                        }
                                        else if (ba == "$TKRAR:")
                                        {
                                            bf = TryParseByteField(@as, 1, ref bd);

                                            if (bf == false)
                                            {
                                                be = 8;
                                                return be;
                                            }

                                            m[o++] = 8;
                                            // For this and the other flag-like tags, an input of 1
                                            // is stored as 96 and any other value is stored
                                            // unchanged. So "$TKRAR:1" yields 8, 96 and "$TKRAR:0"
                                            // yields 8, 0.
                                            if (bd == 1) bd = 96;
                                            m[o++] = bd;
                                        }
                                        else if (ba == "$IRSYS:")
                                        {
                                            bf = TryParseByteField(@as, 1, ref bd);

                                            if (bf == false)
                                            {
                                                be = 9;
                                                return be;
                                            }
                                            m[o++] = 9;
                                            if (bd == 1) bd = 96;
                                            m[o++] = bd;
                                        }
                                        else if (ba == "$PSDEF:")
                                        {
                                            bf = TryParseByteField(@as, 1, ref bd);

                                            if (bf == false)
                                            {
                                                be = 10;
                                                return be;
                                            }
                                            m[o++] = 10;
                                            if (bd == 1) bd = 96;
                                            m[o++] = bd;
                                        }
                                        else if (ba == "$PSBAD:")
                                        {
                                            bf = TryParseByteField(@as, 1, ref bd);

                                            if (bf == false)
                                            {
                                                be = 11;
                                                return be;
                                            }
                                            m[o++] = 11;
                                            if (bd == 1) bd = 96;
                                            m[o++] = bd;
                                        }
                                        else if (ba == "$PSEND:")
                                        {
                                            bf = TryParseByteField(@as, 1, ref bd);

                                            if (bf == false)
                                            {
                                                be = 12;
                                                return be;
                                            }
                                            m[o++] = 12;
                                            if (bd == 1) bd = 96;
                                            m[o++] = bd;
                                        }
                                        else if (ba == "$PSNON:")
                                        {
                                            // $PSNON passes 3 to TryParseByteField where most tags
                                            // pass 1, and its value is stored without remapping.
                                            bf = TryParseByteField(@as, 3, ref bd);

                                            if (bf == false)
                                            {
                                                be = 13;
                                                return be;
                                            }
                                            m[o++] = 13;
                                            m[o++] = bd;
                                        }
                                        else if (ba == "$ALLOW:")
                                        {
                                            bf = TryParseByteField(@as, 1, ref bd);

                                            if (bf == false)
                                            {
                                                be = 14;
                                                return be;
                                            }
                                            m[o++] = 14;
                                            if (bd == 1) bd = 96;
                                            m[o++] = bd;
                                        }
                                        else if (ba == "$TIKTS:")
                                        {
                                            bf = TryParseByteField(@as, 1, ref bd);

                                            if (bf == false)
                                            {
                                                be = 16;
                                                return be;
                                            }
                                            m[o++] = 16;
                                            // The tag byte 16 is already written when this check
                                            // runs. Only 1 to 3 are accepted; 0 or anything above
                                            // 3 returns 16.
                                            if (bd == 0 || bd > 3)
                                            {
                                                be = 16;
                                                return be;
                                            }
                                            m[o++] = bd;
                                        }
                                        else if (ba == "$ENCOM:")
                                        {
                                            bf = TryParseByteField(@as, 1, ref bd);

                                            if (bf == false)
                                            {
                                                be = 17;
                                                return be;
                                            }
                                            m[o++] = 17;
                                            // $ENCOM reverses the usual mapping: 1 becomes 0 and
                                            // every other value becomes 96.
                                            if (bd == 1) bd = 0; else bd = 96;
                                            m[o++] = bd;
                                        }
                                        else if (ba == "$CKLAN:")
                                        {
                                            bf = TryParseByteField(@as, 1, ref bd);

                                            if (bf == false)
                                            {
                                                be = 18;
                                                return be;
                                            }
                                            // $CKLAN accepts 0 to 4 and stores the value as is.
                                            if (bd > 4)
                                            {
                                                be = 18;
                                                return be;
                                            }
                                            m[o++] = 18;
                                            m[o++] = bd;
                                        }
                                        else if (ba == "$NODEF:")
                                        {
                                            bf = TryParseByteField(@as, 1, ref bd);

                                            if (bf == false)
                                            {
                                                be = 19;
                                                return be;
                                            }
                                            // $NODEF and $FULON accept only 0 or 1. $NODEF stores
                                            // the value directly, while $FULON maps 1 to 96.
                                            if ((bd != 0) && (bd != 1))
                                            {
                                                be = 19;
                                                return be;
                                            }

                                            m[o++] = 19;
                                            m[o++] = bd;
                                        }
                                        else if (ba == "$FULON:")
                                        {
                                            bf = TryParseByteField(@as, 1, ref bd);

                                            if (bf == false)
                                            {
                                                be = 21;
                                                return be;
                                            }
                                            if ((bd != 0) && (bd != 1))
                                            {
                                                be = 21;
                                                return be;
                                            }
                                            if (bd == 1) bd = 96;
                                            m[o++] = 21;
                                            m[o++] = bd;
                                        }
                                        else if (ba == "$GALRY:")
                                        {
                                            try
                                            {
                                                // Same layout as $DLGHT, but with three two-digit
                                                // fields at offsets 0, 3 and 6 under code 20.
                                                // "$GALRY:05.10.20" writes 20, 5, 10, 20, and a bad
                                                // field stops reading with result 20.
                                                ba = (String)@as.Substring(7, @as.Length - 7);

                                                m[o++] = 20;
                                                m[o++] = Convert.ToByte(ba.Substring(0, 2));
                                                m[o++] = Convert.ToByte(ba.Substring(3, 2));
                                                m[o++] = Convert.ToByte(ba.Substring(6, 2));
                                            }
                                            catch
                                            {
                                                y = 20;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                    catch { }
                }
            }
            finally
            {
                // The reader is closed before the stream it wraps.
                bb.Close();
                bc.Close();
            }

            // An empty payload is an error even if every line parsed, and this check overrides any
            // code recorded in y.
            if (o == 0)
            {
                be = 2026;
            }
            else
            {
                be = y;
            }

            return be;
        }

        /// <summary>
        /// Loads pwx.txt from folder m, sends its encoded contents using link settings d, and
        /// returns the resulting status code. When feature 796 is enabled, it returns 0 at once
        /// without reading the file or touching the link.
        /// </summary>
        public short ReadParameterFile(ixreRel.NetTypes.LINK_PARAMS_TYPE d, string m)
        {
            short o = 0, y = 0, ba = 0;
            string bb;
            short bc;
            ushort bd;
            byte[] bf;
            short bh = 0;

            if (FeatureFlags.FeatureFlags.IsFeatureEnabled(796))
                return bh;

            // The encoded payload from pwx.txt must fit in these 1000 bytes.
            bf = new byte[1000];
            // LinkParams is stored before anything else; the response step below reads its
            // maxRetry.
            LinkParams = d;
            // A nonzero code from GetResultCode is returned before any file is read, and Shutdown
            // is not called on this path.
            o = GetResultCode();

            if (o != 0)
                return o;

            bb = Path.Combine(m, "pwx.txt");
            o = ParseRecord(bb, ref bf, ref y);

            // Once GetResultCode has succeeded, Shutdown is called on both the parse-error path
            // and the normal path.
            if (o != 0)
            {
                Shutdown();
                return o;
            }

            // ba is the write position in Buffer2. BuildHeader takes it by reference, together
            // with the payload length y and the values 84 and 1, and the payload is copied from
            // wherever ba is left.
            ba = 0;
            BuildHeader(ref ba, y, 84, 1);

            for (bc = 0; bc < y; bc++)
                ((byte[])Buffer2)[ba + bc] = bf[bc];

            // ba is advanced by y before WriteUInt16, so the checksum lands directly after the
            // payload.
            bd = ComputeChecksum2(y);
            ba += y;
            WriteUInt16(ba, bd);
            SendPending();
            // 84 is passed here as well as to BuildHeader, along with the retry count from the
            // stored link parameters. The outcome is then read from StatusCode after Shutdown.
            ParseResponseFrame(false, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 84, 0, 1);
            Shutdown();
            bh = StatusCode;

            return bh;
        }

        /// <summary>
        /// Checks buffer m against the text d and returns 0 when everything matches; otherwise it
        /// returns the code of the first failing check. d carries a digit at index 12 and four hex
        /// digits at indexes 19 to 22. m carries a little-endian length at 20–21 and a
        /// little-endian checksum at 30–31.
        /// </summary>
        public short VerifyResponse(String d, byte[] m, ushort o)
        {
            ushort y, @as, ba, bb, bc;
            String bd, be;
            byte bf;
            ushort bg;

            if (d.Length != 27) return 2033;

            bd = d.Substring(12, 1);
            if (bd.Length != 1) return 2034;

            bc = 0;
            be = d.Substring(19, 4);
            if (be.Length != 4) return 2035;

            try
            {
                // "A" gives 10 and "0" to "9" give their value. Any other character fails
                // Convert.ToByte and returns 2036.
                if (bd == "A")
                {
                    bf = 10;
                }
                else
                {
                    bf = Convert.ToByte(bd);
                }

                // The four characters are parsed as hexadecimal, so "01A3" gives 419.
                bg = Convert.ToUInt16(be, 16);
            }
            catch
            {
                return 2036;
            }

            // The length is little-endian: m[20] = 0x10 and m[21] = 0x01 give 272.
            y = (ushort)((m[21] << 8) + m[20]);

            // Lengths above 420 are rejected with 2022 before any summing, which caps the bytes
            // read from m at 452.
            if (y > 420)
            {
                return 2022;
            }

            // The sum covers indexes 0 to y + 31, so m must hold at least y + 32 bytes; with y =
            // 272 that is 304 bytes.
            @as = (ushort)(y + 32);
            ba = (ushort)((m[31] << 8) + m[30]);

            // The checksum bytes at 30 and 31 are left out of their own sum. Since bc is a ushort,
            // the sum wraps modulo 65536.
            for (bb = 0; bb < @as; bb++)
            {
                if (bb < 30 || bb > 31)
                    bc += m[bb];
            }

            // The computed sum must equal the stored checksum, or 2023 is returned. The hex value
            // from d must then equal that same stored checksum, or 2037 is returned.
            if (bc != ba)
            {
                return 2023;
            }

            if (bg != ba)
            {
                return 2037;
            }

            // Last, the digit from d must equal m[11], else 2038.
            if (bf != m[11])
            {
                return 2038;
            }

            return 0;
        }
    }
}
