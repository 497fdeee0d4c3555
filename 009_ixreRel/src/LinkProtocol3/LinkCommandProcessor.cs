/*
 * Builds command packets in the inherited Buffer2 and sends them over a serial link channel,
 * returning a short status code. Each public method runs the same sequence: store pParams in
 * LinkParams, then check OpenPort, ConfigureSerial and IsChannelActive for its sysNo, returning
 * 2017 or 1003 on the first failure. A private writer then fills Buffer2 from offset 0 with a
 * header, payload and checksum. Finally ApplyLinkParams, TransmitFrame and ShutdownPort run, and
 * LinkState is reported. Every writer restarts at offset 0 of the same Buffer2, and all calls
 * share LinkParams, so one call must finish before the next begins.
 */
using System;
using System.Runtime.CompilerServices;



using NetTypes = ixreRel.NetTypes;  

namespace LinkProtocol3 
{    
    /// <summary>
    /// Uses the header writers, checksum routines and buffers it inherits from FrameEncoder for
    /// every packet it builds.
    /// </summary>
    internal class LinkCommandProcessor : App.Framing.FrameEncoder 
    {
        public LinkCommandProcessor(byte channel) : base(channel)
        {
        }

        /// <summary>
        /// Writes an 8-byte clock payload after a header of type 3. WriteHeader is used when
        /// IsNotTypeSix returns false and BuildHeader otherwise, and WriteUInt16 places the
        /// ComputeChecksum2 value over those 8 bytes straight after the payload.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteDatePacketHead()
        {
            short pos = 0, len;
            ushort nCrc;
            byte hour, minute, second;
            short wDay, wMonth, wYear, wDayWeek;
            bool bUseShortHeader;

            len = 8;
            pos = 0;
            bUseShortHeader = !IsNotTypeSix();
            if (bUseShortHeader)
            {
                WriteHeader(ref pos, len, 3, 1);
            }
            else
            {
                BuildHeader(ref pos, len, 3, 1);
            }

            DateTime now = DateTime.Now;
            // DayOfWeek counts Sunday as 0, so adding 1 gives 1 for Sunday through 7 for Saturday.
            wDayWeek = (short)(now.DayOfWeek + 1);
            hour = (byte)now.Hour;
            minute = (byte)now.Minute;
            second = (byte)now.Second;
            wYear = (short)now.Year;
            wMonth = (short)now.Month;
            wDay = (short)now.Day;

            // The payload opens with a backtick marker byte, followed by the hour, minute and
            // second of the local clock.
            Buffer2[pos + 0] = (byte)'`';
            Buffer2[pos + 1] = hour;
            Buffer2[pos + 2] = minute;
            Buffer2[pos + 3] = second;
            // Only the last two digits of the year are kept. Month and day are always below 256,
            // so the modulo leaves them unchanged.
            Buffer2[pos + 4] = (byte)(wYear % 100);
            Buffer2[pos + 5] = (byte)(wMonth % 256);
            Buffer2[pos + 6] = (byte)(wDay % 256);
            Buffer2[pos + 7] = (byte)(wDayWeek % 256);
            // pos must end just past the payload, because WriteUInt16 puts the checksum at that
            // offset.
            pos += 8;

            nCrc = ComputeChecksum2(len);
            WriteUInt16(pos, nCrc);
        }

