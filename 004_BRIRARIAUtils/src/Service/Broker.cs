/*
 * Wire formats and event-argument types for messages exchanged with the service.
 * HardwareDataRecord flattens one device's status into fields joined by a \x2 character and parses
 * them back. SocketRecord wraps a typed, encoded payload with a trailing checksum character. Each
 * type's ToString produces the layout its Pars reads, and the TryPars variants turn any parse
 * exception into false with a null output. The EventArgs classes only carry values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace BRIRARIA.Utils.Service
{
    using Crypto = Briraria.LockAdaptor.Common.Crypto;

    #region Events
    public class BRIRARIAWinServiceHardwareMonitorEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class BRIRARIAWinServiceSettingChangedEventArgs : EventArgs
    {
        public bool EnableLog { get; set; }
        public bool HasMonitoring { get; set; }
        public AutomaticAdjustDateTime AutomaticAdjustDateTime { get; set; }
    }

    public class BRIRARIAWinServiceGetRecordEventArgs : EventArgs
    {
        public int HardwareId { get; set; }
        public DataAccessLayer.Hardware.HardwareTypes HardwareType { get; set; }
        public string HardwareName { get; set; }
        public int HardwareCode { get; set; }
        public long Id { get; set; }
        public DateTime DateTime { get; set; }
        public BrirariaClocks.IOType IOType { get; set; }
        public bool IsSpecialCard { get; set; }
        public bool IsMission { get; set; }
        public bool IsVacation { get; set; }
        public int MissionVacationType { get; set; }
        public bool IsRepeatedCard { get; set; }
        public bool IsAllowedIO { get; set; }
        public bool IsLimited { get; set; }
    }

    public class BRIRARIAWinServicePingHardwareEventArgs : EventArgs
    {
        public int HardwareId { get; set; }
        public string HardwareName { get; set; }
    }

    public class BRIRARIAWinServiceHardwareThreadLogEventArgs : EventArgs
    {
        public int HardwareId { get; set; }
        public string HardwareLogPath { get; set; }
    }

    public class BRIRARIAWinServiceWinKartIISPEventArgs : EventArgs
    {
        public WinKartIISPRecord WinKartIISPRecord { get; set; }
    }

    public class BRIRARIAWinServiceHardwareMonitorValidCardLisrEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class BRIRARIAWinServiceDisableHardwareEventArgs : EventArgs
    {
        public ArrayList List { get; set; }
    }

    public class BRIRARIAWinServiceActivateAutoRecoveryHardwareEventArgs : EventArgs
    {
        public ArrayList List { get; set; }
    }

    public class BRIRARIAWinServiceResetSetupPasswordHardwareEventArgs : EventArgs
    {
        public ArrayList List { get; set; }
    }

    public class BRIRARIAWinServiceSetDaylightSavingHardwareEventArgs : EventArgs
    {
        public ArrayList List { get; set; }
        public bool IsActive { get; set; }
    }

    public class BRIRARIAWinServiceGetCustomerItemsEventArgs : EventArgs
    {
        public string CustomerItemsData { get; set; }
    }
    
    #endregion

    /// <summary>
    /// One device's state, carried as a \x2-separated string of 19 fields in the order
    /// PrepareString writes them and Pars reads them. DeviceId is not among them, so a parsed
    /// record keeps DeviceId 0.
    /// </summary>
    public class HardwareDataRecord
    {
        #region Properties
        public HardwareState HardwareState { get; set; }
        public int HardwareGroupId { get; set; }
        public string HardwareGroupName { get; set; }
        public int HardwareId { get; set; }
        public string HardwareName { get; set; }
        public string HardwareSerialNumber { get; set; }
        public DataAccessLayer.Hardware.HardwareTypes HardwareType { get; set; }
        public DateTime DateTime { get; set; }
        public int HardwareCode { get; set; }
        public string Model { get; set; }
        public string FirmwareVersion { get; set; }
        public string LastError { get; set; }
        public string Status { get; set; }
        public string HardwareIP { get; set; }
        public string HardwareSetupPassword { get; set; }
        public string LastDumpedRecord { get; set; }
        public bool IsVirtual { get; set; }
        public bool IsLimited { get; set; }
        public int DeviceId { get; set; }
        public bool NotUseRangeDumping { get; set; }
        #endregion

        /// <summary>
        /// The control character \x2 is the field separator, so text fields must not contain it or
        /// Pars would see shifted fields.
        /// </summary>
        private const char DataSplitter = '\x2';

        /// <summary>
        /// The DateTime field is written as yyyyMMddHHmmss under the en-US culture. That culture is
        /// switched in only when needed and restored in finally. If formatting throws, the current
        /// local time is written instead of the record's time.
        /// </summary>
        public override string ToString()
        {
            string currentDateTime = this.DateTime.ToString();
            var previousCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            try  
            {
                if (!System.Threading.Thread.CurrentThread.CurrentCulture.ToString().ToUpper().Equals("EN-US"))
                    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                currentDateTime = Utils.Common.FormatDateTimeByCulture(this.DateTime).ToString("yyyyMMddHHmmss");
            }
            catch
            {
                currentDateTime = System.DateTime.Now.ToString("yyyyMMddHHmmss");
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = previousCulture;
            }

            return this.PrepareString(currentDateTime);
        }

        private string PrepareString(string currentDateTime)
        {
            var _data = new StringBuilder();
            // Fixed widths apply only here: the state is padded to 2 digits and ids to 10, so
            // HardwareId 42 becomes "0000000042". Other fields are unpadded.
            _data.Append(((int)this.HardwareState).ToString().PadLeft(2, '0'));
            _data.Append(DataSplitter);
            _data.Append(this.HardwareGroupId.ToString().PadLeft(10, '0'));
            _data.Append(DataSplitter);
            _data.Append(this.HardwareGroupName);
            _data.Append(DataSplitter);
            _data.Append(this.HardwareId.ToString().PadLeft(10, '0'));
            _data.Append(DataSplitter);
            _data.Append(this.HardwareName);
            _data.Append(DataSplitter);
            _data.Append(((int)this.HardwareType).ToString().PadLeft(2, '0'));
            _data.Append(DataSplitter);
            _data.Append(currentDateTime);
            _data.Append(DataSplitter);
            _data.Append(this.Model ?? string.Empty);
            _data.Append(DataSplitter);
            _data.Append(this.FirmwareVersion ?? string.Empty);
            _data.Append(DataSplitter);
            // LastError and Status are appended as they are; a null value appends nothing, the
            // same result the ?? string.Empty guards give elsewhere.
            _data.Append(this.LastError);
            _data.Append(DataSplitter);
            _data.Append(this.Status);
            _data.Append(DataSplitter);
            _data.Append(this.HardwareCode.ToString());
            _data.Append(DataSplitter);
            _data.Append(this.HardwareIP ?? string.Empty);
            _data.Append(DataSplitter);
            _data.Append(this.HardwareSetupPassword ?? string.Empty);
            _data.Append(DataSplitter);
            _data.Append(this.LastDumpedRecord ?? string.Empty);
            _data.Append(DataSplitter);
            // Booleans append as "True" or "False", which Convert.ToBoolean accepts in Pars.
            _data.Append(this.IsVirtual);
            _data.Append(DataSplitter);
            _data.Append(this.NotUseRangeDumping);
            _data.Append(DataSplitter);
            _data.Append(this.IsLimited);
            _data.Append(DataSplitter);
            _data.Append(this.HardwareSerialNumber ?? string.Empty);
            
            return _data.ToString();
        }

        /// <summary>
        /// Fields 0 to 10 are required, and a missing or malformed one throws. Fields 11 to 18 are
        /// each guarded, so a string with fewer terms or a bad value still parses. Those fields
        /// fall back to 0, empty or false.
        /// </summary>
        public static HardwareDataRecord Pars(string str)
        {
            var socketRecord = new HardwareDataRecord();
            string[] terms = str.Split(DataSplitter);

            socketRecord.HardwareState = (HardwareState)(int.Parse(terms[0]));
            socketRecord.HardwareGroupId = Convert.ToInt32(terms[1]);
            socketRecord.HardwareGroupName = terms[2];
            socketRecord.HardwareId = Convert.ToInt32(terms[3]);
            socketRecord.HardwareName = terms[4];
            socketRecord.HardwareType = (DataAccessLayer.Hardware.HardwareTypes)Convert.ToInt32(terms[5]);
            // Characters 0-3 are the year, 4-5 the month, 6-7 the day, 8-9 the hour, 10-11 the
            // minute and 12-13 the second, matching the yyyyMMddHHmmss written by ToString.
            socketRecord.DateTime = new System.DateTime(
                                        Convert.ToInt32(terms[6].Substring(0, 4)),
                                        Convert.ToInt32(terms[6].Substring(4, 2)),
                                        Convert.ToInt32(terms[6].Substring(6, 2)),
                                        Convert.ToInt32(terms[6].Substring(8, 2)),
                                        Convert.ToInt32(terms[6].Substring(10, 2)),
                                        Convert.ToInt32(terms[6].Substring(12, 2)));
            socketRecord.Model = terms[7];
            socketRecord.FirmwareVersion = terms[8];
            socketRecord.LastError = terms[9];
            socketRecord.Status = terms[10];
            try
            {
                socketRecord.HardwareCode = Convert.ToInt32(terms[11]);
            }
            catch
            {
                socketRecord.HardwareCode = 0;
            }
            try
            {
                socketRecord.HardwareIP = terms[12].Trim();
            }
            catch
            {
                socketRecord.HardwareIP = string.Empty;
            }

            try
            {
                socketRecord.HardwareSetupPassword = terms[13].Trim();
            }
            catch
            {
                socketRecord.HardwareSetupPassword = string.Empty;
            }
            try
            {
                // An empty field 14 leaves LastDumpedRecord null; only a missing field sets it to
                // an empty string.
                if (!string.IsNullOrEmpty(terms[14]))
                    socketRecord.LastDumpedRecord = terms[14].Trim();
            }
            catch
            {
                socketRecord.LastDumpedRecord = string.Empty;
            }
            try
            {
                socketRecord.IsVirtual = Convert.ToBoolean(terms[15].Trim());
            }
            catch
            {
                socketRecord.IsVirtual = false;
            }
            try
            {
                socketRecord.NotUseRangeDumping = Convert.ToBoolean(terms[16].Trim());
            }
            catch
            {
                socketRecord.NotUseRangeDumping = false;
            }

            try
            {
                socketRecord.IsLimited = Convert.ToBoolean(terms[17].Trim());
            }
            catch
            {
                socketRecord.IsLimited = false;
            }

            try
            {
                socketRecord.HardwareSerialNumber = terms[18].Trim();
            }
            catch
            {
                socketRecord.HardwareSerialNumber = string.Empty;
            }


            return socketRecord;
        }

        public static bool TryPars(string str, out HardwareDataRecord hardwareDataRecord)
        {
            try
            {
                hardwareDataRecord = Pars(str);
                return true;
            }
            catch
            {
                hardwareDataRecord = null;
                return false;
            }
        }
    }

    /// <summary>
    /// A typed message made of a 3-digit type code, the encoded Data, the "&lt;DS&gt;" marker,
    /// CipherData as given, then one checksum character over everything before it.
    /// </summary>
    public class SocketRecord
    {
        #region Properties
        public SocketRecordType SocketRecordType { get; set; }
        public string Data { get; set; }
        public string CipherData { get; set; }
        #endregion

        #region Private Properties
        private const string DataEncryptKey = "DATA_ENCRYPT_KEY_PLACEHOLDER";
        private const string DataSplitter = "<DS>";
        #endregion

        /// <summary>
        /// XORs all Windows-1252 bytes of the string, keeps the low 6 bits and sets the top two, so
        /// the result is always a char from 0xC0 to 0xFF. &amp; binds before |: for "A" (0x41),
        /// 0x41 &amp; 0x3F = 0x01, then | 0xC0 = 0xC1. If encoding throws, a space is returned,
        /// which can never equal a computed checksum.
        /// </summary>
        private static char CheckSum(string str)
        {
            try
            {
                byte[] bytesIn = Encoding.GetEncoding(1252).GetBytes(str);
                int checkSum = 0;
                for (int i = 0; i < bytesIn.Length; i++)
                {
                    checkSum = checkSum ^ bytesIn[i];
                }
                checkSum = checkSum & 0x3F | 0xC0;
                return (char)checkSum;
            }
            catch (System.Exception ex)
            {
                string strError = ex.Message;
            }

            return ' ';
        }

        public override string ToString()
        {
            var _data = this.Data;
            // Type codes above 5 use Rijndael encryption with the class key, and codes 0 to 5 use
            // the custom scheme. Empty Data is left as is, and null Data writes nothing through
            // string.Format.
            if (!string.IsNullOrEmpty(_data))
                _data = (int)this.SocketRecordType > 5 ? Crypto.RijndaelEncrypt(_data, DataEncryptKey) : Crypto.BRIRARIACustomEncrypt(_data);
            // The type code is padded to 3 digits, so 7 becomes "007". CipherData goes after the
            // marker without further encoding.
            string record = string.Format("{0}{1}{2}{3}", ((int)this.SocketRecordType).ToString().PadLeft(3, '0'), _data, DataSplitter, this.CipherData ?? string.Empty);
            return string.Format("{0}{1}", record, CheckSum(record));
        }

        public static SocketRecord Pars(string str)
        {
            // The last character is taken as the checksum and must equal the one recomputed over
            // the rest. An empty string throws on indexing, which TryPars also turns into false.
            char readCheckSum = str[str.Length - 1];
            str = str.Substring(0, str.Length - 1);

            if (readCheckSum != CheckSum(str))
                throw new Exception("Invalid Record");

            var socketRecord = new SocketRecord() { SocketRecordType = (SocketRecordType)(int.Parse(str.Substring(0, 3))) };

            str = str.Remove(0, 3);
            // The first "<DS>" marks the end of the data, so any later "<DS>" stays inside
            // CipherData.
            int dataSplitterIndex = str.IndexOf(DataSplitter);
            if (dataSplitterIndex < 0)
                throw new Exception("Invalid Record");

            socketRecord.Data = str.Substring(0, dataSplitterIndex);
            // Decoding follows the same type-code rule as ToString, so the type must be read
            // before the data.
            if (!string.IsNullOrEmpty(socketRecord.Data))
                socketRecord.Data = (int)socketRecord.SocketRecordType > 5 ? Crypto.RijndaelDecrypt(socketRecord.Data, DataEncryptKey) : Crypto.BRIRARIACustomDecrypt(socketRecord.Data);
            socketRecord.CipherData = str.Remove(0, dataSplitterIndex + DataSplitter.Length);
            return socketRecord;
        }

        public static bool TryPars(string str, out SocketRecord socketRecord)
        {
            try
            {
                socketRecord = Pars(str);
                return true;
            }
            catch
            {
                socketRecord = null;
                return false;
            }
        }
    }
}
