/*
 * Builds a command frame for a serial-attached device, sends it with retries, checks the reply's
 * checksum and decodes a status block into a PW_STATUS_TYPE. ProcessRequest runs the sequence: it
 * opens and configures the port, builds the frame once, then calls ParseResponse up to maxRetry
 * times until LinkState is 0 or 2043, and finally decodes with ParseStatus. State passes through
 * inherited members such as Buffer, Buffer2, FrameOffset, FrameLength and LinkState. ParseStatus
 * therefore reads at whatever FrameOffset ParseResponse left.
 */
using System.IO.Ports;
using App.Framing;
using static ixreRel.NetTypes;

namespace SerialDeviceLink
{
	internal class DeviceLinkSession : FrameEncoder
	{
		/// <summary>
		/// Frame type passed to both WriteBody and BuildHeader.
		/// </summary>
		private const ushort CommandType = 6;

		/// <summary>
		/// mode is 0 for primary and 1 otherwise; mode 1 adds one extra byte set to 1 in either
		/// layout.
		/// </summary>
		public void BuildCommandFrame(bool primary)
		{
			short offset = 0;
			short mode = 0;
			if (!primary)
			{
				mode++;
			}
			// In this layout Buffer2 holds the body, the optional flag byte at BaseOffset+25, a
			// two-byte checksum and two 255 trailer bytes. With BaseOffset 0 and mode 1, Length is
			// 0+25+1+4 = 30: flag at 25, checksum at 26..27, trailer at 28..29.
			if (LinkParams.chType != 10 && !IsNotTypeSix())
			{
				WriteBody(CommandType, mode, ref offset);
				if (!primary)
				{
					Buffer2[BaseOffset + 25] = 1;
				}
				Length = (short)(BaseOffset + 25 + mode + 4);
				ushort crc = ComputeChecksum(mode);
				// High byte first, so a checksum of 0x1234 is stored as 0x12 then 0x34.
				Buffer2[Length - 4] = (byte)(crc / 256);
				Buffer2[Length - 3] = (byte)(crc % 256);
				Buffer2[Length - 2] = 255;
				Buffer2[Length - 1] = 255;
				return;
			}
			// BuildHeader advances offset, so the flag byte and the checksum are written right
			// after the header.
			BuildHeader(ref offset, mode, CommandType, 1);
			if (mode == 1)
			{
				Buffer2[offset] = 1;
				offset++;
			}
			WriteUInt16(offset, ComputeChecksum2(mode));
		}

		/// <summary>
		/// True only when CheckSpecialHardware passes and the reply starts with 200, 14, 16.
		/// </summary>
		private bool IsSpecialHardwareReply()
		{
			if (!CheckSpecialHardware())
			{
				return false;
			}
			return Buffer[0] == 200 && Buffer[1] == 14 && Buffer[2] == 16;
		}

		/// <summary>
		/// Has three paths: SendRequest fills Buffer and the frame is read at FrameOffset; chType
		/// 10 hands off to ReadFrame; otherwise bytes are read one at a time from the serial port.
		/// completed is set only for the two-byte acknowledgement 170, 85.
		/// </summary>
		public void ParseResponse(ref bool completed)
		{
			ushort index;
			ushort checksum;
			ushort received;
			completed = false;
			if (ValidateLinkType())
			{
				SendRequest(LinkParams.timeout, 238, 1);
				// A LinkState of 1001 after SendRequest ends this attempt, and ProcessRequest may
				// retry.
				if (LinkState == 1001)
				{
					return;
				}
				LinkState = 1001;
				if (IsSpecialHardwareReply() && Buffer[13] == 85)
				{
					LinkState = 2043;
					return;
				}
				FrameLength = Buffer[FrameOffset + 3];
				if (FrameLength == 2 && Buffer[FrameOffset] == 170 && Buffer[FrameOffset + 1] == 85)
				{
					completed = true;
					LinkState = 0;
					return;
				}
				// The sum starts at the length byte and adds FrameLength-2 payload bytes. It is
				// compared with the last two bytes, read big-endian. Example: FrameLength 4 with
				// payload 1, 2 gives 4+1+2 = 7, so the reply must end in 0, 7.
				checksum = (ushort)FrameLength;
				for (index = 0; index < FrameLength - 2; index++)
				{
					checksum += Buffer[FrameOffset + 4 + index];
				}
				received = (ushort)(Buffer[FrameOffset + 4 + (FrameLength - 2)] * 256 + Buffer[FrameOffset + 4 + (FrameLength - 1)]);
				if (received == checksum)
				{
					LinkState = 0;
				}
				else
				{
					LinkState = 1002;
				}
				// Skips the four header bytes so that ParseStatus offsets count from the payload.
				FrameOffset += 4;
				return;
			}
			if (LinkParams.chType == 10)
			{
				ReadFrame(LinkParams.timeout);
				return;
			}
			if (!ExchangeFrame(LinkParams.timeout, 238))
			{
				return;
			}
			((SerialPort)Transport).ReadTimeout = 100;
			// Preset to 1001, so each loop below returns unless ReadStatusByte moves LinkState off
			// that value.
			LinkState = 1001;
			FrameLength = 0;
			for (index = 0; index < 4; index++)
			{
				Buffer[index] = ReadStatusByte();
				if (LinkState == 1001)
				{
					return;
				}
			}
			if (IsSpecialHardwareReply())
			{
				// Reads the rest of the 16-byte special reply; byte 13 equal to 85 gives result
				// 2043.
				for (index = 4; index < 16; index++)
				{
					Buffer[index] = ReadStatusByte();
					if (LinkState == 1001)
					{
						return;
					}
				}
				if (Buffer[13] == 85)
				{
					LinkState = 2043;
					return;
				}
			}
			FrameLength = Buffer[3];
			if (FrameLength == 2 && Buffer[0] == 170 && Buffer[1] == 85)
			{
				completed = true;
				LinkState = 0;
				return;
			}
			// The payload overwrites Buffer from index 0, so the header is dropped and FrameOffset
			// is left as it was.
			for (index = 0; index < FrameLength; index++)
			{
				Buffer[index] = ReadStatusByte();
				if (LinkState == 1001)
				{
					return;
				}
			}
			if (LinkState != 0)
			{
				return;
			}
			checksum = (ushort)FrameLength;
			for (index = 0; index < FrameLength - 2; index++)
			{
				checksum += Buffer[index];
			}
			received = (ushort)(Buffer[FrameLength - 2] * 256 + Buffer[FrameLength - 1]);
			if (received == checksum)
			{
				LinkState = 0;
			}
			else
			{
				LinkState = 1002;
			}
		}