        /// <summary>
        /// Same payload as WriteDatePacketHead, but framed by WriteBody and checked with
        /// ComputeChecksum. pos stays at the payload start, so every later byte is addressed as an
        /// offset from it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void WriteDatePacketTail()
        {
            short pos = 0, len;
            ushort nCrc;
            byte hour, minute, second;
            short wDay, wMonth, wYear, wDayWeek;

            pos = 0;
            len = 8;
            WriteBody(3, len, ref pos);

            DateTime now = DateTime.Now;
            wDayWeek = (short)(now.DayOfWeek + 1);
            hour = (byte)now.Hour;
            minute = (byte)now.Minute;
            second = (byte)now.Second;
            wYear = (short)now.Year;
            wMonth = (short)now.Month;
            wDay = (short)now.Day;

            Buffer2[pos + 0] = (byte)'`';
            Buffer2[pos + 1] = hour;
            Buffer2[pos + 2] = minute;
            Buffer2[pos + 3] = second;
            Buffer2[pos + 4] = (byte)(wYear % 100);
            Buffer2[pos + 5] = (byte)(wMonth % 256);
            Buffer2[pos + 6] = (byte)(wDay % 256);
            Buffer2[pos + 7] = (byte)(wDayWeek % 256);

            nCrc = ComputeChecksum(len);
            // The checksum goes high byte first, so 0x1A2B becomes 0x1A then 0x2B, and two 0xFF
            // bytes close the frame.
            Buffer2[pos + 8] = (byte)(nCrc / 256);
            Buffer2[pos + 9] = (byte)(nCrc % 256);
            Buffer2[pos + 10] = 0xFF;
            Buffer2[pos + 11] = 0xFF;
        }

        /// <summary>
        /// When CheckHardwareType returns false the tail form is written, otherwise the head form.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RunPacketWriters()
        {
            bool bUseTail;
            bUseTail = !CheckHardwareType();

            if (bUseTail)
            {
                WriteDatePacketTail();
            }
            else
            {
                WriteDatePacketHead();
            }
        }

        /// <summary>
        /// Sends the current clock to the channel pParams.sysNo names. If OpenPort returns false,
        /// 2017 comes back before ConfigureSerial is ever called.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short ExecuteLinkCommand(ixreRel.NetTypes.LINK_PARAMS_TYPE pParams)
        {
            bool isFree = false;
            LinkParams = pParams;

            isFree = OpenPort();
            if (isFree == false)
            {
                return 2017;
            }

            isFree = ConfigureSerial(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, false);
            if (isFree == false)
            {
                ShutdownPort();
                return 1003;
            }

            isFree = IsChannelActive(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, true);
            if (isFree == false)
            {
                return 1003;
            }

            // The packet must be in Buffer2 before ApplyLinkParams and TransmitFrame run. The 3 passed
            // to TransmitFrame is the same type number the date writers put in their header.
            RunPacketWriters();
            ApplyLinkParams();
            TransmitFrame(true, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 3, 0, Convert.ToInt32(1));
            // LinkState is returned exactly as TransmitFrame and ShutdownPort leave it.
            ShutdownPort();

            return LinkState;
        }

        /// <summary>
        /// Four-byte payload with both values little-endian, low byte first, so 300 is written as
        /// 44 then 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteRefIdPacket(ushort nMsgId, ushort wFlag)
        {
            short nPos = 0, nLength;
            ushort nBase;

            nLength = 4;
            nPos = 0;
            WriteHeader(ref nPos, nLength, 1, 1);

            Buffer2[nPos] = (byte)(nMsgId % 256);
            Buffer2[nPos + 1] = (byte)(nMsgId / 256);
            Buffer2[nPos + 2] = (byte)(wFlag % 256);
            Buffer2[nPos + 3] = (byte)(wFlag / 256);
            nPos += 4;

            nBase = ComputeChecksum2(nLength);

            WriteUInt16(nPos, nBase);
        }

        /// <summary>
        /// nSrcRefId is stored as the first value and nDestRefId as the second, under header and
        /// exchange type 1.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short SendLinkCommand(ixreRel.NetTypes.LINK_PARAMS_TYPE pParams, ushort nSrcRefId, ushort nDestRefId)
        {
            bool bIsFree = false;

            LinkParams = pParams;

            bIsFree = OpenPort();
            if (bIsFree == false) return 2017;

            bIsFree = ConfigureSerial(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, false);
            if (bIsFree == false) { ShutdownPort(); return 1003; }

            bIsFree = IsChannelActive(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, true);
            if (bIsFree == false) return 1003;

            WriteRefIdPacket(nSrcRefId, nDestRefId);

            ApplyLinkParams();
            TransmitFrame(true, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 1, 0, Convert.ToInt32(1));
            ShutdownPort();

            return LinkState;
        }

