/*
 * FrameEncoder's link core, which the other pieces of the class call and do not hold: the constructors,
 * opening and closing the medium (UDP for chType 6 and 11 to cbf.pwIP:pwPort from the local cbf.pcPort, the
 * serial port cbf.comPort for chType 2, 3, 5 and 8, the caller's TCP socket cbf.xTCP for chType 10), sending
 * the frame in Buffer2, waiting for the reply and its ack, and retrying. Written from the callers in this
 * family and from the same steps in the part's other link bases (LinkBase, DateCodec).
 */
using System;
using System.IO.Ports;
using System.Net;
using System.Net.Sockets;
using ixreRel;

namespace App.Framing
{
    internal partial class FrameEncoder
    {
        /// <summary>UDP port of a PW unit when cbf.pwPort is not set.</summary>
        public const int PwPort = 10001;

        // Calendar tables of the date conversion (FrameEncoder.5): day offset and month length per month,
        // Gregorian to Solar Hijri (packedTable) and back (decodeTable), and the Solar Hijri leap years
        // from 1376 on (LookupTable). The same tables as LinkBase's m_table, sh_table and shams_leap_tbl.
        private static readonly byte[] GregorianToSolar = { 10, 30, 11, 30, 9, 29, 11, 31, 10, 31, 10, 31, 9, 31, 9, 31, 9, 31, 8, 30, 9, 30, 9, 30 };
        private static readonly byte[] SolarToGregorian = { 20, 31, 20, 30, 21, 31, 21, 30, 22, 31, 22, 31, 22, 30, 22, 31, 21, 30, 21, 31, 20, 31, 19, 28 };
        private static readonly byte[] SolarLeapYears =
        {
            0,0,0,1,0,0,0,1,0,0, 0,1,0,0,0,1,0,0,0,1, 0,0,0,1,0,0,0,1,0,0, 0,0,1,0,0,0,1,0,0,0, 1,0,0,0,1,0,0,0,1,0,
            0,0,1,0,0,0,1,0,0,0, 1,0,0,0,0,1,0,0,0,1, 0,0,0,1,0,0,0,1,0,0, 0,1,0,0,0,1,0,0,0,1, 0,0,0,1,0,0,0,0,1,0
        };

        public FrameEncoder() : this(0)
        {
        }

        public FrameEncoder(byte channel)
        {
            Channel = channel;
            Buffer = new byte[5000];
            Buffer2 = new byte[5000];
            Snapshot.Payload = new byte[16];
            packedTable = GregorianToSolar;
            decodeTable = SolarToGregorian;
            LookupTable = SolarLeapYears;
        }

        /// <summary>Takes the session key state (key, its system number and mode) that the facade keeps.</summary>
        public void SetSnapshot(ConfigSnapshot state)
        {
            if (state.Payload != null)
                Array.Copy(state.Payload, Snapshot.Payload, 16);
            Snapshot.Length = state.Length;
            Snapshot.Command = state.Command;
        }

        /// <summary>True for the LAN channels (UDP).</summary>
        public bool ValidateLinkType()
        {
            return LinkParams.chType == 6 || LinkParams.chType == 11;
        }

        /// <summary>True for the block device (hwType 6), which uses the type-A frame for every command.</summary>
        public bool IsNotTypeSix()
        {
            return LinkParams.hwType == 6;
        }

        private byte TranslateCode(byte year)
        {
            int index = year < 76 ? year + 24 : year - 76;
            return ((byte[])LookupTable)[index];
        }

        private byte ComputeAlignment(byte year)
        {
            return (byte)(year % 4 == 0 ? 1 : 0);
        }

        /// <summary>Opens the medium of cbf.chType; false when it cannot be opened.</summary>
        public bool OpenPort()
        {
            IsPending = false;
            try
            {
                if (ValidateLinkType())
                {
                    UdpClient client = new UdpClient();
                    client.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                    client.Client.Bind(new IPEndPoint(IPAddress.Any, LinkParams.pcPort));
                    lineHandle = client;
                    stateObject = new IPEndPoint(IPAddress.Any, 0);
                    ConnectUdp(lineHandle, LinkParams.pwIP, LinkParams.pwPort > 0 ? LinkParams.pwPort : PwPort);
                    return true;
                }
                if (LinkParams.chType == 10)
                    return LinkParams.xTCP != null;
                if (LinkParams.chType == 2 || LinkParams.chType == 3 || LinkParams.chType == 5 || LinkParams.chType == 8)
                {
                    Transport = new SerialPort();
                    SetSerialPortName(Transport, ConcatObjects("COM", LinkParams.comPort));
                    OpenSerialPort(Transport);
                    SetSerialParity(Transport, Parity.None);
                    SetSerialDataBits(Transport, 8);
                    SetSerialStopBits(Transport, StopBits.One);
                    IsPending = true;
                }
                return true;
            }
            catch
            {
                ShutdownPort();
                return false;
            }
        }

