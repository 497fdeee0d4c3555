/*
 * Parses a frame's header into session fields, picks a per-record byte size from the device type
 * and link system, then walks the frame's records, decoding each one and writing it into an in/out
 * record array. TransferRecords drives the flow: it takes the cursor that ParseHeaderFields leaves
 * behind, builds a record file, and hands off to ProcessInOutRecords, which calls
 * CheckLinkParameters and the decode methods for each record. Fields such as cursor, recordSize,
 * errorCode, waitSeconds and lastSequence carry state between these steps. A nonzero waitSeconds,
 * set to 62 on a failed check, is the signal that stops processing. Each method first checks a
 * feature flag and may return straight away.
 */
using System;
using App.Framing;
using static ixreRel.NetTypes;
using System.Runtime.CompilerServices;

namespace LinkRecords
{
    internal partial class LinkSession : FrameEncoder
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ParseHeaderFields()
        {
            // The whole parse only runs when feature 504 is present; otherwise every session field
            // is left as it was.
            if (!FeatureFlags.FeatureFlags.HasFeature(504))
            {
                return;
            }
            if (!VerifyChecksum())
            {
                return;
            }
            // A leading checksum value of zero means a device-type byte follows before the
            // remaining fields; any other value goes straight to the cursor.
            if (checksum == 0)
            {
                DeviceType = ReadTableByte();
                if (LinkState != 0)
                {
                    return;
                }
                if (!VerifyChecksum())
                {
                    return;
                }
            }
            // Each VerifyChecksum success leaves the next header value in checksum, so the order
            // of these three assignments follows the header layout.
            cursor = checksum;
            if (!VerifyChecksum())
            {
                return;
            }
            currentLimit = checksum;
            if (!VerifyChecksum())
            {
                return;
            }
            lastValue = checksum;
            dataBits = ReadTableByte();
            if (LinkState != 0)
            {
                return;
            }
            // Removes 9 bytes of header overhead and stops at zero: a cursor of 20 becomes 11, and
            // a cursor of 5 becomes 0.
            if (cursor < 9)
            {
                cursor = 0;
            }
            else
            {
                cursor -= 9;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ComputeChecksum()
        {
            // Sums the frame bytes from index 3 up to but not including FrameLength - 2, so the
            // first three bytes and the last two are left out; for a FrameLength of 10 that is
            // bytes 3 through 7.
            UInt16 i;
            this.Checksum = 0;
            for (i = 3; i < (this.FrameLength - 2); i = (UInt16)(i + 1))
            {
                this.Checksum += ((Byte[])this.Buffer)[FrameOffset + i];
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CheckLinkParameters()
        {
            // When feature 508 is set, result stays false, so the method reports failure and sets
            // the wait.
            bool result = false;
            if (!FeatureFlags.FeatureFlags.HasFeature(508))
            {
                result = true;
                // Record sizes are in bytes and depend on the link system; for example, sysId 1
                // with DeviceType 3 gives 5, and sysId 2 with DeviceType 7 gives 11.
                if (((LINK_PARAMS_TYPE)LinkParams).sysId != 2)
                {
                    switch (DeviceType)
                    {
                        case 1:
                        case 2:
                            recordSize = 4;
                            break;
                        case 3:
                            recordSize = 5;
                            break;
                        case 4:
                            recordSize = 7;
                            break;
                        case 5:
                            recordSize = 6;
                            break;
                        case 6:
                            recordSize = 9;
                            break;
                        case 7:
                            recordSize = 10;
                            break;
                        case 8:
                            recordSize = 7;
                            break;
                        case 14:
                            recordSize = 14;
                            break;
                        default:
                            result = false;
                            break;
                    }
                }
                else
                {
                    switch (DeviceType)
                    {
                        case 7:
                            recordSize = 11;
                            break;
                        case 8:
                            recordSize = 12;
                            break;
                        case 15:
                            recordSize = 20;
                            break;
                        default:
                            result = false;
                            break;
                    }
                }
            }
            if (!result)
            {
                // A value of 62 in waitSeconds is how callers learn that the device type was not
                // accepted.
                waitSeconds = 62;
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DecodeRecordEntry(Int16 i)
        {
            if (FeatureFlags.FeatureFlags.HasFeature(512))
            {
                return;
            }
            // Mode and SpecialCode are reset even when no decoding follows, so values from an
            // earlier record do not carry over.
            this.Mode = 1;
            this.SpecialCode = 0;
            if (this.DeviceType != 7)
            {
                return;
            }
            Byte[] data = (Byte[])Buffer;
            // Records are read on a fixed 10-byte stride with i counted from 1; for sysId 1 with
            // DeviceType 7, CheckLinkParameters also gives 10.
            int offset = FrameOffset + (i - 1) * 10;
            this.SpecialCode = data[offset + 3];
            // The low nibble of byte 3 becomes bits 24 to 27 of the card number, and bytes 4 to 6
            // fill the lower 24 bits in big-endian order.
            this.CardNumber = (UInt32)(this.SpecialCode & 15) << 24;
            this.CardNumber += (UInt32)data[offset + 4] << 16;
            this.CardNumber += (UInt32)data[offset + 5] << 8;
            this.CardNumber += data[offset + 6];
            // With byte 7 = 74 and byte 8 = 30, this gives (74 & 31) * 60 + 30 = 630, and bit 64
            // of byte 7 then sets Mode to 2.
            this.TimeOfDay = (UInt16)(((data[offset + 7] & 31) * 60) + (data[offset + 8] & 63));
            this.IoType = data[offset + 2];
            if ((data[offset + 7] & 64) == 64)
            {
                this.Mode = 2;
            }
            // Bytes 0 and 1 form a big-endian packed date that UnpackDate expands into recordDate.
            UInt16 packedDate = (UInt16)(data[offset] << 8);
            packedDate += data[offset + 1];
            this.UnpackDate(packedDate, ref this.recordDate);
            this.SpecialCode = (Byte)((this.SpecialCode >> 4) & 15);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DecodeAndStore(Int16 d)
        {
            // Decoding takes place only for sysId 1; for any other system this call leaves the
            // fields unchanged.
            if (((LINK_PARAMS_TYPE)LinkParams).sysId != 1)
            {
                return;
            }
            DecodeRecordEntry(d);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ProcessInOutRecords(ref IN_OUT_RECORD_TYPE[] d)
        {
            if (FeatureFlags.FeatureFlags.HasFeature(516))
            {
                return;
            }
            if (!CheckLinkParameters())
            {
                return;
            }
            // TransferRecords sets errorCode to cursor + 2, so count works out to cursor /
            // recordSize; a cursor of 40 with a recordSize of 10 gives 4 records.
            Int16 count = (Int16)((this.errorCode - 2) / this.recordSize);
            for (Int16 i = 1; i <= count; i++)
            {
                bool hasData = true;
                if (((LINK_PARAMS_TYPE)LinkParams).sysId != 1)
                {
                    this.DecodeAndStore(i);
                }
                else
                {
                    this.SpecialCode = 0;
                    // These device types are decoded only while the session is not open, but the
                    // record is still written either way.
                    bool fixedLayout = DeviceType == 5 || DeviceType == 6 || DeviceType == 7 || DeviceType == 8 || DeviceType == 14;
                    if (fixedLayout)
                    {
                        if (!this.isOpen)
                        {
                            this.DecodeAndStore(i);
                        }
                    }
                    else
                    {
                        Byte first = ((Byte[])Buffer)[FrameOffset + (i - 1) * this.recordSize];
                        Byte second = ((Byte[])Buffer)[FrameOffset + (i - 1) * this.recordSize + 1];
                        // For the other types, a record whose first two bytes are both zero counts
                        // as empty and is skipped without using a sequence slot.
                        if ((first | second) != 0)
                        {
                            this.DecodeAndStore(i);
                        }
                        else
                        {
                            hasData = false;
                        }
                    }
                }
                if (!hasData)
                {
                    continue;
                }
                WriteHeader(true);
                // WriteHeader can set waitSeconds, and if it does, the remaining records are left
                // unwritten.
                if (this.waitSeconds != 0)
                {
                    return;
                }
                // lastSequence is the index into d, and it advances only for records that were
                // actually written.
                FillRecord(ref d, lastSequence);
                lastSequence++;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TransferRecords(ref IN_OUT_RECORD_TYPE[] d)
        {
            if (FeatureFlags.FeatureFlags.HasFeature(520))
            {
                return;
            }
            // bytesSent grows before validation, so the bytes are counted even when the check
            // below fails.
            bytesSent += cursor;
            if (!CheckLinkParameters())
            {
                waitSeconds = 62;
                return;
            }
            Byte recordKind;
            if (isBusy)
            {
                recordKind = 99;
            }
            else if (isOpen)
            {
                recordKind = 97;
            }
            else
            {
                recordKind = 96;
            }
            // Returns here before isAborted is cleared, so an abort flag stays set until enough
            // bytes have built up.
            if (bytesSent < recordSize)
            {
                return;
            }
            errorCode = (UInt16)(cursor + 2);
            UInt16 fileKind = isAborted ? (UInt16)1 : (UInt16)2;
            Int16 result = BuildRecordFile(fileKind, 10, cursor, recordKind);
            // Records are processed only when BuildRecordFile returns 0, and not when the session
            // is busy but not open.
            if (result == 0 && !(isBusy && !isOpen))
            {
                ProcessInOutRecords(ref d);
                if (waitSeconds == 0)
                {
                    errorCode2 = 1;
                }
            }
            // The abort flag applies to only one build, so it is cleared whether or not processing
            // succeeded.
            isAborted = false;
        }
    }
}
