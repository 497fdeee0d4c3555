/*
 * Downloads event records from attached devices over the link provided by LinkBase, copies the raw
 * bytes into a binary file and decodes each fixed-length record into a text line and into an
 * IN_OUT_RECORD_TYPE array. Two protocol families share the class: the pw1410 methods request
 * addressed slices of a circular device buffer with request_pw1410_data_frame, while the pw1400
 * methods send one command frame and then pull blocks with small next/resend frames through
 * getBlks. Recovery paths keep only records whose packed date falls in rc_sDate..rc_eDate. Much
 * state lives in fields (cbf, RX_buf, recoveryF, doingDump, recoveryRecs, recsGotNum,
 * zlinkErrorNo, file names), so the public entry points set it in order: assign cbf, open and
 * connect the media, read status, create the binary file, check the text file, transfer, send an
 * END command, close the media.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace ixreRel
{
	internal class NewUtil8 : LinkBase
	{
		/// <summary>
		/// Error codes stored in zlinkErrorNo by the block-download path; errLinkEmpty is also
		/// returned directly by NEW_recoverIOs when no data matches.
		/// </summary>
		const byte errLinkBones = 1;
		const byte errLinkSave = 2;
		const byte errLinkEmpty = 3;

		const byte errTextOpenError = 60;
		const byte errBadRecLen = 62;

		/// <summary>
		/// Sub-commands carried by the continuation frame built in smallFrm: SUB_RE_SEND repeats
		/// the last block, SUB_NEXT_BLK asks for the next one, and SUB_MOVE_HD replaces
		/// SUB_NEXT_BLK when cbf.clearPW applies.
		/// </summary>
		const byte SUB_NEXT_BLK = 0;
		const byte SUB_RE_SEND = 1;
		const byte SUB_MOVE_HD = 2;

		/// <summary>
		/// Record type codes held in ioRecType for sysId 1; getRecLen maps each to its record
		/// length in bytes. rcType101 and rcType071 share values 7 and 8 with the jet codes below,
		/// so the meaning depends on cbf.sysId.
		/// </summary>
		const byte rcType41 = 1;
		const byte rcType42 = 2;
		const byte rcType51 = 3;
		const byte rcType71 = 4;
		const byte rcType061 = 5;
		const byte rcType091 = 6;
		const byte rcType101 = 7;
		const byte rcType071 = 8;

		/// <summary>
		/// Jet (sysId 2) record type codes, mapped by getRecLen to 11- and 12-byte records.
		/// </summary>
		const byte jRcType11 = 7;
		const byte jRcType12 = 8;

		/// <summary>
		/// Type 14 gives 14-byte records and J_RC_TYPE15 gives 20-byte records, both in getRecLen
		/// and in convertCoolDiskRecords.
		/// </summary>
		const byte rcType14 = 14;
		const byte J_RC_TYPE15 = 15;

		//////////////////////////////////////////////////////////
		//      local project variables
		//////////////////////////////////////////////////////////

		TextWriter textWriter;
		/// <summary>
		/// Opened in append mode by open_TEXT_file and, when closeFileF is true, reopened and
		/// closed again for every record written by the save methods.
		/// </summary>
		FileStream textFileStream;

		/// <summary>
		/// Filled by get_days_table into an 11000-byte array: byte 0 must be 0x60, bytes 1-2 hold a
		/// little-endian entry count, and 10-byte entries start at offset 6 (2-byte packed date,
		/// 4-byte start pointer, 4-byte end pointer).
		/// </summary>
		byte[] daysTable;
		NetTypes.IN_OUT_RECORD_TYPE[] nullRecs;

		/// <summary>
		/// Count of records accepted by the date filter; it is also the index at which the next
		/// accepted record goes into recs.
		/// </summary>
		ushort recoveryRecs;
		NetTypes.DATE_TYPE recoverSDate;
		NetTypes.DATE_TYPE recoverEDate;
		/// <summary>
		/// Packed date bounds, inclusive, compared with the 16-bit date at the start of each record
		/// in good_recovery_record; convertCoolDiskRecords sets 0 and 0xffff so any date passes.
		/// </summary>
		ushort rc_sDate;
		ushort rc_eDate;
		/// <summary>
		/// Switches get_pw1410_image from a raw image dump to a per-record filtered copy;
		/// recover_pw1410_IOs sets it only around that call.
		/// </summary>
		bool recoveryF;
		/// <summary>
		/// True for get_pw1400_image: blocks go to the binary file undecoded and the text box shows
		/// byte counts instead of record counts.
		/// </summary>
		bool doingDump;
		/// <summary>
		/// Sent as the last parameter byte of the command frame in makeFrame: 8 for the image dump,
		/// 0 for the record downloads.
		/// </summary>
		byte getDataId;

		/// <summary>
		/// Next free index in recs for the block path; getAdvancedData resets it and the callers
		/// copy it to records.
		/// </summary>
		ushort recsGotNum = 0;
		/// <summary>
		/// Error of the block path or of a text save, checked separately from link_status.
		/// </summary>
		short zlinkErrorNo;
		/// <summary>
		/// Record numbers read from each block header; endrec is echoed back in the next
		/// continuation frame.
		/// </summary>
		ushort endrec, startrec;
		/// <summary>
		/// Makes save_IOs pass frame number 1 for the first stored block so write_IN_bones writes
		/// the 16-byte file header.
		/// </summary>
		bool firstBlock;
		/// <summary>
		/// Running sum of payload bytes over all blocks, compared with emptyLen after the loop to
		/// detect an empty download.
		/// </summary>
		int totals;
		/// <summary>
		/// End flag byte from the block header; 0x01 stops getBlks.
		/// </summary>
		byte eofile;

		/// <summary>
		/// Empty threshold set by xGet_blk: 4 bytes for sysId 1, 8 otherwise.
		/// </summary>
		ushort emptyLen;
		/// <summary>
		/// Payload length plus 2, from which save_buffer derives the record count.
		/// </summary>
		ushort byte_counter;

		string textFullName;

		/// <summary>
		/// Last big-endian word read by etGetWord.
		/// </summary>
		ushort tempx;

		/// <summary>
		/// Payload bytes of the current block after removing the 9 header bytes.
		/// </summary>
		ushort bytesno;

		byte byte2;

		/// <summary>
		/// Read cursor and end bound over RX_buf used by etGet232.
		/// </summary>
		ushort etRcvIx, etRcvBytes;

		/// <summary>
		/// recLen is set by getRecLen; blkGotF becomes 1 when a block's records were saved without
		/// error.
		/// </summary>
		byte recLen, blkGotF;
		byte almosana;

		/// <summary>
		/// The one decoded record, filled by makePw1410IoRecord or makePwIoRecord and read by
		/// put_in_STRUCT and the text save methods.
		/// </summary>
		byte ioReader1;
		uint ioCard;
		ushort ioTime;
		byte ioSecs;
		byte ioType;
		byte ioFlags;
		NetTypes.DATE_TYPE ioDate;

		//////////////////////////////////////////////////////////
		//  binary file stuff
		//////////////////////////////////////////////////////////

		BinaryWriter binWriter;
		BinaryReader binReader;
		FileStream fileStream;
		string bonesFileName, bonesFullName;

		/// <summary>
		/// Left-pads the decimal form of x with zeros up to len characters; longer strings come
		/// back unchanged. Example: x 7, len 2 gives "07".
		/// </summary>
		private string get_string_pad0(int x, byte len)
		{
			string dum = Convert.ToString(x);
			if (dum.Length < len)
			{
				for (int ix = dum.Length; ix < len; ix++) dum = "0" + dum;
			}
			return dum;
		}

		/// <summary>
		/// Reopens the binary file on every call and writes len bytes of RX_buf from ix. Frame 1
		/// writes at position 0 of the empty file made by open_bones_file, preceded by a 16-byte
		/// header; later frames seek to the end and append. Returns 1006 when the file cannot be
		/// opened and 1007 when seeking or writing fails.
		/// </summary>
		private short write_IN_bones(ushort frmNo, ushort ix, ushort len)
		{
			short i;
			byte[] hdr = new byte[16];
			byte hwCode = 0;
			ushort lenCode = 0;
			try
			{
				fileStream = new FileStream(bonesFullName, FileMode.Open);
				binWriter = new BinaryWriter(fileStream);

			}
			catch
			{
				return 1006;
			}

			// FileMode.Open starts at position 0, so every frame after the first must seek to the
			// end or it would overwrite earlier data.
			if (frmNo != 1)
			{
				try
				{
					fileStream.Seek(fileStream.Length, SeekOrigin.Begin);
				}
				catch
				{
					binWriter.Close();
					fileStream.Close();
					return 1007;
				}
			}

			// Header layout: byte 0 record type, bytes 1-2 sysNo little-endian, bytes 5-6 lenCode
			// little-endian, byte 7 format id, byte 14 bonesLink, byte 15 0x60; other bytes stay
			// zero.
			for (i = 0; i < 16; i++) hdr[i] = 0;
			hdr[15] = 0x60;
			hdr[14] = bonesLink;
			hdr[1] = (byte)(cbf.sysNo % 256);
			hdr[2] = (byte)(cbf.sysNo / 256);

			// A hwType not listed leaves hwCode and lenCode at zero in the header.
			switch (cbf.hwType)
			{
				case HW_FOXPRO:
					hwCode = ioRecType;
					lenCode = 1100;
					break;
				case HW_PW800:
					hwCode = ioRecType;
					lenCode = CBR_1200;
					break;
				case HW_CBR_2100:
					hwCode = ioRecType;
					lenCode = 1400;
					break;
				case HW_PW1410:
					hwCode = pw1410_ioRec_type;
					lenCode = 1410;
					break;
				case HW_CBR_3100:
					hwCode = pw1410_ioRec_type;
					lenCode = 1500;
					break;
			}

			hdr[0] = hwCode;
			hdr[5] = (byte)(lenCode % 256);
			hdr[6] = (byte)(lenCode / 256);

			if (cbf.sysId == 1) hdr[7] = 10; // pw format Id
			else hdr[7] = 51; // jet format Id

			// Only the first frame carries the header, so the file is one header followed by raw
			// record bytes, the layout convertCoolDiskRecords reads back.
			if (frmNo == 1)
			{
				for (i = 0; i < 16; i++)
				{
					try
					{
						binWriter.Write(hdr[i]);
					}
					catch
					{
						binWriter.Close();
						fileStream.Close();
						return 1007;
					}
				}
			}

			for (i = 0; i < len; i++)
			{
				try
				{
					binWriter.Write(RX_buf[i + ix]);
				}
				catch
				{
					binWriter.Close();
					fileStream.Close();
					return 1007;
				}
			}
			binWriter.Close();
			fileStream.Close();
			return L_NO_ERROR;
		}

		/// <summary>
		/// Names the file as prefix PW or JT, date as yyyyMMdd, "_", sysNo as 4 digits, "_", time
		/// as hhmmss, "_", a 6-digit gate or serial number, then ext; sysNo 12 becomes "0012". The
		/// file is created empty and closed, and write_IN_bones reopens it. CreateNew fails if the
		/// name already exists, such as two downloads in the same second, and 1005 is returned.
		/// </summary>
		private short open_bones_file(string fPath, string ext)
		{
			short rslt;
			byte i, j, k;
			ushort us;
			DateTime now = System.DateTime.Now;
			if (cbf.sysId == 1) bonesFileName = "PW";
			else bonesFileName = "JT";

			i = (byte)now.Hour;
			j = (byte)now.Minute;
			k = (byte)now.Second;

			bonesFileName += get_string_pad0(now.Year, 4) + get_string_pad0(now.Month, 2) + get_string_pad0(now.Day, 2);
			bonesFileName += "_" + get_string_pad0(cbf.sysNo, 4) + "_";
			bonesFileName += get_string_pad0(i, 2) + get_string_pad0(j, 2) + get_string_pad0(k, 2) + "_";
			// When gateNumber equals NetTypes.SYS_SER_NO the device serial sysSerNo is used in the
			// name instead.
			if (gateNumber == NetTypes.SYS_SER_NO) bonesFileName += get_string_pad0((int)sysSerNo, 6);
			else bonesFileName += get_string_pad0((int)gateNumber, 6);

			bonesFileName += ext;
			bonesFullName = fPath + bonesFileName;
			try
			{
				fileStream = new FileStream(bonesFullName, FileMode.CreateNew);
				binWriter = new BinaryWriter(fileStream);
				binWriter.Close();
				fileStream.Close();
				rslt = L_NO_ERROR;

			}
			catch
			{
				rslt = 1005;
			}
			return rslt;
		}

		/// <summary>
		/// Does nothing when textFormat is TEXT_FMT_NONE; otherwise opens Ios.txt or Jet.txt in
		/// fPath for append, which also creates it. With closeFileF true the file is closed at once
		/// and only the open is tested; with false textWriter stays open and the save methods write
		/// without reopening.
		/// </summary>
		private short open_TEXT_file(string fPath, bool closeFileF)
		{
			short rslt;
			if (cbf.textFormat == TEXT_FMT_NONE) rslt = L_NO_ERROR;
			else
			{
				if (cbf.sysId == 1) textFullName = fPath + "Ios.txt";
				else textFullName = fPath + "Jet.txt";
				// open the file here for append if the user wants to save it in a text file
				try
				{
					textFileStream = new System.IO.FileStream(textFullName, System.IO.FileMode.Append);
					textWriter = new System.IO.StreamWriter(textFileStream);
					rslt = L_NO_ERROR;
					if (closeFileF)
					{
						textWriter.Close();
						textFileStream.Close();
					}

				}
				catch
				{
					rslt = 1005;
				}
			}
			return rslt;
		}

		/// <summary>
		/// Builds command 7 with 10 parameter bytes: value 10, subCmd, frame number and length as
		/// 16-bit little-endian, and DFptr as 32-bit little-endian. It then appends the checksum,
		/// sends, and waits for an acknowledgement with up to cbf.maxRetry retries. The result is
		/// link_status and len is not changed here.
		/// </summary>
		private short request_pw1410_data_frame(byte subCmd, ushort frmNo, uint DFptr, ref ushort len)
		{
			short i = 0;
			short x = 10;

			frame_B_header(ref i, x, 7, (byte)(frmNo % 256));

			TX_buf[i] = 10;

			// Only subCmd 5, the incremental read used by get_pw1410_IOs, sets the high bit when
			// cbf.clearPW is on.
			if (subCmd == 5 && cbf.clearPW) TX_buf[i] |= 0x80;

			TX_buf[i + 1] = subCmd;
			TX_buf[i + 2] = (byte)(frmNo % 256);
			TX_buf[i + 3] = (byte)(frmNo / 256);

			TX_buf[i + 4] = (byte)(DFptr & 0xff);
			TX_buf[i + 5] = (byte)((DFptr >> 8) & 0xff);
			TX_buf[i + 6] = (byte)((DFptr >> 16) & 0xff);
			TX_buf[i + 7] = (byte)((DFptr >> 24) & 0xff);

			TX_buf[i + 8] = (byte)(len % 256);
			TX_buf[i + 9] = (byte)(len / 256);

			ushort uj = new_get_sum(x);
			put_checkSum((short)(i + 10), uj);

			send_this_frame();
			RETRY_get_PW_ack(false, cbf.maxRetry, 7, subCmd, (byte)(frmNo % 256));

			return link_status;
		}

		/// <summary>
		/// Rejects a record whose last byte differs from the 8-bit wrapping sum of the bytes before
		/// it, leaving the io fields untouched. Layout: bytes 0-1 little-endian packed date, 2
		/// type, 3-6 card little-endian, 8 low nibble almosana, 9 hour in bits 0-4, 10 minute in
		/// bits 0-5, 11 seconds in bits 0-5.
		/// </summary>
		private bool makePw1410IoRecord(ushort ix)
		{
			short i;
			byte check_sum = 0;
			for (i = 0; i < pw1410_ioRec_len - 1; i++) check_sum += RX_buf[ix + i];
			if (check_sum != RX_buf[ix + pw1410_ioRec_len - 1]) return false;

			ioReader1 = 1;
			almosana = 0;

			ushort us;
			us = (ushort)(256 * RX_buf[ix + 1] + RX_buf[ix]);
			unPackDate(us, ref ioDate);

			ioType = RX_buf[ix + 2];

			ioCard = (uint)((RX_buf[ix + 6] * 256 * 256 * 256) + (RX_buf[ix + 5] * 256 * 256) + (RX_buf[ix + 4] * 256) + RX_buf[ix + 3]);

			almosana = (byte)(RX_buf[ix + 8] & 0x0f);

			// ioTime is minutes since midnight; byte 9 = 0x4A and byte 10 = 0x05 give hour 10 and
			// minute 5, so 605.
			ioTime = (ushort)((RX_buf[ix + 9] & 0x1f) * 60 + (RX_buf[ix + 10] & 0x3f));

			ioSecs = (byte)(RX_buf[ix + 11] & 0x3f);

			// Bit 6 of byte 9 selects reader 2; bits 5-7 of the same byte, including that bit,
			// also become flags bits 0-2, and bit 7 of byte 10 adds flag 8. For 0x4A the flags are
			// 2.
			if ((RX_buf[ix + 9] & 0x40) == 0x40) ioReader1 = 2;
			ioFlags = (byte)((RX_buf[ix + 9] >> 5) & 0x07);
			if ((RX_buf[ix + 10] & 0x80) == 0x80) ioFlags |= 8;

			return true;
		}

		private bool make1410IoRecord(ushort ix)
		{
			// different recommendation for different formats
			// but for now: use 1 format for all

			return makePw1410IoRecord(ix);
		}


		/// <summary>
		/// Copies the decoded io fields into recs[records], converting the date to the solar form
		/// when cbf.dateType is H_DATE_TYPE. Any exception, such as a null array or an index past
		/// its end, returns 2013.
		/// </summary>
		private short put_in_STRUCT(ref NetTypes.IN_OUT_RECORD_TYPE[] recs, ushort records)
		{
			try
			{
				recs[records].cardNo = ioCard;
				if (cbf.dateType == H_DATE_TYPE) recs[records].xDate = christ_to_solar(ioDate);
				else recs[records].xDate = ioDate;

				recs[records].hh = (byte)(ioTime / 60);
				recs[records].mn = (byte)(ioTime % 60);
				recs[records].ss = ioSecs;
				recs[records].ioType = ioType;
				recs[records].almosana = almosana;
				recs[records].flags = ioFlags;
				return L_NO_ERROR;
			}
			catch
			{
				return 2013;
			}
		}

		/// <summary>
		/// Walks recsNo records of pw1410_ioRec_len bytes from ix and returns the first error from
		/// the text or array save. A record failing its checksum is skipped, but its slot records +
		/// x in recs is still passed over, so that slot is left unwritten.
		/// </summary>
		private short save_pw1410_text(ushort ix, ushort recsNo, ref NetTypes.IN_OUT_RECORD_TYPE[] recs, ushort records, bool closeFileF)
		{
			ushort x;

			short i = -1;
			ushort ux = ix;

			for (x = 0; x < recsNo; x++)
			{
				if (make1410IoRecord(ux))
				{
					if (cbf.textFormat != TEXT_FMT_NONE)
					{
						// saveInTextFile reports only through zlinkErrorNo, so it is cleared first
						// to make a stale error impossible to read back.
						zlinkErrorNo = L_NO_ERROR;
						saveInTextFile(closeFileF);
						if (zlinkErrorNo != L_NO_ERROR) return zlinkErrorNo;
					}
					if (cbf.saveInStructF)
					{
						i = put_in_STRUCT(ref recs, (ushort)(records + x));
						if (i != L_NO_ERROR) return i;
					}

				}

				ux += pw1410_ioRec_len;
			}
			return L_NO_ERROR;
		}
		/// <summary>
		/// Clears sysSerNo, so open_bones_file uses a serial of 0 unless something sets sysSerNo
		/// later.
		/// </summary>
		private void set_gateNumber(uint gateNo)
		{
			sysSerNo = 0;
			gateNumber = gateNo;
		}

		/****************************/
		/*  1.1.1  _ 1410 NEW      */
		/****************************/

		public short get_pw1410_IOs(NetTypes.LINK_PARAMS_TYPE cbf0, string fPath,
			ref ushort records, ref string bonesFN, TextBox tbBox, ref NetTypes.IN_OUT_RECORD_TYPE[] recs,
			uint gateNo)
		{
			// Incremental download of the circular device buffer from head to tail. It checks the
			// pointers, creates the files, reads blocks until the tail is reached, and on success
			// sends an END command with the final pointer.
			byte[] buf = new byte[200];

			uint ptr, remain;
			ushort x, len;

			short i = 0;

			cbf = cbf0;
			set_gateNumber(gateNo);

			records = 0;

			open_MEDIA();

			if (!setBaud(cbf.sysNo, NO_DTR)) { close_MEDIA(); return 1003; }
			if (!initConnect(cbf.sysNo, YES_DTR)) { close_MEDIA(); return 1003; }

			i = get_pw1410_NEW_status();
			if (i != L_NO_ERROR)
			{
				close_MEDIA();
				return i;
			}
			// Equal head and tail mean no new records; 1009 is returned before any file is
			// created.
			if (pw1410_head == pw1410_tail)
			{
				close_MEDIA();
				return 1009;
			}


			// Caps the block by channel type, then rounds it down to whole records: 4000 with
			// 14-byte records becomes 285 × 14 = 3990, and with 20-byte records it stays 4000.
			if (cbf.chType == Q_PHONE)
			{
				if (cbf.blkLen > 960) cbf.blkLen = 960;

			}
			else if (cbf.chType == T_PHONE)
			{
				if (cbf.blkLen > 1400) cbf.blkLen = 1400;
			}
			else
			{
				if (cbf.blkLen > 4000) cbf.blkLen = 4000;
			}
			cbf.blkLen = (ushort)((cbf.blkLen / pw1410_ioRec_len) * pw1410_ioRec_len);

			// Both pointers must lie inside top..end and sit on a record boundary counted from
			// top; otherwise 2002 is returned.
			if ((pw1410_head < pw1410_ioBuf_top) || (pw1410_head > pw1410_ioBuf_end)) { close_MEDIA(); return 2002; }
			if ((pw1410_tail < pw1410_ioBuf_top) || (pw1410_tail > pw1410_ioBuf_end)) { close_MEDIA(); return 2002; }

			if (((pw1410_head - pw1410_ioBuf_top) % pw1410_ioRec_len) != 0) { close_MEDIA(); return 2002; }
			if (((pw1410_tail - pw1410_ioBuf_top) % pw1410_ioRec_len) != 0) { close_MEDIA(); return 2002; }

			i = open_bones_file(fPath, ".b14");
			if (i != L_NO_ERROR)
			{
				close_MEDIA();
				return i;

			}
			i = open_TEXT_file(fPath, true);
			if (i != L_NO_ERROR)
			{
				close_MEDIA();
				return i;

			}
			bool endF;


			// Head above tail means the data wraps, so reading goes first to the buffer end and
			// then from top to tail.
			if (pw1410_head > pw1410_tail)
			{
				endF = true;

			}
			else endF = false;

			ptr = pw1410_head;
			ushort frmNo; // frmNo in to pass it down
			uint downloaded;
			downloaded = 0;
			frmNo = 1;
			channel_delay();
			for (;;)
			{

				// len is the smaller of blkLen and the bytes left to the end or tail; with blkLen
				// 3990 and ptr 1000 bytes short of the end, len is 1000.
				if (endF)
				{
					remain = pw1410_ioBuf_end - ptr;
					if (remain >= cbf.blkLen) len = cbf.blkLen;
					else len = (ushort)remain;
				}
				else
				{
					remain = pw1410_tail - ptr;
					if (remain >= cbf.blkLen) len = cbf.blkLen;
					else len = (ushort)remain;
				}

				i = request_pw1410_data_frame(0x05, frmNo, ptr, ref len);
				// A device error in the reply header takes precedence; otherwise the reply data
				// length must equal len + 10, or 1008 is returned.
				if ((i == 0) && (RX_hdr.errNo != 0)) i = RX_hdr.errNo;
				if ((i == 0) && (RX_hdr.dataLen != (len + 10))) i = 1008;
				if (i == 0)
				{
					// The byte at RX_index + 15 is added to that position to reach the first
					// record byte of the reply.
					x = (ushort)(RX_index + 1 + 14);
					x += RX_buf[x];
					i = write_IN_bones(frmNo, x, len);

					if (i == 0)
					{
						ushort recsNo = (ushort)(len / pw1410_ioRec_len);

						i = save_pw1410_text(x, recsNo, ref recs, records, true);
						// records grows only when decoding and saving succeeded; any nonzero i
						// ends the loop after the progress update.
						if (i == L_NO_ERROR) records += recsNo;
					}
					downloaded += len;
					tbBox.Text = Convert.ToString(downloaded);
					tbBox.Refresh();

					ptr += len;
					// Reaching the end wraps ptr to top and clears endF, so the next pass reads
					// from top up to tail.
					if (ptr >= pw1410_ioBuf_end)
					{
						ptr = pw1410_ioBuf_top;
						endF = false;
					}
					frmNo++;
				}
				if (i != 0)
				{
					break;
				}

				// Stops once the transfer is not wrapping and ptr has reached the tail.
				if (!endF && (ptr >= pw1410_tail))
				{
					break;
				}

			}
			if (i == 0)
			{

				send_pw1410_END_command(ptr, 7, 0x5);
			}
			// Only the file name is returned here, while the pw1400 entry points return the full
			// path.
			bonesFN = bonesFileName;

			close_MEDIA();
			return i;
		}

		/// <summary>
		/// Checks the record checksum and its little-endian packed date against rc_sDate..rc_eDate,
		/// inclusive, then decodes it into the io fields.
		/// </summary>
		private bool good_recovery_record(ushort i)
		{
			ushort x;
			byte y;
			byte check_sum = 0;
			for (y = 0; y < (pw1410_ioRec_len - 1); y++) check_sum += RX_buf[i + y];
			if (check_sum != RX_buf[i + pw1410_ioRec_len - 1]) return false;

			x = RX_buf[i + 1];
			x <<= 8;
			x += RX_buf[i];

			if ((x < rc_sDate) || (x > rc_eDate)) return false;
			makePw1410IoRecord(i);
			return true;
		}

		/// <summary>
		/// Pauses 30 ms for T_PHONE and E_LINK channels; other channels continue at once.
		/// </summary>
		void channel_delay()
		{
			if (cbf.chType == T_PHONE) System.Threading.Thread.Sleep(30);
			else if (cbf.chType == E_LINK) System.Threading.Thread.Sleep(30);
		}

		/// <summary>
		/// Caps cbf.blkLen at 960 for Q_PHONE, 1300 for T_PHONE and 4000 otherwise; callers round
		/// the result to whole records.
		/// </summary>
		void set_blkLen()
		{
			if (cbf.chType == Q_PHONE)
			{
				if (cbf.blkLen > 960) cbf.blkLen = 960;
			}
			else if (cbf.chType == T_PHONE)
			{
				if (cbf.blkLen > 1300) cbf.blkLen = 1300;
			}
			else
			{
				if (cbf.blkLen > 4000) cbf.blkLen = 4000;
			}
		}

		/// <summary>
		/// Reads the whole device buffer from top to end in fixed blocks with sub-command 4,
		/// ignoring head and tail. In normal mode each block goes straight to the binary file and
		/// one extra area is read afterwards. With recoveryF, each record is checked and only those
		/// in the date range are stored.
		/// </summary>
		public short get_pw1410_image(NetTypes.LINK_PARAMS_TYPE cbf0, string fPath,
			ref ushort records, ref string bonesFN, TextBox tbBox, ref NetTypes.IN_OUT_RECORD_TYPE[] recs,
			uint gateNo)
		{
			byte pc;
			byte[] buf = new byte[200];

			uint ptr;

			uint remain;
			ushort x, y, len;
			ushort blkNo, blkLenLen;

			short i = 0;

			cbf = cbf0;
			set_gateNumber(gateNo);

			open_MEDIA();

			if (!setBaud(cbf.sysNo, NO_DTR)) { close_MEDIA(); return 1003; }
			if (!initConnect(cbf.sysNo, YES_DTR)) { close_MEDIA(); return 1003; }

			i = get_pw1410_NEW_status();
			if (i != L_NO_ERROR)
			{
				close_MEDIA();
				return i;
			}

			// Waits 130 ms after the status exchange before the first block request.
			System.Threading.Thread.Sleep(130);

			set_blkLen();
			cbf.blkLen = (ushort)((cbf.blkLen / pw1410_ioRec_len) * pw1410_ioRec_len);

			i = open_bones_file(fPath, ".p14");
			if (i != L_NO_ERROR)
			{
				close_MEDIA();
				return i;
			}
			i = open_TEXT_file(fPath, true);
			if (i != L_NO_ERROR)
			{
				close_MEDIA();
				return i;
			}

			// blkNo is the ceiling of remain / blkLen and the last block holds the remainder:
			// remain 10000 with blkLen 3990 gives blocks of 3990, 3990 and 2020.
			remain = pw1410_ioBuf_end - pw1410_ioBuf_top;

			blkNo = (ushort)(remain / cbf.blkLen);
			blkLenLen = (ushort)(remain % cbf.blkLen);
			if (blkLenLen > 0) blkNo++;

			ptr = pw1410_ioBuf_top;
			uint downloaded = 0;
			recoveryRecs = 0; // convert corrupt/ moved buffer into 1 ordered file
			channel_delay();
			for (x = 1; x <= blkNo; x++)
			{
				if (x == blkNo) len = blkLenLen;
				else len = cbf.blkLen;

				i = request_pw1410_data_frame(4, x, ptr, ref len);

				if ((i == 0) && (RX_hdr.errNo != 0)) i = RX_hdr.errNo;
				if ((i == 0) && (RX_hdr.dataLen != (len + 10))) i = 1008;

				if (i == 0)
				{


					y = (ushort)(RX_index + 1 + 14);
					y += RX_buf[y];

					// The block number doubles as frame number, so block 1 writes the file header.
					if (!recoveryF) i = write_IN_bones(x, y, len);
					else
					{
						ushort yy;
						short k;
						short kmax = (short)(len / pw1410_ioRec_len);
						for (k = 0; k < kmax; k++)
						{
							yy = (ushort)(y + k * pw1410_ioRec_len);
							if (good_recovery_record(yy))
							{
								// The first accepted record opens the file with the header (frame
								// 1) and later ones append.
								if (recoveryRecs == 0) i = write_IN_bones(1, yy,
									   pw1410_ioRec_len);
								else i = write_IN_bones(2, yy, pw1410_ioRec_len);
								// Indexing by recoveryRecs packs the accepted records densely at
								// the front of recs.
								if (i == 0) i = save_pw1410_text(yy, 1, ref recs, recoveryRecs, true);
								if (i != 0)
								{
									break;
								}
								recoveryRecs++;
							}
						}
					}

					downloaded += len;
					if (recoveryF)
					{
						// Shows the percentage of the buffer read and the count kept: 5000 of
						// 20000 bytes shows 25.
						pc = (byte)((downloaded * 100) / remain);
						tbBox.Text = Convert.ToString(pc) + "%   ->  " + Convert.ToString(recoveryRecs);
					}
					else tbBox.Text = Convert.ToString(downloaded);
					tbBox.Refresh();
					ptr += len;
				}
				else
				{
					break;
				}

			}
			if (cbf.chType == T_PHONE) System.Threading.Thread.Sleep(30);

			bonesFN = bonesFileName;

			if ((i == 0) && (!recoveryF))
			{
				// After a successful normal image, reads pw1410_pw800_recLen bytes at
				// pw1410_pw800_buf as frame blkNo + 1 and sends END with sub-command 4 only if
				// that read succeeds.
				ptr = pw1410_pw800_buf;
				len = (ushort)pw1410_pw800_recLen;
				i = request_pw1410_data_frame(4, (ushort)(blkNo + 1), ptr, ref len);

				if ((i == 0) && (RX_hdr.errNo != 0)) i = RX_hdr.errNo;
				if ((i == 0) && (RX_hdr.dataLen != (len + 10))) i = 1008;
				if (i == 0)
				{

					y = (ushort)(RX_index + 1 + 14);
					y += RX_buf[y];

					i = write_IN_bones((ushort)(blkNo + 1), y, len);
					send_pw1410_END_command(0, 7, 0x4);
				}

			}
			else if ((i == 0) && recoveryF)
			{
				// In recovery mode the result count is the number of records kept.
				send_pw1410_END_command(0, 7, 0x4);
				records = recoveryRecs;

				{
					try
					{
						fileStream = new FileStream(bonesFullName, FileMode.Open);
						if (fileStream.Length == 0)
						{
							fileStream.Close();
						}
						else fileStream.Close();
					}
					catch { }
				}
			}

			close_MEDIA();
			return i;
		}


		/****************************/
		/*     1.1.4 _ 1410 OLD      */
		/****************************/


		private void eraseEmptyFile(string fN)
		{
			try
			{
				fileStream = new FileStream(fN, FileMode.Open);
				int len = (int)fileStream.Length;
				fileStream.Close();
				if (len == 0) System.IO.File.Delete(fN);
			}
			catch { }
		}

		/// <summary>
		/// Converts solar dates to the Christian form when needed, packs them into rc_sDate and
		/// rc_eDate, and runs get_pw1410_image in recovery mode. For hardware other than HW_PW1410
		/// or HW_CBR_3100, it returns 0 without contacting the device.
		/// </summary>
		public short recover_pw1410_IOs(NetTypes.LINK_PARAMS_TYPE cbf0, string fPath, NetTypes.DATE_TYPE fromDate, NetTypes.DATE_TYPE toDate, ref ushort records,
			ref string bonesFN, TextBox tbBox, ref NetTypes.IN_OUT_RECORD_TYPE[] recs, uint gateNo)
		{
			short ret_val = 0;

			set_gateNumber(gateNo);

			recoverSDate = fromDate;
			recoverEDate = toDate;

			if (cbf0.dateType == H_DATE_TYPE)
			{
				recoverSDate = solar_to_christ(recoverSDate);
				recoverEDate = solar_to_christ(recoverEDate);
			}

			if ((cbf0.hwType == HW_PW1410) || (cbf0.hwType == HW_CBR_3100))
			{
				rc_sDate = packDate(recoverSDate);
				rc_eDate = packDate(recoverEDate);
				recoveryF = true;
				ret_val = get_pw1410_image(cbf0, fPath, ref records,
					ref bonesFN, tbBox, ref recs, gateNo);
				// Cleared after the call so later image downloads are raw dumps again.
				recoveryF = false;
			}
			return ret_val;
		}



		/****************************/
		/*    1.2    _ PW800      */
		/****************************/

		private void makeFrame(ushort cmd)
		{
			short i = 0;
			short len = 7;
			ushort x;
			frame_header(cmd, len, ref i);

			if (cmd == 41)
			{
				x = packDate(recoverSDate);
				TX_buf[i] = (byte)(x / 256);
				TX_buf[i + 1] = (byte)(x % 256);

				x = packDate(recoverEDate);
				if (cbf.sysId == 2)
				{
					if (x == 0) x = 0xffff;
				}
				TX_buf[i + 2] = (byte)(x / 256);
				TX_buf[i + 3] = (byte)(x % 256);

			}
			else
			{
				TX_buf[i] = 0;
				TX_buf[i + 1] = 0;
				TX_buf[i + 2] = 0;
				TX_buf[i + 3] = 0;
			}

			TX_buf[i + 4] = (byte)(cbf.blkLen / 256);
			TX_buf[i + 5] = (byte)(cbf.blkLen % 256);
			TX_buf[i + 6] = getDataId;

			x = get_sum(len);
			TX_buf[i + 7] = (byte)(x / 256);
			TX_buf[i + 8] = (byte)(x % 256);
			TX_buf[i + 9] = 0xff;
			TX_buf[i + 10] = 0xff;

		}

		/// <summary>
		/// Builds the continuation frame by hand: carrier bytes, 0xdd, then value 10, cmd, endrec
		/// big-endian, 0, subCmd and blkLen big-endian, followed by their 16-bit sum big-endian.
		/// Any subCmd other than SUB_RE_SEND becomes SUB_NEXT_BLK, or SUB_MOVE_HD under clearPW for
		/// sysId 2 and for sysId 1 with types 061, 091, 101 or 071.
		/// </summary>
		private void smallFrm(ushort cmd, byte subCmd)
		{
			byte i;
			byte cs = 0;

			if (subCmd != SUB_RE_SEND)
			{
				subCmd = SUB_NEXT_BLK;
				if (cbf.clearPW)
				{
					if (cbf.sysId == 1)
					{
						if ((ioRecType == rcType061) || (ioRecType == rcType091) || (ioRecType == rcType101) ||
						(ioRecType == rcType071))
						{
							subCmd = SUB_MOVE_HD;
						}

					}
					else subCmd = SUB_MOVE_HD;
				}
			}
			set_carrier_params(ref cs);
			// carrsNos - 1 copies of the carrier byte from set_carrier_params, then the 0xdd
			// marker.
			for (i = 0; i < carrsNos - 1; i++) TX_buf[i] = cs;
			TX_buf[carrsNos - 1] = 0xdd;

			TX_buf[carrsNos] = 10; // hard core use here
			TX_buf[carrsNos + 1] = (byte)cmd;
			TX_buf[carrsNos + 2] = (byte)(endrec / 256);
			TX_buf[carrsNos + 3] = (byte)(endrec % 256);
			TX_buf[carrsNos + 4] = 0;
			TX_buf[carrsNos + 5] = subCmd;
			TX_buf[carrsNos + 6] = (byte)(cbf.blkLen / 256);
			TX_buf[carrsNos + 7] = (byte)(cbf.blkLen % 256);
			ushort us = 0;
			// Eight bytes of at most 255 sum to at most 2040, so the 16-bit sum cannot overflow.
			for (i = 0; i < 8; i++) us += TX_buf[carrsNos + i];
			TX_buf[carrsNos + 8] = (byte)(us / 256);
			TX_buf[carrsNos + 9] = (byte)(us % 256);

			TX_bytes = (short)(carrsNos + 10);
		}

		/// <summary>
		/// Pause before a continuation frame: 150 ms for T_PHONE, 100 ms for channel 8, 2 ms for
		/// channel 3, 210 ms for E_LINK and 1000 ms for any other.
		/// </summary>
		void linkDelay()
		{
			switch (cbf.chType)
			{
				case T_PHONE:
					System.Threading.Thread.Sleep(150);
					break;
				case 8:
					System.Threading.Thread.Sleep(100);
					break;
				case 3:
					System.Threading.Thread.Sleep(2);
					break;
				case E_LINK:
					System.Threading.Thread.Sleep(210);
					break;
				default:
					System.Threading.Thread.Sleep(1000);
					break;
			}
		}

		void sendDataCommand()
		{
		}

		private void sendatcm()
		{
			sendDataCommand();
		}

		/// <summary>
		/// 220 for T_PHONE, 100 for any other channel.
		/// </summary>
		private ushort getCarrLen()
		{
			if (cbf.chType == T_PHONE) return 220;
			else return 100;
		}

		private void sendSmall()
		{
			send_this_frame();
		}

		void xGetCheckSum()
		{
		}

		/// <summary>
		/// Builds the closing frame: carrier bytes, 0xdd and four zero bytes, or with headF the
		/// running check_sum big-endian followed by 0xaa. It is sent after a 1000 ms pause unless
		/// cmd is 41 or cbf.chType is 4, where it is built but not sent.
		/// </summary>
		private void ignoreClear(ushort cmd, bool headF)
		{
			byte i;

			byte cs = 0;

			set_carrier_params(ref cs);
			for (i = 0; i < carrsNos - 1; i++) TX_buf[i] = cs;
			TX_buf[carrsNos - 1] = 0xdd;

			TX_buf[carrsNos] = 0; // for instance always ignore
			TX_buf[carrsNos + 1] = 0;
			TX_buf[carrsNos + 2] = 0;
			TX_buf[carrsNos + 3] = 0;

			TX_bytes = (short)(carrsNos + 4);

			if (headF)
			{
				TX_buf[carrsNos] = (byte)(check_sum / 256);
				TX_buf[carrsNos + 1] = (byte)(check_sum % 256);
				TX_buf[carrsNos + 2] = 0xaa;
			}
			if (cmd != 41)
			{
				if (cbf.chType == 4)
				{
				}
				else
				{
					if (cbf.chType == T_PHONE)
					{
						System.Threading.Thread.Sleep(1000);
						send_this_frame();
					}
					else
					{
						System.Threading.Thread.Sleep(1000);
						send_this_frame();
						if (link_status == L_NO_ERROR)
						{
							if (ioRecType == 7) xGetCheckSum();
						}
					}

				}
			}
		}


		/************/
		void etGet_blk()
		{
		}
		void zGet_blk()
		{
		}

		/// <summary>
		/// Returns the next received byte and advances etRcvIx. Past etRcvBytes it sets link_status
		/// to NO_RESP and returns a fixed filler value, so callers must check link_status after
		/// every read.
		/// </summary>
		byte etGet232()
		{
			byte2 = 0x19;
			link_status = NO_RESP;

			if (etRcvIx < etRcvBytes)
			{
				byte2 = RX_buf[etRcvIx];
				etRcvIx++;
				link_status = L_NO_ERROR;
			}
			return byte2;
		}

		/// <summary>
		/// Reads two bytes big-endian into tempx; 0x01 then 0x09 gives 265.
		/// </summary>
		private bool etGetWord()
		{
			byte b1, b2;
			b1 = etGet232();
			if (link_status != L_NO_ERROR) return false;
			b2 = etGet232();
			if (link_status != L_NO_ERROR) return false;
			tempx = (ushort)((b1 * 256) + b2);
			return true;
		}

		/// <summary>
		/// Parses the block header: a word that, when zero, is followed by a new record type byte
		/// and the real count. Then come startrec, endrec and the end flag. The count includes 9
		/// header bytes, which are removed and clamped at zero, so 265 gives 256 payload bytes.
		/// </summary>
		void etGetHead()
		{

			if (!etGetWord()) return;
			if (tempx == 0)
			{
				ioRecType = etGet232();
				if (link_status != L_NO_ERROR) return;
				if (!etGetWord()) return;
			}
			bytesno = tempx;
			if (!etGetWord()) return;
			startrec = tempx;
			if (!etGetWord()) return;
			endrec = tempx;
			eofile = etGet232();
			if (link_status != L_NO_ERROR) return;

			if (bytesno >= 9) bytesno -= 9;
			else bytesno = 0;
		}

		/// <summary>
		/// Sums the received bytes from offset 3 up to, but not including, the last two, which hold
		/// the frame's own checksum.
		/// </summary>
		void datsum()
		{
			check_sum = 0;
			ushort k;
			for (k = 3; k < RX_bytes - 2; k++) check_sum += RX_buf[RX_index + k];
		}

		/// <summary>
		/// Maps ioRecType to recLen for the current family; an unknown type sets errBadRecLen and
		/// returns false.
		/// </summary>
		private bool getRecLen()
		{
			bool rslt = true;
			if (cbf.sysId == 2) // jet
			{
				switch (ioRecType)
				{
					case jRcType11:
						recLen = 11;
						break;
					case jRcType12:
						recLen = 12;
						break;
					case J_RC_TYPE15:
						recLen = 20;
						break;

					default:
						rslt = false;
						break;
				}
			}
			else
			{
				switch (ioRecType)
				{
					case rcType41:
						recLen = 4;
						break;
					case rcType42:
						recLen = 4;
						break;
					case rcType51:
						recLen = 5;
						break;
					case rcType71:
						recLen = 7;
						break;
					case rcType061:
						recLen = 6;
						break;
					case rcType091:
						recLen = 9;
						break;
					case rcType101:
						recLen = 10;
						break;
					case rcType071:
						recLen = 7;
						break;
					case rcType14:
						recLen = 14;
						break;

					default:
						rslt = false;
						break;
				}
			}
			if (!rslt) zlinkErrorNo = errBadRecLen;

			return rslt;
		}

		/// <summary>
		/// Decodes a record only when ioRecType is rcType101; for other types only ioReader1 and
		/// almosana are reset and the rest keep their previous values. i is 1-based and records are
		/// 10 bytes from RX_index. Bytes 3-6 = 0x21, 0x00, 0x01, 0x02 give card 0x01000102 =
		/// 16777474 and almosana 2.
		/// </summary>
		void makePwIoRecord(short i)
		{
			ioReader1 = 1;
			almosana = 0;

			if (ioRecType == rcType101)
			{
				almosana = RX_buf[RX_index + (i - 1) * 10 + 3];
				uint card;
				card = (uint)((almosana & 0x0f) << 24);

				card += (uint)(RX_buf[RX_index + (i - 1) * 10 + 4] << 16);
				card += (uint)(RX_buf[RX_index + (i - 1) * 10 + 5] << 8);

				card += RX_buf[RX_index + (i - 1) * 10 + 6];

				ioCard = card;

				ioTime = (ushort)((RX_buf[RX_index + (i - 1) * 10 + 7] & 0x1f) * 60 +
				(RX_buf[RX_index + (i - 1) * 10 + 8] & 0x3f));

				ioType = RX_buf[RX_index + (i - 1) * 10 + 2];

				if ((RX_buf[RX_index + (i - 1) * 10 + 7] & 0x40) == 0x40) ioReader1 = 2;

				// The 10-byte records store the packed date big-endian, unlike the little-endian
				// pw1410 records.
				ushort ux = RX_buf[RX_index + (i - 1) * 10];
				ux <<= 8;
				ux += RX_buf[RX_index + (i - 1) * 10 + 1];
				unPackDate(ux, ref ioDate);

				short y;
				byte m, d;
				y = ioDate.y;
				m = ioDate.m;
				d = ioDate.d;

				ioDate.y = y;
				ioDate.m = m;
				ioDate.d = d;

				almosana = (byte)((almosana >> 4) & 0x0f);
			}
		}

		void makeIORecord(short i)
		{
			if (cbf.sysId == 1) makePwIoRecord(i);

		}
		/// <summary>
		/// Zero-pads the decimal form of x to len characters; 5 with len 3 gives "005".
		/// </summary>
		private string intToZeroStr(uint x, byte len)
		{
			string dum;
			try
			{
				dum = Convert.ToString(x);
			}
			catch
			{
				dum = "0";
			}
			byte i;
			byte dumLen = (byte)dum.Length;
			if (dumLen < len)
			{
				for (i = (byte)(dumLen + 1); i <= len; i++) dum = '0' + dum;
			}
			return dum;
		}

		/// <summary>
		/// Formats minutes since midnight as hh:mm; 605 gives "10:05".
		/// </summary>
		private string timeToString(ushort tm)
		{
			string rslt;
			rslt = intToZeroStr((uint)(tm / 60), 2) + ":" + intToZeroStr((uint)(tm % 60), 2);
			return rslt;
		}

		/// <summary>
		/// With C_DATE_TYPE, formats dat as yyyymmdd; otherwise formats the solar conversion of
		/// ioDate the same way.
		/// </summary>
		private string dateToString(NetTypes.DATE_TYPE dat)
		{
			string rslt;
			if (cbf.dateType == C_DATE_TYPE)
				rslt = intToZeroStr((uint)dat.y, 4) + intToZeroStr((uint)dat.m, 2) + intToZeroStr((uint)dat.d, 2);
			else
			{
				NetTypes.DATE_TYPE d = christ_to_solar(ioDate);
				rslt = intToZeroStr((uint)d.y, 4) + intToZeroStr((uint)d.m, 2) + intToZeroStr((uint)d.d, 2);
			}
			return rslt;
		}

		/// <summary>
		/// Writes one line: card as 12 digits, date, hhmmss, type as 3 digits, sysNo as 3 digits,
		/// almosana and reader. zlinkErrorNo is preset to errTextOpenError so a failed open leaves
		/// that error; with closeFileF false the already open textWriter is used.
		/// </summary>
		private void saveInPwNewTextFile(bool closeFileF)
		{
			if (closeFileF)
			{
				zlinkErrorNo = errTextOpenError;

				try
				{
					textFileStream = new System.IO.FileStream(textFullName,
						System.IO.FileMode.Append);
					textWriter = new System.IO.StreamWriter(textFileStream);

				}
				catch
				{
					return;
				}
			}
			string dum = intToZeroStr(ioCard, 12) + " ";
			dum += (dateToString(ioDate) + " ");
			dum += (intToZeroStr((uint)(ioTime / 60), 2) + intToZeroStr((uint)(ioTime % 60), 2));
			dum += intToZeroStr((uint)ioSecs, 2) + " ";
			dum += intToZeroStr((uint)ioType, 3) + " ";
			dum += intToZeroStr((uint)cbf.sysNo, 3) + " ";
			dum += intToZeroStr((uint)almosana, 1);
			dum += " " + intToZeroStr((uint)ioReader1, 1);
			textWriter.WriteLine(dum);
			if (closeFileF)
			{
				textWriter.Close();
				textFileStream.Close();
			}

			zlinkErrorNo = L_NO_ERROR;
		}

		/// <summary>
		/// Older line layout: card as 8 digits, date, hh:mm, type as 3 digits, sysNo as 2 digits
		/// and almosana.
		/// </summary>
		private void saveInPwOldTextFile(bool closeFileF)
		{
			if (closeFileF)
			{
				zlinkErrorNo = errTextOpenError;

				try
				{
					textFileStream = new System.IO.FileStream(textFullName,
						System.IO.FileMode.Append);
					textWriter = new System.IO.StreamWriter(textFileStream);

				}
				catch
				{
					return;
				}
			}
			string dum = intToZeroStr(ioCard, 8) + " ";
			dum += (dateToString(ioDate) + " ");
			dum += timeToString(ioTime) + " ";
			dum += intToZeroStr((uint)ioType, 3) + " ";
			dum += intToZeroStr((uint)cbf.sysNo, 2) + " ";
			dum += intToZeroStr((uint)almosana, 1);
			textWriter.WriteLine(dum);
			zlinkErrorNo = L_NO_ERROR;

			if (closeFileF)
			{
				textWriter.Close();
				textFileStream.Close();
			}

		}

		private void saveInPwTextFile(bool closeFileF)
		{
			// Format 1 writes nothing and leaves zlinkErrorNo unchanged, format 3 uses the new
			// layout, and any other value uses the old one.
			if (cbf.textFormat == 1) return;
			if (cbf.textFormat == 3)
				saveInPwNewTextFile(closeFileF);
			else saveInPwOldTextFile(closeFileF);
		}

		private void saveInTextFile(bool closeFileF)
		{
			// Only sysId 1 produces text lines; for other systems zlinkErrorNo is left as the
			// caller set it.
			if (cbf.sysId == 1) saveInPwTextFile(closeFileF);
		}

		private void save_buffer(ref NetTypes.IN_OUT_RECORD_TYPE[] recs)
		{
			short i, maxRecs;

			short rslt = 0;

			// The record count is bytesno / recLen; 256 payload bytes of 10-byte records give 25
			// records, and the 6 bytes left over are ignored.
			if (!getRecLen()) return;
			maxRecs = (short)((byte_counter - 2) / recLen);

			for (i = 1; (i <= maxRecs) && (rslt == 0); i++)
			{

				byte t1, t2;
				bool okF = true;

				if (cbf.sysId == 1)
				{
					almosana = 0;
					// For the shorter sysId 1 types, a record whose first two bytes are both zero
					// is treated as empty and skipped.
					if ((ioRecType != rcType061) && (ioRecType != rcType091) && (ioRecType != rcType101) && (ioRecType != rcType071) && (ioRecType != rcType14))
					{
						t1 = RX_buf[RX_index + (i - 1) * recLen];
						t2 = RX_buf[RX_index + (i - 1) * recLen + 1];
						if ((t1 | t2) == 0)
						{
							okF = false;
						}
						else makeIORecord(i);
					}
					else
					{ // backup range filter
						if (!recoveryF) makeIORecord(i);
					}
				}

				else makeIORecord(i);


				if (okF)
				{
					saveInTextFile(true);
					// A text error stops the block; records already stored keep their indexes in
					// recsGotNum.
					if (zlinkErrorNo != L_NO_ERROR) return;

					put_in_STRUCT(ref recs, recsGotNum);
					recsGotNum++;
				}


			}

		}

		/// <summary>
		/// Adds the block to totals and stores it only once totals reaches one record length.
		/// Decoding follows unless the run is a dump, or always when recoveryF is set.
		/// </summary>
		private void save_IOs(ref NetTypes.IN_OUT_RECORD_TYPE[] recs)
		{
			bool okF;

			short rslt = 0;

			totals += bytesno;

			okF = getRecLen();

			if (!okF)
			{
				zlinkErrorNo = errBadRecLen;
				return;
			}
			if (totals >= recLen)
			{
				ushort x;
				byte_counter = (ushort)(bytesno + 2);

				if (firstBlock) x = 1;
				else x = 2; // always move in to bones file
				// Payload offset 10 matches the RX_index that check_pw1400_frame sets after
				// parsing the header.
				rslt = write_IN_bones(x, 10, bytesno);
				if (rslt == L_NO_ERROR)
				{
					if ((!doingDump) || recoveryF) // or backup range filter
					{
						save_buffer(ref recs);
						if (zlinkErrorNo == L_NO_ERROR) blkGotF = 1;

						if (recoveryF && (recoveryRecs > 0))
						{
						}
					}
				}


				firstBlock = false;
			}
		}

		/// <summary>
		/// Parses the header, then compares the big-endian checksum in the last two bytes with
		/// datsum, setting CHK_SUM_ERR on mismatch. RX_index becomes 10 in every case except a
		/// header read failure, so record offsets start after the header.
		/// </summary>
		private void check_pw1400_frame()
		{
			etGetHead();
			if (link_status != L_NO_ERROR) return;
			datsum();
			ushort us = (ushort)((RX_buf[RX_index + (RX_bytes - 2)] * 256) + RX_buf[RX_index + (RX_bytes - 1)]);
			if (us != check_sum) link_status = CHK_SUM_ERR;
			RX_index = 10;
		}

		/// <summary>
		/// Resets the default record type and emptyLen for the family, since only a header with a
		/// zero first word changes the type. It waits for a frame using 2000 for channel 7 and
		/// T_PHONE or cbf.timeout otherwise, then checks and stores it; an empty payload sets
		/// errLinkEmpty.
		/// </summary>
		private void xGet_blk(byte atmpt, ushort cmd, ref NetTypes.IN_OUT_RECORD_TYPE[] recs)
		{
			ushort bufLen, retryPaket;

			if ((cbf.chType == 7) || (cbf.chType == T_PHONE)) retryPaket = 2000;
			else retryPaket = cbf.timeout;

			if (cbf.sysId == 1)
			{
				ioRecType = 1;
				emptyLen = 4;
			}
			else
			{
				ioRecType = jRcType11;
				emptyLen = 8;
			}

			bufLen = (ushort)(cbf.blkLen + 100 + 1);

			etRcvBytes = 0;
			getPw1400Frame(retryPaket, cmd, 238);
			// With no response etRcvBytes stays 0, so the header is not parsed.
			if (link_status == NO_RESP) return;
			etRcvIx = (ushort)RX_index;
			etRcvBytes = (ushort)RX_bytes;

			if (link_status == L_NO_ERROR)
			{

				check_pw1400_frame();
				if (link_status != L_NO_ERROR) return;

				if (bytesno == 0)
				{
					zlinkErrorNo = errLinkEmpty;
				}

				else save_IOs(ref recs);

			}
		}

		private void get_blk(byte atmpt, ushort cmd, ref NetTypes.IN_OUT_RECORD_TYPE[] recs)
		{
			xGet_blk(atmpt, cmd, ref recs);
		}

		/// <summary>
		/// Pulls blocks until the device sets the end flag or an error ends the loop. A link
		/// failure while retries remain sends SUB_RE_SEND; a good block resets the counter and
		/// sends SUB_NEXT_BLK. Afterwards a non-dump run with no more than emptyLen bytes reports
		/// errLinkEmpty, and zero-length output files are deleted.
		/// </summary>
		private void getBlks(ushort cmd, TextBox tbBox, ref NetTypes.IN_OUT_RECORD_TYPE[] recs)
		{
			byte i;
			bool endF;
			byte pw200sendcmd;
			byte retryCt = cbf.maxRetry;

			uint downloadedBytes;
			zlinkErrorNo = 1;

			downloadedBytes = 0;

			totals = 0;
			firstBlock = true;

			zlinkErrorNo = 0;

			{

				endF = false;
				i = retryCt;
				while (!endF)
				{

					recoveryRecs = 0; // recover trial
					get_blk(i, cmd, ref recs);

					// A bad record length is turned into a link failure so the block is requested
					// again while retries remain.
					if (zlinkErrorNo == errBadRecLen) link_status = NO_RESP;
					else if (zlinkErrorNo != L_NO_ERROR)
					{

						break;
					}

					// i counts remaining attempts for the current block; once it reaches 0 a
					// failure falls through to the else branch and ends the loop.
					i--;
					if ((link_status != L_NO_ERROR) && (i > 0))
					{
						pw200sendcmd = SUB_RE_SEND;
						smallFrm(cmd, pw200sendcmd);
						linkDelay();
						sendatcm();
						sendSmall();
						startrec = endrec;
					}

					else // fill the text box...
					{

						downloadedBytes += bytesno;
						if (doingDump && !recoveryF) tbBox.Text = Convert.ToString(downloadedBytes);
						else if (recLen > 0) tbBox.Text = Convert.ToString(downloadedBytes / recLen);
						tbBox.Refresh();

						if (zlinkErrorNo != L_NO_ERROR) endF = true;
						else if (link_status != L_NO_ERROR) endF = true;
						else if (eofile == 0x01) endF = true;

						if (!endF)
						{
							i = retryCt;
							pw200sendcmd = SUB_NEXT_BLK;
							smallFrm(cmd, pw200sendcmd); // 0 box *not* empty
							linkDelay();
							sendatcm();
							sendSmall();

							startrec = endrec;
						}
					}
				}
			}

			if ((link_status == L_NO_ERROR) && (totals <= emptyLen) && (zlinkErrorNo == L_NO_ERROR)
				&& (!doingDump))
			{
				byte_counter = 0;
				zlinkErrorNo = errLinkEmpty;
			}

			eraseEmptyFile(bonesFullName);
			if ((!doingDump) || recoveryF)
			{
				if (cbf.sysId == 1) eraseEmptyFile(textFullName);
				else eraseEmptyFile(textFullName);
			}
		}

		/// <summary>
		/// Sends the command frame, pulls all blocks and, for a non-dump run that got records,
		/// sends the closing frame. headF is set for sysId 2 under clearPW and for sysId 1 under
		/// clearPW with types 5 to 8. In recovery mode, a run that got no records reports
		/// errLinkEmpty.
		/// </summary>
		public void getThisIO(ushort cmd, string fPath, ref ushort records,
			ref string bonesFN, TextBox tbBox, ref NetTypes.IN_OUT_RECORD_TYPE[] recs)
		{

			makeFrame(cmd);
			send_this_frame();
			getBlks(cmd, tbBox, ref recs);

			if ((zlinkErrorNo == L_NO_ERROR) && (link_status == L_NO_ERROR) && (recsGotNum > 0))
			{
				if ((zlinkErrorNo == L_NO_ERROR) && (!doingDump))
				{

					if (cbf.clearPW)
					{
						if (cbf.sysId == 1)
						{
							if ((ioRecType == 5) || (ioRecType == 6) || (ioRecType == 7) || (ioRecType == 8))
								ignoreClear(cmd, true);

							else ignoreClear(cmd, false);
						}
						else ignoreClear(cmd, true);
					}
					else ignoreClear(cmd, false);
				}
			}
			else if ((zlinkErrorNo == L_NO_ERROR) && (link_status == L_NO_ERROR) && (recsGotNum == 0)
				&& recoveryF)
				zlinkErrorNo = errLinkEmpty;

			if (link_status == L_NO_ERROR)
			{
			}

		}

		/// <summary>
		/// Normalises blkLen before the transfer: below 20 becomes 100, above 9996 becomes 9996,
		/// and other values round up to a multiple of 4, so 101 becomes 104. T_PHONE is then capped
		/// at 930 and viaF 1 at 1800. Returns zlinkErrorNo when the link is fine, otherwise
		/// link_status.
		/// </summary>
		public short getAdvancedData(ushort cmd, string fPath, ref ushort records,
			ref string bonesFN, TextBox tbBox, ref NetTypes.IN_OUT_RECORD_TYPE[] recs)
		{

			recsGotNum = 0; // zeroize

			recoveryRecs = 0;

			if (cbf.blkLen < 20) cbf.blkLen = 100;

			ushort us;
			if (cbf.blkLen > 9996)
			{
				cbf.blkLen = 9996;
			}
			else
			{
				us = (ushort)((cbf.blkLen) % 4);
				if (us != 0) cbf.blkLen += (ushort)(4 - us);
			}

			if (cbf.chType == T_PHONE)
			{
				if (cbf.blkLen > 930) cbf.blkLen = 930;

			}
			else
			{
				if (cbf.blkLen > 9996)
				{
					cbf.blkLen = 9996;
				}
				else
				{
					us = (byte)((cbf.blkLen) % 4);
					if (us != 0) cbf.blkLen += (ushort)(4 - us);
				}
			}


			if ((cbf.viaF == 1) && (cbf.blkLen > 1800)) cbf.blkLen = 1800; // for rpt

			getThisIO(cmd, fPath, ref records, ref bonesFN, tbBox, ref recs);
			if (link_status == L_NO_ERROR) return zlinkErrorNo;
			else return link_status;
		}

		/// <summary>
		/// Dumps the device memory to a .p14 file using command 30 with getDataId 8 and doingDump
		/// set, passing nullRecs because nothing is decoded; the full file path is returned in
		/// bonesFN.
		/// </summary>
		public short get_pw1400_image(NetTypes.LINK_PARAMS_TYPE cbf0, string fPath,
			ref ushort records, ref string bonesFN, TextBox tbBox, uint gateNo)
		{
			short rslt = 0;
			cbf = cbf0;

			set_gateNumber(gateNo);

			rslt = open_bones_file(fPath, ".p14");
			if (rslt != L_NO_ERROR) return rslt;

			open_MEDIA();

			if (!setBaud(cbf.sysNo, NO_DTR)) { close_MEDIA(); return 1003; }
			if (!initConnect(cbf.sysNo, YES_DTR)) { close_MEDIA(); return 1003; }

			// doingDump stays true after this call until get_pw1400_IOs or a recovery entry point
			// resets it.
			doingDump = true;
			getDataId = 8;

			{
				rslt = getAdvancedData(30, fPath, ref records, ref bonesFN,
					tbBox, ref nullRecs);
				close_MEDIA();
				bonesFN = bonesFullName;
			}


			return rslt;
		}


		/************************/
		//	get_pw1400_IOs		//
		/************************/

		public short get_pw1400_IOs(NetTypes.LINK_PARAMS_TYPE cbf0, string fPath,
			ref ushort records, ref string bonesFN, TextBox tbBox, ref NetTypes.IN_OUT_RECORD_TYPE[] recs,
			uint gateNo)
		{
			short rslt = 0;
			cbf = cbf0;

			set_gateNumber(gateNo);

			rslt = open_bones_file(fPath, ".b14");
			if (rslt != L_NO_ERROR) return rslt;

			rslt = open_TEXT_file(fPath, true);
			if (rslt != L_NO_ERROR) return rslt;

			open_MEDIA();

			if (!setBaud(cbf.sysNo, NO_DTR)) { close_MEDIA(); return 1003; }
			if (!initConnect(cbf.sysNo, YES_DTR)) { close_MEDIA(); return 1003; }

			recoveryF = false;
			blkGotF = 0;
			doingDump = false;
			getDataId = 0;
			{
				rslt = getAdvancedData(30, fPath, ref records,
					ref bonesFN, tbBox, ref recs);
				close_MEDIA();
				bonesFN = bonesFullName;
				records = recsGotNum;
			}


			return rslt;
		}

		/// <summary>
		/// Sends command 41, whose frame carries the packed date range built by makeFrame, and
		/// stores the returned records like a normal download with recoveryF false.
		/// </summary>
		public short recover_pw1400_IOs(NetTypes.LINK_PARAMS_TYPE cbf0, string fPath, NetTypes.DATE_TYPE fromDate, NetTypes.DATE_TYPE toDate, ref ushort records,
			ref string bonesFN, TextBox tbBox, ref NetTypes.IN_OUT_RECORD_TYPE[] recs, uint gateNo)
		{
			short rslt = 0;
			cbf = cbf0;

			{
				set_gateNumber(gateNo);

				recoverSDate = fromDate;
				recoverEDate = toDate;

				if (cbf0.dateType == H_DATE_TYPE)
				{
					recoverSDate = solar_to_christ(recoverSDate);
					recoverEDate = solar_to_christ(recoverEDate);
				}

				rc_sDate = packDate(recoverSDate);
				rc_eDate = packDate(recoverEDate);

				recoveryF = false;

				rslt = open_bones_file(fPath, ".b14");
				if (rslt != L_NO_ERROR) return rslt;
				rslt = open_TEXT_file(fPath, true);
				if (rslt != L_NO_ERROR) return rslt;

				open_MEDIA();

				if (!setBaud(cbf.sysNo, NO_DTR)) { close_MEDIA(); return 1003; }
				if (!initConnect(cbf.sysNo, YES_DTR)) { close_MEDIA(); return 1003; }

				blkGotF = 0;
				doingDump = false;
				getDataId = 0;
				{
					rslt = getAdvancedData(41, fPath, ref records, ref bonesFN, tbBox, ref recs);
					close_MEDIA();
					bonesFN = bonesFullName;
					records = recsGotNum;
				}


			}


			return rslt;
		}

		/// <summary>
		/// Takes the 16-bit little-endian length at RX_index + 3, removes the header and the prefix
		/// of RX_buf[RX_index + 2] bytes, and returns 2012 unless the rest equals len.
		/// </summary>
		private short check_len_correct(ushort len)
		{

			ushort pureLen = RX_buf[RX_index + 2];
			ushort x = (ushort)(RX_buf[RX_index + 4] * 256 + RX_buf[RX_index + 3]);
			x -= (ushort)(RX_index + 14 + 2 + pureLen);
			if (x != len) return 2012;
			return L_NO_ERROR;
		}

		/// <summary>
		/// Requests the day table with command 15, sub-command 5, and the days count, raising
		/// cbf.timeout to 12000 for that exchange and restoring it afterwards. The reply gives
		/// start and end pointers and the record type, which sets pw1410_ioRec_len to 14 or 20;
		/// other types keep the previous length. The table is then read in blocks with sub-command
		/// 9, and END is sent only on success.
		/// </summary>
		private bool get_days_table(byte days)
		{
			ushort x, j, i;
			uint qtr;
			ushort y, z;
			short rslt = -1;

			short zix = 0;
			ushort to;
			to = cbf.timeout;
			cbf.timeout = 12000;
			ushort txlen = 2;
			frame_B_header(ref zix, (short)txlen, 15, 1);
			TX_buf[zix] = 5;
			TX_buf[zix + 1] = days;
			i = new_get_sum((short)txlen);
			put_checkSum((short)(zix + 2), i);

			send_this_frame();
			RETRY_get_PW_ack(false, cbf.maxRetry, 15, 5, 0x01);

			cbf.timeout = to;

			if (link_status != L_NO_ERROR) return false;

			System.Threading.Thread.Sleep(500);
			uint fromPtr = get_frame_buffer_long((byte)(RX_index + 15));
			uint toPtr = get_frame_buffer_long((byte)(RX_index + 19));
			pw1410_ioRec_type = RX_buf[(byte)(RX_index + 23)];

			if (pw1410_ioRec_type == 14) pw1410_ioRec_len = 14;
			else if (pw1410_ioRec_type == 15) pw1410_ioRec_len = 20;

			uint remain = toPtr - fromPtr;

			ushort blkNo = (ushort)(remain / cbf.blkLen);
			ushort blkLenLen = (ushort)(remain % cbf.blkLen);
			if (blkLenLen > 0) blkNo++;

			qtr = fromPtr;
			ushort k = 0;
			for (x = 1; x <= blkNo; x++)
			{
				if (x == blkNo) y = blkLenLen;
				else y = cbf.blkLen;
				rslt = request_pw1410_data_frame(9, x, qtr, ref y);

				if ((rslt == 0) && (RX_hdr.errNo != 0)) rslt = RX_hdr.errNo;
				// Blocks that would run past daysTable or past RX_buf end the read with 1008.
				if ((rslt == 0) && (k + y > daysTable.Length)) rslt = 1008;

				if (rslt == 0)
				{
					z = (ushort)(RX_index + 1 + 14);
					z += RX_buf[z];

					if (z + y > RX_buf.Length)
					{
						rslt = 1008;
						break;
					}

					for (j = 0; j < y; j++) daysTable[k + j] = RX_buf[z + j];
					k += y;
					qtr += y;

				}
				else
				{
					break;
				}
			}
			if (rslt == 0)
			{
				send_pw1410_END_command(0, 7, 0x9);
				return true;
			}
			else return false;
		}

		/// <summary>
		/// Reads four bytes little-endian; 0x10, 0x27, 0x00, 0x00 gives 10000.
		/// </summary>
		public uint get_buffer_long(byte[] buf, ushort ix)
		{
			uint i, j, k, l;
			l = buf[ix];
			k = buf[ix + 1];
			k <<= 8;
			j = buf[ix + 2];
			j <<= 16;
			i = buf[ix + 3];
			i <<= 24;

			return (uint)(i + j + k + l);
		}

		/// <summary>
		/// Reads azPtr..taPtr from the device and keeps only records that pass
		/// good_recovery_record, storing them like recovery mode in get_pw1410_image. zTotals
		/// counts bytes read and the box shows records kept.
		/// </summary>
		private short get_this_day(uint azPtr, uint taPtr, ref uint zTotals, TextBox tbBox, ref NetTypes.IN_OUT_RECORD_TYPE[] recs)
		{
			uint remain, qtr;
			ushort x, y, blkNo, blkLenLen, len;
			short rslt = -1;
			ushort ndx = 0;

			// Rounds blkLen down to whole records for the record length found by get_days_table.
			cbf.blkLen = (ushort)((cbf.blkLen / pw1410_ioRec_len) * pw1410_ioRec_len);


			remain = taPtr - azPtr;

			blkNo = (ushort)(remain / cbf.blkLen);
			blkLenLen = (ushort)(remain % cbf.blkLen);
			if (blkLenLen > 0) blkNo++;

			qtr = azPtr;

			for (x = 1; x <= blkNo; x++)
			{
				if (x == blkNo) len = blkLenLen;
				else len = cbf.blkLen;

				rslt = request_pw1410_data_frame(4, x, qtr, ref len);

				if ((rslt == 0) && (RX_hdr.errNo != 0)) rslt = RX_hdr.errNo;
				if ((rslt == 0) && (RX_hdr.dataLen != (len + 10))) rslt = 1008;

				if (rslt == 0)
				{

					y = (ushort)(RX_index + 1 + 14);
					y += RX_buf[y];

					ushort z;
					ushort zmax = (ushort)(len / pw1410_ioRec_len);
					for (z = 0; z < zmax; z++)
					{
						ndx = (ushort)(y + z * pw1410_ioRec_len);
						if (good_recovery_record(ndx))
						{
							if (recoveryRecs == 0) rslt = write_IN_bones(1, ndx,
								   pw1410_ioRec_len);
							else rslt = write_IN_bones(2, ndx, pw1410_ioRec_len);
							if (rslt == 0) rslt = save_pw1410_text(ndx, 1, ref recs, recoveryRecs, true);
							if (rslt != 0)
							{
								break;
							}
							recoveryRecs++;
						}
					}


					zTotals += len;
					tbBox.Text = Convert.ToString(recoveryRecs);
					tbBox.Refresh();

					qtr += len;
				}
				else
				{
					break;
				}
			}
			if (cbf.chType == T_PHONE) System.Threading.Thread.Sleep(30);
			if (rslt == 0)
			{
			}

			return rslt;
		}
		/// <summary>
		/// Requires firmware version 90 week 32 or later, otherwise returns 2010, then loads the
		/// day table, returning 2011 on failure. Only entries whose date lies in rc_sDate..rc_eDate
		/// are fetched. rslt starts as errLinkEmpty, so no matching day returns that code, and END
		/// is sent only when the last result is 0.
		/// </summary>
		public short NEW_recoverIOs(string fPath, ref ushort records, ref string bonesFN,
			TextBox tbBox, ref NetTypes.IN_OUT_RECORD_TYPE[] recs, byte validDays)
		{
			uint totals = 0;
			ushort x;
			ushort records1;
			uint daza, before;
			short rslt = -1;

			if ((sw_ver_YY < 90) || ((sw_ver_YY == 90) && (sw_ver_WK < 32))) return 2010;
			recoveryRecs = 0;
			totals = 0;

			daysTable = new byte[11000];
			System.Threading.Thread.Sleep(200);
			set_blkLen();
			if (!get_days_table(validDays)) return 2011;

			System.Threading.Thread.Sleep(200);
			// A table without the 0x60 marker or with zero entries returns errLinkEmpty before any
			// file is created.
			if (daysTable[0] != 0x60) return errLinkEmpty;
			records1 = (ushort)(daysTable[2] * 256 + daysTable[1]);
			if (records1 == 0) return errLinkEmpty;

			rslt = open_bones_file(fPath, ".p14");
			if (rslt != L_NO_ERROR) return rslt;
			rslt = open_TEXT_file(fPath, true);
			if (rslt != L_NO_ERROR) return rslt;

			rslt = errLinkEmpty;

			ushort y = 6, z;


			for (x = 0; x < records1; x++)
			{
				// Stops before an entry would reach past the end of daysTable.
				if (y + 10 > daysTable.Length) break;
				ushort q = (ushort)(daysTable[y + 1] * 256 + daysTable[y]);
				if ((q >= rc_sDate) && (q <= rc_eDate))
				{
					z = (ushort)(y + 2);
					daza = get_buffer_long(daysTable, z);

					z = (ushort)(y + 6);
					before = get_buffer_long(daysTable, z);

					rslt = get_this_day(daza, before, ref totals, tbBox, ref recs);

					if (rslt != 0)
					{
						break;
					}

				}
				y += 10;
			}
			if (rslt == 0) send_pw1410_END_command(0, 7, 0x4);

			bonesFN = bonesFullName;
			records = recoveryRecs;
			return rslt;
		}


		/// <summary>
		/// Connects, reads status, sets the packed date range used by NEW_recoverIOs, runs it and
		/// closes the media; connection failures return 1003.
		/// </summary>
		public short NEW_recover_IOs(NetTypes.LINK_PARAMS_TYPE cbf0, string fPath, NetTypes.DATE_TYPE fromDate, NetTypes.DATE_TYPE toDate, ref ushort records,
			ref string bonesFN, TextBox tbBox, ref NetTypes.IN_OUT_RECORD_TYPE[] recs, uint gateNo, byte validDays)
		{
			short rslt = 0;
			cbf = cbf0;

			open_MEDIA();
			if (!setBaud(cbf.sysNo, NO_DTR))
			{
				close_MEDIA();
				return 1003;
			}
			if (!initConnect(cbf.sysNo, YES_DTR))
			{
				close_MEDIA();
				return 1003;
			}

			rslt = get_pw1410_NEW_status();
			if (rslt != L_NO_ERROR)
			{
				close_MEDIA();
				return rslt;
			}

			set_gateNumber(gateNo);

			recoverSDate = fromDate;
			recoverEDate = toDate;

			if (cbf0.dateType == H_DATE_TYPE)
			{
				recoverSDate = solar_to_christ(recoverSDate);
				recoverEDate = solar_to_christ(recoverEDate);
			}

			rc_sDate = packDate(recoverSDate);
			rc_eDate = packDate(recoverEDate);

			recoveryF = false;

			blkGotF = 0;
			doingDump = false;

			getDataId = 0;
			{
				rslt = NEW_recoverIOs(fPath, ref records,
					ref bonesFN, tbBox, ref recs, validDays);
				close_MEDIA();
			}

			return rslt;
		}

		/// <summary>
		/// Converts an existing binary file offline, with no link traffic, into text lines and
		/// recs. It reads the 16-byte header, accepts format ids 10 and 50, and takes the record
		/// length from the type byte. (flen - 16) / length whole records are processed; a 296-byte
		/// file of 14-byte records gives 20, and a trailing partial record is ignored.
		/// </summary>
		public short convertCoolDiskRecords(NetTypes.LINK_PARAMS_TYPE cbf0, string fPath, string fName,
		ref ushort records, TextBox tbBox, ref NetTypes.IN_OUT_RECORD_TYPE[] recs)
		{
			byte[] hdr = new byte[16];

			short rslt = L_NO_ERROR;

			cbf = cbf0;

			bonesFileName = fName;
			bonesFullName = fPath + fName;
			records = 0;


			try
			{
				fileStream = new FileStream(bonesFullName, FileMode.Open, FileAccess.Read);
				binReader = new BinaryReader(fileStream);

			}
			catch
			{
				return 1006;
			}

			if (rslt != L_NO_ERROR)
			{
				return rslt;
			}

			int flen = (int)fileStream.Length;
			if (flen < 16)
			{
				binReader.Close();
				fileStream.Close();
				return 2014;

			}


			ushort us;
			int y;
			for (y = 0; y < 16; y++) hdr[y] = binReader.ReadByte();

			switch (hdr[7]) // protocol
			{
				case 10: break; // pw500
				case 50: break; // jet500
				default:
					binReader.Close();
					fileStream.Close();
					return 2016; //unknown recLen;
			}

			switch (hdr[0])
			{ // event record type
				case rcType14: pw1410_ioRec_len = 14; break; // pw1410type form format 1
				case J_RC_TYPE15:
				case 20: pw1410_ioRec_len = 20; break; // pw1410type form format 2
				default:
					binReader.Close();
					fileStream.Close();
					return 2016; //unknown ioRecType;
			}

			int fRecs = (int)((flen - 16) / pw1410_ioRec_len);

			if (fRecs == 0)
			{
				binReader.Close();
				fileStream.Close();

				return 2015;
			}

			// Keeps textWriter open for the whole loop so each line is written without reopening
			// the file.
			rslt = open_TEXT_file(fPath, false);

			if (rslt != L_NO_ERROR)
			{
				binReader.Close();
				fileStream.Close();
				return rslt;
			}

			records = 0;
			rc_sDate = 0;
			// The range 0..0xffff accepts any date, so only the checksum decides which records are
			// kept.
			rc_eDate = 0xffff;

			us = 0;

			rslt = L_NO_ERROR;
			for (y = 0; y < fRecs; y++)
			{
				int b;
				// Each record is loaded at the start of RX_buf, so us stays 0 as its offset.
				for (b = 0; b < pw1410_ioRec_len; b++) RX_buf[b] = binReader.ReadByte();

				if (good_recovery_record(us))
				{
					rslt = save_pw1410_text(us, 1, ref recs, records, false);
					if (rslt != 0)
					{
						break;
					}
					records++;
				}
			}

			binReader.Close();
			fileStream.Close();

			// textWriter was opened only when a text format is set, so it is closed only in that
			// case.
			if (cbf.textFormat != TEXT_FMT_NONE)
			{
				textWriter.Close();
				textFileStream.Close();
			}
			return rslt;
		}
	}
}
