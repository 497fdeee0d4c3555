/*
 * Converts a string into a byte array in three stages. EncodeText first gets Windows-1256 bytes
 * for the string. ReorderForDisplay then reverses them while keeping each run of ASCII digits in
 * its original order. ShapeLetters remaps letter bytes through a table and rewrites adjacent pairs
 * that can join. A final filter shifts digits up by 80, keeps a fixed set of symbol and letter
 * bytes, and zeroes everything else. The nested ByteBuffer is a small stack used only while
 * reordering, and OutputLength records the input length of the last encode.
 */
using System;
using System.Text;

namespace TextCodec
{
    /// <summary>
    /// Besides the constants, the only instance state is OutputLength; every other value lives in
    /// locals of the method that uses it.
    /// </summary>
    internal class BlockEncoder
    {
        /// <summary>
        /// A last-in, first-out stack of up to 30 bytes, where Position is the index of the top
        /// byte and -1 means empty.
        /// </summary>
        public class ByteBuffer
        {
            public sbyte Position;

            /// <summary>
            /// Stored as object, so every read and write casts it back to byte[].
            /// </summary>
            public object Buffer;

            public ByteBuffer()
            {
                Position = -1;
                Buffer = new byte[30];
            }

            /// <summary>
            /// Returns true when the stack is empty, so callers loop on !HasRemaining() to drain
            /// it.
            /// </summary>
            public bool HasRemaining()
            {
                return Position == -1;
            }

            /// <summary>
            /// Pops the top byte. On an empty stack it returns 32 and leaves Position at -1.
            /// </summary>
            public byte ReadByte()
            {
                byte result = 32;
                if (!HasRemaining())
                {
                    result = ((byte[])Buffer)[Position];
                    Position--;
                }
                return result;
            }

            /// <summary>
            /// Position is incremented before the store, so the first write lands at index 0; a
            /// 31st byte pushed without a pop indexes past the 30-slot array and throws
            /// IndexOutOfRangeException.
            /// </summary>
            public void WriteByte(byte d)
            {
                Position++;
                ((byte[])Buffer)[Position] = d;
            }
        }

        /// <summary>
        /// Each suffixed name (Alt, Second, Third) carries the same value as its base name, so
        /// comparing against either one matches the same byte.
        /// </summary>
        public const byte Code144 = 144;

        public const byte Code145 = 145;

        public const byte Code141 = 141;

        public const byte Code146 = 146;

        public const byte Code146Alt = 146;

        public const byte Code147 = 147;

        public const byte Code147Alt = 147;

        public const byte Code148 = 148;

        public const byte Code148Alt = 148;

        public const byte Code149 = 149;

        public const byte Code149Alt = 149;

        public const byte Code150 = 150;

        public const byte Code150Alt = 150;

        public const byte Code151 = 151;

        public const byte Code151Alt = 151;

        public const byte Code152 = 152;

        public const byte Code152Alt = 152;

        public const byte Code153 = 153;

        public const byte Code153Alt = 153;

        public const byte Code154 = 154;

        public const byte Code154Alt = 154;

        public const byte Code155 = 155;

        public const byte Code155Alt = 155;

        public const byte Code156 = 156;

        public const byte Code156Alt = 156;

        public const byte Code157 = 157;

        public const byte Code157Alt = 157;

        public const byte Code158 = 158;

        public const byte Code158Alt = 158;

        public const byte Code159 = 159;

        public const byte Code159Alt = 159;

        public const byte Code160 = 160;

        public const byte Code160Alt = 160;

        public const byte Code161 = 161;

        public const byte Code161Alt = 161;

        public const byte Code162 = 162;

        public const byte Code162Alt = 162;

        public const byte Code163 = 163;

        public const byte Code163Alt = 163;

        public const byte Code164 = 164;

        public const byte Code164Alt = 164;

        public const byte Code165 = 165;

        public const byte Code165Alt = 165;

        public const byte Code166 = 166;

        public const byte Code166Alt = 166;

        public const byte Code167 = 167;

        public const byte Code167Alt = 167;

        public const byte Code168 = 168;

        public const byte Code168Alt = 168;

        public const byte Code169 = 169;

        public const byte Code169Alt = 169;

        public const byte Code170 = 170;

        public const byte Code170Alt = 170;

        public const byte Code171 = 171;

