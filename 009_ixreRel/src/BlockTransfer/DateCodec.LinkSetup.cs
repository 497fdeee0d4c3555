/*
 * Builds the link-level frame header and decides whether link settings must be sent.
 * CheckLinkParams picks, from the link parameters' channel type, between applying the baud rate
 * locally and calling SendFrame. BuildHeader2 runs the frame build: ConfigureHardware sets the
 * encryption flag in Lines, then WriteSyncMarkers and ClearPadding read that flag. Every step
 * reads LinkParams through a cast to LINK_PARAMS_TYPE and writes into Buffer2 around BaseOffset.
 */
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace BlockTransfer
{
	internal partial class DateCodec
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool CheckLinkParams(ushort d, bool m)
		{
			bool needsSend = true;
			bool checkTypes = true;
			// Channel types are screened only while feature 60 is off; with it on, StatusCode is
			// left as is and only the 5/8 test below decides.
			if (!FeatureFlags.FeatureFlags.IsFeatureEnabled(60))
			{
				this.StatusCode = 0;
				if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)this.LinkParams).chType == 7)
				{
					return true;
				}
				if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)this.LinkParams).chType == 4)
				{
					return true;
				}
				if (this.ValidateLinkType())
				{
					return true;
				}
				if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)this.LinkParams).chType == 10)
				{
					return true;
				}
				// A nonzero ioAuto forces a send whatever the channel type; otherwise channel type
				// 3 forces the local baud-rate path.
				if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)this.LinkParams).ioAuto != 0)
				{
					checkTypes = false;
					needsSend = true;
				}
				else if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)this.LinkParams).chType == 3)
				{
					checkTypes = false;
					needsSend = false;
				}
			}
			if (checkTypes)
			{
				// Channel types 5 and 8 skip sending and go to ApplyBaudRate; every other type
				// sends.
				needsSend = ((ixreRel.NetTypes.LINK_PARAMS_TYPE)this.LinkParams).chType != 5
					&& ((ixreRel.NetTypes.LINK_PARAMS_TYPE)this.LinkParams).chType != 8;
			}
			if (!needsSend)
			{
				this.ApplyBaudRate(((ixreRel.NetTypes.LINK_PARAMS_TYPE)this.LinkParams).baudrate);
				return true;
			}
			if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)this.LinkParams).chType == 2)
			{
				return true;
			}
			// d is narrowed to a byte, so only its low 8 bits reach SendFrame (for example 300
			// becomes 44).
			return this.SendFrame(((ixreRel.NetTypes.LINK_PARAMS_TYPE)this.LinkParams).baudrate, (byte)d, m);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ConfigureHardware(ushort d)
		{
			// With feature 64 off, neither flag in Lines is reset, so values from an earlier call
			// stay in effect.
			if (!FeatureFlags.FeatureFlags.IsFeatureEnabled(64))
			{
				return;
			}
			this.Lines.EncryptionEnabled = false;
			this.Lines.SecondaryEnabled = false;
			ixreRel.NetTypes.LINK_PARAMS_TYPE link = (ixreRel.NetTypes.LINK_PARAMS_TYPE)this.LinkParams;
			if (!link.encryptF)
			{
				return;
			}
			// Encryption can be enabled only for hardware types 8, 9, 13, 14, 15 and 16.
			bool unsupported = link.hwType != 8
				&& link.hwType != 9
				&& link.hwType != 13
				&& link.hwType != 14
				&& link.hwType != 15
				&& link.hwType != 16;
			if (unsupported)
			{
				return;
			}
			// Codes 6, 52, 53 and 118 stay unencrypted even on supported hardware.
			switch (d)
			{
			case 6:
			case 52:
			case 53:
			case 118:
				this.Lines.EncryptionEnabled = false;
				break;
			default:
				this.Lines.EncryptionEnabled = true;
				break;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void WriteSyncMarkers()
		{
			if (!this.Lines.EncryptionEnabled)
			{
				return;
			}
			((byte[])this.Buffer2)[(int)(this.BaseOffset - 2)] = 85;
			((byte[])this.Buffer2)[(int)(this.BaseOffset - 3)] = 170;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ClearPadding(short d)
		{
			if (FeatureFlags.FeatureFlags.IsFeatureEnabled(68))
			{
				return;
			}
			if (!this.Lines.EncryptionEnabled)
			{
				return;
			}
			if (d >= 32)
			{
				return;
			}
			// Pads the frame to 32 bytes past BaseOffset: for d = 28 (m = 0 in BuildHeader2),
			// padding is 4, and bytes BaseOffset+28 to +31 are zeroed.
			short padding = (short)(32 - d % 32);
			this.FrameLength += padding;
			for (short i = 0; i < padding; i++)
			{
				((byte[])this.Buffer2)[(int)(this.BaseOffset + d + i)] = 0;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void BuildHeader2(ref short d, short m, ushort o, byte y)
		{
			if (!FeatureFlags.FeatureFlags.IsFeatureEnabled(72))
			{
				return;
			}
			byte fill = 0;
			if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)this.LinkParams).chType == 10)
			{
				// Channel type 10 uses BuildHeader instead, and ConfigureHardware is not called.
				this.BuildHeader(ref d, m, o, y);
				return;
			}
			this.ConfigureHardware(o);
			this.WriteHeader(ref fill);
			byte[] buffer = (byte[])this.Buffer2;
			// Fills every byte before BaseOffset except the last one, which receives the marker
			// just below.
			for (byte i = 0; i < this.BaseOffset - 1; i++)
			{
				buffer[(int)i] = fill;
			}
			buffer[(int)(this.BaseOffset - 1)] = 221;
			this.WriteSyncMarkers();
			buffer[(int)this.BaseOffset] = 201;
			buffer[(int)(this.BaseOffset + 1)] = 26;
			short length = (short)(26 + m + 2);
			// Length counts 26 header bytes, m payload bytes and 2 more, stored low byte first: m
			// = 100 gives 128 and 0.
			buffer[(int)(this.BaseOffset + 2)] = (byte)(length % 256);
			buffer[(int)(this.BaseOffset + 3)] = (byte)(length / 256);
			buffer[(int)(this.BaseOffset + 4)] = (byte)(((ixreRel.NetTypes.LINK_PARAMS_TYPE)this.LinkParams).sysNo % 256);
			buffer[(int)(this.BaseOffset + 5)] = (byte)(((ixreRel.NetTypes.LINK_PARAMS_TYPE)this.LinkParams).sysNo / 256);
			buffer[(int)(this.BaseOffset + 6)] = (byte)(o % 256);
			buffer[(int)(this.BaseOffset + 7)] = (byte)(o / 256);
			buffer[(int)(this.BaseOffset + 8)] = byte.MaxValue;
			buffer[(int)(this.BaseOffset + 9)] = byte.MaxValue;
			// A channel type with no case leaves this byte as the buffer already held it.
			switch (((ixreRel.NetTypes.LINK_PARAMS_TYPE)this.LinkParams).chType)
			{
			case 1:
				buffer[(int)(this.BaseOffset + 10)] = 4;
				break;
			case 2:
				buffer[(int)(this.BaseOffset + 10)] = 2;
				break;
			case 3:
				buffer[(int)(this.BaseOffset + 10)] = 1;
				break;
			case 4:
				buffer[(int)(this.BaseOffset + 10)] = 8;
				break;
			case 5:
				buffer[(int)(this.BaseOffset + 10)] = 16;
				break;
			case 6:
				buffer[(int)(this.BaseOffset + 10)] = 32;
				break;
			case 7:
				buffer[(int)(this.BaseOffset + 10)] = 64;
				break;
			case 8:
				buffer[(int)(this.BaseOffset + 10)] = 2;
				break;
			case 11:
				buffer[(int)(this.BaseOffset + 10)] = 32;
				break;
			}
			if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)this.LinkParams).viaF == 1)
			{
				// Adds 128 as a flag bit, so type 7 (64) becomes 192.
				buffer[(int)(this.BaseOffset + 10)] = (byte)((int)buffer[(int)(this.BaseOffset + 10)] + 128);
			}
			this.StatusByte = buffer[(int)(this.BaseOffset + 10)];
			if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)this.LinkParams).sysId == 1)
			{
				buffer[(int)(this.BaseOffset + 11)] = 10;
			}
			else if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)this.LinkParams).sysId == 2)
			{
				buffer[(int)(this.BaseOffset + 11)] = 51;
			}
			else
			{
				buffer[(int)(this.BaseOffset + 11)] = 0;
			}
			// A system number of zero overrides the sysId value with 255.
			if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)this.LinkParams).sysNo == 0)
			{
				buffer[(int)(this.BaseOffset + 11)] = byte.MaxValue;
			}
			buffer[(int)(this.BaseOffset + 12)] = y;
			buffer[(int)(this.BaseOffset + 13)] = 0;
			if (this.IsActive)
			{
				buffer[(int)(this.BaseOffset + 13)] |= 128;
			}
			// Bytes +14 to +19 are not written here.
			buffer[(int)(this.BaseOffset + 20)] = 0;
			buffer[(int)(this.BaseOffset + 21)] = 0;
			buffer[(int)(this.BaseOffset + 22)] = 0;
			buffer[(int)(this.BaseOffset + 23)] = 0;
			buffer[(int)(this.BaseOffset + 24)] = 0;
			buffer[(int)(this.BaseOffset + 25)] = 0;
			this.HeaderWord = o;
			this.LastFlags = y;
			// d returns the payload start; FrameLength covers header, payload and 2 trailing bytes
			// before any padding.
			d = (short)(this.BaseOffset + 26);
			this.FrameLength = (short)(this.BaseOffset + 26 + m + 2);
			this.ClearPadding(length);
		}
	}
}
