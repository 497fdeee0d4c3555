/*
 * The online-mode helper of the facade (online monitoring on and off, the broadcast to all units, the scan of a
 * unit and relayed command strings), which the part does not hold. Written from its callers and from the same
 * steps of the version-L class Monitors. The pw1600 push commands (put in online, auto-send of records, the
 * online command frame) appear in no code of the part: no frame for them is known, so they answer 2009.
 */
using System;
using App.Framing;
using static ixreRel.NetTypes;

namespace LinkProtocol2
{
    internal class LinkDriver : FrameEncoder
    {
        public LinkDriver(byte channel) : base(channel)
        {
        }

        /// <summary>The monitor frame (command 10): 0x45 or 0, ack request, offSecs.</summary>
        private void WriteMonitorFrame(bool on, byte offSecs)
        {
            short offset = 0;
            WriteBody(10, 4, ref offset);
            Buffer2[offset] = (byte)(on ? 0x45 : 0);
            Buffer2[offset + 1] = 2;
            Buffer2[offset + 2] = 0;
            Buffer2[offset + 3] = offSecs;
            WriteTrailer(offset + 4, ComputeChecksum(4));
        }

        private void WriteTrailer(int offset, ushort sum)
        {
            Buffer2[offset] = (byte)(sum / 256);
            Buffer2[offset + 1] = (byte)(sum % 256);
            Buffer2[offset + 2] = 255;
            Buffer2[offset + 3] = 255;
        }

        private short SetOnline(LINK_PARAMS_TYPE linkParams, bool on, byte offSecs)
        {
            LinkParams = linkParams;
            if (!OpenPort())
                return 2017;
            if (!ConfigureSerial(LinkParams.sysNo, false) || !IsChannelActive(LinkParams.sysNo, true))
            {
                ShutdownPort();
                return 1003;
            }
            LinkState = 0;
            WriteMonitorFrame(on, offSecs);
            ApplyLinkParams();
            SendPacket(LinkParams.timeout, 10, 238);
            ShutdownPort();
            return LinkState;
        }

        public short SwitchOffOnline(LINK_PARAMS_TYPE linkParams)
        {
            return SetOnline(linkParams, false, 0);
        }

        public short ScanOnline(LINK_PARAMS_TYPE linkParams, byte offSecs)
        {
            return SetOnline(linkParams, true, offSecs);
        }

        /// <summary>Broadcasts the monitor frame to system 0, once for each unit family that is enabled; no reply.</summary>
        public void SetGlobalOnLine(LINK_PARAMS_TYPE linkParams, bool on, byte offSecs, byte systemNumber)
        {
            LinkParams = linkParams;
            LinkParams.sysNo = 0;
            if (!OpenPort())
                return;
            WriteMonitorFrame(on, offSecs);
            Buffer2[BaseOffset] = 0;
            Buffer2[BaseOffset + 22] = 0;
            Buffer2[BaseOffset + 23] = 0;
            if (LinkParams.chType == 6 || LinkParams.chType == 5)
                for (int i = 0; i < BaseOffset - 1; i++)
                    Buffer2[i] = 162;
            foreach (byte family in new byte[] { 3, 4 })
            {
                if (family == 3 ? !LinkParams.pw1400inOnLineF : !LinkParams.pw1410inOnLineF)
                    continue;
                LinkParams.hwType = family;
                ConfigureSerial(LinkParams.sysNo, false);
                ApplyLinkParams();
            }
            ShutdownPort();
        }

        /// <summary>Asks a unit for its state (command 0x31 behind 40 fill bytes) and copies 30 bytes of the reply.</summary>
        public short BuildDeviceReport(LINK_PARAMS_TYPE linkParams, byte offSecs, ref byte[] record)
        {
            LinkParams = linkParams;
            if (!OpenPort())
                return 2017;
            if (!ValidateLinkType() && IsPending)
                SetBaudRate(Transport, LinkParams.baudrate);
            int start = 41;
            byte fill = (byte)(LinkParams.chType == 6 || LinkParams.chType == 5 ? LinkParams.sysNo % 256 : 0xEE);
            for (int i = 0; i < start - 1; i++)
                Buffer2[i] = fill;
            Buffer2[start - 1] = 221;
            Buffer2[start] = (byte)(LinkParams.sysNo % 256);
            Buffer2[start + 1] = 0x31;
            Buffer2[start + 2] = 0;
            Buffer2[start + 3] = 10;
            Buffer2[start + 4] = (byte)(LinkParams.chType << 4);
            Buffer2[start + 5] = offSecs;
            ushort sum = 0;
            for (int i = 0; i < 6; i++)
                sum += Buffer2[start + i];
            WriteTrailer(start + 6, sum);
            Length = (short)(start + 10);
            ApplyLinkParams();
            SendPacket(LinkParams.timeout, 49, 112);
            if (LinkState == 0)
                Array.Copy(Buffer, FrameOffset, record, 0, 30);
            ShutdownPort();
            return LinkState;
        }