        public const byte Code171Alt = 171;

        public const byte Code172 = 172;

        public const byte Code172Alt = 172;

        public const byte Code173 = 173;

        public const byte Code173Alt = 173;

        public const byte Code174 = 174;

        public const byte Code174Alt = 174;

        public const byte Code175 = 175;

        public const byte Code175Alt = 175;

        public const byte Code175Second = 175;

        public const byte Code175Third = 175;

        public const byte Code224 = 224;

        public const byte Code224Alt = 224;

        public const byte Code224Second = 224;

        public const byte Code224Third = 224;

        public const byte Code225 = 225;

        public const byte Code226 = 226;

        public const byte Code227 = 227;

        public const byte Code228 = 228;

        public const byte Code229 = 229;

        public const byte Code230 = 230;

        public const byte Code231 = 231;

        public const byte Code232 = 232;

        public const byte Code233 = 233;

        public const byte Code233Alt = 233;

        public const byte Code234 = 234;

        public const byte Code234Alt = 234;

        public const byte Code235 = 235;

        public const byte Code235Alt = 235;

        public const byte Code236 = 236;

        public const byte Code236Alt = 236;

        public const byte Code237 = 237;

        public const byte Code237Alt = 237;

        public const byte Code238 = 238;

        public const byte Code238Alt = 238;

        public const byte Code239 = 239;

        public const byte Code239Alt = 239;

        public const byte Code240 = 240;

        public const byte Code240Alt = 240;

        public const byte Code241 = 241;

        public const byte Code241Alt = 241;

        public const byte Code243 = 243;

        public const byte Code243Alt = 243;

        public const byte Code244 = 244;

        public const byte Code244Alt = 244;

        public const byte Code245 = 245;

        public const byte Code245Alt = 245;

        public const byte Code246 = 246;

        public const byte Code246Alt = 246;

        public const byte Code247 = 247;

        public const byte Code247Alt = 247;

        public const byte Code248 = 248;

        public const byte Code248Alt = 248;

        public const byte Code249 = 249;

        public const byte Code249Alt = 249;

        public const byte Code250 = 250;

        public const byte Code251 = 251;

        public const byte Code253 = 253;

        public const byte Code252 = 252;

        public const byte Code254 = 254;

        public const byte Code254Alt = 254;

        public const byte Code242 = 242;

        public const byte Code242Alt = 242;

        public const byte Code142 = 142;

        public const byte Code142Alt = 142;

        /// <summary>
        /// Set from m.Length cast to byte, so lengths above 255 wrap: a 256-character string gives
        /// 0 and a 300-character string gives 44.
        /// </summary>
        public byte OutputLength;

