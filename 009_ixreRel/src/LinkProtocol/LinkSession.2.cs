/*
 * Decodes one fixed-layout record from the shared Buffer at a given offset into session fields,
 * then copies those fields into an IN_OUT_RECORD_TYPE array entry. ReadRecord picks the short or
 * long layout by sysId. The fields are the only link between reading and writing, so WriteRecord
 * must follow a successful ReadRecord for the same record.
 */
using System;

using ixreRel;

namespace LinkProtocol
{
	internal partial class LinkSession : BlockTransfer.DateCodec
	{
		/// <summary>
		/// Returns false when the checksum test fails; otherwise it fills the header fields and
		/// returns true.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private bool ReadFirstSegment(ushort offset)
		{
			byte[] buffer = (byte[])Buffer;

			// With feature 464 off, the record's last byte must equal the sum of the bytes before
			// it, wrapping at 256. An all-zero record would pass that test with a sum of 0, so the
			// OR check rejects it.
			if (!FeatureFlags.FeatureFlags.IsFeatureEnabled(464))
			{
				byte checksum = 0;
				byte combined = 0;
				for (short i = 0; i < ModeCode - 1; i++)
				{
					checksum += buffer[offset + i];
					combined |= buffer[offset + i];
				}

				if (checksum != buffer[offset + ModeCode - 1])
				{
					return false;
				}
				if (combined == 0)
				{
					return false;
				}

				SourceKind = 1;
				RsadwLqn3B = 0;
				// Little-endian: bytes 0x34, 0x12 give 0x1234.
				ushort rawDate = (ushort)(buffer[offset + 1] * 256 + buffer[offset]);
				DecodeDate(rawDate, ref RecordDate);
			}

			IoType = buffer[offset + 2];
			// Little-endian over bytes 3 to 6: 0x78, 0x56, 0x34, 0x12 give 0x12345678.
			CardNumber = buffer[offset + 6] * 256u * 256u * 256u + buffer[offset + 5] * 256u * 256u + buffer[offset + 4] * 256u + buffer[offset + 3];
			RsadwLqn3B = (byte)(buffer[offset + 8] & 0xF);
			// Hours come from the low 5 bits of byte 9 and minutes from the low 6 bits of byte 10,
			// so 0x0E and 0x1E give 14 * 60 + 30 = 870.
			TotalMinutes = (ushort)((buffer[offset + 9] & 31) * 60 + (buffer[offset + 10] & 63));
			S1ldIvorUB = (byte)(buffer[offset + 11] & 0x3F);

			// Bit 6 of byte 9 sets SourceKind to 2 and also lands in Flags through the shift
			// below.
			if ((buffer[offset + 9] & 0x40) == 0x40)
			{
				SourceKind = 2;
			}

			// Bits 5 to 7 of byte 9 give Flags 0 to 7, and the top bits of bytes 10 and 11 add 8
			// and 16.
			Flags = (byte)((buffer[offset + 9] >> 5) & 7);
			if ((buffer[offset + 10] & 0x80) == 0x80)
			{
				Flags |= 8;
			}
			if ((buffer[offset + 11] & 0x80) == 0x80)
			{
				Flags |= 16;
			}

			return true;
		}

