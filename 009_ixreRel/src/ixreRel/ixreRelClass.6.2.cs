/*
 * Each public send or get method builds a RecordConverter for the deviceAddress field, attaches it
 * to sessionHandle and returns the short status from a helper or converter call. Most of them call
 * LoadLinkStatus(cbf) first and then pass the linkParams field instead of cbf. chech_online_frame
 * follows a separate path. It clears the shared online_hdr, lets ParseFrame decode a received byte
 * array into online_data and online_hdr, and maps the header's system id to hardware and device
 * type values in pars.
 */
using App.FileTransfer;

namespace ixreRel
{
	public partial class ixreRelClass
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public short send_ticket_format(NetTypes.LINK_PARAMS_TYPE cbf, string pcPath, byte id)
		{
			short result = 0;
			LoadLinkStatus(cbf);
			RecordConverter converter = new RecordConverter(deviceAddress);
			AttachChannel(converter, sessionHandle);
			result = SendTicketFormatCore(converter, linkParams, pcPath, id);
			return result;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public short send_foods(NetTypes.LINK_PARAMS_TYPE cbf, string pcPath, byte id)
		{
			short result = 0;
			LoadLinkStatus(cbf);
			RecordConverter converter = new RecordConverter(deviceAddress);
			AttachChannel(converter, sessionHandle);
			result = SendFoodsCore(converter, linkParams, pcPath, id);
			return result;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public short send_messages(NetTypes.LINK_PARAMS_TYPE cbf, string pcPath)
		{
			short result = 0;
			LoadLinkStatus(cbf);
			RecordConverter converter = new RecordConverter(deviceAddress);
			AttachChannel(converter, sessionHandle);
			result = SendMessagesCore(converter, linkParams, pcPath);
			return result;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public short send_titrs(NetTypes.LINK_PARAMS_TYPE cbf, string pcPath)
		{
			short result = 0;
			RecordConverter converter = new RecordConverter(deviceAddress);
			AttachChannel(converter, sessionHandle);
			// Unlike its siblings, this call skips LoadLinkStatus and hands cbf straight to the
			// helper.
			result = InvokeWithNamedParams(converter, cbf, pcPath);
			return result;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public short send_settings(NetTypes.LINK_PARAMS_TYPE cbf, string pcPath)
		{
			short result = 0;
			LoadLinkStatus(cbf);
			RecordConverter converter = new RecordConverter(deviceAddress);
			AttachChannel(converter, sessionHandle);
			result = InvokeWithParams(converter, linkParams, pcPath);
			return result;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public short send_pers(NetTypes.LINK_PARAMS_TYPE cbf, string pcPath, ref uint recs, ref string error_str)
		{
			short result = 0;
			LoadLinkStatus(cbf);
			RecordConverter converter = new RecordConverter(deviceAddress);
			AttachChannel(converter, sessionHandle);
			result = converter.HandleRequest(linkParams, pcPath, ref recs);
			// error_str is copied from the converter's CurrentLine after the request, whatever
			// result the request returned.
			error_str = converter.CurrentLine;
			return result;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public short get_pers(NetTypes.LINK_PARAMS_TYPE cbf, string pcPath, ref ushort records, ref NetTypes.PERS_RECORD_TYPE[] recs)
		{
			short result = 0;
			LoadLinkStatus(cbf);
			RecordConverter converter = new RecordConverter(deviceAddress);
			AttachChannel(converter, sessionHandle);
			result = converter.ParsePersRecordsOrDefault(linkParams, pcPath, ref records, ref recs);
			return result;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private short ParseFrame(byte[] frame, short length, ref byte[] data, ref FRAME_A_HEADER_TYPE header)
		{
			// The 2051 start value is returned when the input runs out before a full frame and its
			// checksum have been read.
			short result = 2051;
			short dataCount = 0;
			short dataLength = 0;
			byte state;
			byte markerCount = 0;
			byte headerCount = 0;
			byte[] headerBytes = new byte[14];
			ushort checksum = 0;

			if (length < 16)
			{
				return 2029;
			}

			state = 1;
			for (short index = 0; index < length; index++)
			{
				switch (state)
				{
				// State 1 counts consecutive 238 bytes, and any other byte resets the count. For
				// example, the fourth 238 in a row makes markerCount 4 and moves to state 2.
				case 1:
					if (frame[index] == 238)
					{
						markerCount++;
					}
					else
					{
						markerCount = 0;
					}
					if (markerCount > 3)
					{
						state = 2;
					}
					break;
				// Bytes are skipped until a 221. The checksum is reset here, so marker bytes never
				// count toward it.
				case 2:
					if (frame[index] == 221)
					{
						state = 3;
						headerCount = 0;
						checksum = 0;
					}
					break;
				// Fourteen header bytes are collected and summed. The frame length is
				// little-endian in bytes 2 and 3, so 20 and 0 give 20 and a data length of 4.
				// Frames whose bytes 0, 1 or 11 are not 200, 14, or 10/51 are rejected with 55. A
				// null or too-short data buffer gives 2022. A data length of zero jumps straight
				// to the checksum state.
				case 3:
					headerBytes[headerCount++] = frame[index];
					checksum += frame[index];
					if (headerCount == 14)
					{
						short frameLength = (short)(headerBytes[3] * 256 + headerBytes[2]);
						if (frameLength < 16)
						{
							return 55;
						}
						if (headerBytes[0] != 200)
						{
							return 55;
						}
						if (headerBytes[1] != 14)
						{
							return 55;
						}
						if (headerBytes[11] != 10 && headerBytes[11] != 51)
						{
							return 55;
						}
						dataLength = (short)(frameLength - 16);
						if (data == null || dataLength > data.Length)
						{
							return 2022;
						}
						dataCount = 0;
						state = (byte)(dataLength == 0 ? 5 : 4);
					}
					break;
				// Data bytes go into the caller's buffer and also add to the running checksum.
				case 4:
					if (dataCount >= dataLength)
					{
						return 2022;
					}
					data[dataCount++] = frame[index];
					checksum += frame[index];
					if (dataCount == dataLength)
					{
						state = 5;
					}
					break;
				// The checksum is two little-endian bytes compared with the 16-bit wrapping sum of
				// the header and data bytes. For example, a sum of 300 must arrive as 44 then 1.
				// If only one byte is left, the method returns 2051, and a mismatch returns 29.
				case 5:
					if (index + 1 >= length)
					{
						return result;
					}
					ushort received = (ushort)(frame[index] + frame[index + 1] * 256);
					if (received != checksum)
					{
						return 29;
					}
					state = 6;
					break;
				}
				// Scanning stops after a good checksum, so any trailing bytes are ignored.
				if (state == 6)
				{
					break;
				}
			}

			if (state != 6)
			{
				return result;
			}

			// The header is written only after a complete, checksummed frame, and multi-byte
			// fields are read low byte first.
			header.frmType = headerBytes[0];
			header.hdrLen = headerBytes[1];
			header.frmLen = (ushort)(headerBytes[2] + headerBytes[3] * 256);
			header.dest = (ushort)(headerBytes[4] + headerBytes[5] * 256);
			header.cmd = (ushort)(headerBytes[6] + headerBytes[7] * 256);
			header.src = (ushort)(headerBytes[8] + headerBytes[9] * 256);
			header.linkBits = headerBytes[10];
			header.sysId = headerBytes[11];
			header.frmNo = headerBytes[12];
			header.errNo = headerBytes[13];
			result = 0;
			return result;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public short chech_online_frame(byte[] frm, ref NetTypes.ONLINE_FRAME_PARAMS pars)
		{
			short result = 0;
			// online_hdr and pars are cleared so that a failed parse leaves zeros rather than
			// values from an earlier frame.
			online_hdr.cmd = 0;
			online_hdr.dest = 0;
			online_hdr.errNo = 0;
			online_hdr.frmLen = 0;
			online_hdr.frmNo = 0;
			online_hdr.frmType = 0;
			online_hdr.hdrLen = 0;
			online_hdr.linkBits = 0;
			online_hdr.src = 0;
			online_hdr.sysId = 0;
			pars.cmd = 0;
			pars.dvType = 0;
			pars.hwType = 0;
			pars.sysNo = 0;

			short length = (short)frm.Length;
			// The online_data field is the payload buffer, so its length caps the accepted data
			// length.
			result = ParseFrame(frm, length, ref online_data, ref online_hdr);
			if (result != 0)
			{
				return result;
			}

			// System id 10 maps to hardware type 1600 and device type 1, and id 51 maps to 1650
			// and 2.
			if (online_hdr.sysId == 10)
			{
				pars.hwType = 1600;
				pars.dvType = 1;
			}
			else if (online_hdr.sysId == 51)
			{
				pars.hwType = 1650;
				pars.dvType = 2;
			}
			else
			{
				return 2054;
			}

			// The command and source address are copied from the header, and result is still 0
			// here.
			pars.cmd = online_hdr.cmd;
			pars.sysNo = online_hdr.src;
			return result;
		}
	}
}