        /// <summary>
        /// 128..137 is exactly where EncodeText moves ASCII digits (48+80 through 57+80). The remap
        /// table in ShapeLetters produces none of these values, so during shaping only input bytes
        /// already in this range match.
        /// </summary>
        private bool IsEncodedDigit(byte d)
        {
            if (d >= 128 && d <= 137)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The same punctuation set that EncodeText passes through unchanged; space (32) is checked
        /// separately by the caller.
        /// </summary>
        private bool IsSymbol(byte d)
        {
            char c = (char)d;
            switch (c)
            {
                case '!':
                case '%':
                case '(':
                case ')':
                case '*':
                case '+':
                case '-':
                case '.':
                case '/':
                case ':':
                case '<':
                case '=':
                case '>':
                case '?':
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Applied to the left byte of a joining pair. 228, 232 and 251 are values ToJoinedForm
        /// produces, so a byte already changed as a right neighbour changes again here: 225 becomes
        /// 228 as a right neighbour, then 227 if its own right neighbour also joins.
        /// </summary>
        public byte TransformByte(byte d)
        {
            switch (d)
            {
                case 144:
                    return 145;
                case 225:
                    return 226;
                case 228:
                    return 227;
                case 229:
                    return 230;
                case 232:
                    return 231;
                case 251:
                    return 250;
                case 253:
                    return 252;
                default:
                    return d;
            }
        }

        /// <summary>
        /// Decides whether the right byte of a pair joins. The accepted values are 142, 146–161,
        /// 167–175, 224–241, 243–247 and 249–254, so 143–145, 162–166, 242 and 248 never trigger a
        /// join.
        /// </summary>
        private bool CanJoin(byte d)
        {
            return d == 142
                || (d >= 146 && d <= 161)
                || (d >= 167 && d <= 175)
                || (d >= 224 && d <= 241)
                || (d >= 243 && d <= 247)
                || (d >= 249 && d <= 254);
        }

        /// <summary>
        /// Applied to the right byte of a joining pair. Most entries step to the next value
        /// (146→147); a few jump (225→228, 241→243, 249→251). Both 252 and 253 become 254, and
        /// unlisted values, such as odd bytes already in joined form, come back unchanged.
        /// </summary>
        private byte ToJoinedForm(byte d)
        {
            switch (d)
            {
                case 146:
                    return 147;
                case 148:
                    return 149;
                case 150:
                    return 151;
                case 152:
                    return 153;
                case 154:
                    return 155;
                case 156:
                    return 157;
                case 158:
                    return 159;
                case 160:
                    return 161;
                case 167:
                    return 168;
                case 169:
                    return 170;
                case 171:
                    return 172;
                case 173:
                    return 174;
                case 225:
                    return 228;
                case 226:
                    return 227;
                case 229:
                    return 232;
                case 230:
                    return 231;
                case 233:
                    return 234;
                case 235:
                    return 236;
                case 237:
                    return 238;
                case 239:
                    return 240;
                case 241:
                    return 243;
                case 244:
                    return 245;
                case 246:
                    return 247;
                case 249:
                    return 251;
                case 252:
                case 253:
                    return 254;
                default:
                    return d;
            }
        }

        /// <summary>
        /// Does nothing to d's values until the final copy; all work happens in a scratch array
        /// that is written back at the end.
        /// </summary>
        private void ShapeLetters(ref byte[] d, bool m)
        {
            short num;
            byte[] array = new byte[d.Length];
            if (m)
            {
                for (num = 0; num < d.Length; num++)
                {
                    byte b = d[num];
                    byte value;
                    // Table remap of single bytes; a byte not listed keeps its value, and 236 and
                    // 237 both map to 253.
                    switch (b)
                    {
                        case 129:
                            value = 148;
                            break;
                        case 141:
                            value = 156;
                            break;
                        case 142:
                            value = 166;
                            break;
                        case 144:
                            value = 239;
                            break;
                        case 152:
                            value = 237;
                            break;
                        case 191:
                            value = 140;
                            break;
                        case 194:
                            value = 141;
                            break;
                        case 198:
                            value = 142;
                            break;
                        case 199:
                            value = 144;
                            break;
                        case 200:
                            value = 146;
                            break;
                        case 202:
                            value = 150;
                            break;
                        case 203:
                            value = 152;
                            break;
                        case 204:
                            value = 154;
                            break;
                        case 205:
                            value = 158;
                            break;
                        case 206:
                            value = 160;
                            break;
                        case 207:
                            value = 162;
                            break;
                        case 208:
                            value = 163;
                            break;
                        case 209:
                            value = 164;
                            break;
                        case 210:
                            value = 165;
                            break;
                        case 211:
                            value = 167;
                            break;
                        case 212:
                            value = 169;
                            break;
                        case 213:
                            value = 171;
                            break;
                        case 214:
                            value = 173;
                            break;
                        case 216:
                            value = 175;
                            break;
                        case 217:
                            value = 224;
                            break;
                        case 218:
                            value = 225;
                            break;
                        case 219:
                            value = 229;
                            break;
                        case 221:
                            value = 233;
                            break;
                        case 222:
                            value = 235;
                            break;
                        case 223:
                            value = 237;
                            break;
                        case 225:
                            value = 241;
                            break;
                        case 227:
                            value = 244;
                            break;
                        case 228:
                            value = 246;
                            break;
                        case 229:
                            value = 249;
                            break;
                        case 230:
                            value = 248;
                            break;
                        case 236:
                        case 237:
                            value = 253;
                            break;
                        default:
                            value = b;
                            break;
                    }
                    array[num] = value;
                }
                // Runs left to right over the already reversed bytes, so array[num + 1] is the
                // character that came before array[num] in the original string. It stops one short
                // of the end because each step reads the next byte.
                for (num = 0; num < d.Length - 1; num++)
                {
                    // A pair is rewritten only if the right byte can join and the left byte is not
                    // an encoded digit, an ASCII digit, a listed symbol or a space.
                    if (!CanJoin(array[num + 1]) || IsEncodedDigit(array[num]) || (array[num] >= 48 && array[num] <= 57) || IsSymbol(array[num]) || array[num] == 32)
                    {
                        continue;
                    }
                    // Example: [200, 200] becomes [146, 146] after the table, then
                    // TransformByte(146) stays 146 and ToJoinedForm(146) gives 147, so the result
                    // is [146, 147]. With a third 146, the next step sees 147 on the left and
                    // turns the last byte into 147 as well.
                    array[num] = TransformByte(array[num]);
                    array[num + 1] = ToJoinedForm(array[num + 1]);
                }
            }
            for (num = 0; num < d.Length; num++)
            {
                d[num] = array[num];
            }
        }

        /// <summary>
        /// Reverses the byte order but restores each run of ASCII digits to its original order,
        /// using ByteBuffer as a stack.
        /// </summary>
        private void ReorderForDisplay(ref byte[] d, bool m)
        {
            short num;
            byte[] reversed = new byte[d.Length];
            byte[] result = new byte[d.Length];
            if (m)
            {
                short length = (short)d.Length;
                for (num = 0; num < length; num++)
                {
                    // Plain reversal: the last input byte becomes reversed[0].
                    reversed[num] = d[length - num - 1];
                }
                byte count = 0;
                // Digits are pushed here until a non-digit arrives. A run of more than 30
                // consecutive digits overflows the stack.
                ByteBuffer digits = new ByteBuffer();
                for (num = 0; num < length; num++)
                {
                    byte b = reversed[num];
                    if (b >= 48 && b <= 57)
                    {
                        digits.WriteByte(b);
                        continue;
                    }
                    // Popping in LIFO order undoes the reversal of the digit run. Example: "ab12
                    // c" reverses to "c 21ba"; '2' and '1' are pushed, then 'b' flushes them as
                    // "12", giving "c 12ba".
                    while (!digits.HasRemaining())
                    {
                        result[count++] = digits.ReadByte();
                    }
                    result[count++] = b;
                }
                // Flushes digits left at the end of the reversed input, which are the digits that
                // began the original string.
                while (!digits.HasRemaining())
                {
                    result[count++] = digits.ReadByte();
                }
            }
            for (num = 0; num < d.Length; num++)
            {
                d[num] = result[num];
            }
        }

        /// <summary>
        /// Replaces d with a new array; the bytes d held on entry are never read.
        /// </summary>
        public void EncodeText(ref byte[] d, string m)
        {
            OutputLength = (byte)m.Length;
            // Indexed up to bytes.Length below, so the code-page byte count must not exceed
            // OutputLength; otherwise the write into array throws.
            byte[] array = new byte[OutputLength];
            // On .NET Core and later, code page 1256 is available only after
            // CodePagesEncodingProvider is registered; otherwise GetEncoding throws.
            Encoding encoding = Encoding.GetEncoding(1256);
            byte[] bytes = encoding.GetBytes(m);
            // Reordering comes before shaping so that the joining pass sees neighbours in reversed
            // order. Shaping keeps ASCII digits unchanged so that the filter below can still
            // recognise them.
            ReorderForDisplay(ref bytes, true);
            ShapeLetters(ref bytes, true);
            for (short num = 0; num < bytes.Length; num++)
            {
                byte b = bytes[num];
                byte value = 0;
                // Moves digits into 128..137: '5' (53) becomes 133.
                if (b >= 48 && b <= 57)
                {
                    value = (byte)(b + 80);
                }
                else
                {
                    switch (b)
                    {
                        case 32:
                        case 33:
                        case 37:
                        case 40:
                        case 41:
                        case 42:
                        case 43:
                        case 45:
                        case 46:
                        case 47:
                        case 60:
                        case 61:
                        case 62:
                        case 63:
                            value = b;
                            break;
                        default:
                            // Letter bytes outside these ranges become 0. For example, 201 has no
                            // entry in the remap table, stays 201, and is written out as 0; 143 is
                            // also dropped.
                            if (b == 140 || b == 141 || b == 142 || (b >= 144 && b <= 175) || (b >= 224 && b <= 254))
                            {
                                value = b;
                            }
                            break;
                    }
                }
                array[num] = value;
            }
            // The caller's variable now points at the filtered array, which is OutputLength bytes
            // long.
            d = array;
        }
    }
}
