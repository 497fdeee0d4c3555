/*
 * Downloads attendance records from a clock device over the ixreRelClass library and hands them
 * out one at a time as ClockRecord objects. The constructor builds the link parameters in _cbf
 * from the connection and fixed values, and every library call (testLink, sendTime, getIOs)
 * receives _cbf. GetDateTime runs testLink, which refills _stat; that status feeds the clock time,
 * firmware, serial, model and the device record count. ReadRecords converts each raw record's
 * Jalali date to a DateTime, builds a ClockRecord with an encoded RawData string, and queues it in
 * newRecord, while buffer remembers raw records already taken so repeated reads skip them. Callers
 * use IsEmpty or GetRecord, then NextRecord; draining the queue can trigger DeleteRecords, which
 * reads again with the clear flag set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using BrirariaClocks;
using ixreRel;

namespace BRIRARIA.Utils
{
    /// <summary>
    /// کلاس می باشد PullWindemere کلاس ساعت های  
    /// </summary>
    public class PwClock : Device
    {

        /// <summary>
        /// Link parameters shared by every library call; SetCbf fills them once, and later code
        /// rewrites only sysNo, clearPW and dateType.
        /// </summary>
        private NetTypes.LINK_PARAMS_TYPE _cbf;
        /// <summary>
        /// Status filled by reference in testLink; its arrays are preallocated in Initialize so the
        /// version and time getters find zeroed arrays before the first query.
        /// </summary>
        private NetTypes.PW_STATUS_TYPE _stat;
        private readonly ixreRelClass _xDLL = new ixreRelClass();

        /// <summary>
        /// Queue of converted records: GetRecord returns element 0 and NextRecord removes it.
        /// </summary>
        private List<ClockRecord> newRecord = new List<ClockRecord>();
        /// <summary>
        /// Raw records already converted, checked with List.Contains so a record read again is not
        /// queued twice; emptied only after a read made with deleteRecord true.
        /// </summary>
        private List<NetTypes.IN_OUT_RECORD_TYPE> buffer = new List<NetTypes.IN_OUT_RECORD_TYPE>();
        public ushort DeviceId;
        /// <summary>
        /// Record count the device reported at the last GetDateTime; IsEmpty compares it with
        /// buffer.Count to decide whether a new download is worthwhile.
        /// </summary>
        private long currentRecordCount;

        /// <summary>
        /// Set only by the three-argument constructor; otherwise it stays DateTime.MinValue.
        /// </summary>
        DateTime lastDateTime = DateTime.MinValue;


        #region Construction of classes

        /// <summary>
        /// سازنده کلاس
        /// </summary>
        /// <param name="connection"></param>
        public PwClock(TCPIPConnection connection)
        {
            // Both structures must exist before SetCbf and Initialize write into them.
            _cbf = new NetTypes.LINK_PARAMS_TYPE();
            _stat = new NetTypes.PW_STATUS_TYPE();

            _connection = connection;
            _connection.Owner = this;

            // clearPW starts false, so reads made before ReadRecords sets the flag do not ask the
            // device to clear its records.
            SetCbf(false);
            Initialize();
        }

        public PwClock(TCPIPConnection connection, ushort deviceId, DateTime lastDateTime)
            : this(connection)
        {
            // The chained constructor has already run SetCbf while DeviceId was still 0, so sysNo
            // is patched here with the real id.
            DeviceId = deviceId;
            if (_cbf != null)
            {
                _cbf.sysNo = DeviceId;
            }
            this.lastDateTime = lastDateTime;
        }

        public PwClock(TCPIPConnection connection, ushort deviceId)
            : this(connection)
        {
            DeviceId = deviceId;
            if (_cbf != null)
            {
                _cbf.sysNo = DeviceId;
            }
        }

        #endregion

        public override string GetFirmwareVersion()
        {
            try
            {
                // A zero first byte means no status has been read yet (Initialize leaves the array
                // zeroed), giving an empty string; biosVer {2,1,5} gives "A2_15".
                if (_stat.biosVer == null || _stat.biosVer[0] == 0) return string.Empty;
                return string.Format("A{0}_{1}{2}", _stat.biosVer[0], _stat.biosVer[1], _stat.biosVer[2]);
            }
            catch
            {
                return String.Empty;
            }
        }

        public override string GetSerial()
        {
            try
            {
                // Reflects the last testLink result; any exception while reading it yields an
                // empty string.
                return _stat.ser.ToString();
            }
            catch
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// عمل اتصال ساعت را پیاده سازی می کند
        /// </summary>
        public override void Connect()
        {
            // Connecting only means a successful status query: a failed testLink surfaces as an
            // exception from GetDateTime, and success refreshes _stat and currentRecordCount.
            GetDateTime();
        }

        public override void Disconnect()
        {
        }

        public void Disconnect(bool closeHdlcSession = true)
        {
        }

        /// <summary>
        /// مقداردهی پارامترهای مجموعه 
        /// </summary>
        private void SetCbf(bool deleteRecord = false)
        {
            // Only a TCP connection supplies IP and port; a serial connection supplies comPort
            // instead.
            if(Connection is TCPIPConnection)
            {
                _cbf.pwIP = (Connection as TCPIPConnection).IP;
                _cbf.pwPort = (Connection as TCPIPConnection).Port;
            }

            _cbf.pcPort = 8090;
            _cbf.chType = 6;     //tcpip
            _cbf.hwType = 5;     //PW-1500F
            _cbf.sysId = 1;


            _cbf.comPort = 1;
            if (Connection is SerialConnection)
            {
                _cbf.comPort = (byte)(Connection as SerialConnection).PortNumber;
            }

            _cbf.viaF = 0;
            _cbf.ioAuto = 1;

            _cbf.maxRetry = 3;
            _cbf.sysNo = DeviceId;

            // ReadTimeout is cast to ushort, so a value above 65535 keeps only its low 16 bits
            // (70000 becomes 4464).
            _cbf.timeout = (ushort)Connection.ReadTimeout;
            // A zero or negative baud rate falls back to 115200.
            _cbf.baudrate = Connection.BaudRate > 0 ? Connection.BaudRate : 115200;
            _cbf.blkLen = 4000;

            // The constructor passes false here; ReadRecords overwrites this flag on every call.
            _cbf.clearPW = deleteRecord;
            _cbf.textFormat = 1;
            _cbf.saveInStructF = true;
            _cbf.dateType = 1;   //جلالی
            _cbf.appendText = true;
            _cbf.encryptF = false;
        }

        /// <summary>
        /// بازیابی زمان سیستم
        /// </summary>
        /// <returns></returns>
        public override DateTime GetDateTime()
        {
            try
            {
                // A nonzero result from testLink is treated as no connection; on success _stat
                // holds the clock's date, time and record count.
                if (_xDLL.testLink(_cbf, false, ref _stat) != 0)
                {
                    throw new Exception("NoConnection");
                }

                var pc = new PersianCalendar();
                // The device stores only the last two digits of the year, so the century comes
                // from today's Persian year. With today's year 1403 the prefix is "14", and a
                // device year byte of 3 gives 1400 + 3 = 1403. Element 3 of dateTime is not read.
                var s = pc.GetYear(DateTime.Now).ToString().Substring(0, 2); // ex : 14xx
                currentRecordCount = _stat.records;
                var year = Convert.ToInt32(s + "00") + _stat.dateTime[0];
                var month = _stat.dateTime[1];
                var day = _stat.dateTime[2];
                var hour = _stat.dateTime[4];
                var minute = _stat.dateTime[5];
                var second = _stat.dateTime[6];
                // The Jalali fields become a Gregorian DateTime; invalid fields throw from
                // PersianCalendar.
                return ToMiladi(year, month, day, hour, minute, second);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        private void Initialize()
        {
            _stat.dateTime = new byte[7];
            _stat.ver = new byte[3];
            _stat.biosVer = new byte[3];
            _stat.grpCodes = new ushort[5];
        }
        public override string GetModel()
        {
            // A zero first version byte means no status has been read, so the disconnected text is
            // shown; ver {1,2,3} gives "PW1500F-Ver123-".
            if (_stat.ver == null || _stat.ver[0] == 0) return DaldeTixResource.DisconnectStr;
            return "PW1500F-Ver" + string.Join("", _stat.ver) + "-";
        }
        /// <summary>
        /// تنظیم تاریخ و زمان 
        /// </summary>
        /// <param name="dateTime"></param>
        public override void SetDateTime(DateTime dateTime)
        {
            try
            {
                NetTypes.PW_STATUS_TYPE pwStat;
                pwStat = new NetTypes.PW_STATUS_TYPE();
                pwStat.dateTime = new byte[7];
                pwStat.ver = new byte[3];
                pwStat.biosVer = new byte[3];
                pwStat.grpCodes = new ushort[5];

                // A nonzero result from sendTime raises an exception, which the catch rethrows
                // unchanged.
                if (_xDLL.sendTime(_cbf) != 0)
                {
                    throw new Exception("SetDateTime failed");
                }
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// بازخوانی رکوردهای ساعت
        /// </summary>
        public int ReadRecords(bool deleteRecord = false, string filePath = null)
        {
            try
            {
            // getIOs sets count by reference to the number of records it returned; the method
            // returns this number even when getIOs fails.
            ushort count = 0;

            string valueType = string.Empty;
            string contaminationStatusStr = string.Empty;
                string path = filePath;
            // Room for 10000 records is allocated up front, then trimmed to count after a
            // successful download.
            NetTypes.IN_OUT_RECORD_TYPE[] finger = new NetTypes.IN_OUT_RECORD_TYPE[10000];

            uint sn = uint.MaxValue; //serial number
            sn = 1234;
            // This flag stays in _cbf after the call, so later testLink and sendTime calls also
            // carry it until the next ReadRecords resets it.
            _cbf.clearPW = deleteRecord;

            _cbf.dateType = 1;   //جلالی
            contaminationStatusStr = "MyFileName.txt";

                // Records are processed only when getIOs returns 0.
                if (_xDLL.getIOs(_cbf, path, ref count, ref valueType, ref finger, sn, contaminationStatusStr) == 0)
                {
                    // Without this trim the loop would also walk the unused default entries past
                    // count.
                    Array.Resize(ref finger, count);
                    foreach (var item in finger)
                {
                        // Skips raw records already converted by an earlier read, so polling the
                        // same device memory does not queue duplicates.
                        if (!buffer.Contains(item))
                    {
                        try
                        {
                            // Dates arrive in Jalali form because dateType is 1; an invalid date
                            // throws, which aborts the whole read, but records queued earlier in
                            // the loop stay queued.
                            DateTime miladi = ToMiladi(item.xDate.y, item.xDate.m, item.xDate.d, item.hh, item.mn, item.ss);

                                // flags 9 marks a fingerprint punch and any other value a card;
                                // ioType 2 marks leave and 3 a mission. IOType is left Unknown,
                                // and this RawData is temporary until UpdateRawData replaces it.
                                ClockRecord rec = new ClockRecord()
                            {
                                        ID = Convert.ToInt64(item.cardNo),
                                DateTime = miladi,
                                        RawData = string.Format("{0}-{1}-{2}-{3}-{4}", item.cardNo, miladi, item.ioType, item.almosana, item.flags),
                                        AbsenceType = 0,
                                        Camera = false,
                                        FingerPrint = item.flags == 9,
                                        Card = (item.flags != 9),
                                        IOType = IOType.Unknown,
                                        IsLeaveOfAbsence = item.ioType == 2,
                                        IsMission = item.ioType == 3,
                                        RecordVersion = ClockRecordVersion.Rec13
                            };
                            try
                            {
                                string recType1;
                                string recTyep2;
                                // The two type codes must exist before UpdateRawData, because the
                                // encoded RawData embeds them.
                                CreateRecType1And2(rec, out recType1, out recTyep2);
                                rec.RecType1 = recType1;
                                rec.RecType2 = recTyep2;
                                UpdateRawData(ref rec);
                            }
                            catch (Exception ex)
                            {
                                throw ex;
                            }
                            // The record is queued and its raw form remembered only after
                            // conversion succeeded.
                            newRecord.Add(rec);
                            buffer.Add(item);
                        }
                        catch (Exception err3)
                        {
                            throw err3;
                        }
                    }
                }

                // After a read made with the clear flag, the duplicate memory starts empty so
                // later reads are not filtered against old records.
                if (deleteRecord)
                {
                    buffer.Clear();
                }
                }

                return Convert.ToInt32(count);
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        /// <summary>
        /// Replaces RawData with a fixed layout: three 0x01 characters, the ID zero-padded to 10
        /// digits, MMddHHmm, both type codes, 'A', a checksum character, then 'B'. For ID 42 at
        /// month 3, day 5, 08:07 with codes "04" and "00", the text after the prefix is
        /// "0000000042030508070400A". An ID longer than 10 digits is not truncated, so the layout
        /// grows.
        /// </summary>
        private void UpdateRawData(ref ClockRecord clk)
        {
            clk.Sequence = 'A';
            clk.RawData = string.Format("\x01\x01\x01{0}{1}{2}{3}A", clk.ID.ToString("D").PadLeft(10, '0'),
                                        clk.DateTime.ToString("MMddHHmm"),
                                        clk.RecType1, clk.RecType2);
            // The checksum covers everything built so far except the prefix, and is taken before
            // 'B' is appended, so 'B' is not included.
            clk.RawData += CreateChecksum(clk.RawData);
            clk.RawData = clk.RawData + "B";
        }
        private char CreateChecksum(string data)
        {
            byte check = 0;
            // Skipping 3 characters drops the 0x01 prefix; the remaining characters are XORed byte
            // by byte, so "AB" gives 0x41 ^ 0x42 = 0x03.
            string params11 = data.Substring(3);

            for (int i = 0; i < params11.Length; i++)
            {
                check = (byte)(check ^ (byte)params11[i]);
            }
            return (char)check;
        }
        private void CreateRecType1And2(ClockRecord record, out string recType1, out string recType2)
        {
            // Builds two decimal codes from bit flags: leave sets bit 0, mission bit 1,
            // fingerprint bit 2, and AbsenceType goes into bits 4 and up for leave or mission. A
            // fingerprint punch on leave with AbsenceType 0 gives 1 | 4 = 5, written "05".
            byte typeOfLog = 0;
                        typeOfLog |= (byte)(record.IsLeaveOfAbsence ? 1 : 0);              // bit 0
                        typeOfLog |= (byte)(record.IsMission ? 1 << 1 : 0);                // bit 1
                        typeOfLog |= (byte)(record.FingerPrint ? 1 << 2 : 0);              // bit 2
                        if (record.IsLeaveOfAbsence || record.IsMission)
                        {
                            typeOfLog |= (byte)(record.AbsenceType << 4);          // bit 4,5,6
                        }
            byte attLog = 0;
                // ReadRecords always sets IOType to Unknown, so for those records the second code
                // is "00".
                if (record.IOType != IOType.Unknown)
                {
                    attLog |= (byte)(record.IOType == IOType.CheckOut ? 1 : 0);           // bit 0
                        attLog |= 1 << 1; // پاک نشدن سوابق بعد از جعبه سیاه شدن   bit 1
                }
            // Values of 100 or more produce three characters (AbsenceType 7 on leave gives 113),
            // which lengthens RawData by one.
            recType1 = typeOfLog.ToString("D").PadLeft(2, '0');
            recType2 = attLog.ToString("D").PadLeft(2, '0');
        }
        /// <summary>
        /// حذف رکوردها
        /// </summary>
        /// <returns></returns>
        public bool DeleteRecords()
        {
            // Reads with the clear flag first, which also queues any new records, then removes
            // *.b14 files from the application folder. Errors while deleting the files are
            // ignored, so the method returns true whenever ReadRecords does not throw.
            ReadRecords(true);
            try
            {
                string[] files = Directory.GetFiles(Application.StartupPath, "*.b14");
                foreach (string file in files)
                {
                    File.Delete(file);
                }
            }
            catch
            {
            }
            return true;
        }
        /// <summary>
        /// برای متود ها استفاده می شود IsEmpty چک کردن تعداد رکورود ها در حافظه ساعت قبل از بازخوانی
        /// GetRecord , NextRecord
        /// </summary>
        /// <returns></returns>
        public override bool IsEmpty()
        {
            // Queued records are served before the device is contacted again.
            if (newRecord.Count > 0)
            {
                return false;
            }
            // The status is refreshed whenever the cached count gives no proof that unread records
            // exist; GetDateTime throws when the clock is unreachable.
            if (currentRecordCount == 0 || buffer.Count == 0 || currentRecordCount <= buffer.Count)
            {
                GetDateTime();
            }

            // If the device holds no more records than have already been taken, there is nothing
            // new to read.
            if ((currentRecordCount <= buffer.Count))
            {
                return true;
            }

            // Example: the device reports 120 records and buffer holds 100, so a read runs; if
            // every record returned is already in buffer, nothing is queued and the result is
            // true.
            ReadRecords();
            if (newRecord.Count > 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// بازخوانی رکوردها 
        /// </summary>
        /// <returns></returns>
        public override Record GetRecord()
        {
            // IsEmpty may itself download records, so element 0 is valid whenever it returns
            // false.
            if (IsEmpty())
            {
                throw new HardwareIsEmptyException();
            }
            return newRecord[0];
        }

        public override void NextRecord()
        {
            if (newRecord.Count > 0)
            {
                newRecord.RemoveAt(0);
                // Removing the last queued record clears the device when more than one raw record
                // has been taken. DeleteRecords reads again, so newRecord may be refilled by that
                // call.
                if (newRecord.Count == 0 && buffer.Count > 1)
                {
                    DeleteRecords();
                }
            }
        }
        /// <summary>
        /// چک کردن اتصال 
        /// </summary>
        public override bool TestConnection(bool connectModemConnection, bool disconnectModemConnection, bool hasCheckEmpty = true)
        {
            try
            {
                // The connection counts as working exactly when the status query succeeds; any
                // exception gives false.
                GetDateTime();
                return true;
            }
            catch
            {
                return false;

            }
        }

        private DateTime ToMiladi(int year, int mount, int day, int hour, int minute, int second)
        {
            PersianCalendar pc = new PersianCalendar();
            // PersianCalendar.ToDateTime throws ArgumentOutOfRangeException for out-of-range
            // values such as month 13.
            return pc.ToDateTime(year, mount, day, hour, minute, second, 0);
        }
    }
}