        /// <summary>
        /// Relays a command string to a unit (0x69 behind 24 fill bytes, a random command id, the ack flag and the
        /// id) and, with ackF, waits for the reply that echoes them; the reply goes to response.
        /// </summary>
        public short BuildRequestPacket(LINK_PARAMS_TYPE linkParams, string commands, uint id, byte verYY, byte verWk, bool ackF, ref byte[] response)
        {
            LinkParams = linkParams;
            ushort commandId = (ushort)new Random().Next(65535);
            if (!OpenPort())
                return 2017;
            if (!ValidateLinkType() && IsPending)
                SetBaudRate(Transport, LinkParams.baudrate);
            int start = 25;
            byte fill = (byte)(LinkParams.chType == 6 || LinkParams.chType == 5 ? LinkParams.sysNo % 256 : 0x71);
            for (int i = 0; i < start - 1; i++)
                Buffer2[i] = fill;
            Buffer2[start - 1] = 221;
            ushort length = (ushort)(11 + commands.Length + 4);
            byte[] head = { (byte)(LinkParams.sysNo % 256), 0x69, (byte)(length / 256), (byte)(length % 256), (byte)(commandId % 256),
                (byte)(commandId / 256), (byte)(ackF ? 1 : 0), (byte)id, (byte)(id >> 8), (byte)(id >> 16), (byte)(id >> 24) };
            Array.Copy(head, 0, Buffer2, start, head.Length);
            ushort sum = 0;
            int position = start;
            foreach (byte b in head)
                sum += b;
            position += head.Length;
            foreach (char c in commands)
            {
                Buffer2[position++] = (byte)c;
                sum += (byte)c;
            }
            WriteTrailer(position, sum);
            Length = (short)(start + 1 + length + 2);
            for (int attempt = 0; attempt < LinkParams.maxRetry; attempt++)
            {
                ApplyLinkParams();
                if (!ackF)
                    break;
                if (ReadRelayedReply(commandId, id) && LinkState == 0)
                {
                    Array.Copy(Buffer, response, Math.Min(Math.Min(FrameLength, response.Length), Buffer.Length));
                    break;
                }
            }
            ShutdownPort();
            return LinkState;
        }

        /// <summary>A relayed reply: length in the low 5 bits of byte 0, 8-bit sum last, the sysNo, command id and id echoed.</summary>
        private bool ReadRelayedReply(ushort commandId, uint id)
        {
            if (ValidateLinkType())
            {
                SendRequest(LinkParams.timeout, 112, 1);
                if (LinkState == 1001)
                    return false;
            }
            LinkState = 1002;
            int length = Buffer[0] & 0x1F;
            if (length == 0)
                return false;
            byte sum = 0;
            for (int i = 0; i < length - 1; i++)
                sum += Buffer[i];
            uint echoed = Buffer[7] + Buffer[8] * 256u + Buffer[9] * 65536u + Buffer[10] * 16777216u;
            if (sum != Buffer[length - 1] || Buffer[2] != (byte)(LinkParams.sysNo % 256)
                || Buffer[5] != (byte)(commandId % 256) || Buffer[6] != (byte)(commandId / 256) || echoed != id)
                return false;
            LinkState = 0;
            return true;
        }

        public short PutOnline(LINK_PARAMS_TYPE linkParams, byte retry, ushort timeout, byte flags, byte[] serverIp, ushort serverPort, ushort devicePort, bool ackF)
        {
            return 2009;
        }

        public short SetAutoSendRecords(LINK_PARAMS_TYPE linkParams, byte valid, ushort seconds, byte tries, byte[] serverIp, ushort serverPort, ushort devicePort, ushort startMin, ushort endMin)
        {
            return 2009;
        }

        public short send_command(LINK_PARAMS_TYPE linkParams, byte command, byte sub, byte flags, byte[] payload, byte length, byte mode, bool ackF)
        {
            return 2009;
        }
    }
}