		/// <summary>
		/// Uses the same checks and header layout as ReadFirstSegment, plus fields in bytes 12 to
		/// 24. With feature 468 on, the checksum and the header bytes 0 to 11 are skipped, and
		/// those fields keep their earlier values.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private bool ReadSecondSegment(ushort offset)
		{
			byte[] buffer = (byte[])Buffer;

			if (!FeatureFlags.FeatureFlags.IsFeatureEnabled(468))
			{
				byte checksum = 0;
				byte combined = 0;
				for (short i = 0; i < ModeCode - 1; i++)
				{
					checksum += buffer[offset + i];
					combined |= buffer[offset + i];
				}

				if (checksum != buffer[offset + ModeCode - 1])
				{
					return false;
				}
				if (combined == 0)
				{
					return false;
				}

				SourceKind = 1;
				RsadwLqn3B = 0;
				ushort rawDate = (ushort)(buffer[offset + 1] * 256 + buffer[offset]);
				DecodeDate(rawDate, ref RecordDate);

				IoType = buffer[offset + 2];
				CardNumber = buffer[offset + 6] * 256u * 256u * 256u + buffer[offset + 5] * 256u * 256u + buffer[offset + 4] * 256u + buffer[offset + 3];
				RsadwLqn3B = (byte)(buffer[offset + 8] & 0xF);
				TotalMinutes = (ushort)((buffer[offset + 9] & 31) * 60 + (buffer[offset + 10] & 63));
				S1ldIvorUB = (byte)(buffer[offset + 11] & 0x3F);
			}

			if ((buffer[offset + 9] & 0x40) == 0x40)
			{
				SourceKind = 2;
			}

			Flags = (byte)((buffer[offset + 9] >> 5) & 7);
			if ((buffer[offset + 10] & 0x80) == 0x80)
			{
				Flags |= 8;
			}
			if ((buffer[offset + 11] & 0x80) == 0x80)
			{
				Flags |= 16;
			}

			// Two-byte values put the low byte first.
			WSIdxWEZ9N = (ushort)(buffer[offset + 13] * 256 + buffer[offset + 12]);
			Category = buffer[offset + 14];
			FoodCode = (ushort)(buffer[offset + 16] * 256 + buffer[offset + 15]);
			FoodCount = buffer[offset + 17];
			Desert1 = buffer[offset + 18];
			Desert2 = buffer[offset + 19];
			Desert3 = buffer[offset + 20];
			Desert4 = buffer[offset + 21];
			Desert5 = buffer[offset + 22];
			Oynd1Q9CAf = buffer[offset + 23];
			Desert7 = buffer[offset + 24];

			return true;
		}

		/// <summary>
		/// sysId 1 selects the short layout; every other value selects the long one.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private bool ReadRecord(ushort offset)
		{
			if (((NetTypes.LINK_PARAMS_TYPE)LinkParams).sysId != 1)
			{
				return ReadSecondSegment(offset);
			}
			return ReadFirstSegment(offset);
		}

		/// <summary>
		/// Returns 0, or 2013 if anything throws, for example an index past the array end or
		/// LinkParams not being that type.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private short WriteRecord(ref NetTypes.IN_OUT_RECORD_TYPE[] records, ushort index)
		{
			short result = 0;
			try
			{
				records[index].cardNo = CardNumber;

				// dateType 1 stores the date converted by EncodeDate; any other value stores
				// RecordDate as decoded.
				if (((NetTypes.LINK_PARAMS_TYPE)LinkParams).dateType != 1)
				{
					records[index].xDate = RecordDate;
				}
				else
				{
					records[index].xDate = EncodeDate(RecordDate);
				}

				// 870 minutes gives hh 14 and mn 30.
				records[index].hh = (byte)(TotalMinutes / 60);
				records[index].mn = (byte)(TotalMinutes % 60);
				records[index].ss = S1ldIvorUB;
				records[index].ioType = IoType;
				records[index].almosana = RsadwLqn3B;
				records[index].flags = Flags;

				// Only sysId 2 copies the meal fields; vadeNo repeats ioType.
				if (((NetTypes.LINK_PARAMS_TYPE)LinkParams).sysId == 2)
				{
					records[index].vadeNo = records[index].ioType;
					records[index].ticket_snr = WSIdxWEZ9N;
					records[index].foodCode = FoodCode;
					records[index].foodNos = FoodCount;
					records[index].desert1 = Desert1;
					records[index].desert2 = Desert2;
					records[index].desert3 = Desert3;
					records[index].desert4 = Desert4;
					records[index].desert5 = Desert5;
					records[index].desert6 = Oynd1Q9CAf;
					records[index].desert7 = Desert7;
				}

				result = 0;
			}
			catch
			{
				result = 2013;
			}
			return result;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void SetCardNumber(uint value)
		{
			MaxLatency = value;
		}
	}
}
