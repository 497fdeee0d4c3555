/*
 * Converts a text list of persona entries into the binary pers.dat file in the given folder, and
 * returns 0 or an error code. A hardware check picks the source file name and the required
 * data-line length. Each entry is a '*' line holding a name, followed by a fixed-column data line.
 * The entry is packed into a record and appended after a 16-byte placeholder header. Once every
 * entry is written, the header is rebuilt with the checksum and total length and written over the
 * placeholder at the start of the file.
 */
using System.IO;
using System.Text;

namespace LinkTransfer
{
	internal partial class BlockTransfer : App.Framing.FrameEncoder
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private short ConvertPersonaFile (string folder) {
			byte index;
			ushort offset, dateCode;
			int position;
			string line;
			string text;
			uint value;
			byte[] nameBytes;
			long number;
			byte[] valueBytes;
			string sourcePath, targetPath;
			byte[] record;
			UTF8Encoding encoding;
			uint checksum;
			bool firstRecord;
			byte[] header;
			uint totalLength;
			bool hardware;
			byte lineLength;

			offset = 0;
			nameBytes = new byte[100];
			valueBytes = new byte[8];
			record = new byte[200];
			encoding = new UTF8Encoding();
			firstRecord = true;
			header = new byte[16];
			// Selects the layout: 66-column lines with an extra trailing field, or 55-column
			// lines.
			hardware = CheckSpecialHardware();
			if (hardware) {
				sourcePath = (string)ConcatTwoStrings(folder, "new_pers.txt");
				targetPath = (string)ConcatTwoStrings(folder, "pers.dat");
				lineLength = 66;
			}
			else {
				sourcePath = (string)ConcatTwoStrings(folder, "opers.txt");
				targetPath = (string)ConcatTwoStrings(folder, "pers.dat");
				lineLength = 55;
			}

			try {
				sourceStream = new FileStream(sourcePath, FileMode.Open, FileAccess.Read);
				sourceReader = new StreamReader((Stream)sourceStream);
			}
			catch {
				// 2003 means the source could not be opened; 2000 means the target could not be
				// created.
				return (short)2003;
			}

			try {
				outputStream = new FileStream(targetPath, FileMode.Create);
				outputWriter = new BinaryWriter((Stream)outputStream);
			}
			catch {
				CloseStream(sourceStream);
				CloseReader(sourceReader);
				return (short)2000;
			}

			// The zeroed header is written first as a placeholder and overwritten at the end.
			for (index = 0; index < 16; index++) {
				header[index] = 0;
			}
			checksum = 0;
			totalLength = 0;

			while (true) {
				offset = 0;
				// Clears the reused buffer so stale bytes from the previous record never leak into
				// the padding.
				for (index = 0; index < 128; index++) {
					record[index] = 0;
				}

				line = (string)ReadLineFrom(sourceReader);
				if (line == null) {
					break;
				}
				if (StringEquals(line, "")) {
					continue;
				}
				if (GetCharAt4(line, 0) == ' ' || GetCharAt4(line, 0) == '/') {
					continue;
				}
				// Only lines starting with '*' begin an entry; all other lines are skipped.
				if (GetCharAt4(line, 0) != '*') {
					continue;
				}

				text = "";
				CurrentLine = line;
				// Collects up to 63 characters after the leading '*', including the closing '*'.
				// For example "*Ann*" yields "Ann*", and "**" yields "*", which is rejected as
				// empty.
				for (index = 1; index < 64 && index < GetStringLength4(line); index++) {
					text = (string)ConcatTwo(text, (object)GetCharAt4(line, index));
					if (GetCharAt4(line, index) == '*') {
						break;
					}
				}
				if (GetStringLength4(text) <= 1) {
					ReleaseResources();
					return (short)2023;
				}

				nameBytes = (byte[])GetEncodedBytes(encoding, text);
				for (index = 0; index < 64 && index < nameBytes.Length; index++) {
					record[offset + index] = nameBytes[index];
					if (nameBytes[index] == 42) {
						break;
					}
				}
				// The name always occupies 64 bytes, zero-padded.
				offset += 64;

				line = (string)ReadLineFrom(sourceReader);
				// The data line must follow directly and have the exact column width, otherwise
				// error 2023.
				if (line == null || GetStringLength4(line) != lineLength) {
					ReleaseResources();
					return (short)2023;
				}

				try {
					text = (string)GetSubstring(line, 0, 10);
					number = ParseInt64(text);
					valueBytes = (byte[])GetInt64Bytes(number);
					// Keeps only the first 5 bytes of the converted 10-digit number.
					for (index = 0; index < 5; index++) {
						record[offset + index] = valueBytes[index];
					}
					offset += 5;

					text = (string)GetSubstring(line, 11, 3);
					record[offset++] = ParseByte(text);

					text = (string)GetSubstring(line, 15, 6);
					dateCode = ParseDateCode(text);
					// Stored low byte first, so 0x1234 becomes 0x34, 0x12.
					record[offset++] = (byte)(dateCode % 256);
					record[offset++] = (byte)(dateCode / 256);

					text = (string)GetSubstring(line, 22, 5);
					value = ParseUInt32(text);
					record[offset++] = (byte)(value & 255);
					record[offset++] = (byte)((value >> 8) & 255);
					record[offset++] = (byte)((value >> 16) & 255);
					record[offset++] = (byte)((value >> 24) & 255);

					// Reads seven 3-character fields at columns 28, 32, ..., 52, bringing the
					// record to 83 bytes.
					for (position = 28; position <= 52; position += 4) {
						text = (string)GetSubstring(line, position, 3);
						record[offset++] = ParseByte(text);
					}
				}
				catch {
					ReleaseResources();
					return (short)2004;
				}

				if (CheckSpecialHardware()) {
					try {
						text = (string)GetSubstring(line, 56, 10);
						number = ParseUInt32(text);
						valueBytes = (byte[])GetInt64Bytes(number);
						for (index = 0; index < 4; index++) {
							record[offset + index] = valueBytes[index];
						}
						offset += 4;
					}
					catch {
						ReleaseResources();
						return (short)2004;
					}
				}

				if (firstRecord) {
					WriteBytes(outputWriter, header, 0, 16);
					firstRecord = false;
				}

				// The checksum is a plain byte sum of the filled part of the record.
				for (index = 0; index < offset; index++) {
					checksum += record[index];
				}

				if (CheckSpecialHardware()) {
					// On this hardware, records are padded to a fixed 100 bytes; the padding is
					// zero and does not change the checksum.
					offset = 100;
				}
				WriteBytes(outputWriter, record, 0, offset);
				totalLength += offset;
			}

			// A source file with no valid entry counts as failure 2004.
			if (totalLength == 0) {
				ReleaseResources();
				return (short)2004;
			}

			WriteHeader(ref header, 1, checksum, totalLength, 0, 30);
			SeekStream(outputStream, 0L, SeekOrigin.Begin);
			WriteBytes(outputWriter, header, 0, 16);
			ReleaseResources();
			return (short)0;
		}
	}
}
