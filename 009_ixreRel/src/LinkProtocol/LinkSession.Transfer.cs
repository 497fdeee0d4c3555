/*
 * Runs one link exchange: ProcessRequest opens the link, checks its parameters, channel and
 * header, turns the date range into date codes, resets per-request state, reads records, then
 * shuts the link down. WriteDateRecord sends one date frame and reads two 32-bit values from the
 * reply. TransferBlocks fetches a range in blocks and passes each record that matches the
 * signature to WriteLinkRecord and ReadBlockRecord. LinkParams, Buffer, Buffer2, BaseIndex,
 * ModeCode and blockIndex are shared instance state across these calls.
 */
using BlockTransfer;
using ixreRel.NetTypes;

namespace LinkProtocol
{
	internal partial class LinkSession : DateCodec
	{
		public short ProcessRequest(LINK_PARAMS_TYPE pB, string dma, DATE_TYPE From, DATE_TYPE To, ref ushort iR, ref string dCH, ref IN_OUT_RECORD_TYPE[] Rec, uint Cr, byte PvR, bool bR)
		{
			// When feature 572 is enabled, the request returns 0 before the link is opened.
			if (FeatureFlags.FeatureFlags.IsFeatureEnabled(572))
			{
				return 0;
			}

			LinkParams = pB;
			if (!OpenLink())
			{
				return 2017;
			}

			// Every failure after OpenLink calls Shutdown before returning, so the link is not
			// left open.
			if (!CheckLinkParams(((LINK_PARAMS_TYPE)LinkParams).sysNo, false))
			{
				Shutdown();
				return 1003;
			}

			if (!CheckChannelType(((LINK_PARAMS_TYPE)LinkParams).sysNo, true))
			{
				Shutdown();
				return 1003;
			}

			short result = DecodeHeader();
			if (result != 0)
			{
				Shutdown();
				return result;
			}

			SetCardNumber(Cr);
			startDate = From;
			endDate = To;
			// Only dateType 1 passes the dates through DecodeDate; other values use From and To as
			// given.
			if (pB.dateType == 1)
			{
				startDate = DecodeDate(startDate);
				endDate = DecodeDate(endDate);
			}

			fromDateCode = ToDateCode(startDate);
			endDateCode = ToDateCode(endDate);
			// Clears per-request state so nothing left from an earlier request affects ReadRecord.
			hasPending = false;
			SWIddsFEo3 = 0;
			isReady = false;
			statusCode = 0;

			// Shutdown runs whatever ReadRecord returns, and its result is passed back unchanged.
			result = ReadRecord(dma, ref iR, ref dCH, ref Rec, PvR, bR);
			Shutdown();
			return result;
		}

		public short WriteDateRecord(ushort ln, ref uint Fn, ref uint Ln, bool bR)
		{
			short offset = 0;
			short length = 0;

			if (!FeatureFlags.FeatureFlags.IsFeatureEnabled(576))
			{
				DATE_TYPE date = default(DATE_TYPE);
				date.y = 0;
				date.m = 0;
				date.d = 0;
				// The payload is 4 bytes: year minus 2000, month, day, then a flag byte of 96 when
				// bR is set and 0 otherwise.
				length = 4;
				DateCodeToDate(ln, ref date);
				BuildHeader2(ref offset, length, 23, 1);
				((byte[])Buffer2)[offset] = (byte)(date.y - 2000);
				((byte[])Buffer2)[offset + 1] = date.m;
				((byte[])Buffer2)[offset + 2] = date.d;
				if (bR)
				{
					((byte[])Buffer2)[offset + 3] = 96;
				}
				else
				{
					((byte[])Buffer2)[offset + 3] = 0;
				}
			}

			// The checksum covers the payload and is written right after its 4 bytes.
			ushort checksum = ComputeChecksum2(length);
			WriteUInt16((short)(offset + 4), checksum);
			SendPending();
			ParseResponseFrame(false, ((LINK_PARAMS_TYPE)LinkParams).maxRetry, 23, 0, 1);

			if (StatusCode != 0)
			{
				return StatusCode;
			}

			// A nonzero status byte in the reply is returned as the error. Otherwise the two
			// values that follow are read into Fn and Ln.
			short status = ((byte[])Buffer)[BaseIndex + 1 + 13];
			if (status != 0)
			{
				return status;
			}

			Fn = ReadUInt32((byte)(BaseIndex + 14 + 1));
			Ln = ReadUInt32((byte)(BaseIndex + 14 + 5));
			return 0;
		}

		private short TransferBlocks(uint Fs, uint Fn, ref uint Ln, ref IN_OUT_RECORD_TYPE[] Rec, byte PvR)
		{
			short result = 0;

			if (!FeatureFlags.FeatureFlags.IsFeatureEnabled(580))
			{
				result = -1;
				((LINK_PARAMS_TYPE)LinkParams).blkLen = (ushort)(((LINK_PARAMS_TYPE)LinkParams).blkLen / ModeCode * ModeCode);

				// Example: Fs=0, Fn=1000, blkLen=250, ModeCode=16. blkLen drops to 240, which
				// gives 4 full blocks and a remainder of 40, so there are 5 blocks and the last
				// one is 40 long.
				uint total = Fn - Fs;
				ushort blockCount = (ushort)(total / ((LINK_PARAMS_TYPE)LinkParams).blkLen);
				ushort remainder = (ushort)(total % ((LINK_PARAMS_TYPE)LinkParams).blkLen);
				if (remainder > 0)
				{
					blockCount++;
				}

				uint position = Fs;
				for (ushort block = 1; block <= blockCount; block++)
				{
					ushort length;
					if (block != blockCount || remainder <= 0)
					{
						length = ((LINK_PARAMS_TYPE)LinkParams).blkLen;
					}
					else
					{
						length = remainder;
					}

					result = FillLinkParameters(6, block, position, ref length);
					if (result == 0 && Frame.CurrentStatus != 0)
					{
						result = Frame.CurrentStatus;
					}
					// Each reply must carry exactly length+10 bytes, or the transfer stops with
					// 1008.
					if (result == 0 && Frame.FrameLength != length + 10)
					{
						result = 1008;
					}
					if (result != 0)
					{
						break;
					}

					ushort dataOffset = (ushort)(BaseIndex + 1 + 14);
					// The byte at the data start holds an offset, which is added to find where the
					// records begin.
					dataOffset += ((byte[])Buffer)[dataOffset];

					ushort recordCount = (ushort)(length / ModeCode);
					for (ushort index = 0; index < recordCount; index++)
					{
						ushort recordOffset = (ushort)(dataOffset + index * ModeCode);
						if (!MatchSignature(recordOffset))
						{
							continue;
						}

						// blockIndex is a field that this method does not reset, so only the
						// record at index 0 goes through with mode 1.
						if (blockIndex != 0)
						{
							result = WriteLinkRecord(2, recordOffset, ModeCode, PvR);
						}
						else
						{
							result = WriteLinkRecord(1, recordOffset, ModeCode, PvR);
						}

						if (result == 0)
						{
							result = ReadBlockRecord(recordOffset, 1, ref Rec, blockIndex, true);
						}
						if (result != 0)
						{
							break;
						}
						blockIndex++;
					}
					if (result != 0)
					{
						break;
					}

					// Ln grows by each finished block's length, starting from the caller's value.
					Ln = Ln + length;
					position += length;
				}
			}

			// The pause also runs after errors or when feature 580 skipped the transfer.
			if (ValidateLinkType())
			{
				Pause(30);
			}
			return result;
		}
	}
}
