/*
 * Builds request frames in the inherited Buffer2 send buffer and runs each one through a fixed
 * sequence of inherited calls. Every public method that takes a LINK_PARAMS_TYPE stores it in
 * LinkParams and passes three checks in order: pOwxnRTJG, then ConfigurePort and
 * CheckChannelAccess with its sysNo. The first failing check returns 2017 or 1003. A private
 * writer then lays out a header, a payload and a 16-bit checksum in Buffer2. After that,
 * RunLinkLoop, WriteRegister (with the same command number the header was built with) and
 * ProbePort run in that order. The result comes from ambmA0faZ3, which some methods return as is
 * and others reduce to 1001, 1002 or 0.
 */
using System;
using System.Runtime.CompilerServices;

namespace DYCsKjoRu9ZrjTjhLF
{
    /// <summary>
    /// Relies on the base class for Buffer2, Buffer, LinkParams, the frame builders, the checksum
    /// routines and the link calls; each request rewrites that shared state.
    /// </summary>
    internal class LinkCommandHandler : YSQDtqmTw6qQJIDrrX.VOhMRftbtorem6heEp
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteTimestamp()
        {
            // SecondLen is the payload length handed to the header builder and the checksum
            // routine, so it must match the eight bytes written below.
            short offset = 0, SecondLen = 8;
            ushort tmpCrc;
            // The header is written by BuildFrame or BuildHeader depending on CheckHardwareFlag;
            // either one advances offset to where the payload starts.
            if (!CheckHardwareFlag())
            {
                BuildFrame(ref offset, SecondLen, 3, 1);
            }
            else
            {
                BuildHeader(ref offset, SecondLen, 3, 1);
            }
            DateTime datetime_now = DateTime.Now;
            // DayOfWeek counts Sunday as 0, so the +1 stores 1 for Sunday through 7 for Saturday.
            short short_dayofweek = (short)((int)datetime_now.DayOfWeek + 1);
            byte byte_hour = (byte)datetime_now.Hour;
            byte byte_minute = (byte)datetime_now.Minute;
            byte byte_second = (byte)datetime_now.Second;
            // Only the last two digits of the year are sent, because the payload byte later takes
            // short_year % 100; for example, 2024 is sent as 24.
            short short_year = (short)datetime_now.Year;
            short short_month = (short)datetime_now.Month;
            short short_day = (short)datetime_now.Day;
            ((byte[])Buffer2)[offset] = 0x60;
            ((byte[])Buffer2)[offset + 1] = byte_hour;
            ((byte[])Buffer2)[offset + 2] = byte_minute;
            ((byte[])Buffer2)[offset + 3] = byte_second;
            ((byte[])Buffer2)[offset + 4] = (byte)(short_year % 100);
            ((byte[])Buffer2)[offset + 5] = (byte)(short_month % 256);
            ((byte[])Buffer2)[offset + 6] = (byte)(short_day % 256);
            ((byte[])Buffer2)[offset + 7] = (byte)(short_dayofweek % 256);
            // Moves offset past the payload so the checksum lands directly after it.
            offset += 8;
            tmpCrc = ComputeChecksum(SecondLen);
            // The checksum covers SecondLen payload bytes and is written by WriteUInt16, whose
            // byte order is set in the base class.
            WriteUInt16(offset, tmpCrc);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteClockFields()
        {
            short offset = 0, SecondLen = 8;
            ushort tmpCrc;
            // EncodeFrame takes its arguments in a different order from BuildFrame, but offset
            // still ends at the payload start.
            EncodeFrame(3, SecondLen, ref offset);
            DateTime datetime_now = DateTime.Now;
            short short_dayofweek = (short)((int)datetime_now.DayOfWeek + 1);
            byte byte_hour = (byte)datetime_now.Hour;
            byte byte_minute = (byte)datetime_now.Minute;
            byte byte_second = (byte)datetime_now.Second;
            short short_year = (short)datetime_now.Year;
            short short_month = (short)datetime_now.Month;
            short short_day = (short)datetime_now.Day;
            ((byte[])Buffer2)[offset] = 0x60;
            ((byte[])Buffer2)[offset + 1] = byte_hour;
            ((byte[])Buffer2)[offset + 2] = byte_minute;
            ((byte[])Buffer2)[offset + 3] = byte_second;
            ((byte[])Buffer2)[offset + 4] = (byte)(short_year % 100);
            ((byte[])Buffer2)[offset + 5] = (byte)(short_month % 256);
            ((byte[])Buffer2)[offset + 6] = (byte)(short_day % 256);
            ((byte[])Buffer2)[offset + 7] = (byte)(short_dayofweek % 256);
            // Unlike WriteTimestamp, offset is not advanced here, so the checksum and trailer are
            // placed with explicit offsets 8 to 11 after the payload start.
            tmpCrc = ComputeChecksum2(SecondLen);
            ((byte[])Buffer2)[offset + 8] = (byte)(tmpCrc / 256);
            ((byte[])Buffer2)[offset + 9] = (byte)(tmpCrc % 256);
            ((byte[])Buffer2)[offset + 10] = 0xff;
            ((byte[])Buffer2)[offset + 11] = 0xff;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RunTimestampSequence()
        {
            // When IsSpecialHardware is false, the frame built by WriteClockFields (with its 0xff
            // trailer) is used; otherwise WriteTimestamp builds it.
            bool isok = !IsSpecialHardware();
            if (isok)
            {
                WriteClockFields();
            }
            else
            {
                WriteTimestamp();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short ResolveResultCode(ixreRel.NetTypes.LINK_PARAMS_TYPE _params)
        {
            bool isOk;
            // LinkParams must be set before the checks, because ConfigurePort and
            // CheckChannelAccess read sysNo from it.
            LinkParams = _params;
            isOk = pOwxnRTJG();
            if (!isOk)
            {
                return 2017;
            }
            // Both port checks return the same 1003, so a caller cannot tell which of them failed.
            isOk = ConfigurePort(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, false);
            if (!isOk)
            {
                return 1003;
            }
            isOk = CheckChannelAccess(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, true);
            if (!isOk)
            {
                return 1003;
            }
            // The frame must be complete in Buffer2 before RunLinkLoop and WriteRegister run;
            // command 3 matches the header written by either timestamp builder.
            RunTimestampSequence();
            RunLinkLoop();
            WriteRegister(true, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 3, 0, 1);
            ProbePort();
            // ambmA0faZ3 is returned unchanged, so any code set by the link calls reaches the
            // caller.
            return ambmA0faZ3;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteRunParameters(ushort firstValue, ushort secondValue)
        {
            short offset = 0, SecondLen = 4;
            ushort tmpCrc;
            // The payload is four bytes: two 16-bit values.
            BuildFrame(ref offset, SecondLen, 1, 1);
            ((byte[])Buffer2)[offset] = (byte)(firstValue % 256);
            ((byte[])Buffer2)[offset + 1] = (byte)(firstValue / 256);
            ((byte[])Buffer2)[offset + 2] = (byte)(secondValue % 256);
            ((byte[])Buffer2)[offset + 3] = (byte)(secondValue / 256);
            offset += 4;
            tmpCrc = ComputeChecksum(SecondLen);
            WriteUInt16(offset, tmpCrc);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short RunLinkCommand(ixreRel.NetTypes.LINK_PARAMS_TYPE _params, ushort firstValue, ushort secondValue)
        {
            bool isOk;
            LinkParams = _params;
            isOk = pOwxnRTJG();
            if (!isOk)
            {
                return 2017;
            }
            isOk = ConfigurePort(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, false);
            if (!isOk)
            {
                return 1003;
            }
            isOk = CheckChannelAccess(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, true);
            if (!isOk)
            {
                return 1003;
            }
            WriteRunParameters(firstValue, secondValue);
            RunLinkLoop();
            // Command 1 matches the header written by WriteRunParameters.
            WriteRegister(true, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 1, 0, 1);
            ProbePort();
            return ambmA0faZ3;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void BuildCheckFrame()
        {
            // The frame has an empty payload, so the checksum is computed over zero bytes and
            // written straight after the header.
            short offset = 0, SecondLen = 0;
            ushort tmpCrc;
            BuildFrame(ref offset, SecondLen, 2, 1);
            tmpCrc = ComputeChecksum(SecondLen);
            WriteUInt16(offset, tmpCrc);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteBalanceRequest(string strMobile, byte commande, byte cmd_mode, char pin1_pin2,
            string topup_amount, string addtional_data)
        {
            ushort tmpCrc;
            short offset, iEleLen;
            // The declared length is the string length plus 7. For an 11-character strMobile,
            // iEleLen is 18, and the length byte written at offset + 3 is 11.
            iEleLen = (short)strMobile.Length;
            iEleLen += 7;
            offset = 0;
            BuildFrame(ref offset, iEleLen, 63, 1);
            ((byte[])Buffer2)[offset] = cmd_mode;
            ((byte[])Buffer2)[offset + 1] = (byte)pin1_pin2;
            ((byte[])Buffer2)[offset + 2] = (byte)(128 + commande);
            ((byte[])Buffer2)[offset + 3] = (byte)(iEleLen - 7);
            // Each char is cast to a byte, keeping only its low 8 bits.
            for (short ii = 0; ii < iEleLen - 7; ii++)
            {
                ((byte[])Buffer2)[offset + 4 + ii] = (byte)strMobile[ii];
            }
            // offset advances by the full iEleLen, and the checksum is computed over that same
            // length.
            offset += iEleLen;
            tmpCrc = ComputeChecksum(iEleLen);
            WriteUInt16(offset, tmpCrc);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short BuildBalancePayload(ixreRel.NetTypes.LINK_PARAMS_TYPE _params, string strMobile,
            byte commande, byte cmd_mode, char pin1_pin2, ref byte[] tranNo, string topup_amount,
            string addtional_data)
        {
            bool isOk;
            LinkParams = _params;
            isOk = pOwxnRTJG();
            if (!isOk)
            {
                return 2017;
            }
            isOk = ConfigurePort(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, false);
            if (!isOk)
            {
                return 1003;
            }
            isOk = CheckChannelAccess(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, true);
            if (!isOk)
            {
                return 1003;
            }
            WriteBalanceRequest(strMobile, commande, cmd_mode, pin1_pin2, topup_amount, addtional_data);
            RunLinkLoop();
            // Mode 0 rewrites the stored parameters after RunLinkLoop but before WriteRegister.
            // WriteRegister therefore sees a single retry, and the timeout is commande seconds
            // expressed as milliseconds: commande 30 gives 30000. The ushort cast wraps for
            // commande 66 or above.
            if (cmd_mode == 0)
            {
                ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).timeout = (ushort)(commande * 1000);
                ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry = 1;
            }
            WriteRegister(true, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 63, 0, 1);
            ProbePort();
            // Only 1001 and 1002 are passed through. Any other value of ambmA0faZ3 falls through
            // to the copy below and returns 0.
            if (ambmA0faZ3 == 1001)
            {
                return 1001;
            }
            if (ambmA0faZ3 == 1002)
            {
                return 1002;
            }
            // Copies Channel2.yXmJlvtbbO bytes from Buffer, starting at BaseOffset + 15, into
            // tranNo. The caller's array must be at least that long, or the copy throws.
            for (ushort i = 0; i < Channel2.yXmJlvtbbO; i++)
            {
                tranNo[i] = ((byte[])Buffer)[BaseOffset + 1 + 14 + i];
            }
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short BuildChargeCommand(ixreRel.NetTypes.LINK_PARAMS_TYPE _params, byte CMD_Mode)
        {
            string ussdCode = "";
            string replyText = "";
            string currency = "";
            byte byte_ussdCode, byte_replyText, byte_currency;
            short short_ele_len;
            short offset;
            ushort tmpCrc;
            bool isOk;

            // CMD_Mode is validated before LinkParams is touched, so an out-of-range mode returns
            // 2051 and leaves the stored parameters unchanged.
            if (CMD_Mode < 1 || CMD_Mode > 3)
            {
                return 2051;
            }
            LinkParams = _params;
            isOk = pOwxnRTJG();
            if (!isOk)
            {
                return 2017;
            }
            isOk = ConfigurePort(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, false);
            if (!isOk)
            {
                return 1003;
            }
            isOk = CheckChannelAccess(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, true);
            if (!isOk)
            {
                return 1003;
            }
            // Modes 1 and 3 send the same code string and differ only in the reply text.
            switch (CMD_Mode)
            {
                case 1:
                    replyText = "balance is";
                    currency = "Rial";
                    ussdCode = "\"*140*1#\",15";
                    break;
                case 2:
                    replyText = "Etebar";
                    currency = "Rial";
                    ussdCode = "\"*141*1#\",15";
                    break;
                case 3:
                    replyText = "Etebar";
                    currency = "Rial";
                    ussdCode = "\"*140*1#\",15";
                    break;
            }
            byte_ussdCode = (byte)ussdCode.Length;
            byte_replyText = (byte)replyText.Length;
            byte_currency = (byte)currency.Length;
            // The length counts four lead bytes (1, mode, 0x60 and the code length), each string,
            // and one length byte before the reply and currency strings. In mode 1 this is 4 + 12
            // + 1 + 10 + 1 + 4 = 32, which matches the bytes written below.
            short_ele_len = (short)(4 + byte_ussdCode + 1 + byte_replyText + 1 + byte_currency);
            offset = 0;
            // This method builds its header with BuildHeader, not BuildFrame.
            BuildHeader(ref offset, short_ele_len, 63, 1);
            ((byte[])Buffer2)[offset++] = 1;
            ((byte[])Buffer2)[offset++] = CMD_Mode;
            ((byte[])Buffer2)[offset++] = 0x60;
            ((byte[])Buffer2)[offset++] = byte_ussdCode;
            for (short i = 0; i < byte_ussdCode; i++)
            {
                ((byte[])Buffer2)[offset++] = (byte)ussdCode[i];
            }
            ((byte[])Buffer2)[offset++] = byte_replyText;
            for (short i = 0; i < byte_replyText; i++)
            {
                ((byte[])Buffer2)[offset++] = (byte)replyText[i];
            }
            ((byte[])Buffer2)[offset++] = byte_currency;
            for (short i = 0; i < byte_currency; i++)
            {
                ((byte[])Buffer2)[offset++] = (byte)currency[i];
            }
            // Post-increment writes leave offset just past the last currency byte, which is where
            // the checksum goes.
            tmpCrc = ComputeChecksum(short_ele_len);
            WriteUInt16(offset, tmpCrc);
            RunLinkLoop();
            WriteRegister(true, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 63, 0, 1);
            ProbePort();
            return ambmA0faZ3;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short BuildInquiryCommand(ixreRel.NetTypes.LINK_PARAMS_TYPE _params, byte CMD_Mode)
        {
            string ussdCode = "";
            string replyText = "";
            byte byte_ussdCode, byte_replyText;
            short short_len;
            short offset;
            ushort tmpCrc;
            bool isOk;

            if (CMD_Mode < 1 || CMD_Mode > 3)
            {
                return 2051;
            }
            LinkParams = _params;
            isOk = pOwxnRTJG();
            if (!isOk)
            {
                return 2017;
            }
            isOk = ConfigurePort(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, false);
            if (!isOk)
            {
                return 1003;
            }
            isOk = CheckChannelAccess(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, true);
            if (!isOk)
            {
                return 1003;
            }
            // Modes 2 and 3 produce identical frames.
            switch (CMD_Mode)
            {
                case 1:
                    ussdCode = "\"*140*#";
                    replyText = "#\"";
                    break;
                case 2:
                    ussdCode = "\"*141*";
                    replyText = "#\"";
                    break;
                case 3:
                    ussdCode = "\"*141*";
                    replyText = "#\"";
                    break;
            }
            byte_ussdCode = (byte)ussdCode.Length;
            byte_replyText = (byte)replyText.Length;
            // Three lead bytes (2, 0x60 and the code length), the code, one length byte and the
            // reply are counted. In mode 1 this is 3 + 7 + 1 + 2 = 13; in modes 2 and 3 it is 3 +
            // 6 + 1 + 2 = 12.
            short_len = (short)(3 + byte_ussdCode + 1 + byte_replyText);
            offset = 0;
            BuildHeader(ref offset, short_len, 63, 1);
            ((byte[])Buffer2)[offset++] = 2;
            ((byte[])Buffer2)[offset++] = 0x60;
            ((byte[])Buffer2)[offset++] = byte_ussdCode;
            for (short i = 0; i < byte_ussdCode; i++)
            {
                ((byte[])Buffer2)[offset++] = (byte)ussdCode[i];
            }
            ((byte[])Buffer2)[offset++] = byte_replyText;
            for (short i = 0; i < byte_replyText; i++)
            {
                ((byte[])Buffer2)[offset++] = (byte)replyText[i];
            }
            // The checksum is written after the last reply byte, where the post-increments left
            // offset.
            tmpCrc = ComputeChecksum(short_len);
            WriteUInt16(offset, tmpCrc);
            RunLinkLoop();
            WriteRegister(true, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 63, 0, 1);
            ProbePort();
            return ambmA0faZ3;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short ResolveCheckResult(ixreRel.NetTypes.LINK_PARAMS_TYPE _params)
        {
            bool isOk;
            LinkParams = _params;
            isOk = pOwxnRTJG();
            if (!isOk)
            {
                return 2017;
            }
            isOk = ConfigurePort(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, false);
            if (!isOk)
            {
                return 1003;
            }
            isOk = CheckChannelAccess(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, true);
            if (!isOk)
            {
                return 1003;
            }
            BuildCheckFrame();
            RunLinkLoop();
            WriteRegister(true, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 2, 0, 1);
            ProbePort();
            // Apart from 1001 and 1002, every result, including other nonzero values of
            // ambmA0faZ3, is reported as 0.
            if (ambmA0faZ3 == 1001)
            {
                return 1001;
            }
            if (ambmA0faZ3 == 1002)
            {
                return 1002;
            }
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteTransferValue(ushort value)
        {
            short offset = 0, CMD_len = 3;
            ushort tmpCrc;
            BuildFrame(ref offset, CMD_len, 24, 1);
            ((byte[])Buffer2)[offset] = 1;
            ((byte[])Buffer2)[offset + 1] = (byte)(value % 256);
            ((byte[])Buffer2)[offset + 2] = (byte)(value / 256);
            offset += 3;
            tmpCrc = ComputeChecksum(CMD_len);
            WriteUInt16(offset, tmpCrc);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public short ResolveTransferResult(ixreRel.NetTypes.LINK_PARAMS_TYPE _params, ushort value)
        {
            bool isOk;
            LinkParams = _params;
            // LinkParams is stored before this range check, so a rejected value still replaces the
            // stored parameters. The range is 1 to BaudRate1200 inclusive, so 0 returns 2025.
            isOk = value >= 1 && value <= BaudRate1200;
            if (!isOk)
            {
                return 2025;
            }
            isOk = pOwxnRTJG();
            if (!isOk)
            {
                return 2017;
            }
            isOk = ConfigurePort(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, false);
            if (!isOk)
            {
                return 1003;
            }
            isOk = CheckChannelAccess(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, true);
            if (!isOk)
            {
                return 1003;
            }
            WriteTransferValue(value);
            RunLinkLoop();
            WriteRegister(true, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 24, 0, 1);
            ProbePort();
            // As in ResolveCheckResult, only 1001 and 1002 survive; every other outcome returns 0.
            if (ambmA0faZ3 == 1001)
            {
                return 1001;
            }
            if (ambmA0faZ3 == 1002)
            {
                return 1002;
            }
            return 0;
        }
    }
}
