/*
 * Downloads a range of records from a linked device into a text file, one block at a time, and
 * reports the outcome as a short code where 0 means success. PrepareBlock supplies the total
 * record count, the start and end offsets and the record size. These shared fields, the output
 * path and the block length in LinkParams then drive a loop of ParseResponse and WriteRecordLines
 * calls. The loop advances the sequence number, the block address and the caller's position
 * together. Once PrepareBlock has run, each exit path calls ShutdownPort. Only a successful run
 * ends with a closing WriteHeader call.
 */
using System.Runtime.CompilerServices;
using static ixreRel.NetTypes;

namespace LinkTransfer
{
    internal partial class BlockTransfer : App.Framing.FrameEncoder
    {
		[MethodImpl(MethodImplOptions.NoInlining)]
		public short RunFcsTransfer(LINK_PARAMS_TYPE parameters, string directory, byte fileType, byte level, string source, ref ushort position)
        {
			const byte unit = 37;
			ushort sequence = 1;
			uint block = 0;
			ushort length = 0;
			ushort count = 0;
			uint extra = 0;
			bool append = false;
			short res = 0;
			string levelText = null;

			if (!IsValidLevel(level))
			{
				return 2027;
			}

			// The position is reset before any transfer, so on a failed run the caller's ref value
			// shows how many records were written.
			position = 0;
			LinkParams = parameters;

			res = ValidateRequest();
			if (res != 0)
			{
				return res;
			}

			res = PrepareBlock(unit, fileType, level, source, ref totalLength, ref Offset, ref EndOffset, ref blockAlign);
			if (res != 0)
			{
				ShutdownPort();
				return res;
			}

			if (totalLength == 0)
			{
				ShutdownPort();
				return 1009;
			}

			levelText = level.ToString();
			// Pads single-digit levels so that level 7 becomes "07" in the file name.
			if (levelText.Length < 2)
			{
				levelText = "0" + levelText;
			}

			// Only type 2 turns on append mode, which is passed to every ParseResponse call. The
			// fallback name has no level in it.
			if (fileType == 2)
			{
				OutputPath = directory + "new_fcs_" + ((LINK_PARAMS_TYPE)LinkParams).sysNo + "_" + levelText + ".txt";
				append = true;
			}
			else if (fileType == 1)
			{
				OutputPath = directory + "fcs_" + ((LINK_PARAMS_TYPE)LinkParams).sysNo + "_" + levelText + ".txt";
			}
			else if (fileType == 3)
			{
				OutputPath = directory + "pc_fcs_" + ((LINK_PARAMS_TYPE)LinkParams).sysNo + "_" + levelText + ".txt";
			}
			else
			{
				OutputPath = directory + "pers_fcs_" + ((LINK_PARAMS_TYPE)LinkParams).sysNo + ".txt";
			}
			byte align = blockAlign;

			res = CreateOutputFile();
			if (res != 0)
			{
				ShutdownPort();
				return res;
			}

			// Caps the block length by link kind, and the next statement rounds it down to whole
			// records: with blkLen 1000 and align 64, 1000/64 = 15, giving 960.
			if (((LINK_PARAMS_TYPE)LinkParams).chType == 10 && ((LINK_PARAMS_TYPE)LinkParams).blkLen > 960)
			{
				((LINK_PARAMS_TYPE)LinkParams).blkLen = 960;
			}

			if (!ValidateLinkType())
			{
				if (((LINK_PARAMS_TYPE)LinkParams).blkLen > 1800)
				{
					((LINK_PARAMS_TYPE)LinkParams).blkLen = 1800;
				}
			}
			else if (((LINK_PARAMS_TYPE)LinkParams).blkLen > 1400)
			{
				((LINK_PARAMS_TYPE)LinkParams).blkLen = 1400;
			}

			((LINK_PARAMS_TYPE)LinkParams).blkLen = (ushort)(((LINK_PARAMS_TYPE)LinkParams).blkLen / align * align);

			if (Offset > EndOffset)
			{
				ShutdownPort();
				return 2002;
			}

			block = Offset;

			while (position < totalLength)
			{
				// Converts the records still due into bytes: 20 total, 15 done and align 64 give
				// 320, which fits under 960, so the last request is 320 bytes.
				uint remaining = (totalLength - position) * align;
				if (remaining <= ((LINK_PARAMS_TYPE)LinkParams).blkLen)
				{
					length = (ushort)remaining;
				}
				else
				{
					length = ((LINK_PARAMS_TYPE)LinkParams).blkLen;
				}

				res = ParseResponse(unit, sequence, block, ref length, true, append, ref extra);
				// A nonzero Channel2.Mode turns an otherwise successful reply into that error
				// code.
				if (res == 0 && Channel2.Mode != 0)
				{
					res = Channel2.Mode;
				}

				if (res == 0)
				{
					ushort header = (ushort)(FrameOffset + 1 + 14 + 10);
					// Integer division drops any partial record at the end of the returned bytes.
					count = (ushort)(length / align);
					res = WriteRecordLines(align, header, count);
					if (res != 0)
					{
						break;
					}
					position = (ushort)(position + count);
					block += count;
					sequence++;
				}

				// Stops once the block address reaches EndOffset, even if position is still below
				// totalLength.
				if (res != 0 || block >= EndOffset)
				{
					break;
				}
			}

			if (res == 0)
			{
				WriteHeader(block, 7, unit, true, 0);
			}

			ShutdownPort();
			return res;
		}
	}
}
