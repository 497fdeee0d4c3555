/*
 * Uploads a file over a link in numbered blocks and returns 0 or a nonzero status code. The
 * command value picks a maximum file length, a unit and a last-block timeout, and it also picks
 * which helper opens the file into the shared fileStream and reader fields. The file's real length
 * is checked against that maximum before the header is built. If the resume fields checksum and
 * crc agree, the start of the file is skipped. The block length is then clamped and rounded before
 * the send loop runs. The send loop is followed by a finishing exchange and then cleanup.
 */
using System.IO;
using LinkParamsType = ixreRel.NetTypes.LINK_PARAMS_TYPE;

namespace App.FileTransfer
{
	internal partial class RecordConverter : BlockTransfer.DateCodec
	{
		/// <summary>
		/// The out value blockCount becomes the number of counted bytes divided by unit, and it is
		/// set only on paths that reach the end of the method.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public short TransferBlock(LinkParamsType parameters, string filePath, byte command, string target, string field1, string field2, string field3, ref uint blockCount, bool initialize)
		{
			// When feature 696 is on, the method shuts down and returns 0 without sending
			// anything, and blockCount is left unchanged.
			if (FeatureFlags.FeatureFlags.IsFeatureEnabled(696))
			{
				Shutdown();
				return 0;
			}

			short result = 0;
			uint length = 0;
			byte[] buffer = new byte[2000];
			ushort recordCount = 0;
			uint total = 0;
			ushort lastTimeout = 1000;
			bool lastBlock = false;
			bool padFirst = false;
			uint limit = 0;

			// When initialize is false, the LinkParams already stored are reused without checking
			// the result code.
			if (initialize)
			{
				LinkParams = parameters;
				result = GetResultCode();
				if (result != 0)
				{
					return result;
				}
			}

			blockCount = 0;
			// The block length is rounded down to a multiple of unit, and the final count is
			// divided by it.
			ushort unit = 1;

			// Any command not listed here returns 2001 without opening a file.
			switch (command)
			{
				case 23:
					limit = 1000000u;
					result = ReadRecordHeader(filePath, ref buffer, false, ref length, ref recordCount);
					// For command 23, the first header byte must be 97, or the method returns
					// 2024.
					if (result == 0 && buffer[0] != 97)
					{
						Shutdown();
						CloseStream(fileStream);
						CloseReader(reader);
						return 2024;
					}
					break;
				case 24:
					limit = 1000000u;
					result = ValidateFileSize(filePath, false, ref length);
					break;
				case 28:
					limit = 100000u;
					result = ReadFileLength(filePath, false, ref length);
					break;
				case 20:
					limit = 100000u;
					result = ReadFileLengthStamped(filePath, false, ref length);
					break;
				case 54:
				case 55:
					limit = 14000u;
					result = ReadFileLengthStamped(filePath, false, ref length);
					break;
				case 19:
					limit = 100000u;
					result = ReadFileLengthStamped(filePath, false, ref length);
					break;
				case 10:
					lastTimeout = 5000;
					limit = ((LinkParamsType)LinkParams).hwType == 11 ? 512000u : 3000000u;
					result = ReadFileLengthStamped(filePath, false, ref length);
					break;
				case 12:
					lastTimeout = 5000;
					limit = 1000000u;
					result = ReadFileLengthStamped(filePath, false, ref length);
					break;
				case 15:
					lastTimeout = 5000;
					limit = 10000000u;
					result = ReadFileLengthStamped(filePath, false, ref length);
					break;
				case 56:
					lastTimeout = 5000;
					limit = 800000u;
					result = ReadFileLengthStamped(filePath, false, ref length);
					break;
				case 53:
					lastTimeout = 5000;
					limit = 100000u;
					result = ReadFileLengthStamped(filePath, false, ref length);
					break;
				case 13:
					lastTimeout = 5000;
					limit = 10000000u;
					result = ReadFileLengthStamped(filePath, false, ref length);
					break;
				case 14:
					lastTimeout = 5000;
					if (((LinkParamsType)LinkParams).hwType == 11 || ((LinkParamsType)LinkParams).hwType == 12)
					{
						limit = 800000u;
					}
					else
					{
						limit = 10000000u;
					}
					result = ReadFileLengthStamped(filePath, false, ref length);
					break;
				case 29:
					limit = 1000u;
					unit = 23;
					result = ReadFileLengthOnly(filePath, false, ref length);
					break;
				case 32:
				case 33:
					limit = 1000u;
					result = ReadFileLengthOnly(filePath, false, ref length);
					break;
				case 30:
					limit = 3000000u;
					unit = GetStatusCode();
					result = ReadFileLengthOnly(filePath, false, ref length);
					if (result == 0 && ((LinkParamsType)LinkParams).hwType == 11)
					{
						padFirst = true;
					}
					break;
				case 50:
					limit = 100000u;
					unit = 66;
					result = ReadFileLengthOnly(filePath, false, ref length);
					break;
				case 42:
					limit = 1000u;
					unit = 38;
					result = ReadFileLengthOnly(filePath, false, ref length);
					break;
				case 40:
					limit = 1000000u;
					unit = 50;
					result = ReadFileLengthOnly(filePath, false, ref length);
					break;
				case 41:
					limit = 1000000u;
					unit = 9;
					result = ReadFileLengthOnly(filePath, false, ref length);
					break;
				case 39:
					limit = 100000u;
					unit = 9;
					result = ReadFileLengthOnly(filePath, false, ref length);
					break;
				case 44:
					limit = 10000u;
					unit = 1;
					result = ReadFileLengthOnly(filePath, false, ref length);
					break;
				default:
					Shutdown();
					return 2001;
			}

			// An open that fails is only followed by Shutdown, with no stream or reader close.
			if (result != 0)
			{
				Shutdown();
				return result;
			}

			filePath2 = filePath;
			// The stream's actual length replaces whatever the helper reported, and total keeps
			// the full length for the loop arithmetic.
			length = (uint)GetStreamLength(fileStream);
			total = length;
			((LinkParamsType)LinkParams).resumeF = false;

			// For example, a 1500-byte file with command 29, whose limit is 1000, returns 2020.
			if (length > limit)
			{
				Shutdown();
				CloseStream(fileStream);
				CloseReader(reader);
				return 2020;
			}

			result = BuildHeader(command, true, field1, field2, field3);
			if (result != 0)
			{
				// The code returned here comes from ResolveStatusCode, not from BuildHeader's
				// result.
				result = ResolveStatusCode();
				Shutdown();
				CloseStream(fileStream);
				CloseReader(reader);
				return result;
			}

			uint sent = 0u;
			uint counted = 0u;
			// resumeF was cleared before BuildHeader, so this branch runs only if resumeF is true
			// again afterwards. The bytes to skip are accepted only when checksum record sizes add
			// up to crc and do not exceed length. Otherwise the stream is rewound.
			if (((LinkParamsType)LinkParams).resumeF && checksum != 0u)
			{
				recordLength = 0u;
				for (uint i = 0u; i < checksum; i++)
				{
					recordLength += ReadRecordSize(reader);
				}
				if (recordLength != crc || checksum > length)
				{
					SeekStream(fileStream, 0L, SeekOrigin.Begin);
				}
				else
				{
					length -= checksum;
					sent = checksum;
					counted = checksum;
				}
			}

			if (command == 28 && ((LinkParamsType)LinkParams).resumeF && length == 0u)
			{
				Shutdown();
				CloseStream(fileStream);
				CloseReader(reader);
				return 2055;
			}

			// With unit 23 and blkLen 1800, the last line here gives 1800 / 23 * 23 = 1794.
			if (((LinkParamsType)LinkParams).chType == 10 && ((LinkParamsType)LinkParams).blkLen > 960)
			{
				((LinkParamsType)LinkParams).blkLen = 960;
			}
			if (ValidateLinkType())
			{
				if (((LinkParamsType)LinkParams).blkLen > 1400)
				{
					((LinkParamsType)LinkParams).blkLen = 1400;
				}
			}
			else if (((LinkParamsType)LinkParams).blkLen > 1800)
			{
				((LinkParamsType)LinkParams).blkLen = 1800;
			}
			((LinkParamsType)LinkParams).blkLen = (ushort)(((LinkParamsType)LinkParams).blkLen / unit * unit);

			// These settings override the clamp above. For example, with command 30 and a
			// blockUnit of 24, the block length is 1400 / 24 * 24 + 16 = 1408.
			byte blockUnit = GetStatusCode();
			int hwType = ((LinkParamsType)LinkParams).hwType;
			if (hwType != 11 && hwType != 12)
			{
				if (command == 30)
				{
					int baseLength = ((LinkParamsType)LinkParams).chType == 10 ? 512 : 1400;
					((LinkParamsType)LinkParams).blkLen = (ushort)(baseLength / blockUnit * blockUnit);
					((LinkParamsType)LinkParams).blkLen += 16;
				}
			}
			else
			{
				((LinkParamsType)LinkParams).blkLen = 512;
				if (hwType == 11 && padFirst)
				{
					((LinkParamsType)LinkParams).blkLen = 498;
					((LinkParamsType)LinkParams).blkLen += 16;
				}
			}

			ushort blockNumber = 1;
			bool firstBlock = true;
			// An empty file skips the loop, and the finishing exchange still runs with sent at 0.
			if (length != 0u)
			{
				while (true)
				{
					hwType = ((LinkParamsType)LinkParams).hwType;
					// Blocks are framed on hwType 11 or 12, except for hwType 11 with command 30.
					bool framed = (hwType == 11 || hwType == 12) && !(hwType == 11 && command == 30);

					ushort size;
					// The remainder is measured from total rather than length. A short remainder
					// becomes the final block, and a framed final block drops 8 bytes when it has
					// at least 8.
					if (total - sent < ((LinkParamsType)LinkParams).blkLen)
					{
						size = (ushort)(total - sent);
						if (framed && size >= 8)
						{
							size -= 8;
						}
						lastBlock = true;
					}
					else
					{
						size = ((LinkParamsType)LinkParams).blkLen;
					}

					// The first framed block carries 8 extra bytes.
					if (framed && firstBlock)
					{
						size += 8;
					}

					buffer = (byte[])ReadBlockBytes(reader, size);
					if (lastBlock)
					{
						((LinkParamsType)LinkParams).timeout = lastTimeout;
					}

					// A call that succeeds but leaves a nonzero CurrentStatus is turned into an
					// error through ResolveStatusCode.
					result = SendBlock(25, blockNumber, sent, size, buffer);
					if (result == 0 && LinkLimits.CurrentStatus != 0)
					{
						result = ResolveStatusCode();
					}
					// For command 30, the 16 bytes added to blkLen apply only to block 1.
					if (command == 30 && blockNumber == 1)
					{
						((LinkParamsType)LinkParams).blkLen -= 16;
					}
					if (result != 0)
					{
						break;
					}

					// For example, a framed first block of 512 + 8 adds 520 to counted but only
					// 512 to sent, except for command 30.
					counted += size;
					if (command != 30 && framed && firstBlock)
					{
						size -= 8;
					}
					sent += size;
					blockNumber++;

					// An error breaks out of the loop earlier, and sent keeps the offset after the
					// last block that succeeded.
					if (sent >= total || lastBlock)
					{
						break;
					}
					firstBlock = false;
				}
			}

			// A result of 1001 skips the finishing exchange. For hwType other than 11 or 12, the
			// timeout is raised to 2000 only for FinishTransfer.
			if (result != 1001)
			{
				Pause(100);
				ushort savedTimeout = ((LinkParamsType)LinkParams).timeout;
				hwType = ((LinkParamsType)LinkParams).hwType;
				if (hwType != 11 && hwType != 12)
				{
					((LinkParamsType)LinkParams).timeout = 2000;
				}
				FinishTransfer(sent, 5, 25, true, command);
				((LinkParamsType)LinkParams).timeout = savedTimeout;

				hwType = ((LinkParamsType)LinkParams).hwType;
				if (hwType != 11 && hwType != 12)
				{
					// A StatusCode of 1001 overrides the result. Otherwise, a zero result takes
					// the current link status.
					if (StatusCode == 1001)
					{
						result = 1001;
					}
					else
					{
						if (result == 0)
						{
							result = LinkLimits.CurrentStatus;
						}
						ReportTransferStatus(5, 25, true, command);
					}
				}
			}

			if (command != 28)
			{
				Pause(1000);
			}
			Shutdown();
			CloseStream(fileStream);
			CloseReader(reader);
			// The division is an integer division, so 1794 counted bytes with unit 23 give 78.
			blockCount = counted / unit;
			return result;
		}
	}
}
