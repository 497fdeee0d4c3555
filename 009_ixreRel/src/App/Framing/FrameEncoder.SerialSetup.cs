/*
 * Builds the leading bytes of an outgoing frame in Buffer2 and chooses serial settings, driven by
 * fields of LinkParams cast to LINK_PARAMS_TYPE and by feature-flag checks. In WriteHeader, unless
 * chType is 10, the steps run in this order: WriteHardwareFlags sets Snapshot.IsValid from the
 * command, the bytes before BaseOffset are filled, WriteSyncMarker stamps two bytes when IsValid
 * is set, a 26-byte header is written at BaseOffset, and then offset and Length are set before
 * WritePadding runs. Snapshot, Buffer2, BaseOffset and Length are shared, so WriteHardwareFlags
 * must run before WriteSyncMarker and WritePadding.
 */
namespace App.Framing
{
	internal partial class FrameEncoder
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public bool ConfigureSerial(ushort command, bool option)
		{
			// With flag 60 off, LinkState is reset, and chType 7, 4 or 10 or a passing
			// ValidateLinkType ends the call with true. With flag 60 on, only chType 5 and 8 are
			// handled here.
			if (!FeatureFlags.FeatureFlags.HasFeature(60))
			{
				LinkState = 0;
				if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 7 || ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 4)
				{
					return true;
				}
				if (ValidateLinkType())
				{
					return true;
				}
				if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 10)
				{
					return true;
				}
				// Only when ioAuto is 0 are chType 3, 5 and 8 given the baud rate through
				// SendToSource instead of ApplyBaudRate.
				if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).ioAuto == 0 && (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 3 || ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 5 || ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 8))
				{
					SendToSource(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).baudrate);
					return true;
				}
			}
			else if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 5 || ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 8)
			{
				SendToSource(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).baudrate);
				return true;
			}
			// Every remaining case applies the baud rate unless chType is 2. The command is
			// narrowed to a byte, so 300 arrives as 44.
			if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType != 2)
			{
				return ApplyBaudRate(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).baudrate, (byte)command, option);
			}
			return true;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void WriteHardwareFlags(ushort command)
		{
			if (!FeatureFlags.FeatureFlags.HasFeature(64))
			{
				return;
			}
			// Once flag 64 passes, both flags are cleared first, so a link that fails the
			// encryption or hardware-type test never keeps IsValid from an earlier command.
			Snapshot.IsValid = false;
			Snapshot.IsAck = false;
			if (!((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).encryptF)
			{
				return;
			}
			if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType != 8 && ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType != 9 && ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType != 13 && ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType != 14 && ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType != 15 && ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType != 16)
			{
				return;
			}
			// Commands 6, 52, 53 and 118 stay invalid. Any other command sets IsValid, which turns
			// on the sync marker and padding.
			if (command == 6 || command == 52 || command == 53 || command == 118)
			{
				Snapshot.IsValid = false;
			}
			else
			{
				Snapshot.IsValid = true;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void WriteSyncMarker()
		{
			// Overwrites the fill bytes at BaseOffset - 3 and BaseOffset - 2 that WriteHeader has
			// just written, so BaseOffset must be at least 3.
			if (Snapshot.IsValid)
			{
				((byte[])Buffer2)[BaseOffset - 2] = 85;
				((byte[])Buffer2)[BaseOffset - 3] = 170;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void WritePadding(short size)
		{
			if (FeatureFlags.FeatureFlags.HasFeature(68))
			{
				return;
			}
			// Only frames shorter than 32 bytes are padded, and they are padded up to exactly 32.
			if (!Snapshot.IsValid || size >= 32)
			{
				return;
			}
			// For size 30, padding is 2, Length grows by 2, and bytes BaseOffset + 30 and
			// BaseOffset + 31 become zero.
			short padding = (short)(32 - size % 32);
			Length = (short)(Length + padding);
			short index = 0;
			while (index < padding)
			{
				((byte[])Buffer2)[BaseOffset + size + index] = 0;
				index++;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void WriteHeader(ref short offset, short dataLength, ushort command, byte channel)
		{
			if (FeatureFlags.FeatureFlags.HasFeature(72))
			{
				return;
			}
			byte fill = 0;
			// chType 10 hands the whole header to BuildHeader, which skips the hardware flags and
			// padding.
			if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 10)
			{
				BuildHeader(ref offset, dataLength, command, channel);
				return;
			}
			WriteHardwareFlags(command);
			// This overload supplies the byte that fills every position before BaseOffset - 1.
			WriteHeader(ref fill);
			for (byte index = 0; index < BaseOffset - 1; index++)
			{
				((byte[])Buffer2)[(int)index] = fill;
			}
			((byte[])Buffer2)[BaseOffset - 1] = 221;
			WriteSyncMarker();
			((byte[])Buffer2)[(int)BaseOffset] = 201;
			((byte[])Buffer2)[BaseOffset + 1] = 26;
			// The frame length is the 26-byte header plus the payload plus 2 trailing bytes. A
			// dataLength of 10 gives 38, stored low byte first as 38, 0.
			short frameLength = (short)(26 + dataLength + 2);
			((byte[])Buffer2)[BaseOffset + 2] = (byte)(frameLength % 256);
			((byte[])Buffer2)[BaseOffset + 3] = (byte)(frameLength / 256);
			((byte[])Buffer2)[BaseOffset + 4] = (byte)(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo % 256);
			((byte[])Buffer2)[BaseOffset + 5] = (byte)(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo / 256);
			((byte[])Buffer2)[BaseOffset + 6] = (byte)(command % 256);
			((byte[])Buffer2)[BaseOffset + 7] = (byte)(command / 256);
			((byte[])Buffer2)[BaseOffset + 8] = 255;
			((byte[])Buffer2)[BaseOffset + 9] = 255;
			// chType selects byte 10. An unlisted type such as 9 leaves that byte as the buffer
			// already held it.
			switch (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType)
			{
			case 1:
				((byte[])Buffer2)[BaseOffset + 10] = 4;
				break;
			case 2:
				((byte[])Buffer2)[BaseOffset + 10] = 2;
				break;
			case 3:
				((byte[])Buffer2)[BaseOffset + 10] = 1;
				break;
			case 4:
				((byte[])Buffer2)[BaseOffset + 10] = 8;
				break;
			case 5:
				((byte[])Buffer2)[BaseOffset + 10] = 16;
				break;
			case 6:
				((byte[])Buffer2)[BaseOffset + 10] = 32;
				break;
			case 7:
				((byte[])Buffer2)[BaseOffset + 10] = 64;
				break;
			case 8:
				((byte[])Buffer2)[BaseOffset + 10] = 2;
				break;
			case 11:
				((byte[])Buffer2)[BaseOffset + 10] = 32;
				break;
			}
			// A viaF of 1 adds 128 to set the top bit, so chType 3 gives 129.
			if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).viaF == 1)
			{
				((byte[])Buffer2)[BaseOffset + 10] = (byte)(((byte[])Buffer2)[BaseOffset + 10] + 128);
			}
			// The byte is cached after the top bit has been applied.
			CachedByte = ((byte[])Buffer2)[BaseOffset + 10];
			if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysId == 1)
			{
				((byte[])Buffer2)[BaseOffset + 11] = 10;
			}
			else if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysId == 2)
			{
				((byte[])Buffer2)[BaseOffset + 11] = 51;
			}
			else
			{
				((byte[])Buffer2)[BaseOffset + 11] = 0;
			}
			// A sysNo of 0 overrides the value chosen from sysId.
			if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo == 0)
			{
				((byte[])Buffer2)[BaseOffset + 11] = 255;
			}
			((byte[])Buffer2)[BaseOffset + 12] = channel;
			((byte[])Buffer2)[BaseOffset + 13] = 0;
			// IsEnabled sets the top bit of byte 13.
			if (IsEnabled)
			{
				((byte[])Buffer2)[BaseOffset + 13] |= 128;
			}
			((byte[])Buffer2)[BaseOffset + 20] = 0;
			((byte[])Buffer2)[BaseOffset + 21] = 0;
			((byte[])Buffer2)[BaseOffset + 22] = 0;
			((byte[])Buffer2)[BaseOffset + 23] = 0;
			((byte[])Buffer2)[BaseOffset + 24] = 0;
			((byte[])Buffer2)[BaseOffset + 25] = 0;
			LastCommand = command;
			ChannelIndex = channel;
			// offset points just past the header, and Length counts from the start of the buffer.
			// With a BaseOffset of 8 and a dataLength of 10, offset is 34 and Length is 46.
			offset = (short)(BaseOffset + 26);
			Length = (short)(BaseOffset + 26 + dataLength + 2);
			// frameLength excludes BaseOffset, so padding is judged on the frame size alone.
			WritePadding(frameLength);
		}
	}
}
