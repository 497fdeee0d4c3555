/*
 * Turns a ticket list and a meal list into binary files and uploads each one to a fixed remote
 * directory. Each Upload method first runs the local conversion unless its feature flag is
 * enabled, and returns early on a nonzero status. It then sends the resulting .dat file through
 * TransferBlock with a type number. ConvertMeals reads meals.txt through the class's stream
 * fields, packs each line into a 9-byte record and writes a 16-byte placeholder header. At the end
 * it rewrites that header with a checksum and length before calling ReleaseResources.
 */
using System;
using System.IO;

namespace App.FileTransfer
{
	internal partial class RecordConverter : BlockTransfer.DateCodec
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public short UploadTicket(ixreRel.NetTypes.LINK_PARAMS_TYPE linkParams, string directory, byte terminal)
		{
			short result = 0;
			string localFile;
			uint transferred = 0;
			string extension, fileName, remoteDirectory, prefix;
			// When feature 768 is enabled, conversion is skipped and whatever ticket.dat already
			// exists is sent unchanged.
			if (!FeatureFlags.FeatureFlags.IsFeatureEnabled(768)) {
				result = ConvertTicketFile(directory, terminal);
				if (result != 0) {
					return result;
				}
			}
			prefix = "";
			remoteDirectory = "/home/pwx/misc/";
			fileName = "ticket";
			extension = "dat";
			localFile = directory + "ticket.dat";
			result = TransferBlock(linkParams, localFile, 44, prefix, remoteDirectory, fileName, extension, ref transferred, true);
			return result;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private short ConvertMeals(string directory, byte terminal)
		{
			short status = 0;
			ushort dateCode;
			byte[] record = new byte[100];
			ushort number;
			byte[] header = new byte[16];
			uint checksum = 0;
			bool headerPending = true;
			ushort length = 0;
			ushort index;
			string line, field;
			byte position;
			try {
				// Returns 2003 if meals.txt cannot be opened and 2000 if meals.dat cannot be
				// created; in the second case the input is closed first.
				fileStream2 = new FileStream(directory + "meals.txt", FileMode.Open);
				fgD9CiokaA = new StreamReader((Stream)fileStream2);
			} catch {
				return 2003;
			}
			try {
				fileStream = new FileStream(directory + "meals.dat", FileMode.Create);
				writer = new BinaryWriter((Stream)fileStream);
			} catch {
				((StreamReader)fgD9CiokaA).Close();
				((Stream)fileStream2).Close();
				return 2000;
			}
			while (true) {
				try {
					line = ((StreamReader)fgD9CiokaA).ReadLine();
					if (line == null) {
						break;
					}
					CurrentLine = line;
					// Only lines of exactly 27 characters are parsed, and lines starting with a
					// space or slash are skipped without error.
					if (line.Length != 27) {
						continue;
					}
					index = 0;
					if (line[0] == ' ' || line[0] == '/') {
						continue;
					}
					try {
						// Record layout is bytes 0-1 date code, 2 columns 7-8, 3-4 columns 10-14,
						// 5 column 16, 6 columns 18-20, 7-8 columns 22-26, with 16-bit values low
						// byte first (300 becomes 44, 1); any parse failure sets 2004 and stops
						// reading.
						field = line.Substring(0, 6);
						dateCode = ParseDateCode(field);
						record[index++] = (byte)(dateCode % 256);
						record[index++] = (byte)(dateCode / 256);
					} catch {
						status = 2004;
						break;
					}
					try {
						field = line.Substring(7, 2);
						record[index++] = Convert.ToByte(field);
					} catch {
						status = 2004;
						break;
					}
					try {
						field = line.Substring(10, 5);
						number = Convert.ToUInt16(field);
						record[index++] = (byte)(number % 256);
						record[index++] = (byte)(number / 256);
					} catch {
						status = 2004;
						break;
					}
					try {
						field = line.Substring(16, 1);
						record[index++] = Convert.ToByte(field);
					} catch {
						status = 2004;
						break;
					}
					try {
						field = line.Substring(18, 3);
						record[index++] = Convert.ToByte(field);
					} catch {
						status = 2004;
						break;
					}
					try {
						field = line.Substring(22, 5);
						number = Convert.ToUInt16(field);
						record[index++] = (byte)(number % 256);
						record[index++] = (byte)(number / 256);
					} catch {
						status = 2004;
						break;
					}
					// The blank header goes out just before the first record, so records start at
					// offset 16.
					if (headerPending) {
						((BinaryWriter)writer).Write(header, 0, 16);
						headerPending = false;
					}
					position = 0;
					while (position < 9) {
						// The checksum is a plain byte sum over every record written, excluding
						// the header.
						checksum += record[position];
						position++;
					}
					((BinaryWriter)writer).Write(record, 0, 9);
					length = (ushort)(length + 9);
					index = 0;
				} catch {
					status = 2004;
					break;
				}
			}
			// With no records the result is 2004. Otherwise the header is rewritten at offset 0,
			// and a 2004 from a later bad line is still returned alongside the records already
			// written.
			if (length != 0) {
				WriteHeader(ref header, terminal, checksum, length, 0, 41);
				((FileStream)fileStream).Seek(0L, SeekOrigin.Begin);
				((BinaryWriter)writer).Write(header, 0, 16);
				ReleaseResources();
				return status;
			}
			ReleaseResources();
			return 2004;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public short UploadMeals(ixreRel.NetTypes.LINK_PARAMS_TYPE linkParams, string directory, byte terminal)
		{
			short result = 0;
			string localFile;
			uint transferred = 0;
			string extension, fileName, remoteDirectory, prefix;
			// Feature 772 likewise skips conversion and uploads the existing meals.dat.
			if (!FeatureFlags.FeatureFlags.IsFeatureEnabled(772)) {
				result = ConvertMeals(directory, terminal);
				if (result != 0) {
					return result;
				}
			}
			prefix = "";
			remoteDirectory = "/home/pwx/misc/";
			fileName = "meals";
			extension = "dat";
			localFile = directory + "meals.dat";
			result = TransferBlock(linkParams, localFile, 41, prefix, remoteDirectory, fileName, extension, ref transferred, true);
			return result;
		}
	}
}
