/*
 * Builds an outgoing link frame in Buffer2: a preamble before BufferOffset, a 26-byte header
 * starting at BufferOffset, then room for the payload and two trailing bytes. BuildFrame drives
 * the work. ApplyMode sets Context.Encrypted from the link parameters and the command, and that
 * flag decides whether WriteHeaderMarkers writes two preamble bytes and whether ClearBitRange pads
 * short frames. For chType 10 the whole job is handed to BuildHeader instead. The caller gets
 * dataStart and Cursor, and StatusByte, PendingValue and PendingFlags are also set.
 */
using NetTypes = ixreRel.NetTypes;

#pragma warning disable

namespace LinkProtocol
{
	internal partial class LinkFrame
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public void ApplyMode(ushort mode)
		{
			bool skip;
			// Both flags are cleared first, so any early return below leaves the frame
			// unencrypted.
			Context.Encrypted = false;
			Context.Extended = false;
			if (!((NetTypes.LINK_PARAMS_TYPE)LinkParams).encryptF)
			{
				return ;
			}
			// Only hwType 8, 9, 13 or 14 go on; any other hardware type keeps Encrypted false.
			if (((NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType == 13 || ((NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType == 8 || ((NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType == 9)
				skip = false;
			else
				skip = ((NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType != 14;
			if (skip)
			{
				return ;
			}
			// These four command values stay unencrypted even on eligible hardware; every other
			// command turns encryption on.
			if (mode == 6 || mode == 52 || mode == 53 || mode == 118)
			{
				Context.Encrypted = false;
			}
			else
			{
				Context.Encrypted = true;
			}
		}
		
		/// <summary>
		/// When encrypted, overwrites the two fill bytes just before the 221 byte at BufferOffset -
		/// 1, so it must run after the preamble is filled.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public void WriteHeaderMarkers()
		{
			if (!Context.Encrypted)
			{
				return ;
			}
			((byte[])Buffer2)[BufferOffset - 2] = 85;
			((byte[])Buffer2)[BufferOffset - 3] = 170;
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]private void ClearBitRange(short length)
		{
			short padding;
			short index;
			if (!Context.Encrypted)
			{
				return ;
			}
			// Frames of 32 bytes or more are left as they are; only shorter ones are padded up to
			// 32.
			if (length >= 32)
			{
				return ;
			}
			// Since length is below 32 here, this equals 32 - length: a frameLength of 29 gives
			// padding 3, zeroing BufferOffset + 29 to + 31 and moving Cursor 3 bytes on.
			padding = (short)(32 - length % 32);
			Cursor += padding;
			for (index = 0; index < padding; index++)
			{
				((byte[])Buffer2)[BufferOffset + length + index] = 0;
			}
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]public void BuildFrame(ref short dataStart, short length, ushort command, byte flags)
		{
			byte index;
			byte fill;
			short frameLength;
			fill = 0;
			if (((NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 10)
			{
				BuildHeader(ref dataStart, length, command, flags);
				return ;
			}
			// ApplyMode must come first because WriteHeaderMarkers and ClearBitRange read the
			// Encrypted flag it sets.
			ApplyMode(command);
			FillFrameHeader(ref fill);
			// Every preamble byte before BufferOffset - 1 gets the fill value chosen by
			// FillFrameHeader.
			for (index = 0; index < BufferOffset - 1; index++)
			{
				((byte[])Buffer2)[(int)index] = fill;
			}
			((byte[])Buffer2)[BufferOffset - 1] = 221;
			WriteHeaderMarkers();
			((byte[])Buffer2)[(int)BufferOffset] = 201;
			((byte[])Buffer2)[BufferOffset + 1] = 26;
			// Header of 26 plus payload plus 2 trailing bytes, stored little-endian: a length of
			// 10 gives 38, written as 38 then 0.
			frameLength = (short)(26 + length + 2);
			((byte[])Buffer2)[BufferOffset + 2] = (byte)(frameLength % 256);
			((byte[])Buffer2)[BufferOffset + 3] = (byte)(frameLength / 256);
			((byte[])Buffer2)[BufferOffset + 4] = (byte)(((NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo % 256);
			((byte[])Buffer2)[BufferOffset + 5] = (byte)(((NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo / 256);
			((byte[])Buffer2)[BufferOffset + 6] = (byte)(command % 256);
			((byte[])Buffer2)[BufferOffset + 7] = (byte)(command / 256);
			((byte[])Buffer2)[BufferOffset + 8] = 255;
			((byte[])Buffer2)[BufferOffset + 9] = 255;
			// Maps chType to the channel byte at offset 10; a chType not listed leaves that byte
			// as it already was.
			if (((NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 1)
			{
				((byte[])Buffer2)[BufferOffset + 10] = 4;
			}
			else if (((NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 2)
			{
				((byte[])Buffer2)[BufferOffset + 10] = 2;
			}
			else if (((NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 3)
			{
				((byte[])Buffer2)[BufferOffset + 10] = 1;
			}
			else if (((NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 4)
			{
				((byte[])Buffer2)[BufferOffset + 10] = 8;
			}
			else if (((NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 5)
			{
				((byte[])Buffer2)[BufferOffset + 10] = 16;
			}
			else if (((NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 6)
			{
				((byte[])Buffer2)[BufferOffset + 10] = 32;
			}
			else if (((NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 7)
			{
				((byte[])Buffer2)[BufferOffset + 10] = 64;
			}
			else if (((NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 8)
			{
				((byte[])Buffer2)[BufferOffset + 10] = 2;
			}
			else if (((NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 11)
			{
				((byte[])Buffer2)[BufferOffset + 10] = 32;
			}
			// viaF adds the high bit, so chType 1 with viaF 1 gives 132.
			if (((NetTypes.LINK_PARAMS_TYPE)LinkParams).viaF == 1)
			{
				((byte[])Buffer2)[BufferOffset + 10] += 128;
			}
			StatusByte = ((byte[])Buffer2)[BufferOffset + 10];
			if (((NetTypes.LINK_PARAMS_TYPE)LinkParams).sysId == 1)
			{
				((byte[])Buffer2)[BufferOffset + 11] = 10;
			}
			else if (((NetTypes.LINK_PARAMS_TYPE)LinkParams).sysId == 2)
			{
				((byte[])Buffer2)[BufferOffset + 11] = 51;
			}
			else
			{
				((byte[])Buffer2)[BufferOffset + 11] = 0;
			}
			// A sysNo of 0 overrides the sysId choice with 255.
			if (((NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo == 0)
			{
				((byte[])Buffer2)[BufferOffset + 11] = 255;
			}
			((byte[])Buffer2)[BufferOffset + 12] = flags;
			((byte[])Buffer2)[BufferOffset + 13] = 0;
			// Offsets 14 to 19 are not written by this method.
			if (IsAcknowledged)
			{
				((byte[])Buffer2)[BufferOffset + 13] |= 128;
			}
			((byte[])Buffer2)[BufferOffset + 20] = 0;
			((byte[])Buffer2)[BufferOffset + 21] = 0;
			((byte[])Buffer2)[BufferOffset + 22] = 0;
			((byte[])Buffer2)[BufferOffset + 23] = 0;
			((byte[])Buffer2)[BufferOffset + 24] = 0;
			((byte[])Buffer2)[BufferOffset + 25] = 0;
			PendingValue = command;
			PendingFlags = flags;
			// dataStart tells the caller where to copy the payload; Cursor points past the payload
			// and the two trailing bytes.
			dataStart = (short)(BufferOffset + 26);
			Cursor = (short)(BufferOffset + 26 + length + 2);
			// Runs after Cursor is set, because it adds any padding onto that end position.
			ClearBitRange(frameLength);
		}
	}
}