        public void ShutdownPort()
        {
            try
            {
                if (lineHandle != null)
                    CloseUdp(lineHandle);
                else if (IsPending)
                    CloseSerialPort(Transport);
            }
            catch
            {
            }
            lineHandle = null;
            IsPending = false;
        }

        /// <summary>Sends the frame in Buffer2 (Length bytes and one more, as the link bases do).</summary>
        public void ApplyLinkParams()
        {
            int size = Length + 1;
            if (!MatchesRoute())
                return;
            if (Snapshot.IsValid && !Snapshot.IsAck)
            {
                Snapshot.IsAck = true;
                TransformFrame();
            }
            try
            {
                if (LinkParams.chType == 4)
                    LinkState = 0;
                else if (ValidateLinkType())
                    ((UdpClient)lineHandle).Send(Buffer2, size);
                else if (LinkParams.chType == 10)
                    LinkParams.xTCP.Send(Buffer2, 0, size, SocketFlags.None);
                else if (IsPending)
                    ((SerialPort)Transport).Write(Buffer2, 0, size);
            }
            catch
            {
            }
        }

        /// <summary>Serial: waits for six carrier bytes and the sync byte 221.</summary>
        public bool ExchangeFrame(ushort timeout, byte carrier)
        {
            byte count = 0;
            LinkState = 1001;
            if (!IsPending)
                return false;
            SetSerialReadTimeout(Transport, timeout);
            do
            {
                byte c = ReadStatusByte();
                if (LinkState == 1001)
                    return false;
                count = (byte)(c == carrier ? count + 1 : 0);
            } while (count < 6);
            SetSerialReadTimeout(Transport, 100);
            byte sync;
            do
            {
                sync = ReadStatusByte();
                if (LinkState == 1001)
                    return false;
            } while (sync != 221);
            LinkState = 0;
            return true;
        }

        /// <summary>
        /// LAN: waits up to timeout ms for a datagram and finds the carrier and sync byte in it. frameType 1 (old
        /// frame) moves the bytes after the sync byte to the start of Buffer; frameType 2 (type-A frame) leaves the
        /// datagram in place, with FrameOffset at the sync byte, and reads the header after it.
        /// </summary>
        public void SendRequestQueued(int timeout, byte carrier, byte frameType)
        {
            int bytes = 0;
            int start = GetTickCount();
            byte minLength = (byte)(frameType == 2 ? 14 : 20);
            LinkState = 1001;
            while (GetTickCount() - start < timeout)
            {
                try
                {
                    if (GetUdpAvailable(lineHandle) > 0)
                    {
                        IPEndPoint from = (IPEndPoint)stateObject;
                        byte[] datagram = ((UdpClient)lineHandle).Receive(ref from);
                        if (datagram.Length > Buffer.Length)
                            Buffer = new byte[datagram.Length];
                        Array.Copy(datagram, Buffer, datagram.Length);
                        bytes = datagram.Length;
                        break;
                    }
                }
                catch (SocketException)
                {
                    // An unreachable unit's port answers with an ICMP error; the wait goes on to the timeout.
                }
                SleepThread(1);
            }
            if (bytes < minLength)
                return;
            FrameOffset = 0;
            for (int i = 1; i < bytes; i++)
            {
                if (Buffer[i] == 221 && Buffer[i - 1] == carrier)
                {
                    FrameOffset = (short)i;
                    bytes -= i;
                    break;
                }
            }
            if (frameType != 2)
            {
                LinkState = 0;
                FrameLength = (short)(bytes > 0 ? bytes - 1 : 0);
                Array.Copy(Buffer, FrameOffset + 1, Buffer, 0, FrameLength);
                FrameOffset = 0;
            }
            else if (bytes >= 14)
            {
                ReadHeaderAt((short)(FrameOffset + 1));
                LinkState = 0;
            }
        }

