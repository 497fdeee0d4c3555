using System.IO.Ports;
using ixreRel;
using ixreRel.NetTypes;

namespace LinkProtocol
{
    partial class IoPort
    {
        //初始化
        public bool TryOpenPort()
        {
            bool result = true;
            switch (((ixreRel.NetTypes.LINK_PARAMS_TYPE)LinkParams).chType)
            {
                case CONNECT_CHANNEL.RS232:
                    break;
                case CONNECT_CHANNEL.RS485_A:
                    break;
                case CONNECT_CHANNEL.RS485_B:
                    break;
                case CONNECT_CHANNEL.TTL_COM:
                    break;
                default:
                    IsEnabled = false;
                    return result;
            }

            IsEnabled = true;
            try
            {
                Channel = new SerialPort();
                SetPortName(Channel, ("COM" + ((LINK_PARAMS_TYPE)LinkParams).comPort.ToString()));
                OpenSerial(Channel);
                SetParity(Channel, System.IO.Ports.Parity.None);
                SetDataBits(Channel, 8);
                SetStopBits(Channel, StopBits.One);
            }
            catch
            {
                result = false;
            }

            return result;
        }

        public bool CheckChannelType()
        {
            bool result = true;

            if (((LINK_PARAMS_TYPE)LinkParams).chType == CONNECT_CHANNEL.NET_TCP_CLIENT) return result;
            if (((LINK_PARAMS_TYPE)LinkParams).chType == CONNECT_CHANNEL.VIP_TCP_CLIENT) return result;

            return false;
        }

        public bool TryClosePort()
        {
            bool result = true, closed = false;

            if (!IsEnabled) return true;

            try
            {
                CloseSerial(Channel);
            }
            catch
            {
                result = false;
            }

            ReleaseSerial(Channel);

            closed = result;
            return closed;
        }

        public bool ProbePort()
        {
            bool result = true, probed = false;

            if (!CheckChannelType())
            {
                if (IsEnabled)
                {
                    try
                    {
                        CloseSerial(Channel);
                    }
                    catch
                    {
                        result = false;
                    }
                }
            }
            else
            {
                ReleaseResource(pendingResource);
            }

            probed = result;
            return probed;
        }

        //连接
        public void EnableSignal()
        {
            SetSignal(Channel, true);
        }

        //断开
        public void DisableSignal()
        {
            SetSignal(Channel, false);
        }

        //发送
        public bool SendInitSequence(int baudRate, byte Mode, bool waitAck)
        {
            bool result = true;
            byte[] buffer = new byte[80];
            int index = 0;
            byte modeCode = 1;
            bool quickSwitch = false;

            switch (((LINK_PARAMS_TYPE)LinkParams).hwType)
            {
                case HW_ID.NODE:
                case HW_ID.NTM:
                case HW_ID.WIFI:
                case HW_ID.WIFI_A:
                case HW_ID.WIFI_B:
                case HW_ID.GPRS:
                case HW_ID.LORA:
                case HW_ID.ZIGBEE:
                    quickSwitch = true;
                    break;
            }

            if (!quickSwitch)
            {
                if (IsHardwareSupported())
                {
                    quickSwitch = true;
                }
                else if (waitAck)
                {
                    quickSwitch = true;
                }
                else if (((LINK_PARAMS_TYPE)LinkParams).viaF == 1)
                {
                    if (((LINK_PARAMS_TYPE)LinkParams).viaType == VIA_TYPE.SPI)
                        quickSwitch = true;
                    else if (((LINK_PARAMS_TYPE)LinkParams).viaType == VIA_TYPE.TTL)
                        quickSwitch = true;
                }
            }

            if (quickSwitch)
            {
                WriteValue(baudRate);
                EnableSignal();
                Delay(15);
                DisableSignal();
                Delay(2);
                for (index = 0; index < 3; index++)
                    buffer[index] = 0x80;
                WriteBytes(Channel, buffer, 0, 2);
                result = true;
                Delay(5);
                if (!waitAck)
                    return result;
            }

            switch (baudRate)
            {
                case Baud9600:
                    modeCode = 2;
                    break;
                case Baud19200:
                    modeCode = 1;
                    break;
                case Baud38400:
                    modeCode = 8;
                    break;
                case Baud57600:
                    modeCode = 9;
                    break;
                case Baud115200:
                    modeCode = 10;
                    break;
                default:
                    modeCode = 1;
                    break;
            }

            IoInput = 0;
            WriteValue(Baud2400);
            EnableSignal();
            Delay(500);
            DisableSignal();

            result = false;
            if (IoInput != 0)
                return result;

            for (index = 0; index < 50; index++)
                buffer[index] = 0x44;

            buffer[50] = 0xDD;
            buffer[51] = Mode;
            buffer[52] = 0;
            buffer[53] = 0;
            buffer[54] = 0;
            buffer[55] = modeCode;
            WriteBytes(Channel, buffer, 0, 56);

            Delay(200);
            WriteValue(baudRate);
            Delay(200);

            for (index = 0; index < 50; index++)
                buffer[index] = 0x44;
            buffer[50] = 0xDD;
            WriteBytes(Channel, buffer, 0, 51);

            result = true;
            return result;
        }

        public bool ConfigurePort(ushort cmdcode, bool waitAck)
        {
            bool result = true;

            IoInput = 0;

            if (((LINK_PARAMS_TYPE)LinkParams).chType == CONNECT_CHANNEL.NET_UDP_SERVER) return true;
            if (((LINK_PARAMS_TYPE)LinkParams).chType == CONNECT_CHANNEL.NET_UDP_CLIENT) return true;
            if (CheckChannelType()) return true;
            if (((LINK_PARAMS_TYPE)LinkParams).chType == CONNECT_CHANNEL.VIP_UDP_CLINET) return true;

            if (((LINK_PARAMS_TYPE)LinkParams).ioAuto == 0)
            {
                if (((LINK_PARAMS_TYPE)LinkParams).chType == CONNECT_CHANNEL.RS485_A
                    || ((LINK_PARAMS_TYPE)LinkParams).chType == CONNECT_CHANNEL.RS485_B
                    || ((LINK_PARAMS_TYPE)LinkParams).chType == CONNECT_CHANNEL.TTL_COM)
                {
                    WriteValue(((LINK_PARAMS_TYPE)LinkParams).baudrate);
                    return true;
                }
            }

            if (((LINK_PARAMS_TYPE)LinkParams).chType == CONNECT_CHANNEL.RS232)
                return result;

            result = SendInitSequence(((LINK_PARAMS_TYPE)LinkParams).baudrate, (byte)cmdcode, waitAck);

            return result;
        }
    }
}
