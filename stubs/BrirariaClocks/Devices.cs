// Stand-in for the device classes of the clock vendor's device library BrirariaClocks (not in the repository,
// served by no registry): the constructors and members the project calls. The common work (serial, model, time,
// records) is in Hardware; device-specific calls are commands of the stubs/ClockStandIn text-line protocol.
using System;
using System.Globalization;

namespace BrirariaClocks
{
    /// <summary>A St-Shine / St-Elite clock on the P101/P251 protocols.</summary>
    public class Clock : Device
    {
        public enum UpdateType { Firmware }

        public Clock(Connection connection, ProtocolType protocolType, int address, ProtocolType secondProtocolType)
            : base(connection)
        {
            ProtocolType = protocolType;
            Address = address;
            SecondProtocolType = secondProtocolType;
        }

        public ProtocolType ProtocolType { get; }
        public int Address { get; }
        public ProtocolType SecondProtocolType { get; }
        public bool InPcCheckMode { get; set; }

        public bool StzLogin(string password)
        {
            try
            {
                Command("LOGIN " + password);
                return true;
            }
            catch (Exception ex) when (!(ex.InnerException is System.IO.IOException) && ex.Message != "Could not Connect to Device")
            {
                return false;
            }
        }

        public void StzLogOut() => Command("LOGOUT");

        public void SetPCCheckType(PCCheckType pcCheckType) => Command("SET pccheck-type " + pcCheckType);

