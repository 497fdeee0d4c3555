/*
 * Defines the numeric codes of a device's framing protocol: message kinds, priorities, status and
 * error values, channel states, port bounds, command and slot bytes, flag bits and baud rates. It
 * also holds the per-exchange fields that a frame is built from and parsed into. Outgoing bytes go
 * into Buffer2 and received bytes are read from Buffer. Counter carries the result of the last
 * exchange. ExchangeDateBuffer builds a date frame, sends it and waits for the reply through
 * ComputeValue. It then reads a two-byte result from Buffer, while ReadUInt32BigEndian extracts
 * four-byte values from that same buffer.
 */
using System;
using System.Runtime.CompilerServices;

namespace Device.Protocol
{
    internal partial class BlockLink
    {
        /// <summary>
        /// Message kind codes run 1 to 3 with no gaps.
        /// </summary>
        public const byte KindRequest = 1;
        public const byte KindResponse = 2;
        public const byte KindNotify = 3;

        /// <summary>
        /// These two data kinds share their byte values with CodeSixty (0x3C) and CodeSixtyTwo
        /// (0x3E), so a switch over bytes cannot tell them apart by value alone.
        /// </summary>
        public const byte KindDataLow = 0x3C;
        public const byte KindDataHigh = 0x3E;

        public const byte PriorityLow = 1;
        public const byte PriorityMedium = 2;
        public const byte PriorityHigh = 3;

        /// <summary>
        /// ErrorNone and StatusOk are both zero, which matches ExchangeDateBuffer treating a
        /// Counter of zero as a successful reply.
        /// </summary>
        public const short ErrorNone = 0;
        public const short StatusOk = 0;

        /// <summary>
        /// Non-zero statuses start at 1001, well away from the zero success value.
        /// </summary>
        public const short StatusBusy = 1001;
        public const short StatusTimeout = 1002;

        /// <summary>
        /// State bytes run 0x00 to 0x04 and then jump to 0x06; no state here uses 0x05.
        /// </summary>
        public const byte StateIdle = 0x00;
        public const byte StateOpening = 0x01;
        public const byte StateActive = 0x02;
        public const byte StateClosing = 0x03;
        public const byte StateFaulted = 0x04;
        public const byte StateRetired = 0x06;
        /// <summary>
        /// Port numbers are bounded by these two values, from 10001 up to 50000.
        /// </summary>
        public const int PortBase = 10001;
        public const int PortLimit = 50000;

        private const byte MaskGroupA = 0x0e;
        private const byte MaskGroupB = 0x0f;
        private const byte MaskGroupC = 0x10;

        private const byte MaskGroupD = 0x20;
        /// <summary>
        /// ChannelTen has the same value as SlotTen and CodeTen, 0x0a.
        /// </summary>
        public const byte ChannelTen = 0x0a;
        /// <summary>
        /// The three command range bytes are consecutive, 0x60 to 0x62.
        /// </summary>
        public const byte CommandRangeStart = 0x60;

        public const byte CommandRangeMid = 0x61;
        public const byte CommandRangeEnd = 0x62;

