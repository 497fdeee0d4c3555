/*
 * Converts two text lists in a directory, presell.txt and vade.txt, into binary .dat files made of
 * a 16-byte header followed by fixed-size records, and sends the presell file on through
 * TransferBlock. When the first record is written, each writer reserves the header as zeros. It
 * then adds every record byte into a checksum and counts the record bytes. At the end it builds
 * the header with WriteHeader and rewrites it at offset 0. Status codes are 0 for success, 2003
 * when the text file cannot be opened, 2000 when the .dat file cannot be created, and 2004 for bad
 * lines or no records.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.CompilerServices;
using ixreRel.NetTypes;
using BlockTransfer;

namespace App.FileTransfer
{
	internal partial class RecordConverter : DateCodec
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		private short WritePresellData(string directory, byte deviceId, byte recordType)
		{
			short result = 0;
			byte[] firstRecord = new byte[10];
			byte[] record = new byte[10];
			byte[] header = new byte[16];
			bool isFirst = true;
			uint checksum = 0;
			uint length = 0;

			// The date keeps years since 2000, so 2024 gives y = 24; the date code from wIsnksyFpN
			// is later stored low byte first in the lead record.
			DateTime now = DateTime.Now;
			DATE_TYPE date = default(DATE_TYPE);
			date.y = (byte)(now.Year - 2000);
			date.m = (byte)now.Month;
			date.d = (byte)now.Day;
			ushort dateCode = wIsnksyFpN(date);

			FileStream input;
			StreamReader reader;
			try
			{
				input = new FileStream(directory + "presell.txt", FileMode.Open);
				fileStream2 = input;
				reader = new StreamReader(input);
				fgD9CiokaA = reader;
			}
			catch
			{
				return 2003;
			}

			FileStream target;
			BinaryWriter output;
			try
			{
				target = new FileStream(directory + "presell.dat", FileMode.Create);
				fileStream = target;
				output = new BinaryWriter(target);
				writer = output;
			}
			catch
			{
				reader.Close();
				input.Close();
				return 2000;
			}

			while (true)
			{
				try
				{
					string line = reader.ReadLine();
					if (line == null)
						break;
					// Only lines of exactly 26 characters count, and lines starting with a space
					// or '/' are skipped silently.
					if (line.Length != 26)
						continue;
					if (line[0] == ' ' || line[0] == '/')
						continue;

					try
					{
						// Fixed columns are 0-9 code, 11 digit, 13-15 number, 17-20 and 22-25 two
						// 16-bit values, all stored little-endian; "0000001234 2 005 0100 0200"
						// gives D2 04 00 00, 0x25, 64 00, C8 00.
						uint code = Convert.ToUInt32(line.Substring(0, 10));
						record[0] = (byte)(code & 255);
						record[1] = (byte)(code >> 8 & 255);
						record[2] = (byte)(code >> 16 & 255);
						record[3] = (byte)(code >> 24 & 255);

						// The digit lands in the high nibble of byte 4 and the 3-digit value is
						// ORed in, so values above 15 overlap the digit's bits.
						byte shifted = Convert.ToByte(line.Substring(11, 1));
						shifted <<= 4;
						record[4] = Convert.ToByte(line.Substring(13, 3));
						record[4] |= shifted;

						ushort value = Convert.ToUInt16(line.Substring(17, 4));
						record[5] = (byte)(value % 256);
						record[6] = (byte)(value / 256);

						value = Convert.ToUInt16(line.Substring(22, 4));
						record[7] = (byte)(value % 256);
						record[8] = (byte)(value / 256);
					}
					catch
					{
						// A parse failure stops reading, but records already written still get a
						// header while 2004 is returned.
						result = 2004;
						break;
					}

					// Before the first record come the zero header placeholder and a 9-byte lead
					// record (four zero bytes, recordType, date code), which count toward checksum
					// and length.
					if (isFirst)
					{
						output.Write(header, 0, 16);
						firstRecord[0] = 0;
						firstRecord[1] = 0;
						firstRecord[2] = 0;
						firstRecord[3] = 0;
						firstRecord[4] = recordType;
						firstRecord[5] = (byte)(dateCode % 256);
						firstRecord[6] = (byte)(dateCode / 256);
						for (byte i = 0; i < 9; i++)
							checksum += firstRecord[i];
						output.Write(firstRecord, 0, 9);
						length += 9;
						isFirst = false;
					}

					for (byte i = 0; i < 9; i++)
						checksum += record[i];
					output.Write(record, 0, 9);
					length += 9;
				}
				catch
				{
					result = 2004;
					break;
				}
			}

			// Zero length means no line parsed; otherwise the header carries deviceId, byte sum,
			// record byte count and type 39 and overwrites the placeholder.
			if (length != 0)
			{
				WriteHeader(ref header, deviceId, checksum, length, 0, 39);
				target.Seek(0L, SeekOrigin.Begin);
				output.Write(header, 0, 16);
				ReleaseResources();
				return result;
			}

			ReleaseResources();
			return 2004;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short EnsurePresellFile(LINK_PARAMS_TYPE linkParams, string directory, byte deviceId, byte recordType)
		{
			uint transferred = 0;
			short result;
			// With feature 776 on, presell.dat is not rebuilt and the existing file is sent; a
			// build error returns before any transfer.
			if (!FeatureFlags.FeatureFlags.IsFeatureEnabled(776))
			{
				result = WritePresellData(directory, deviceId, recordType);
				if (result != 0)
					return result;
			}
			// Type 39 matches the value written into the file's header.
			result = TransferBlock(linkParams, directory + "presell.dat", 39, "", "/home/appuser/misc/", "presell", "dat", ref transferred, true);
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private short WriteVadeData(string directory, byte deviceId)
		{
			short result = 0;
			byte[] record = new byte[100];
			UTF8Encoding encoding = new UTF8Encoding();
			byte[] header = new byte[16];
			bool isFirst = true;
			uint checksum = 0;
			ushort length = 0;

			FileStream input;
			StreamReader reader;
			try
			{
				input = new FileStream(directory + "vade.txt", FileMode.Open);
				fileStream2 = input;
				reader = new StreamReader(input);
				fgD9CiokaA = reader;
			}
			catch
			{
				return 2003;
			}

			FileStream target;
			BinaryWriter output;
			try
			{
				target = new FileStream(directory + "vade.dat", FileMode.Create);
				fileStream = target;
				output = new BinaryWriter(target);
				writer = output;
			}
			catch
			{
				reader.Close();
				input.Close();
				return 2000;
			}

			while (true)
			{
				try
				{
					string line = reader.ReadLine();
					if (line == null)
						break;
					// A line needs at least 20 characters and '*' at index 17, which separates the
					// numeric fields from the name.
					if (line.Length < 20)
						continue;
					if (line[17] != '*')
						continue;
					if (line[0] == ' ' || line[0] == '/')
						continue;

					ushort position = 0;
					// Clearing the record leaves zero padding after short names.
					for (byte i = 0; i < 38; i++)
						record[i] = 0;

					try
					{
						// Bytes 1-2 and 3-4 hold HHMM times as minutes since midnight,
						// little-endian: "08" and "30" give 8*60+30 = 510, stored FE 01.
						record[position++] = Convert.ToByte(line.Substring(0, 2));

						ushort minutes = (ushort)Convert.ToInt32(line.Substring(3, 2));
						minutes *= 60;
						minutes += Convert.ToByte(line.Substring(5, 2));
						record[position++] = (byte)(minutes % 256);
						record[position++] = (byte)(minutes / 256);

						minutes = (ushort)Convert.ToInt32(line.Substring(8, 2));
						minutes *= 60;
						minutes += Convert.ToByte(line.Substring(10, 2));
						record[position++] = (byte)(minutes % 256);
						record[position++] = (byte)(minutes / 256);

						record[position++] = Convert.ToByte(line.Substring(13, 3));
					}
					catch
					{
						// Unlike the presell writer, any bad line aborts at once with no header
						// written.
						ReleaseResources();
						return 2004;
					}

					// The name runs from column 18 through the first '*', up to 32 characters; a
					// line ending sooner throws and yields 2004.
					string name = "";
					for (byte i = 0; i < 32; i++)
					{
						name += line[18 + i];
						if (line[18 + i] == '*')
							break;
					}
					// Length 1 means only the '*' terminator, an empty name.
					if (name.Length <= 1)
					{
						ReleaseResources();
						return 2004;
					}

					// Bytes are copied until the '*' byte (42), filling at most record[6..37].
					byte[] nameBytes = encoding.GetBytes(name);
					for (byte i = 0; i < 32; i++)
					{
						if (nameBytes[i] == 42)
							break;
						record[position + i] = nameBytes[i];
					}

					if (isFirst)
					{
						// There is only a placeholder here, with no lead record.
						output.Write(header, 0, 16);
						isFirst = false;
					}

					for (byte i = 0; i < 38; i++)
						checksum += record[i];
					output.Write(record, 0, 38);
					length += 38;
				}
				catch
				{
					ReleaseResources();
					return 2004;
				}
			}

			// At least one 38-byte record must exist, and the header gets type 42.
			if (length >= 38)
			{
				WriteHeader(ref header, deviceId, checksum, length, 0, 42);
				target.Seek(0L, SeekOrigin.Begin);
				output.Write(header, 0, 16);
				ReleaseResources();
				return result;
			}

			ReleaseResources();
			return 2004;
		}
	}
}
