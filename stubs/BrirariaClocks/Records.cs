// Stand-in for the record classes of the clock vendor's device library BrirariaClocks (not in the repository,
// served by no registry). Members and formats are the ones the project's callers use:
// - RawData ("\x01\x01\x01" + ID(10) + MMddHHmm + RecType1 + RecType2(2) + Sequence + XOR checksum + "B") is the layout
//   the service builds itself (003 HardwareService.ClientMode.cs UpdateRawData, 004 PwClock.UpdateRawData); Parse reads it back.
// - RecType1: bit 0 leave of absence, bit 1 mission, bit 2 fingerprint, bits 4-7 absence type;
//   RecType2: bit 1 in/out present, bit 0 in (003 HardwareService.ClientMode.cs CreateRecType1And2).
// - A StFace dump is the attendance body a push terminal posts: one line per record,
//   "<id> <yyyy-MM-dd HH:mm:ss> <status> [<verify>]" (blank or tab separated; status 0 in, 1 out; verify 1 finger,
//   4 card, 15 face), as part 011 parses it.
// - A StFace image dump: "key=value" lines (PIN=<yyyyMMddHHmmss>-<id>.jpg, SN=, size=<bytes>, CMD=uploadphoto), a NUL,
//   then the picture's bytes.
// - An HDLC frame: 0x7E, payload, 0x7E, with 0x7D escaping (next byte XOR 0x20); the payload is ASCII
//   ID(10) + yyyyMMddHHmmss + RecType1(2) + RecType2(2) and one XOR check byte over them.
// - A Hysoon frame: 0x55 0xAA, command byte, ID (4 bytes big-endian), year-2000, month, day, hour, minute, second,
//   and a check byte (sum of the bytes before it, modulo 256).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace BrirariaClocks
{
    public class Record
    {
        public long ID { get; set; }
        public DateTime DateTime { get; set; }
        public string RawData { get; set; }
    }

    public class ClockRecord : Record
    {
        public IOType IOType { get; set; }
        public bool IsMission { get; set; }
        public bool IsLeaveOfAbsence { get; set; }
        public bool FingerPrint { get; set; }
        public bool Card { get; set; }
        public bool Camera { get; set; }
        public byte AbsenceType { get; set; }
        public char Sequence { get; set; }
        public string RecType1 { get; set; }
        public string RecType2 { get; set; }
        public MemoryStream ImageData { get; set; }
        public ClockRecordVersion RecordVersion { get; set; }

        /// <summary>Fills RecType1, RecType2 and RawData from the record's fields.</summary>
        public void UpdateRecTypesAndRawData()
        {
            byte flags = 0;
            flags |= (byte)(IsLeaveOfAbsence ? 1 : 0);
            flags |= (byte)(IsMission ? 2 : 0);
            flags |= (byte)(FingerPrint ? 4 : 0);
            if (IsLeaveOfAbsence || IsMission)
                flags |= (byte)(AbsenceType << 4);
            byte mods = 0;
            if (IOType != IOType.None && IOType != IOType.Virtual)
                mods = (byte)(IOType == IOType.In ? 3 : 2);
            RecType1 = flags.ToString("D").PadLeft(2, '0');
            RecType2 = mods.ToString("D").PadLeft(2, '0');
            Sequence = 'A';
            RawData = "\x01\x01\x01" + ID.ToString("D").PadLeft(10, '0') + DateTime.ToString("MMddHHmm", CultureInfo.InvariantCulture)
                      + RecType1 + RecType2 + Sequence;
            RawData += Checksum(RawData, 3, RawData.Length - 3);
            RawData += "B";
        }

        private void ApplyRecTypes(string recType1, string recType2)
        {
            byte flags = byte.Parse(recType1, CultureInfo.InvariantCulture);
            byte mods = byte.Parse(recType2, CultureInfo.InvariantCulture);
            RecType1 = recType1;
            RecType2 = recType2;
            IsLeaveOfAbsence = (flags & 1) != 0;
            IsMission = (flags & 2) != 0;
            FingerPrint = (flags & 4) != 0;
            AbsenceType = (byte)(flags >> 4);
            IOType = (mods & 2) == 0 ? IOType.None : (mods & 1) != 0 ? IOType.In : IOType.Out;
        }

        private static char Checksum(string data, int start, int length)
        {
            byte check = 0;
            for (int i = start; i < start + length; i++)
                check ^= (byte)data[i];
            return (char)check;
        }

        /// <summary>Reads a record's RawData back; the raw data hold no year, so the date and time come from dateTime.</summary>
        public static ClockRecord Parse(string rawData, DateTime dateTime)
        {
            if (rawData == null || rawData.Length < 28 || !rawData.StartsWith("\x01\x01\x01") || rawData[rawData.Length - 1] != 'B'
                || Checksum(rawData, 3, rawData.Length - 5) != rawData[rawData.Length - 2])
                throw new InvalidRecordException("Invalid record raw data");
            string types = rawData.Substring(21, rawData.Length - 24);
            try
            {
                var record = new ClockRecord
                {
                    ID = long.Parse(rawData.Substring(3, 10), CultureInfo.InvariantCulture),
                    DateTime = dateTime,
                    RawData = rawData,
                    Sequence = rawData[rawData.Length - 3]
                };
                record.ApplyRecTypes(types.Substring(0, types.Length - 2), types.Substring(types.Length - 2));
                return record;
            }
            catch (FormatException ex)
            {
                throw new InvalidRecordException("Invalid record raw data: " + ex.Message);
            }
        }

        public static bool TryParseHdlc(byte[] data, out ClockRecord record, bool checkSum)
        {
            record = null;
            if (data == null || data.Length < 4 || data[0] != 0x7E || data[data.Length - 1] != 0x7E)
                return false;
            var payload = new List<byte>();
            for (int i = 1; i < data.Length - 1; i++)
                payload.Add(data[i] == 0x7D && i + 1 < data.Length - 1 ? (byte)(data[++i] ^ 0x20) : data[i]);
            if (payload.Count < 29)
                return false;
            byte check = 0;
            for (int i = 0; i < payload.Count - 1; i++)
                check ^= payload[i];
            if (checkSum && check != payload[payload.Count - 1])
                return false;
            string text = Encoding.ASCII.GetString(payload.ToArray(), 0, payload.Count - 1);
            try
            {
                var rec = new ClockRecord
                {
                    ID = long.Parse(text.Substring(0, 10), CultureInfo.InvariantCulture),
                    DateTime = DateTime.ParseExact(text.Substring(10, 14), "yyyyMMddHHmmss", CultureInfo.InvariantCulture)
                };
                rec.ApplyRecTypes(text.Substring(24, text.Length - 26), text.Substring(text.Length - 2));
                rec.UpdateRecTypesAndRawData();
                record = rec;
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        public static List<Record> GetRecordFromStFaceDump(string dump)
        {
            var records = new List<Record>();
            foreach (string line in (dump ?? string.Empty).Split('\n'))
            {
                string[] f = line.Split(new[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                long id;
                DateTime dt;
                if (f.Length < 3 || !long.TryParse(f[0], out id)
                    || !DateTime.TryParseExact(f[1] + " " + f[2], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                    continue;
                string status = f.Length > 3 ? f[3] : string.Empty;
                string verify = f.Length > 4 ? f[4] : string.Empty;
                var record = new ClockRecord
                {
                    ID = id,
                    DateTime = dt,
                    IOType = status == "0" ? IOType.In : status == "1" ? IOType.Out : IOType.None,
                    FingerPrint = verify == "1",
                    Card = verify == "4",
                    Camera = verify == "15"
                };
                record.UpdateRecTypesAndRawData();
                records.Add(record);
            }
            return records;
        }

        public static Record GetImageRecordFromStFaceImageDump(string dump, Encoding encoding, bool checkSize)
        {
            int nul = dump.IndexOf('\0');
            if (nul < 0)
                throw new InvalidRecordException("No picture in the image dump");
            var values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string line in dump.Substring(0, nul).Split('\n'))
            {
                int eq = line.IndexOf('=');
                if (eq > 0)
                    values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
            string pin;
            if (!values.TryGetValue("PIN", out pin) || pin.Length < 16 || pin[14] != '-')
                throw new InvalidRecordException("Invalid PIN in the image dump");
            byte[] image = (encoding ?? Encoding.UTF8).GetBytes(dump.Substring(nul + 1));
            string size;
            if (checkSize && values.TryGetValue("size", out size) && int.Parse(size) != image.Length)
                throw new InvalidRecordException("Image size mismatch");
            string id = pin.Substring(15);
            int dot = id.IndexOf('.');
            var record = new ClockRecord
            {
                ID = long.Parse(dot < 0 ? id : id.Substring(0, dot), CultureInfo.InvariantCulture),
                DateTime = DateTime.ParseExact(pin.Substring(0, 14), "yyyyMMddHHmmss", CultureInfo.InvariantCulture),
                Camera = true,
                ImageData = new MemoryStream(image)
            };
            record.UpdateRecTypesAndRawData();
            return record;
        }

        /// <summary>Builds a record from a record reply of the clock stand-in
        /// ("id=.. time=yyyyMMddHHmmss io=in|out|none|virtual verify=finger|card|face|none kind=normal|mission|leave absence=n").</summary>
        internal static T FromDevice<T>(string reply) where T : ClockRecord, new()
        {
            var values = new Dictionary<string, string>();
            foreach (string part in reply.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = part.IndexOf('=');
                if (eq > 0)
                    values[part.Substring(0, eq)] = part.Substring(eq + 1);
            }
            string io, verify, kind, absence;
            values.TryGetValue("io", out io);
            values.TryGetValue("verify", out verify);
            values.TryGetValue("kind", out kind);
            values.TryGetValue("absence", out absence);
            var record = new T
            {
                ID = long.Parse(values["id"], CultureInfo.InvariantCulture),
                DateTime = DateTime.ParseExact(values["time"], "yyyyMMddHHmmss", CultureInfo.InvariantCulture),
                IOType = io == "in" ? IOType.In : io == "out" ? IOType.Out : io == "virtual" ? IOType.Virtual : IOType.None,
                FingerPrint = verify == "finger",
                Card = verify == "card",
                Camera = verify == "face",
                IsMission = kind == "mission",
                IsLeaveOfAbsence = kind == "leave",
                AbsenceType = absence == null ? (byte)0 : byte.Parse(absence, CultureInfo.InvariantCulture)
            };
            record.UpdateRecTypesAndRawData();
            return record;
        }
    }

    public class FaceIdRecord : ClockRecord
    {
        public string UserName { get; set; }
    }

    public class HysoonRecord : Record
    {
        public static HysoonRecord Parse(byte[] frame)
        {
            if (frame == null || frame.Length < 14 || frame[0] != 0x55 || frame[1] != 0xAA)
                return null;
            int sum = 0;
            for (int i = 0; i < 13; i++)
                sum += frame[i];
            if ((byte)sum != frame[13])
                return null;
            return new HysoonRecord
            {
                ID = ((long)frame[3] << 24) | ((long)frame[4] << 16) | ((long)frame[5] << 8) | frame[6],
                DateTime = new DateTime(2000 + frame[7], frame[8], frame[9], frame[10], frame[11], frame[12]),
                RawData = BitConverter.ToString(frame, 0, 14).Replace("-", string.Empty)
            };
        }

        /// <summary>The hex reply that acknowledges this record: 55 AA 01, the ID (4 bytes), 00.</summary>
        public string GetOkReply()
        {
            return "55aa01" + ID.ToString("x8") + "00";
        }
    }
}