        /// <summary>
        /// Each slot name spells the decimal value of its byte, for example SlotTwenty is 0x14 =
        /// 20, and the list skips values; SlotThirtyEightA and SlotThirtyEightB both hold 0x26, so
        /// either name yields the same byte.
        /// </summary>
        public const byte SlotOne = 0x01;
        public const byte SlotTwo = 0x02;
        public const byte SlotThree = 0x03;
        public const byte SlotFour = 0x04;
        public const byte SlotFive = 0x05;
        public const byte SlotSix = 0x06;
        public const byte SlotSeven = 0x07;
        public const byte SlotEight = 0x08;
        public const byte SlotNine = 0x09;
        public const byte SlotTen = 0x0a;
        public const byte SlotTwelve = 0x0c;
        public const byte SlotThirteen = 0x0d;
        public const byte SlotFourteen = 0x0e;
        public const byte SlotFifteen = 0x0f;
        public const byte SlotSixteen = 0x10;
        public const byte SlotTwenty = 0x14;
        public const byte SlotNineteen = 0x13;
        public const byte SlotTwentyThree = 0x17;
        public const byte SlotTwentyFour = 0x18;
        public const byte SlotTwentyFive = 0x19;
        public const byte SlotTwentyEight = 0x1c;
        public const byte SlotTwentyNine = 0x1d;
        public const byte SlotThirty = 0x1e;
        public const byte SlotThirtyOne = 0x1f;
        public const byte SlotThirtyTwo = 0x20;
        public const byte SlotThirtyThree = 0x21;
        public const byte SlotThirtySeven = 0x25;
        public const byte SlotThirtyEightA = 0x26;
        public const byte SlotThirtyEightB = 0x26;
        public const byte SlotThirtyNine = 0x27;
        public const byte SlotForty = 0x28;
        public const byte SlotFortyOne = 0x29;
        public const byte SlotFortyTwo = 0x2a;
        public const byte SlotFortyThree = 0x2b;
        public const byte SlotFortyFour = 0x2c;
        public const byte SlotFifty = 0x32;
        public const byte SlotFiftyOne = 0x33;
        public const byte SlotFiftyTwo = 0x34;
        public const byte SlotFiftyThree = 0x35;

        /// <summary>
        /// Each code name spells the decimal value of its byte (CodeOneFortySeven is 0x93 = 147);
        /// names ending in Alt, A, B or C repeat an existing value, so several names can map to one
        /// byte on the wire.
        /// </summary>
        public const byte CodeOne = 0x01;
        public const byte CodeTwo = 0x02;
        public const byte CodeThree = 0x03;
        public const byte CodeFour = 0x04;
        public const byte CodeFive = 0x05;
        public const byte CodeSix = 0x06;
        public const byte CodeSixAlt = 0x06;
        public const byte CodeSeven = 0x07;
        public const byte CodeEight = 0x08;
        public const byte CodeEightAlt = 0x08;
        public const byte CodeNine = 0x09;

        public const byte CodeTen = 0x0a;
        public const byte CodeTenAlt = 0x0a;
        public const byte CodeEleven = 0x0b;
        public const byte CodeElevenAlt = 0x0b;
        public const byte CodeTwelve = 0x0c;
        public const byte CodeTwelveAlt = 0x0c;
        public const byte CodeThirteen = 0x0d;
        public const byte CodeFourteen = 0x0e;
        public const byte CodeFifteen = 0x0f;
        public const byte CodeSixteen = 0x10;
        public const byte CodeSeventeen = 0x11;
        public const byte CodeEighteen = 0x12;
        public const byte CodeTwenty = 0x14;
        public const byte CodeTwentyTwo = 0x16;
        public const byte CodeTwentyThree = 0x17;
        public const byte CodeTwentyFour = 0x18;

        /// <summary>
        /// Mode values 1 to 3 sit between the code constants but are separate from them, even
        /// though they share their byte values with CodeOne to CodeThree.
        /// </summary>
        public const byte ModeOne = 0x01;
        public const byte ModeTwo = 0x02;
        public const byte ModeThree = 0x03;
        public const byte CodeTwentyFive = 0x19;
        public const byte CodeTwentySix = 0x1A;
        public const byte CodeTwentySeven = 0x1B;

        public const byte CodeTwentyNineA = 0x1D;

        public const byte CodeTwentyNineB = 0x1D;
        public const byte CodeThirty = 0x1E;
        public const byte CodeThirtyOne = 0x1F;
        public const byte CodeThirtyTwo = 0x20;
        public const byte CodeThirtyThree = 0x21;
        public const byte CodeThirtyFour = 0x22;
        public const byte CodeThirtyFive = 0x23;
        public const byte CodeThirtySixA = 0x24;

        public const byte CodeThirtySixB = 0x24;

        public const byte CodeThirtySeven = 0x25;
        public const byte CodeThirtyEight = 0x26;
        public const byte CodeThirtyNine = 0x27;

