/*
 * Builds acknowledgement frames for online query and record requests, runs three upload operations
 * through a new BlockTransfer, and transforms 8-byte blocks with a 32-round keyed round function.
 * Both frame builders follow the same steps. They fill a new DeviceLinkSession's link parameters
 * from the shared online_hdr and online_pars fields, build the header and write the payload. They
 * then append the value from ReadRegister through WriteRegister and copy Buffer2 into the caller's
 * frm. The send methods share one sequence: LoadLinkStatus, construct, applyState, then one
 * BlockTransfer call whose result is returned unchanged. Both cipher methods use the shared
 * CipherKeys and CipherDelta.
 */
using System.Text;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.Win32;
using SerialDeviceLink;
using LinkTransfer;

namespace ixreRel
{
	public partial class ixreRelClass
	{
		/// <summary>
		/// Fills frm with a query acknowledgement and sets len to its byte count; frm must hold len
		/// bytes, pcDeserts needs at least 5 entries and servedFoods at least 7.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void make_online_query_ack(ushort errCode, ref byte[] frm, ref short len, ushort pcServed, ushort persServed, string errStr, ushort pcFoodCode, byte pcFoodNo, byte[] pcDeserts, ushort[] servedFoods)
		{
			byte[] text = new byte[100];
			DeviceLinkSession session = new DeviceLinkSession();
			UTF8Encoding encoding = new UTF8Encoding();
			byte textLen = 0;
			string message;
			short offset;
			short dataLen;
			short pos;
			ushort crc;
			short i;

			session.LinkParams = new NetTypes.LINK_PARAMS_TYPE();
			session.LinkParams.encryptF = false;
			session.LinkParams.sysNo = online_hdr.src;
			session.LinkParams.chType = 6;
			session.LinkParams.viaF = 0;
			session.LinkParams.sysId = SelectSysId();
			// hwType 8 is sent only when online_pars.hwType is 1600; every other value gives 9.
			if (online_pars.hwType != 1600)
			{
				session.LinkParams.hwType = 9;
			}
			else
			{
				session.LinkParams.hwType = 8;
			}

			// Text is attached only when errCode is nonzero and errStr is non-empty; otherwise
			// textLen stays 0 and nothing follows the length byte.
			if (errCode != 0 && GetStringLength(errStr) > 0)
			{
				if (GetStringLength(errStr) <= 80)
				{
					message = errStr;
				}
				else
				{
					message = (string)GetSubstring(errStr, 0, 80);
				}
				// The 80 limit counts characters, so the UTF-8 byte count stored in textLen can
				// exceed 80 when characters need several bytes.
				text = (byte[])GetEncodedBytes(encoding, message);
				textLen = (byte)text.Length;
			}
			else
			{
				textLen = 0;
			}

			// The fixed 29 bytes are four 2-byte values (8), pcFoodNo (1), five dessert bytes (5),
			// seven 2-byte served entries (14) and the text length byte (1); a 10-byte message
			// gives dataLen 39.
			dataLen = (short)(29 + textLen);
			offset = 0;
			// BuildHeader advances offset past the header, so the payload is written from there.
			session.BuildHeader(ref offset, dataLen, 68, online_hdr.FrameNumber);
			// Clears 200 bytes after the header so payload positions not written below are zero.
			for (i = 0; i < 200; i++)
			{
				session.Buffer2[offset + i] = 0;
			}

			pos = offset;
			// Each ushort is stored low byte first: 300 becomes 44 then 1.
			session.Buffer2[pos++] = (byte)(pcServed % 256);
			session.Buffer2[pos++] = (byte)(pcServed / 256);
			session.Buffer2[pos++] = (byte)(persServed % 256);
			session.Buffer2[pos++] = (byte)(persServed / 256);
			session.Buffer2[pos++] = (byte)(errCode % 256);
			session.Buffer2[pos++] = (byte)(errCode / 256);
			session.Buffer2[pos++] = (byte)(pcFoodCode % 256);
			session.Buffer2[pos++] = (byte)(pcFoodCode / 256);
			session.Buffer2[pos++] = pcFoodNo;
			for (i = 0; i < 5; i++)
			{
				session.Buffer2[pos++] = pcDeserts[i];
			}
			for (i = 0; i < 7; i++)
			{
				session.Buffer2[pos++] = (byte)(servedFoods[i] % 256);
				session.Buffer2[pos++] = (byte)(servedFoods[i] / 256);
			}
			session.Buffer2[pos++] = textLen;
			for (i = 0; i < textLen; i++)
			{
				session.Buffer2[pos++] = text[i];
			}

			// Offset now points just past the payload, where WriteRegister places the value
			// ReadRegister computed over dataLen bytes.
			offset += dataLen;
			crc = ReadRegister(session, dataLen);
			WriteRegister(session, offset, crc);
			len = (short)(session.Length + 1);
			for (i = 0; i < len; i++)
			{
				frm[i] = session.Buffer2[i];
			}
		}

