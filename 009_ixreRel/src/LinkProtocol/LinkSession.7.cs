/*
 * Checks and unpacks a received link buffer into fixed-width in/out records. ParseHeader runs
 * ProcessLinkState, verifies a byte-sum checksum over the frame, then moves BaseIndex to 10.
 * ProcessRecordQueue adds baseOffset to a running byte count, picks a function number from isReady
 * and hasPending, and once a full record width is counted calls WriteLinkRecord and then
 * BuildOutputRecords. BuildOutputRecords gets the record width from IsValidRecord, decodes each
 * slot, finishes it and writes it at lastOffset. Errors travel through errorOffset and StatusCode
 * rather than return values.
 */
using System;
using ixreRel;

namespace LinkProtocol
{
    internal partial class LinkSession : BlockTransfer.DateCodec
    {
        /// <summary>
        /// Sums bytes from offset 3 up to, but not including, the last two bytes of the frame. For
        /// example, ByteIndex 8 sums offsets 3 to 5, because offsets 6 and 7 hold the expected sum.
        /// When ByteIndex is 5 or less the loop never runs and Checksum stays 0.
        /// </summary>
        void ChecksumBlock()
        {
            ushort idx;
            Checksum = 0;
            for (idx = 3; idx < ByteIndex - 2; idx++)
            {
                Checksum += Buffer[BaseIndex + idx];
            }
        }

        /// <summary>
        /// Maps Retries to the per-record byte width in parityMode, using a separate table when
        /// sysId is 2. For example, Retries 4 with sysId 1 gives width 7. An unlisted value, or
        /// feature 508 being on, returns false, sets errorOffset to 62 and leaves parityMode
        /// unchanged.
        /// </summary>
        bool IsValidRecord()
        {
            bool is_ok;
            byte fStatus;
            if (FeatureFlags.FeatureFlags.IsFeatureEnabled(508))
            {
                is_ok = false;
            }
            else
            {
                is_ok = true;
                fStatus = Retries;
                if (LinkParams.sysId != 2)
                {
                    switch (fStatus)
                    {
                        case 1:
                            parityMode = 4;
                            break;
                        case 2:
                            parityMode = 4;
                            break;
                        case 3:
                            parityMode = 5;
                            break;
                        case 4:
                            parityMode = 7;
                            break;
                        case 5:
                            parityMode = 6;
                            break;
                        case 6:
                            parityMode = 9;
                            break;
                        case 7:
                            parityMode = 10;
                            break;
                        case 8:
                            parityMode = 7;
                            break;
                        case 14:
                            parityMode = 14;
                            break;
                        default:
                            is_ok = false;
                            break;
                    }
                }
                else
                {
                    switch (fStatus)
                    {
                        case 7:
                            parityMode = 11;
                            break;
                        case 8:
                            parityMode = 12;
                            break;
                        case 15:
                            parityMode = 20;
                            break;
                        default:
                            is_ok = false;
                            break;
                    }
                }
            }
            if (!is_ok)
            {
                errorOffset = 62;
            }
            return is_ok;
        }

        /// <summary>
        /// Decodes one slot that starts at BaseIndex + (chId - 1) * 10, with chId counting from 1.
        /// The stride is 10 whatever parityMode is. Only a Retries value of 7 gets past the reset,
        /// so otherwise SourceKind stays 1 and RsadwLqn3B stays 0.
        /// </summary>
        void DecodeRecordFields(short chId)
        {
            uint tmp;
            ushort len;
            int recPos;
            if (FeatureFlags.FeatureFlags.IsFeatureEnabled(512))
            {
                return;
            }
            SourceKind = 1;
            RsadwLqn3B = 0;
            if (Retries != 7)
            {
                return;
            }
            recPos = BaseIndex + (chId - 1) * 10;
            RsadwLqn3B = Buffer[recPos + 3];
            // CardNumber is 28 bits: the low nibble of byte 3, then bytes 4 to 6, big-endian. For
            // example, 0x12 0x34 0x56 0x78 gives 0x02345678.
            tmp = RsadwLqn3B & 15u;
            CardNumber = tmp << 24;
            tmp = Buffer[recPos + 4];
            CardNumber = CardNumber + (tmp << 16);
            tmp = Buffer[recPos + 5];
            CardNumber = CardNumber + (tmp << 8);
            CardNumber = CardNumber + Buffer[recPos + 6];
            // Low 5 bits of byte 7 are multiplied by 60 and added to the low 6 bits of byte 8, so
            // 0x0A and 0x1E give 630.
            TotalMinutes = (ushort)(((Buffer[recPos + 7] & 31) * 60) + (Buffer[recPos + 8] & 63));
            IoType = Buffer[recPos + 2];
            if ((Buffer[recPos + 7] & 64) == 64)
            {
                SourceKind = 2;
            }
            // Bytes 0 and 1 form a big-endian 16-bit value, which Get_DateAndTimeIntoString turns
            // into RecordDate.
            len = Buffer[recPos + 0];
            len = (ushort)(len << 8);
            len = (ushort)(len + Buffer[recPos + 1]);
            Get_DateAndTimeIntoString(len, ref RecordDate);
            // Keeps only the high nibble of byte 3, because its low nibble already went into
            // CardNumber.
            RsadwLqn3B = (byte)((RsadwLqn3B >> 4) & 15);
        }