        /// <summary>chType 11 of units 7, 10 and 11: the code shows no other receive for it than the LAN one.</summary>
        public void SendRequestDirect(int timeout, byte carrier, byte frameType)
        {
            SendRequestQueued(timeout, carrier, frameType);
        }

        /// <summary>
        /// TCP (chType 10, the caller's socket): reads until a type-A frame for the current command arrives after
        /// six carriers and the sync byte, and checks its sum. The frame lands at Buffer[1], as on the serial line.
        /// </summary>
        public void ReadFrame(ushort timeout)
        {
            byte[] stream = new byte[Buffer.Length];
            int count = 0;
            int start = GetTickCount();
            LinkState = 1001;
            while (GetTickCount() - start < timeout)
            {
                int available;
                try
                {
                    available = GetSocketAvailable(LinkParams.xTCP);
                    if (available > 0 && count < stream.Length)
                        count += LinkParams.xTCP.Receive(stream, count, Math.Min(available, stream.Length - count), SocketFlags.None);
                }
                catch
                {
                    LinkState = 2007;
                    return;
                }
                if (available == 0)
                {
                    SleepThread(1);
                    continue;
                }
                for (int i = 6; i + 15 <= count; i++)
                {
                    if (stream[i] != 221 || stream[i - 1] != 238 || stream[i + 1] != 200 || stream[i + 2] != 14)
                        continue;
                    int frameLength = stream[i + 4] * 256 + stream[i + 3];
                    if (frameLength < 16 || frameLength >= Buffer.Length || i + frameLength >= count + 1)
                        continue;
                    ushort sum = 0;
                    for (int k = 1; k <= frameLength - 2; k++)
                        sum += stream[i + k];
                    if (sum != stream[i + frameLength] * 256 + stream[i + frameLength - 1]
                        || stream[i + 8] * 256 + stream[i + 7] != LastCommand
                        || stream[i + 10] * 256 + stream[i + 9] != LinkParams.sysNo || stream[i + 13] != ChannelIndex)
                        continue;
                    Buffer[0] = 0;
                    Array.Copy(stream, i + 1, Buffer, 1, frameLength);
                    ReadHeaderAt(1);
                    FrameOffset = 0;
                    LinkState = 0;
                    return;
                }
            }
        }

        /// <summary>Receives one type-A frame from the medium of cbf.chType.</summary>
        private void ReceiveFrame()
        {
            LinkState = 0;
            if (LinkParams.chType == 10)
                ReadFrame(LinkParams.timeout);
            else if (ValidateLinkType())
                SendRequest(LinkParams.timeout, 238, 2);
            else if (LinkParams.chType != 4)
                ParseFrames(LinkParams.timeout);
        }

        /// <summary>
        /// Waits for the reply to the command just sent. New units: a type-A frame to the PC (0xFFFF) from sysNo
        /// for the same command and, where frame numbers are used, the same frame number. Older units: the frame's
        /// sum word, which is returned.
        /// </summary>
        private ushort ReadAck(ushort command, byte subCommand, int frameNo)
        {
            ushort sum = 0xFFFF;
            if (CheckHardwareType())
            {
                ReceiveFrame();
                if (LinkState != 0)
                    return sum;
                if (Channel2.Interval != 0xFFFF || Channel2.Retries != command || Channel2.Delay != LinkParams.sysNo)
                    LinkState = 1002;
                else if (LinkParams.chType != 10)
                {
                    if (IsEnabled && Channel2.Period != (byte)frameNo)
                        LinkState = 1002;
                    else if (!IsEnabled && subCommand != 0 && ControlByte >= 88 && subCommand != Channel2.Period)
                        LinkState = 1002;
                }
                return sum;
            }
            LinkState = 0;
            if (LinkParams.chType == 4)
                return sum;
            SendPacket(LinkParams.timeout, command, 238);
            if (LinkState != 0)
                return sum;
            sum = (ushort)(Buffer[FrameOffset] * 256 + Buffer[FrameOffset + 1]);
            if (sum != Checksum && !ValidateLinkType())
            {
                SleepThread(1500);
                SendPacket(100, command, 238);
                if (LinkState == 0)
                    sum = (ushort)(Buffer[FrameOffset] * 256 + Buffer[FrameOffset + 1]);
            }
            return sum;
        }

