/*
 * Builds outgoing command frames in Buffer2 and exchanges them with a device over the SerialPort
 * held in Channel. ConfigureSerialPort creates the port for serial channel types, and OpenPort
 * runs the link checks. FillFrameBuffer writes a preamble and a 25-byte header at BufferOffset,
 * ComputeChecksum2 sums header bytes, and SendFrame sends a command and waits for the reply. The
 * methods share LinkParams, Buffer2, BufferOffset, Flags, FrameLength and Counter, and Counter
 * carries read status from ReadPortByte to its callers.
 */
using System;
using System.Linq;

namespace Device.Protocol
{
    // Builds frames and talks to devices over the serial link.
    internal partial class BlockLink
    {
        #region Executed on: SOCKET Thread
        /// <summary>
        /// Runs on SOCKET thread.
        /// </summary>
        /// <param name="d"></param>
        public void WriteSystemNumber(ref byte d)
        {
            bool b;

            // When this check returns true, the method exits and leaves both d and BufferOffset
            // unchanged.
            if (FeatureFlags.FeatureFlags.HFoGS4stBH(36))
            {
                return;
            }

            // BufferOffset is the preamble length before the header: 20 in extended mode, 220 for
            // channel type 6, otherwise 100.
            if (NeedsExtendedMode())
            {
                HvVruCgUh();
                BufferOffset = 20;
            }
            else if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType != 6)
            {
                BufferOffset = 100;
            }
            else
            {
                BufferOffset = 220;
            }

            // b is false when HvVruCgUh returns true, and otherwise true for every channel type
            // except 5.
            if (HvVruCgUh())
            {
                b = false;
            }
            else
            {
                b = ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType != 5;
            }