        /// <summary>
        /// Decodes only when sysId is 1; for any other sysId the call changes nothing.
        /// </summary>
        void DecodeRecordAt(short chId)
        {
            if (LinkParams.sysId == 1)
            {
                DecodeRecordFields(chId);
            }
        }

        void BuildOutputRecords(ref NetTypes.IN_OUT_RECORD_TYPE[] it)
        {
            short rf;
            short userData;
            byte en;
            byte num;
            bool r_b;
            if (FeatureFlags.FeatureFlags.IsFeatureEnabled(516))
            {
                return;
            }
            if (!IsValidRecord())
            {
                return;
            }
            // lastChecksum was set to baseOffset + 2, so this divides the payload bytes by the
            // record width. For example, 72 with width 7 gives 10 slots, and the 0 spare bytes
            // after 70 would be ignored.
            rf = (short)((lastChecksum - 2) / parityMode);
            for (userData = 1; userData <= rf; userData++)
            {
                r_b = true;
                if (LinkParams.sysId != 1)
                {
                    DecodeRecordAt(userData);
                }
                else
                {
                    RsadwLqn3B = 0;
                    if ((Retries == 5) || (Retries == 6) || (Retries == 7) || (Retries == 8) || (Retries == 14))
                    {
                        // When hasPending is set the slot is not decoded, but r_b stays true, so
                        // it is still finished and written.
                        if (!hasPending)
                        {
                            DecodeRecordAt(userData);
                        }
                    }
                    else
                    {
                        // For other Retries values, a slot whose first two bytes are both zero
                        // counts as empty. It is not written and lastOffset does not advance.
                        num = Buffer[BaseIndex + (userData - 1) * parityMode];
                        en = Buffer[BaseIndex + (userData - 1) * parityMode + 1];
                        if ((num | en) != 0)
                        {
                            DecodeRecordAt(userData);
                        }
                        else
                        {
                            r_b = false;
                        }
                    }
                }
                if (r_b)
                {
                    FinishRecord(true);
                    // Stops at the first error from FinishRecord, so the remaining slots are never
                    // written.
                    if (errorOffset != 0)
                    {
                        return;
                    }
                    WriteRecord(ref it, lastOffset);
                    lastOffset++;
                }
            }
        }

        void ProcessRecordQueue(ref NetTypes.IN_OUT_RECORD_TYPE[] it)
        {
            short chNumber;
            ushort cmdLen;
            byte funcNum;
            if (FeatureFlags.FeatureFlags.IsFeatureEnabled(520))
            {
                return;
            }
            // attemptIndex builds up across calls. IsValidRecord must run before the width
            // comparison below, because it sets parityMode.
            attemptIndex += baseOffset;
            if (!IsValidRecord())
            {
                errorOffset = 62;
                return;
            }
            // Function 99 is used when ready; otherwise it is 96 without pending data and 97 with
            // it.
            if (!isReady)
            {
                if (!hasPending)
                {
                    funcNum = 96;
                }
                else
                {
                    funcNum = 97;
                }
            }
            else
            {
                funcNum = 99;
            }
            if (attemptIndex < parityMode)
            {
                return;
            }
            lastChecksum = (ushort)(baseOffset + 2);
            if (!hasPending2)
            {
                cmdLen = 2;
            }
            else
            {
                cmdLen = 1;
            }
            chNumber = WriteLinkRecord(cmdLen, 10, baseOffset, funcNum);
            // Records are built only when WriteLinkRecord returns 0 and the session is not ready
            // or has pending data. SWIddsFEo3 is set only if no error followed.
            if ((chNumber == 0) && (!isReady || hasPending))
            {
                BuildOutputRecords(ref it);
                if (errorOffset == 0)
                {
                    SWIddsFEo3 = 1;
                }
            }
            // Cleared after every pass that reaches this point, so the next request uses cmdLen 2
            // unless it is set again.
            hasPending2 = false;
        }

        void ParseHeader()
        {
            ushort real_chksum;
            if (FeatureFlags.FeatureFlags.IsFeatureEnabled(524))
            {
                return;
            }
            // A nonzero StatusCode from ProcessLinkState skips the checksum test and leaves
            // BaseIndex unchanged.
            ProcessLinkState();
            if (StatusCode != 0)
            {
                return;
            }
            ChecksumBlock();
            // The expected sum sits in the last two frame bytes, high byte first. It is read while
            // BaseIndex still has its old value.
            real_chksum = (ushort)((Buffer[BaseIndex + (ByteIndex - 2)] * 256) + Buffer[BaseIndex + (ByteIndex - 1)]);
            if (real_chksum != Checksum)
            {
                StatusCode = 1002;
            }
            // Reset even when the checksum failed and StatusCode was set to 1002.
            BaseIndex = 10;
        }
    }
}