        public const byte CodeForty = 0x28;
        public const byte CodeFortyOne = 0x29;
        public const byte CodeFortyTwo = 0x2A;
        public const byte CodeFortyThree = 0x2B;
        public const byte CodeFortyFour = 0x2C;

        public const byte CodeFortyFive = 0x2D;
        public const byte CodeFortySix = 0x2E;
        public const byte CodeFortySeven = 0x2F;
        public const byte CodeFortyEight = 0x30;
        public const byte CodeFortyNine = 0x31;
        public const byte CodeFiftyA = 0x32;
        public const byte CodeFiftyB = 0x32;
        public const byte CodeFiftyC = 0x32;
        public const byte CodeFiftyOne = 0x33;
        public const byte CodeFiftyTwo = 0x34;
        public const byte CodeFiftyThree = 0x35;
        public const byte CodeFiftyFour = 0x36;
        public const byte CodeFiftyFive = 0x37;
        public const byte CodeFiftySix = 0x38;
        public const byte CodeSixty = 0x3C;
        public const byte CodeSixtyOne = 0x3D;
        public const byte CodeSixtyTwo = 0x3E;
        public const byte CodeSixtyThreeA = 0x3F;
        public const byte CodeSixtyThreeB = 0x3F;
        public const byte CodeSixtyFour = 0x40;
        public const byte CodeSixtySix = 0x42;

        public const byte CodeEightyTwo = 0x52;
        public const byte CodeEightyThree = 0x53;
        public const byte CodeEightyFour = 0x54;

        public const byte CodeOneEighteen = 0x76;
        public const byte CodeOneTwentyOne = 0x79;

        public const byte CodeOneFortySeven = 0x93;
        public const byte CodeOneFortyEight = 0x94;
        public const byte CodeOneFortyNine = 0x95;
        public const byte CodeOneFifty = 0x96;
        public const byte CodeOneFiftyOne = 0x97;
        public const byte CodeOneFiftyTwo = 0x98;
        public const byte CodeOneFiftyThree = 0x99;
        public const byte CodeOneFiftyFour = 0x9A;

        public const byte CodeNinetyOne = 0x5b;
        public const byte CodeNinetyTwo = 0x5c;
        public const byte CodeNinetyFive = 0x5F;

        public const byte CodeNinetyNine = 0x63;
        public const byte CodeOneHundred = 0x64;
        public const byte CodeOneHundredOne = 0x65;
        public const byte CodeOneHundredTwo = 0x66;
        public const byte CodeOneHundredThree = 0x67;

        public const byte CodeOneHundredFour = 0x68;
        public const byte CodeOneHundredFive = 0x69;
        public const byte CodeOneHundredSix = 0x6a;

        /// <summary>
        /// Each flag is a single bit from 0x01 to 0x80, so several can be combined with bitwise OR
        /// into one byte and tested with AND.
        /// </summary>
        public const byte FlagBit0 = 0x01;
        public const byte FlagBit1 = 0x02;
        public const byte FlagBit2 = 0x04;
        public const byte FlagBit3 = 0x08;
        public const byte FlagBit4 = 0x10;
        public const byte FlagBit5 = 0x20;
        public const byte FlagBit6 = 0x40;
        public const byte FlagBit7 = 0x80;

        public const byte ChecksumSeedA = 0xdd;

        public const byte ChecksumSeedB = 0xEE;

        public const byte CodeOneOneThree = 0x71;
        public const byte CodeOneOneTwo = 0x70;

        public const byte CodeSixtyEight = 0x44;

        public const byte CodeOneSixtyTwo = 0xa2;

        public const byte CodeOneSeventyEight = 0xb2;
        public const byte CodeTwoHundredFour = 0xcc;

        public const byte CodeTwoHundred = 0xc8;
        public const byte LengthFourteenA = 0x0e;
        public const byte LengthFourteenB = 0x0e;
        public const byte CodeTwoHundredOne = 0xc9;
        /// <summary>
        /// CodeTwentySixA and CodeTwentySixB are 0x1a, the same command byte that
        /// ExchangeDateBuffer passes to BuildHeader and ComputeValue.
        /// </summary>
        public const byte CodeTwentySixA = 0x1a;
        public const byte CodeTwentySevenA = 0x1b;
        public const byte CodeTwoHundredTwo = 0xca;
        public const byte CodeSevenA = 0x07;
        public const byte CodeNineteen = 0x13;
        public const byte CodeTwoHundredOneAlt = 0xc9;
        public const byte CodeTwentySixB = 0x1a;
        public const byte CodeTwentySevenB = 0x1b;

