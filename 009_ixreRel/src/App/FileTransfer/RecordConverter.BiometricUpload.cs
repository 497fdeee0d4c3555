/*
 * Builds small command frames for a link, sends them and returns the device's status, and uploads
 * fingerprint, face and photo files by deriving device paths for a block transfer. Each frame
 * method stores the link parameters and returns any nonzero GetResultCode value at once. Otherwise
 * it builds a header and payload in Buffer2, writes a checksum after the payload, sends, parses
 * the reply, calls Shutdown and returns StatusCode. The upload methods first validate the index
 * and the name, then pass a local path, a directory, a root, a base name and an extension to
 * TransferBlock.
 */
using BlockTransfer;
using System;
using System.Runtime.CompilerServices;
using ixreRel;
using ixreRel.NetTypes;

namespace App.FileTransfer
{
	internal partial class RecordConverter : DateCodec
	{
		/// <summary>
		/// The payload is 14 fixed bytes plus the data: the command at offset 0, the code at 1 to
		/// 10, option1 at 11, option2 at 12, the data length at 13 and the data from 14.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public short WriteTransferPacket(LINK_PARAMS_TYPE param, byte command, string code, byte option1, byte option2, string data)
		{
			short i = 0;
			short j = 0;
			short t3 = 0;
			ushort length = 0;
			byte s6 = 0;
			short fpnum = 0;
			string path = null;
			byte num = 0;
			short result_code = 0;
			bool shift = false;

			result_code = 0;
			path = "";
			LinkParams = param;
			result_code = GetResultCode();
			shift = result_code == 0;
			if (!shift)
			{
				fpnum = result_code;
				return fpnum;
			}
			j = 14;
			// With data "AB", s6 is 2 and j is 16.
			s6 = (byte)data.Length;
			j += s6;
			t3 = 0;
			BuildHeader(ref t3, j, 22, 1);
			((byte[])Buffer2)[t3] = command;
			path = code;
			num = (byte)path.Length;
			// Codes shorter than ten characters are left-padded with '0', so "123" is sent as
			// "0000000123".
			shift = num >= 10;
			if (!shift)
			{
				for (i = num; i < 10; i++)
				{
					path = string.Concat("0", path);
				}
			}
			// Only the first ten characters of a longer code are copied.
			for (i = 0; i < 10; i++)
			{
				((byte[])Buffer2)[t3 + 1 + i] = (byte)path[i];
			}
			((byte[])Buffer2)[t3 + 11] = option1;
			((byte[])Buffer2)[t3 + 12] = option2;
			((byte[])Buffer2)[t3 + 13] = s6;
			for (i = 0; i < s6; i++)
			{
				((byte[])Buffer2)[t3 + 14 + i] = (byte)data[i];
			}
			// Moves t3 past the payload so that the checksum follows it directly.
			t3 += j;
			length = ComputeChecksum2(j);
			WriteUInt16(t3, length);
			SendPending();
			// The reply is parsed with the same 22 used in the header.
			ParseResponseFrame(true, ((LINK_PARAMS_TYPE)LinkParams).maxRetry, 22, 0, 1);
			Shutdown();
			fpnum = StatusCode;
			return fpnum;
		}
		/// <summary>
		/// Sends a frame with an empty payload and header code 0xfe, and returns only StatusCode.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public short ReadResponseCode(LINK_PARAMS_TYPE param)
		{
			short num = 0;
			short t2 = 0;
			ushort length = 0;
			short j = 0;
			short fpnum = 0;
			bool shift = false;

			j = 0;
			LinkParams = param;
			j = GetResultCode();
			shift = j == 0;
			if (!shift)
			{
				fpnum = j;
				return fpnum;
			}
			t2 = 0;
			num = 0;
			BuildHeader(ref t2, num, 0xfe, 1);
			t2 += num;
			length = ComputeChecksum2(num);
			WriteUInt16(t2, length);
			SendPending();
			ParseResponseFrame(true, ((LINK_PARAMS_TYPE)LinkParams).maxRetry, 0xfe, 0, 1);
			Shutdown();
			fpnum = StatusCode;
			return fpnum;
		}
		/// <summary>
		/// Mode 1 sends request byte 100 and mode 2 sends byte 101. Any other mode returns 2054
		/// without sending.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public short ReadPacketHeader(LINK_PARAMS_TYPE param, byte mode, ref ushort value)
		{
			short count = 0;
			short t2 = 0;
			short j = 0;
			ushort length = 0;
			short result_code = 0;
			byte s5 = 0;
			short fpnum = 0;
			bool shift = false;

			result_code = 0;
			LinkParams = param;
			result_code = GetResultCode();
			shift = result_code == 0;
			if (!shift)
			{
				fpnum = result_code;
				return fpnum;
			}
			count = 1;
			switch (mode)
			{
				case 1:
					s5 = 100;
					break;
				case 2:
					s5 = 101;
					break;
				default:
					fpnum = 2054;
					return fpnum;
			}
			t2 = 0;
			BuildHeader(ref t2, count, 22, 1);
			((byte[])Buffer2)[t2] = s5;
			t2 += count;
			length = ComputeChecksum2(count);
			WriteUInt16(t2, length);
			SendPending();
			ParseResponseFrame(true, ((LINK_PARAMS_TYPE)LinkParams).maxRetry, 22, 0, 1);
			Shutdown();
			// value is assigned only when StatusCode is zero; otherwise the caller's value is left
			// unchanged.
			shift = StatusCode != 0;
			if (!shift)
			{
				j = (short)(BaseIndex + 1 + 14);
				// Little-endian: reply bytes 0x34 then 0x12 give 0x1234, which is 4660.
				value = (ushort)(((byte[])Buffer)[j] + ((byte[])Buffer)[j + 1] * 256);
			}
			fpnum = StatusCode;
			return fpnum;
		}
		/// <summary>
		/// The index must pass CheckThreshold, or the method returns 2027, and the name must be
		/// exactly 27 characters, or it returns 2020.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public short UploadFingerprint(LINK_PARAMS_TYPE param, string prefix, byte index, string fileName)
		{
			short fpnum = 0;
			string sm_root = "";
			string sm_query = "";
			string sm_dir = "";
			string sm_path = "";
			string sm_id = "";
			uint u32length = 0;
			short w16start = 0;
			bool shift = false;
			string[] x = null;

			fpnum = 0;
			sm_id = "";
			sm_query = "";
			sm_root = "";
			u32length = 0;
			shift = CheckThreshold(index);
			if (!shift)
			{
				w16start = 2027;
				return w16start;
			}
			shift = fileName.Length == 27;
			if (!shift)
			{
				w16start = 2020;
				return w16start;
			}
			sm_dir = string.Concat("fp_", FormatNumber(index, 2), "/");
			sm_root = string.Concat("/media/disk/fp/", sm_dir);
			// Characters 0 to 22 form the base name and 24 to 26 the extension; character 23 is
			// skipped.
			sm_query = fileName.Substring(0, 23);
			sm_id = fileName.Substring(24, 3);
			x = new string[5];
			x[0] = prefix;
			x[1] = sm_dir;
			x[2] = sm_query;
			x[3] = ".";
			x[4] = sm_id;
			// Local path is prefix + "fp_" + the formatted index + "/" + base + "." + extension.
			sm_path = string.Concat(x);

			fpnum = TransferBlock(param, sm_path, 23, sm_dir, sm_root, sm_query, sm_id, ref u32length, true);
			w16start = fpnum;
			return w16start;
		}
		/// <summary>
		/// Mirrors UploadFingerprint but uses the fc_ directories and transfer type 24.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public short UploadFaceRecord(LINK_PARAMS_TYPE param, string prefix, byte index, string fileName)
		{
			short fpnum = 0;
			string sm_root = "";
			string sm_query = "";
			string sm_dir = "";
			string sm_path = "";
			string sm_id = "";
			uint u32length = 0;
			short w16start = 0;
			bool qshift = false;
			string[] x = null;

			fpnum = 0;
			sm_id = "";
			sm_query = "";
			sm_root = "";
			u32length = 0;
			qshift = CheckThreshold(index);
			if (!qshift)
			{
				w16start = 2027;
				return w16start;
			}
			qshift = fileName.Length == 27;
			if (!qshift)
			{
				w16start = 2020;
				return w16start;
			}
			sm_dir = string.Concat("fc_", FormatNumber(index, 2), "/");
			sm_root = string.Concat("/media/disk/fc/", sm_dir);
			sm_query = fileName.Substring(0, 23);
			sm_id = fileName.Substring(24, 3);
			// An extension of "new" is rejected with 2024.
			qshift = sm_id != "new";
			if (!qshift)
			{
				w16start = 2024;
				return w16start;
			}
			x = new string[5];
			x[0] = prefix;
			x[1] = sm_dir;
			x[2] = sm_query;
			x[3] = ".";
			x[4] = sm_id;
			sm_path = string.Concat(x);
			fpnum = TransferBlock(param, sm_path, 24, sm_dir, sm_root, sm_query, sm_id, ref u32length, true);
			w16start = fpnum;
			return w16start;
		}
		/// <summary>
		/// Hardware types 8, 13 and 15 skip the index check and use a flat photo folder with an
		/// empty subdirectory. Other types must pass CheckThreshold and use a ph_ folder.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public short UploadPhoto(LINK_PARAMS_TYPE param, string prefix, byte index, string photoId)
		{
			short fpnum = 0;
			string f2 = null;
			string n = null;
			string m2 = null;
			string s = null;
			string x = null;
			string z = null;
			uint u32length = 0;
			byte t = 0;
			short op = 0;
			bool dshift = false;
			string[] w = null;

			fpnum = 0;
			s = "";
			x = "";
			m2 = "";
			u32length = 0;
			dshift = param.hwType == 8 || param.hwType == 13 || param.hwType == 15;
			if (!dshift)
				dshift = CheckThreshold(index);
			if (!dshift)
			{
				op = 2027;
				return op;
			}
			dshift = param.hwType != 8 && param.hwType != 13 && param.hwType != 15;
			if (dshift)
			{
				f2 = string.Concat("ph_", FormatNumber(index, 2), "/");
				m2 = string.Concat("/media/disk/ph/", f2);
			}
			else
			{
				f2 = "";
				m2 = string.Concat("/home/device/photo/", f2);
			}
			n = photoId;
			// Left-pads the id to ten digits, so "42" becomes "ph_0000000042.jpg". Longer ids are
			// kept whole.
			dshift = photoId.Length >= 10;
			if (!dshift)
			{
				for (t = (byte)photoId.Length; t < 10; t++)
					n = string.Concat("0", n);
			}
			x = string.Concat("ph_", n);
			s = "jpg";
			w = new string[5];
			w[0] = prefix;
			w[1] = f2;
			w[2] = x;
			w[3] = ".";
			w[4] = s;
			z = string.Concat(w);

			// Photos use transfer type 28.
			fpnum = TransferBlock(param, z, 28, f2, m2, x, s, ref u32length, true);
			op = fpnum;
			return op;
		}
	}
}
