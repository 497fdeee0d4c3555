/*
 * Builds data files in a local directory and sends each one to a terminal through ExecuteTransfer,
 * choosing a block type and a remote directory from feature flags and the hardware type.
 * BuildPresellFile runs one of two presell export routines first, while ExportVadeRecords can
 * first turn the text file vade.txt into the binary file vade.dat through ConvertVadeFile.
 * ConvertVadeFile keeps its readers and writers in the shared fields sourceStream, sourceReader,
 * outputStream and outputWriter, and calls ReleaseResources on every exit once both streams are
 * open. It writes a 16-byte placeholder header, then 38-byte records, then goes back and writes
 * the finished header.
 */
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using static ixreRel.NetTypes;

namespace LinkTransfer
{
	internal partial class BlockTransfer : App.Framing.FrameEncoder
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public short BuildPresellFile(LINK_PARAMS_TYPE parameters, string directory, byte terminalId, byte listType, byte listNumber)
		{
			short result = 0;
			uint transferred = 0;
			byte blockType = 0;
			string subDirectory = null;
			string remoteDirectory;
			string fileName;
			string extension;
			string localPath;

			// With feature 776 set, no export runs: result stays 0, blockType stays 0,
			// subDirectory stays null, and the file named from the list is sent from the /data
			// path.
			if (!FeatureFlags.FeatureFlags.HasFeature(776))
			{
				subDirectory = "";
				// Any hwType other than 16 sends the fixed file presell.dat as block 39. Type 16
				// falls through and sends a file named from the list, as block 62.
				if (parameters.hwType != 16)
				{
					result = ExportPresell(directory, terminalId, listType);
					blockType = 39;
					remoteDirectory = "/home/termuser/misc/";
					fileName = "presell";
					extension = "dat";
					localPath = (string)ConcatTwoStrings(directory, "presell.dat");
					// A nonzero export code is returned as it is, without a transfer.
					if (result == 0)
					{
						result = ExecuteTransfer(parameters, localPath, blockType, subDirectory, remoteDirectory, fileName, extension, ref transferred, true);
					}
					return result;
				}
				result = ExportPresellByName(directory, terminalId, listType, listNumber);
				blockType = 62;
			}

			remoteDirectory = "/data/termuser/home/misc/";
			fileName = BuildPresellName(listType, listNumber);
			extension = "dat";
			localPath = (string)ConcatFourStrings(directory, fileName, ".", extension);
			if (result == 0)
			{
				result = ExecuteTransfer(parameters, localPath, blockType, subDirectory, remoteDirectory, fileName, extension, ref transferred, true);
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private short ConvertVadeFile(string directory, byte terminalId)
		{
			byte[] record = new byte[100];
			UTF8Encoding encoding = new UTF8Encoding();
			byte[] header = new byte[16];
			bool headerPending = true;
			uint checksum = 0;
			ushort totalLength = 0;
			ushort position;
			ushort minutes;
			string line;
			string field;
			byte index;
			byte[] nameBytes;

			try
			{
				sourceStream = new FileStream((string)ConcatTwoStrings(directory, "vade.txt"), FileMode.Open, FileAccess.Read);
				sourceReader = new StreamReader((Stream)sourceStream);
			}
			catch
			{
				// 2003 means vade.txt could not be opened. 2000 means vade.dat could not be
				// created, and the input is closed before returning.
				return 2003;
			}
			try
			{
				outputStream = new FileStream((string)ConcatTwoStrings(directory, "vade.dat"), FileMode.Create);
				outputWriter = new BinaryWriter((Stream)outputStream);
			}
			catch
			{
				CloseReader(sourceReader);
				CloseStream(sourceStream);
				return 2000;
			}

			try
			{
				while ((line = (string)ReadLineFrom(sourceReader)) != null)
				{
					// A record line has at least 20 characters and a '*' at index 17. Lines that
					// start with a space or '/' are skipped.
					if (GetStringLength4(line) < 20 || GetCharAt4(line, 17) != '*')
					{
						continue;
					}
					if (GetCharAt4(line, 0) == ' ' || GetCharAt4(line, 0) == '/')
					{
						continue;
					}

					position = 0;
					// Only the first 38 bytes of the 100-byte buffer are cleared and written, so
					// the unused name bytes end up as zero padding.
					for (index = 0; index < 38; index++)
					{
						record[index] = 0;
					}

					try
					{
						// Byte 0 comes from columns 0-1. Two times follow as little-endian minute
						// counts: "08" at column 3 and "30" at column 5 give 510, stored as 254,
						// 1. Byte 5 comes from columns 13-15, and the name takes bytes 6-37.
						field = (string)GetSubstring(line, 0, 2);
						record[position++] = ParseByte(field);

						field = (string)GetSubstring(line, 3, 2);
						minutes = (ushort)ParseByte(field);
						minutes *= 60;
						field = (string)GetSubstring(line, 5, 2);
						minutes += ParseByte(field);
						record[position++] = (byte)(minutes % 256);
						record[position++] = (byte)(minutes / 256);

						field = (string)GetSubstring(line, 8, 2);
						minutes = (ushort)ParseByte(field);
						minutes *= 60;
						field = (string)GetSubstring(line, 10, 2);
						minutes += ParseByte(field);
						record[position++] = (byte)(minutes % 256);
						record[position++] = (byte)(minutes / 256);

						field = (string)GetSubstring(line, 13, 3);
						record[position++] = ParseByte(field);
					}
					catch
					{
						ReleaseResources();
						return 2004;
					}

					field = "";
					// The name runs from column 18 through the closing '*', at most 32 characters.
					// A bare '*' counts as an empty name and is rejected.
					for (index = 0; index < 32; index++)
					{
						field = (string)ConcatTwo(field, GetCharAt4(line, 18 + index));
						if (GetCharAt4(line, 18 + index) == '*')
						{
							break;
						}
					}
					if (GetStringLength4(field) <= 1)
					{
						ReleaseResources();
						return 2004;
					}

					nameBytes = (byte[])GetEncodedBytes(encoding, field);
					for (index = 0; index < 32; index++)
					{
						// The copy stops at the '*' terminator, so it is never stored.
						if (nameBytes[index] == 42)
						{
							break;
						}
						record[position + index] = nameBytes[index];
					}
					position += 32;

					if (headerPending)
					{
						WriteBytes(outputWriter, header, 0, 16);
						headerPending = false;
					}
					for (index = 0; index < 38; index++)
					{
						checksum += record[index];
					}
					WriteBytes(outputWriter, record, 0, 38);
					totalLength += 38;
				}
			}
			catch
			{
				ReleaseResources();
				return 2004;
			}

			if (totalLength < 38)
			{
				ReleaseResources();
				return 2004;
			}

			// The header gets the terminal id, the byte-sum checksum and the total record length,
			// then overwrites the zero placeholder at offset 0.
			WriteHeader(ref header, terminalId, checksum, totalLength, 0, 42);
			SeekStream(outputStream, 0L, SeekOrigin.Begin);
			WriteBytes(outputWriter, header, 0, 16);
			ReleaseResources();
			return 0;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short ExportVadeRecords(LINK_PARAMS_TYPE parameters, string directory, byte terminalId)
		{
			short result = 0;
			uint transferred = 0;
			string subDirectory = null;
			string remoteDirectory;
			string localPath;

			// With feature 780 set, no conversion runs and whatever vade.dat already exists is
			// sent with a null subDirectory.
			if (!FeatureFlags.FeatureFlags.HasFeature(780))
			{
				result = ConvertVadeFile(directory, terminalId);
				if (result != 0)
				{
					return result;
				}
				subDirectory = "";
			}

			if (parameters.hwType != 16)
			{
				remoteDirectory = "/home/termuser/misc/";
			}
			else
			{
				remoteDirectory = "/data/termuser/home/misc/";
			}
			localPath = (string)ConcatTwoStrings(directory, "vade.dat");
			result = ExecuteTransfer(parameters, localPath, 42, subDirectory, remoteDirectory, "vade", "dat", ref transferred, true);
			return result;
		}
	}
}