        /// <summary>
        /// Header type 2 with an empty payload, so the checksum over zero bytes follows the header
        /// directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteStatusRequest()
        {
            short pos = 0, len;
            ushort wCrc;

            len = 0;
            pos = 0;
            WriteHeader(ref pos, len, 2, 1);

            wCrc = ComputeChecksum2(len);

            WriteUInt16(pos, wCrc);
        }

        /// <summary>
        /// The payload is a tag byte, the delimiter, 128 plus iMsgID, the text length, then the
        /// text at one byte per char. The declared length is the text length plus 7, so 3 chars
        /// give 10 and byte 3 holds 3.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteTextPacket(string sSource, byte iMsgID, byte nExtTag, char sDelimiter, string sSeparator1, string sSeparator2)
        {
            short nByteBase = 0;
            short nParamCount = 0;
            short nIdx = 0;
            ushort nCrc;

            nParamCount = (short)sSource.Length;
            nParamCount += 7;
            nByteBase = 0;
            WriteHeader(ref nByteBase, nParamCount, 63, 1);

            Buffer2[nByteBase] = nExtTag;
            Buffer2[nByteBase + 1] = (byte)sDelimiter;
            // The sum is cast to byte, so ids of 128 or more wrap: 130 gives 2.
            Buffer2[nByteBase + 2] = (byte)(128 + iMsgID);
            Buffer2[nByteBase + 3] = (byte)(nParamCount - 7);

            for (nIdx = 0; nIdx < nParamCount - 7; nIdx++)
            {
                // Only the low 8 bits of each char are kept.
                Buffer2[nByteBase + 4 + nIdx] = (byte)sSource[nIdx];
            }

            // The checksum is placed nParamCount bytes past the header and covers that same count.
            nByteBase += nParamCount;
            nCrc = ComputeChecksum2(nParamCount);
            WriteUInt16(nByteBase, nCrc);
        }

        /// <summary>
        /// nRetryInRing reaches the writer as the id byte and timout as the leading tag byte. After
        /// the exchange, status 1001 or 1002 is returned as is; any other status yields 0, with the
        /// reply copied into pBuffer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short ProcessTextCommand(ixreRel.NetTypes.LINK_PARAMS_TYPE pParams, string sTelNo, byte nRetryInRing, byte timout, char sDelimiter, ref byte[] pBuffer, string sSeparator1, string sSeparator2)
        {
            ushort nIdx;
            bool bIsFree = false;

            LinkParams = pParams;

            bIsFree = OpenPort();
            if (bIsFree == false) return 2017;

            bIsFree = ConfigureSerial(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, false);
            if (bIsFree == false) { ShutdownPort(); return 1003; }

            bIsFree = IsChannelActive(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, true);
            if (bIsFree == false) return 1003;

            WriteTextPacket(sTelNo, nRetryInRing, timout, sDelimiter, sSeparator1, sSeparator2);

            ApplyLinkParams();

            // A zero timout switches to a single try, with a timeout of nRetryInRing times 1000,
            // so 5 gives 5000. The ushort cast wraps above 65: 70 gives 4464. This runs after
            // ApplyLinkParams, and the maxRetry of 1 is what TransmitFrame then receives.
            if (timout == 0)
            {
                ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).timeout = (ushort)(nRetryInRing * 1000);
                ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry = 1;
            }

            TransmitFrame(true, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 63, 0, Convert.ToInt32(1));
            ShutdownPort();

            if (LinkState == 1001) return 1001;
            if (LinkState == 1002) return 1002;

            // Copies Channel2.PayloadSize bytes from Buffer, starting 15 bytes past FrameOffset.
            // pBuffer must hold at least that many bytes or the loop throws.
            for (nIdx = 0; nIdx < Channel2.PayloadSize; nIdx++)
            {
                pBuffer[nIdx] = Buffer[FrameOffset + 1 + 14 + nIdx];
            }

            return 0;
        }

