/*
 * Decodes one fixed-layout binary record from the shared Buffer into session fields, then copies
 * those fields into a caller-supplied record array. ParseRecord runs first and picks a basic or an
 * extended decoder by the link's sysId. FillRecord then reads the same fields the decoder left
 * behind, so the two calls must be paired in order for each record. When a feature flag is set,
 * the decoders skip the checksum check, and some fields keep whatever the previous record set.
 */
using System;
#pragma warning disable
namespace LinkRecords
{
    partial class LinkSession : App.Framing.FrameEncoder
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        bool ReadFlagsSection(ushort offset)
        {
            short index;
            byte sum;
            ushort dateWord;
            byte orBits;
            bool result;
            // Without feature 464 the record must pass a checksum: the first StateCode-1 bytes,
            // summed with byte wraparound, must equal the byte at StateCode-1. For example, with
            // StateCode 4 and bytes 0x10, 0x20, 0xF5, the sum 0x125 wraps to 0x25. With the
            // feature set, Mode and the date are not reset here and keep their earlier values.
            if (!FeatureFlags.FeatureFlags.HasFeature(464))
            {
                sum = 0;
                orBits = 0;
                for (index = 0; index < StateCode - 1; index++)
                {
                    sum += ((byte[])Buffer)[offset + index];
                    orBits |= ((byte[])Buffer)[offset + index];
                }
                if (sum != ((byte[])Buffer)[offset + StateCode - 1])
                {
                    result = false;
                    return result;
                }
                // A record whose checked bytes are all zero is rejected even though its checksum
                // of 0 matches.
                if (orBits == 0)
                {
                    result = false;
                    return result;
                }
                Mode = 1;
                SpecialCode = 0;
                // The date word is little-endian: byte 1 is the high byte.
                dateWord = (ushort)((((byte[])Buffer)[offset + 1] * 256) + ((byte[])Buffer)[offset]);
                UnpackDate(dateWord, ref recordDate);
            }
            IoType = ((byte[])Buffer)[offset + 2];
            // Bytes 3 to 6 hold the card number, least significant byte first.
            CardNumber = (uint)((((byte[])Buffer)[offset + 6] * 256 * 256 * 256) + (((byte[])Buffer)[offset + 5] * 256 * 256) + (((byte[])Buffer)[offset + 4] * 256) + ((byte[])Buffer)[offset + 3]);
            SpecialCode = (byte)(((byte[])Buffer)[offset + 8] & 0x0F);
            // Stored as minutes since midnight, taking the hour from the low 5 bits of byte 9 and
            // the minute from the low 6 bits of byte 10. For example, 0x2E and 0x1E give 14*60+30
            // = 870, which FillRecord splits back into 14:30.
            TimeOfDay = (ushort)((((byte[])Buffer)[offset + 9] & 31) * 60 + (((byte[])Buffer)[offset + 10] & 63));
            SlotState = (byte)(((byte[])Buffer)[offset + 11] & 0x3F);
            if ((((byte[])Buffer)[offset + 9] & 64) == 64)
                Mode = 2;
            // Bits 5 to 7 of byte 9 give Flags values 0 to 7. Bit 6 therefore counts both here and
            // in Mode 2 above. The top bits of bytes 10 and 11 then add 8 and 16.
            Flags = (byte)((((byte[])Buffer)[offset + 9] >> 5) & 7);
            if ((((byte[])Buffer)[offset + 10] & 128) == 128)
                Flags |= 8;
            if ((((byte[])Buffer)[offset + 11] & 128) == 128)
                Flags |= 16;
            result = true;
            return result;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        bool ReadExtendedSection(ushort offset)
        {
            short index;
            byte sum;
            ushort dateWord;
            byte orBits;
            bool result;
            // Feature 468 gates both the checksum and the base fields, so with it set only Mode,
            // Flags and bytes 12 to 24 are refreshed.
            if (!FeatureFlags.FeatureFlags.HasFeature(468))
            {
                sum = 0;
                orBits = 0;
                for (index = 0; index < StateCode - 1; index++)
                {
                    sum += ((byte[])Buffer)[offset + index];
                    orBits |= ((byte[])Buffer)[offset + index];
                }
                if (sum != ((byte[])Buffer)[offset + StateCode - 1])
                {
                    result = false;
                    return result;
                }
                if (orBits == 0)
                {
                    result = false;
                    return result;
                }
                Mode = 1;
                SpecialCode = 0;
                dateWord = (ushort)((((byte[])Buffer)[offset + 1] * 256) + ((byte[])Buffer)[offset]);
                UnpackDate(dateWord, ref recordDate);
                IoType = ((byte[])Buffer)[offset + 2];
                CardNumber = (uint)((((byte[])Buffer)[offset + 6] * 256 * 256 * 256) + (((byte[])Buffer)[offset + 5] * 256 * 256) + (((byte[])Buffer)[offset + 4] * 256) + ((byte[])Buffer)[offset + 3]);
                SpecialCode = (byte)(((byte[])Buffer)[offset + 8] & 0x0F);
                TimeOfDay = (ushort)((((byte[])Buffer)[offset + 9] & 31) * 60 + (((byte[])Buffer)[offset + 10] & 63));
                SlotState = (byte)(((byte[])Buffer)[offset + 11] & 0x3F);
            }
            if ((((byte[])Buffer)[offset + 9] & 64) == 64)
                Mode = 2;
            Flags = (byte)((((byte[])Buffer)[offset + 9] >> 5) & 7);
            if ((((byte[])Buffer)[offset + 10] & 128) == 128)
                Flags |= 8;
            if ((((byte[])Buffer)[offset + 11] & 128) == 128)
                Flags |= 16;
            // TicketSnr (bytes 12 to 13) and FoodCode (bytes 15 to 16) are little-endian. The
            // seven single bytes after them go to Desert1 to Desert7.
            TicketSnr = (ushort)((((byte[])Buffer)[offset + 13] * 256) + ((byte[])Buffer)[offset + 12]);
            ExtraCode14 = ((byte[])Buffer)[offset + 14];
            FoodCode = (ushort)((((byte[])Buffer)[offset + 16] * 256) + ((byte[])Buffer)[offset + 15]);
            FoodNos = ((byte[])Buffer)[offset + 17];
            Desert1 = ((byte[])Buffer)[offset + 18];
            Desert2 = ((byte[])Buffer)[offset + 19];
            Desert3 = ((byte[])Buffer)[offset + 20];
            Desert4 = ((byte[])Buffer)[offset + 21];
            Desert5 = ((byte[])Buffer)[offset + 22];
            Desert6 = ((byte[])Buffer)[offset + 23];
            Desert7 = ((byte[])Buffer)[offset + 24];
            result = true;
            return result;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        bool ParseRecord(ushort offset)
        {
            bool result;
            // Every sysId other than 1 takes the extended layout. FillRecord, however, copies the
            // extended fields only for sysId 2.
            if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysId != 1)
                result = ReadExtendedSection(offset);
            else
                result = ReadFlagsSection(offset);
            return result;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        short FillRecord(ref ixreRel.NetTypes.IN_OUT_RECORD_TYPE[] records, ushort index)
        {
            short result;
            bool rawDate;
            try
            {
                records[index].ioType = IoType;
                records[index].ss = SlotState;
                records[index].flags = Flags;
                records[index].cardNo = CardNumber;
                // Undoes the minutes-since-midnight packing: 870 gives mn 30 and hh 14.
                records[index].mn = (byte)(TimeOfDay % 60);
                records[index].hh = (byte)(TimeOfDay / 60);
                records[index].almosana = SpecialCode;
                // A dateType of 1 passes the unpacked date through ResolveDate. Any other value
                // stores it as it is.
                rawDate = ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).dateType != 1;
                if (rawDate)
                    records[index].xDate = recordDate;
                else
                    records[index].xDate = ResolveDate(recordDate);
                if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysId == 2)
                {
                    // vadeNo receives the same byte as ioType.
                    records[index].vadeNo = records[index].ioType;
                    records[index].ticket_snr = TicketSnr;
                    records[index].foodCode = FoodCode;
                    records[index].foodNos = FoodNos;
                    records[index].desert1 = Desert1;
                    records[index].desert2 = Desert2;
                    records[index].desert3 = Desert3;
                    records[index].desert4 = Desert4;
                    records[index].desert5 = Desert5;
                    records[index].desert6 = Desert6;
                    records[index].desert7 = Desert7;
                }
                result = 0;
            }
            catch { result = 2013; }
            return result;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void StoreIndex(uint value)
        {
            // Stores the value as OverrideSerial and nothing else.
            OverrideSerial = value;
        }
    }
}
