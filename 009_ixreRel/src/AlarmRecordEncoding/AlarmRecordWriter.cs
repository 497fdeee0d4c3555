/*
 * Encodes an array of alarm records into the shared Buffer2 transmit buffer, in one of two
 * layouts, and sends it as a frame of type 32. SendAlarmRecords stores the link parameters and
 * runs link and channel checks. WriteRecords then picks the compact record list or the fixed
 * weekly table, depending on IsSupportedHardware. Each writer builds a header, fills the payload
 * after the offset the header step returns, and appends a checksum. The sender then flushes the
 * buffer, parses the reply and shuts down. Both writers read records[0], so the array must not be
 * empty.
 */
using System.Runtime.CompilerServices;
using ixreRel.NetTypes;

namespace AlarmRecordEncoding
{
	internal partial class AlarmRecordWriter : BlockTransfer.DateCodec
	{
		private const ushort FrameType = 32;

		private const byte RecordSize = 5;

		private const byte FlagOffset = 12;

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void WriteRecordList(ALARM_RECORD_TYPE[] records)
		{
			if (FeatureFlags.FeatureFlags.IsFeatureEnabled(208))
			{
				return;
			}
			ushort count = (ushort)records.Length;
			// The payload is a 4-byte header plus 5 bytes per record, so three records give 4 + 15
			// = 19.
			short length = (short)(4 + count * RecordSize);
			short offset = 0;
			BuildHeader2(ref offset, length, FrameType, 1);
			((byte[])Buffer2)[BaseOffset + FlagOffset] = 1;
			((byte[])Buffer2)[offset] = 96;
			((byte[])Buffer2)[offset + 1] = 97;
			((byte[])Buffer2)[offset + 2] = (byte)(count % 256);
			((byte[])Buffer2)[offset + 3] = (byte)(count / 256);
			// When the first record has day 0, the marker and count bytes are zeroed, but the
			// records are still written after them.
			if (records[0].dayOfWeek == 0)
			{
				((byte[])Buffer2)[offset] = 0;
				((byte[])Buffer2)[offset + 1] = 0;
				((byte[])Buffer2)[offset + 2] = 0;
				((byte[])Buffer2)[offset + 3] = 0;
			}
			for (ushort index = 0; index < count; index++)
			{
				// Each record is its day, then start and len as little-endian 16-bit values;
				// record 2 begins at offset + 14.
				int position = offset + 4 + index * RecordSize;
				((byte[])Buffer2)[position] = records[index].dayOfWeek;
				((byte[])Buffer2)[position + 1] = (byte)(records[index].start % 256);
				((byte[])Buffer2)[position + 2] = (byte)(records[index].start / 256);
				((byte[])Buffer2)[position + 3] = (byte)(records[index].len % 256);
				((byte[])Buffer2)[position + 4] = (byte)(records[index].len / 256);
			}
			offset += length;
			ushort checksum = ComputeChecksum2(length);
			WriteUInt16(offset, checksum);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void WriteWeeklyTable(ALARM_RECORD_TYPE[] records)
		{
			if (FeatureFlags.FeatureFlags.IsFeatureEnabled(212))
			{
				return;
			}
			short offset = 0;
			// Scratch layout is 2 header bytes, then 7 day rows of 10 five-byte slots at 2 + day *
			// 50 + slot * 5.
			byte[] table = new byte[400];
			ushort count = (ushort)records.Length;
			if (records[0].dayOfWeek != 0)
			{
				table[0] = 18;
				table[1] = 52;
			}
			else
			{
				table[0] = 0;
				table[1] = 0;
			}
			for (ushort index = 0; index < 70; index++)
			{
				table[2 + index * RecordSize] = 0;
				table[2 + index * RecordSize + 1] = 0;
				table[2 + index * RecordSize + 2] = 0;
				table[2 + index * RecordSize + 3] = 0;
				table[2 + index * RecordSize + 4] = 0;
			}
			byte slot = 0;
			byte lastDay = 0;
			for (ushort index = 0; index < count; index++)
			{
				if (records[index].dayOfWeek == 0)
				{
					continue;
				}
				byte day = 0;
				// Day 7 maps to row 0, so it is emitted first. Slots restart whenever the day
				// changes, so records for one day must be adjacent or a later run overwrites
				// earlier slots. Records beyond ten per day are dropped.
				if (records[index].dayOfWeek != 7)
				{
					day = records[index].dayOfWeek;
				}
				if (day != lastDay)
				{
					lastDay = day;
					slot = 0;
				}
				if (slot >= 10)
				{
					continue;
				}
				short entryOffset = (short)(2 + day * 50 + slot * RecordSize);
				// start 495 and len 5430 store 8, 15 and then 1, 30, 30.
				table[entryOffset] = (byte)(records[index].start / 60);
				table[entryOffset + 1] = (byte)(records[index].start % 60);
				ushort remainder = (ushort)(records[index].len % 3600);
				table[entryOffset + 2] = (byte)(records[index].len / 3600);
				table[entryOffset + 3] = (byte)(remainder / 60);
				table[entryOffset + 4] = (byte)(remainder % 60);
				slot++;
			}
			// 282 is 2 header bytes plus 140 bytes of start words plus 140 bytes of length words.
			short length = 282;
			WriteFrame(FrameType, length, ref offset);
			short tablePosition = 0;
			((byte[])Buffer2)[offset] = table[tablePosition];
			((byte[])Buffer2)[offset + 1] = table[tablePosition + 1];
			tablePosition += 2;
			for (ushort day = 1; day <= 7; day++)
			{
				for (byte entry = 1; entry <= 10; entry++)
				{
					ushort minutes = (ushort)(table[tablePosition] * 60 + table[tablePosition + 1]);
					// Big-endian word with the low five bits of the seconds on top plus the start
					// minute; 8:15 with 30 seconds gives 61440 + 495 = 61935, sent as 241, 239.
					// Minute 0 is sent as 1500, and 1440 adds nothing.
					ushort value = (ushort)(table[tablePosition + 4] << 11 & 63488);
					if (minutes == 0)
					{
						value += 1500;
					}
					else if (minutes != 1440)
					{
						value += minutes;
					}
					int target = offset + 2 + (day - 1) * 20 + (entry - 1) * 2;
					((byte[])Buffer2)[target] = (byte)(value / 256);
					((byte[])Buffer2)[target + 1] = (byte)(value % 256);
					tablePosition += 5;
				}
			}
			tablePosition = 2;
			for (ushort day = 1; day <= 7; day++)
			{
				for (byte entry = 1; entry <= 10; entry++)
				{
					byte high = 0;
					// The sixth bit of the seconds, lost from the start word, becomes the high bit
					// here, above the length hours.
					if (!(table[tablePosition + 4] < 32))
					{
						high = 128;
					}
					high += table[tablePosition + 2];
					int target = offset + 2 + 140 + (day - 1) * 20 + (entry - 1) * 2;
					((byte[])Buffer2)[target] = high;
					((byte[])Buffer2)[target + 1] = table[tablePosition + 3];
					tablePosition += 5;
				}
			}
			// The checksum is taken before offset advances past the payload, then written
			// big-endian and followed by two 255 bytes.
			ushort checksum = ComputeChecksum(length);
			offset += length;
			((byte[])Buffer2)[offset] = (byte)(checksum / 256);
			((byte[])Buffer2)[offset + 1] = (byte)(checksum % 256);
			((byte[])Buffer2)[offset + 2] = 255;
			((byte[])Buffer2)[offset + 3] = 255;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void WriteRecords(ALARM_RECORD_TYPE[] records)
		{
			if (!IsSupportedHardware())
			{
				WriteWeeklyTable(records);
			}
			else
			{
				WriteRecordList(records);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public short SendAlarmRecords(LINK_PARAMS_TYPE linkParams, ALARM_RECORD_TYPE[] records)
		{
			if (FeatureFlags.FeatureFlags.IsFeatureEnabled(216))
			{
				return 1003;
			}
			// Stored first because the checks below read it back.
			LinkParams = linkParams;
			if (!IsLinkReady())
			{
				return 2017;
			}
			if (!CheckLinkParams(((LINK_PARAMS_TYPE)LinkParams).sysNo, false))
			{
				return 1003;
			}
			if (!CheckChannelType(((LINK_PARAMS_TYPE)LinkParams).sysNo, true))
			{
				return 1003;
			}
			WriteRecords(records);
			SendPending();
			// The method returns whatever StatusCode holds after the reply is parsed and the link
			// shut down.
			ParseResponseFrame(true, ((LINK_PARAMS_TYPE)LinkParams).maxRetry, FrameType, 0, 1);
			Shutdown();
			return StatusCode;
		}
	}
}