        /// <summary>
        /// panic selects one of three sets of prefix, currency and command text. Any value outside
        /// 1 to 3 returns 2051 before LinkParams is even assigned.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short BuildBalanceMessage(ixreRel.NetTypes.LINK_PARAMS_TYPE pParams, byte panic)
        {
            short reval = 0;
            short nIdx;
            string strCmdBase, strPrefix, strCurrency;
            byte nCmdLen, nPrefixLen, nCurrencyLen;
            short len;
            ushort nCrc;
            bool isFree;

            strCmdBase = "";
            strPrefix = "";
            strCurrency = "";

            isFree = panic >= 1 && panic <= 3;
            if (isFree == false) return 2051;

            LinkParams = pParams;

            isFree = OpenPort();
            if (isFree == false) return 2017;

            isFree = ConfigureSerial(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, false);
            if (isFree == false) { ShutdownPort(); return 1003; }

            isFree = IsChannelActive(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, true);
            if (isFree == false) return 1003;

            switch (panic)
            {
                // Cases 1 and 3 send the same command text and differ only in the prefix string.
                case 1:
                    strPrefix = "balance is";
                    strCurrency = "Rial";
                    strCmdBase = "\"*140*1#\",15";
                    break;
                case 2:
                    strPrefix = "Etebar";
                    strCurrency = "Rial";
                    strCmdBase = "\"*141*1#\",15";
                    break;
                case 3:
                    strPrefix = "Etebar";
                    strCurrency = "Rial";
                    strCmdBase = "\"*140*1#\",15";
                    break;
            }

            nCmdLen = (byte)strCmdBase.Length;
            nPrefixLen = (byte)strPrefix.Length;
            nCurrencyLen = (byte)strCurrency.Length;
            // The declared length counts three fixed bytes, three length bytes and the three
            // strings. For case 1 the command is 12 chars, the prefix 10 and the currency 4,
            // giving 4 + 12 + 1 + 10 + 1 + 4 = 32.
            len = (short)(4 + nCmdLen + 1 + nPrefixLen + 1 + nCurrencyLen);

            reval = 0;
            BuildHeader(ref reval, len, 63, 1);

            // The fixed bytes are 1, then panic, then 96. Each string then follows as a length
            // byte and its chars.
            Buffer2[reval++] = 1;
            Buffer2[reval++] = panic;
            Buffer2[reval++] = 96;

            Buffer2[reval++] = nCmdLen;
            for (nIdx = 0; nIdx < nCmdLen; nIdx++)
            {
                Buffer2[reval++] = (byte)strCmdBase[nIdx];
            }

            Buffer2[reval++] = nPrefixLen;
            for (nIdx = 0; nIdx < nPrefixLen; nIdx++)
            {
                Buffer2[reval++] = (byte)strPrefix[nIdx];
            }

            Buffer2[reval++] = nCurrencyLen;
            for (nIdx = 0; nIdx < nCurrencyLen; nIdx++)
            {
                Buffer2[reval++] = (byte)strCurrency[nIdx];
            }

            // reval has reached the end of the payload here, so the checksum lands right after it.
            nCrc = ComputeChecksum2(len);
            WriteUInt16(reval, nCrc);

            ApplyLinkParams();
            TransmitFrame(true, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 63, 0, Convert.ToInt32(1));
            ShutdownPort();

            return LinkState;
        }

