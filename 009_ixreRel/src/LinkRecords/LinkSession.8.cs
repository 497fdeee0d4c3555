/*
 * Reads stored records over the link into a record file. ResolveRecordPath loads an index into
 * buffer and walks its entries. For each entry whose date code falls between startDateCode and
 * endDateCode, it passes the entry's address range to DecodeRecordChunk. DecodeRecordChunk
 * requests that range block by block, checks each reply, splits it into StateCode-sized records
 * and passes the ones that pass VerifyChecksum to BuildRecordFile and WriteRecords. The shared
 * pendingCount field numbers records across all entries: ResolveRecordPath resets it first and
 * returns it as recordCount.
 */
using System;
using System.Runtime.CompilerServices;

using App.Framing;
using static ixreRel.NetTypes;

namespace LinkRecords
{
	internal partial class LinkSession : FrameEncoder
	{
		#region ENA100

		/// <summary>
		/// Assembles four bytes from offset, least significant first, so bytes 01 02 03 04 give
		/// 0x04030201; offset+3 must lie inside data.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public uint ReadLittleEndianUInt32(byte[] data, ushort offset)
		{
			uint low = data[offset];
			uint second = (uint)data[offset + 1] << 8;
			uint third = (uint)data[offset + 2] << 16;
			uint high = (uint)data[offset + 3] << 24;
			return high + third + second + low;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private uint ComputeOffsetBase(ushort page, uint address)
		{
			// The page fills the top 12 bits and the address is added below: page 3 with address
			// 0x100 gives 0x00300100, and page bits above 12 are lost to the mask.
			uint offset = ((uint)page << 20) & 0xFFF00000;
			offset += address;
			return offset;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private short DecodeRecordChunk(uint startAddress, uint endAddress, ref uint position, ref IN_OUT_RECORD_TYPE[] records, bool extended, ushort firstPage, ushort lastPage)
		{
			short status;

			// With feature 564 the method fails with 1008 and sends no request, though the pause
			// at the end still runs.
			if (FeatureFlags.FeatureFlags.HasFeature(564))
			{
				status = 1008;
			}
			else
			{
				status = -1;
				ushort page = 0;
				ushort pageOffset = 0;
				uint address = 0;
				ushort blockCount;
				ushort remainder;
				byte recordKind;
				uint requestAddress;

				((LINK_PARAMS_TYPE)LinkParams).blkLen = (ushort)(((LINK_PARAMS_TYPE)LinkParams).blkLen / StateCode * StateCode);

				// blkLen has just been rounded down to whole StateCode records, so every full
				// block splits into complete records.
				if (!extended)
				{
					uint byteCount = endAddress - startAddress;
					// The range needs ceil(byteCount / blkLen) blocks: 1000 bytes with blkLen 256
					// gives 3 full blocks plus a 232-byte last one.
					blockCount = (ushort)(byteCount / ((LINK_PARAMS_TYPE)LinkParams).blkLen);
					remainder = (ushort)(byteCount % ((LINK_PARAMS_TYPE)LinkParams).blkLen);
					if (remainder > 0)
					{
						blockCount++;
					}

					((LINK_PARAMS_TYPE)LinkParams).imageSrc = 0;
					recordKind = 97;
					requestAddress = startAddress;
				}
				else
				{
					// Extended mode sends at most 100 blocks of blkLen, stopping earlier at
					// lastPage and endAddress; pageOffset is the position within a 2112-byte
					// stride.
					blockCount = 100;
					remainder = ((LINK_PARAMS_TYPE)LinkParams).blkLen;
					((LINK_PARAMS_TYPE)LinkParams).imageSrc = 2;
					recordKind = 98;
					page = firstPage;
					address = startAddress;
					requestAddress = ComputeOffsetBase(page, address);
					pageOffset = (ushort)(address % 2112);
				}

				for (ushort block = 1; block <= blockCount; block++)
				{
					ushort length;
					if (block != blockCount || remainder == 0)
					{
						length = ((LINK_PARAMS_TYPE)LinkParams).blkLen;
					}
					else
					{
						length = remainder;
					}

					if (extended)
					{
						requestAddress = ComputeOffsetBase(page, address);
						// A block never crosses the 2048 mark of its stride: pageOffset 2000 with
						// length 256 sends only 48 bytes.
						if (pageOffset + length > 2048)
						{
							length = (ushort)(2048 - pageOffset);
						}
					}

					// A reply counts only if this returns 0, Channel2.Mode is 0 and the payload is
					// exactly length plus 10 bytes; otherwise the mode or 1008 becomes the status.
					status = WriteRequestFrame(4, block, requestAddress, ref length);
					if (status == 0)
					{
						if (Channel2.Mode != 0)
						{
							status = (short)Channel2.Mode;
						}
						else if (Channel2.PayloadSize != length + 10)
						{
							status = 1008;
						}
					}

					if (status != 0)
					{
						break;
					}

					ushort recordStart = (ushort)(FrameOffset + 1 + 14);
					// The byte at FrameOffset+15 gives how far past it the records begin.
					recordStart += ((byte[])Buffer)[recordStart];
					ushort recordsInFrame = (ushort)(length / StateCode);

					for (ushort index = 0; index < recordsInFrame; index++)
					{
						ushort recordOffset = (ushort)(recordStart + index * StateCode);
						// Records failing the checksum are skipped and do not advance
						// pendingCount.
						if (!VerifyChecksum(recordOffset))
						{
							continue;
						}

						// The first record of the whole download uses mode 1 and every later one
						// mode 2; WriteRecords stores it at index pendingCount.
						if (pendingCount != 0)
						{
							status = BuildRecordFile(2, recordOffset, StateCode, recordKind);
						}
						else
						{
							status = BuildRecordFile(1, recordOffset, StateCode, recordKind);
						}

						if (status != 0)
						{
							break;
						}

						status = WriteRecords(recordOffset, 1, ref records, pendingCount, true);
						if (status != 0)
						{
							break;
						}

						pendingCount++;
					}

					// A break in the record loop leaves only that loop, so this check stops the
					// block loop too.
					if (status != 0)
					{
						break;
					}

					position += length;

					if (!extended)
					{
						requestAddress += length;
					}
					else
					{
						pageOffset += length;
						address += length;
						// After 2048 data bytes the address skips 64 more, making each stride 2112
						// bytes; at 135168, or 64 strides, the page advances and the address
						// restarts.
						if (pageOffset >= 2048)
						{
							pageOffset = 0;
							address += 64;
							if (address >= 135168)
							{
								page++;
								address = 0;
							}
						}

						if (page == lastPage && address >= endAddress)
						{
							break;
						}
					}
				}
			}

			// Runs on every path, including the feature-flag failure.
			if (ValidateLinkType())
			{
				Pause(30);
			}

			return status;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short ResolveRecordPath(string path, ref ushort recordCount, ref string outputPath, ref IN_OUT_RECORD_TYPE[] records, byte mode, bool extended)
		{
			short status;

			if (FeatureFlags.FeatureFlags.HasFeature(568))
			{
				status = 1009;
			}
			else
			{
				ushort firstPage = 0;
				ushort lastPage = 0;
				pendingCount = 0;
				uint position = 0;
				buffer = new byte[16016];
				Pause(200);
				NegotiateBlockLength();

				if (!TransferBlocks(mode, extended))
				{
					// This and the later early returns leave outputPath and recordCount unchanged.
					return 2011;
				}

				Pause(200);

				byte headerSize;
				byte entrySize;
				if (!extended)
				{
					headerSize = 6;
					entrySize = 10;
				}
				else
				{
					headerSize = 16;
					entrySize = 16;
				}

				// The index must start with byte 96 and have a nonzero little-endian count in
				// bytes 1 and 2; bytes 0x05 and 0x01 give 261 entries.
				if (((byte[])buffer)[0] != 96)
				{
					return 3;
				}

				ushort entryCount = (ushort)(((byte[])buffer)[2] * 256 + ((byte[])buffer)[1]);
				if (entryCount == 0)
				{
					return 3;
				}

				status = CreateRecordFile(path, ".p14");
				if (status != 0)
				{
					return status;
				}

				status = OpenOutput(path, true);
				if (status != 0)
				{
					return status;
				}

				// If no entry is in the date range, the method returns 1009 and writes no header.
				status = 1009;
				ushort offset = headerSize;

				for (ushort entry = 0; entry < entryCount; entry++)
				{
					// Each entry holds a little-endian date code, then start and end addresses at
					// +2 and +6; extended entries add first and last pages at +10 and +12.
					ushort dateCode = (ushort)(((byte[])buffer)[offset + 1] * 256 + ((byte[])buffer)[offset]);
					if (dateCode >= startDateCode && dateCode <= endDateCode)
					{
						uint startAddress = ReadLittleEndianUInt32((byte[])buffer, (ushort)(offset + 2));
						uint endAddress = ReadLittleEndianUInt32((byte[])buffer, (ushort)(offset + 6));

						if (extended)
						{
							firstPage = (ushort)(((byte[])buffer)[offset + 11] * 256 + ((byte[])buffer)[offset + 10]);
							lastPage = (ushort)(((byte[])buffer)[offset + 13] * 256 + ((byte[])buffer)[offset + 12]);
						}

						// position is shared, so it keeps growing across all entries.
						status = DecodeRecordChunk(startAddress, endAddress, ref position, ref records, extended, firstPage, lastPage);
						if (status != 0)
						{
							break;
						}
					}

					offset += entrySize;
				}

				if (status == 0)
				{
					// The header is written only after every matching entry has decoded.
					WriteHeader(0u, 7, 4, false, 0);
				}
			}

			outputPath = (string)StoredString;
			recordCount = pendingCount;
			return status;
		}

		#endregion ENA100
	}
}