		/// <summary>
		/// Little-endian: bytes 0x34, 0x12 give 0x1234.
		/// </summary>
		private ushort ReadUInt16(short offset)
		{
			return (ushort)(Buffer[offset + 1] * 256 + Buffer[offset]);
		}

		private uint ReadUInt32(short offset)
		{
			return ((uint)Buffer[offset + 3] << 24) + ((uint)Buffer[offset + 2] << 16) + ((uint)Buffer[offset + 1] << 8) + Buffer[offset];
		}

		/// <summary>
		/// Five bytes little-endian; the fifth byte fills bits 32 to 39.
		/// </summary>
		private long ReadUInt40(short offset)
		{
			uint low = ((uint)Buffer[offset + 3] << 24) + ((uint)Buffer[offset + 2] << 16) + ((uint)Buffer[offset + 1] << 8) + Buffer[offset];
			long value = Buffer[offset + 4];
			value <<= 32;
			value += low;
			return value;
		}

		private uint ReadSerialNumber(short offset)
		{
			return ((uint)Buffer[offset + 3] << 24) + ((uint)Buffer[offset + 2] << 16) + ((uint)Buffer[offset + 1] << 8) + Buffer[offset];
		}

		private ushort ReadWord(short offset)
		{
			return (ushort)((Buffer[offset + 1] << 8) + Buffer[offset]);
		}

