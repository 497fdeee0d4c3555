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
    }

    public class StFace : Device
    {
        public StFace(TCPIPConnection connection) : base(connection)
        {
        }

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
    }

    public class EClock : Device
    {
        public EClock(TCPIPConnection connection, int deviceId) : base(connection)
        {
            DeviceId = deviceId;
        }

        public int DeviceId { get; }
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
        }

        public int DeviceId { get; }
    }

    /// <summary>A Suprema device (BioStation, BioLite Net, Face).</summary>
    public class BioDevice : Device
    {
        public BioDevice(TCPIPConnection connection) : base(connection)
        {
        }
    }
}
