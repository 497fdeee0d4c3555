/*
 * Builds request messages in the shared Buffer2 for a link device and returns a status code for
 * each. Every public Read method stores the given link parameters in LinkParams, calls an Encode
 * step, and returns ComputeStatus with the same command code that was written into the message
 * header. Each Encode step checks IsSupportedHardware. When it is true, the payload follows a
 * BuildHeader2 header and ends with a ComputeChecksum2 value written by WriteUInt16. Otherwise
 * WriteFrame starts the message, and the frame builders in this file write the ComputeChecksum
 * value high byte first, then two 255 bytes. Some encoders read LinkParams, so it must be assigned
 * before encoding.
 */
using System.Windows.Forms;
using ixreRel.Common;
using ixreRel.NetTypes;
using System.Runtime.CompilerServices;

namespace Commands
{
	internal partial class KeyCardLinkDevice : BlockTransfer.DateCodec
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void BuildCardNumberBlock(string cardNumber)
		{
			// BuildHeader2 takes offset by ref and moves it past the header, so every payload
			// index below is relative to where the header ends.
			short offset = 0, length;
			ushort checksum;
			byte i;
			// The 18-byte payload is 10 fixed bytes followed by 8 card digits.
			length = 18;
			this.BuildHeader2(ref offset, length, 8, 1);
			((byte[])this.Buffer2)[offset] = 0;
			((byte[])this.Buffer2)[offset + 1] = 0;
			((byte[])this.Buffer2)[offset + 2] = 0;
			((byte[])this.Buffer2)[offset + 3] = 0;
			((byte[])this.Buffer2)[offset + 4] = 0;
			((byte[])this.Buffer2)[offset + 5] = 128;
			((byte[])this.Buffer2)[offset + 6] = 0;
			((byte[])this.Buffer2)[offset + 7] = 0;
			((byte[])this.Buffer2)[offset + 8] = 0;
			((byte[])this.Buffer2)[offset + 9] = 170;
			// Each character minus 48 gives its digit value, so "12345678" becomes bytes 1 through
			// 8. cardNumber needs at least 8 characters or indexing throws
			// IndexOutOfRangeException. A non-digit character yields a value outside 0–9,
			// truncated to a byte.
			for (i = 0; i < 8; i += 1)
			{
				((byte[])this.Buffer2)[offset + 10 + i] = (byte)(cardNumber[i] - 48);
			}
			// Moving offset past the payload puts the checksum directly after the last digit.
			// ComputeChecksum2 is given only the payload length.
			offset += length;
			checksum = ComputeChecksum2(length);
			this.WriteUInt16(offset, checksum);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void BuildCardNumberFrame(string cardNumber)
		{
			short offset = 0, length;
			ushort checksum;
			byte i;
			length = 18;
			// WriteFrame also advances offset by ref, so the same payload layout follows the frame
			// start.
			this.WriteFrame(8, length, ref offset);
			((byte[])this.Buffer2)[offset] = 0;
			((byte[])this.Buffer2)[offset + 1] = 0;
			((byte[])this.Buffer2)[offset + 2] = 0;
			((byte[])this.Buffer2)[offset + 3] = 0;
			((byte[])this.Buffer2)[offset + 4] = 128;
			((byte[])this.Buffer2)[offset + 5] = 0;
			((byte[])this.Buffer2)[offset + 6] = 0;
			((byte[])this.Buffer2)[offset + 7] = 0;
			((byte[])this.Buffer2)[offset + 8] = 0;
			((byte[])this.Buffer2)[offset + 9] = 170;
			for (i = 0; i < 8; i += 1)
			{
				((byte[])this.Buffer2)[offset + 10 + i] = (byte)(cardNumber[i] - 48);
			}
			// The checksum is split high byte first: 0x1234 gives 0x12 at offset+18 and 0x34 at
			// offset+19. The 255,255 pair and four zero bytes follow.
			checksum = ComputeChecksum(length);
			((byte[])this.Buffer2)[offset + 18] = (byte)(checksum / 256);
			((byte[])this.Buffer2)[offset + 19] = (byte)(checksum % 256);
			((byte[])this.Buffer2)[offset + 20] = 255;
			((byte[])this.Buffer2)[offset + 21] = 255;
			((byte[])this.Buffer2)[offset + 22] = 0;
			((byte[])this.Buffer2)[offset + 23] = 0;
			((byte[])this.Buffer2)[offset + 24] = 0;
			((byte[])this.Buffer2)[offset + 25] = 0;
			// FrameLength is raised by 4, matching the four zero bytes written after the 255,255
			// pair.
			this.FrameLength += 4;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void EncodeCardNumber(string cardNumber)
		{
			// The frame form is built when IsSupportedHardware is false; the header-and-checksum
			// block form is built otherwise.
			if (!this.IsSupportedHardware())
			{
				this.BuildCardNumberFrame(cardNumber);
				return;
			}
			this.BuildCardNumberBlock(cardNumber);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short ReadCardNumber(LINK_PARAMS_TYPE linkParams, string cardNumber)
		{
			// LinkParams must be set before encoding because the builders and ComputeStatus run
			// against this instance's state.
			this.LinkParams = linkParams;
			this.EncodeCardNumber(cardNumber);
			// Command code 8 matches the code given to BuildHeader2 and WriteFrame for the
			// card-number message.
			return this.ComputeStatus(8, 0);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void BuildAccessBlock(bool enable, byte first, byte second)
		{
			short offset = 0, length;
			ushort checksum;
			length = 3;
			this.BuildHeader2(ref offset, length, 25, 1);
			// The first payload byte is 96 when enable is true and 0 otherwise. The two caller
			// bytes follow unchanged.
			if (enable)
			{
				((byte[])this.Buffer2)[offset] = 96;
			}
			else
			{
				((byte[])this.Buffer2)[offset] = 0;
			}
			((byte[])this.Buffer2)[offset + 1] = first;
			((byte[])this.Buffer2)[offset + 2] = second;
			offset += length;
			checksum = ComputeChecksum2(length);
			this.WriteUInt16(offset, checksum);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short ReadAccessStatus(LINK_PARAMS_TYPE linkParams, bool enable, byte first, byte second)
		{
			this.LinkParams = linkParams;
			this.BuildAccessBlock(enable, first, second);
			short status = this.ComputeStatus(25, 0);
			return status;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void BuildDoorBlock(byte door)
		{
			short offset = 0, length;
			ushort checksum;
			length = 1;
			// The one-byte payload is the door value itself, followed by the checksum.
			this.BuildHeader2(ref offset, length, 12, 1);
			((byte[])this.Buffer2)[offset] = door;
			offset += length;
			checksum = ComputeChecksum2(length);
			this.WriteUInt16(offset, checksum);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void BuildDoorFrame(byte door)
		{
			// Same payload as the block form. Here the checksum sits at offset+1 and offset+2, and
			// the 255,255 pair at offset+3 and offset+4.
			short offset = 0, length = 1;
			ushort checksum;
			this.WriteFrame(12, length, ref offset);
			((byte[])this.Buffer2)[offset] = door;
			checksum = ComputeChecksum(length);
			((byte[])this.Buffer2)[offset + 1] = (byte)(checksum / 256);
			((byte[])this.Buffer2)[offset + 2] = (byte)(checksum % 256);
			((byte[])this.Buffer2)[offset + 3] = 255;
			((byte[])this.Buffer2)[offset + 4] = 255;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void EncodeDoor(byte door)
		{
			if (!this.IsSupportedHardware())
			{
				this.BuildDoorFrame(door);
				return;
			}
			this.BuildDoorBlock(door);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short ReadDoorStatus(LINK_PARAMS_TYPE linkParams, byte door)
		{
			this.LinkParams = linkParams;
			this.EncodeDoor(door);
			short status = this.ComputeStatus(12, 0);
			return status;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void BuildCountersBlock(ushort[] counters)
		{
			short offset = 0, length;
			ushort checksum;
			byte i;
			length = 15;
			this.BuildHeader2(ref offset, length, 11, 1);
			// Each of the 5 counters becomes three decimal digits at i*3: 437 gives 4, 3, 7. A
			// value above 999 puts more than 9 in the first byte (1234 gives 12, 3, 4). counters
			// needs at least 5 entries.
			for (i = 0; i < 5; i += 1)
			{
				((byte[])this.Buffer2)[offset + i * 3] = (byte)(counters[i] / 100);
				// The remainder is below 100, so it fits a byte before being split into tens and
				// ones.
				byte rest = (byte)(counters[i] % 100);
				((byte[])this.Buffer2)[offset + i * 3 + 1] = (byte)(rest / 10);
				((byte[])this.Buffer2)[offset + i * 3 + 2] = (byte)(rest % 10);
			}
			offset += length;
			checksum = ComputeChecksum2(length);
			this.WriteUInt16(offset, checksum);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void BuildCountersFrame(ushort[] counters)
		{
			short offset = 0, length;
			ushort checksum;
			byte i;
			length = 15;
			this.WriteFrame(11, length, ref offset);
			for (i = 0; i < 5; i += 1)
			{
				((byte[])this.Buffer2)[offset + i * 3] = (byte)(counters[i] / 100);
				byte rest = (byte)(counters[i] % 100);
				((byte[])this.Buffer2)[offset + i * 3 + 1] = (byte)(rest / 10);
				((byte[])this.Buffer2)[offset + i * 3 + 2] = (byte)(rest % 10);
			}
			// The 15 digit bytes end at offset+14, so the checksum starts at offset+15.
			checksum = ComputeChecksum(length);
			((byte[])this.Buffer2)[offset + 15] = (byte)(checksum / 256);
			((byte[])this.Buffer2)[offset + 16] = (byte)(checksum % 256);
			((byte[])this.Buffer2)[offset + 17] = 255;
			((byte[])this.Buffer2)[offset + 18] = 255;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void EncodeCounters(ushort[] counters)
		{
			if (!this.IsSupportedHardware())
			{
				this.BuildCountersFrame(counters);
				return;
			}
			this.BuildCountersBlock(counters);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short ReadCounters(LINK_PARAMS_TYPE linkParams, ushort[] counters)
		{
			this.LinkParams = linkParams;
			this.EncodeCounters(counters);
			return this.ComputeStatus(11, 0);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void BuildTimeBlock(byte first, byte second, byte third, byte fourth, ushort value)
		{
			short offset = 0, length;
			ushort checksum;
			length = 7;
			this.BuildHeader2(ref offset, length, 36, 1);
			((byte[])this.Buffer2)[offset] = first;
			((byte[])this.Buffer2)[offset + 1] = second;
			((byte[])this.Buffer2)[offset + 2] = third;
			((byte[])this.Buffer2)[offset + 3] = fourth;
			((byte[])this.Buffer2)[offset + 4] = (byte)(value / 256);
			((byte[])this.Buffer2)[offset + 5] = (byte)(value % 256);
			// The last payload byte depends on the stored link parameters: 2 when dateType is 0, 1
			// for any other value. This is why LinkParams is assigned before encoding. value is
			// written high byte first, so 0x0102 gives 1 then 2.
			if (((LINK_PARAMS_TYPE)this.LinkParams).dateType == 0)
			{
				((byte[])this.Buffer2)[offset + 6] = 2;
			}
			else
			{
				((byte[])this.Buffer2)[offset + 6] = 1;
			}
			offset += length;
			checksum = ComputeChecksum2(length);
			this.WriteUInt16(offset, checksum);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void BuildTimeFrame(byte first, byte second, byte third, byte fourth, ushort value)
		{
			short offset = 0, length;
			ushort checksum;
			length = 7;
			this.WriteFrame(36, length, ref offset);
			((byte[])this.Buffer2)[offset] = first;
			((byte[])this.Buffer2)[offset + 1] = second;
			((byte[])this.Buffer2)[offset + 2] = third;
			((byte[])this.Buffer2)[offset + 3] = fourth;
			((byte[])this.Buffer2)[offset + 4] = (byte)(value / 256);
			((byte[])this.Buffer2)[offset + 5] = (byte)(value % 256);
			// Same dateType rule as the block form. The checksum then follows at offset+7.
			if (((LINK_PARAMS_TYPE)this.LinkParams).dateType == 0)
			{
				((byte[])this.Buffer2)[offset + 6] = 2;
			}
			else
			{
				((byte[])this.Buffer2)[offset + 6] = 1;
			}
			checksum = ComputeChecksum(length);
			((byte[])this.Buffer2)[offset + 7] = (byte)(checksum / 256);
			((byte[])this.Buffer2)[offset + 8] = (byte)(checksum % 256);
			((byte[])this.Buffer2)[offset + 9] = 255;
			((byte[])this.Buffer2)[offset + 10] = 255;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void EncodeTimeBlock(byte first, byte second, byte third, byte fourth, ushort value)
		{
			if (!this.IsSupportedHardware())
			{
				this.BuildTimeFrame(first, second, third, fourth, value);
				return;
			}
			this.BuildTimeBlock(first, second, third, fourth, value);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short ReadTimeBlockStatus(LINK_PARAMS_TYPE linkParams, byte first, byte second, byte third, byte fourth, ushort value)
		{
			this.LinkParams = linkParams;
			this.EncodeTimeBlock(first, second, third, fourth, value);
			short status = this.ComputeStatus(36, 0);
			return status;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void BuildKeyCardsBlock(KEY_CARD_TYPE[] cards)
		{
			short offset = 0, length;
			ushort checksum;
			byte i, count;
			// The card count depends on sysId: 19 entries when it equals 1, 21 otherwise. cards
			// must hold at least that many elements.
			if (((LINK_PARAMS_TYPE)this.LinkParams).sysId != 1)
			{
				count = 21;
			}
			else
			{
				count = 19;
			}
			// Two leading bytes (96 and the count) plus 5 bytes per card: 2 + 21*5 = 107, or 2 +
			// 19*5 = 97 when sysId is 1.
			length = (short)(2 + count * 5);
			this.BuildHeader2(ref offset, length, 50, 1);
			((byte[])this.Buffer2)[offset] = 96;
			((byte[])this.Buffer2)[offset + 1] = count;
			// Each card number is written low byte first, then its flags byte. For example, card
			// 0x0A0B0C0D becomes 0x0D, 0x0C, 0x0B, 0x0A.
			for (i = 0; i < count; i += 1)
			{
				((byte[])this.Buffer2)[offset + 2 + i * 5] = (byte)(cards[i].card & 255u);
				((byte[])this.Buffer2)[offset + 2 + i * 5 + 1] = (byte)(cards[i].card >> 8 & 255u);
				((byte[])this.Buffer2)[offset + 2 + i * 5 + 2] = (byte)(cards[i].card >> 16 & 255u);
				((byte[])this.Buffer2)[offset + 2 + i * 5 + 3] = (byte)(cards[i].card >> 24 & 255u);
				((byte[])this.Buffer2)[offset + 2 + i * 5 + 4] = cards[i].flags;
				// The entry at index 7 always has bit 0 of its flags set, whatever the caller
				// passed.
				if (i == 7)
				{
					((byte[])this.Buffer2)[offset + 2 + i * 5 + 4] |= 1;
				}
			}
			offset += length;
			checksum = ComputeChecksum2(length);
			this.WriteUInt16(offset, checksum);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void EncodeKeyCards(KEY_CARD_TYPE[] cards)
		{
			// Key cards use the same hardware check as the other messages to choose between frame
			// and block form.
			if (!this.IsSupportedHardware())
			{
				this.BuildKeyCardsFrame(cards);
				return;
			}
			this.BuildKeyCardsBlock(cards);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short ReadKeyCards(LINK_PARAMS_TYPE linkParams, KEY_CARD_TYPE[] cards)
		{
			this.LinkParams = linkParams;
			this.EncodeKeyCards(cards);
			// Command code 50 matches the header code used by BuildKeyCardsBlock.
			return this.ComputeStatus(50, 0);
		}
	}
}