        public const byte LengthFourteenC = 0x0E;
        public const byte CodeThirteenAlt = 0x0D;
        public const byte CodeTwentyFiveAlt = 0x19;

        /// <summary>
        /// Supported serial speeds, from 1200 up to 921600 bits per second.
        /// </summary>
        public const int BaudRate19200 = 19200;
        public const int BaudRate9600 = 9600;
        public const int BaudRate4800 = 4800;
        public const int BaudRate2400 = 2400;
        public const int BaudRate1200 = 1200;
        public const int BaudRate38400 = 38400;
        public const int BaudRate57600 = 57600;
        public const int BaudRate115200 = 115200;
        public const int BaudRate230400 = 230400;
        public const int BaudRate460800 = 460800;
        public const int BaudRate921600 = 921600;

        /// <summary>
        /// Scan slot positions mostly step by four; ScanSlotAD repeats the value 93 of ScanSlotW.
        /// </summary>
        private const byte ScanSlotA = 15;
        private const byte ScanSlotB = 19;
        private const byte ScanSlotC = 23;
        private const byte ScanSlotD = 27;
        private const byte ScanSlotE = 31;
        private const byte ScanSlotF = 35;
        private const byte ScanSlotG = 39;
        private const byte ScanSlotH = 43;
        private const byte ScanSlotI = 47;
        private const byte ScanSlotJ = 51;
        private const byte ScanSlotK = 55;
        private const byte ScanSlotL = 59;
        private const byte ScanSlotM = 60;
        private const byte ScanSlotN = 64;
        private const byte ScanSlotO = 65;
        private const byte ScanSlotP = 69;
        private const byte ScanSlotQ = 73;
        private const byte ScanSlotR = 77;
        private const byte ScanSlotS = 81;
        private const byte ScanSlotT = 82;
        private const byte ScanSlotU = 83;
        private const byte ScanSlotV = 87;
        private const byte ScanSlotW = 93;
        private const byte ScanSlotX = 94;
        private const byte ScanSlotY = 95;
        private const byte ScanSlotZ = 99;
        private const byte ScanSlotAA = 103;
        private const byte ScanSlotAB = 107;
        private const byte ScanSlotAC = 108;
        private const byte ScanSlotAD = 93;
        private const byte ScanSlotAE = 97;

        public const byte ChannelOne = 0x01;
        public const byte ChannelTwo = 0x02;

        public const byte GroupOne = 0x01;
        public const byte GroupTwo = 0x02;

        public byte ControlCode;

        /// <summary>
        /// These static fields are shared by every BlockLink instance, not kept per link.
        /// </summary>
        private static bool isConnected;
        private static object sharedObject;
        private static ushort sessionCounter;

        public ChannelState ActiveState;

        public bool IsDone;

        private byte retryCount;
        private byte lastStatus;

        private ushort errorCode;
        private byte channel;
        private object rawBuffer;
        private object auxDataA;
        private object auxDataB;
        private object conversionTable;
        private object cachedValue;
        public byte CurrentByte;

