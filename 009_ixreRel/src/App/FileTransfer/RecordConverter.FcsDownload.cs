/*
 * Downloads a range of frames over a link in numbered blocks and writes them to a text cache file
 * in the given directory. Each method stores the link parameters, checks GetResultCode, loads the
 * range into the shared fields totalLength, currentPosition and blockEnd, builds cacheFilePath
 * from the directory and sysNo, and creates the file. It then caps the block size and loops until
 * enough frames arrive or blockEnd is reached. After the range is loaded, every return path calls
 * Shutdown.
 */
using BlockTransfer;
using ixreRel.NetTypes;

namespace App.FileTransfer
{
	internal partial class RecordConverter : DateCodec
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public short ProcessTransferBlock (LINK_PARAMS_TYPE parameters, string directory, byte mode, byte period, string rangeSpec, ref ushort transferred)
		{
			uint sendResult = 0;
			// Checked before any state is touched, so a rejected period returns 2027 with
			// LinkParams unchanged and no Shutdown.
			if (!CheckThreshold(period)) {
				return 2027;
			}

			LinkParams = parameters;
			byte channel = 37;
			// Counts frames rather than bytes, and is reset so the caller sees 0 after an early
			// failure.
			transferred = 0;

			short result = GetResultCode();
			if (result != 0) {
				return result;
			}

			result = ComputeFrameRange(channel, mode, period, rangeSpec, ref totalLength, ref currentPosition, ref blockEnd, ref blockAlign);
			if (result != 0) {
				Shutdown();
				return result;
			}
			// An empty range is reported as 1009 once the link is shut down.
			if (totalLength == 0) {
				Shutdown();
				return 1009;
			}

			// Pads the period to two characters, so 5 becomes "05". Only modes 1 to 3 use it in
			// the file name.
			string suffix = (string)ByteText(period);
			if (TextLength(suffix) < 2) {
				suffix = (string)PrefixText("0", suffix);
			}

			bool isNewFile = false;
			// The mode picks the file prefix. Only mode 2 sets isNewFile, which is passed to
			// SendBlock.
			if (mode == 2) {
				string[] parts = new string [6];
				parts[0] = directory;
				parts[1] = "new_fcs_";
				parts[2] = (string)NumberText(((LINK_PARAMS_TYPE)LinkParams).sysNo);
				parts[3] = "_";
				parts[4] = suffix;
				parts[5] = ".txt";
				cacheFilePath = ConcatAll(parts);
				isNewFile = true;
			} else if (mode == 1) {
				string[] parts = new string [6];
				parts[0] = directory;
				parts[1] = "fcs_";
				parts[2] = (string)NumberText(((LINK_PARAMS_TYPE)LinkParams).sysNo);
				parts[3] = "_";
				parts[4] = suffix;
				parts[5] = ".txt";
				cacheFilePath = ConcatAll(parts);
			} else if (mode == 3) {
				string[] parts = new string [6];
				parts[0] = directory;
				parts[1] = "pc_fcs_";
				parts[2] = (string)NumberText(((LINK_PARAMS_TYPE)LinkParams).sysNo);
				parts[3] = "_";
				parts[4] = suffix;
				parts[5] = ".txt";
				cacheFilePath = ConcatAll(parts);
			} else {
				// Any other mode writes a name without the period suffix.
				cacheFilePath = ConcatText(directory, "pers_fcs_", NumberText(((LINK_PARAMS_TYPE)LinkParams).sysNo), ".txt");
			}
			byte align = blockAlign;

			result = CreateOutputFile();
			if (result != 0) {
				Shutdown();
				return result;
			}

			LINK_PARAMS_TYPE link = (LINK_PARAMS_TYPE)LinkParams;
			// Caps the block size at 960 for chType 10, then at 1400 or 1800 depending on
			// ValidateLinkType.
			if (link.chType == 10 && link.blkLen > 960) {
				link.blkLen = 960;
			}
			if (ValidateLinkType()) {
				if (link.blkLen > 1400) {
					link.blkLen = 1400;
				}
			} else {
				if (link.blkLen > 1800) {
					link.blkLen = 1800;
				}
			}
			// Rounds down to whole frames, so 1400 with align 6 becomes 1398.
			link.blkLen = (ushort)(link.blkLen / align * align);

			if (currentPosition > blockEnd) {
				Shutdown();
				return 2002;
			}

			uint position = currentPosition;
			ushort blockNumber = 1;
			while (transferred < totalLength) {
				// Converts the frames still owed into bytes. For example, 10 frames at align 6
				// gives 60 bytes, which is below the cap, so they go in one block.
				uint remaining = totalLength - transferred;
				remaining *= align;
				ushort sendLength;
				if (remaining <= link.blkLen) {
					sendLength = (ushort)remaining;
				} else {
					sendLength = link.blkLen;
				}

				result = SendBlock(channel, blockNumber, position, ref sendLength, true, isNewFile, ref sendResult);
				// A send that succeeds but leaves a nonzero Frame.CurrentStatus still counts as a
				// failure.
				if (result == 0 && Frame.CurrentStatus != 0) {
					result = Frame.CurrentStatus;
				}
				if (result != 0) {
					break;
				}

				ushort header = (ushort)(BaseIndex + 1 + 14 + 10);
				// SendBlock can change sendLength by ref, so frames reflects what actually came
				// back.
				ushort frames = (ushort)(sendLength / align);
				result = ReadPackedText(align, header, frames);
				if (result != 0) {
					break;
				}

				transferred = (ushort)(transferred + frames);
				position += frames;
				blockNumber++;
				// Stops at blockEnd even when fewer than totalLength frames have arrived.
				if (position >= blockEnd) {
					break;
				}
			}

			// The transfer is completed only on success, but the link is shut down on either path.
			if (result == 0) {
				CompleteTransfer(position, 7, channel, true, 0);
			}
			Shutdown();
			return result;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public short PrepareBlockRange (LINK_PARAMS_TYPE parameters, string directory, ref ushort sent)
		{
			uint lastIndex = 0;
			sent = 0;
			LinkParams = parameters;

			short result = GetResultCode();
			if (result != 0) {
				return result;
			}

			// Channel 30 also fills frameCount and headerLength, which the first method does not
			// load.
			result = LoadFrameInfo(30, ref totalLength, ref currentPosition, ref blockEnd, ref blockAlignment, ref frameCount, ref headerLength);
			if (result != 0) {
				Shutdown();
				return result;
			}
			if (totalLength == 0) {
				Shutdown();
				return 1009;
			}

			cacheFilePath = ConcatText(directory, "ipers_", NumberText(((LINK_PARAMS_TYPE)LinkParams).sysNo), ".txt");
			result = CreateOutputFile();
			if (result != 0) {
				Shutdown();
				return result;
			}

			LINK_PARAMS_TYPE link = (LINK_PARAMS_TYPE)LinkParams;
			if (link.chType == 10 && link.blkLen > 960) {
				link.blkLen = 960;
			}
			if (ValidateLinkType()) {
				if (link.blkLen > 1400) {
					link.blkLen = 1400;
				}
			} else {
				if (link.blkLen > 1800) {
					link.blkLen = 1800;
				}
			}
			byte status = GetStatusCode();
			// GetStatusCode serves as the frame size here in place of blockAlign.
			link.blkLen = (ushort)(link.blkLen / status * status);

			if (currentPosition > blockEnd) {
				Shutdown();
				return 2002;
			}

			uint blockStart = currentPosition;
			ushort blockNumber = 1;
			while (sent < totalLength) {
				uint remaining = totalLength - sent;
				byte factor = GetStatusCode();
				remaining *= factor;
				ushort length;
				if (remaining <= link.blkLen) {
					length = (ushort)remaining;
				} else {
					length = link.blkLen;
				}

				// Returns lastIndex by ref, and the next block starts just after it instead of at
				// start plus frames.
				result = ReadRecordBlock(30, blockNumber, blockStart, ref length, ref lastIndex);
				if (result == 0 && Frame.CurrentStatus != 0) {
					result = Frame.CurrentStatus;
				}
				if (result != 0) {
					break;
				}

				ushort header = (ushort)(BaseIndex + 1 + 14 + 10);
				ushort frames = (ushort)(length / GetStatusCode());
				// The running count sent is passed so each export knows how far the file has
				// progressed.
				result = ExportRecords(header, frames, sent);
				if (result != 0) {
					break;
				}

				sent = (ushort)(sent + frames);
				blockStart = lastIndex + 1;
				blockNumber++;
				if (blockStart >= blockEnd) {
					break;
				}
			}

			if (result == 0) {
				// Completes the transfer from the last block start reached, and only when no step
				// failed.
				CompleteRecords(blockStart, 7, 16, 30);
			}
			Shutdown();
			return result;
		}
	}
}