		/// <summary>
		/// Uses the same link setup as the query acknowledgement but an empty payload, so the frame
		/// is the header followed by the value written by WriteRegister.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void make_online_record_ack(ref byte[] frm, ref short len)
		{
			DeviceLinkSession session = new DeviceLinkSession();
			short offset;
			short dataLen;
			ushort crc;
			short i;

			session.LinkParams = new NetTypes.LINK_PARAMS_TYPE();
			session.LinkParams.encryptF = false;
			session.LinkParams.sysNo = online_hdr.src;
			session.LinkParams.chType = 6;
			session.LinkParams.viaF = 0;
			session.LinkParams.sysId = SelectSysId();
			if (online_pars.hwType != 1600)
			{
				session.LinkParams.hwType = 9;
			}
			else
			{
				session.LinkParams.hwType = 8;
			}

			dataLen = 0;
			offset = 0;
			session.BuildHeader(ref offset, dataLen, 69, online_hdr.FrameNumber);
			offset += dataLen;
			crc = ReadRegister(session, dataLen);
			WriteRegister(session, offset, crc);
			len = (short)(session.Length + 1);
			for (i = 0; i < len; i++)
			{
				frm[i] = session.Buffer2[i];
			}
		}

		/// <summary>
		/// cbf goes to LoadLinkStatus before the transfer is created, but TryLoadGuests receives
		/// the linkParams field rather than cbf; applyState is given CurrentState before the
		/// request.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public short send_guests(NetTypes.LINK_PARAMS_TYPE cbf, string pcPath, ref short recs, byte id)
		{
			short result = 0;
			LoadLinkStatus(cbf);
			BlockTransfer transfer = new BlockTransfer(deviceAddress);
			applyState(transfer, CurrentState);
			result = transfer.TryLoadGuests(linkParams, pcPath, ref recs, id);
			return result;
		}

		/// <summary>
		/// Same sequence as send_guests, with ExecuteRequest as the transfer call and recs as a
		/// uint.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public short send_users(NetTypes.LINK_PARAMS_TYPE cbf, string pcPath, ref uint recs, byte oper)
		{
			short result = 0;
			LoadLinkStatus(cbf);
			BlockTransfer transfer = new BlockTransfer(deviceAddress);
			applyState(transfer, CurrentState);
			result = transfer.ExecuteRequest(linkParams, pcPath, ref recs, oper);
			return result;
		}

		/// <summary>
		/// Same sequence again; done and totals are filled by QueryStatus.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public short send_templates(NetTypes.LINK_PARAMS_TYPE cbf, string fpFile, ref ushort done, ref ushort totals)
		{
			short result = 0;
			LoadLinkStatus(cbf);
			BlockTransfer transfer = new BlockTransfer(deviceAddress);
			applyState(transfer, CurrentState);
			result = transfer.QueryStatus(linkParams, fpFile, ref done, ref totals);
			return result;
		}

		/// <summary>
		/// Reverses the round function on data[0..7] in place, reading bytes 0–3 as the
		/// little-endian left word and bytes 4–7 as the right.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DecryptBlock(ref byte[] data)
		{
			uint left;
			uint right;
			uint sum = 0u;
			byte i;
			byte rounds;
			uint[] block = new uint[8];

			for (i = 0; i < 8; i++)
			{
				block[i] = data[i];
			}
			left = (block[3] << 24) + (block[2] << 16) + (block[1] << 8) + block[0];
			right = (block[7] << 24) + (block[6] << 16) + (block[5] << 8) + block[4];

			// rounds is fixed at 32, so sum starts from the first constant.
			rounds = 32;
			if (rounds == 32)
			{
				sum = 3337565984u;
			}
			else if (rounds == 16)
			{
				sum = 3816266640u;
			}

			// Undoes the rounds in reverse order: left before right, then sum is reduced,
			// mirroring EncryptBlock.
			for (i = 0; i < rounds; i++)
			{
				// Because + binds tighter than ^, this is ((right<<4)+K2) ^ (right+sum) ^
				// ((right>>5)+K3).
				left -= (right << 4) + CipherKeys[2] ^ right + sum ^ (right >> 5) + CipherKeys[3];
				right -= (left << 4) + CipherKeys[0] ^ left + sum ^ (left >> 5) + CipherKeys[1];
				sum -= CipherDelta;
			}

			data[0] = (byte)(left & 255u);
			data[1] = (byte)(left >> 8 & 255u);
			data[2] = (byte)(left >> 16 & 255u);
			data[3] = (byte)(left >> 24 & 255u);
			data[4] = (byte)(right & 255u);
			data[5] = (byte)(right >> 8 & 255u);
			data[6] = (byte)(right >> 16 & 255u);
			data[7] = (byte)(right >> 24 & 255u);
		}

		/// <summary>
		/// Sum grows by CipherDelta before each round; right is updated from left, then left from
		/// the new right.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void EncryptBlock(ref byte[] data)
		{
			uint left;
			uint right;
			uint sum;
			byte i;
			byte rounds;

			left = ((uint)data[3] << 24) + ((uint)data[2] << 16) + ((uint)data[1] << 8) + data[0];
			right = ((uint)data[7] << 24) + ((uint)data[6] << 16) + ((uint)data[5] << 8) + data[4];
			sum = 0u;
			rounds = 32;

			for (i = 0; i < rounds; i++)
			{
				sum += CipherDelta;
				right += (left << 4) + CipherKeys[0] ^ left + sum ^ (left >> 5) + CipherKeys[1];
				left += (right << 4) + CipherKeys[2] ^ right + sum ^ (right >> 5) + CipherKeys[3];
			}

			// Words are written back little-endian, matching how they were read.
			data[0] = (byte)(left & 255u);
			data[1] = (byte)(left >> 8 & 255u);
			data[2] = (byte)(left >> 16 & 255u);
			data[3] = (byte)(left >> 24 & 255u);
			data[4] = (byte)(right & 255u);
			data[5] = (byte)(right >> 8 & 255u);
			data[6] = (byte)(right >> 16 & 255u);
			data[7] = (byte)(right >> 24 & 255u);
		}
	}
}