            // Example: channel type 3 with HvVruCgUh false gives d 0xEE, while channel type 5
            // gives the low byte of sysNo.
            if (b == true)
            {
                d = 0xEE;
            }
            else
            {
                d = (byte)((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo;
            }
        }


        /// <summary>
        ///  Network CHKSUM
        /// </summary>
        /// <param name="ovf"></param>
        /// <returns></returns>
        public UInt16 ComputeChecksum2(Int16 ovf)
        {
            int i;
            Int16 len;
            UInt16 Temp;

            Temp = 0;
            // The sum covers 25 + ovf bytes starting at BufferOffset, so ovf is the number of
            // bytes past the 25-byte header to include.
            len = (Int16)(25 + ovf);

            for (i = 0; i < len; i++)
            {
                // Compound addition on a UInt16 wraps modulo 65536, so the result is the low 16
                // bits of the byte sum; for example, 0xFF plus 0x02 gives 0x0101.
                Temp += ((byte[])Buffer2)[BufferOffset + i];
            }

            Checksum = Temp;
            return Temp;
        }


        /// <summary>
        /// Runs on SOCKET thread.
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="ln"></param>
        /// <param name="ovf"></param>
        public void FillFrameBuffer(UInt16 cmd, Int16 ln, ref Int16 ovf)
        {
            Int16 i;
            Int16 len;
            byte chc;
            byte sysNo;

            // When this check returns true, nothing is written and ovf keeps its incoming value.
            if (FeatureFlags.FeatureFlags.HFoGS4stBH(40))
            {
                return;
            }

            sysNo = 0;
            // The length field counts the 25-byte header, ln payload bytes and 4 more; ln 10 gives
            // 39, written below as 0x00 then 0x27.
            len = (Int16)(25 + ln + 4);

            // This call must come first because it sets BufferOffset, and every index below
            // depends on it.
            WriteSystemNumber(ref sysNo);

            // Every preamble byte before BufferOffset-1 gets the fill byte, and the last preamble
            // byte is 0xDD, the same value SendFrame waits for.
            for (i = 0; i < BufferOffset - 1; i++)
                ((byte[])Buffer2)[i] = sysNo;

            ((byte[])Buffer2)[BufferOffset - 1] = 0xDD;
            ((byte[])Buffer2)[BufferOffset + 0] = (byte)((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo;    // SYS NO
            ((byte[])Buffer2)[BufferOffset + 1] = (byte)(cmd); // CMD
            ((byte[])Buffer2)[BufferOffset + 2] = (byte)(len / 256);
            ((byte[])Buffer2)[BufferOffset + 3] = (byte)(len % 256);

            // Clears header bytes 4 to 24, so any byte not set below, such as byte 24, stays zero.
            for (i = 0; i < 21; i++)
                ((byte[])Buffer2)[BufferOffset + 4 + i] = 0x00;

            #region set default params
            ((byte[])Buffer2)[BufferOffset + 16] = 0;
            ((byte[])Buffer2)[BufferOffset + 17] = 0;
            ((byte[])Buffer2)[BufferOffset + 18] = 0;
            ((byte[])Buffer2)[BufferOffset + 19] = 0x60;
            ((byte[])Buffer2)[BufferOffset + 20] = 0;
            #endregion

            chc = ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType;
            // Adds one channel bit to header byte 20. Types 2 and 8 share 0x02, types 6 and 11
            // share 0x20, and other types add nothing.
            switch (chc)
            {
                #region channels/host subtype
                case 1:
                    ((byte[])Buffer2)[BufferOffset + 20] += (byte)0x04;
                    break;
                case 2:
                    ((byte[])Buffer2)[BufferOffset + 20] += (byte)0x02;
                    break;
                case 3:
                    ((byte[])Buffer2)[BufferOffset + 20] += (byte)0x01;
                    break;
                case 4:
                    ((byte[])Buffer2)[BufferOffset + 20] += (byte)0x08;
                    break;
                case 5:
                    ((byte[])Buffer2)[BufferOffset + 20] += (byte)0x10;
                    break;
                case 6:
                    ((byte[])Buffer2)[BufferOffset + 20] += (byte)0x20;
                    break;
                case 8:
                    ((byte[])Buffer2)[BufferOffset + 20] += (byte)0x02;
                    break;
                case 11:
                    ((byte[])Buffer2)[BufferOffset + 20] += (byte)0x20;
                    break;
                #endregion
            }

            // Send by store/forward...
            if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).viaF == 1)
            {
                ((byte[])Buffer2)[BufferOffset + 20] += (byte)0x80;
            }

            // Example: channel type 3 with viaF 1 gives 0x01 + 0x80 = 0x81.
            Flags = ((byte[])Buffer2)[BufferOffset + 20];

            chc = ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysId;
            // Byte 21 is 10 for sysId 1, 0x33 for sysId 2, and otherwise 0.
            switch (chc)
            {
                case 1:
                    ((byte[])Buffer2)[BufferOffset + 21] = (byte)10;    // Max router jumps
                    break;
                case 2:
                    ((byte[])Buffer2)[BufferOffset + 21] = (byte)0x33;
                    break;
                default:
                    ((byte[])Buffer2)[BufferOffset + 21] = (byte)0;
                    break;
            }

            // A sysNo of 0 sets byte 21 to 255, whatever sysId was.
            if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo == 0)
            {
                ((byte[])Buffer2)[BufferOffset + 21] = 255;
            }

            ((byte[])Buffer2)[BufferOffset + 22] = 0;
            ((byte[])Buffer2)[BufferOffset + 23] = 0x00;

            if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).viaF == 1)
            {
                ((byte[])Buffer2)[BufferOffset + 22] = ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).hwType;
            }

            // ovf returns the index where the payload starts. FrameLength adds the payload and 4
            // trailing bytes, so BufferOffset 100 and ln 10 give ovf 125 and FrameLength 139.
            ovf = (Int16)(BufferOffset + 25);
            FrameLength = (Int16)(BufferOffset + 25 + ln + 4);
        }


        //----- CHECK LINK DIRECTION 
        /// <summary>
        /// Returns 0 on success, otherwise an error code.
        /// </summary>
        /// <returns></returns>
        public Int16 OpenPort()
        {
            Int16 ln;
            bool b;

            // Returns 0 on success. It returns 2017 when the first check fails, and 1003, after
            // calling aZgMV4JKs, when either following check fails.
            ln = 0;
            b = ML33uHSug();
            if (b == false)
            {
                ln = 2017;
            }
            else
            {
                b = uFbWBmkjq(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, false);
                if (b == true)
                {
                    b = CheckChannelType(((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).sysNo, true);
                }

                if (b == false)
                {
                    aZgMV4JKs();
                    ln = 1003;
                }
            }

            return ln;
        }


        public Boolean CheckChannelType(UInt16 sysNo, Boolean wait)
        {
            Boolean ln;
            Boolean i;

            Counter = 0;

            // i ends false in both branches, because chType 2 is never 1, so the method returns
            // true for every channel type.
            if (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType != 2)
            {
                i = false;
            }
            else
            {
                i = ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 1;
            }

            ln = !i;
            return ln;
        }

        public void SetPortTimeout(int d)
        {
            x9nj51PCc88STfjnZX(Channel, d);
        }
        public byte ReadPortByte()
        {
            int d;
            byte ln;

            // Callers read Counter: it is 0 after a read and 1001 after any exception, with 255
            // returned. Since 255 can also be a real byte, callers test Counter rather than the
            // value.
            try
            {
                d = yATtKyBW6NXyUdWyXp(Channel);
                Counter = 0;
                ln = (byte)d;
            }
            catch
            {
                Counter = 1001;
                ln = 255;
            }
            return ln;
        }

        // Sends the command and waits for the echo and the end marker.
        public Boolean SendFrame(UInt16 cmd, Byte qty)
        {
            Byte _g;
            Byte hits;
            UInt16 d;

            // When this check returns true, the send is refused and Counter is set to 1002.
            if (FeatureFlags.FeatureFlags.HFoGS4stBH(44))
            {
                Counter = 1002;
                return false;
            }

            hits = 0;
            d = 0;
            // Counter starts at 1001, so a failed read leaves it there and the loop returns false.
            Counter = 1001;
            CXsY28DoICgkpZAZy2(Channel, cmd);
            do
            {
                _g = ReadPortByte();
                if (Counter == 1001)
                {
                    return false;
                }

                // Counts bytes in a row that equal qty; any other byte resets the count.
                if (_g != qty)
                {
                    hits = 0;
                }
                else
                {
                    hits++;
                }

                // With qty 0x5A, the bytes 5A 5A 00 and then six 5A end this phase on the ninth
                // read.
                if (hits >= 6)
                {
                    break;
                }

                // After 501 reads without six matches in a row, the method fails with Counter
                // 1002.
                d += 1;
                if (d > 500)
                {
                    Counter = 1002;
                    return false;
                }
            }
            while (true);

            // After 100 is sent, bytes are read and discarded until 0xDD arrives. Only a read
            // failure ends this early.
            CXsY28DoICgkpZAZy2(Channel, 100);
            do
            {
                _g = ReadPortByte();
                if (Counter == 1001)
                {
                    return false;
                }
            }
            while (_g != 0xDD);

            Counter = 0;
            return true;
        }

        /// <summary>
        /// Runs on SOCKET thread.
        /// Return False in case of error.
        /// </summary>
        /// <returns></returns>
        #region Extracted Methods from Executed on: SOCKET Thread

        public Boolean ConfigureSerialPort()
        {
            Boolean ln = false,
                otherChannel;

            // Only channel types 2, 3, 5 and 8 use a serial port. Any other type sets
            // IsAcknowledged false and returns true without creating one.
            otherChannel = !((((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 3)
                || (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 5)
                || (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 2)
                || (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType == 8));

            if (otherChannel == true)
            {
                IsAcknowledged = false;
                ln = true;
            }
            else
            {
                IsAcknowledged = true;

                try
                {
                    // The new port replaces Channel, which ReadPortByte, SetPortTimeout and
                    // SendFrame use.
                    Channel = new System.IO.Ports.SerialPort();
                    // Passes the text COM with the comPort number, then Parity.None, 8 data bits
                    // and StopBits.One.
                    YjfRcT0vGnMfKZctcF(Channel, vfcgC3KPPc5GeyhguI("COM", ((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).comPort.ToString()));
                    Puik63TrMOmR9k4HEb(Channel);
                    SGGyNInOm9KZ6KyW77(Channel, System.IO.Ports.Parity.None);
                    vSlg1gGOHCjxCd9IT5(Channel, 8);
                    WGJ8uUHxfN4qJOSrS8(Channel, System.IO.Ports.StopBits.One);
                    ln = true;
                }
                catch
                {
                    // Any exception during setup returns false, while IsAcknowledged stays true.
                    ln = false;
                }
            }

            return ln;
        }

        #endregion
        #endregion
    }
}