        public byte Kind;
        public ControlBlock Body;
        public short BufferOffset;
        /// <summary>
        /// After an exchange, zero means the reply arrived and can be parsed; ExchangeDateBuffer
        /// returns it unchanged to its caller.
        /// </summary>
        public short Counter;
        /// <summary>
        /// Cast to LINK_PARAMS_TYPE where used; ExchangeDateBuffer reads its maxRetry to bound the
        /// wait for a reply.
        /// </summary>
        public object LinkParams;
        public byte Flags;
        public ushort Checksum;
        /// <summary>
        /// Received frame bytes, cast to byte[] on every access; both methods read from it.
        /// </summary>
        public object Buffer;
        public short ByteIndex;
        /// <summary>
        /// Base position of the received frame inside Buffer; the date reply's two result bytes sit
        /// 15 and 16 bytes past it.
        /// </summary>
        public short Offset;
        /// <summary>
        /// Outgoing frame bytes; ExchangeDateBuffer writes the header, payload and checksum here
        /// before SendPacket.
        /// </summary>
        public object Buffer2;
        public short FrameLength;
        public object Channel;
        public bool IsAcknowledged;
        public byte Retries;
        public uint TimestampA;
        public uint TimestampB;
        public uint TimestampC;
        public uint TimestampD;
        public uint TimestampE;
        public uint TimestampF;
        public uint TimestampG;
        public uint TimestampH;
        public uint TimestampI;
        public uint TimestampJ;
        public uint TimestampK;
        public uint TimestampL;
        public uint TimestampM;
        public uint TimestampN;
        public uint TimestampO;
        public byte DayOfMonth;
        public byte Mode;
        public byte SubMode;
        public uint CounterA;
        public uint CounterB;
        public uint CounterC;
        public byte ByteAt107;
        public byte ByteAt108;
        public uint AccumulatorA;
        public uint AccumulatorB;
        public uint AccumulatorC;
        public uint AccumulatorD;

        /// <summary>
        /// NoInlining keeps this method as its own call frame in the runtime, so the JIT never
        /// folds it into callers.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public uint ReadUInt32BigEndian(byte d)
        {
            // The byte at d becomes the least significant byte and d+3 the most significant. For
            // example, 0x78 0x56 0x34 0x12 starting at d gives 0x12345678. Because d is a byte,
            // only the first 259 bytes of Buffer can be reached, and d+3 past the array end throws
            // IndexOutOfRangeException.
            uint lowest = ((byte[])Buffer)[(int)d];
            uint second = ((byte[])Buffer)[d + 1];
            second <<= 8;
            uint third = ((byte[])Buffer)[d + 2];
            third <<= 16;
            uint highest = ((byte[])Buffer)[d + 3];
            highest <<= 24;
            // The four shifted parts never overlap, so adding them gives the same result as OR-ing
            // them.
            return highest + third + second + lowest;
        }

        /// <summary>
        /// NoInlining here too keeps the exchange in its own call frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public short ExchangeDateBuffer(ixreRel.NetTypes.DATE_TYPE d, ref ushort m)
        {
            // BuildHeader takes position by ref, so the date payload is written wherever
            // BuildHeader leaves position after the header.
            short position = 0;
            ushort checksum = 0;
            // The payload is three bytes: year as an offset from 2000, then month, then day.
            short length = 3;

            BuildHeader(ref position, length, 0x1a, 1);
            ((byte[])Buffer2)[(int)position] = (byte)(d.y - 2000);
            ((byte[])Buffer2)[position + 1] = d.m;
            ((byte[])Buffer2)[position + 2] = d.d;
            // The checksum is written straight after the three payload bytes, at position + 3. For
            // example, 2024-05-09 is sent as the bytes 24, 5 and 9 and then the checksum.
            checksum = ComputeChecksum(length);
            WriteChecksum((short)(position + 3), checksum);

            // The frame must be fully written to Buffer2 before it is sent. ComputeValue is called
            // with the same command byte 0x1a as the header, so the reply is matched to this
            // request, and it runs only after the send.
            SendPacket();
            ComputeValue(false, ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).maxRetry, 0x1a, 0, 1);

            // The reply is parsed only when Counter is zero; on any other value m is left exactly
            // as the caller passed it.
            if (Counter == 0)
            {
                // The two result bytes are read low byte first. For example, 0x34 at position and
                // 0x12 at position + 1 give 0x12 * 256 + 0x34 = 0x1234.
                position = (short)(Offset + 14 + 1);
                m = (ushort)(((byte[])Buffer)[position + 1] * 256 + ((byte[])Buffer)[(int)position]);
            }
            // The caller gets Counter itself, so zero signals that m was filled in.
            return Counter;
        }
    }
}