        /// <summary>
        /// Waits for the ack of the frame just sent, sending it again up to maxRetry times. A device error in the
        /// reply (its errNo) becomes the link state. Older units: with checkSum the reply's sum word must match
        /// the frame's.
        /// </summary>
        public ushort TransmitFrame(bool checkSum, byte maxRetry, ushort command, byte subCommand, int frameNo)
        {
            ushort sum = 0xFFFF;
            if (!MatchesRoute())
            {
                LinkState = 2040;
                return sum;
            }
            for (int attempt = 1; attempt <= maxRetry; attempt++)
            {
                sum = ReadAck(command, subCommand, frameNo);
                if (maxRetry == 1 || (LinkState == 0 && Channel2.Mode == 0))
                    break;
                if (attempt < maxRetry)
                    ApplyLinkParams();
            }
            if (LinkState != 0)
                return 0xFFFF;
            if (CheckHardwareType())
                return sum;
            if (checkSum && sum != Checksum)
                LinkState = 1002;
            return sum;
        }

        /// <summary>Opens the medium, sends the frame already in Buffer2, waits for the ack of command and closes.</summary>
        public short ExecuteLinkCommand(ushort command, byte subCommand)
        {
            if (!OpenPort())
                return 2017;
            if (!ConfigureSerial(LinkParams.sysNo, false) || !IsChannelActive(LinkParams.sysNo, true))
            {
                ShutdownPort();
                return 1003;
            }
            ApplyLinkParams();
            TransmitFrame(true, LinkParams.maxRetry, command, subCommand, 1);
            ShutdownPort();
            return LinkState;
        }

        /// <summary>
        /// Reads the new-status block (command 9) of a pw1410-type unit: the record buffer pointers, the record
        /// type and length, the firmware version and the serial. Offsets are from the start of the reply frame.
        /// </summary>
        public short ParseFrame()
        {
            short offset = 0;
            short length = 0;
            WriteHeader(ref offset, length, 9, 1);
            WriteUInt16(offset, ComputeChecksum2(length));
            ApplyLinkParams();
            TransmitFrame(false, LinkParams.maxRetry, 9, 0, 1);
            if (LinkState != 0)
                return LinkState;
            byte b = (byte)FrameOffset;
            WordValue1 = ReadUInt32At((byte)(b + 19));
            WordAt23 = ReadUInt32At((byte)(b + 23));
            WordAt31 = ReadUInt32At((byte)(b + 31));
            WordAt35 = ReadUInt32At((byte)(b + 35));
            WordAt39 = ReadUInt32At((byte)(b + 39));
            WordAt43 = ReadUInt32At((byte)(b + 43));
            WordAt47 = ReadUInt32At((byte)(b + 47));
            WordAt51 = ReadUInt32At((byte)(b + 51));
            WordAt55 = ReadUInt32At((byte)(b + 55));
            ByteValue1 = Buffer[b + 59];
            WordAt60 = ReadUInt32At((byte)(b + 60));
            ElementAt64 = Buffer[b + 64];
            WordAt65 = ReadUInt32At((byte)(b + 65));
            WordValue2 = ReadUInt32At((byte)(b + 69));
            WordAt73 = ReadUInt32At((byte)(b + 73));
            WordValue3 = ReadUInt32At((byte)(b + 77));
            ControlByte = Buffer[b + 81];
            ByteAt82 = Buffer[b + 82];
            bool oldFirmware = ControlByte < 90 || (ControlByte == 90 && ByteAt82 < 18);
            WordAt83 = oldFirmware ? 0 : ReadUInt32At((byte)(b + 83));
            WordAt87 = (ushort)(Buffer[b + 87] + Buffer[b + 88] * 256);
            if (CheckSpecialHardware())
            {
                ByteAt94 = Buffer[b + 94];
                WordValue4 = ReadUInt32At((byte)(b + 95));
                WordAt99 = ReadUInt32At((byte)(b + 99));
                WordAt103 = ReadUInt32At((byte)(b + 103));
                ByteAt107 = Buffer[b + 107];
                ByteAt108 = Buffer[b + 108];
            }
            IsEnabled = !(ControlByte < 90 || (ControlByte == 90 && ByteAt82 < 37));
            if (ControlByte >= 96 && (LinkParams.hwType == 7 || LinkParams.hwType == 10 || LinkParams.hwType == 11))
            {
                WordAt93 = ReadUInt32At((byte)(b + 93));
                WordAt97 = ReadUInt32At((byte)(b + 97));
            }
            if (ByteValue1 == 14 || ByteValue1 == 16 || ByteValue1 == 32)
                StateCode = ByteValue1;
            else if (ByteValue1 == 15)
                StateCode = 20;
            return LinkState;
        }