        /// <summary>
        /// Works like BuildBalanceMessage, but with a leading 2 and two strings: a command start
        /// and a closing suffix. panic outside 1 to 3 returns 2051.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short BuildTransferMessage(ixreRel.NetTypes.LINK_PARAMS_TYPE pParams, byte panic)
        {
            short reval = 0;
            short nIdx;
            string strCmdBase, strSuffix;
            byte nCmdLen, nSuffixLen;
            short len;
            ushort nCrc;
            bool isFree;

            strCmdBase = "";
            strSuffix = "";

            isFree = panic >= 1 && panic <= 3;
            if (isFree == false) return 2051;

            LinkParams = pParams;

            isFree = OpenPort();
            if (isFree == false) return 2017;

            isFree = ConfigureSerial(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, false);
            if (isFree == false) { ShutdownPort(); return 1003; }

            isFree = IsChannelActive(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, true);
            if (isFree == false) return 1003;

            // Cases 2 and 3 are identical; case 1 uses a different start that already ends in #.
            switch (panic)
            {
                case 1:
                    strCmdBase = "\"*140*#";
                    strSuffix = "#\"";
                    break;
                case 2:
                    strCmdBase = "\"*141*";
                    strSuffix = "#\"";
                    break;
                case 3:
                    strCmdBase = "\"*141*";
                    strSuffix = "#\"";
                    break;
            }

            nCmdLen = (byte)strCmdBase.Length;
            nSuffixLen = (byte)strSuffix.Length;
            // For case 1 the start is 7 chars and the suffix 2, giving 3 + 7 + 1 + 2 = 13; cases 2
            // and 3 give 12.
            len = (short)(3 + nCmdLen + 1 + nSuffixLen);

            reval = 0;
            BuildHeader(ref reval, len, 63, 1);

            Buffer2[reval++] = 2;
            Buffer2[reval++] = 96;

            Buffer2[reval++] = nCmdLen;
            for (nIdx = 0; nIdx < nCmdLen; nIdx++)
            {
                Buffer2[reval++] = (byte)strCmdBase[nIdx];
            }

            Buffer2[reval++] = nSuffixLen;
            for (nIdx = 0; nIdx < nSuffixLen; nIdx++)
            {
                Buffer2[reval++] = (byte)strSuffix[nIdx];
            }

            nCrc = ComputeChecksum2(len);
            WriteUInt16(reval, nCrc);

            ApplyLinkParams();
            TransmitFrame(true, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 63, 0, Convert.ToInt32(1));
            ShutdownPort();

            return LinkState;
        }

        /// <summary>
        /// Sends the empty type 2 request and reduces the outcome to 1001, 1002, or 0 for every
        /// other status.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short CheckLinkStatus(ixreRel.NetTypes.LINK_PARAMS_TYPE pParams)
        {
            bool isFree = false;

            LinkParams = pParams;

            isFree = OpenPort();
            if (isFree == false) return 2017;

            isFree = ConfigureSerial(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, false);
            if (isFree == false) { ShutdownPort(); return 1003; }

            isFree = IsChannelActive(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, true);
            if (isFree == false) return 1003;

            WriteStatusRequest();

            ApplyLinkParams();
            TransmitFrame(true, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 2, 0, Convert.ToInt32(1));
            ShutdownPort();

            if (LinkState == 1001) return 1001;
            if (LinkState == 1002) return 1002;

            return 0;
        }

        /// <summary>
        /// Three-byte payload under type 24: a fixed 1, then wFlag low byte first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void WriteFlagPacket(ushort wFlag)
        {
            short pos = 0, len;
            ushort nParam;

            len = 3;
            pos = 0;
            WriteHeader(ref pos, len, 24, 1);

            Buffer2[pos + 0] = 1;
            Buffer2[pos + 1] = (byte)(wFlag % 256);
            Buffer2[pos + 2] = (byte)(wFlag / 256);
            pos += 3;

            nParam = ComputeChecksum2(len);

            WriteUInt16(pos, nParam);
        }

        /// <summary>
        /// wFlag must lie between 1 and MaxBlockSize, so 0 returns 2025. This test comes after
        /// LinkParams is stored but before any port check.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short ValidateLinkResponse(ixreRel.NetTypes.LINK_PARAMS_TYPE pParams, ushort wFlag)
        {
            bool isFree = false;

            LinkParams = pParams;

            isFree = wFlag >= 1 && wFlag <= MaxBlockSize;
            if (isFree == false) return 2025;

            isFree = OpenPort();
            if (isFree == false) return 2017;

            isFree = ConfigureSerial(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, false);
            if (isFree == false) { ShutdownPort(); return 1003; }

            isFree = IsChannelActive(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, true);
            if (isFree == false) return 1003;

            WriteFlagPacket(wFlag);

            ApplyLinkParams();
            TransmitFrame(true, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 24, 0, Convert.ToInt32(1));
            ShutdownPort();

            // As in CheckLinkStatus, only 1001 and 1002 pass through; any other status is reported
            // as 0.
            if (LinkState == 1001) return 1001;
            if (LinkState == 1002) return 1002;

            return 0;
        }
    }
}
