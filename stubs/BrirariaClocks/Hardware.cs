// Stand-in for the device base classes of the clock vendor's device library BrirariaClocks (not in the repository,
// served by no registry). Written from the project's callers: each call is one command of the text-line protocol of
// stubs/ClockStandIn, sent over the hardware's Connection.
using System;
using System.Globalization;

namespace BrirariaClocks
{
    public abstract class Hardware : IDisposable
    {
        protected Connection _connection;
        private ClockRecord _current;
        private string _range = string.Empty;

        protected Hardware()
        {
        }

        protected Hardware(Connection connection)
        {
            _connection = connection;
            if (connection != null)
                connection.Owner = this;
        }

        public Connection Connection => _connection;

        public virtual bool Connected => _connection != null && _connection.IsOpen;

        /// <summary>Sends one protocol command, connecting first when needed.</summary>
        protected internal string Command(string command, byte[] payload = null)
        {
            if (_connection == null)
                throw new Exception("Could not Connect to Device");
            return _connection.Request(command, payload);
        }

        public virtual void Connect()
        {
            if (!Connected)
                _connection.Open();
            Command("PING");
        }

        public virtual void Disconnect()
        {
            _current = null;
            _connection?.Close();
        }

        public virtual string GetSerial() => Command("SERIAL");

        public virtual string GetModel() => Command("MODEL");

        public virtual string GetFirmwareVersion() => Command("FIRMWARE");

        public virtual DateTime GetDateTime() =>
            DateTime.ParseExact(Command("TIME"), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

        public virtual void SetDateTime(DateTime dateTime) =>
            Command("SETTIME " + dateTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));

        /// <summary>True when the clock holds no record that was not read yet.</summary>
        public virtual bool IsEmpty()
        {
            if (_current != null)
                return false;
            string reply = Command("READ" + _range);
            if (reply.Length == 0)
                return true;
            _current = ReadRecord(reply);
            return false;
        }

        /// <summary>As IsEmpty(), for the records stamped between from and to; later reads keep that window.</summary>
        public virtual bool IsEmpty(DateTime from, DateTime to)
        {
            _range = " " + from.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture) + " " + to.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            _current = null;
            return IsEmpty();
        }

        /// <summary>Builds a record from the stand-in's record reply; devices with their own record class override it.</summary>
        protected virtual ClockRecord ReadRecord(string reply) => ClockRecord.FromDevice<ClockRecord>(reply);

        public virtual Record GetRecord()
        {
            if (IsEmpty())
                throw new HardwareIsEmptyException();
            return _current;
        }

        /// <summary>Marks the current record as read on the clock and moves on.</summary>
        public virtual void NextRecord()
        {
            if (_current == null)
                return;
            Command("NEXT");
            _current = null;
        }

        /// <summary>Number of records the clock holds that were not read yet.</summary>
        public virtual int GetRecordCount() => int.Parse(Command("COUNT"), CultureInfo.InvariantCulture);

        public virtual bool TestConnection(bool connectModemConnection, bool disconnectModemConnection, bool hasCheckEmpty = true)
        {
            try
            {
                if (connectModemConnection || !(_connection is ModemConnection))
                    Connect();
                if (hasCheckEmpty)
                    IsEmpty();
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                if (disconnectModemConnection && _connection is ModemConnection)
                    Disconnect();
            }
        }

        public virtual void Dispose()
        {
            try
            {
                Disconnect();
            }
            catch
            {
            }
        }
    }

    public abstract class Device : Hardware
    {
        protected Device()
        {
        }

        protected Device(Connection connection) : base(connection)
        {
        }

        /// <summary>Sets the clock's daylight-saving setting.</summary>
        public void SetDaylightSaving(string setting) => Command("SET daylight-saving " + setting);
    }
}