        /// <summary>Keeps the block length of a transfer within what the medium carries.</summary>
        public void NegotiateBlockLength()
        {
            ushort limit;
            switch (LinkParams.chType)
            {
                case 2:
                case 5:
                case 6:
                case 8:
                    limit = 1400;
                    break;
                case 10:
                    limit = 960;
                    break;
                case 11:
                    limit = MaxBlockSize;
                    break;
                default:
                    limit = 1800;
                    break;
            }
            if (LinkParams.blkLen > limit)
                LinkParams.blkLen = limit;
        }

        internal static void SetBaudRate(object port, int baudRate)
        {
            ((SerialPort)port).BaudRate = baudRate;
        }

        /// <summary>
        /// Switches the serial unit to baudRate: new units take a 15 ms break and two 0x80 bytes; older ones are
        /// told the speed at 2400 baud after a 500 ms break, then the port follows.
        /// </summary>
        public bool ApplyBaudRate(int baudRate, byte systemNumber, bool global)
        {
            byte[] data = new byte[80];
            SerialPort port = (SerialPort)Transport;
            if (CheckHardwareType() || global || (LinkParams.viaF == 1 && (LinkParams.viaType == 4 || LinkParams.viaType == 5)))
            {
                SetBaudRate(port, baudRate);
                SetSerialBreakState(port, true);
                SleepThread(15);
                SetSerialBreakState(port, false);
                SleepThread(2);
                data[0] = data[1] = 128;
                port.Write(data, 0, 2);
                SleepThread(5);
                if (!global)
                    return true;
            }
            byte code;
            switch (baudRate)
            {
                case Baud115200: code = 10; break;
                case Baud57600: code = 9; break;
                case Baud38400: code = 8; break;
                case Baud9600: code = 2; break;
                default: code = 1; break;
            }
            SetBaudRate(port, Baud2400);
            SetSerialBreakState(port, true);
            SleepThread(500);
            SetSerialBreakState(port, false);
            for (int i = 0; i < 50; i++)
                data[i] = Code68;
            data[50] = Code221;
            data[51] = systemNumber;
            data[52] = data[53] = data[54] = 0;
            data[55] = code;
            port.Write(data, 0, 56);
            SleepThread(200);
            SetBaudRate(port, baudRate);
            SleepThread(200);
            port.Write(data, 0, 51);
            return true;
        }

        /// <summary>An encrypted link sends only once the session key of this unit is set (mode 0x60).</summary>
        private bool MatchesRoute()
        {
            if (!Snapshot.IsValid)
                return true;
            return Snapshot.Command == 0x60 && Snapshot.Length == LinkParams.sysNo;
        }

        /// <summary>Enciphers the 32 bytes of an encrypted frame after the sync byte with the session key.</summary>
        private void TransformFrame()
        {
            byte[] block = new byte[32];
            Array.Copy(Buffer2, BaseOffset, block, 0, 32);
            ProcessHeader(ref block, 4, Snapshot.Payload);
            Array.Copy(block, 0, Buffer2, BaseOffset, 32);
        }

        /// <summary>
        /// Enciphers blockCount 8-byte blocks of data with key: block by block, or chained (each block XORed
        /// with the previous plain block) once the session runs in mode 0x60.
        /// </summary>
        public void ProcessHeader(ref byte[] data, byte blockCount, byte[] key)
        {
            CipherCore.BlockCipher cipher = new CipherCore.BlockCipher(key);
            byte[] previous = new byte[8];
            byte[] block = new byte[8];
            for (int n = 0; n < blockCount; n++)
            {
                Array.Copy(data, n * 8, block, 0, 8);
                byte[] plain = (byte[])block.Clone();
                cipher.EncryptBlock(block);
                for (int i = 0; i < 8; i++)
                    data[n * 8 + i] = Snapshot.Command == 0x60 ? (byte)(block[i] ^ previous[i]) : block[i];
                previous = plain;
            }
        }
    }
}