		/// <summary>
		/// Reads fields at fixed offsets from FrameOffset; for chType 10 it first skips 19 more
		/// bytes.
		/// </summary>
		private void ParseStatus(ref PW_STATUS_TYPE status)
		{
			byte i;
			if (LinkParams.chType == 10)
			{
				FrameOffset += 14;
				FrameOffset += 5;
			}
			status.ser = ReadSerialNumber(FrameOffset);
			for (i = 0; i < 3; i++)
			{
				status.ver[i] = Buffer[FrameOffset + 4 + i];
			}
			// Big-endian, unlike the helper readers above.
			status.sysCode = (ushort)((Buffer[FrameOffset + 7] << 8) + Buffer[FrameOffset + 8]);
			status.sysId = Buffer[FrameOffset + 17];
			status.dateType = Buffer[FrameOffset + 25];
			for (i = 0; i < 7; i++)
			{
				status.dateTime[i] = Buffer[FrameOffset + 26 + i];
			}
			status.memPercent = Buffer[FrameOffset + 33];
			// Each byte is one decimal digit: 1, 2, 3 gives 123.
			status.grpCodes[0] = (ushort)(Buffer[FrameOffset + 34] * 100 + Buffer[FrameOffset + 35] * 10 + Buffer[FrameOffset + 36]);
			status.grpCodes[1] = (ushort)(Buffer[FrameOffset + 37] * 100 + Buffer[FrameOffset + 38] * 10 + Buffer[FrameOffset + 39]);
			status.reader1 = Buffer[FrameOffset + 40];
			status.readerActive = Buffer[FrameOffset + 41];
			status.fCards = (ushort)((Buffer[FrameOffset + 42] << 8) + Buffer[FrameOffset + 43]);
			status.records = (ushort)((Buffer[FrameOffset + 44] << 8) + Buffer[FrameOffset + 45]);
			status.grpCodes[2] = (ushort)(Buffer[FrameOffset + 50] * 100 + Buffer[FrameOffset + 51] * 10 + Buffer[FrameOffset + 52]);
			status.grpCodes[3] = (ushort)(Buffer[FrameOffset + 53] * 100 + Buffer[FrameOffset + 54] * 10 + Buffer[FrameOffset + 55]);
			status.grpCodes[4] = (ushort)(Buffer[FrameOffset + 56] * 100 + Buffer[FrameOffset + 57] * 10 + Buffer[FrameOffset + 58]);
			for (i = 0; i < 3; i++)
			{
				status.biosVer[i] = Buffer[FrameOffset + 59 + i];
			}
			status.repeat_secs = (ushort)(Buffer[FrameOffset + 94] * 256 + Buffer[FrameOffset + 93]);
			status.reader2 = Buffer[FrameOffset + 66];
			status.sup_iso_mode = Buffer[FrameOffset + 69];
			// Any value other than 48 or 49 is replaced by 48.
			if (status.sup_iso_mode != 48 && status.sup_iso_mode != 49)
			{
				status.sup_iso_mode = 48;
			}
			status.gprsStatus = Buffer[FrameOffset + 70];
			status.gprsType = Buffer[FrameOffset + 71];
			status.gprsSignal = Buffer[FrameOffset + 72];
			status.gprsFlags = Buffer[FrameOffset + 73];
			status.simType = Buffer[FrameOffset + 74];
			status._operator = Buffer[FrameOffset + 75];
			status.credit = Buffer[FrameOffset + 76] + ((uint)Buffer[FrameOffset + 77] << 8) + ((uint)Buffer[FrameOffset + 78] << 16) + ((uint)Buffer[FrameOffset + 79] << 24);
			if (LinkParams.hwType == 6)
			{
				// For hwType 6 the bytes at 70 to 79 are decoded again as other fields; the gprs
				// fields set above keep their values.
				status.sybsNo = Buffer[FrameOffset + 70];
				status.msgsNo = Buffer[FrameOffset + 71];
				status.times = ReadUInt16((short)(FrameOffset + 72));
				short fpsOffset = (short)(FrameOffset + 74);
				// Three-byte little-endian value.
				status.fps = ((uint)Buffer[fpsOffset + 2] << 16) + ((uint)Buffer[fpsOffset + 1] << 8) + Buffer[fpsOffset];
				status.newFps = ReadUInt16((short)(FrameOffset + 77));
				status.fcs = ReadUInt16((short)(FrameOffset + 79));
				status.newFcs = ReadUInt16((short)(FrameOffset + 81));
				status.persNo = ReadUInt16((short)(FrameOffset + 93));
				status.firstPers = ReadUInt40((short)(FrameOffset + 95));
				status.lastPers = ReadUInt40((short)(FrameOffset + 100));
				return;
			}
			// Only hwType 8, 9 and 13 to 16 carry the sign and link fields below.
			if (LinkParams.hwType != 8 && LinkParams.hwType != 9 && LinkParams.hwType != 13 && LinkParams.hwType != 14 && LinkParams.hwType != 15 && LinkParams.hwType != 16)
			{
				return;
			}
			status.vade_sign = Buffer[FrameOffset + 70];
			status.food_sign = Buffer[FrameOffset + 71];
			status.meals_sign = Buffer[FrameOffset + 72];
			status.ticket_sign = Buffer[FrameOffset + 73];
			status.guest_sign = Buffer[FrameOffset + 74];
			status.precell_sign = Buffer[FrameOffset + 75];
			status.link_enc_disable = Buffer[FrameOffset + 100];
			status.link_code1 = Buffer[FrameOffset + 101];
			status.link_code2 = Buffer[FrameOffset + 102];
			status.auth_tries = Buffer[FrameOffset + 103];
			status.pers_sign = Buffer[FrameOffset + 104];
			// The flag is true only when the byte equals 96.
			status.in_onlineF = Buffer[FrameOffset + 105] == 96;
			status.full_onlineF = Buffer[FrameOffset + 106] == 96;
		}

		public short ProcessRequest(LINK_PARAMS_TYPE linkParams, bool primary, ref PW_STATUS_TYPE status)
		{
			byte attempt;
			bool completed = false;
			short result;
			LinkParams = linkParams;
			if (!OpenPort())
			{
				return 2017;
			}
			if (!ConfigureSerial(LinkParams.sysNo, false))
			{
				ShutdownPort();
				return 1003;
			}
			if (!IsChannelActive(LinkParams.sysNo, true))
			{
				return 1003;
			}
			BuildCommandFrame(primary);
			// Stays 1001 if no attempt reaches LinkState 0 or 2043.
			result = 1001;
			for (attempt = 1; attempt <= LinkParams.maxRetry; attempt++)
			{
				ApplyLinkParams();
				ParseResponse(ref completed);
				if (LinkState == 2043)
				{
					result = 2043;
					break;
				}
				if (LinkState == 0)
				{
					break;
				}
			}
			// A bare acknowledgement returns 1004. A full frame is decoded, and gives 2039 when
			// encryption is not disabled (byte not 96) and link_code1 is 97.
			if (LinkState == 0)
			{
				if (completed)
				{
					result = 1004;
				}
				else
				{
					result = 0;
					ParseStatus(ref status);
					if (status.link_enc_disable != 96 && status.link_code1 == 97)
					{
						result = 2039;
					}
				}
			}
			ShutdownPort();
			return result;
		}
	}
}
