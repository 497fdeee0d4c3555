/*
 * Opens a local file through the shared fileStream and reader (or writer) fields, checks it, and
 * returns a short code where 0 means success and each nonzero value names the check that failed.
 * ReadRecordHeader is the strict check: it caps the size at 500 bytes, requires a 27-character
 * file name, and matches a version character and a hex checksum taken from that name against the
 * file's header and a byte sum. The other openers check only size or length. When closeFile is
 * false the stream stays open in the shared fields for the caller's next step.
 */
using System;
using System.IO;
using ixreRel.NetTypes;

namespace App.FileTransfer
{
	internal partial class RecordConverter : BlockTransfer.DateCodec
	{
		private short ReadRecordHeader(string path, ref byte[] buffer, bool closeFile, ref uint length, ref ushort checksum)
		{
			try
			{
				fileStream = new FileStream(path, FileMode.Open);
				reader = new BinaryReader(fileStream);
			}
			catch
			{
				return 2003;
			}
			if (fileStream.Length > 500L)
			{
				reader.Close();
				fileStream.Close();
				return 2020;
			}
			string fileName = Path.GetFileName(path);
			if (fileName.Length != 27)
			{
				reader.Close();
				fileStream.Close();
				return 2033;
			}
			// Character 12 of the name holds the version and characters 19 to 22 hold the checksum
			// in hex; for example, "A" gives version 10, "7" gives 7, and "1F2C" gives 0x1F2C.
			string versionText = fileName.Substring(12, 1);
			if (versionText.Length != 1)
			{
				return 2034;
			}
			string checksumText = fileName.Substring(19, 4);
			if (checksumText.Length != 4)
			{
				return 2035;
			}
			byte version;
			ushort nameChecksum;
			try
			{
				if (versionText == "A")
				{
					version = 10;
				}
				else
				{
					version = Convert.ToByte(versionText);
				}
				nameChecksum = Convert.ToUInt16(checksumText, 16);
			}
			catch
			{
				reader.Close();
				fileStream.Close();
				return 2036;
			}
			// The whole file is read into buffer, which is safe to cast because the 500-byte cap
			// has already been checked.
			length = (uint)fileStream.Length;
			buffer = reader.ReadBytes((int)length);
			if (buffer.Length < 32)
			{
				reader.Close();
				fileStream.Close();
				return 2022;
			}
			// The payload length is stored little-endian at bytes 20 and 21; for example, 0x10 and
			// 0x01 give 272, so the checksum covers bytes 0 to 303.
			ushort dataLength = (ushort)((buffer[21] << 8) + buffer[20]);
			if (dataLength > 420 || dataLength + 32 > buffer.Length)
			{
				reader.Close();
				fileStream.Close();
				return 2022;
			}
			ushort end = (ushort)(dataLength + 32);
			ushort storedChecksum = (ushort)((buffer[31] << 8) + buffer[30]);
			checksum = 0;
			// The checksum sums every byte up to end, skipping bytes 30 and 31 where the stored
			// checksum itself sits; the ushort sum wraps modulo 65536.
			for (ushort i = 0; i < end; i++)
			{
				if (i < 30 || i > 31)
				{
					checksum = (ushort)(checksum + buffer[i]);
				}
			}
			if (checksum != storedChecksum)
			{
				reader.Close();
				fileStream.Close();
				return 2023;
			}
			if (nameChecksum != storedChecksum)
			{
				reader.Close();
				fileStream.Close();
				return 2037;
			}
			// Byte 11 of the header must hold the same version that the file name carries.
			if (version != buffer[11])
			{
				reader.Close();
				fileStream.Close();
				return 2038;
			}
			if (closeFile)
			{
				reader.Close();
				fileStream.Close();
			}
			else
			{
				// The stream is rewound so a caller that keeps it open reads from the first byte.
				fileStream.Seek(0L, SeekOrigin.Begin);
			}
			return 0;
		}

		private short ValidateFileSize(string path, bool closeFile, ref uint length)
		{
			try
			{
				fileStream = new FileStream(path, FileMode.Open);
				reader = new BinaryReader(fileStream);
			}
			catch
			{
				return 2003;
			}
			// This upload path allows files up to 150000 bytes and checks only the name length,
			// not its contents.
			if (fileStream.Length > 150000L)
			{
				reader.Close();
				fileStream.Close();
				return 2020;
			}
			string fileName = Path.GetFileName(path);
			if (fileName.Length != 27)
			{
				reader.Close();
				fileStream.Close();
				return 2033;
			}
			length = (uint)fileStream.Length;
			if (closeFile)
			{
				reader.Close();
				fileStream.Close();
			}
			return 0;
		}

		private short ReadFileLength(string path, bool closeFile, ref uint length)
		{
			try
			{
				fileStream = new FileStream(path, FileMode.Open);
				reader = new BinaryReader(fileStream);
			}
			catch
			{
				return 2003;
			}
			length = (uint)fileStream.Length;
			if (closeFile)
			{
				reader.Close();
				fileStream.Close();
			}
			return 0;
		}

		private short ReadFileLengthOnly(string path, bool closeFile, ref uint length)
		{
			try
			{
				fileStream = new FileStream(path, FileMode.Open);
				reader = new BinaryReader(fileStream);
			}
			catch
			{
				return 2003;
			}
			length = (uint)fileStream.Length;
			if (closeFile)
			{
				reader.Close();
				fileStream.Close();
			}
			return 0;
		}

		private short OpenWriter(string path, bool closeFile)
		{
			try
			{
				fileStream = new FileStream(path, FileMode.Open);
				writer = new BinaryWriter(fileStream);
			}
			catch
			{
				return 2003;
			}
			if (closeFile)
			{
				writer.Close();
				fileStream.Close();
			}
			return 0;
		}

		private short ReadFileLengthStamped(string path, bool closeFile, ref uint length)
		{
			try
			{
				fileStream = new FileStream(path, FileMode.Open);
				reader = new BinaryReader(fileStream);
			}
			catch
			{
				return 2003;
			}
			length = (uint)fileStream.Length;
			if (closeFile)
			{
				reader.Close();
				fileStream.Close();
			}
			return 0;
		}

		private short CreatePhotoLog(string directory, bool closeFile)
		{
			short result = 0;
			// The directory is joined without a separator, so it must end with one;
			// FileMode.Create empties any existing log.
			cacheFilePath = directory + "photo_logs.txt";
			try
			{
				fileStream2 = new FileStream(cacheFilePath, FileMode.Create);
				photoLogWriter = new StreamWriter(fileStream2);
				if (closeFile)
				{
					photoLogWriter.Close();
					fileStream2.Close();
				}
				result = 0;
			}
			catch
			{
				result = 2000;
			}
			return result;
		}

		public short SavePhotoRecord(LINK_PARAMS_TYPE linkParams, string localDirectory, string fileName)
		{
			short result = 0;
			string extension = "";
			string remoteName = "";
			string remoteFolder = "";
			// Characters 18 and 19 of the name choose the remote subfolder, and the name must be
			// at least 27 characters or Substring throws.
			string dayFolder = fileName.Substring(18, 2);
			remoteFolder = "/media/xmmc/log_photo/" + dayFolder + "/";
			// dayFolder is cleared after building remoteFolder, so TransferFile receives an empty
			// string in that argument.
			dayFolder = "";
			remoteName = fileName.Substring(0, 27);
			extension = "jpg";
			result = TransferFile(linkParams, localDirectory, 38, dayFolder, remoteFolder, remoteName, extension);
			return result;
		}
	}
}