        /// <summary>Turns PC-check mode on or off on the clock; false when the clock refuses.</summary>
        public bool SetPCCheckState(bool active)
        {
            try
            {
                Command("SET pccheck " + (active ? "on" : "off"));
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>Gives the clock the list of cards it accepts.</summary>
        public void SendValidCards(System.Collections.Generic.List<string> cardNumbers) =>
            Command("SET valid-cards " + string.Join(",", cardNumbers));

        /// <summary>Sets the password of the clock's setup menu.</summary>
        public void SetSetupPassword(string password) => Command("SET setup-password " + password);

        /// <summary>Takes (true) or releases (false) the clock's control from the PC.</summary>
        public void WaitForPcControl(bool take) => Command("SET pc-control " + (take ? "on" : "off"));

        /// <summary>Writes a program image to the clock; numOfUpdatedItems is the byte count the clock took.</summary>
        public bool ProgramDeviceByStream(byte[] data, out int numOfUpdatedItems)
        {
            numOfUpdatedItems = Upgrade(this, "program", data);
            return numOfUpdatedItems == data.Length;
        }

        /// <summary>Sends an update in packets of packetSize bytes; numOfUpdatedItems is the number of packets taken.</summary>
        public bool UpgradeDeviceByStream(UpdateType updateType, byte[] data, int packetSize, out int numOfUpdatedItems)
        {
            numOfUpdatedItems = 0;
            for (int offset = 0; offset < data.Length; offset += packetSize)
            {
                var packet = new byte[Math.Min(packetSize, data.Length - offset)];
                Array.Copy(data, offset, packet, 0, packet.Length);
                if (Upgrade(this, updateType.ToString().ToLowerInvariant(), packet) != packet.Length)
                    return false;
                numOfUpdatedItems++;
            }
            return true;
        }

        internal static int Upgrade(Hardware hardware, string kind, byte[] data) =>
            int.Parse(hardware.Command("UPGRADE " + kind + " " + data.Length, data), CultureInfo.InvariantCulture);
    }

    public class StFace : Device
    {
        public StFace(TCPIPConnection connection) : base(connection)
        {
        }

        public bool DeleteDeviceRecords() => EClock.DeleteAll(this);

        /// <summary>Stamps the records with the PC's year instead of the clock's.</summary>
        public bool UseWindowsCurrentYear { get; set; }

        protected override ClockRecord ReadRecord(string reply)
        {
            ClockRecord record = base.ReadRecord(reply);
            if (UseWindowsCurrentYear && record.DateTime.Year != DateTime.Now.Year)
            {
                record.DateTime = record.DateTime.AddYears(DateTime.Now.Year - record.DateTime.Year);
                record.UpdateRecTypesAndRawData();
            }
            return record;
        }
    }

    /// <summary>A ZK-based face terminal (StFace 120/160).</summary>
    public class StFaceZ : Device
    {
        public StFaceZ(TCPIPConnection connection, int deviceId) : base(connection)
        {
            DeviceId = deviceId;
        }

        public int DeviceId { get; }
        public string IpAddress => ((TCPIPConnection)Connection).IP;

        /// <summary>The records read from the device are to be deleted from it (the service's scheduled delete does so
        /// once every record it holds was read); the driver holds it for its devices.</summary>
        public bool ForceDeleteReadRecord { get; set; } = true;

        /// <summary>Fetch each record's photo with the record.</summary>
        public bool LoadRecordImage { get; set; }

        /// <summary>Records read (NextRecord) since the last delete.</summary>
        public int DeviceLastReadRecordCount { get; private set; }

        public bool SetDeviceEnable
        {
            set { ChangeDeviceAbility(value); }
        }

        public void ChangeDeviceAbility(bool enable) => Command("SET enabled " + (enable ? "on" : "off"));

        /// <summary>All records the device holds, read or not.</summary>
        public int GetDeviceRecordCount() => int.Parse(Command("TOTAL"), CultureInfo.InvariantCulture);

        public bool DeleteDeviceRecords()
        {
            Command("DELETE all");
            DeviceLastReadRecordCount = 0;
            return true;
        }

        public bool DeleteDeviceImageRecords()
        {
            Command("DELETE images");
            return true;
        }

        public bool IsFace160(ref bool hasException)
        {
            try
            {
                return GetModel().Contains("160");
            }
            catch
            {
                hasException = true;
                return false;
            }
        }

        public bool UpdateFirmware(string fileName)
        {
            byte[] data = System.IO.File.ReadAllBytes(fileName);
            return Clock.Upgrade(this, "firmware", data) == data.Length;
        }

        protected override ClockRecord ReadRecord(string reply)
        {
            ClockRecord record = base.ReadRecord(reply);
            if (LoadRecordImage)
            {
                string image = Command("IMAGE");
                if (image.Length > 0)
                    record.ImageData = new System.IO.MemoryStream(Convert.FromBase64String(image));
            }
            return record;
        }

        public override void NextRecord()
        {
            bool had = !IsEmpty();
            base.NextRecord();
            if (had)
                DeviceLastReadRecordCount++;
        }
    }

    public class EClock : Device
    {
        public EClock(TCPIPConnection connection, int deviceId) : base(connection)
        {
            DeviceId = deviceId;
        }

        public int DeviceId { get; }

        public bool DeleteDeviceRecords() => DeleteAll(this);

        internal static bool DeleteAll(Hardware hardware)
        {
            hardware.Command("DELETE all");
            return true;
        }
    }

    public class EClock_E500 : EClock
    {
        public EClock_E500(TCPIPConnection connection, int version, int deviceId) : base(connection, deviceId)
        {
            Version = version;
        }

        public int Version { get; }
    }

    public class StClockH : Device
    {
        public StClockH(TCPIPConnection connection, int deviceId) : base(connection)
        {
            DeviceId = deviceId;
        }

        public int DeviceId { get; }
    }

    /// <summary>A Face122 / ESeye terminal.</summary>
    public class StESeye : Device
    {
        public StESeye(TCPIPConnection connection, int deviceId) : base(connection)
        {
            DeviceId = deviceId;
            IpAddress = connection.IP;
        }

        public int DeviceId { get; }
        public string IpAddress { get; }

        /// <summary>The terminal's command port. A terminal that connected to us (push) is commanded on this port.</summary>
        public int NetPort { get; set; }

        /// <summary>A pushing terminal's own connection carries its logs; it counts as connected once commanded on NetPort.</summary>
        public override bool Connected => (NetPort <= 0 || ((TCPIPConnection)Connection).Port == NetPort) && base.Connected;

        public override void Connect()
        {
            var connection = (TCPIPConnection)Connection;
            if (NetPort > 0 && connection.Port != NetPort)
                _connection = new TCPIPConnection(IpAddress, NetPort, connection.ReadTimeout, connection.WriteTimeout) { Owner = this };
            base.Connect();
        }

        public bool DeleteDeviceRecords() => EClock.DeleteAll(this);
    }

    /// <summary>A Suprema device (BioStation, BioLite Net, Face).</summary>
    public class BioDevice : Device
    {
        public BioDevice(TCPIPConnection connection) : base(connection)
        {
        }

        /// <summary>The BSSDK handle of the device's connection in client (server-app) mode.</summary>
        public int Handle { get; set; }
        public uint DeviceId { get; set; }
        public bool IsClientMode { get; set; }
        public bool IsDisConnected { get; set; }
        public bool IsReadyToWorkClientMode { get; set; }
        public bool ConnectedClientMode { get; set; }

        /// <summary>Delete the records on the device once they are read.</summary>
        public bool AutomaticDeleteRecords { get; set; }

        public override bool Connected => IsClientMode ? !IsDisConnected && base.Connected : base.Connected;

        public override void Connect()
        {
            if (IsClientMode && !base.Connected)
            {
                System.Net.Sockets.Socket socket = BSSDK.GetSocket(Handle);
                if (socket == null)
                    throw new Exception("Could not Connect to Device");
                _connection = new TCPIPConnection(socket) { Owner = this };
            }
            base.Connect();
        }

        public override void NextRecord()
        {
            bool had = !IsEmpty();
            base.NextRecord();
            if (had && AutomaticDeleteRecords)
                Command("DELETE read");
        }
    }

    public class StShine : Clock
    {
        public StShine(Connection connection, ProtocolType protocolType, int address, ProtocolType secondProtocolType)
            : base(connection, protocolType, address, secondProtocolType)
        {
        }
    }

    public class Face : Device
    {
        public Face(TCPIPConnection connection) : base(connection)
        {
        }
    }

    public class ClockKintech : Device
    {
        public ClockKintech(TCPIPConnection connection) : base(connection)
        {
        }
    }

    public class Leopard : Device
    {
        public Leopard(TCPIPConnection connection) : base(connection)
        {
        }
    }
}
